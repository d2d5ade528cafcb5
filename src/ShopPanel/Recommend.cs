/*
 * Drives four recommended-goods slots in the shop: slot 0 a wing, slot 1 a hero, and slots 2 and 3
 * both the same pet purchase. Awake writes prices onto either the buy or the receive buttons,
 * depending on Data.isStrictUI. ShowRecommend and RecommendBuy switch each slot between that
 * button and its bought marker, based on save data. A click runs SetBuyRecommendGoodsItem, an
 * optional confirm tip, then buyItem, which either opens a dedicated bag panel or calls
 * Payment.SetBuy. The payment callback runs payBuyRecommend to grant the item, save and refresh
 * the slots.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ShopPanel
{
    public class Recommend : MonoBehaviour
	{
        /// <summary>
        /// Price entry for one purchasable, editable in the Inspector because the class is
        /// serializable; sdkId is what buyItem passes to Payment.SetBuy and switches its log labels
        /// on.
        /// </summary>
        [System.Serializable]
        public class ShopItemSdkId
        {
            public int sdkId;
            public int costCnt;
            public int ItemId;
            public string Name;
        }
        
        /// <summary>
        /// Indexed by slot 0 to 2; slot 3 has no entry of its own and reads entry 2 in Awake,
        /// SetBuyRecommendGoodsItem and buyItem.
        /// </summary>
        public ShopItemSdkId[] RecommendPrice;
        //0wing 1Hero 2PetBuyBtn 3PetScannerBtn
        public int[] RecommendId;
        /// <summary>
        /// Indexed by slot 0 to 3; after RecommendBuy exactly one of BuyBtn, ReceiveBtn and Buied
        /// is active for a slot.
        /// </summary>
        public Transform[] BuyBtn;
        public Transform[] ReceiveBtn;
        public Transform[] Buied;

        void Awake()
        {
            // The loop indexes BuyBtn, ReceiveBtn and RecommendPrice up to childCount - 1, so each
            // array needs at least as many entries as this object has children.
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform childTrans = transform.Find(i.ToString());
                // In strict UI the price goes on the buy button's Text2 and the receive texts are
                // hidden; otherwise the buy image is hidden and the price goes on the receive
                // button's Text2.
                if (Data.isStrictUI)
                {
                    ReceiveBtn[i].FindChild("Text1").gameObject.SetActive(false);
                    ReceiveBtn[i].FindChild("Text2").gameObject.SetActive(false);
                    BuyBtn[i].FindChild("buyImg").gameObject.SetActive(true);
                    BuyBtn[i].FindChild("Text1").gameObject.SetActive(true);
                    BuyBtn[i].FindChild("Text2").gameObject.SetActive(true);
                    BuyBtn[i].FindChild("Text2").GetComponent<Text>().text = RecommendPrice[i].costCnt.ToString();
                }
                else
                {
                    BuyBtn[i].FindChild("buyImg").gameObject.SetActive(false);
                    ReceiveBtn[i].FindChild("Text1").gameObject.SetActive(true);
                    ReceiveBtn[i].FindChild("Text2").gameObject.SetActive(true);
                    ReceiveBtn[i].FindChild("Text2").GetComponent<Text>().text = RecommendPrice[i].costCnt.ToString();
                }
            }

            // Slot 3 is set up separately with the same toggles but the price of entry 2, since it
            // sells the same pet as slot 2.
            if (Data.isStrictUI)
            {
                ReceiveBtn[3].FindChild("Text1").gameObject.SetActive(false);
                ReceiveBtn[3].FindChild("Text2").gameObject.SetActive(false);
                BuyBtn[3].FindChild("buyImg").gameObject.SetActive(true);
                BuyBtn[3].FindChild("Text1").gameObject.SetActive(true);
                BuyBtn[3].FindChild("Text2").gameObject.SetActive(true);
                BuyBtn[3].FindChild("Text2").GetComponent<Text>().text = RecommendPrice[2].costCnt.ToString();
            }
            else
            {
                BuyBtn[3].FindChild("buyImg").gameObject.SetActive(false);
                ReceiveBtn[3].FindChild("Text1").gameObject.SetActive(true);
                ReceiveBtn[3].FindChild("Text2").gameObject.SetActive(true);
                ReceiveBtn[3].FindChild("Text2").GetComponent<Text>().text = RecommendPrice[2].costCnt.ToString();
            }
        }

        /// <summary>
        /// Refreshes slot states each time the panel is shown, so they match the current save data.
        /// </summary>
        void OnEnable()
        {
            ShowRecommend();           
        }

        /// <summary>
        /// Polls every frame and only ever marks slots as bought, never back to buyable; unlike
        /// ShowRecommend it reads the wing and pet saves at the fixed index 4 rather than through
        /// RecommendId.
        /// </summary>
        void Update()
        {
            if (Data.self.savePlayers[RecommendId[1]].level >= 1)
            {
                RecommendBuy(1, true);
            }

            if (Data.self.saveNormalWings[4].stageLevel >= 1)
            {
                RecommendBuy(0, true);
            }

            if (Data.self.savePetLevels[4] >= 1)
            {
                RecommendBuy(2, true);
                RecommendBuy(3, true);
            }
        }

        public void SetBuyRecommendGoodsItem(int i)
        {
            // Slot 3 shares the pet purchase of entry 2.
            ShopItemSdkId price = RecommendPrice[i == 3 ? 2 : i];
            int costCnt = price.costCnt;
            int sdkId = price.sdkId;
            int itemId = price.ItemId;
            string name = price.Name;
            // With isShowSecondMoney a confirm tip showing cost and name appears and buyItem runs
            // only from its confirm delegate; the click sound below plays at once either way.
            if (UiMgr.self.isShowSecondMoney)
            {
                UiMgr.self.tipMessage.showTips("确认花费" + costCnt + "元购买" + name + "?", delegate()
                {
                    buyItem(i);
                }, null);
            }
            else
            {
                buyItem(i);
            }

            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
        }

        private void buyItem(int i)
        {
            // Slot 3 maps to entry 2 here too, so it charges the pet's sdkId, while
            // payBuyRecommend still receives the original index 3.
            int sdkId = RecommendPrice[i == 3 ? 2 : i].sdkId;

            // Logs the page jump before payment; OriPage depends only on isFromShop, and GoalPage
            // is set only for sdkIds 23, 18 and 28, staying unset for any other id.
            PageLog pa = new PageLog();
            pa.type = 1;
            if (UiMgr.self.isFromShop)
            {
                pa.OriPage = "商城界面";
            }
            else
            {
                pa.OriPage = "拿瓦礼包界面";
            }
            switch (sdkId)
            {
                case 23:
                    pa.GoalPage = "神圣天使购买";
                    pa.remark = string.Empty;
                    break;
                case 18:
                    pa.GoalPage = "焰之拿瓦购买";
                    pa.remark = string.Empty;
                    break;
                case 28:
                    pa.GoalPage = "漩海蛸购买";
                    pa.remark = string.Empty;
                    break;
            }
            Logment.self.setPageGoto(pa);

            // When GetBwc returns true, slots 0 to 2 skip payment and open a bag panel instead,
            // each after priming what it needs: player 1 with wing 4, player bag sdkId 18, or pet
            // 4. Nothing is granted on these paths; slot 3 always goes to Payment.SetBuy.
            if (i == 0 && PaymentSDK.getInstance.GetBwc())
            {
                Data.self.curPlayerI = 1;
                Data.self.savePlayers[Data.self.curPlayerI].normalWingI = 4;
                UiMgr.self.wingBuyBag.gameObject.SetActive(true);
                return;
            }
            else if (i == 1 && PaymentSDK.getInstance.GetBwc())
            {
                Data.self.curPlayerI = 1;
                UiMgr.self.playerBuyBag.sdkId = 18;
                UiMgr.self.playerBuyBag.gameObject.SetActive(true);
                return;
            }
            else if (i == 2 && PaymentSDK.getInstance.GetBwc())
            {
                UiMgr.self.petSelect = 4;
                UiMgr.self.petsBuyBag.gameObject.SetActive(true);
                return;
            }
            else
            {
                // Everything in this delegate runs only when Payment invokes it; it logs a second
                // page entry, grants through payBuyRecommend, and only then records the charge.
                Payment.self.SetBuy(sdkId, delegate()
                {
                    PageLog pa2 = new PageLog();
                    pa2.type = 1;
                    // OriPage takes the first true flag in the order role select, wing select,
                    // chapter select, shop; with none true it is left unset.
                    if (UiMgr.self.isFromSelectRole)
                    {
                        pa2.OriPage = "选人界面";
                    }
                    else if (UiMgr.self.isFromWingSelect)
                    {
                        pa2.OriPage = "翅膀选择界面";
                    }
                    else if (UiMgr.self.isFromChapterSelect)
                    {
                        pa2.OriPage = "选关界面";
                    }
                    else if (UiMgr.self.isFromShop)
                    {
                        pa2.OriPage = "商店界面";
                    }
                    switch (sdkId)
                    {
                        case 23:
                            pa2.GoalPage = "神圣天使购买";
                            pa2.remark = "神圣天使";
                            break;
                        case 18:
                            pa2.GoalPage = "焰之拿瓦购买";
                            pa2.remark = "焰之拿瓦";
                            break;
                        case 28:
                            pa2.GoalPage = "漩海蛸购买";
                            pa2.remark = "漩海蛸";
                            break;
                    }
                    Logment.self.setPageGoto(pa2);
                
                    payBuyRecommend(i);

                    ChargeLog charge = new ChargeLog(sdkId);
                    Logment.self.setCharge(charge);
                });
            }
        }

        //支付成功回调函数
        private void payBuyRecommend(int rmdI)
        {
			// Each case grants only when the item is not yet owned (level below 1), so a repeated
			// callback neither resets progress nor adds the achievement twice.
			switch (rmdI)
            {
				case 0:
                    if (Data.self.saveNormalWings[RecommendId[0]].stageLevel < 1)
                    {
                        Data.self.saveNormalWings[RecommendId[0]].stageLevel = 1;
                        // Refreshes the wing selector only while the wing-up panel is open.
                        if (UiMgr.self.wingUpPanel.gameObject.activeSelf)
                        {
                            UiMgr.self.wingUpPanel.wingselect.ShowAll(RecommendId[0], false);
                            UiMgr.self.wingUpPanel.wingselect.showAlreadHaveIma();
                        }

                        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Wing, 1, RecommendId[0]);
                        UiMgr.self.achievePanel.SetHideAchieve();
                    }
                    break;

				case 1:  
                    if (Data.self.savePlayers[RecommendId[1]].level < 1)
                    {
                        Data.self.savePlayers[RecommendId[1]].level = 1;
                        // Skips the role preview during the tutorial; the literal 1 is passed both
                        // as the role to show and as the achievement id.
                        if (UiMgr.self.selectRolePanel.gameObject.activeSelf && !UiMgr.self.teachPanel.isTeaching)
                        {
                            UiMgr.self.selectRolePanel.roles.ShowRole(1);
                        }

                        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Player, 1, 1);
                        UiMgr.self.achievePanel.SetHideAchieve();
                    }
                    break;

				case 3:
				case 2: 
                    if (Data.self.savePetLevels[RecommendId[2]] < 1)
                    {
                        Data.self.savePetLevels[RecommendId[2]] = 1;
                        // While in game with no pet equipped (savePetI below 0), the new pet is
                        // spawned and equipped at once.
                        if(UiMgr.self.gamePanel.gameObject.activeSelf && Data.self.savePetI < 0)
                        {
                            Instantiate (Data.self.pets [RecommendId[2]].gameObject);
                            Data.self.savePetI = RecommendId[2];
                        }

                        // With the pet panel open the avatar is shown and GotoFight is called;
                        // otherwise the pet is equipped by writing savePetI directly.
                        if (UiMgr.self.PetPanelTF.gameObject.activeSelf)
                        {
                            UiMgr.self.PetPanelTF.midPetCtl.showAvatar(RecommendId[2]);
                            PetPanel.Fight.self.GotoFight();
                        }
                        else
                        {
                            Data.self.savePetI = RecommendId[2];
                        }

                        if (UiMgr.self.selectRolePanel.gameObject.activeSelf)
                        {
                            UiMgr.self.selectRolePanel.showPet();
                        }

                        if (UiMgr.self.wingUpPanel.gameObject.activeSelf)
                        {
                            WingUpPanel.Pet.self.showPet();
                        }

                        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, RecommendId[2]);
                        UiMgr.self.achievePanel.SetHideAchieve();
                    }
                    break;                    
			}

			// Runs after every case, including when nothing was granted, so state is saved and
			// slots redrawn on each callback.
			Data.self.SetSaveData();
            ShowRecommend();
		}

        /// <summary>
        /// Sets every slot from save data through RecommendBuy in both directions, unlike Update.
        /// </summary>
        public void ShowRecommend()
        {
			if (Data.self.saveNormalWings[RecommendId[0]].stageLevel > 0)
			{
                RecommendBuy(0, true);
			}
			else
			{
                RecommendBuy(0, false);
			}
			
			if (Data.self.savePlayers[RecommendId[1]].level >= 1)
			{
                RecommendBuy(1, true);
			}
			else
			{
                RecommendBuy(1, false);
			}
			
			// Slots 2 and 3 share the pet's ownership test, so they always flip together.
			if (Data.self.savePetLevels[RecommendId[2]] >= 1)
			{
                RecommendBuy(2, true);
                RecommendBuy(3, true);
			}
			else
			{
                RecommendBuy(2, false);
                RecommendBuy(3, false);
			}
        }

        /// <summary>
        /// IsShow true means owned: both buttons hide and Buied shows. False shows the buy button
        /// in strict UI or the receive button otherwise, and hides Buied; for example
        /// RecommendBuy(2, false) with isStrictUI false leaves only ReceiveBtn[2] active.
        /// </summary>
        public void RecommendBuy(int index,bool IsShow)
        {
            if (!IsShow)
            {
                if (Data.isStrictUI)
                {
                    BuyBtn[index].gameObject.SetActive(true);
                    ReceiveBtn[index].gameObject.SetActive(false);
                }
                else
                {
                    BuyBtn[index].gameObject.SetActive(false);
                    ReceiveBtn[index].gameObject.SetActive(true);
                }

                
                Buied[index].gameObject.SetActive(false);
            }
            else
            {
                BuyBtn[index].gameObject.SetActive(false);
                ReceiveBtn[index].gameObject.SetActive(false);
                Buied[index].gameObject.SetActive(true);
            }
        }
    }
}
