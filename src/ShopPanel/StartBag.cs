/*
 * Starter bundle button that sells 10 diamonds through Payment using StartBagId. It shows only
 * outside the UUC channel and until saveIsVip0 is set. The purchase callback sets that flag, adds
 * the diamonds, saves and hides the button. self is assigned in Awake so other panels, such as the
 * shop, can show or hide it.
 */
using UnityEngine;


namespace ShopPanel
{
    public class StartBag : MonoBehaviour {
        /// <summary>
        /// Set in Awake, so it stays null until this object first wakes; another instance would
        /// overwrite it.
        /// </summary>
        public static StartBag self;
        [SerializeField]
        private int StartBagId;

        void Awake()
        {
            self = this;
        }

        void OnEnable()
        {
            showStartBagBtn();
        }

        public void showStartBagBtn()
        {
            // Called from OnEnable, so enabling the object on UUC or after purchase turns it
            // straight back off.
            if (Data.self.channelType != ChannelType.UUC)
            {
                this.gameObject.SetActive(!Data.self.saveIsVip0);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        public void ShowStartBagPanel()
        {
            // With isShowSecondMoney the purchase waits for the confirm delegate; otherwise it
            // starts immediately.
            if (UiMgr.self.isShowSecondMoney)
            {
                UiMgr.self.tipMessage.showDownLoadTips("是否花费0.1元购买10颗钻石？", delegate()
                    { 
                        BuyStartBag();
                    },null, null);
            }
            else
            {
                BuyStartBag();
            }

        }

        public void BuyStartBag()
        {
            PageLog pa = new PageLog();
            pa.type = 1;
            pa.OriPage = "拿瓦礼包界面";
            pa.GoalPage = "10钻新手礼包";
            pa.remark = string.Empty;
            Logment.self.setPageGoto(pa);

            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
            Payment.self.SetBuy(StartBagId, delegate{
                PageLog pa2 = new PageLog();
                pa2.type = 1;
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
                pa2.GoalPage = "10钻新手礼包";
                pa2.remark = "10钻新手礼包";
                Logment.self.setPageGoto(pa2);

                StartBagCallBack(); 
                ChargeLog charge = new ChargeLog(StartBagId);
                Logment.self.setCharge(charge);
            });
        }

        public void StartBagCallBack()
        {
            // Flags and diamonds are set before SetSaveData so the purchase is persisted; for
            // example 5 diamonds become 15.
            Data.self.isGreenBagBuyed = true;
            Data.self.saveIsVip0 = true;
            Data.self.saveDiamond += 10;
            Data.self.SetSaveData();

            this.gameObject.SetActive(false);

            UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, 10, 0);
            UiMgr.self.achievePanel.SetHideAchieve();
        }
    }
}
