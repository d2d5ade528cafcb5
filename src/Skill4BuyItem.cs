/*
 * Popup that sells the current role's awakening skill. Opening it pauses time, pushes a close
 * action onto UiMgr.PanelAction and picks between the buy and receive buttons. Confirming either
 * opens a separate bag or runs an optional confirmation, logs the page and starts a payment. The
 * payment callback flags the skill as bought for that role, saves and shows an achievement.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BRARIRA.UIDepth;

public class Skill4BuyItem : MonoBehaviour {

	public Skill4SdkId[] Skill4Sdk;
	public RectTransform ItemFa;
	private Transform ItemTF;
	public Text PriceText;

	public Button buyBtn;
	public Button receiveBtn;

	private int curPlayerI;

	void OnEnable () {
		if(Data.isStrictUI){
			buyBtn.gameObject.SetActive(true);
			receiveBtn.gameObject.SetActive(false);
		}else{
			buyBtn.gameObject.SetActive(false);
			receiveBtn.gameObject.SetActive(true);
		}
        // GetBwc overrides the strict UI choice and forces the buy button.
        if (PaymentSDK.getInstance.GetBwc())
        {
            buyBtn.gameObject.SetActive(true);
			receiveBtn.gameObject.SetActive(false);
        }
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

	public void showSkill4RecommdItem(){
		gameObject.SetActive(true);
		
		int price=0;
		// Roles 0 to 2 all show 12; any other index leaves the price at 0.
		if(Data.self.curPlayerI==0){
			price=12;
		}else if(Data.self.curPlayerI==1){
			price=12;
		}else if(Data.self.curPlayerI==2){
			price=12;
		}
		PriceText.text="仅需"+
					price+
					"元即可获得，专属觉醒技能任你使用";
		
	}
	
	public void OnSure(){
        // When GetBwc is true, the purchase moves to the awakening skill bag instead of paying
        // here.
        if (PaymentSDK.getInstance.GetBwc())
        {
            UiMgr.self.awakeSkillBuyBag.gameObject.SetActive(true);
        }
        else
        {
            buySkill4();
        }
	}
	public void OnBack(){
		gameObject.SetActive(false);
	}
	public void buySkill4(){
		Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
		int SdkId=36;
		if(UiMgr.self.isShowSecondMoney){
			// With second confirmation on, payment waits for the tip's confirm callback.
			UiMgr.self.tipMessage.showTips("确认花费12元购买觉醒技能?",()=>paySkill4(SdkId));
		}else{
			paySkill4(SdkId);
		}
	}
	void paySkill4(int SdkId){
		PageLog PL=new PageLog();
		PL.type=1;
		PL.OriPage="选人界面";
		PL.GoalPage="觉醒技能";
		switch(Data.self.curPlayerI){
		case 0:
			PL.remark="茨纳米";
			break;
		case 1:
			PL.remark="拿瓦";
			break;
		case 2:
			PL.remark="雅塔莱斯";
			break;
		}
		Logment.self.setPageGoto(PL);

		Payment.self.SetBuy(SdkId,delegate(){
			PageLog PL2=new PageLog();
			PL2.type=1;
			PL2.OriPage="选人界面";
			PL2.GoalPage="超级觉醒";
			PL2.remark=string.Empty;
			Logment.self.setPageGoto(PL2);
			
			buySkill4Back();
			ChargeLog CL=new ChargeLog(SdkId);
			Logment.self.setCharge(CL);
		});
	}
	void buySkill4Back(){
		// Each role has its own saved flag; indexes outside 0 to 2 set none but still save and
		// show the achievement.
		if(Data.self.curPlayerI==0){
				Data.self.isPlayer0Skill4Buyed=true;
		}else if(Data.self.curPlayerI==1){
				Data.self.isPlayer1Skill4Buyed=true;
		}else if(Data.self.curPlayerI==2){
				Data.self.isPlayer2Skill4Buyed=true;
		}


		Data.self.SetSaveData();
		curPlayerI=Data.self.curPlayerI;
		UiMgr.self.achievePanel.gameObject.SetActive(true);//appear the achieve panel
		UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Skill4,1,curPlayerI);
		
		UiMgr.self.achievePanel.SetHideAchieve();
		
		gameObject.SetActive(false);
	}

	[Serializable]
	public class Skill4SdkId{
		public int sdkId;
		public int costCnt;
		public int ItemId;
	}
}
