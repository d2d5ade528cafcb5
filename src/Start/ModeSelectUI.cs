/*
 * Slides a column of mode buttons in and out from a settings toggle and launches each mode:
 * endless attack, infinite fight and VIP coin chapters. Update opens the list by itself the first
 * time savePassChapterI reaches 2, and OnDisable closes it. Infinite fight hides the chapter panel
 * and loads its scene in a coroutine started through Tool.SetCoroutine with UiMgr as host. VIP
 * coin chapters need VIP2 or VIP3; without either, the player is offered a purchase through
 * goGift.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

namespace Start
{
	public class ModeSelectUI : MonoBehaviour
	{
		public RectTransform buttonFather;
		public Button AtkEndlessBtn;
		public Button InfiniteFightBtn;
		public Button VipCoinChapterBtn;
		public Button Settingbtn;
		public float intervalCreatTime = 0.2f;
		/// <summary>
		/// Set to true after the one automatic opening, so Update does not toggle the list again on
		/// later frames.
		/// </summary>
		private bool isShowModeSelect = false;
		private bool ishow = false;

		// Use this for initialization
		void Start ()
		{

		}
	
		// Update is called once per frame
		void Update ()
		{
			if ((int)Data.self.savePassChapterI >= 2
				&& isShowModeSelect == false) {
				// Forcing ishow to false makes Setting take its opening branch.
				ishow = false;
				Setting ();
				isShowModeSelect = true;
			}
		}

		void Awake ()
		{
			isShowModeSelect = false;
			AtkEndlessBtn.onClick.AddListener (SetShowAttackEndlessPanel);
			InfiniteFightBtn.onClick.AddListener (enterPureAttackMode);
			VipCoinChapterBtn.onClick.AddListener (SetEnterVipCoinChapter);
			Settingbtn.onClick.AddListener (Setting);
		}

		void Setting ()
		{
			if (ishow == false) {
				buttonMove (true);
				ishow = true;
				// While the list is open, the toggle button is mirrored horizontally; closing
				// restores the normal scale.
				Settingbtn.GetComponent<RectTransform> ().localScale = new Vector3 (-1, 1, 1);
			} else {
				buttonMove (false);
				ishow = false;
				Settingbtn.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			}
			Data.self.SetPlayEffectAC (UiMgr.self.uiBtnAudioClip [1]);
		}

		void buttonMove (bool isMove)
		{
			for (int i = 0; i < buttonFather.childCount; i++) {
				if (isMove == true) {
					float x = -175;
					// Child i moves to x -175 and y 92 - 92i, stacking downward 92 units apart:
					// child 0 at 92, child 1 at 0, child 2 at -92. Closing sends every child to
					// (175, 0).
					float y = 92 - 92 * i;
					buttonFather.GetChild (i).GetComponent<RectTransform> ().DOAnchorPos3D (new Vector3 (x, y, 0), intervalCreatTime);
				} else {
					buttonFather.GetChild (i).GetComponent<RectTransform> ().DOAnchorPos3D (new Vector3 (175, 0, 0), intervalCreatTime);
				}
			}
		}

		void OnDisable ()
		{
			buttonMove (false);
			ishow = false;
		}

		void SetShowAttackEndlessPanel ()
		{		
			PageLog pagelog = new PageLog ();
			pagelog.type = 1;
			pagelog.OriPage = "选关界面";
			pagelog.GoalPage = "无尽模式";
			pagelog.remark = string.Empty;
			Logment.self.setPageGoto (pagelog);
			UiMgr.self.attackEndlessPanelObj.SetActive (true);
		}

		void enterPureAttackMode ()
		{		
			Tool.SetCoroutine (UiMgr.self, StartPureAttack ());
		}

		IEnumerator StartPureAttack ()
		{
			// Progress is reset to 0 before it is passed to the scene loader.
			Data.self.savePureAttackProgress = 0;
			PageLog pageLog = new PageLog ();
			
			pageLog.type = 1;
			pageLog.OriPage = "无限战斗界面";
			pageLog.GoalPage = "开始挑战";
			pageLog.remark = string.Empty;
			Logment.self.setPageGoto (pageLog);
			Data.self.curChapterMode = ChapterMode.InfiniteFight;
			
			// The chapter panel is hidden before loading. The game panel is shown only after the
			// load coroutine finishes.
			UiMgr.self.capterPanel.gameObject.SetActive (false);
			yield return ChapterMgr.self.SetLoadPureAttackScene (Data.self.savePureAttackProgress, false, Data.self.savePureAttackProgress, 0); //旅途 纯攻模式开始
			UiMgr.self.gamePanel.gameObject.SetActive (true);
		}

		//送禮
		public void goGift ()
		{	
			// Marks the gift panel as opened from chapter select and not from the strengthen path.
			UiMgr.self.isFromChapterSelect = true;

			PageLog pagelog = new PageLog ();
			pagelog.type = 1;
			pagelog.OriPage = "选关界面";
			pagelog.GoalPage = "尊贵VIP特权页面";
			pagelog.remark = string.Empty;
			Logment.self.setPageGoto (pagelog);

			UiMgr.self.isFromStrong = false;
			Data.self.SetPlayEffectAC (UiMgr.self.uiBtnAudioClip [2]);
			UiMgr.self.giftPanel.gameObject.SetActive (true);
		}

		void SetEnterVipCoinChapter ()
		{
			// Either VIP level unlocks coin chapters, and isInVipCoin is set before the panel
			// opens.
			if (Data.self.saveIsVip2 || Data.self.saveIsVip3) {
				Data.self.isInVipCoin = true;
				UiMgr.self.capterPanel.gameObject.SetActive (false);
				UiMgr.self.vipCoinChapterPanel.gameObject.SetActive (true);
			} else {
				UiMgr.self.tipMessage.enterGiftPanelBuy ("是否购买VIP特权解锁金币关卡?", delegate() {
					goGift ();
				}, null);
			}
		}
	}

}
