/// <summary>
/// Builds a spending record for Logment.setConsumeLog. It fills chapter and max chapter the way the
/// purchase record does, and always takes the UI position from the top of UiMgr.UiPos.
/// </summary>
public class ConsumeLog{
	public int itemID;
	public int capterLevel;
	public int capterMaxLevel;
	public int ConsumeCardNum;
	public int consumeDiamond;
	public string consumeItem;
	public int uiPos;
	public ConsumeLog ()
	{
	}

	public ConsumeLog (int consumeCardNum ,int ConsumeNum, int ConsumeType, int ConsumeItemId, int ConsumeItemLevel)
	{
		int petLevel = (Data.self.savePetI < 0) ? 0 : Data.self.savePetLevels[Data.self.savePetI];
		itemID = ConsumeItemId;
		capterLevel = (UiMgr.self.gamePanel.gameObject.activeSelf) ? (Data.self.curChapterI + 1) : -9999;
		capterMaxLevel = Data.self.GetMaxUnlockChapterI() + 1;
		ConsumeCardNum = consumeCardNum;
		consumeDiamond = ConsumeNum;
		// Leads with ConsumeType instead of a fixed 1, so type 2, item 7, level 1, pet 0 and
		// player 4 give "2_7_1_0_4_1".
		consumeItem = ConsumeType +"_" + ConsumeItemId + "_" + ConsumeItemLevel +"_" +petLevel
			+ "_" + Data.self.savePlayers[Data.self.curPlayerI].level + "_1";
		uiPos = (int)UiMgr.self.UiPos[UiMgr.self.UiPos.Count - 1];
	}
}
