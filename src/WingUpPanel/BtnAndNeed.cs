/*
 * Drives the upgrade and purchase button for the wing chosen in the wing selector. When the
 * selector raises SelectWing, ShowTF reads the current player's wing index and saved stage level,
 * then shows one of three states: unowned (unlock price), maxed (button disabled, full-level
 * marker) or upgradable (coin and material cost). Intensify is the button handler: it buys an
 * unowned wing through Payment, after a confirmation when isShowSecondMoney is set, or opens the
 * upgrade panel for an owned wing. After a successful payment, buyWingBack grants the wing, saves,
 * and refreshes the selector and success panel. Awake needs UiMgr.self and its wingselect to exist
 * already, and the buy methods read fields that ShowTF caches.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace WingUpPanel
{
	public class BtnAndNeed : MonoBehaviour
	{
		/// <summary>
		/// Purchase data for each wing, indexed by the same wing index as Data.self.normalWings;
		/// sdkId is passed to Payment and costCnt is shown as the unlock price.
		/// </summary>
		[Serializable]
		public class WingSdkId
		{
			public int sdkId;
			public int costCnt;
			public int ItemId;
		}

		public WingSdkId[] wingSdk;
		public Transform intensifyBtn;
		public Transform FullLevelTF;
		public Transform UpLevelTF;
		public Transform UpCostTF;
		public Transform UnlockTF;
        public Transform SrictUnlockTF;
        public Text UnlockText;
		public Text intensifyCost;
		public Text needWingDebsTxt;
		/// <summary>
		/// These are cached by ShowTF, so Intensify and the buy methods act on the wing and level
		/// captured the last time the panel was shown, not on later changes to the save data.
		/// </summary>
		int selectRoleNum;
		int WingI;
		int WingStageLevel;
		int maxStageLevel;
		int upGradeCoinCost;
		int upGradeDiomandCost;
		int upGradeWingDebsCost;
		/// <summary>
		/// Assigned in Awake, so it points at the most recent instance to wake.
		/// </summary>
		public static BtnAndNeed self;
        public Text priceModUp;
        public Text priceModTextUp;
        public Text unlockStrict;
		void Awake()
		{
			self = this;
			UiMgr.self.wingUpPanel.wingselect.SelectNone += new System.EventHandler(HideTF);
			UiMgr.self.wingUpPanel.wingselect.SelectWing += new System.EventHandler(ShowTF);
		}

		void ShowTF(System.Object sender, System.EventArgs e)
		{
			gameObject.SetActive(true);
			selectRoleNum = Data.self.curPlayerI;
			WingI = Data.self.savePlayers[selectRoleNum].normalWingI;
			WingStageLevel = Data.self.saveNormalWings[WingI].stageLevel;
			// The level cap is read from stage 0 only, whatever stage the wing is in.
			maxStageLevel = Data.self.normalWings[WingI]._stages[0].maxLevel;
            // A stage level of 0 or less means the wing is not owned. The button stays enabled so
            // Intensify can start a purchase, and the level and cost groups are hidden.
            if (WingStageLevel <= 0)
            {
                intensifyBtn.GetComponent<Button>().enabled = true;
                FullLevelTF.gameObject.SetActive(false);
                UpLevelTF.gameObject.SetActive(false);
                UpCostTF.gameObject.SetActive(false);

                
                // Both branches show the unlock group and the price text; the non-strict branch
                // also hides SrictUnlockTF and shows unlockStrict.
                if (Data.isStrictUI == true)
                {
                    UnlockTF.gameObject.SetActive(true);
                    UnlockText.text = wingSdk[WingI].costCnt.ToString();

                    priceModUp.gameObject.SetActive(true);
                    priceModTextUp.gameObject.SetActive(true);
                    priceModUp.text = wingSdk[WingI].costCnt.ToString();
                }
                else
                {
                    UnlockTF.gameObject.SetActive(true);
                    SrictUnlockTF.gameObject.SetActive(false);
                    priceModUp.gameObject.SetActive(true);
                    priceModTextUp.gameObject.SetActive(true);
                    unlockStrict.gameObject.SetActive(true);
                    priceModUp.text = wingSdk[WingI].costCnt.ToString();

                }
                // Returning here keeps the unlock group visible and skips the cost calculation,
                // which only applies to owned wings.
                return;
            }
            else if (WingStageLevel >= maxStageLevel)
            {
                // Disabling the Button component makes clicks do nothing while the wing is at its
                // cap; the button object itself stays visible.
                intensifyBtn.GetComponent<Button>().enabled = false;
                FullLevelTF.gameObject.SetActive(true);
                UpLevelTF.gameObject.SetActive(false);
                UpCostTF.gameObject.SetActive(false);
            }
            else
            {
                intensifyBtn.GetComponent<Button>().enabled = true;
                FullLevelTF.gameObject.SetActive(false);
                UpLevelTF.gameObject.SetActive(true);
                UpCostTF.gameObject.SetActive(true);
                unlockStrict.gameObject.SetActive(false);
            }
            // Reached for owned wings only, in both the maxed and the upgradable state.
            UnlockTF.gameObject.SetActive(false);
            unlockStrict.gameObject.SetActive(false);
            // Costs grow linearly with the stage level and use the stage 0 cost row. For example,
            // CoinBase 100, CoinAddWithLevel 50 and level 3 give 100 + 3 × 50 = 250.
            upGradeCoinCost = UiMgr.self.wingUpCost[WingI].wingStageCost[0].CoinBase + WingStageLevel * UiMgr.self.wingUpCost[WingI].wingStageCost[0].CoinAddWithLevel;
            intensifyCost.text=(upGradeCoinCost).ToString();
            upGradeWingDebsCost = UiMgr.self.wingUpCost[WingI].wingStageCost[0].WingDebsCost + WingStageLevel * UiMgr.self.wingUpCost[WingI].wingStageCost[0].WingDebsAddWithLevel;
			needWingDebsTxt.text="升级所需:"+upGradeWingDebsCost.ToString();
			 upGradeDiomandCost = UiMgr.self.wingUpCost[WingI].wingStageCost[0].diamondBase + WingStageLevel * UiMgr.self.wingUpCost[WingI].wingStageCost[0].diamondAddWithLevel;
		}
		void HideTF(System.Object sender, System.EventArgs e)
		{
			gameObject.SetActive(false);
		}
		/// <summary>
		/// The click sound plays first; the branch then depends on the level cached by ShowTF, not
		/// on the current save data.
		/// </summary>
		public void Intensify()
		{
			Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
			if (WingStageLevel <= 0)
			{

                // Special users get the separate buy panel. With isShowSecondMoney set, a
                // confirmation showing the price and the wing name appears, and buyWing runs only
                // from its confirm callback. Otherwise the purchase starts at once.
                if (UiMgr.self.isSpecialUser == true)
                {
                    Data.self.savePlayers[Data.self.curPlayerI].normalWingI = Data.self.savePlayers[selectRoleNum].normalWingI;
                    UiMgr.self.wingBuyBag.gameObject.SetActive(true);
                }
                else if (UiMgr.self.isShowSecondMoney)
                {
                    UiMgr.self.tipMessage.showTips("确认花费" + wingSdk[Data.self.savePlayers[selectRoleNum].normalWingI].costCnt
                     + "元购买翅膀 " + Level.self.WingNames[Data.self.savePlayers[selectRoleNum].normalWingI] + "?", () =>
                     {
                         buyWing();
                     }, null);
                }
                else
                {
                    buyWing();
                }
            }
            else
			{
			// For an owned wing the work passes to the separate upgrade panel.
			UiMgr.self.wingUpgrade.OpenPanel ();
			}
		}
		/// <summary>
		/// A navigation log entry is written both when the purchase starts and again inside the
		/// success callback. For an sdkId outside the switch, remark and GoalPage keep the PageLog
		/// defaults.
		/// </summary>
		public void buyWing()
		{
			int sdkId = wingSdk[Data.self.savePlayers[selectRoleNum].normalWingI].sdkId;
			PageLog pageLog1 = new PageLog();
			pageLog1.type = 1;

			pageLog1.OriPage = "选择翅膀界面";
			switch (sdkId)
			{
			case 20:
				pageLog1.remark = "恶魔之影";
				pageLog1.GoalPage = "8元购买";
				break;
			case 21:
				pageLog1.remark = "红莲业火";
				pageLog1.GoalPage = "8元购买";
				break;
			case 22:
				pageLog1.remark = "断罪血翼";
				pageLog1.GoalPage = "12元购买";
				break;
			case 23:
				pageLog1.remark = "神圣天使";
				pageLog1.GoalPage = "12元购买";
				break;
			case 31:
				pageLog1.remark = "铁羽";
				pageLog1.GoalPage = "1元购买";
				break;

			}
			Logment.self.setPageGoto(pageLog1);
			
			// On success the order is: navigation log, buyWingBack to grant the wing, then a
			// charge log built from the same sdkId.
			Payment.self.SetBuy (sdkId, () => {
				PageLog pageLog = new PageLog();
				pageLog.type = 1;

				pageLog.OriPage = "选择翅膀界面";

				switch (sdkId) {
				case 20:
					pageLog.remark = "恶魔之影";
					pageLog.GoalPage = "8元购买";
					break;
				case 21:
					pageLog.remark = "红莲业火";
					pageLog.GoalPage = "8元购买";
					break;
				case 22:
					pageLog.remark = "断罪血翼";
					pageLog.GoalPage = "12元购买";
					break;
				case 23:
					pageLog.remark = "神圣天使";
					pageLog.GoalPage = "12元购买";
					break;
				case 31:
					pageLog.remark = "铁羽";
					pageLog.GoalPage = "1元购买";
					break;

				}

				Logment.self.setPageGoto(pageLog);
				
				buyWingBack();
				ChargeLog chargeLog = new ChargeLog(sdkId);
				Logment.self.setCharge(chargeLog);
			});
		}
		/// <summary>
		/// Uses the same payment flow as buyWing, but labels the log entry by the cached WingI and
		/// logs navigation only before payment.
		/// </summary>
		public void buyWingNext()
		{
			PageLog pageLog = new PageLog();
			pageLog.type = 1;

			pageLog.OriPage = "翅膀选择界面";

			pageLog.GoalPage = "购买";
			switch (WingI)
			{
			case 1:
				pageLog.remark = "恶魔之影";
				break;
			case 2:
				pageLog.remark = "红莲业火";
				break;
			case 3:
				pageLog.remark = "断罪血翼";
				break;
			case 4:
				pageLog.remark = "神圣天使";
				break;
			case 0:
				pageLog.remark = "铁羽";
				break;

			}
			Logment.self.setPageGoto(pageLog);

			int sdkId = wingSdk[Data.self.savePlayers[selectRoleNum].normalWingI].sdkId;
			Payment.self.SetBuy (sdkId, () => {
				buyWingBack();
				ChargeLog chargeLog = new ChargeLog(sdkId);
				Logment.self.setCharge(chargeLog);
			});

		}
		/// <summary>
		/// Wing index 0 is granted through achiveVip1. Any other wing has its stage level raised by
		/// one, which takes an unowned wing from 0 to 1. The save happens before the UI refresh.
		/// </summary>
		void buyWingBack()
		{
			if (Data.self.savePlayers [selectRoleNum].normalWingI == 0) {
				UiMgr.self.achiveVip1 ();
			} else {
				Data.self.saveNormalWings [Data.self.savePlayers [selectRoleNum].normalWingI].stageLevel++;
			}
			Data.self.SetSaveData ();
			showSuccess ();
			UiMgr.self.wingUpPanel.wingselect.showAlreadHaveIma();
            // The price labels are hidden because the wing is now owned.
            priceModUp.gameObject.SetActive(false);
            priceModTextUp.gameObject.SetActive(false);
            unlockStrict.gameObject.SetActive(false);

		}
		/// <summary>
		/// Recomputes fighting power and redraws the selector for the current wing. If the success
		/// panel is already open, it is deactivated first, so showUp always starts from an inactive
		/// panel.
		/// </summary>
		void showSuccess()
		{
			UiMgr.self.setFightingPower ();
			UiMgr.self.wingUpPanel.wingselect.ShowAll(Data.self.savePlayers[selectRoleNum].normalWingI,false);
			Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
			if (UiMgr.self.upSuccessPanel.gameObject.activeSelf)
			{
				UiMgr.self.upSuccessPanel.gameObject.SetActive(false);
			}
			UiMgr.self.upSuccessPanel.showUp(false);
		}

	}

}
