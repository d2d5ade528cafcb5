/*
 * Shows a two-tier VIP purchase panel. It sets channel-specific price labels, shows each tier as
 * owned or buyable, and displays two cloned character previews that play a random animation
 * trigger every few seconds and can be spun by dragging. Each tier's button starts a purchase
 * through Payment.SetBuy with that tier's SdkId. The callback logs the page change, grants rewards
 * through consumeCallBack, saves, and redraws the buttons. Enabling adds a UI position and a close
 * action to UiMgr's shared lists, and disabling removes the last entry of each, so the two must
 * stay paired. The RechargeV2 and RechargeV3 flags carry a finished purchase over to close(),
 * which then refreshes the role-select or game screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GiftPanel : MonoBehaviour
{
    public Button superVIP;
    public Button honourVIP;
    /// <summary>
    /// Index 0 is the super tier and index 1 the honour tier. setSuper and setHonour read SdkId,
    /// and consumeCallBack reads the reward fields, so the array needs at least two entries.
    /// </summary>
    public VipItemClass[] vipItem;
    public Transform superAlreadTF, honourAlreadTF;
    public Transform superCostTF, superMoneyTF;
    public Transform honourCostTF,honourMoneyTF;

    /// <summary>
    /// One anchor per preview; Start reads indices 0 and 1.
    /// </summary>
    public Transform[] RolePos;
   private Transform[] RoleClones = new Transform[2];
   /// <summary>
   /// Seconds of unscaled time between the random animation triggers fired from Update.
   /// </summary>
   public float intervalTime = 5.0f;
    /// <summary>
    /// Unscaled time of the last animation trigger. OnEnable resets it so the first trigger comes a
    /// full interval after opening.
    /// </summary>
    private float intervalShowTime;

   /// <summary>
   /// Set by consumeCallBack when the matching tier is bought. close() reads them to refresh other
   /// screens and clears them once handled.
   /// </summary>
   private bool RechargeV2, RechargeV3;
   //Text
   public Text vip1RMBText, vip2RMBText;
   public GameObject vip1ObviousRMBObj, vip2ObviousRMBObj;
   public GameObject vip1RMBSpecialObj, vip2RMBSpecialObj;
   public Text vip1ShowText, vip2ShowText;
   public Transform vip1ShowArea, vip2ShowArea;
    public Transform vip1ShowAreaUnstrict, vip2ShowAreaUnstrict;
    [System.Serializable]
    public class VipItemClass
    {
        /// <summary>
        /// Rewards granted through achievePanel on purchase; WingId is also passed to reFreshWing.
        /// </summary>
        public int CoinNum;
        public int DiamondNum;
        public int WingId;
        public int CostCnt;

        /// <summary>
        /// Product id handed to Payment.SetBuy and to the ChargeLog.
        /// </summary>
        public int SdkId;
        public int ItemId;
    }

    void Awake()
    {
        superVIP.onClick.AddListener(setSuper);
        honourVIP.onClick.AddListener(setHonour);
    }

    void OnEnable()
    {
        // Refreshed before showBtn, which reads isSpecialUser to relabel the unstrict price areas.
        UiMgr.self.isSpecialUser = PaymentSDK.getInstance.GetBwc();
        showBtn();
        // Restarts the animation timer so Update waits a full intervalTime before the first
        // trigger.
        intervalShowTime = TimeMgr.unscaledTime;
        UiMgr.self.UiPos.Add(LogUiPos.VipHonour);
        // Registers the back action for this panel. OnDisable removes the last list entry, which
        // assumes nothing was added after this one while the panel was open.
        UiMgr.self.PanelAction.Add(() =>
        {
           close();
        });

        // Hides the tutorial overlay while the panel is open; close() shows it again.
        if (UiMgr.self.teachPanel.isTeaching)
        {
            UiMgr.self.teachPanel.gameObject.SetActive(false);
        }
    }
    void Start()
    {
        // Two channel types get fixed price texts on both the price label and the show label.
        // Every other channel keeps the texts set in the scene.
        if(Data.self.channelType == ChannelType.XiaoMi)
        {
            vip1RMBText.text = "12";
            vip2RMBText.text = "14";

            vip1ShowText.text = "12";
            vip2ShowText.text = "14";
        }
        else if(Data.self.channelType == ChannelType.UUC)
        {
            vip1RMBText.text = "18";
            vip2RMBText.text = "20";
            vip1ShowText.text = "18";
            vip2ShowText.text = "20";
        }
        // The special price objects are shown only for the same two channel types that got fixed
        // prices above.
        if (Data.self.channelType == ChannelType.XiaoMi || Data.self.channelType == ChannelType.UUC)
        {
            vip1RMBSpecialObj.SetActive(true);
            vip2RMBSpecialObj.SetActive(true);


        }
        else
        {
            vip1RMBSpecialObj.SetActive(false);
            vip2RMBSpecialObj.SetActive(false);
        }


        // Start runs once per object, so the two previews are cloned once and reused each time the
        // panel reopens. Preview i gets weapon 4 and wing i + 1, which is wing 1 and then wing 2.
        for (int i = 0; i < 2; ++i)
        {
            RoleClones[i] = UiMgr.self.CloneRole(i, RolePos[i], this.transform);
            UiMgr.self.CloneWeapon(i, 4, RoleClones[i], this.transform);
            UiMgr.self.CloneWing(i, i + 1, RoleClones[i], this.transform);
        }
        // Cached for showAction. This assumes each clone has an Animator somewhere below it.
        _animator0 = RoleClones[0].GetComponentInChildren<Animator>();
        _animator1 = RoleClones[1].GetComponentInChildren<Animator>();
    }

  
        private Animator _animator0;
        private Animator _animator1;
    void OnDisable()
    {
        // The count checks keep RemoveAt from throwing when the shared lists are already empty.
        if (UiMgr.self.UiPos.Count >= 1)
        {
            UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
        }
        if (UiMgr.self.PanelAction.Count >= 1)
        {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }

    /// <summary>
    /// Each tier is handled the same way. If the tier is owned, its button is disabled and only the
    /// owned marker shows. Otherwise isMobile chooses between the money and cost transforms, and
    /// isStrictUI chooses between the strict show area (hidden on mobile) and the unstrict one.
    /// Example: tier not owned, strict UI, isMobile true gives superMoneyTF shown, while
    /// superCostTF and vip1ShowArea are hidden.
    /// </summary>
    void showBtn()
    {
        if (Data.self.saveIsVip2)
        {
            // Disabling the Button component stops clicks but leaves the button visible.
            superVIP.enabled = false;
            superAlreadTF.gameObject.SetActive(true);
            superCostTF.gameObject.SetActive(false);
            superMoneyTF.gameObject.SetActive(false);
            vip1ShowArea.gameObject.SetActive(false);
            vip1ShowAreaUnstrict.gameObject.SetActive(false);
        }
        else
        {
            superVIP.enabled = true;
            superAlreadTF.gameObject.SetActive(false);

            superMoneyTF.gameObject.SetActive(UiMgr.self.isMobile);
            superCostTF.gameObject.SetActive(!UiMgr.self.isMobile);

            if (Data.isStrictUI)
            {
                vip1ShowArea.gameObject.SetActive(!UiMgr.self.isMobile);
                vip1ShowAreaUnstrict.gameObject.SetActive(false);
            }
            else
            {
                vip1ShowArea.gameObject.SetActive(false);
                vip1ShowAreaUnstrict.gameObject.SetActive(true);

                if (UiMgr.self.isSpecialUser)
                {
                    // For special users, the unstrict area's child named "yuan" gets a fixed
                    // caption in place of the price text.
                    vip1ShowAreaUnstrict.FindChild("yuan").GetComponent<Text>().text = "购买";
                }
            }
        }


        if (Data.self.saveIsVip3)
        {
            honourVIP.enabled = false;
            honourAlreadTF.gameObject.SetActive(true);
            honourCostTF.gameObject.SetActive(false);
            honourMoneyTF.gameObject.SetActive(false);
            vip2ShowArea.gameObject.SetActive(false);
            vip2ShowAreaUnstrict.gameObject.SetActive(false);

        }
        else
        {
            honourVIP.enabled = true;
            honourAlreadTF.gameObject.SetActive(false);
            honourMoneyTF.gameObject.SetActive(UiMgr.self.isMobile);
            honourCostTF.gameObject.SetActive(!UiMgr.self.isMobile);

            if (Data.isStrictUI)
            {
                vip2ShowArea.gameObject.SetActive(!UiMgr.self.isMobile);
                vip2ShowAreaUnstrict.gameObject.SetActive(false);
            }
            else
            {
                vip2ShowArea.gameObject.SetActive(false);
                vip2ShowAreaUnstrict.gameObject.SetActive(true);

                if (UiMgr.self.isSpecialUser)
                {
                    vip2ShowAreaUnstrict.FindChild("yuan").GetComponent<Text>().text = "购买";
                }
            }
        }
        UiMgr.self.hideGiftPanel();
    }

    /// <summary>
    /// A value of 0 grants the super tier; any other value grants the honour tier. Each branch sets
    /// its recharge flag, marks the VIP level, refreshes the wing list and queues the reward popup.
    /// Afterwards, fighting power is recomputed, data is saved and the buttons are redrawn, so a
    /// bought tier shows as owned.
    /// </summary>
    private void consumeCallBack(int i)
    {
        if (i == 0)
        {
            RechargeV2 = true;
            UiMgr.self.achiveVip2();
            reFreshWing(vipItem[0].WingId);

            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Coin, vipItem[0].CoinNum, 0);
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, vipItem[0].DiamondNum, 0);
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Wing, 1, vipItem[0].WingId);
            UiMgr.self.achievePanel.achiveItems.Skill4.TF.gameObject.SetActive(false);
            UiMgr.self.achievePanel.SetHideAchieve();
        }
        else
        {
            RechargeV3 = true;
            UiMgr.self.achiveVip3();
            reFreshWing(vipItem[1].WingId);

            // The honour tier also unlocks every entry of saveIsSkills before the save below.
            for (int j = 0; j < Data.self.saveIsSkills.Length; ++j)
            {
                Data.self.saveIsSkills[j] = true;
            }

            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Coin, vipItem[1].CoinNum, 0);
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, vipItem[1].DiamondNum, 0);
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Wing, 1, vipItem[1].WingId);
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Player, 1, 1);
            UiMgr.self.achievePanel.achiveItems.Skill4.TF.gameObject.SetActive(false);
            UiMgr.self.achievePanel.SetHideAchieve();
        }

        UiMgr.self.setFightingPower();

        // Saves the grants before showBtn redraws the buttons from Data's VIP flags.
        Data.self.SetSaveData();
        showBtn();
    }

    /// <summary>
    /// Logs the click and plays the button sound, then passes a callback to Payment.SetBuy that
    /// logs the purchase, grants tier 0 and records the charge.
    /// </summary>
    void setSuper()
    {
        PageLog pageLog = new PageLog();
        pageLog.type = 1;
        pageLog.OriPage = "尊贵VIP特权页面";
        pageLog.GoalPage = "VIP2购买";
        pageLog.remark = string.Empty;
        Logment.self.setPageGoto(pageLog);

        // The id is captured in a local so the callback and the ChargeLog use the same value.
        int sdkId = vipItem[0].SdkId;

        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        Payment.self.SetBuy(sdkId, () =>
        {
            PageLog pageLog1 = new PageLog();
            pageLog1.type = 1;
            // The origin page for the log comes from UiMgr flags: the death screen first, then
            // wing select, otherwise role select. isFromDead is cleared after logging.
            if (UiMgr.self.isFromDead)
            {
                pageLog1.OriPage = "死亡复活界面";
            }
            else if (UiMgr.self.isFromWingSelect == true)
            {
                pageLog1.OriPage = "翅膀界面";
            }
            else
            {
                pageLog1.OriPage = "选人界面";
            }
            pageLog1.GoalPage = "购买";
            pageLog1.remark = "VIP2礼包";
            Logment.self.setPageGoto(pageLog1);

            UiMgr.self.isFromDead = false;
            consumeCallBack(0);

            ChargeLog chargeLog = new ChargeLog(sdkId);
            Logment.self.setCharge(chargeLog);
        });
    }
    /// <summary>
    /// Mirrors setSuper for the honour tier: it uses vipItem[1] and calls consumeCallBack(1).
    /// </summary>
    void setHonour()
    {
        PageLog pageLog = new PageLog();
        pageLog.type = 1;
        pageLog.OriPage = "尊贵VIP特权页面";
        pageLog.GoalPage = "VIP3购买";
        pageLog.remark = string.Empty;
        Logment.self.setPageGoto(pageLog);

        int sdkId = vipItem[1].SdkId;

        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        Payment.self.SetBuy(sdkId, () =>
        {
            PageLog pageLog1 = new PageLog();
            pageLog1.type = 1;
            if (UiMgr.self.isFromDead)
            {
                pageLog1.OriPage = "死亡复活界面";
            }
            else if (UiMgr.self.isFromWingSelect == true)
            {
                pageLog1.OriPage = "翅膀界面";
            }
            else
            {
                pageLog1.OriPage = "选人界面";
            }
            pageLog1.GoalPage = "购买";
            pageLog1.remark = "VIP3礼包";
            Logment.self.setPageGoto(pageLog1);

            UiMgr.self.isFromDead = false;
            consumeCallBack(1);

            ChargeLog chargeLog = new ChargeLog(sdkId);
            Logment.self.setCharge(chargeLog);
        });
    }

    void Update()
    {
        // Example: with intervalTime 5 and the last trigger at 10.0, the next trigger fires on the
        // first frame after 15.0. The timer then restarts from that frame's time.
        if (TimeMgr.unscaledTime > intervalShowTime + intervalTime)
        {
            showAction();
            intervalShowTime = TimeMgr.unscaledTime;
        }
    }
    /// <summary>
    /// If a tier was bought while the panel was open, close() refreshes the screen behind it before
    /// hiding. On role select, V2 shows role 0 and V3 shows role 1, but only after chapter progress
    /// above 0. In game, it hides the weapon-up and death panels, restores the background music and
    /// reinitialises the player.
    /// </summary>
    public void close()
    {
        if (RechargeV2 || RechargeV3)
        {
            if (UiMgr.self.selectRolePanel.gameObject.activeSelf)
            {
                if (RechargeV2)
                {
                    if (Data.self.savePassChapterI > 0)
                    {
                        UiMgr.self.selectRolePanel.roles.ShowRole(0);
                    }
                    RechargeV2 = false;
                }
                // During the tutorial V3 stays set, so a later close after the tutorial can still
                // show role 1.
                if (RechargeV3 && !UiMgr.self.teachPanel.isTeaching)
                {
                    if (Data.self.savePassChapterI > 0)
                    {
                        UiMgr.self.selectRolePanel.roles.ShowRole(1);
                    }
                    RechargeV3 = false;

                }
            }

            if (UiMgr.self.gamePanel.gameObject.activeSelf)
            {
                UiMgr.self.WeaponUpPanelTF.gameObject.SetActive(false);
                UiMgr.self.DeadPanelTF.gameObject.SetActive(false);
                Data.self.SetPlayBgAC(UiMgr.self.gameBgAudioClip);
                Player.self.SetInit();

                // The game branch clears both flags unconditionally, including a V3 left set by
                // the tutorial check.
                RechargeV2 = false;
                RechargeV3 = false;
            }
        }
        Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
        // Deactivating runs OnDisable, which removes this panel's UI position and close action.
        this.gameObject.SetActive(false);

        // Restores the tutorial overlay hidden in OnEnable.
        if (UiMgr.self.teachPanel.isTeaching)
        {
            UiMgr.self.teachPanel.gameObject.SetActive(true);

            UiMgr.self.teachPanel.handDoScale.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only redraws the wing list when the wing panel is open; otherwise it does nothing.
    /// </summary>
    private void reFreshWing(int i)
    {
        if (UiMgr.self.wingUpPanel.gameObject.activeSelf)
        {
            UiMgr.self.wingUpPanel.wingselect.ShowAll(i, false);
            UiMgr.self.wingUpPanel.wingselect.showAlreadHaveIma();
        }
    }

    private void showAction()
    {
        // Random.Range with ints excludes the upper bound, so each preview independently gets a
        // trigger named "1" to "4".
        _animator0.SetTrigger(UnityEngine.Random.Range(1, 5).ToString());
        _animator1.SetTrigger(UnityEngine.Random.Range(1, 5).ToString());
    }

    float LastMousePositionX;
    /// <summary>
    /// Records the pointer x so SetDrag can measure movement since the last event.
    /// </summary>
    public void SetBeginDrag(UnityEngine.EventSystems.BaseEventData baseEventData)
    {
        LastMousePositionX = Input.mousePosition.x;
    }

    Vector2 rotationVelocity;
    /// <summary>
    /// Dragging right by 30 pixels rotates the selected object's first child by -30 degrees around
    /// y over 0.1 s. DOKill stops the previous tween so the new target starts from the current
    /// angles. The stored x is then updated, so each event applies only its own delta.
    /// </summary>
    public void SetDrag(UnityEngine.EventSystems.BaseEventData baseEventData)
    {
        float deltaX = Input.mousePosition.x - LastMousePositionX;

        Transform myTF = baseEventData.selectedObject.transform.GetChild(0);
        myTF.DOKill();
        myTF.DORotate(myTF.eulerAngles + new Vector3(0.0f, -deltaX, 0.0f), 0.1f);

        LastMousePositionX = Input.mousePosition.x;
    }

}
