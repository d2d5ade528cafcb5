/*
 * Runs a purchase panel for one paid offer: it shows a cloned role with a wing, chooses between a
 * buy button and a receive button, sends the purchase of OneVipId through Payment, and on success
 * grants the rewards, saves and closes. The layout comes from two methods that must run in order.
 * strictUILimit picks the layout from Data.isStrictUI, and specialStrictUILimit then overrides it
 * with the buy layout when UiMgr.self.isSpecialUser is set. While enabled, the panel keeps a close
 * delegate on UiMgr.self.PanelAction and hides a running tutorial, which it shows again after
 * closeOneVipPanel or a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class OneVipPanel : MonoBehaviour
{
/// <summary>
/// 显示onevip,提供特价礼包或者首充的接口
/// </summary>
    [NonSerialized]
    public Action goPlay;
    /// <summary>
    /// 购买标志
    /// </summary>
    public Transform[] BuyGetImg;
    public Button goOnPlayBtn;
    public Transform RolePos;
    public Transform NonStrictUI;
    public Transform buyBtn;
    public Transform receiveBtn;
    Transform RoleTF;
    [SerializeField]
    int OneVipId;
  
    // Use this for initialization
    void Awake()
    {
        // The cloned role becomes the parent passed to CloneWing, so the clone must exist before
        // the wing call.
        RoleTF = UiMgr.self.CloneRole(0, RolePos, transform);
        UiMgr.self.CloneWing(0, 0, RoleTF, transform);
        strictUILimit();
    }
    /// <summary>
    /// Does nothing for other users, so it only has the last word when it runs after strictUILimit.
    /// It also resets the buy button parent's scale to one, because the non-strict layout enables a
    /// DoScale component on that parent.
    /// </summary>
    void specialStrictUILimit()
    {
        if (UiMgr.self.isSpecialUser)
        {
            buyBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            receiveBtn.gameObject.SetActive(false);
            buyBtn.transform.parent.gameObject.transform.localScale= new Vector3(1f,1f,1f);
        }

    }

    /// <summary>
    /// NonStrictUI is shown in both branches; only the buy and receive buttons swap.
    /// </summary>
    void strictUILimit()
    {
        if (Data.isStrictUI)
        {
            buyBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            receiveBtn.gameObject.SetActive(false);
        }
        else
        {
        buyBtn.gameObject.SetActive(false);
        NonStrictUI.gameObject.SetActive(true);
        receiveBtn.gameObject.SetActive(true);
        buyBtn.parent.gameObject.GetComponent<DoScale>().enabled = true;
        }
    }
    void OnEnable()
    {
        showBtnImg();
        specialStrictUILimit();
        // OnDisable pops the last entry, so this push and that pop stay paired only if panels are
        // closed in the reverse order they were opened.
        UiMgr.self.PanelAction.Add(delegate { closeOneVipPanel(); });
        //if teach is in the 选人界面 ，hide the teachPanel
        if (UiMgr.self.teachPanel.isTeaching)
        {
            UiMgr.self.teachPanel.gameObject.SetActive(false);
        }
        // The flag is refreshed after the first specialStrictUILimit call, so that call uses the
        // value left from before and the second applies the fresh one.
        UiMgr.self.isSpecialUser = PaymentSDK.getInstance.GetBwc();
        specialStrictUILimit();
    }
    void OnDisable()
    {
        if (UiMgr.self.PanelAction.Count >= 1)
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
    }
    public void showOneVip(bool isShowGoOnPlay, Action act = null)
    {
        // closeOneVipPanel resets this flag; goToPlay and a purchase leave it set.
        UiMgr.self.isFromSelectRole = true;
        gameObject.SetActive(true);
        goOnPlayBtn.gameObject.SetActive(isShowGoOnPlay);
        // A null act keeps the callback stored earlier instead of clearing it.
        if (act != null)
            goPlay = act;
		// Awake ran strictUILimit only once, so the layout is reapplied here, with the special
		// override second so that it wins.
		strictUILimit ();
        specialStrictUILimit();
    }
    public void buyOneVip()
    {
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        //日志
        PageLog _pageLog = new PageLog();
        _pageLog.type = 1;
        _pageLog.OriPage = "1元翅膀界面";
        _pageLog.GoalPage = "立即购买";
        _pageLog.remark = "1元翅膀";
        Logment.self.setPageGoto(_pageLog);
        // The callback runs the reward handling first and logs the charge afterwards.
        Payment.self.SetBuy(OneVipId, () =>
        {
            oneVipCallBack();
            //日志
            ChargeLog _c = new ChargeLog(OneVipId);
            Logment.self.setCharge(_c);
        });
    }

    void oneVipCallBack()
    {
        Data.self.isSaleBagBuyed = true;
        //日志
        PageLog _pageLog = new PageLog();
        _pageLog.type = 1;
        _pageLog.OriPage = "选人界面";
        _pageLog.GoalPage = "立即购买";
        _pageLog.remark = "";
        Logment.self.setPageGoto(_pageLog);
        // SetSaveData comes after achiveVip1 and setFightingPower, so anything those calls change
        // is included in the save.
        UiMgr.self.achiveVip1();
        //update roles
        if (UiMgr.self.selectRolePanel.gameObject.activeSelf && !UiMgr.self.teachPanel.isTeaching)
        { // in the role panel
            UiMgr.self.selectRolePanel.roles.ShowRole(0);
        }
        UiMgr.self.setFightingPower();
        Data.self.SetSaveData();
        UiMgr.self.selectRolePanel.showOneVipBtn();
        // The four calls pass the amounts 20, 2000, 1 and 3 for Diamond, Coin, Wing and Shield,
        // and SetHideAchieve follows the batch.
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, 20, 0);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Coin, 2000, 0);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Wing, 1, 0);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Shield, 3, 0);
        UiMgr.self.achievePanel.SetHideAchieve();
        gameObject.SetActive(false);
        //是新手教程
        if (UiMgr.self.teachPanel.isTeaching)
        {
            UiMgr.self.teachPanel.gameObject.SetActive(true);
            UiMgr.self.teachPanel.handDoScale.gameObject.SetActive(true);
        }
    }
    void showBtnImg()
    {

    }
    /// <summary>
    /// 首充说明面板 
    /// </summary>
    public void closeOneVipPanel()
    {
        UiMgr.self.isFromSelectRole = false;
        gameObject.SetActive(false);
        //是新手教程
        if (UiMgr.self.teachPanel.isTeaching)
        {
            UiMgr.self.teachPanel.gameObject.SetActive(true);
            UiMgr.self.teachPanel.handDoScale.gameObject.SetActive(true);
        }
    }

    public void goToPlay()
    {
        // A null goPlay skips the call, and the panel still hides.
        if (goPlay != null)
            goPlay();

        gameObject.SetActive(false);
    }

}
