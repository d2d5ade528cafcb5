/*
 * Offers a pet bundle: it picks the buy or receive button from strict mode, channel and
 * special-user flag, sends the purchase of PetBagId through Payment, and on success unlocks locked
 * pets, saves and sets a fighting pet. While enabled it pauses time and pushes entries onto
 * UiMgr.self.UiPos and PanelAction, which OnDisable pops again in the same pairing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetPackPanel : MonoBehaviour {
    [SerializeField]
    int PetBagId;
    public Text petPackRMBText;
    public Transform NonStrictUI;
    public Transform buyBtn;
    public Transform buyUUCBtn;
    public Transform receiveBtn;

    void OnEnable()
    {
        // The special-user flag is refreshed before the override is applied, so this panel always
        // uses the current SDK answer.
        UiMgr.self.isSpecialUser = PaymentSDK.getInstance.GetBwc();
        specialStrictUILimit();
        TimeScaleTool.SetPause(true);
        UiMgr.self.UiPos.Add(LogUiPos.PetPack);
        //点击天空返回
        UiMgr.self.PanelAction.Add(delegate { close(); });
    }

    void OnDisable()
    {
        TimeScaleTool.SetPause(false);
        UiMgr.self.isFromWinPanel=false;
        // Pops the entry OnEnable pushed; RemoveAt on an empty list would throw, so this relies on
        // that pairing.
        UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
        //点击天空返回
        if(UiMgr.self.PanelAction.Count>=1)
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);

    }

    /// <summary>
    /// The UUC channel uses buyUUCBtn and every other channel uses buyBtn. In non-strict mode the
    /// price text becomes 20 for UUC and 30 otherwise. A special user is then switched back to
    /// buyBtn with the receive button hidden, and that branch uses buyBtn even on UUC.
    /// </summary>
    void strictUILimit()
    {
        if (Data.isStrictUI)
        {
            if (Data.self.channelType == ChannelType.UUC)
                buyUUCBtn.gameObject.SetActive(true);
            else
                buyBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            receiveBtn.gameObject.SetActive(false);
        }
        else
        {
            if (Data.self.channelType == ChannelType.UUC)
                buyUUCBtn.gameObject.SetActive(false);
            else
                buyBtn.gameObject.SetActive(false);
            receiveBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            if (Data.self.channelType == ChannelType.UUC)
                petPackRMBText.text = "20";
            else
                petPackRMBText.text = "30";
            if (UiMgr.self.isSpecialUser)
            {
                buyBtn.gameObject.SetActive(true);
                receiveBtn.gameObject.SetActive(false);
                NonStrictUI.gameObject.SetActive(true);
            }
        }
    }
    void specialStrictUILimit()
    {
        if (UiMgr.self.isSpecialUser)
        {
            if (Data.self.channelType == ChannelType.UUC)
                buyUUCBtn.gameObject.SetActive(true);
            else
                buyBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            receiveBtn.gameObject.SetActive(false);
        }
    }
    // Use this for initialization
    void Start()
    {

        // Start runs after the first OnEnable, and the strictUILimit call below rewrites the price
        // in non-strict mode, so these values only last in strict mode. For example, for the
        // first-checked channel in non-strict mode the text is set to 14 here and then to 30.
        if (Data.self.channelType == ChannelType.XiaoMi)
            petPackRMBText.text = "14";
        else if (Data.self.channelType == ChannelType.UUC)
            petPackRMBText.text = "20";
        strictUILimit();
    }
    /// <summary>
    /// Activating runs OnEnable's special override, and then both layouts are reapplied in order so
    /// the special layout ends on top.
    /// </summary>
    public void ShowPetBag()
    {
        gameObject.SetActive(true);
        strictUILimit();
        specialStrictUILimit();
    }

    public void Sure()
    {
        BuyPetBag();
    }

    public void BuyPetBag()
    {
        //日志
        PageLog _pageLog = new PageLog();
        _pageLog.type = 1;
        _pageLog.OriPage = "宠物礼包界面";
        _pageLog.GoalPage = "立即购买";
        _pageLog.remark = "";
        Logment.self.setPageGoto(_pageLog);
        // On success the callback logs the page, applies the rewards and logs the charge, in that
        // order.
        Payment.self.SetBuy(PetBagId, () =>
        {
            //日志
            PageLog _pageLog1 = new PageLog();
            _pageLog1.type = 1;
            _pageLog1.OriPage = "宠物界面";
            _pageLog1.GoalPage = "立即购买";
            _pageLog1.remark = "";
            Logment.self.setPageGoto(_pageLog1);
            buyAllPetBack();
            //日志
            ChargeLog _c = new ChargeLog(PetBagId);
            Logment.self.setCharge(_c);
        });
    }

    void buyAllPetBack()
    {
        // Raises each level at or below zero by one. Level 0 becomes 1 and unlocks, while -1 would
        // become 0 and stay locked; owned pets are untouched.
        for (int i = 0; i < Data.self.savePetLevels.Length; i++)
        {
            if (Data.self.savePetLevels[i] <= 0)
                Data.self.savePetLevels[i]++;
        }
        UiMgr.self.setFightingPower();
        Data.self.SetSaveData();
        gameObject.SetActive(false);
        // One Pet achievement call for each index from 0 to 4, followed by a single
        // SetHideAchieve.
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, 0);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, 1);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, 2);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, 3);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, 4);
		UiMgr.self.achievePanel.SetHideAchieve ();
        Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
		UiMgr.self.PetPanelTF.midPetCtl.showAvatar (4);
        UiMgr.self.PetPanelTF.ShowPetBagBtn();
        // GotoFight stores midPetCtl.tempSelectNum as the fighting pet and switches the fight
        // buttons to the fighting state.
        UiMgr.self.PetPanelTF.fight.GotoFight();
    }

    public void close()
    {
        gameObject.SetActive(false);
    }
}
