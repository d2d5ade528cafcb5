/*
 * Drives the weapon upgrade buttons for the current role. Levels run in groups of five: the first
 * four steps of a group are bought with coins (intensify), and the fifth is an advance bought with
 * diamonds, either one step or in one go to the next group. showBtn reads the saved level and
 * weapon index, chooses which buttons and full-level markers are visible, and fills the cost
 * labels from UiMgr's cost table; Update calls it again whenever the role or level changes. Each
 * purchase handler first tries to spend the currency. If that fails, it offers a confirmation
 * panel, a treasure bag for special users, or a direct payment whose success callback credits the
 * currency and retries the spend. A successful spend updates the save, writes page and consume
 * logs, and plays the success popup.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

namespace WeaponUpPanel
{
    public class IntensifyAndAdvance : MonoBehaviour
    {
        /// <summary>
        /// (level - 1) % 5: the position within the current group of five levels, from 0 to 4.
        /// </summary>
        int selectWeaponLevel;
        /// <summary>
        /// The level and role last rendered by showBtn; Update compares them with the save to
        /// detect changes.
        /// </summary>
        int tempLvl;
        int selectRoleNum;
        public Transform intensifyBtn;
        public Transform advanceBtn;
        public Transform oneKeyAdvanceBtn;
        public Text oneKeyAdvanceCost;
        public Text AdvanceCost;
        public Text intensifyCost;
        public Transform adUpLevelTF;
        public Transform oneUpLevelTF;
        public Transform adFullLevelTF;
        public Transform oneFullLevelTF;
        public Transform lightScale;
        /// <summary>
        /// The coin price computed by showBtn for the current level and charged later by
        /// ConsumeCoinCost, so each charge uses the cost last rendered.
        /// </summary>
        int upGradeCoinCost;

        void Update()
        {
            // Picks up role switches and level changes made by any purchase path, including
            // payment callbacks, with no explicit notification.
            if (selectRoleNum != Data.self.curPlayerI || tempLvl != Data.self.savePlayers[selectRoleNum].weaponsLevel)
            {
                showBtn();
            }
        }

        void OnEnable()
        {
            showBtn();
        }

        void OnDisable()
        {
            // Moves the one-key button back to its normal position and shows the light, undoing
            // the full-level layout for the next enable.
            oneKeyAdvanceBtn.GetComponent<RectTransform>().DOAnchorPos3D(new Vector3(49, 49, 0), 0.01f).SetEase(Ease.Linear)
                .SetUpdate(true);
            lightScale.gameObject.SetActive(true);
        }

        void showBtn()
        {
            selectRoleNum = Data.self.curPlayerI;
            tempLvl = Data.self.savePlayers[selectRoleNum].weaponsLevel;
            // Level 25 is the cap: all three buttons are disabled, advance and intensify are
            // hidden, and the one-key button stays visible but disabled and slides to the left
            // spot.
            if (tempLvl >= 25)
            {
                advanceBtn.GetComponent<Button>().enabled = false;
                oneKeyAdvanceBtn.GetComponent<Button>().enabled = false;
                intensifyBtn.GetComponent<Button>().enabled = false;
                adFullLevelTF.gameObject.SetActive(true);
                oneFullLevelTF.gameObject.SetActive(true);
                adUpLevelTF.gameObject.SetActive(false);
                oneUpLevelTF.gameObject.SetActive(false);
                advanceBtn.gameObject.SetActive(false);
                intensifyBtn.gameObject.SetActive(false);
                oneKeyAdvanceBtn.GetComponent<RectTransform>().DOAnchorPos3D(new Vector3(-140, 49, 0), 0.01f).SetEase(Ease.Linear)
                    .SetUpdate(true);
                lightScale.gameObject.SetActive(false);
            }
            else
            {
                advanceBtn.GetComponent<Button>().enabled = true;
                oneKeyAdvanceBtn.GetComponent<Button>().enabled = true;
                intensifyBtn.GetComponent<Button>().enabled = true;
                adFullLevelTF.gameObject.SetActive(false);
                oneFullLevelTF.gameObject.SetActive(false);
                adUpLevelTF.gameObject.SetActive(true);
                oneUpLevelTF.gameObject.SetActive(true);
                oneKeyAdvanceBtn.GetComponent<RectTransform>().DOAnchorPos3D(new Vector3(49, 49, 0), 0.01f).SetEase(Ease.Linear)
                    .SetUpdate(true);
                lightScale.gameObject.SetActive(true);
            }
            // Example: level 7 gives 1, a coin step costing CoinBase + 1 * CoinAddWithLevel; level
            // 10 gives 4, an advance step.
            selectWeaponLevel = (tempLvl - 1) % 5;
            int weaponNum = Data.self.savePlayers[selectRoleNum].weaponI;
            oneKeyAdvanceCost.text = UiMgr.self.weaponUpCost[selectRoleNum].Cost[weaponNum].oneKeyAdvanceNeedJewel.ToString();
            if (selectWeaponLevel == 4)
            {
                // At level 25 the index is also 4, but the advance button stays hidden.
                if (tempLvl < 25)
                {
                    advanceBtn.gameObject.SetActive(true);
                }
                intensifyBtn.gameObject.SetActive(false);
                AdvanceCost.text = UiMgr.self.weaponUpCost[selectRoleNum].Cost[weaponNum].advanceNeedJewel.ToString();
            }
            else
            {
                advanceBtn.gameObject.SetActive(false);
                intensifyBtn.gameObject.SetActive(true);
                upGradeCoinCost = UiMgr.self.weaponUpCost[selectRoleNum].Cost[weaponNum].CoinBase + selectWeaponLevel * UiMgr.self.weaponUpCost[selectRoleNum].Cost[weaponNum].CoinAddWithLevel;
                intensifyCost.text = upGradeCoinCost.ToString();
            }
        }

        bool ConsumeDiamondCost(int upCostDiamond, bool isOneKey)
        {
            // The page log is written before the spend is tried, so it is recorded even when the
            // player has too few diamonds.
            PageLog log = new PageLog();
            log.OriPage = "武器升级界面";
            log.GoalPage = "一键进阶";
            switch (Data.self.curPlayerI)
            {
                case 0:
                    log.remark = "茨纳米武器";
                    break;
                case 1:
                    log.remark = "拿瓦武器";
                    break;
                case 2:
                    log.remark = "雅塔莱斯武器";
                    break;
            }
            Logment.self.setPageGoto(log);

            int selectWeaponNum = Data.self.savePlayers[selectRoleNum].weaponI;

            // The save changes only if the diamonds were deducted; otherwise false lets the caller
            // offer a purchase.
            if (Data.self.SetUseDiamond(upCostDiamond))
            {
                if (isOneKey)
                {
                    // One-key from level 21 on jumps straight to 25. Otherwise it moves to the
                    // first level of the next group and to the next weapon, e.g. weaponI 1 gives
                    // level 11 and weaponI 2.
                    if (Data.self.savePlayers[selectRoleNum].weaponsLevel >= 21)
                    {
                        Data.self.savePlayers[selectRoleNum].weaponsLevel = 25;
                    }
                    else
                    {
                        Data.self.savePlayers[selectRoleNum].weaponsLevel = (selectWeaponNum + 1) * 5 + 1;
                        Data.self.savePlayers[selectRoleNum].weaponI++;
                    }
                }
                else
                {
                    // A single advance goes from a group's last level to the next group's first
                    // level, with the next weapon.
                    Data.self.savePlayers[selectRoleNum].weaponsLevel++;
                    Data.self.savePlayers[selectRoleNum].weaponI++;
                }

                Data.self.SetSaveData();

            // Logged after the save, so weaponLevel records the new level.
            int consumeType = 1;
            int cnsumePrice = upCostDiamond;
            int trigger = 3;
            int bIType = 1;
            int weaponLevel = Data.self.savePlayers[selectRoleNum].weaponsLevel;
            ConsumeLog cLog = new ConsumeLog(consumeType, cnsumePrice, trigger, bIType, weaponLevel);
            Logment.self.setConsumeLog(cLog);

                showSuccess(true);
                return true;
            }
            return false;
        }

        bool ConsumeCoinCost()
        {
            // Charges upGradeCoinCost as set by the last showBtn; the logs and the level change
            // happen only after the coins are deducted.
            if (Data.self.SetUseCoin(upGradeCoinCost))
            {
                PageLog log = new PageLog();
                log.OriPage = "武器升级界面";
                log.GoalPage = "强化";
                switch (Data.self.curPlayerI)
                {
                    case 0:
                        log.remark = "茨纳米武器";
                        break;
                    case 1:
                        log.remark = "拿瓦武器";
                        break;
                    case 2:
                        log.remark = "雅塔莱斯武器";
                        break;
                }
                Logment.self.setPageGoto(log);

                // Coin steps raise the level within the group without changing the weapon.
                Data.self.savePlayers[selectRoleNum].weaponsLevel++;
                Data.self.SetSaveData();

            int consumeType = 2;
            int cnsumePrice = upGradeCoinCost;
            int trigger = 3;
            int bIType = 2;
            int weaponLevel = Data.self.savePlayers[selectRoleNum].weaponsLevel;
            ConsumeLog cLog = new ConsumeLog(consumeType, cnsumePrice, trigger, bIType, weaponLevel);
            Logment.self.setConsumeLog(cLog);

                showSuccess(false);
                return true;
            }
            return false;
        }

        public void Advance()
        {
            int selectWeaponNum = Data.self.savePlayers[selectRoleNum].weaponI;
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);//进阶按钮声音
            // With too few diamonds, the diamond pack is looked up by the amount needed. With
            // isShowSecond the player confirms its price first; otherwise payment starts at once.
            if (!ConsumeDiamondCost(UiMgr.self.weaponUpCost[selectRoleNum].Cost[selectWeaponNum].advanceNeedJewel, false))
            {
                if (UiMgr.self.isShowSecond)
                {
                    UiMgr.self.secondSurePanel.gameObject.SetActive(true);
                    SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(UiMgr.self.weaponUpCost[selectRoleNum].Cost[selectWeaponNum].advanceNeedJewel)), () => { AdvanceDiamonBuy(); });
                }
                else
                {
                    AdvanceDiamonBuy();
                }
            }
        }

        public void AdvanceDiamonBuy()
        {
            int selectWeaponNum = Data.self.savePlayers[selectRoleNum].weaponI;
            // The weapon index is read before paying, and the callback captures it, so the retry
            // charges the cost of that same weapon.
            int sdkId = UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(UiMgr.self.weaponUpCost[selectRoleNum].Cost[selectWeaponNum].advanceNeedJewel);
            Payment.self.SetBuy(sdkId, () =>
            {
                // Runs only when the payment succeeds: it credits the purchased diamonds, logs the
                // charge, then retries the advance.
                UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);

                ChargeLog chargeLog = new ChargeLog(sdkId);
                Logment.self.setCharge(chargeLog);

                ConsumeDiamondCost(UiMgr.self.weaponUpCost[selectRoleNum].Cost[selectWeaponNum].advanceNeedJewel, false);
            });
        }

        public void oneKeyAdvance()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
            int selectWeaponNum = Data.self.savePlayers[selectRoleNum].weaponI;
            // The pack id for the one-key cost is needed up front, because special users are
            // routed by it.
            int sdkId = UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(UiMgr.self.weaponUpCost[selectRoleNum].Cost[selectWeaponNum].oneKeyAdvanceNeedJewel);
            if (!ConsumeDiamondCost(UiMgr.self.weaponUpCost[selectRoleNum].Cost[selectWeaponNum].oneKeyAdvanceNeedJewel, true))
            {
                if (UiMgr.self.isShowSecond)
                {
                    // Special users get a treasure bag chosen by pack id 13, 14 or 15; any other
                    // id shows nothing.
                    if (UiMgr.self.isSpecialUser)
                    {
                        switch(sdkId)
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
                        SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(UiMgr.self.weaponUpCost[selectRoleNum].Cost[selectWeaponNum].oneKeyAdvanceNeedJewel)), () => { OneKeyDiamondBuy(); });
                    }
                }
                else if (UiMgr.self.isSpecialUser)
                {
                    switch (sdkId)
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
                    OneKeyDiamondBuy();
                }

            }
        }

        public void OneKeyDiamondBuy()
        {
            // This is logged before payment starts; the callback logs again with the page the
            // player came from.
            PageLog log = new PageLog();
            log.type = 1;
            log.OriPage = "武器升级界面";
            log.GoalPage = "一键进阶";
            log.remark = "";
            Logment.self.setPageGoto(log);

            int selectWeaponNum = Data.self.savePlayers[selectRoleNum].weaponI;
            int sdkId = UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(UiMgr.self.weaponUpCost[selectRoleNum].Cost[selectWeaponNum].oneKeyAdvanceNeedJewel);
            Payment.self.SetBuy(sdkId, () =>
            {
                PageLog log1 = new PageLog();
                log1.type = 1;
                // The source page is checked in order: death revival, chapter select, role select,
                // and otherwise this upgrade page.
                if (UiMgr.self.isFromDead)
                {
                    log1.OriPage = "死亡复活界面";
                }
                else if (UiMgr.self.isFromChapterSelect)
                {
                    log1.OriPage = "选关界面";
                }
                else if (UiMgr.self.isFromSelectRole)
                {
                    log1.OriPage = "选人界面";
                }
                else
                {
                    log1.OriPage = "武器升级界面";
                }
                log1.GoalPage = "一键进阶";
                log1.remark = Data.self.savePlayers[selectRoleNum].weaponI.ToString();
                Logment.self.setPageGoto(log1);

                UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);//礼包购买返回
                ChargeLog chargeLog = new ChargeLog(sdkId);
                Logment.self.setCharge(chargeLog);

                // Retries with one-key set, so once the diamonds are credited the weapon jumps to
                // the next group or to 25.
                ConsumeDiamondCost(UiMgr.self.weaponUpCost[selectRoleNum].Cost[selectWeaponNum].oneKeyAdvanceNeedJewel, true);
            });
        }

        public void Intensify()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);//强化按钮声音
            // Reports the weapon-upgrade tutorial step on every press, whether or not the coins
            // suffice.
            UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.WeaponUp);
            if (!ConsumeCoinCost())
            {
                // A coin shortfall always uses pack 12, whatever amount is missing.
                int sdkId = 12;
                if (UiMgr.self.isShowSecond)
                {
                    // Special users see treasure bag 1 instead of the coin pack, with or without
                    // confirmation.
                    if (UiMgr.self.isSpecialUser)
                    {
                        UiMgr.self.treasureBuyBag.showTreasureBag(1);
                    }
                    else
                    {
                        UiMgr.self.secondSurePanel.gameObject.SetActive(true);
                        SecondSure.self.setProperty(secondSureType.Gold, UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(sdkId), () => { CoinBuy(sdkId); });
                    }
                }
                else if (UiMgr.self.isSpecialUser)
                {
                    UiMgr.self.treasureBuyBag.showTreasureBag(1);
                }
                else
                {
                    CoinBuy(sdkId);
                }

            }
        }

        public void CoinBuy(int sdkId)
        {
            PageLog log = new PageLog();
            log.type = 1;
            log.OriPage = "武器升级界面";
            log.GoalPage = "强化";
            log.remark = "";
            Logment.self.setPageGoto(log);

            Payment.self.SetBuy(sdkId, () =>
            {
                PageLog log1 = new PageLog();
                log1.type = 1;
                if (UiMgr.self.isFromDead)
                {
                    log1.OriPage = "死亡复活界面";
                }
                else if (UiMgr.self.isFromChapterSelect)
                {
                    log1.OriPage = "选关界面";
                }
                else if (UiMgr.self.isFromSelectRole)
                {
                    log1.OriPage = "选人界面";
                }
                else
                {
                    log1.OriPage = "武器升级界面";
                }
                log1.GoalPage = "强化";
                log1.remark = Data.self.savePlayers[selectRoleNum].weaponI.ToString();
                Logment.self.setPageGoto(log1);

                UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);//礼包购买返回

                ChargeLog chargeLog = new ChargeLog(sdkId);
                Logment.self.setCharge(chargeLog);

                // Retries the coin step after the purchased coins are credited, using the cost
                // last set by showBtn.
                ConsumeCoinCost();
            });
        }

        void showSuccess(bool isAdv)
        {
            int selectWeaponNum = Data.self.savePlayers[selectRoleNum].weaponI;
            // Called before showUp, whose OnEnable reads the role's fighting power.
            UiMgr.self.setFightingPower();
            if (UiMgr.self.selectRolePanel.gameObject.activeSelf)
            {
                UiMgr.self.selectRolePanel.roles.UIPlayer[Data.self.curPlayerI].GetChild(1).GetComponent<RoleWeaAndWing>().ShowBlack(false, true, false);
            }
            Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
            // Deactivating first makes the following showUp run OnEnable again, which restarts the
            // popup even while a previous one is still playing.
            if (UiMgr.self.upSuccessPanel.gameObject.activeSelf)
            {
                UiMgr.self.upSuccessPanel.gameObject.SetActive(false);
            }
            UiMgr.self.upSuccessPanel.showUp(isAdv);

        }

    }
}
