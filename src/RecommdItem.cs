/*
 * Popup that offers one pet for purchase, picked by index i into the pet tables held by UiMgr.
 * Showing it selects the matching name image, skill text, price and a 1.5x preview of the pet
 * prefab. Confirming starts a payment whose callback records the purchase. While it is open, time
 * is paused and a close action sits on UiMgr.PanelAction, pushed in OnEnable and popped as the
 * last entry in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using BRARIRA.UIDepth;

public class RecommdItem : MonoBehaviour {

	public RectTransform ItemFa;
	private Transform ItemTF;
	public Image[] petName;
	public Text skillText;
	public Text PriceText;

	public Text buyShowText;
	/// <summary>
	/// Pet index from the last showRecommdItem call; buyPet and buyPetBack rely on it being set
	/// first.
	/// </summary>
	int PetI;
	
	void OnEnable () {
		TimeScaleTool.SetPause(true);
		UiMgr.self.PanelAction.Add(delegate () {
            OnBack();
		});
	}
	void OnDisable(){
		TimeScaleTool.SetPause(false);
		if(UiMgr.self.PanelAction.Count>=1){
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count-1);
		}
	}

	public void showRecommdItem(int i){
		PetI=i;
		gameObject.SetActive(true);

		if(Data.isStrictUI){
			buyShowText.text="购买";
		}else{
			buyShowText.text="解锁";
		}

		for(int j=0;j<petName.Length;j++){
			if(j==i){
				petName[j].gameObject.SetActive(true);
			}
			else{
				petName[j].gameObject.SetActive(false);
			}
		}

		skillText.text=UiMgr.self.petSkills[i];
		PriceText.text="仅需"+
					UiMgr.self.PetPanelTF.petSdk[i].costCnt+
					"元即可获得宠物，专属宠物技能任你使用";


		// Only one preview lives under ItemFa: the previous pet is destroyed before the new one is
		// created.
		if(ItemTF!=null){
			Destroy(ItemTF.gameObject);
		}

		ItemTF=Instantiate(UiMgr.self.petPrefs[i]).transform;
		ItemTF.SetParent(ItemFa,false);
		ItemTF.localScale=Vector3.one*1.5f;

        UIDepthMgr.self.SetRendersDepth(gameObject, ItemTF.gameObject);
	}

	public void OnSure(){
		buyPet();
	}
	public void OnBack(){
		gameObject.SetActive(false);
	}
	void buyPet(){
		int SdkId=UiMgr.self.PetPanelTF.petSdk[PetI].sdkId;
		PageLog PL=new PageLog();
		PL.type=1;
		PL.OriPage="宠物推荐购买页面";
		PL.GoalPage="10元购买";
		PL.remark=string.Empty;
		Logment.self.setPageGoto(PL);

		Payment.self.SetBuy(SdkId,delegate(){
			PageLog PL2=new PageLog();
			PL2.type=1;
			if(Data.self.curChapterMode==ChapterMode.Main){
				PL2.OriPage="闯关模式";
			}else{
				PL2.OriPage="无尽模式";
			}
			PL2.GoalPage="购买";
			PL2.remark="漩海蛸";
			Logment.self.setPageGoto(PL2);

			buyPetBack();
			ChargeLog CL=new ChargeLog(SdkId);
			Logment.self.setCharge(CL);
		});
	}
	void buyPetBack(){
		// Runs only from the payment callback: raises the saved pet level by one, makes this pet
		// the saved and current one, and persists before spawning it.
		Data.self.savePetLevels[PetI]++;

		Data.self.savePetI=PetI;
		Data.self.curPetI=PetI;
		Data.self.SetSaveData();
		Instantiate(Data.self.pets[Data.self.savePetI].gameObject);
		UiMgr.self.achievePanel.gameObject.SetActive(true);//appear the achieve panel
		UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet,1,PetI);
		
		UiMgr.self.achievePanel.SetHideAchieve();

		gameObject.SetActive(false);
	}
}
