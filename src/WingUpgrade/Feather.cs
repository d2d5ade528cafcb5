/*
 * Shows the feather count from saveOrderWingDebs[0], on enable and after each upgrade success
 * through the SuccessAction event subscribed in Awake. The text is rewritten only when the cached
 * count differs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace WingUpgrade
{
    public class Feather : MonoBehaviour
    {
        public Text FeatherHad;  
        private int FeatherHadNum;
        void Awake()
        {
            UiMgr.self.wingUpgrade.upgradeNeed.SuccessAction += showFeatherHad;
        }
        void OnEnable()
        {
            showFeatherHad(null, EventArgs.Empty);
        }

        private void showFeatherHad(object sender, EventArgs e)
        {
            if (FeatherHadNum != (int)Data.self.saveOrderWingDebs[0])
            {
                FeatherHadNum = (int)Data.self.saveOrderWingDebs[0];
                FeatherHad.text = "当前拥有：" + FeatherHadNum;
            }
        }
    }
}
