/*
 * Shows the weapon's progress within its current group of five levels as a row of pips: the first
 * (level - 1) % 5 pips use lightProgress[1] and the rest use lightProgress[0]. Update redraws
 * whenever the current role's saved level differs from the last drawn level, and every redraw
 * after the first one following enable pulses the newest lit pip.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WeaponUpPanel
{
    public class Progress : MonoBehaviour
    {
        public Transform[] weaponUpProgress;
        public Sprite[] lightProgress;
        int temLevel;
        int selectWeaponLevel;
        bool ShowScale = false;

        void Update()
        {
            if (temLevel != Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel)
            {
                setUpProgressLight();
            }
        }

        void OnEnable()
        {
            ShowScale = false;
            setUpProgressLight();

        }

        void OnDisable()
        {
            setUpProgressBlack();
        }

        void setUpProgressBlack()
        {
            for (int i = 0; i < weaponUpProgress.Length; i++)
            {
                weaponUpProgress[i].GetComponent<Image>().sprite = lightProgress[0];
            }
        }

        void setUpProgressLight()
        {
            temLevel = Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel;
            // Example: level 8 gives 2, so pips 0 and 1 are lit and pip 1 pulses; levels 1, 6, 11
            // and so on give 0, and all pips are dark.
            selectWeaponLevel = (temLevel - 1) % 5;
            if (selectWeaponLevel == 0)
            {
                this.setUpProgressBlack();
            }
            else
            {
                for (int i = 0; i < weaponUpProgress.Length; i++)
                {
                    if (i < selectWeaponLevel)
                    {
                        weaponUpProgress[i].GetComponent<Image>().sprite = lightProgress[1];
                    }
                    else
                    {
                        weaponUpProgress[i].GetComponent<Image>().sprite = lightProgress[0];
                    }
                }
                // Skipped on the draw from OnEnable, so only a level change seen in Update
                // triggers the 1.6x pulse, which runs out and back once.
                if (ShowScale)
                {
                    weaponUpProgress[selectWeaponLevel - 1].DOScale(Vector3.one * 1.6f, 0.2f).SetLoops(2, LoopType.Yoyo)
                        .SetUpdate(true);
                }
            }
            if (ShowScale == false)
            {
                ShowScale = true;
            }
        }
    }

}
