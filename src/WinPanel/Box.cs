/*
 * Rolls and grants the chapter-clear rewards and plays the treasure box opening on the win screen.
 * When enabled outside infinite fights, a coroutine first rolls every reward entry of the current
 * chapter, shows only the nonzero amounts, adds them to the save and saves. One second later it
 * opens the box with its effect and sound. After 2.5 more seconds it hands control back to
 * WinPanel.SetShowPackPenel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace WinPanel
{
    public class Box : MonoBehaviour
    {
        public Transform BoxTF;
        public Transform BoxAwardEffect;
        public Transform getCoinTF;
        public Transform getDiamondTF;
        public Transform getFeatherTF;
        public Transform getPetFoodTF;

        public AudioClip boxAwardAudioClip;

        public Text getCoinText;
        public Text getDiamondText;
        public Text getFeatherText;
        public Text getPetFoodText;

        /// <summary>
        /// Amounts from the latest roll; each roll first resets all four to zero.
        /// </summary>
        int winGetCoin = 0;
        int winGetDiamond = 0;
        int winGetPetFood = 0;
        int winGetFeather = 0;

        Animator boxAni;

        private void Awake()
        {
            boxAni = BoxTF.GetComponent<Animator>();
        }

        private void OnEnable()
        {
            showVectoryAward();
        }

        void showVectoryAward()
        {
            if (Data.self.curChapterMode != ChapterMode.InfiniteFight)
            {
                StartCoroutine(showLastAward());
            }
        }

        IEnumerator showLastAward()
        {
            // Rewards are granted and saved at once, before any wait, so they don't depend on the
            // coroutine finishing.
            showGetAward();
            yield return new WaitForSeconds(1f);
            // The trigger named "1" starts the opening animation on the box's Animator.
            boxAni.SetTrigger("1");
            BoxAwardEffect.gameObject.SetActive(true);

            Data.self.SetPlayEffectAC(boxAwardAudioClip);

            yield return new WaitForSeconds(2.5f);

            UiMgr.self.winPanel.SetShowPackPenel();
        }

        void showGetAward()
        {
            winGetCoin = 0;
            winGetDiamond = 0;
            winGetFeather = 0;
            winGetPetFood = 0;
            int curChapterI = Data.self.curChapterI;
            int winGainsLength = ChapterMgr.self.mainChapters[curChapterI].winGains.Length;
            for (int i = 0; i < winGainsLength; i++)
            {
                // This is the int overload, so the maximum is exclusive: min 10 and max 20 yield
                // 10 to 19.
                int randomNum = Random.Range(ChapterMgr.self.mainChapters[curChapterI].winGains[i].minNum, ChapterMgr.self.mainChapters[curChapterI].winGains[i].maxNum);
                switch (ChapterMgr.self.mainChapters[curChapterI].winGains[i].thingType)
                {
                    case ChapterMgr.Chapter.ThingType.Coin:
                        // Plain assignment, so a later entry of the same type replaces an earlier
                        // one rather than adding to it.
                        winGetCoin = randomNum;
                        getCoinText.text = winGetCoin.ToString();
                        break;
                    case ChapterMgr.Chapter.ThingType.Diamond:
                        winGetDiamond = randomNum;
                        getDiamondText.text = winGetDiamond.ToString();
                        break;
                    case ChapterMgr.Chapter.ThingType.Feather:
                        winGetFeather = randomNum;
                        getFeatherText.text = winGetFeather.ToString();
                        break;
                    case ChapterMgr.Chapter.ThingType.PetFood:
                        winGetPetFood = randomNum;
                        getPetFoodText.text = winGetPetFood.ToString();
                        break;
                }
            }

            // Types with no entry stay at zero and remain hidden, so their leftover texts are
            // never seen.
            getCoinTF.gameObject.SetActive(winGetCoin > 0);
            getDiamondTF.gameObject.SetActive(winGetDiamond > 0);
            getFeatherTF.gameObject.SetActive(winGetFeather > 0);
            getPetFoodTF.gameObject.SetActive(winGetPetFood > 0);

            Data.self.saveCoin += winGetCoin;
            Data.self.saveDiamond += winGetDiamond;
            // Feathers are credited to the first slot of saveOrderWingDebs.
            Data.self.saveOrderWingDebs[0] += winGetFeather;
            Data.self.savePetFood += winGetPetFood;

            Data.self.SetSaveData();
        }


        private void OnDisable()
        {
            gameObject.SetActive(false);
            BoxAwardEffect.gameObject.SetActive(false);
        }
    }
}
