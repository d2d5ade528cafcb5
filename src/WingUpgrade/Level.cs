/*
 * Fills in the wing name, its stage level and the current role's fighting power for the wing that
 * UiMgr.self.wingUpgrade.curWingI points at. It does this on enable and after each upgrade
 * success. WingNames must hold a name for every wing index.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace WingUpgrade
{
    public class Level : MonoBehaviour
    {
        public string[] WingNames;  //翅膀名字
        public Text WingName;
        public Text WingLevel;
        public Text RolePower;
        void Awake()
        {
            UiMgr.self.wingUpgrade.upgradeNeed.SuccessAction += SetWinglevel;
        }

        void OnEnable()
        {
            SetWinglevel(null, EventArgs.Empty);
        }

        private void SetWinglevel(object sender, EventArgs e)
        {
            int cPlayerI = Data.self.curPlayerI;
            int cWingI = UiMgr.self.wingUpgrade.curWingI;
            
            WingName.text = WingNames[cWingI];
            WingLevel.text = "等级：" + Data.self.saveNormalWings[cWingI].stageLevel;
            RolePower.text = "战斗力：" + UiMgr.self.playerStats[cPlayerI].FightingPower;
        }
    }
}
