/*
 * Offers a bundle whose purchase id is LavaBagId, with a role preview cloned in Start. Awake picks
 * the buttons by strict mode and channel, and each enable overrides them for special users. While
 * enabled the panel pauses time, hides the tutorial and pushes entries onto UiPos and PanelAction,
 * and OnDisable pops them and restores the tutorial. A successful purchase logs, hides the
 * chapter-map offer button when bought from the map, and calls the shop pack's PayBuyPack.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player1PackPanel : MonoBehaviour
{
    public Transform RolePos;
    Transform RoleTF;
    public Button closeBtn;
    /// <summary>
    /// Product id for SetBuy and ChargeLog; it is public, so it is set in the inspector.
    /// </summary>
    public int LavaBagId;
    public Text rmbText;
    public Transform NonStrictUI;
    public Transform buyBtn;
    public Transform buyUUCBtn;
    public Transform receiveBtn;

    void OnEnable()
    {
        specialStrictUILimit();
        TimeScaleTool.SetPause(true);
        UiMgr.self.UiPos.Add(LogUiPos.Player1Pack);
        //点击天空返回
        UiMgr.self.PanelAction.Add(delegate { SetClose(); });
        if (UiMgr.self.teachPanel.isTeaching)
            UiMgr.self.teachPanel.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        TimeScaleTool.SetPause(false);
        UiMgr.self.isFromWinPanel = false;
        UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
        //点击天空返回
        UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        if (UiMgr.self.teachPanel.isTeaching)
        {
            UiMgr.self.teachPanel.gameObject.SetActive(true);
            UiMgr.self.teachPanel.handDoScale.gameObject.SetActive(true);
        }
    }
    void Awake()
    {
        strictUILimit();
    }
    /// <summary>
    /// Asks PaymentSDK directly instead of reading the cached UiMgr.self.isSpecialUser, and resets
    /// only buyBtn's parent scale.
    /// </summary>
    void specialStrictUILimit()
    {
        if (PaymentSDK.getInstance.GetBwc())
        {
            if (Data.self.channelType == ChannelType.UUC)
                buyUUCBtn.gameObject.SetActive(true);
            else
                buyBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            receiveBtn.gameObject.SetActive(false);
            buyBtn.transform.parent.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
    /// <summary>
    /// Runs only from Awake. In non-strict mode it sets the price to 20 for UUC or 28 otherwise,
    /// and it enables DoScale on both buttons' parents.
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
                rmbText.text = "20";
            else
                rmbText.text = "28";
            buyBtn.parent.gameObject.GetComponent<DoScale>().enabled = true;
            buyUUCBtn.parent.gameObject.GetComponent<DoScale>().enabled = true;
        }
    }

    void Start()
    {

        // Start follows Awake and the first OnEnable, and nothing rewrites the price later, so
        // these values stick. For example, in non-strict mode the first-checked channel shows 28
        // from Awake and then 14 here.
        if (Data.self.channelType == ChannelType.XiaoMi)
            rmbText.text = "14";
        else if (Data.self.channelType == ChannelType.UUC)
            rmbText.text = "20";
        closeBtn.onClick.AddListener(SetClose);
        RoleTF = UiMgr.self.CloneRole(1, RolePos, transform);
        UiMgr.self.CloneWeapon(1, 4, RoleTF, transform);
        UiMgr.self.CloneWing(1, 2, RoleTF, transform);
    }
    //正常点击购买
    public void Sure()
    {
        BuyLavaBag();

    }

    void BuyLavaBag()
    {
        //日志
        PageLog _pageLog = new PageLog();
        _pageLog.type = 1;
        _pageLog.OriPage = "拿瓦礼包界面";
        _pageLog.GoalPage = "立即购买";
        _pageLog.remark = "";
        Logment.self.setPageGoto(_pageLog);
        //点击买时的界面位置
        int buyUiPos = (int)UiMgr.self.UiPos[UiMgr.self.UiPos.Count - 1];
        Payment.self.SetBuy(LavaBagId, () =>
        {

            //日志
            PageLog _pageLog1 = new PageLog();
            _pageLog1.type = 1;
            // Chapter select takes priority over role select, and if neither flag is set OriPage
            // keeps PageLog's default.
            if (UiMgr.self.isFromChapterSelect)
            {
                _pageLog1.OriPage = "选关界面";
            }
            else if (UiMgr.self.isFromSelectRole)
            {
                _pageLog1.OriPage = "选人界面";
            }
            _pageLog1.GoalPage = "立即购买";
            _pageLog1.remark = "拿瓦礼包";
            Logment.self.setPageGoto(_pageLog1);
            //点击买时的界面位置是选关界面(地图界面)时，购买完成直接隐藏价位按钮
            if (buyUiPos == (int)LogUiPos.SelectCapter)
                UiMgr.self.capterPanel.LavaBagBtn.gameObject.SetActive(false);
            gameObject.SetActive(false);
            UiMgr.self.shopPanel.pack.PayBuyPack();
            //日志
            ChargeLog _c = new ChargeLog(LavaBagId);
            Logment.self.setCharge(_c);
        });
    }

    public void SetClose()
    {
        gameObject.SetActive(false);
        // Shows again the tutorial panel that OnEnable hid.
        if (UiMgr.self.teachPanel.isTeaching)
        {
            UiMgr.self.teachPanel.gameObject.SetActive(true);
            UiMgr.self.teachPanel.handDoScale.gameObject.SetActive(true);
        }
    }

}
