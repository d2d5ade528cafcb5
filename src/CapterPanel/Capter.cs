using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace CapterPanel
{
	/// <summary>
	/// The main chapter map: one child of capterRTF per chapter, in mainChapters order. A chapter
	/// is open once the one before it is passed; choosing it goes on to the pet selection, which
	/// starts it with StartSelectChapter.
	/// </summary>
	public class Capter : MonoBehaviour
	{
		public RectTransform capterRTF;
		public Sprite[] stars;
		public Sprite[] capterSprite;
		public SelectPetPanel selectPetPanel;
		private Button[] capter;

		void Awake ()
		{
			capter = new Button[capterRTF.childCount];
			for (int i = 0; i < capter.Length; i++) {
				capter [i] = capterRTF.GetChild (i).GetComponentInChildren<Button> ();
				Transform capNum = capter [i].transform.FindChild ("Num");
				if (capNum != null) {
					Image[] numIma = new Image[capNum.childCount];
					for (int j = 0; j < capNum.childCount; j++) {
						numIma [j] = capNum.GetChild (j).GetComponent<Image> ();
					}
					// Labels are 1-based: child 0 shows 1.
					UiMgr.self.SetImageNumber (i + 1, numIma, UiMgr.NumSpriteEnum.Red, false);
				}
				int level = i;
				capter [i].onClick.AddListener (delegate() {
					SelectChapter (level);
				});
			}
		}

		void OnEnable ()
		{
			for (int i = 0; i < capter.Length; i++) {
				Image btnIma = capter [i].GetComponent<Image> ();
				if (btnIma != null) {
					btnIma.sprite = capterSprite [ChapterMgr.self.mainChapters [i].isBoss ? 1 : 0];
				}
				// Passed chapters and the next one can be chosen.
				capter [i].enabled = i <= (int)Data.self.savePassChapterI + 1;

				Transform starContainer = capterRTF.GetChild (i).FindChild ("Star");
				if (starContainer != null) {
					for (int j = 0; j < starContainer.childCount; j++) {
						// saveMissions[i] is the count of filled stars.
						starContainer.GetChild (j).GetComponent<Image> ().sprite = stars [j < Data.self.saveMissions [i] ? 1 : 0];
					}
				}
			}
		}

		//==================================
		//外部方法

		public void goSelectChapter ()
		{
			UiMgr.self.capterPanel.gameObject.SetActive (true);
			// The chapter after the last one passed, clamped to the last chapter.
			adjustCapterRTFPosition (GetNextChapterI ());
		}

		public void goBossChapter ()
		{
			UiMgr.self.capterPanel.gameObject.SetActive (true);
			// The nearest boss at or before the next chapter; with none, the passed index is used.
			int passChapterI = (int)Data.self.savePassChapterI;
			for (int i = GetNextChapterI (); i >= 0; i--) {
				if (ChapterMgr.self.mainChapters [i].isBoss) {
					passChapterI = i;
					break;
				}
			}
			adjustCapterRTFPosition (passChapterI);
			SelectChapter (passChapterI);
		}

		int GetNextChapterI ()
		{
			int chapterI = (int)Data.self.savePassChapterI + 1;
			int lastI = (Data.self.saveMissions.Length < capter.Length ? Data.self.saveMissions.Length : capter.Length) - 1;
			return chapterI > lastI ? lastI : chapterI;
		}

		// Scrolls the map so that the chapter is in the middle of the screen.
		private void adjustCapterRTFPosition (int chapterI)
		{
			if (chapterI < 2) {
				return;
			}
			Vector3 chapWV3 = UiMgr.self.UICamera.WorldToScreenPoint (capter [chapterI].transform.position);
			float dchapWV3 = chapWV3.x - Screen.width * 0.5f;
			float moveUnit = 540f / Screen.height * dchapWV3;
			capterRTF.anchoredPosition3D += Vector3.left * moveUnit;
		}

		void SelectChapter (int level)
		{
			UiMgr.self.capterPanel.selectLevel = level;
			Data.self.SetPlayEffectAC (UiMgr.self.uiBtnAudioClip [0]);
			UiMgr.self.teachPanel.SetCheckAndNextTeach (TeachPanel.TeachEnum.Start);
			UiMgr.self.teachPanel.SetCheckAndNextTeach (TeachPanel.TeachEnum.SecondCapter);
			selectPetPanel.gameObject.SetActive (true);
		}

		public IEnumerator StartSelectChapter (int level)
		{
			yield return ChapterMgr.self.SetLoadMainChapter (level);
			UiMgr.self.gamePanel.gameObject.SetActive (true);
			UiMgr.self.teachPanel.SetCheckAndNextTeach (TeachPanel.TeachEnum.Start);
		}
	}
}
