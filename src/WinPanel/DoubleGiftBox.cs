/*
 * Plays only a box opening. One second after being enabled, it triggers the box Animator, shows
 * the reward effect and plays the sound. Unlike Box, it rolls no rewards, changes no saved data
 * and hands control to nothing when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace WinPanel
{
    public class DoubleGiftBox : MonoBehaviour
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
            StartCoroutine(showLastAward());
        }

        IEnumerator showLastAward()
        {
            yield return new WaitForSeconds(1f);
            boxAni.SetTrigger("1");
            BoxAwardEffect.gameObject.SetActive(true);

            Data.self.SetPlayEffectAC(boxAwardAudioClip);

            // The coroutine ends after this wait with no further step.
            yield return new WaitForSeconds(2.5f);
        }

        private void OnDisable()
        {
            // Disabling also hides the effect, so the next enable starts from a closed box.
            gameObject.SetActive(false);
            BoxAwardEffect.gameObject.SetActive(false);
        }
    }
}
