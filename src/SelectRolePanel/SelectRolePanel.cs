using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using MzCoroutine;
using SasLib;
namespace SelectRolePanel
{
    public class LRBtn : MonoBehaviour
    {
        /// <summary>
        /// LBtn passes false and RBtn true, then the new role's animation and audio are refreshed.
        /// </summary>
        public void LBtn()
        {
           
            UiMgr.self.selectRolePanel.roles.Move(false);
            UiMgr.self.selectRolePanel.roles.SetRoleAnimAndAudio();
        }
        public void RBtn()
        {
          
            UiMgr.self.selectRolePanel.roles.Move(true);
            UiMgr.self.selectRolePanel.roles.SetRoleAnimAndAudio();
        }
    }

    public class Level : MonoBehaviour
    {
        public Image[] RoleLevel;
        int CurRoleLevel = -1;
        /// <summary>
        /// Polled every frame but redrawn only on change. The -1 start forces a first draw.
        /// </summary>
        void Update()
        {
            ShowLevel();
        }
        void ShowLevel()
        {
            if(CurRoleLevel != Data.self.savePlayers[Data.self.curPlayerI].level)
            {
                CurRoleLevel = Data.self.savePlayers[Data.self.curPlayerI].level;
                UiMgr.self.SetImageNumber(CurRoleLevel, RoleLevel, UiMgr.NumSpriteEnum.Red);
            }
        }
    }


    public class AdvanceBtn : MonoBehaviour
    {
        public Text Unlock;
        public Text Advance;
        public Text FullLevel;
        public Text Forward;
        public Transform OneKeyAdvanceBtn;
        public Transform advanceBtn;

        public Text priceMod;//升级额度
        public Text priceModText;
        int RoleMaxlevel;
        int CurRoleI = -1;
        int CurRoleLevel = -1;

        
        public Text oneKeyAdvanceRMBText;
        public Text oneKeyAdvanceRMBTextDown;
        public Text oneKeyAdvanceRMBTextUp;
        public Text oneKeyAdvanceRMBText1Up;
        public Text priceModUp;
        public Text priceModTextUp;
        public GameObject imgStrict;
        public GameObject imgUnstrict;
        void Start()
        {
            if (Data.isStrictUI)
            {
                oneKeyAdvanceRMBText.gameObject.SetActive(false);
                oneKeyAdvanceRMBTextDown.gameObject.SetActive(false);
                oneKeyAdvanceRMBTextUp.gameObject.SetActive(true);
                oneKeyAdvanceRMBText1Up.gameObject.SetActive(true);
                priceModUp.gameObject.SetActive(true);
                priceModTextUp.gameObject.SetActive(true);
                imgStrict.SetActive(false);
                imgUnstrict.SetActive(true);
            }
            else
            {
                oneKeyAdvanceRMBText.gameObject.SetActive(false);
                oneKeyAdvanceRMBTextDown.gameObject.SetActive(false);
                oneKeyAdvanceRMBTextUp.gameObject.SetActive(true);
                oneKeyAdvanceRMBText1Up.gameObject.SetActive(true);
                priceModUp.gameObject.SetActive(true);
                priceModTextUp.gameObject.SetActive(true);
                imgStrict.SetActive(false);
                imgUnstrict.SetActive(true);
            } 

            // On this channel the three price texts get a fixed value at start. BtnShow may
            // overwrite priceMod and priceModUp later.
            if (Data.self.channelType == ChannelType.XiaoMi)
            {
                oneKeyAdvanceRMBText.text = "14";
                priceMod.text = "14";
                priceModUp.text = "14";
            }
        }

        void Update()
        {
            BtnShow();
        }

        void BtnShow()
        {
            // Refreshes only when the role index or its level changes. showAdvanceSuccess calls
            // this directly after the level is raised.
            if(CurRoleI != Data.self.curPlayerI || CurRoleLevel != Data.self.savePlayers[Data.self.curPlayerI].level)
            {
                CurRoleI = Data.self.curPlayerI;
                CurRoleLevel = Data.self.savePlayers[Data.self.curPlayerI].level;
                RoleMaxlevel = UiMgr.self.PlayerProperty[CurRoleI].RoleMaxlevel;
                // The one-key button appears only for an owned role below max level.
                if (CurRoleLevel <= 0 || CurRoleLevel >= RoleMaxlevel)
                {
                    OneKeyAdvanceBtn.gameObject.SetActive(false);

                }
                else
                {
                    OneKeyAdvanceBtn.gameObject.SetActive(true);
                }

                // Level 0 means locked. The price depends on channel and role. On channels other
                // than UUC, roles other than 1 and 2 leave the price texts unchanged.
                if (CurRoleLevel <= 0)
                {
                    if (Data.self.channelType ==ChannelType.UUC)
                    {
                        if (Data.self.curPlayerI == 1)
                        {
                            priceMod.text = "20";
                            priceModUp.text = "20";
                        }
                        else if (Data.self.curPlayerI == 2)
                        {
                            priceMod.text = "20";
                            priceModUp.text = "20";
                        }else{
                            priceMod.text = "";
                            priceModUp.text = "";
                        }
                    }
                    else
                    {
                        if (Data.self.curPlayerI == 1)
                        {
                            priceMod.text = "28";
                            priceModUp.text = "28";
                            priceModTextUp.text = "价格：  元";
                        }
                        else if (Data.self.curPlayerI == 2)
                        {
                            priceMod.text = "29";
                            priceModUp.text = "29";
                            priceModTextUp.text = "价格：  元";
                        }
                    }
                    
                    Unlock.gameObject.SetActive(true);
                    Advance.gameObject.SetActive(false);
                    FullLevel.gameObject.SetActive(false);
                }
                else if (CurRoleLevel > 0 && CurRoleLevel < RoleMaxlevel)
                {
                    Unlock.gameObject.SetActive(false);
                    Advance.gameObject.SetActive(true);
                    FullLevel.gameObject.SetActive(false);

                    priceMod.text = "";
                    priceModUp.text = "";
                    priceModTextUp.text = "";
                }
                else
                {
                    Unlock.gameObject.SetActive(false);
                    Advance.gameObject.SetActive(false);
                    FullLevel.gameObject.SetActive(true);
                    priceMod.text = "";
                    priceModUp.text = "";
                    priceModTextUp.text = "";
                }
            }
        }

        public void RoleAdvanceBtn()
        {
            UiMgr.self.isFromSelectRole = true;

            int curRoleI = Data.self.curPlayerI;
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);


            // A locked role 1 opens the shop and any other locked role opens player2ShopPanel.
            // Each jump is logged as a page visit of type 1.
            if (Data.self.savePlayers[curRoleI].level == 0)
            {
                if (curRoleI == 1)
                {
                    UiMgr.self.isFromStrong = false;
                    PageLog pageGoto = new PageLog();
                    pageGoto.type = 1;
                    pageGoto.OriPage = "选人界面";
                    pageGoto.GoalPage = "拿瓦礼包界面";
                    pageGoto.remark = "";
                    Logment.self.setPageGoto(pageGoto);
                    UiMgr.self.shopPanel.SetShowShop();
                }
                else
                {
                    UiMgr.self.player2ShopPanel.gameObject.SetActive(true);


                    PageLog pageGoto = new PageLog();
                    pageGoto.type = 1;
                    pageGoto.OriPage = "选人界面";
                    pageGoto.GoalPage = "雅塔莱斯礼包界面";
                    pageGoto.remark = "";
                    Logment.self.setPageGoto(pageGoto);
                }
            }
            else
            {
                UiMgr.self.isFromSelectRole = true;
                UiMgr.self.roleUpgrade.OpenPanel();


                PageLog pageGoto = new PageLog();
                pageGoto.type = 1;
                pageGoto.OriPage = "选人界面";
                pageGoto.GoalPage = "人物升级界面";
                // Roles outside 0..2 leave remark unset.
                switch (Data.self.curPlayerI)
                {
                    case 0:
                        pageGoto.remark = "茨纳米";
                        break;
                    case 1:
                        pageGoto.remark = "拿瓦";
                        break;
                    case 2:
                        pageGoto.remark = "雅塔莱斯";
                        break;
                }
                Logment.self.setPageGoto(pageGoto);
            }
        }

        void GetValue()
        {
            CurRoleI = Data.self.curPlayerI;
            CurRoleLevel = Data.self.savePlayers[CurRoleI].level;
            RoleMaxlevel = UiMgr.self.PlayerProperty[CurRoleI].RoleMaxlevel;
        }

        public void OneKeyAdvance()//升到最高级
        {
            // Loads the role index and max level that OneKeyAdvanceCallBack reads. BtnShow may
            // still change CurRoleI before the purchase completes.
            GetValue();
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
            int sdkId = 30;


            // When GetBwc is true, the buy bag opens and no purchase starts here.
            if (PaymentSDK.getInstance.GetBwc())
            {
                UiMgr.self.superAwakeBuyBag.gameObject.SetActive(true);
            }
            else
            {
                // With isShowSecondMoney set, a confirm tip must be accepted before buying.
                // Otherwise the purchase starts at once.
                if (UiMgr.self.isShowSecondMoney)
                {
                    UiMgr.self.tipMessage.showTips("确认花费18元直接满级?", () =>
                    {
                        upMaxLevel(sdkId);


                    }, null);
                }
                else
                {
                    upMaxLevel(sdkId);
                }
            }
        }
        private void upMaxLevel(int sdkId)
        {
            PageLog pageGoto = new PageLog();
            pageGoto.type = 1;
            pageGoto.OriPage = "选人界面";
            pageGoto.GoalPage = "超级觉醒";
            switch (Data.self.curPlayerI)
            {
                case 0:
                    pageGoto.remark = "茨纳米";
                    break;
                case 1:
                    pageGoto.remark = "拿瓦";
                    break;
                case 2:
                    pageGoto.remark = "雅塔莱斯";
                    break;
            }
            Logment.self.setPageGoto(pageGoto);

            // Runs only on a successful purchase: logs the visit, raises the level, then logs the
            // charge.
            Payment.self.SetBuy(sdkId, () =>
            {


                PageLog pageGotoLog = new PageLog();
                pageGotoLog.type = 1;
                pageGotoLog.OriPage = "选人界面";
                pageGotoLog.GoalPage = "超级觉醒";
                pageGoto.remark = "";
                Logment.self.setPageGoto(pageGotoLog);
                OneKeyAdvanceCallBack();
                ChargeLog log = new ChargeLog(sdkId);
                Logment.self.setCharge(log);



            });
        }
        void OneKeyAdvanceCallBack()
        {
            // Jumps straight to max level and saves at once.
            Data.self.savePlayers[CurRoleI].level = RoleMaxlevel;
            Data.self.SetSaveData();
            showAdvanceSuccess();
        }

        void showAdvanceSuccess()
        {
            UiMgr.self.setFightingPower();
            BtnShow();
            Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);

            // Deactivated first when already showing, so showUp always starts from an inactive
            // panel.
            if (UiMgr.self.upSuccessPanel.gameObject.activeSelf)
            {
                UiMgr.self.upSuccessPanel.gameObject.SetActive(false);
            }

            UiMgr.self.upSuccessPanel.showUp();
        }
    }
}
