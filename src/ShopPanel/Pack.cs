using UnityEngine;

namespace ShopPanel
{
	/// <summary>
	/// The character 1 pack page of the shop. The pack holds hero playerI and wing wingI, the
	/// hero and wing the pack panels show.
	/// </summary>
	public class Pack : MonoBehaviour
	{
		public int playerI = 1;
		public int wingI = 2;

		/// <summary>
		/// Grants the paid pack. Each item is raised only to 1, so a higher level is kept.
		/// </summary>
		public void PayBuyPack ()
		{
			if (Data.self.savePlayers [playerI].level < 1) {
				Data.self.savePlayers [playerI].level = 1;
			}
			if (Data.self.saveNormalWings [wingI].stageLevel < 1) {
				Data.self.saveNormalWings [wingI].stageLevel = 1;
			}
			Data.self.SetSaveData ();
			if (UiMgr.self.selectRolePanel.gameObject.activeSelf) {
				UiMgr.self.selectRolePanel.roles.ShowRole (playerI);
			}
			UiMgr.self.setFightingPower ();
			UiMgr.self.achievePanel.SetShowAndAddAchieve (achieveType.Player, 1, playerI);
			UiMgr.self.achievePanel.SetShowAndAddAchieve (achieveType.Wing, 1, wingI);
			UiMgr.self.achievePanel.SetHideAchieve ();
		}
	}
}
