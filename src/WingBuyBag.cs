/*
 * A popup for buying the wing currently set as the character's normal wing. It clones the
 * character and that wing, fills the texts, and buys with the OneVipId entry for that wing index.
 * The wing index is read from savePlayers again at each step, so it must not change between
 * opening and the purchase callback. The callback unlocks the wing at stage level one only if it
 * is not yet owned. Closing while isNextWing is set clears the wing choice and moves on to chapter
 * selection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class WingBuyBag : MonoBehaviour {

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
    public int sdkId = 0;

    void Awake() {

    }

	void OnEnable() {
        if (RoleTF != null) {
            Destroy(RoleTF.gameObject);
        }
        RoleTF = UiMgr.self.CloneRole(Data.self.curPlayerI, RolePos, transform);
        // normalWingI is used as the index into the wing string arrays and OneVipId, so it must be
        // zero or above when this popup opens.
        UiMgr.self.CloneWing(Data.self.curPlayerI, (int)Data.self.savePlayers[Data.self.curPlayerI].normalWingI, RoleTF, transform);
        titleText.text = wingTitleStrings[(int)Data.self.savePlayers[Data.self.curPlayerI].normalWingI];
		priceText.text = wingPriceNums[(int)Data.self.savePlayers[Data.self.curPlayerI].normalWingI];

		detailText.text = wingDetailStrings[(int)Data.self.savePlayers[Data.self.curPlayerI].normalWingI];
		UiMgr.self.PanelAction.Add(()=>{
			close();
		});
	}

    void OnDisable() {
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

        Payment.self.SetBuy(OneVipId[(int)Data.self.savePlayers[Data.self.curPlayerI].normalWingI], ()=> {
            oneVipCallBack();

            ChargeLog tempChargeLog = new ChargeLog(OneVipId[(int)Data.self.savePlayers[Data.self.curPlayerI].normalWingI]);
            Logment.self.setCharge(tempChargeLog);
        });   
        
    }

    void oneVipCallBack() {
        // A wing that is already owned skips the unlock, achievement and save, but the popup still
        // hides.
        if ((int)Data.self.saveNormalWings[(int)Data.self.savePlayers[Data.self.curPlayerI].normalWingI].stageLevel < 1) {
        	Data.self.saveNormalWings[(int)Data.self.savePlayers[Data.self.curPlayerI].normalWingI].stageLevel = 1;
			if (UiMgr.self.wingUpPanel.gameObject.activeSelf) {
				UiMgr.self.wingUpPanel.wingselect.ShowAll((int)Data.self.savePlayers[Data.self.curPlayerI].normalWingI, false);
				UiMgr.self.wingUpPanel.wingselect.showAlreadHaveIma();
			}
			UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Wing, 1, (int)Data.self.savePlayers[Data.self.curPlayerI].normalWingI);
            UiMgr.self.achievePanel.SetHideAchieve();
            Data.self.SetSaveData();
        }
        gameObject.SetActive(false);
    }

    

    public void close() {
    	// With isNextWing set, closing clears isFromStrong, resets normalWingI to -1, hides the
    	// wing panel and opens chapter selection.
    	if (UiMgr.self.isNextWing) {
            gameObject.SetActive(false);
            UiMgr.self.isFromStrong = false;
            Data.self.savePlayers[Data.self.curPlayerI].normalWingI = -1;
            UiMgr.self.wingUpPanel.gameObject.SetActive(false);
            UiMgr.self.capterPanel.capter.goSelectChapter();
    	}else{
            gameObject.SetActive(false);
        }
    }
}
