/*
 * Drives the pet panel's fight controls. On every AvatarShow event, reFreshGoToBtn shows nothing
 * for a locked pet, the already-fighting marker for the pet stored in Data.self.savePetI, or the
 * go-to-fight button for any other owned pet. GotoFight stores the currently selected pet as the
 * fighting one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace PetPanel
{
    public class Fight : MonoBehaviour
    {
        public Transform alreadFight;
        public Text playOrNot;
        public Button GoToFightBtn;
        /// <summary>
        /// Assigned in Awake, so it refers to the most recently awakened instance.
        /// </summary>
        public static Fight self;

        void Awake()
        {
            self = this;
            // Subscribing here requires UiMgr.self.PetPanelTF.midPetCtl to exist before this Awake
            // runs.
            UiMgr.self.PetPanelTF.midPetCtl.AvatarShow += reFreshGoToBtn;
        }

        // Use this for initialization
        void Start()
        {

        }
	
        // Update is called once per frame
        void Update()
        {
	
        }

        public void GotoFight()
        {
            Data.self.savePetI = UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum;
            GoToFightBtn.gameObject.SetActive(false);
            alreadFight.gameObject.SetActive(true);
            //更改出战宠物时，伙伴界面出战的宠物头像也跟着变
            if (UiMgr.self.wingUpPanel.gameObject.activeSelf)
            {
                UiMgr.self.wingUpPanel.pet.showPet();
            }
        }

        void reFreshGoToBtn(object sender, EventArgs e)
        {
            if (Data.self.savePetLevels[UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum] <= 0)
            {
                GoToFightBtn.gameObject.SetActive(false);
                alreadFight.gameObject.SetActive(false);
            }
            else
            {
                if (Data.self.savePetI == UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum)
                {
                    GoToFightBtn.gameObject.SetActive(false);
                    alreadFight.gameObject.SetActive(true);
                }
                else
                {
                    GoToFightBtn.gameObject.SetActive(true);
                    alreadFight.gameObject.SetActive(false);
                }
            }
        }
    }
}
