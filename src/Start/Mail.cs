/*
 * Drives the mail button. A click pushes the player's saved progress figures to the SDK manager
 * and then opens its mail view, and each enable shows a marker when the SDK reports unread mail.
 */
using Start;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// 邮件按钮
    /// </summary>
    public class Mail : MonoBehaviour
    {
        public Button mailBtn;
        public GameObject tipObj;

        void Awake()
        {
            mailBtn.onClick.AddListener(SetMail);
        }
        void OnEnable()
        {
            SetUnReadMailTip();
        }

        /// <summary>
        /// 打开邮件
        /// </summary>
        public void SetMail()
        {
            // Sent before SetShowMail so the mail view gets current values. Each value is cast to
            // int, and the chapter is passed plus one, so savePassChapterI 0 goes out as 1.
            AldeniaSDKMgr.self.SetRefreshData((int)Data.self.saveAttackEndlessConvertWaveNum, (int)Data.self.saveDayPayRmbNum, (int)Data.self.saveAllPayRmbNum, (int)Data.self.savePassChapterI + 1);
            AldeniaSDKMgr.self.SetShowMail();
        }

        /// <summary>
        /// 设置未读邮件提示状态
        /// </summary>
        public void SetUnReadMailTip()
        {

            // Any count above zero shows the marker, and zero hides it.
            tipObj.SetActive(AldeniaSDKMgr.self.GetUnReadMailNum() > 0);
        }
    }
}
