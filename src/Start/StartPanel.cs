/*
 * Runs the start screen. On enable it appends Start to UiMgr.self.UiPos, pushes an exit callback
 * onto PanelAction and requests gift popups; on disable it pops the last entry of each list. Start
 * sets the music and the player ID, then either initialises the payment operator or shows the
 * online pack panel. StartGame hands off to role selection.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Start
{
    public class StartPanel : MonoBehaviour
    {
        public ButtonClick buttonClick;
        public Transform AboutPanel;
        public Transform HelpPanel;
        public Transform CdKeyPanel;
        public Text uidText;
        public Button _360Btn;
        public Mail mail;
        public OnlinePackPanel onlinePackPanel;

        /// <summary>
        /// Set in Awake and never cleared, so Instance is null before the first Awake and then
        /// points at the most recently awakened panel.
        /// </summary>
        private static StartPanel _instance;

        public static StartPanel Instance
        {
            get
            {
                return _instance;
            }
        }

        public Text NoPubMsg;
        void Awake()
        {
            _instance = this;
            // The login button is wired and shown only for this channel type before a second
            // login. The listener is added once, here in Awake.
            if (Data.self.channelType == ChannelType._360 && !Data.self.saveIsSecondLogin)
            {
                _360Btn.onClick.AddListener(() =>
                {
                    Set360Login(true);
                });
                _360Btn.gameObject.SetActive(true);
            }
            else
            {
                _360Btn.gameObject.SetActive(false);
            }
        }
        void OnEnable()
        {
            Data.self.isInMainAttack = false;
            UiMgr.self.UiPos.Add(LogUiPos.Start);
            UiMgr.self.PanelAction.Add(() =>
            {
                SetExitGame();
            });
            NoPubMsg.gameObject.SetActive(false);
            DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.Main);
            StepLoggerManager.Instance.SendStep(1);
            UiMgr.self.ShowGift(true);
        }


        /// <summary>
        /// Polled every frame; it stops once the gift flag is set.
        /// </summary>
        void Update()
        {
            // ShowGift(true) has already been called in OnEnable; this call retries while gifts
            // are queued in the SDK callback.
            if (AldeniaSDKCallback.self.showGifts.Count > 0 && !UiMgr.self.isShowedGiftServerControl)
            {
                UiMgr.self.ShowGift(true);
            }
        }
        void popGiftBox()
        {
            if (AldeniaSDKCallback.self.showGifts.Count > 0 && !UiMgr.self.isShowedGiftServerControl)
            {
                UiMgr.self.UiPos.Add(LogUiPos.Start);
                UiMgr.self.ShowGift(true);
            }
        }

        void OnDisable()
        {
            NoPubMsg.gameObject.SetActive(false);
            // Each removal pops the newest entry, which pairs with the single Add in OnEnable.
            // This only removes this panel's own entries if no later panel left entries on top.
            if (UiMgr.self.UiPos.Count >= 1)
            {
                UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
            }
            if (UiMgr.self.PanelAction.Count >= 1)
            {
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
            }
        }

        void Start()
        {
            Data.self.SetPlayBgAC(UiMgr.self.uiBgAudioClip);
            UiMgr.self.uId = AldeniaSDKMgr.self.GetUserId();
            uidText.text = "玩家ID：" + UiMgr.self.uId;

            // Operator setup runs when the pack is already claimed or internet is available.
            // Otherwise the online pack panel opens, and it calls SetInitOperator itself when it
            // closes.
            if (Data.self.saveIsOnlinePack||PaymentSDK.getInstance.GetIsHaveInternet())
            {
                PaymentSDK.getInstance.SetInitOperator();
            }
            else
            {
                onlinePackPanel.gameObject.SetActive(true);
            }

        }
        void Set360Login(bool isAcrossScreen)
        {
            _360SDKMgr.self.isLandScapeLogin(isAcrossScreen);
        }
        //移除ui上的360按钮
        public void SetHide360Btn()
        {
            _360Btn.gameObject.SetActive(false);
        }

        public void StartGame()
        {
            gameObject.SetActive(false);
            UiMgr.self.selectRolePanel.gameObject.SetActive(true);
            UiMgr.self.selectRolePanel.roles.SetRandomRole();
            // The pack panel is offered only when savePassChapterI is 1 or more, so a new player
            // with 0 goes straight to role selection.
            if ((int)Data.self.savePassChapterI >= 1)
            {
                UiMgr.self.SetRandomShowPackPanel();
            }
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        }
        public void SetExitGame()
        {
            LogPageManager.Instance.Flush();
            Payment.self.ExitGame();
            Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
        }

        public void ShowNoPubMsg()
        {
            NoPubMsg.gameObject.SetActive(true);
            // Each call starts its own two-second coroutine. If it is called twice within two
            // seconds, the first coroutine hides the message early.
            StartCoroutine(HideNoPubmsg());
        }
        System.Collections.IEnumerator HideNoPubmsg()
        {
            yield return new WaitForSeconds(2);
            NoPubMsg.gameObject.SetActive(false);
        }
    }
}
