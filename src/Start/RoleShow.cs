/*
 * Plays the title intro. The first role fades in, then the other roles appear and every parent
 * DoMoveRect is enabled. A second voice clip plays as the title and fire show, and the start
 * button appears last. OnDisable resets everything to hidden so the intro can replay.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public class RoleShow : MonoBehaviour
    {
        public RectTransform[] Roles;
        public Transform TitleTF;
        public Transform fireTF;
        public Button startGame;
        public AudioClip[] roleAudioClip;
        public float ColorTime;
        /// <summary>
        /// False until Start has run. OnEnable fires before Start on first activation, so this flag
        /// stops SetInit from running twice.
        /// </summary>
        bool isStarted;

        void OnEnable()
        {
            if (isStarted)
            {
                SetInit();
            }
        }

        void Start()
        {
            isStarted = true;
            SetInit();
        }

        void SetInit()
        {
            // The fade lasts ColorTime. The rest of the sequence and the first voice clip only
            // begin in its completion callback.
            Roles[0].GetComponent<RawImage>().DOColor(new Color(255, 255, 255, 1), ColorTime).OnComplete(() =>
            {
                StartCoroutine(showTitle());
                Data.self.SetPlaySpeakAC(roleAudioClip[0]);
            });
        }

        IEnumerator showTitle()
        {
            Roles[1].gameObject.SetActive(true);
            Roles[2].gameObject.SetActive(true);
            // Every entry in Roles needs a parent that carries DoMoveRect.
            for (int i = 0; i < Roles.Length; i++)
            {
                Roles[i].parent.GetComponent<DoMoveRect>().enabled = true;
            }
            yield return new WaitForSeconds(ColorTime);
            Data.self.SetPlaySpeakAC(roleAudioClip[1]);
            TitleTF.gameObject.SetActive(true);
            fireTF.gameObject.SetActive(true);
            yield return new WaitForSeconds(ColorTime);
            startGame.gameObject.SetActive(true);
        }

        void OnDisable()
        {
            // The fade is killed first so its OnComplete cannot start showTitle after the reset.
            // Alpha 0 makes the next SetInit fade in from invisible.
            Roles[0].GetComponent<RawImage>().DOKill();
            Roles[0].GetComponent<RawImage>().color = new Color(255, 255, 255, 0);
            Roles[1].gameObject.SetActive(false);
            Roles[2].gameObject.SetActive(false);
            TitleTF.gameObject.SetActive(false);
            fireTF.gameObject.SetActive(false);
            startGame.gameObject.SetActive(false);
            for (int i = 0; i < Roles.Length; i++)
            {
                Roles[i].parent.GetComponent<DoMoveRect>().enabled = false;
            }
        }
    }
}
