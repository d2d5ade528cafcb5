/*
 * Drives the chapter-select panel. On enable it clears an unusable wing choice, advances tutorial
 * steps, and pushes its UI position and a back action onto UiMgr's lists, which OnDisable pops
 * from the end, so enable and disable must stay paired. It may also show one gift bag offer.
 * Update keeps the lava-bag and mode-select buttons in step with save data every frame. Back
 * returns to role selection unless a tutorial is running, and the other public methods open
 * sub-panels from button clicks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CapterPanel
{
	public class CapterPanel : MonoBehaviour
	{

		public Button LavaBagBtn;
		[System.NonSerialized]
		public int selectLevel;
		[HideInInspector]
		public bool isProgressShow;
		public Capter capter;
		public BossChapter bossChapter;
		public ShowProgress showProgress;
		public Button attackEndlessBtn;
		public GameObject modeSelectBtn;
		public Transform BeStrong;

		private void Awake ()
		{
		}

		private void OnEnable ()
		{
            DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.ChapterSelect);
			UiMgr.self.isFromChapterSelect = true;

			// Clears the current player's wing selection to -1 when at least one chapter is passed
			// and the selected wing's stageLevel is zero or less. The first check keeps
			// normalWingI non-negative before it indexes saveNormalWings.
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
			if (isProgressShow) {
				showProgress.gameObject.SetActive (true);
			}

			// OnDisable removes the last entry of each list. The pushed delegate lets the shared
			// back action close this panel through Back.
			UiMgr.self.UiPos.Add (LogUiPos.SelectCapter);
			UiMgr.self.PanelAction.Add (delegate() {
				Back ();
			});

			// Only the first bag whose conditions hold is considered, in the order green, sale,
			// hero. A failed roll does not fall through to the next bag.
			if ((int)Data.self.savePassChapterI > 0) {
				if (Data.self.isGreenBagBuyed == false
					&& UiMgr.self.isShowGreenBagChapter
					&& Data.self.greenBagShowTimesChapter < Data.self.greenBagShowMaxTimesChapter) {
					// Random.Range with ints excludes the upper bound, so roll is 1 to 99. The bag
					// shows when roll is at most the probability: with probability 30 it shows for
					// rolls 1 to 30. Only a shown bag counts toward the maximum times.
					int roll = Random.Range (1, 100);
					if (roll > Data.self.greenBagChapterProbability) {

					} else {
						++Data.self.greenBagShowTimesChapter;
				
						UiMgr.self.greenBag.showGreenBag (true, null);
					}
				} else if (Data.self.isSaleBagBuyed == false
					&& UiMgr.self.isShowSaleBagChapter
					&& Data.self.saleBagShowTimesChapter < Data.self.saleBagShowMaxTimesChapter) {
					int roll = Random.Range (1, 100);
					if (roll > Data.self.saleBagChapterProbability) {

					} else {
						++Data.self.saleBagShowTimesChapter;
					
						UiMgr.self.saleBag.showSaleBag (true, null);
					}
				} else if (Data.self.isHeroBagBuyed == false
					&& UiMgr.self.isShowHeroBagChapter
					&& Data.self.heroBagShowTimesChapter < Data.self.heroBagShowMaxTimesChapter) {
					int roll = Random.Range (1, 100);
					if (roll > Data.self.heroBagChapterProbability) {
					} else {
						++Data.self.heroBagShowTimesChapter;
				
						UiMgr.self.heroBag.showHeroBag (true, null);
					}
				}
			}

			Data.self.isInMainAttack = false;

			UiMgr.self.ShowGift (true);

			// Disables chapter scrolling and hides the BeStrong button while a tutorial runs
			// before any chapter is passed. Otherwise both are turned back on.
			if ((int)Data.self.savePassChapterI < 0
				&& UiMgr.self.teachPanel.isTeaching) {
				capter.GetComponent<ScrollRect> ().enabled = false;
				BeStrong.gameObject.SetActive (false);
			} else {
				capter.GetComponent<ScrollRect> ().enabled = true;
				BeStrong.gameObject.SetActive (true);
			}
		}


		private void Update ()
		{
			showLavaBag ();
			// The mode-select button appears once savePassChapterI reaches 2, the same threshold
			// ModeSelectUI uses to open its button list.
			if ((int)Data.self.savePassChapterI >= 2) {
				modeSelectBtn.SetActive (true);
			}
			else {
				modeSelectBtn.SetActive (false);
			}
		}

		void showLavaBag ()
		{
			// The button is shown while the player at index 1 has level below 1, so savePlayers
			// must hold at least two entries.
			LavaBagBtn.gameObject.SetActive (Data.self.savePlayers [1].level < 1);
		}

		public void OpenLavaBag ()
		{
			PageLog pagelog = new PageLog ();
			pagelog.type = 1;
			pagelog.OriPage = "选关界面";
			pagelog.GoalPage = "拿瓦礼包界面";
			pagelog.remark = string.Empty;
			Logment.self.setPageGoto (pagelog);

			UiMgr.self.player1PackPanel.gameObject.SetActive (true);
		}

		public void Back ()
		{
			// Ignored during tutorials, which also blocks the back action registered in OnEnable.
			if (UiMgr.self.teachPanel.isTeaching) {
				return;
			}

			UiMgr.self.isFromChapterSelect = false;

			Data.self.SetPlayEffectAC (UiMgr.self.uiBackBtnAudioClip);
			// Deactivating runs OnDisable, which pops the entries this panel pushed.
			gameObject.SetActive (false);
			UiMgr.self.selectRolePanel.gameObject.SetActive (true);
			UiMgr.self.selectRolePanel.roles.SetRandomRole ();
		}

		//变強
		public void beStrong ()
		{
			UiMgr.self.beStrongPanel.gameObject.SetActive (true);
			Data.self.SetPlayEffectAC (UiMgr.self.uiBtnAudioClip [0]);

			PageLog pagelog = new PageLog ();
			pagelog.type = 1;
			pagelog.OriPage = "选关界面";
			pagelog.GoalPage = "升级界面";
			pagelog.remark = string.Empty;
			Logment.self.setPageGoto (pagelog);
		}

		//送禮
		public void goGift ()
		{
			Data.self.SetPlayEffectAC (UiMgr.self.uiBtnAudioClip [2]);
			UiMgr.self.giftPanel.gameObject.SetActive (true);
		}

		private void OnDisable ()
		{
			UiMgr.self.isFromChapterSelect = false;
			if (showProgress.gameObject.activeSelf) {
				showProgress.gameObject.SetActive (false);
			}
			
			// Each removal is skipped when the list is empty. Otherwise it drops the last entry,
			// which is expected to be the one this panel's OnEnable added.
			if (UiMgr.self.UiPos.Count >= 1) {
				UiMgr.self.UiPos.RemoveAt (UiMgr.self.UiPos.Count - 1);
			}
			
			if (UiMgr.self.PanelAction.Count >= 1) {
				UiMgr.self.PanelAction.RemoveAt (UiMgr.self.PanelAction.Count - 1);
			}

		}
	}
}
