/*
 * A popup that shows the current character model with per-character title, price and detail text.
 * On buy it calls the role upgrade panel's one-key advance instead of making its own payment, then
 * hides. Enabling it pushes a close callback onto UiMgr.self.PanelAction and disabling it pops the
 * last one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SuperAwakeBuyBag : MonoBehaviour {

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
        RoleTF = UiMgr.self.CloneRole(Data.self.curPlayerI, RolePos, transform);
        // The text arrays are indexed directly by curPlayerI, with no offset.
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
        UiMgr.self.roleUpgrade.btnCtl.OneKeyAdvance();
        gameObject.SetActive(false);
    }

    

    public void close() {
        gameObject.SetActive(false);
    }
}
