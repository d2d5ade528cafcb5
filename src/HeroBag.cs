/*
 * Works like the green bag, but previews role 2, pays with HeroBagId and grants role 2 along with
 * diamonds, coins, pet food and shields. Awake picks the buy or receive button by strict UI mode,
 * and each enable may force the buy layout when the payment SDK flag is set. Closing only hides
 * the panel and offers nothing further.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class HeroBag : MonoBehaviour
{
    [NonSerialized]
    public Action goPlay;
    public Transform[] BuyGetImg;

    public Transform RolePos;
    private Transform RoleTF;
    
    [SerializeField]
    private int HeroBagId;

    public Transform NonStrictUI;

    public Transform buyBtn;
    public Transform receiveBtn;

    void Awake()
    {
        // Previews role index 2, with the same wing clone arguments as the green bag.
        RoleTF = UiMgr.self.CloneRole(2, RolePos, this.transform);
        UiMgr.self.CloneWing(0, 0, RoleTF, this.transform);

        strictUILimit();
    }

    /// <summary>
    /// Runs on every enable after Awake's layout. When GetBwc is true it forces the buy button and
    /// resets the button parent's scale to 1.
    /// </summary>
    private void specialStrictUILimit()
    {
        if (PaymentSDK.getInstance.GetBwc())
        {
            receiveBtn.gameObject.SetActive(false);
            buyBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            buyBtn.transform.parent.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
    private void strictUILimit()
    {
        if (Data.isStrictUI)
        {
            receiveBtn.gameObject.SetActive(false);
            buyBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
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
        // Back action for shared back handling; OnDisable removes the last entry.
        UiMgr.self.PanelAction.Add(() =>
        {
            closeHeroBag();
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
    /// act replaces goPlay only when it is not null.
    /// </summary>
    public void showHeroBag(bool isShowGoOnPlay, Action act = null)
    {
        this.gameObject.SetActive(true);
        if (act != null)
        {
            goPlay = act;
        }
    }

    public void buyHeroBag()
    {
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        Payment.self.SetBuy(HeroBagId, () =>
        {
            heroBagCallBack();
            ChargeLog chargeLog = new ChargeLog(HeroBagId);
            Logment.self.setCharge(chargeLog);
        });
    }
    /// <summary>
    /// Grants, shows role 2 on role select if it is open, recomputes power and saves before queuing
    /// the five-entry popup. Hiding afterwards runs OnDisable.
    /// </summary>
    private void heroBagCallBack()
    {
        UiMgr.self.achiveHeroBag();

        if (UiMgr.self.selectRolePanel.gameObject.activeSelf)
        {
            UiMgr.self.selectRolePanel.roles.ShowRole(2);
        }

        UiMgr.self.setFightingPower();
        Data.self.SetSaveData();

        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Player, 1, 2);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, 10, 0);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Coin, 2000, 0);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.PetFood, 10, 0);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Shield, 3, 0);
        UiMgr.self.achievePanel.SetHideAchieve();

        this.gameObject.SetActive(false);
    }

    void showBtnImg()
    {
    }

    public void closeHeroBag()
    {
        this.gameObject.SetActive(false);
    }

}
