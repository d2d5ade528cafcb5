/*
 * A popup for buying the current character. On enable it rebuilds the displayed character model
 * and fills the title, price and detail text. On a paid purchase it logs the page transition and
 * the charge, then unlocks the character. payBuyRecommend acts only for the two role values it
 * lists, raising that role's saved level from below one to one; for every role it then saves and
 * hides the popup. Enable and disable keep one PanelAction entry per open popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerBuyBag : MonoBehaviour {
    [NonSerialized]
    public Action goPlay;

    public Transform[] BuyGetImg;
    public Transform RolePos;
    public Transform RoleTF;
    public int[] OneVipId;
    public Transform NonStrictUI;
    public Transform buyBtn;
    public string[] wingPriceNums;
    public string[] wingTitleStrings;
    public string[] detailStrings;
    public Text titleText;
    public Text priceText;
    public Text detailText;
    public int sdkId = 0;

    void Awake() {
    }

    void OnEnable() {
        // The previous clone is destroyed before a new one is made, so repeated opens do not stack
        // models under RolePos.
        if (RoleTF != null) {
            Destroy(RoleTF.gameObject);
        }
        RoleTF = UiMgr.self.CloneRole(Data.self.curPlayerI, RolePos, transform);

        // The text arrays are indexed by curPlayerI minus one, so entry 0 belongs to player index
        // 1. curPlayerI must therefore be at least 1 here.
        titleText.text = wingTitleStrings[Data.self.curPlayerI-1];
        priceText.text = wingPriceNums[Data.self.curPlayerI - 1];
        detailText.text = detailStrings[Data.self.curPlayerI - 1];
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

    public void buyWingBag() {
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        Payment.self.SetBuy(sdkId, () => {
            PageLog tempPageLog = new PageLog();
            tempPageLog.type = 1;

            // OriPage is set by the first flag that is true, in this order. If none is true,
            // OriPage keeps its default.
            if (UiMgr.self.isFromSelectRole) {
                tempPageLog.OriPage = "选人界面";
            } else if (UiMgr.self.isFromWingSelect) {
                tempPageLog.OriPage = "翅膀选择界面";
            } else if (UiMgr.self.isFromChapterSelect) {
                tempPageLog.OriPage = "选关界面";
            } else if (UiMgr.self.isFromShop) {
                tempPageLog.OriPage = "商店界面";
            }
            // Only sdkId 18 and 34 get a GoalPage and remark. Other ids log the page entry without
            // them.
            switch (sdkId)
            {
                case 18:
                    tempPageLog.GoalPage = "焰之拿瓦购买";
                    tempPageLog.remark = "焰之拿瓦";
                    break;
                case 34:
                    tempPageLog.GoalPage = "雅塔莱斯购买";
                    tempPageLog.remark = "雅塔莱斯";
                    break;             
            }
            Logment.self.setPageGoto(tempPageLog);
            payBuyRecommend(Data.self.curPlayerI);

            ChargeLog tempChargeLog = new ChargeLog(sdkId);
            Logment.self.setCharge(tempChargeLog);
        });
        
    }

    void payBuyRecommend(int rmdI) {
        switch (rmdI) {
            case (int)roleName.Squeak:
                // A level below one counts as not yet owned. A role that is already owned is left
                // unchanged and shows no achievement.
                if ((int)Data.self.savePlayers[(int)roleName.Squeak].level < 1) {
                    Data.self.savePlayers[(int)roleName.Squeak].level = 1;
                    if (UiMgr.self.selectRolePanel.gameObject.activeSelf) {
                        UiMgr.self.selectRolePanel.roles.ShowRole((int)roleName.Squeak);
                    }
                    UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Player, 1, (int)roleName.Squeak);
                    UiMgr.self.achievePanel.SetHideAchieve();
                }
                break;
            case (int)roleName.Force:
                if ((int)Data.self.savePlayers[(int)roleName.Force].level < 1) {
                    Data.self.savePlayers[(int)roleName.Force].level = 1;
                    if (UiMgr.self.selectRolePanel.gameObject.activeSelf) {
                        UiMgr.self.selectRolePanel.roles.ShowRole((int)roleName.Force);
                    }
                    UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Player, 1, (int)roleName.Force);
                    UiMgr.self.achievePanel.SetHideAchieve();
                }
                break;
        }
        // Saving and hiding happen for every role value, including roles the switch does not list.
        Data.self.SetSaveData();
        oneVipCallBack();
    }

    void oneVipCallBack() {
        gameObject.SetActive(false);
    }

    public void close() {
        gameObject.SetActive(false);
    }
}
