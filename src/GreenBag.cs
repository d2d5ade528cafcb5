/*
 * Sells a one-time bag with a role 0 preview. Awake clones the preview and chooses between the buy
 * and receive buttons by strict UI mode. Each enable can force the buy layout when the payment SDK
 * flag is set, and registers a back action. buyGreenBag pays with GreenBagId, and the callback
 * grants and shows the rewards and then hides the panel. close() hides the panel and may roll to
 * offer the sale bag or the hero bag.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class GreenBag : MonoBehaviour
{
    [NonSerialized]
    public Action goPlay;
    public Transform[] BuyGetImg;

    public Transform RolePos;
    private Transform RoleTF;

    /// <summary>
    /// Product id from the inspector, passed to Payment.SetBuy and ChargeLog.
    /// </summary>
    [SerializeField]
    private int GreenBagId;

    public Transform NonStrictUI;

    public Transform buyBtn;
    public Transform receiveBtn;

    void Awake()
    {
        RoleTF = UiMgr.self.CloneRole(0, RolePos, this.transform);
        UiMgr.self.CloneWing(0, 0, RoleTF, this.transform);

        strictUILimit();
    }

    /// <summary>
    /// Runs on every enable, after Awake's strictUILimit. When GetBwc is true it overrides a
    /// receive layout with the buy button and resets the button parent's scale to 1. When false,
    /// Awake's choice stands.
    /// </summary>
    private void specialStrictUILimit()
    {
        if (PaymentSDK.getInstance.GetBwc())
        {
            buyBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            receiveBtn.gameObject.SetActive(false);
            buyBtn.transform.parent.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
    private void strictUILimit()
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
            receiveBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
        }
    }

    void OnEnable()
    {
        showBtnImg();
        specialStrictUILimit();
        UiMgr.self.PanelAction.Add(() =>
        {
            close();
        });
    }
    void OnDisable()
    {
        if (UiMgr.self.PanelAction.Count >= 1)
        {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }
    /// <summary>
    /// Activating the object runs OnEnable. act replaces goPlay only when it is not null, so a null
    /// call keeps the earlier action.
    /// </summary>
    public void showGreenBag(bool isShowGoOnPlay, Action act = null)
    {
        this.gameObject.SetActive(true);
        if (act != null)
        {
            goPlay = act;
        }
    }

    public void buyGreenBag()
    {
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        Payment.self.SetBuy(GreenBagId, () =>
        {
            greenBagCallBack();
            ChargeLog chargeLog = new ChargeLog(GreenBagId);
            Logment.self.setCharge(chargeLog);
        });
    }
    /// <summary>
    /// Fixed rewards: 10 diamonds and 2000 coins.
    /// </summary>
    private void greenBagCallBack()
    {
        // Order: unlock, show role 0 on role select if it is open, recompute power, save, then
        // queue the popup with 10 diamonds and 2000 coins.
        UiMgr.self.achiveGreenBag();

        if (UiMgr.self.selectRolePanel.gameObject.activeSelf)
        {
            UiMgr.self.selectRolePanel.roles.ShowRole(0);
        }

        UiMgr.self.setFightingPower();
        Data.self.SetSaveData();

        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, 10, 0);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Coin, 2000, 0);
        UiMgr.self.achievePanel.SetHideAchieve();

        // Hiding directly runs OnDisable but skips close(), so no follow-up bag is offered after a
        // purchase.
        this.gameObject.SetActive(false);
    }

    void showBtnImg()
    {
    }
    public void close()
    {
        this.gameObject.SetActive(false);

        // The sale bag is checked first. The hero bag is considered only when the sale bag's
        // conditions fail, not when its roll misses. Random.Range(1, 100) yields 1 to 99, so a
        // probability of 30 shows the bag 30 times in 99. The show count grows only when the bag
        // actually appears.
        if (!Data.self.isSaleBagBuyed && UiMgr.self.isShowSaleBagRole && Data.self.saleBagShowTimesRole < Data.self.saleBagShowMaxTimesRole)
        {
            int temp = UnityEngine.Random.Range(1, 100);
            if (temp <= Data.self.saleBagRoleProbability)
            {
                Data.self.saleBagShowTimesRole += 1;
                UiMgr.self.saleBag.showSaleBag(true);
            }
        }
        else if (!Data.self.isHeroBagBuyed && UiMgr.self.isShowHeroBagRole && Data.self.heroBagShowTimesRole < Data.self.heroBagShowMaxTimesRole)
        {
            int temp = UnityEngine.Random.Range(1, 100);
            if (temp <= Data.self.heroBagRoleProbability)
            {
                Data.self.heroBagShowTimesRole += 1;
                UiMgr.self.heroBag.showHeroBag(true);
            }
        }


    }

}
