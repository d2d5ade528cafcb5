/*
 * Displays the selected pet's level in red digit images on each AvatarShow event, and hides itself
 * while the pet is locked with a level of zero or less.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace PetPanel
{
    public class Level : MonoBehaviour
    {
        //This is Pet Attributes
        public Image[] petLvl;
        /// <summary>
        /// Scratch copies of the selection and its level, rewritten on every event.
        /// </summary>
        int tempSelectNum;
        int petLevel;

        void Awake()
        {
            UiMgr.self.PetPanelTF.midPetCtl.AvatarShow += ShowLevel;
        }
        void ShowLevel(object sender, System.EventArgs e)
        {
            tempSelectNum = UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum;
            petLevel = Data.self.savePetLevels[tempSelectNum];
            //宠物Lv显示为 哈尔:1Lv
            if (petLevel <= 0)
                gameObject.SetActive(false);
            else
            {
                gameObject.SetActive(true);
                UiMgr.self.SetImageNumber(petLevel, petLvl, UiMgr.NumSpriteEnum.Red, false, false);
            }
        }
    }
}
