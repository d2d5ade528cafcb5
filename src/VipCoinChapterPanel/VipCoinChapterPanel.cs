/*
 * Wraps the VIP coin chapter map as a screen. On enable it clears an unusable wing choice, runs
 * the same activity and tutorial checks as the chapter-select panel, and pushes its UI position
 * and a back action onto UiMgr's lists. OnDisable pops both from the end. Back returns to role
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VipCoinChapterPanel
{
	public class VipCoinChapterPanel : MonoBehaviour
	{
		[System.NonSerialized]
		public int selectLevel;
		public VipCoinChapter capter;

		void Awake ()
		{
		}

		void OnEnable ()
		{
			UiMgr.self.isFromChapterSelect = true;
			if ((int)Data.self.savePlayers [Data.self.curPlayerI].normalWingI >= 0
				&& (int)Data.self.saveNormalWings [(int)Data.self.savePlayers [Data.self.curPlayerI].normalWingI].stageLevel <= 0
				&& (int)Data.self.savePassChapterI >= 1) {
				Data.self.savePlayers [Data.self.curPlayerI].normalWingI = -1;
			}
			if ((int)Data.self.savePassChapterI > 0) {
				AldeniaSDKMgr.self.showActivityPanel (3);
			}
			UiMgr.self.teachPanel.SetCheckAndNextTeach (TeachPanel.TeachEnum.Start);
			UiMgr.self.teachPanel.SetCheckAndNextTeach (TeachPanel.TeachEnum.SecondCapter);

	
			UiMgr.self.UiPos.Add (LogUiPos.SelectCapter);
			// The pushed delegate lets the shared back action call Back. Back deactivates this
			// panel, which runs OnDisable and removes these same entries.
			UiMgr.self.PanelAction.Add (delegate() {
				Back ();
			});
		}

		private void Update ()
		{
		}

		public void Back ()
		{
			UiMgr.self.isFromChapterSelect = false;

			Data.self.SetPlayEffectAC (UiMgr.self.uiBackBtnAudioClip);
			gameObject.SetActive (false);
			UiMgr.self.selectRolePanel.gameObject.SetActive (true);
			UiMgr.self.selectRolePanel.roles.SetRandomRole ();
		}

		private void OnDisable ()
		{
			UiMgr.self.isFromChapterSelect = false;
			if (UiMgr.self.UiPos.Count >= 1) {
				UiMgr.self.UiPos.RemoveAt (UiMgr.self.UiPos.Count - 1);
			}
			
			if (UiMgr.self.PanelAction.Count >= 1) {
				UiMgr.self.PanelAction.RemoveAt (UiMgr.self.PanelAction.Count - 1);
			}
		}
	}
}
