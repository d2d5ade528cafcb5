/*
 * Redraws the fighting power in green digit images each time midPetCtl raises AvatarShow, reading
 * the player at Data.self.curPlayerI rather than the selected pet.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace PetPanel
{
    public class FightingPower : MonoBehaviour
    {
        public Image[] powerNumSmall;

        void Awake()
        {
            UiMgr.self.PetPanelTF.midPetCtl.AvatarShow += ShowPower;
        }

        void Start()
        {

        }

        void Update()
        {

        }

        void ShowPower(object sender, System.EventArgs e)
        {            
                int _power = UiMgr.self.playerStats[Data.self.curPlayerI].FightingPower;
                UiMgr.self.SetImageNumber(_power, powerNumSmall, UiMgr.NumSpriteEnum.Green, false, false);
            
        }
    }
}
