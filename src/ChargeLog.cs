/// <summary>
/// Builds a purchase record for Logment.setCharge from the current game state. The constructor
/// takes the price from the ReadData entry for the SDK id. It records the current chapter, or -9999
/// when the game panel is hidden, and the highest unlocked chapter. It joins item, item level, pet
/// level and player level into one underscore-separated string. The UI position starts as the top
/// of UiMgr.UiPos and is then replaced for some product ids, depending on which UI flag the
/// purchase came from.
/// </summary>
public class ChargeLog{
	public float chargeCnt;
	public int sdkId;
	public int capterLevel;
	public int capterMaxLevel;
	public string consumeItem;
	public int uiPos;
	public ChargeLog ()
	{
	}

	public  ChargeLog(int SdkId){
		// With no pet selected (a negative index) the pet level is logged as 0.
		int petLevel = (Data.self.savePetI < 0) ? 0 : Data.self.savePetLevels[Data.self.savePetI];
		chargeCnt = ReadData.self.DicData[SdkId].Price;
		sdkId = SdkId;
		capterLevel = (UiMgr.self.gamePanel.gameObject.activeSelf) ? (Data.self.curChapterI + 1) : -9999; 		
		capterMaxLevel = Data.self.GetMaxUnlockChapterI() + 1;
		// For example, item 5 at level 2 with pet level 3 and player level 10 gives
		// "1_5_2_3_10_1".
		consumeItem = "1_" + ReadData.self.DicData[SdkId].ItemId + "_" + ReadData.self.DicData[SdkId].level
			+ "_" + petLevel + "_" + Data.self.savePlayers[Data.self.curPlayerI].level + "_1";
		// Reads the last entry, so UiPos must not be empty.
		uiPos = (int)UiMgr.self.UiPos[UiMgr.self.UiPos.Count -1];

		bool isShopDC = UiMgr.self.shopPanel.coinDiamond.gameObject.activeSelf;
		bool isShopPackage = UiMgr.self.shopPanel.pack.gameObject.activeSelf;
		// Within each case only the first matching flag applies; when none matches, or the id is
		// not listed, the top-of-stack value from above is kept.
		switch (SdkId) {
		case 19://每日礼包
			if (UiMgr.self.isFromShop) {
				uiPos = (int)LogUiPos.Shop;
			} else if (UiMgr.self.isFromChapterSelect) {
				uiPos = (int)LogUiPos.SelectCapter;
			} else if (UiMgr.self.isFromSelectRole) {
				uiPos = (int)LogUiPos.SelectRole;
			}
			break;
		case 16://新手一元礼包
			if (UiMgr.self.isFromChapterSelect) {
				uiPos = (int)LogUiPos.SelectCapter;
			} else if (UiMgr.self.isFromWeaponUp) {
				uiPos = (int)LogUiPos.WeaponUp;
			} else if (UiMgr.self.isFromWingSelect) {
				uiPos = (int)LogUiPos.WingUp;
			} else if (UiMgr.self.isFromSelectRole) {
				uiPos = (int)LogUiPos.SelectRole;
			}
			break;
		case 17://新手6元礼包
			if (UiMgr.self.isFromChapterSelect) {
				uiPos = (int)LogUiPos.SelectCapter;
			} else if (UiMgr.self.isFromWeaponUp) {
				uiPos = (int)LogUiPos.WeaponUp;
			} else if (UiMgr.self.isFromWingSelect) {
				uiPos = (int)LogUiPos.WingUp;
			} else if (UiMgr.self.isFromSelectRole) {
				uiPos = (int)LogUiPos.SelectRole;
			}
			break;
		case 29://履带坦克
			if (UiMgr.self.isFromWingSelect) {
				uiPos = (int)LogUiPos.WingUp;
			} else if (UiMgr.self.isFromChapterSelect) {
				uiPos = (int)LogUiPos.SelectCapter;
			}
			break;
		case 23://首冲
		case 18://周卡
		case 28://评价打折
			if (UiMgr.self.isFromShop && isShopDC==true) {
				uiPos = (int)LogUiPos.Shop;
			} else if (isShopPackage) {
				uiPos = (int)LogUiPos.Player1Shop;
			}
			break;
		case 11://钻石1
		case 12://钻石2
		case 13://钻石3
		case 14://钻石4
		case 15://钻石5
			if (UiMgr.self.isFromShop) {
				if (isShopDC) {
					uiPos = (int)LogUiPos.Shop;
				} 
			}
			break;
		}
	}
}
