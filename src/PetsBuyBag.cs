/*
 * Shows the purchase popup for the pet held in UiMgr.self.petSelect and runs its paid purchase
 * through Payment.self.SetBuy. On enable it copies that selection into tempSelectNum, which the
 * price text, the purchase id and the success callback all read, so a later change of petSelect
 * does not affect an open popup. A successful purchase raises that pet's saved level, saves data
 * and shows an achievement popup before closing. Opening adds one entry to UiMgr.self.PanelAction
 * and closing removes one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// 宠物界面
/// </summary>
public class PetsBuyBag : MonoBehaviour {

    [NonSerialized]
    public Action goPlay;
    
    public Transform[] PetsTFArray;
    public Transform buyBtn;
    public string[] wingTitleStrings;
    public Text priceText;
    int tempSelectNum;
    public Transform[] PetsTitle;
    public int petShowIndex = 0;
    public Text skillText;
    void Awake() {
        buyBtn.transform.parent.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    void OnEnable() {
        showBagDetail();
        UiMgr.self.PanelAction.Add(()=>{
            close();
        });
    }

    void showBagDetail() {
        tempSelectNum = UiMgr.self.petSelect;
        petShowIndex = tempSelectNum;
        // Every title is hidden first, so only the selected pet's title stays visible.
        // petShowIndex must be a valid index into PetsTitle, petSdk and petSkills.
        for (int i = 0; i < PetsTitle.Length; i++) {
            PetsTitle[i].gameObject.SetActive(false);
        }
        PetsTitle[petShowIndex].gameObject.SetActive(true);
        priceText.text = UiMgr.self.PetPanelTF.petSdk[petShowIndex].costCnt.ToString();
        skillText.text = UiMgr.self.petSkills[petShowIndex];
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
        // The callback runs only when SetBuy calls it. It applies the reward first, then logs the
        // charge with the same pet's sdkId.
        Payment.self.SetBuy(UiMgr.self.PetPanelTF.petSdk[tempSelectNum].sdkId,()=> {
            buyPetBack();

            ChargeLog tempChargeLog = new ChargeLog(UiMgr.self.PetPanelTF.petSdk[tempSelectNum].sdkId);
            Logment.self.setCharge(tempChargeLog);
        });
        
    }

    void buyPetBack() {
        Data.self.savePetLevels[tempSelectNum]++;
        UiMgr.self.PetPanelTF.fight.GotoFight();
        showSuccess(true);
        Data.self.SetSaveData();
    }

    void showSuccess(bool isSummon) {
        UiMgr.self.setFightingPower();
        Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
        UiMgr.self.PetPanelTF.ShowPetBagBtn();
        UiMgr.self.PetPanelTF.midPetCtl.showAvatar(tempSelectNum);
        // Only the summon branch closes this popup. The other branch deactivates upSuccessPanel if
        // it is already shown so that showUp starts it fresh.
        if (isSummon == false) {
            if (UiMgr.self.upSuccessPanel.gameObject.activeSelf) {
                UiMgr.self.upSuccessPanel.gameObject.SetActive(false);
            }
            UiMgr.self.upSuccessPanel.showUp(false);
        }
        else {
            UiMgr.self.achievePanel.gameObject.SetActive(true);
            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, tempSelectNum);
            UiMgr.self.achievePanel.SetHideAchieve();
            close();
        }
    }

    public void close() {
        gameObject.SetActive(false);
    }
}
