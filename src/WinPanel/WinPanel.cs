/*
 * Runs the victory screen. OnEnable hides the game panel, scores stars from the remaining HP
 * percentage against the chapter's three thresholds, saves progress, and starts a coroutine that
 * reveals the banner in 0.3-second stages. Update then lights one star per intervalTime.
 * Afterwards it opens the box reward for boss chapters, or else shows the next button, the lava
 * shop or a pack panel, depending on the saved progress. OnDisable resets every visual and counter
 * so the sequence replays on the next win. The two scene-leaving methods load the "Clear" scene
 * before closing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace WinPanel
{
    public class WinPanel : MonoBehaviour
    {
        public Box box;
        public RectTransform leftWing;
        public RectTransform rightWing;
        public Transform successEffect;
        public RectTransform BG;
        public RectTransform FontRTF;
        public RectTransform[] lightSatrs;

        /// <summary>
        /// Seconds between star reveals.
        /// </summary>
        public float intervalTime = 0.1f;

        /// <summary>
        /// Set by showStar to let Update begin revealing, and cleared once all earned stars are
        /// shown.
        /// </summary>
        bool showStars;
        int starsNum = 0;

        float intervalShowTime;

        /// <summary>
        /// Stars already lit; it also indexes lightSatrs.
        /// </summary>
        int showStarNum = 0;

        public Transform win;
        public Button goNextBtn;
        public Button beStrongBrn;

        public Image[] Combo;
        public Image[] lastHp;

        /// <summary>
        /// Extra first-clear awards for chapter 0, also shown as achievement popups on return.
        /// </summary>
        public int firstAwardCoin;
        public int firstAwardDiamond;
        public int firstPetFood;

        public AudioClip starBomb;

        void Start()
        {
            intervalShowTime = Time.time;
        }

        void OnEnable()
        {
            DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.Discount);
            UiMgr.self.isFromWinPanel = true;

            // Multi-touch stays off while this screen is up and is turned back on in OnDisable.
            Input.multiTouchEnabled = false;

            UiMgr.self.gamePanel.gameObject.SetActive(false);
            win.gameObject.SetActive(true);
            StartCoroutine(showStar());
            starsNum = 0;
            int curChapterI = Data.self.curChapterI;
            // The cast makes the division fractional: curHp 37 of 50 gives 0.74, so hpRate is 74.
            float hpFraction = (float)Player.self.curHp / Player.self.maxHp;
            int hpRate = (int)(hpFraction * 100);
            // An infinite fight has no chapter entry (its chapter index is -2): its win scores no stars and saves
            // nothing here.
            if (Data.self.curChapterMode != ChapterMode.InfiniteFight) {
                // The thresholds are checked from easiest to hardest so the last one met wins.
                // With thresholds [80, 50, 20] and hpRate 60, the result is 2 stars.
                if (hpRate >= ChapterMgr.self.mainChapters[curChapterI].missionWithHpMultiples[2]) {
                    starsNum = 1;
                }
                if (hpRate >= ChapterMgr.self.mainChapters[curChapterI].missionWithHpMultiples[1]) {
                    starsNum = 2;
                }
                if (hpRate >= ChapterMgr.self.mainChapters[curChapterI].missionWithHpMultiples[0]) {
                    starsNum = 3;
                }

                // While isInVipCoin is set, the win is saved to the coin chapter's own progress and stars.
                if (!Data.self.isInVipCoin) {
                    // This block runs only on the first clear of a chapter beyond the saved
                    // progress.
                    if (Data.self.savePassChapterI < curChapterI) {
                        Data.self.saveIsShowNewChapter = true;
                        Data.self.savePassChapterI = curChapterI;
                        if (curChapterI == 0) {
                            Data.self.saveCoin += firstAwardCoin;
                            Data.self.saveDiamond += firstAwardDiamond;
                            Data.self.saveShieldNum += 2;
                        }
                        // Each endless-wave count gains 0 to 3, because the int Random.Range
                        // excludes 4.
                        for (int i = 0; i < Data.self.saveAIAttackEndlessConvertWaveNums.Length; i++)
                        {
                            Data.self.saveAIAttackEndlessConvertWaveNums[i] += Random.Range(0, 4);
                        }
                    }
                    // Only a better star count is saved, so replaying with fewer stars keeps the
                    // best.
                    if (Data.self.saveMissions[curChapterI] < starsNum) {
                        Data.self.saveMissions[curChapterI] = starsNum;
                    }
                    Data.self.SetDeathLog();
                    Data.self.SetSaveData();
                } else {
                    // Coin chapter i is main chapter i + 30.
                    if (Data.self.saveCoinPassChapterI < curChapterI - 30) {
                        Data.self.saveCoinPassChapterI = curChapterI - 30;
                    }
                    if (Data.self.saveCoinMissions[curChapterI - 30] < starsNum) {
                        Data.self.saveCoinMissions[curChapterI - 30] = starsNum;
                    }
                    Data.self.SetSaveData();
                }
            }

            // A win with under 1% HP displays as 1 rather than 0.
            UiMgr.self.SetImageNumber(hpRate != 0 ? hpRate : 1, lastHp, UiMgr.NumSpriteEnum.White,false);
            UiMgr.self.SetImageNumber(Data.self.curMaxComboNum, Combo, UiMgr.NumSpriteEnum.White,false);
            Data.self.SetPlayEffectAC(UiMgr.self.gameWinAudioClip);
            Data.self.bgAS.Stop();

            //分析代码
            UiMgr.self.UiPos.Add(LogUiPos.Win);
        }

        /// <summary>
        /// Staged reveal: effect, wings and background at 0.3 s, the title at 0.6 s, and star
        /// lighting from 0.9 s.
        /// </summary>
        IEnumerator showStar() {
            yield return new WaitForSeconds(0.3f);
            successEffect.gameObject.SetActive(true);
            leftWing.gameObject.SetActive(true);
            rightWing.gameObject.SetActive(true);
            BG.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            FontRTF.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            showStars = true;
        }

        void Update()
        {
            // intervalShowTime is reset after each star, so stars appear intervalTime seconds
            // apart.
            if (showStars && (Time.time > intervalShowTime + intervalTime)) {
                if (showStarNum < starsNum) {
                    // Each star also shakes the camera when one exists and plays the star sound.
                    lightSatrs[showStarNum].gameObject.SetActive(true);
                    showStarNum++;
                    intervalShowTime = Time.time;
                    if (CameraMove.self) {
                        CameraMove.self.shakeScreen();
                    }
                    Data.self.SetPlayEffectAC(starBomb);
                } else {
                    showStars = false;
                    // Boss chapters go to the box; Box later calls SetShowPackPenel itself.
                    if (Data.self.curChapterMode != ChapterMode.InfiniteFight && ChapterMgr.self.mainChapters[Data.self.curChapterI].isBoss)
                    {
                        ShowBoxAward();
                    }else {
                        // On a fresh first clear only the next button appears; the strengthen
                        // button stays hidden because savePassChapterI is below 2 here.
                        if (Data.self.savePassChapterI < 1 && Data.self.saveIsShowNewChapter) {
                            goNextBtn.gameObject.SetActive(true);
                            beStrongBrn.gameObject.SetActive(Data.self.savePassChapterI >= 2);
                        } else if(Data.self.savePassChapterI == 1 && Data.self.saveIsShowNewChapter) {
                            SetGoLavaShop();
                        }else {
                            SetShowPackPenel();
                        }
                    }
                }
            }
        }

        void ShowBoxAward() {
            StartCoroutine(OpenBox());
        }

        IEnumerator OpenBox() {
            // The banner stays up for one second before being swapped for the box.
            yield return new WaitForSeconds(1f);
            win.gameObject.SetActive(false);
            box.gameObject.SetActive(true);
        }

        void teachWeaponFreeAdvance()
        {
                if (Data.self.savePassChapterI == 2 && Data.self.saveIsShowNewChapter && Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel< 6)
                {
                    UiMgr.self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.WeaponFreeAdvance);
                }
        }

        void OnDisable()
        {
            UiMgr.self.isFromWinPanel = true;

            Input.multiTouchEnabled = true;

            box.gameObject.SetActive(false);
            successEffect.gameObject.SetActive(false);
            leftWing.gameObject.SetActive(false);
            rightWing.gameObject.SetActive(false);
            BG.gameObject.SetActive(false);
            FontRTF.gameObject.SetActive(false);
            goNextBtn.gameObject.SetActive(false);
            beStrongBrn.gameObject.SetActive(false);
            showStars = false;
            showStarNum = 0;
            // Every star is turned off so the next win starts with none lit.
            for (int i = 0; i < lightSatrs.Length; i++) {
                lightSatrs[i].gameObject.SetActive(false);
            }

            // This removes the position entry appended in OnEnable.
            if (UiMgr.self.UiPos.Count >= 1)
            {
                UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count-1);
            }
        }

        public void goBackCapter() {
            StartCoroutine(StartGoBackCapter());
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        }

        /// <summary>
        /// Sets the game-over flag and hides pooled objects before the "Clear" scene load starts,
        /// then waits for it to finish.
        /// </summary>
        IEnumerator StartGoBackCapter() {
            Data.self.isGameOver = true;
            UiMgr.self.loadPanel.gameObject.SetActive(true);
            Data.self.objectPool.SetHideAll();
            Data.self.uiPool.SetHideAll();
            yield return StartCoroutine(UiMgr.self.loadPanel.StartLoadScene("Clear"));
            gameObject.SetActive(false);
            UiMgr.self.selectRolePanel.gameObject.SetActive(true);
            // After loading, the role-select panel opens with a random role and UI music.
            UiMgr.self.selectRolePanel.roles.SetRandomRole();
            Data.self.SetPlayBgAC(UiMgr.self.uiBgAudioClip);

            // The popups mirror the chapter-0 first-clear awards already added in OnEnable.
            if (Data.self.savePassChapterI == 0 && Data.self.saveIsShowNewChapter)
            {
                UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Coin, firstAwardCoin, 0);
                UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, firstAwardDiamond, 0);
                UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Shield, 2, 0);
                UiMgr.self.achievePanel.SetHideAchieve();
            }
        }

        public void GoBossCapter()
        {
            StartCoroutine(StartGoBossCapter());
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        }

        /// <summary>
        /// Same unload as the back path, but nothing is opened afterwards.
        /// </summary>
        IEnumerator StartGoBossCapter()
        {
            Data.self.isGameOver = true;
            UiMgr.self.loadPanel.gameObject.SetActive(true);
            Data.self.objectPool.SetHideAll();
            Data.self.uiPool.SetHideAll();
            yield return StartCoroutine(UiMgr.self.loadPanel.StartLoadScene("Clear"));
            gameObject.SetActive(false);
        }

        public void SetShowPackPenel()
        {
            // Called from Update and from Box once its opening ends.
            UiMgr.self.isFromWinPanel = true;
            UiMgr.self.SetRandomShowPackPanel();
            goNextBtn.gameObject.SetActive(true);
            beStrongBrn.gameObject.SetActive(Data.self.savePassChapterI >= 2);
        }

        /// <summary>
        /// Returns false at the first pet below level 1; an empty level list returns true.
        /// </summary>
        public bool IsBuyAllPet()
        {
            for (int i = 0; i < Data.self.savePetLevels.Length; i++)
            {
                if (Data.self.savePetLevels[i] < 1)
                {
                    return false;
                }
            }
            return true;
        }

        public void beStrong() {
                UiMgr.self.beStrongPanel.gameObject.SetActive(true);
                Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
                // Records a page-navigation entry from the win screen to the upgrade page.
                PageLog curPageLog = new PageLog();
                curPageLog.type = 1;
                curPageLog.OriPage = "胜利界面";
                curPageLog.GoalPage = "升级界面";
                curPageLog.remark = "升级";
                Logment.self.setPageGoto(curPageLog);
        }

        void SetGoLavaShop() {
            // The shop opens only when player 1 has no level yet and the banner flag is set; the
            // next button appears either way.
            if (Data.self.savePlayers[1].level <= 0 && UiMgr.self.isShowBannerPlayer1)
            {
                UiMgr.self.isFromWinPanel = true;
                UiMgr.self.shopPanel.SetShowShop();
            }
            goNextBtn.gameObject.SetActive(true);
        }
    }
}
