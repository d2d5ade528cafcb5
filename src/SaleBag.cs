/*
 * A one-time sale pack popup that shows a fixed character model with a wing and switches between
 * the buy and receive buttons depending on the UI mode. A paid purchase through OneVipId marks the
 * pack as bought, grants the VIP reward, refreshes the role screen, shows the item achievements
 * and saves. Closing may, by chance and within a show limit, open the hero bag popup next.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SaleBag : MonoBehaviour {
    [NonSerialized]
    public Action goPlay;
	
    public Transform[] BuyGetImg;
    public Transform RolePos;
    private Transform RoleTF;
    [SerializeField]
    int OneVipId;
    public Transform NonStrictUI;
    public Transform buyBtn;
    public Transform receiveBtn;

    void Awake() {
        // This runs once per component, so the model built here lasts for the object's lifetime.
        // Character index 2 and wing 0, 0 are fixed.
        RoleTF = UiMgr.self.CloneRole(2, RolePos, transform);
        UiMgr.self.CloneWing(0, 0, RoleTF, transform);
        strictUILimit();
    }

    void specialStrictUILimit() {
        // This runs on every enable after the Awake setup. When GetBwc is true it forces the buy
        // layout whatever the strict mode is.
        if (PaymentSDK.getInstance.GetBwc()) {
            buyBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            receiveBtn.gameObject.SetActive(false);
            buyBtn.transform.parent.gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    void strictUILimit() {
        // Strict mode shows the buy button; otherwise the receive button replaces it. NonStrictUI
        // is shown in both cases.
        if (Data.isStrictUI) {
            buyBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            receiveBtn.gameObject.SetActive(false);
        }
        else {
            buyBtn.gameObject.SetActive(false);
            receiveBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
        }
    }

    void OnEnable() {
        showBtnImg();
        specialStrictUILimit();
        UiMgr.self.PanelAction.Add(()=>{
            close();
        });
    }

    void OnDisable(){
        if (UiMgr.self.PanelAction.Count>=1){
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }

    public void showSaleBag(bool isShowGoOnPlay,Action act=null) {
        gameObject.SetActive(true);
        if (act != null) {
            goPlay = act;
        }
    }

    public void buySaleBag() {
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
		
        Payment.self.SetBuy(OneVipId, ()=> {
            oneVipCallBack();

            ChargeLog tempChargeLog = new ChargeLog(OneVipId);
            Logment.self.setCharge(tempChargeLog);
        });
    }

    void oneVipCallBack() {
        Data.self.isSaleBagBuyed  = true;
        UiMgr.self.achiveVip1();
        if (UiMgr.self.selectRolePanel.gameObject.activeSelf) {
            UiMgr.self.selectRolePanel.roles.ShowRole(0);
        }
        UiMgr.self.setFightingPower();
        // The save happens after the bought flag and VIP state are set and before the achievement
        // popups are queued.
        Data.self.SetSaveData();
        UiMgr.self.selectRolePanel.showOneVipBtn();

        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, 20, 0);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Coin, 2000, 0);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Wing, 1, 0);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Shield, 3, 0);
        UiMgr.self.achievePanel.SetHideAchieve();
        gameObject.SetActive(false);
    }

    void showBtnImg() {
    }

    public void close() {
        gameObject.SetActive(false);
        // For example, with heroBagRoleProbability 30 the hero bag shows when Range(1, 100)
        // returns 1 to 30. The integer Range excludes 100, so values run from 1 to 99.
        if (!Data.self.isHeroBagBuyed && UiMgr.self.isShowHeroBagRole && Data.self.heroBagShowTimesRole < Data.self.heroBagShowMaxTimesRole) {
            int random = UnityEngine.Random.Range(1, 100);
            if (random <= Data.self.heroBagRoleProbability) {
                Data.self.heroBagShowTimesRole++;
                UiMgr.self.heroBag.showHeroBag(true);
            }
        }

    }
	public void goToPlay () {
        // Runs the goPlay callback, if showSaleBag stored one, before hiding.
        if (goPlay != null) goPlay();
		gameObject.SetActive(false);
	}
}
