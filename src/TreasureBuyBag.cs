/*
 * A popup that shows title, price and detail text for the chosen coin or diamond pack. On buy it
 * passes the remembered index to the shop's CoinDiamondBuy and then hides. Open it through
 * showTreasureBag so that the texts and buyCount are set before the panel is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class TreasureBuyBag : MonoBehaviour {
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
    public string[] wingDetailStrings;
    public Text titleText;
    public Text priceText;
    public Text detailText;
    public int buyCount=0;

    void Awake() {
    }

    void OnEnable() {
        UiMgr.self.PanelAction.Add(()=>{
            close();
        });
    }

    void OnDisable(){
        if (UiMgr.self.PanelAction.Count>=1){
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }
    public void showTreasureBag(int buyIndex,Action act=null) {
        titleText.text = wingTitleStrings[buyIndex];
        priceText.text = wingPriceNums[buyIndex];
        detailText.text = wingDetailStrings[buyIndex];
        // buyCount keeps this index for buyWingBag and is changed only here.
        buyCount = buyIndex;
        gameObject.SetActive(true);
        if (act != null) {
            goPlay = act;
        }
    }

    public void buyWingBag() {
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuy(buyCount);
        gameObject.SetActive(false);
    }

    

    public void close() {
        gameObject.SetActive(false);
    }
}
