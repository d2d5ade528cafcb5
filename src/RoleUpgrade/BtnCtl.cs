/*
 * Drives the upgrade button for the role chosen in Data.self.curPlayerI. Levels below the role's
 * CoinBecomeDiamondLevel are paid in coins and later ones in diamonds. When the balance falls
 * short, Upgrade routes to a purchase flow whose payment callback credits currency and retries the
 * same spend. A separate paid path sets the level straight to the maximum. Every successful level
 * change goes through showAdvanceSuccess, which fires SuccessAction for listeners and refreshes
 * the buttons and the displayed cost.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace RoleUpgrade{
	public class BtnCtl : MonoBehaviour {
		/// <summary>
		/// Cost settings per role, indexed by curPlayerI.
		/// </summary>
		public upCost[] upGradeNeed;

		int curPlayerI;
		int curPlayerLevel;
		int RoleMaxlevel;
		/// <summary>
		/// True once the level has reached CoinBecomeDiamondLevel, switching the cost from coins to
		/// diamonds.
		/// </summary>
		bool isUpTransformLevel;
		//show in the panel the text to show if the level need to show
		public Text Unlock;
		public Text Advance;
		public Text FullLevel;
		public Button UpgradeBtn;//if full level which btn to show
		public Button AdvanceBtn;//base on if can super advance

		//func of colliderShow( base on this player can advance or not)
		public Text NeedText;
		public Image CoinIma;
		public Image DiamondIma;
		public Transform NeedTF;

		//func of Super Advance button
		public Text oneKeyAdvanceRMBText;
		public Text oneKeyAdvanceRMBText1Down;
		public Text oneKeyAdvanceRMBTextUp;
		public Text oneKeyAdvanceRMBText1Up;

		int upCostCoin;
		int upCostDiamond;
		int UpTenLevelCostDiomand;
		
		/// <summary>
		/// Raised after each level change with a null sender; the Level panel subscribes to it to
		/// refresh its texts.
		/// </summary>
		public event EventHandler SuccessAction;
		void OnEnable(){
			// GetValue must run before SetBtnShow and setUpCost, since both read the role index
			// and the maximum level it loads.
			GetValue();
			SetBtnShow();
			setUpCost();
		}
		void Start () {
			if(Data.isStrictUI){
				oneKeyAdvanceRMBText.gameObject.SetActive(false);
				oneKeyAdvanceRMBText1Down.gameObject.SetActive(false);
				oneKeyAdvanceRMBTextUp.gameObject.SetActive(true);
				oneKeyAdvanceRMBText1Up.gameObject.SetActive(true);
			}else{
				oneKeyAdvanceRMBText.gameObject.SetActive(false);
				oneKeyAdvanceRMBText1Down.gameObject.SetActive(false);
				oneKeyAdvanceRMBTextUp.gameObject.SetActive(true);
				oneKeyAdvanceRMBText1Up.gameObject.SetActive(true);
			}

			if(Data.self.channelType==ChannelType.XiaoMi){
				oneKeyAdvanceRMBText.text="14";
				oneKeyAdvanceRMBTextUp.text="14";
			}
		}
		private void GetValue(){
			curPlayerI=Data.self.curPlayerI;
			curPlayerLevel=Data.self.savePlayers[curPlayerI].level;
			RoleMaxlevel=UiMgr.self.PlayerProperty[curPlayerI].RoleMaxlevel;
			// Example: with CoinBecomeDiamondLevel 10, level 9 still pays coins and level 10 pays
			// diamonds.
			isUpTransformLevel= curPlayerLevel<upGradeNeed[curPlayerI].CoinBecomeDiamondLevel?false:true;
		}
		//func of the btn active
		private void SetBtnShow(){
			curPlayerLevel=Data.self.savePlayers[curPlayerI].level;
			// Three states: level 0 or below means still locked; a level from 1 to RoleMaxlevel-1
			// can advance; anything else is full, which disables the upgrade button.
			if(curPlayerLevel<=0)
			{
				Unlock.gameObject.SetActive(true);
				Advance.gameObject.SetActive(false);
				FullLevel.gameObject.SetActive(false);
				NeedTF.gameObject.SetActive(false);
				UpgradeBtn.enabled=true;
			}else if(curPlayerLevel>0&&curPlayerLevel<RoleMaxlevel){
				Unlock.gameObject.SetActive(false);
				Advance.gameObject.SetActive(true);
				FullLevel.gameObject.SetActive(false);
				NeedTF.gameObject.SetActive(true);
				UpgradeBtn.enabled=true;
			}else{
				Unlock.gameObject.SetActive(false);
				Advance.gameObject.SetActive(false);
				FullLevel.gameObject.SetActive(true);
				NeedTF.gameObject.SetActive(false);
				UpgradeBtn.enabled=false;
			}
			if(curPlayerLevel>0&&curPlayerLevel<RoleMaxlevel){
				AdvanceBtn.gameObject.SetActive(true);
			}else{
				AdvanceBtn.gameObject.SetActive(false);
			}
		}

		public void Upgrade(){
			Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
			// Only the role index, level and tier are reloaded here; the spend amount comes from
			// the upCostCoin or upCostDiamond last computed by setUpCost.
			GetValue();

			if(isUpTransformLevel){
				if(!ConsumeDiamondCost()){
					// The shop maps the diamond cost to a pay item id; the special-user bags below
					// cover ids 13, 14 and 15 only, so any other id shows nothing.
					int SdkId=UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(upCostDiamond);
					//玩家购买指定item_id_str的数量，并通知SDK
					if(UiMgr.self.isShowSecond){
						PageLog PL=new PageLog();
						PL.type=1;
						PL.OriPage="人物升级界面";
						PL.GoalPage="升级";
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
						
						if(UiMgr.self.isSpecialUser){
							switch(SdkId){
							case 13:
								UiMgr.self.treasureBuyBag.showTreasureBag(2);
								break;
							case 14:
								UiMgr.self.treasureBuyBag.showTreasureBag(3);
								break;
							case 15:
								UiMgr.self.treasureBuyBag.showTreasureBag(4);
								break;
							}
						}else{
							UiMgr.self.secondSurePanel.gameObject.SetActive(true);
							SecondSure.self.setProperty(secondSureType.Diamond,
							                            UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(SdkId), delegate() {
								DiamondBuy(SdkId);
							});
						}
					}else{
						DiamondBuy(SdkId);
					}
				}
			}else{
				if(!ConsumeCoinCost()){
					// Coin shortfalls always go through pay item 12.
					int SdkId=12;
					if(UiMgr.self.isShowSecond){
						PageLog PL=new PageLog();
						PL.type=1;
						PL.OriPage="人物升级界面";
						PL.GoalPage="升级";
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
						if(UiMgr.self.isSpecialUser){
							UiMgr.self.treasureBuyBag.showTreasureBag(1);
						}else{
							UiMgr.self.secondSurePanel.gameObject.SetActive(true);
							SecondSure.self.setProperty(secondSureType.Gold,UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(SdkId), delegate() {
								CoinBuy(SdkId);
							});
						}
					}else if(UiMgr.self.isSpecialUser){
						UiMgr.self.treasureBuyBag.showTreasureBag(1);
					}else{
						CoinBuy(SdkId);
					}
				}
			}
		}

		/// <summary>
		/// After payment succeeds, the shop credits the bought item, the charge is logged and the
		/// diamond spend is tried again; its result is ignored.
		/// </summary>
		private void DiamondBuy(int SdkId){
			//玩家购买指定item_id_str的数量，并通知SDK
			Payment.self.SetBuy(SdkId,delegate(){
				UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(SdkId);
				ChargeLog CL=new ChargeLog(SdkId);
				Logment.self.setCharge(CL);
				ConsumeDiamondCost();
			});
		}

		private void CoinBuy(int SdkId){
			//玩家购买指定item_id_str的数量，并通知SDK
				string PayTemp=Data.self.curPlayerI.ToString();
				Payment.self.SetBuy(SdkId,delegate(){
					UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(SdkId);
					ChargeLog CL=new ChargeLog(SdkId);
					Logment.self.setCharge(CL);
					ConsumeCoinCost();
				});
		}

		/// <summary>
		/// Spends upCostCoin and, only when SetUseCoin accepts, raises the level by one, saves,
		/// logs the spend with the new level and runs showAdvanceSuccess; otherwise it returns
		/// false with no level change.
		/// </summary>
		bool ConsumeCoinCost(){
			if(Data.self.SetUseCoin(upCostCoin)){
				PageLog PL=new PageLog();
				PL.OriPage="人物升级界面";
				PL.GoalPage="升级";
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

				Data.self.savePlayers[curPlayerI].level++;
				Data.self.SetSaveData();
				int consumeType=2;
				int amount=upCostCoin;
				int consumeWay=4;
				
				int roleId=UiMgr.self.selectRolePanel.PlayerItemId[curPlayerI];
				int roleLevel=Data.self.savePlayers[Data.self.curPlayerI].level;
				ConsumeLog CL=new ConsumeLog(consumeType,amount,consumeWay,roleId,roleLevel);
				Logment.self.setConsumeLog(CL);


				showAdvanceSuccess();
				return true;
			}
			return false;
		}
		
		bool ConsumeDiamondCost(){
			if(Data.self.SetUseDiamond(upCostDiamond)){
				PageLog PL=new PageLog();
				PL.OriPage="人物升级界面";
				PL.GoalPage="升级";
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

				Data.self.savePlayers[curPlayerI].level++;
				Data.self.SetSaveData();
				int consumeType=1;
				int amount=upCostDiamond;
				int consumeWay=4;
				
				int roleId=UiMgr.self.selectRolePanel.PlayerItemId[curPlayerI];
				int roleLevel=Data.self.savePlayers[curPlayerI].level;
				ConsumeLog CL=new ConsumeLog(consumeType,amount,consumeWay,roleId,roleLevel);
				Logment.self.setConsumeLog(CL);


				showAdvanceSuccess();
				return true;
			}
			return false;
		}

		private void setUpCost(){
			//func of set the upgrade rmb via current player level
			GetValue();
			if(isUpTransformLevel){
				// Example: DiamondBase 20, DiamondAddWithLevel 5, CoinBecomeDiamondLevel 10 and
				// level 12 give 20 + 2*5 = 30 diamonds.
				upCostDiamond=upGradeNeed[curPlayerI].DiamondBase
					+(curPlayerLevel-upGradeNeed[curPlayerI].CoinBecomeDiamondLevel)
						*upGradeNeed[curPlayerI].DiamondAddWithLevel;
				NeedText.text=upCostDiamond.ToString();
				CoinIma.gameObject.SetActive(false);
				DiamondIma.gameObject.SetActive(true);
			}else{
				// Example: CoinBase 100, CoinAddWithLevel 50 and level 3 give 100 + 3*50 = 250
				// coins.
				upCostCoin=upGradeNeed[curPlayerI].CoinBase
					+curPlayerLevel*upGradeNeed[curPlayerI].CoinAddWithLevel;
				NeedText.text=upCostCoin.ToString();
				CoinIma.gameObject.SetActive(true);
				DiamondIma.gameObject.SetActive(false);
			}
		}
		public void OneKeyAdvanceJudge(){
			// When GetBwc is true, the super awake bag opens instead of the direct paid max-level
			// flow.
			if(PaymentSDK.getInstance.GetBwc()){
				UiMgr.self.superAwakeBuyBag.gameObject.SetActive(true);
			}else{
				OneKeyAdvance();
			}
		}

		public void OneKeyAdvance() {
			GetValue();
			Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
			int SdkId=30;
			if(UiMgr.self.isShowSecondMoney){
				UiMgr.self.tipMessage.showTips("确认花费18元直接满级?",()=>upMaxLevel(SdkId));
			}else{
				upMaxLevel(SdkId);
			}
		}
		void upMaxLevel(int SdkId){
			PageLog PL=new PageLog();
			PL.type=1;
			PL.OriPage="人物升级界面";
			PL.GoalPage="超级觉醒";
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
				// The first true flag wins: chapter select, then role select, then win panel, else
				// the upgrade screen.
				if(UiMgr.self.isFromChapterSelect){
					PL2.OriPage="选关界面";
				}else if(UiMgr.self.isFromSelectRole){
					PL2.OriPage="选人界面";
				}else if(UiMgr.self.isFromWinPanel){
					PL2.OriPage="胜利界面";
				}else{
					PL2.OriPage="人物升级界面";
				}
				PL2.GoalPage="超级觉醒";
				PL2.remark=string.Empty;
				Logment.self.setPageGoto(PL2);
				
				OneKeyAdvanceCallBack();
				ChargeLog CL=new ChargeLog(SdkId);
				Logment.self.setCharge(CL);
			});
		}
		// one key advance widh rmb
		private void OneKeyAdvanceCallBack() {
			// Uses the RoleMaxlevel loaded by the last GetValue, so the following SetBtnShow shows
			// the full state.
			Data.self.savePlayers[curPlayerI].level=RoleMaxlevel;
			Data.self.SetSaveData();
			
			showAdvanceSuccess();
		}

		private void showAdvanceSuccess(){
			UiMgr.self.setFightingPower();
			if(SuccessAction!=null){
				SuccessAction(null, EventArgs.Empty);
			}
			SetBtnShow();
			setUpCost();
			if(!UiMgr.self.teachPanel.isTeaching)UiMgr.self.selectRolePanel.roles.ShowRole(curPlayerI);
			Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
			// A success panel left open from an earlier upgrade is closed first, so showUp always
			// starts from an inactive panel.
			if(UiMgr.self.upSuccessPanel.gameObject.activeSelf){
				UiMgr.self.upSuccessPanel.gameObject.SetActive(false);
			}
			UiMgr.self.upSuccessPanel.showUp(false);
		}
		
		[System.Serializable]
		public class upCost{
			public int CoinBase;
			public int CoinAddWithLevel;
			public int DiamondBase;
			public int DiamondAddWithLevel;
			public int CoinBecomeDiamondLevel;
		}
	}
}
