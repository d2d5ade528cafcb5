/*
 * Builds and runs the VIP coin chapter map. Awake labels each chapter button under capterRTF with
 * its number and wires it to load level index + 30. OnEnable resets the sprites and stars of the
 * first ten chapters from saveCoinMissions. Update scrolls the background in proportion to the
 * chapter strip. goSelectChapter and goBossChapter scroll to the next chapter or the nearest boss
 * chapter. Selecting a chapter hides the panel, loads the level through ChapterMgr in a coroutine,
 * then shows the game panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

namespace VipCoinChapterPanel
{
	public class VipCoinChapter : MonoBehaviour
	{
		public RectTransform BgRTF;
		public RectTransform capterRTF;
		public RectTransform capterFaRTF;
		public Transform capterBtnLight;
		private Transform ShowProgressTF;
		private Transform ShowChapterBtnTF;
		private Button[] capter;
		public Sprite circle;
		public Sprite[] stars;
		public Sprite[] capterSprite;
		public GameObject bossCapterBtn;
		private UnityEngine.UI.Image[] numIma;
		private int showProgressNum;
		public float showIntervalTime = 0.3f;

		public float lightIntervalTime = 0.1f;//光闪烁的时间间隔
		private float intervalShowTime;
		private bool showProgress;
		private bool showChapBtn;
		private float initBgX;
		private float initCapX;
		[System.NonSerialized]
		public int selectLevel;

		void Awake ()
		{
			Data.self.isInVipCoin = true;
			capter = new Button[capterRTF.childCount];
			for (int i = 0; i < capter.Length; i++) {
				Transform cap = capterRTF.GetChild (i);
				// ChapterMgr.self.mainChapters is indexed by child position, so it needs at least
				// as many entries as capterRTF has children. In both branches the button's Num
				// child receives the number i + 1 in red digit sprites.
				if (ChapterMgr.self.mainChapters [i].isBoss) {
					Button bossBtn = cap.GetComponentInChildren<Button> ();
					Transform bossNum = bossBtn.transform.FindChild ("Num");
					// numIma is rebuilt for each chapter and only serves the SetImageNumber call
					// that follows.
					numIma = new UnityEngine.UI.Image[bossNum.childCount];
					for (int jj = 0; jj < bossNum.childCount; jj++) {
						numIma [jj] = bossNum.GetChild (jj).GetComponent<UnityEngine.UI.Image> ();
					}
					UiMgr.self.SetImageNumber (i + 1, numIma, UiMgr.NumSpriteEnum.Red, false);
					capter [i] = bossBtn;
				} else {
					Button btn = cap.GetComponentInChildren<Button> ();
					Transform capNum = btn.transform.FindChild ("Num");
					numIma = new UnityEngine.UI.Image[capNum.childCount];
					for (int jj = 0; jj < capNum.childCount; jj++) {
						numIma [jj] = capNum.GetChild (jj).GetComponent<UnityEngine.UI.Image> ();
					}
					UiMgr.self.SetImageNumber (i + 1, numIma, UiMgr.NumSpriteEnum.Red, false);
					capter [i] = btn;
				}
				// Copied into a local so each listener captures its own index rather than the
				// shared loop variable. Chapter 0 loads level 30 and chapter 9 loads level 39.
				int level = i;
				capter [i].onClick.AddListener (delegate() {
					SelectChapter (level + 30);	
				});
			}
		}

		void Start ()
		{
			// These starting offsets are recorded before any scrolling; adjustBgPos treats them as
			// the zero point.
			initBgX = BgRTF.anchoredPosition3D.x;
			initCapX = capterRTF.anchoredPosition3D.x;
		}
	
		void Update ()
		{
			adjustBgPos ();
		}

		void OnEnable ()
		{
			capterBtnLight.gameObject.SetActive (false);
			
			// Only children 0 to 9 are refreshed, so capterRTF needs at least ten children, each
			// with Star and capBtn children. Progress is optional.
			for (int i = 0; i <= 9; i++) {
				Transform starContainer = capterRTF.GetChild (i).FindChild ("Star");
				Transform progress = capterRTF.GetChild (i).FindChild ("Progress");
				Transform btn = capterRTF.GetChild (i).FindChild ("capBtn");
				
				if (progress) {
					for (int j = 0; j < progress.childCount; j++) {
						Transform pro = progress.GetChild (j);
						pro.GetComponent<Image> ().sprite = circle;
					}
				}
				
				if (ChapterMgr.self.mainChapters [i].isBoss) {
					btn.GetComponent<Image> ().sprite = capterSprite [1];
				} else {
					btn.GetComponent<Image> ().sprite = capterSprite [0];
				}
							
				btn.GetComponent<Button> ().enabled = true;
				
				if (btn.GetComponent<Animator> ()) {
					btn.GetComponent<Animator> ().enabled = true;
				}
				// Stops any running tween on the button, such as the endless pulse started by
				// addBtnLight.
				btn.DOKill ();
						
				for (int j = 0; j < starContainer.childCount; j++) {
					UnityEngine.UI.Image showStar = starContainer.GetChild (j).GetComponent<UnityEngine.UI.Image> ();
					// Star j is lit when j is below the saved count. For example, 2 saved stars
					// light stars 0 and 1.
					if ((j) < Data.self.saveCoinMissions [i]) {
						showStar.sprite = stars [1];
					} else {
						showStar.sprite = stars [0];
					}
				}
			}
		}

		void addBtnLight ()
		{
			if (ShowChapterBtnTF.GetComponent<Animator> ()) {
				ShowChapterBtnTF.GetComponent<Animator> ().enabled = false;
			}

			// A loop count of -1 with Yoyo swings the scale between its current value and 1.2
			// until DOKill stops it.
			ShowChapterBtnTF.DOScale (Vector3.one * 1.2f, lightIntervalTime * 6).SetLoops (-1, LoopType.Yoyo);
			ShowChapterBtnTF.GetComponent<Button> ().enabled = true;
			
			capterBtnLight.gameObject.SetActive (true);
			// After SetParent the light is the last child. Taking the button's sibling index moves
			// it just before the button in draw order, and it sits 60 units lower on z.
			capterBtnLight.SetParent (ShowChapterBtnTF.parent, false);
			capterBtnLight.SetSiblingIndex (ShowChapterBtnTF.GetSiblingIndex ());
			capterBtnLight.localPosition = ShowChapterBtnTF.localPosition + new Vector3 (0, 0, -60);
		}

		void showProgressBtn ()
		{
			// Reveals one progress dot every showIntervalTime seconds, each with a single 1.5x
			// pulse. After the last dot, it stops and starts showChapterBtn.
			if (showProgressNum < ShowProgressTF.childCount) {
				if (Time.time > intervalShowTime + showIntervalTime) {
					ShowProgressTF.GetChild (showProgressNum).GetComponent<UnityEngine.UI.Image> ().sprite = circle;
					ShowProgressTF.GetChild (showProgressNum).transform.DOScale (Vector3.one * 1.5f, lightIntervalTime).SetLoops (2, LoopType.Yoyo);
					showProgressNum++;
					intervalShowTime = Time.time;
				}
			} else {
				showProgress = false;
				StartCoroutine (showChapterBtn ());
			}
		}

		IEnumerator showChapterBtn ()
		{
			yield return new WaitForSeconds (showIntervalTime);
						
			// Looks at the chapter after the last passed one, so saveCoinPassChapterI + 1 must be
			// a valid index into mainChapters.
			if (ChapterMgr.self.mainChapters [Data.self.saveCoinPassChapterI + 1].isBoss) {
				ShowChapterBtnTF.GetComponent<Image> ().sprite = capterSprite [1];
			} else {
				ShowChapterBtnTF.GetComponent<Image> ().sprite = capterSprite [0];
			}
			
			if (ShowChapterBtnTF.GetComponent<Animator> ()) {
				ShowChapterBtnTF.GetComponent<Animator> ().enabled = false;
			}
			
			ShowChapterBtnTF.DOScale (Vector3.one * 1.5f, lightIntervalTime).SetLoops (2, LoopType.Yoyo);
						
			// Waits for both legs of the yoyo pulse, lightIntervalTime each, before starting the
			// looping light.
			yield return new WaitForSeconds (lightIntervalTime * 2);
			addBtnLight ();
		}

		private void adjustBgPos ()
		{
			//每关间隔的位置是540
			float removeValue = 540f / Screen.height * Screen.width;
			// removeValue is the screen width scaled to a 540-unit height. scale is how far the
			// strip has moved as a fraction of its scrollable width, and the background moves by
			// the same fraction of its own. On 1920x1080, removeValue is 960. A strip 5000 wide
			// scrolled 1010 left gives scale -0.25, which moves a 2960-wide background 500 left of
			// initBgX.
			float scale, pro;
			scale = (capterRTF.anchoredPosition.x - initCapX) / (capterRTF.sizeDelta.x - removeValue);
			pro = initBgX + (BgRTF.sizeDelta.x - removeValue) * scale;
			// The result is applied only while it is negative and above minus the background's
			// scrollable width. Values outside that range leave the background where it was.
			if (pro < 0) {
				if (pro > -(BgRTF.sizeDelta.x - removeValue)) {
					BgRTF.anchoredPosition3D = new Vector2 (pro, BgRTF.anchoredPosition.y);
				}
			}
		}

		//==================================
		//外部方法

		public void goSelectChapter ()
		{
			UiMgr.self.capterPanel.gameObject.SetActive (true);
			// When every mission is passed, the index is clamped to the last mission.
			if ((int)Data.self.saveCoinPassChapterI + 1 < Data.self.saveCoinMissions.Length) {
				adjustCapterRTFPosition ((int)Data.self.saveCoinPassChapterI + 1);
			} else {
				adjustCapterRTFPosition (Data.self.saveCoinMissions.Length - 1);
			}
		}

		public void goBossChapter ()
		{
			UiMgr.self.capterPanel.gameObject.SetActive (true);
			
			int passChapterI = (int)Data.self.saveCoinPassChapterI;
			// Starts at the next chapter, clamped to the last one, and walks back to the nearest
			// boss chapter. If no boss chapter is found, passChapterI keeps the passed index.
			int lookChapterI = (passChapterI + 1) >= Data.self.saveCoinMissions.Length ? Data.self.saveCoinMissions.Length - 1 : passChapterI + 1;
			for (int i = lookChapterI; i >= 0; i--) {
				if (ChapterMgr.self.mainChapters [i].isBoss) {
					passChapterI = i;
					break;
				}
			}
			adjustCapterRTFPosition (passChapterI);
			// Unlike goSelectChapter, this also starts the chosen chapter at once through
			// SelectChapter.
			SelectChapter (passChapterI);
		}

		//调整capterRTF的位置至所选的关卡的位置...但肯定该关卡还没开打..chapterI=pass+1;
		private void adjustCapterRTFPosition (int chapterI)
		{
			// The first two chapters leave the strip in place. For any later chapter, the strip
			// moves left by the chapter's horizontal screen offset from centre, converted to
			// 540-height units. A chapter 400 px right of centre on a 1080-high screen moves the
			// strip 200 units left.
			if (chapterI < 2) {
				return;
			}
			Vector3 chapWV3 = UiMgr.self.UICamera.WorldToScreenPoint (capter [chapterI].transform.position);
			float dchapWV3 = chapWV3.x - Screen.width * 0.5f;
			float moveUnit = 540f / Screen.height * dchapWV3;
			capterRTF.anchoredPosition3D += Vector3.left * moveUnit;
			adjustBgPos ();
		}

		void SelectChapter (int level)
		{
			selectLevel = level;
			// The level load is started before the click sound and the tutorial steps run.
			openOneVipPanel ();
			Data.self.SetPlayEffectAC (UiMgr.self.uiBtnAudioClip [0]);	
			UiMgr.self.teachPanel.SetCheckAndNextTeach (TeachPanel.TeachEnum.Start);
			UiMgr.self.teachPanel.SetCheckAndNextTeach (TeachPanel.TeachEnum.SecondCapter);
		}

		private void openOneVipPanel ()
		{
			goIntoLevel ();
		}

		//开打
		public void goIntoLevel ()
		{			
			UiMgr.self.vipCoinChapterPanel.gameObject.SetActive (false);
			Tool.SetCoroutine (UiMgr.self, StartSelectChapter (selectLevel));			
		}

		public IEnumerator StartSelectChapter (int level)
		{
			yield return ChapterMgr.self.SetLoadMainChapterWithoutUpdate (level); //旅途-》加载关卡
			UiMgr.self.gamePanel.gameObject.SetActive (true);
			UiMgr.self.teachPanel.SetCheckAndNextTeach (TeachPanel.TeachEnum.Start);
		}

		private bool SetCheckDataUpdate (int chapterLevel)
		{		
			// Returns true when chapterLevel needs a data update and a prompt was shown.
			// Confirming starts the download through the chapter panel's ShowProgress.
			if (Data.self.updateGame.GetIsNeedDataUpdate (chapterLevel)) {
				UiMgr.self.tipMessage.showDownLoadTips ("本关需要下载新的资源包才可以游戏，是否立刻下载?", delegate() {
					SetToDataUpdate ();
				}, null, null);
				return true;
			} else {
				return false;
			}
		}

		private void SetToDataUpdate ()
		{			
			UiMgr.self.capterPanel.showProgress.DataUpdate ();
		}

		void OnDisable ()
		{
			// Resets the dot reveal state and stops scroll inertia, so the map reopens still.
			showProgress = false;
			showProgressNum = 0;
			capterFaRTF.GetComponent<ScrollRect> ().StopMovement ();

			if (ShowChapterBtnTF) {
				ShowChapterBtnTF.localScale = Vector3.one;
				ShowChapterBtnTF.DOKill ();
			}
		}
	}
}
