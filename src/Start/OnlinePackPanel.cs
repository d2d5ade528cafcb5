/*
 * Offers a one-time reward for turning on mobile data. Either button asks PaymentSDK to run
 * SetInitOperator and closes the panel, and the accept path also grants 1000 coins, marks the pack
 * as claimed and saves.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public class OnlinePackPanel : MonoBehaviour
    {
        public Button openMobileNetBtn;
        public Button closeBtn;

        private void Awake()
        {
            openMobileNetBtn.onClick.AddListener(SetOpenMobileNet);
            closeBtn.onClick.AddListener(SetClose);
        }

        private void SetClose()
        {
            PaymentSDK.getInstance.SetInitOperator();
            gameObject.SetActive(false);
        }

        private void SetOpenMobileNet()
        {
            PaymentSDK.getInstance.SetMobileNet(true);
            // The coroutine runs on UiMgr.self, not on this panel, because the panel is
            // deactivated a few lines below and Unity stops coroutines on inactive objects.
            Tool.SetCoroutine(UiMgr.self, () =>
            {
                PaymentSDK.getInstance.SetInitOperator();
            }, 3);
            Data.self.saveCoin += 1000;
            // StartPanel.Start checks this flag, so the panel is not offered again; SetSaveData
            // then persists it together with the coins.
            Data.self.saveIsOnlinePack = true;
            UiMgr.self.tipPanel.SetTip("成功领取1000金币");
            gameObject.SetActive(false);
            Data.self.SetSaveData();
        }
    }
}
