/*
 * A popup that shows per-character title, price and detail text. When the player buys, it passes
 * the purchase to UiMgr.self.skill4BuyItemPanel.buySkill4 and then hides itself. Enabling the
 * popup adds a close callback to UiMgr.self.PanelAction, and disabling it removes the last entry,
 * so each show needs a matching hide.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class AwakeSkillBuyBag : MonoBehaviour {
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
        if (RoleTF != null) {
            Destroy(RoleTF.gameObject);
        }
        // All three string arrays are indexed directly by Data.self.curPlayerI, so each one needs
        // at least curPlayerI + 1 entries.
        titleText.text = wingTitleStrings[Data.self.curPlayerI];
        priceText.text = wingPriceNums[Data.self.curPlayerI];
        detailText.text = detailStrings[Data.self.curPlayerI];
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

    public void buyBag() {
        UiMgr.self.skill4BuyItemPanel.buySkill4();
        gameObject.SetActive(false);
    }

    

    public void close() {
        gameObject.SetActive(false);
    }
}
