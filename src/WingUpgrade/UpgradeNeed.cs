/*
 * Drives the buy-or-upgrade button of the wing upgrade screen for the wing at
 * UiMgr.self.wingUpgrade.curWingI. SetBtnShow reads the wing's stage level, picks one of three
 * states and recomputes the costs: locked with a price, upgradable with coin and feather costs, or
 * at max level with the button disabled. Upgrade either buys a locked wing or pays for a level in
 * coins and feathers, falling back to diamonds or to buying coins when short. Each successful
 * level-up raises the level, saves and logs. Upgrades and purchases both end in showSuccess, which
 * refreshes the selection, raises SuccessAction and redraws the button.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace WingUpgrade
{
    public class UpgradeNeed : MonoBehaviour
    {
        /// <summary>
        /// Per-wing purchase data indexed by wing index. sdkId is passed to Payment.SetBuy and
        /// switched on for log remarks, costCnt is the price shown, and ItemId goes into consume
        /// logs.
        /// </summary>
        [System.Serializable]
        public class WingSdkId
        {
            public int sdkId;
            public int costCnt;
            public int ItemId;
        }
        public WingSdkId[] wingSdk;

        private int curPlayerI;
        private int curWingI;
        private int WingStageLevel;
        private int maxStageLevel;
        /// <summary>
        /// Reset to 0 in OnEnable and passed as the stage argument to SetUseWingDeb; costs and the
        /// max level here are read from stage 0 only.
        /// </summary>
        private int WingStage;

        public Text FeatherNeed;
        public Text CoinNeed;
        public Transform NeedTF;
        public Text Unlock;
        public Text Advance;
        public Text FullLevel;
        public Button UpgradeBtn;
        public Text PriceText;
        public Text YuanText;

        /// <summary>
        /// 计算消耗建议提出
        /// </summary>
        private int upGradeCoinCost;
        private int upGradeDiomandCost;
        private int upGradeFeatherCost;

        /// <summary>
        /// Raised with a null sender after each success and on every OnEnable; Feather and Level
        /// subscribe through UiMgr.self.wingUpgrade.upgradeNeed to refresh their texts.
        /// </summary>
        public event EventHandler SuccessAction;

        /// <summary>
        /// Redraws the button and raises SuccessAction, so listeners refresh even when nothing was
        /// bought.
        /// </summary>
        void OnEnable()
        {
            WingStage = 0;
            SetBtnShow();
            if (SuccessAction != null)
            {
                SuccessAction(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Must run before any state or cost is used. It caches the current player and wing, the
        /// wing's level and its stage-0 max level, and sets the unlock label according to
        /// Data.isStrictUI.
        /// </summary>
        void GetValue()
        {
            curPlayerI = Data.self.curPlayerI;
            curWingI = UiMgr.self.wingUpgrade.curWingI;

            WingStageLevel = Data.self.saveNormalWings[curWingI].stageLevel;
            maxStageLevel = Data.self.normalWings[curWingI]._stages[0].maxLevel;
            if (Data.isStrictUI)
            {
                Unlock.text = "购买";
            }
            else
            {
                Unlock.text = "解锁";
            }
        }
        //设置按钮显示！
        void SetBtnShow()
        {
            GetValue();
            // A level at or below 0 means the wing is not owned, so only the price is shown.
            if (WingStageLevel <= 0)
            {
                Unlock.gameObject.SetActive(true);
                PriceText.gameObject.SetActive(true);
                YuanText.gameObject.SetActive(true);
                Advance.gameObject.SetActive(false);
                FullLevel.gameObject.SetActive(false);
                NeedTF.gameObject.SetActive(false);
                UpgradeBtn.enabled = true;
                PriceText.text = wingSdk[curWingI].costCnt.ToString();
            }
            else if (WingStageLevel > 0 && WingStageLevel < maxStageLevel)
            {
                Unlock.gameObject.SetActive(false);
                PriceText.gameObject.SetActive(false);
                YuanText.gameObject.SetActive(false);
                Advance.gameObject.SetActive(true);
                FullLevel.gameObject.SetActive(false);
                NeedTF.gameObject.SetActive(true);
                UpgradeBtn.enabled = true;
            }
            else
            {
                Unlock.gameObject.SetActive(false);
                PriceText.gameObject.SetActive(false);
                YuanText.gameObject.SetActive(false);
                Advance.gameObject.SetActive(false);
                FullLevel.gameObject.SetActive(true);
                NeedTF.gameObject.SetActive(false);
                UpgradeBtn.enabled = false;
            }
            //设置消耗相关的提示数字
            upGradeCoinCost = UiMgr.self.wingUpCost[curWingI].wingStageCost[0].CoinBase
                        + WingStageLevel * UiMgr.self.wingUpCost[curWingI].wingStageCost[0].CoinAddWithLevel;
            // Each cost is base plus level times step, taken from stage 0 of this wing's
            // wingUpCost entry; CoinBase 100 and CoinAddWithLevel 50 at level 3 give 100 + 3 × 50
            // = 250. The feather and diamond costs below follow the same rule.
            CoinNeed.text = upGradeCoinCost.ToString();

            upGradeFeatherCost = UiMgr.self.wingUpCost[curWingI].wingStageCost[0].WingDebsCost
                        + WingStageLevel * UiMgr.self.wingUpCost[curWingI].wingStageCost[0].WingDebsAddWithLevel;

            FeatherNeed.text = upGradeFeatherCost.ToString();

            // The diamond cost is not displayed; it is kept for the diamond dialog and for
            // ConsumeDiamondCost.
            upGradeDiomandCost = UiMgr.self.wingUpCost[curWingI].wingStageCost[0].diamondBase
                       + WingStageLevel * UiMgr.self.wingUpCost[curWingI].wingStageCost[0].diamondAddWithLevel;

        }
        /// <summary>
        /// GetValue refreshes the wing and level, but the costs used below are the ones last
        /// computed by SetBtnShow.
        /// </summary>
        public void Upgrade()
        {
            GetValue();

            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);

            if (WingStageLevel <= 0)
            {
                // Locked wing: special users keep it selected and get the wing bag; with
                // isShowSecondMoney a price prompt must be confirmed before buyWing; otherwise
                // buyWing starts the purchase at once.
                if (UiMgr.self.isSpecialUser)
                {
                    Data.self.savePlayers[Data.self.curPlayerI].normalWingI = curWingI;
                    UiMgr.self.wingBuyBag.gameObject.SetActive(true);
                }
                else if (UiMgr.self.isShowSecondMoney)
                {
                    UiMgr.self.tipMessage.showTips(string.Concat("确认花费", wingSdk[curWingI].costCnt, "元购买翅膀 ", UiMgr.self.wingUpgrade.level.WingNames[curWingI], "?"), delegate()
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
                // ConsumeCoinCost pays and upgrades when SetUseWingDeb returns 0. On failure
                // SetUseWingDeb is called again to branch on its code. Code 2 opens a dialog
                // offering the boss chapters or a diamond upgrade, code 1 leads to buying coins,
                // and any other code does nothing.
                if (!ConsumeCoinCost())
                {
                    if (Data.self.SetUseWingDeb(upGradeCoinCost, upGradeFeatherCost, WingStage) == 2)
                    {
                        UiMgr.self.tipMessage.showDiamondBuy(false, upGradeDiomandCost, "羽毛不足，前往通关BOSS副本可以获得羽毛材料", delegate()
                        {
                            // Going to the boss chapters first closes whichever of the upgrade,
                            // strengthen and wing panels are open. If the win panel is open, it
                            // gets its own GoBossCapter call before goBossChapter.
                            UiMgr.self.isFromStrong = false;
                            if (UiMgr.self.wingUpgrade.gameObject.activeSelf)
                            {
                                UiMgr.self.wingUpgrade.gameObject.SetActive(false);
                            }
                            if (UiMgr.self.beStrongPanel.gameObject.activeSelf)
                            {
                                UiMgr.self.beStrongPanel.gameObject.SetActive(false);
                            }
                            if (UiMgr.self.wingUpPanel.gameObject.activeSelf)
                            {
                                UiMgr.self.wingUpPanel.gameObject.SetActive(false);
                            }
                            if (UiMgr.self.winPanel.gameObject.activeSelf)
                            {
                                UiMgr.self.winPanel.GoBossCapter();
                            }

                            UiMgr.self.capterPanel.capter.goBossChapter();
                        }, delegate()
                        {
                            upgradeByDiamond();
                        }, null);
                    }
                    else if (Data.self.SetUseWingDeb(upGradeCoinCost, upGradeFeatherCost, WingStage) == 1)
                    {
                        // Coins are bought with sdk id 12. With isShowSecond, non-special users
                        // see its price in a confirm panel before CoinBuy. Special users get
                        // treasure bag 1 instead in both branches.
                        int groupCoinBuySdkId = 12;
                        if (UiMgr.self.isShowSecond)
                        {
                            if (UiMgr.self.isSpecialUser)
                            {
                                UiMgr.self.treasureBuyBag.showTreasureBag(1);
                            }
                            else
                            {
                                UiMgr.self.secondSurePanel.gameObject.SetActive(true);
                                SecondSure.self.setProperty(secondSureType.Gold,
                                    UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(groupCoinBuySdkId),
                                        delegate()
                                        {
                                            CoinBuy(groupCoinBuySdkId);
                                        }, null);
                            }
                        }
                        else
                        {
                            if (UiMgr.self.isSpecialUser)
                            {
                                UiMgr.self.treasureBuyBag.showTreasureBag(1);
                            }
                            else
                            {
                                CoinBuy(groupCoinBuySdkId);
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Pays with diamonds if there are enough. Otherwise special users get a treasure bag
        /// chosen by the pay index for the diamond cost: 13, 14 or 15 give bags 2, 3 or 4, and any
        /// other index gives nothing. Everyone else buys diamonds, after a confirm panel when
        /// isShowSecond is set.
        /// </summary>
        private void upgradeByDiamond()
        {
            if (!ConsumeDiamondCost())
            {
                int payDiamondIndex;

                if (UiMgr.self.isShowSecond)
                {
                    if (UiMgr.self.isSpecialUser)
                    {
                        payDiamondIndex = UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(upGradeDiomandCost);
                        switch (payDiamondIndex)
                        {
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
                    }
                    else
                    {
                        UiMgr.self.secondSurePanel.gameObject.SetActive(true);
                        SecondSure.self.setProperty(secondSureType.Diamond,
                            UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex
                            (upGradeDiomandCost)),
                            delegate()
                            {
                                upgradeByDiamondBuy();
                            },
                            null);
                    }
                }
                else
                {
                    if (UiMgr.self.isSpecialUser)
                    {
                        payDiamondIndex = UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(upGradeDiomandCost);
                        switch (payDiamondIndex)
                        {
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
                    }
                    else
                    {
                        upgradeByDiamondBuy();
                    }
                }
            }
        }


        /// <summary>
        /// Buys the diamond pack that GetPayDiamondIndex picks for the cost. The purchase callback
        /// credits it with CoinDiamondBuyBack before calling ConsumeDiamondCost, so the upgrade is
        /// retried with the new balance. Wing sdk ids 20 to 23 and 31 set the log remark; other ids
        /// leave remark and GoalPage unset.
        /// </summary>
        private void upgradeByDiamondBuy()
        {
            int SdkId = UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(upGradeDiomandCost);
            int wingId = wingSdk[curWingI].sdkId;

            PageLog pLog = new PageLog();
            pLog.type = 1;
            pLog.OriPage = "翅膀升级界面";
            switch (wingId)
            {
                case 20:
                    pLog.remark = "恶魔之影";
                    pLog.GoalPage = "钻石升级";
                    break;
                case 21:
                    pLog.remark = "红莲业火";
                    pLog.GoalPage = "钻石升级";
                    break;
                case 22:
                    pLog.remark = "断罪血翼";
                    pLog.GoalPage = "钻石升级";
                    break;
                case 23:
                    pLog.remark = "神圣天使";
                    pLog.GoalPage = "钻石升级";
                    break;
                case 31:
                    pLog.remark = "铁羽";
                    pLog.GoalPage = "钻石升级";
                    break;
            }
            Logment.self.setPageGoto(pLog);
            Payment.self.SetBuy(SdkId, delegate()
            {
                PageLog pLog1 = new PageLog();
                pLog1.type = 1;
                pLog1.OriPage = "选择翅膀界面";
                switch (wingId)
                {
                    case 20:
                        pLog1.remark = "恶魔之影";
                        pLog1.GoalPage = "钻石升级";
                        break;
                    case 21:
                        pLog1.remark = "红莲业火";
                        pLog1.GoalPage = "钻石升级";
                        break;
                    case 22:
                        pLog1.remark = "断罪血翼";
                        pLog1.GoalPage = "钻石升级";
                        break;
                    case 23:
                        pLog1.remark = "神圣天使";
                        pLog1.GoalPage = "钻石升级";
                        break;
                    case 31:
                        pLog1.remark = "铁羽";
                        pLog1.GoalPage = "钻石升级";
                        break;
                }
                Logment.self.setPageGoto(pLog1);

                UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(SdkId);

                ChargeLog chLog = new ChargeLog(SdkId);
                Logment.self.setCharge(chLog);

                ConsumeDiamondCost();
            });
        }

        /// <summary>
        /// 计算消耗
        /// </summary>
        /// <returns></returns>
        private bool ConsumeDiamondCost()
        {
            // SetUseDiamond reports whether the diamond cost was paid; only then is the level
            // raised, saved and logged with source 1 before showSuccess.
            if (Data.self.SetUseDiamond(upGradeDiomandCost))
            {
                Data.self.saveNormalWings[curWingI].stageLevel++;
                Data.self.SetSaveData();
                int sourceI = 1;
                int CostCnt = upGradeDiomandCost;
                int CostType = 4;
                int IemId = wingSdk[curWingI].ItemId;
                int newLevels = Data.self.saveNormalWings[curWingI].stageLevel;
                ConsumeLog cLog = new ConsumeLog(sourceI, CostCnt, CostType, IemId, newLevels);
                Logment.self.setConsumeLog(cLog);

                showSuccess();

                return true;
            }
            return false;
        }

        /// <summary>
        /// Follows the same flow as the diamond purchase, but the callback ends in ConsumeCoinCost,
        /// and the logged origin page depends on isFromChapterSelect.
        /// </summary>
        private void CoinBuy(int sdkId)
        {
            int wingId = wingSdk[curWingI].sdkId;

            PageLog pLog = new PageLog();
            pLog.type = 1;
            pLog.OriPage = "翅膀升级界面";
            switch (wingId)
            {
                case 20:
                    pLog.remark = "恶魔之影";
                    pLog.GoalPage = "升级";
                    break;
                case 21:
                    pLog.remark = "红莲业火";
                    pLog.GoalPage = "升级";
                    break;
                case 22:
                    pLog.remark = "断罪血翼";
                    pLog.GoalPage = "升级";
                    break;
                case 23:
                    pLog.remark = "神圣天使";
                    pLog.GoalPage = "升级";
                    break;
                case 31:
                    pLog.remark = "铁羽";
                    pLog.GoalPage = "升级";
                    break;
            }
            Logment.self.setPageGoto(pLog);
            Payment.self.SetBuy(sdkId, delegate()
            {
                PageLog pLog1 = new PageLog();
                pLog1.type = 1;
                if (UiMgr.self.isFromChapterSelect)
                {
                    pLog1.OriPage = "选关界面";
                }
                else
                {
                    pLog1.OriPage = "翅膀选择界面";
                }

                switch (wingId)
                {
                    case 20:
                        pLog1.remark = "恶魔之影";
                        pLog1.GoalPage = "升级";
                        break;
                    case 21:
                        pLog1.remark = "红莲业火";
                        pLog1.GoalPage = "升级";
                        break;
                    case 22:
                        pLog1.remark = "断罪血翼";
                        pLog1.GoalPage = "升级";
                        break;
                    case 23:
                        pLog1.remark = "神圣天使";
                        pLog1.GoalPage = "升级";
                        break;
                    case 31:
                        pLog1.remark = "铁羽";
                        pLog1.GoalPage = "升级";
                        break;
                }
                Logment.self.setPageGoto(pLog1);

                UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);

                ChargeLog chLog = new ChargeLog(sdkId);
                Logment.self.setCharge(chLog);

                ConsumeCoinCost();
            });
        }
        /// <summary>
        /// 计算金币消耗
        /// </summary>
        /// <returns></returns>
        private bool ConsumeCoinCost()
        {
            // Coins and feathers are paid in one SetUseWingDeb call. On code 0 the level rises by
            // one and is logged with source 2 and the new level.
            if (Data.self.SetUseWingDeb(upGradeCoinCost, upGradeFeatherCost, WingStage) == 0)
            {
                Data.self.saveNormalWings[curWingI].stageLevel++;
                Data.self.SetSaveData();
                int sourceI = 2;  //1点币,2点金币.
                int CostCnt = upGradeCoinCost;
                int CostType = 4;
                int IemId = wingSdk[curWingI].ItemId;
                int newLevels = Data.self.saveNormalWings[curWingI].stageLevel;//强化后的级数
                ConsumeLog cLog = new ConsumeLog(sourceI, CostCnt, CostType, IemId, newLevels);
                Logment.self.setConsumeLog(cLog);
                showSuccess();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the real-money purchase of a locked wing; remarks and GoalPage come from the
        /// wing's sdkId. In the callback, buyWingBack grants the wing before the charge is logged.
        /// </summary>
        private void buyWing()
        {
            int buySdkID = wingSdk[curWingI].sdkId;
            PageLog pLog = new PageLog();
            pLog.type = 1;
            pLog.OriPage = "翅膀升级界面";
            switch (buySdkID)
            {
                case 20:
                    pLog.remark = "恶魔之影";
                    pLog.GoalPage = "8元解锁";
                    break;
                case 21:
                    pLog.remark = "红莲业火";
                    pLog.GoalPage = "8元解锁";
                    break;
                case 22:
                    pLog.remark = "断罪血翼";
                    pLog.GoalPage = "12元解锁";
                    break;
                case 23:
                    pLog.remark = "神圣天使";
                    pLog.GoalPage = "12元解锁";
                    break;
                case 31:
                    pLog.remark = "铁羽";
                    pLog.GoalPage = "1元解锁";
                    break;
            }
            Logment.self.setPageGoto(pLog);
            Payment.self.SetBuy(buySdkID, delegate()
            {
                PageLog pLog1 = new PageLog();
                pLog1.type = 1;
                if (UiMgr.self.isFromChapterSelect)
                {
                    pLog1.OriPage = "选关界面";
                }
                else
                {
                    pLog1.OriPage = "翅膀选择界面";
                }
                switch (buySdkID)
                {
                    case 20:
                        pLog1.remark = "恶魔之影";
                        pLog1.GoalPage = "8元解锁";
                        break;
                    case 21:
                        pLog1.remark = "红莲业火";
                        pLog1.GoalPage = "8元解锁";
                        break;
                    case 22:
                        pLog1.remark = "断罪血翼";
                        pLog1.GoalPage = "12元解锁";
                        break;
                    case 23:
                        pLog1.remark = "神圣天使";
                        pLog1.GoalPage = "12元解锁";
                        break;
                    case 31:
                        pLog1.remark = "铁羽";
                        pLog1.GoalPage = "1元解锁";
                        break;
                }
                Logment.self.setPageGoto(pLog1);

                buyWingBack();

                ChargeLog chLog = new ChargeLog(buySdkID);
                Logment.self.setCharge(chLog);
            });
        }
        /// <summary>
        /// 描绘1翅膀处理啦
        /// </summary>
        private void buyWingBack()
        {
            // Wing index 0 is granted through achiveVip1 instead of having its level raised here.
            // Any other wing becomes the current role's wing and goes from level 0 to 1, which
            // marks it as owned.
            if (curWingI == 0)//vip1
            {
                UiMgr.self.achiveVip1();
            }
            else
            {
                Data.self.savePlayers[curPlayerI].normalWingI = curWingI;
                Data.self.saveNormalWings[curWingI].stageLevel++;
            }
            Data.self.SetSaveData();
            // curWingI is written back so the upgrade screen keeps showing the bought wing, and
            // the owned markers are refreshed after showSuccess.
            UiMgr.self.wingUpgrade.curWingI = curWingI;
            showSuccess();
            UiMgr.self.wingUpPanel.wingselect.showAlreadHaveIma();
        }

        private void showSuccess()
        {
            // Fighting power is recomputed before SuccessAction so that Level shows the new value.
            UiMgr.self.setFightingPower();
            if (UiMgr.self.wingUpPanel.gameObject.activeSelf)
            {
                // isClick defaults to false, so this keeps the wing selected even if it already was,
                // never clearing it.
                UiMgr.self.wingUpPanel.wingselect.ShowAll(curWingI);
            }
            //添加成功事件函数：

            if (SuccessAction != null)
            {
                SuccessAction(null, EventArgs.Empty);
            }

            //重新调用
            SetBtnShow();
            //播放声音
            Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
            // SetBtnShow above switches the button state and costs for the new level. An open
            // success panel is closed first, so showUp always starts from an inactive panel.
            if (UiMgr.self.upSuccessPanel.gameObject.activeSelf)
            {
                UiMgr.self.upSuccessPanel.gameObject.SetActive(false);
            }
            UiMgr.self.upSuccessPanel.showUp();
        }
    }
}
