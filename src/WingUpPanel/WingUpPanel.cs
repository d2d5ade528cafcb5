/*
 * Runs the wing-choice screen that sits between role selection and chapter selection. Enabling it
 * pushes a screen tag and a back action onto UiMgr.self.UiPos and PanelAction. Disabling it pops
 * the last entry of each, so this panel's entries must be the newest when it closes. Enabling may
 * also roll to show one promotion bag. GoCapter goes on to chapters when no wing is chosen or the
 * chosen wing is owned; otherwise it logs the visit and offers the wing for purchase. goBack
 * returns to role selection.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
namespace WingUpPanel
{
    public class WingUpPanel : MonoBehaviour
    {
        public wingSelect wingselect;
        public Pet pet;
        public Transform vipPanel;
        public Button PureAttackBtn;

        private int selectRoleNum;
        private int WingI;
        private int WingStageLevel;
        private bool isStarted;
        void OnEnable()
        {
            UiMgr.self.isFromWingSelect = true;
            selectRoleNum = Data.self.curPlayerI;

            UiMgr.self.UiPos.Add(LogUiPos.WingUp);
            // While this panel is on top, the shared back action runs this delegate; OnDisable
            // removes it again.
            UiMgr.self.PanelAction.Add(delegate()
            {
                goBack();
            });


            // OnEnable runs before Start on the first activation, so SetInit is left to Start then
            // and is only repeated here on later activations.
            if (isStarted)
            {
                SetInit();
            }
            if (Data.self.savePassChapterI > 0)
            {
                // Only the first bag whose conditions hold gets a roll, and a failed roll does not
                // fall through to the next bag. Int Random.Range excludes its upper bound, so
                // rolls run from 1 to 99: a probability of 30 shows the bag on 30 of the 99 rolls.
                if(!Data.self.isGreenBagBuyed&&UiMgr.self.isShowGreenBagWing&&Data.self.greenBagShowTimesWing<Data.self.greenBagShowMaxTimesWing)
                {
                    int greenRoll = UnityEngine.Random.Range(1, 100);
                    if (greenRoll <= Data.self.greenBagWingProbability)
                    {
                        Data.self.greenBagShowTimesWing++;
                        UiMgr.self.greenBag.showGreenBag(true);
                    }
                }
                else if (!Data.self.isSaleBagBuyed&&UiMgr.self.isShowSaleBagWing&&Data.self.saleBagShowTimesWing<Data.self.saleBagShowMaxTimesWing)
                {
                    int saleRoll = UnityEngine.Random.Range(1, 100);
                    if (saleRoll <= Data.self.saleBagWingProbability)
                    {
                        Data.self.saleBagShowTimesWing++;
                        UiMgr.self.saleBag.showSaleBag(true);
                    }
                }
                else if (!Data.self.isHeroBagBuyed&&UiMgr.self.isShowHeroBagWing&&Data.self.heroBagShowTimesWing<Data.self.heroBagShowMaxTimesWing)
                {
                    int heroRoll = UnityEngine.Random.Range(1, 100);
                    if (heroRoll <= Data.self.heroBagWingProbability)
                    {
                        Data.self.heroBagShowTimesWing++;
                        UiMgr.self.heroBag.showHeroBag(true);
                    }
                }
            }
            UiMgr.self.ShowGift(true);
        }

        void Start()
        {
            isStarted = true;
            SetInit();
        }

        private void SetInit()
        {
            UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter); 
        }

        /// <summary>
        /// Hiding the panel triggers OnDisable, which pops this panel's UiPos and PanelAction
        /// entries. Role selection is then reopened with a random role.
        /// </summary>
        public void goBack()
       {
            UiMgr.self.isFromWingSelect = false;
            UiMgr.self.isFromStrong = false;
            Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
            gameObject.SetActive(false);
            UiMgr.self.selectRolePanel.gameObject.SetActive(true);
            UiMgr.self.selectRolePanel.roles.SetRandomRole();
        }

        public void goGift()
        {
            UiMgr.self.isFromStrong = false;
            PageLog pLog = new PageLog();
            pLog.type = 1;
            pLog.OriPage = "翅膀选择界面";
            pLog.GoalPage = "尊贵VIP特权页面";
            pLog.remark = string.Empty;
            Logment.self.setPageGoto(pLog);

            UiMgr.self.giftPanel.gameObject.SetActive(true);
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        }
        public void GoCapter()
        {
            UiMgr.self.isNextWing = true;

            WingI = Data.self.savePlayers[Data.self.curPlayerI].normalWingI;
            // A normalWingI of -1 means no wing is chosen; otherwise the wing's stage level tells
            // whether it is owned. Example: wing 2 at level 0 takes the purchase branch, while at
            // level 3 the panel closes and chapter selection opens.
            if (WingI!=-1)
            {
                WingStageLevel = Data.self.saveNormalWings[WingI].stageLevel;
            }
            else
            {
                WingStageLevel = 0;
            }
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
            if (WingI == -1 || WingStageLevel > 0)
            {
                UiMgr.self.isFromStrong = false;
                gameObject.SetActive(false);
                UiMgr.self.capterPanel.capter.goSelectChapter();
            }
            else
            {
                PageLog pLog = new PageLog();
                pLog.type = 1;
                pLog.OriPage = "翅膀选择界面";
                pLog.GoalPage = "购买翅膀弹框";
                // The remark names the wing for indices 0 to 4; any other index leaves it unset.
                switch (WingI)
                {
                    case 1:
                        pLog.remark = "恶魔之影";
                        break;
                    case 2:
                        pLog.remark = "红莲业火";
                        break;
                    case 3:
                        pLog.remark = "断罪血翼";
                        break;
                    case 4:
                        pLog.remark = "神圣天使";
                        break;
                    case 0:
                        pLog.remark = "铁羽";
                        break;
                }
                Logment.self.setPageGoto(pLog);
                // Special users keep the choice and get the wing bag; everyone else gets a price
                // dialog built from BtnAndNeed's cost for this index.
                if (UiMgr.self.isSpecialUser)
                {
                    Data.self.savePlayers[Data.self.curPlayerI].normalWingI = WingI;
                    UiMgr.self.wingBuyBag.gameObject.SetActive(true);
                }
                else
                {
                    // The first callback drops the unbought wing for the role captured in OnEnable
                    // and goes to chapter selection without it; the second hands off to
                    // BtnAndNeed.buyWingNext.
                    UiMgr.self.tipMessage.showDiamondBuy(true, 0, "是否确认花费<size=38>" + BtnAndNeed.self.wingSdk[WingI].costCnt + "</size><size=32>元</size>购买翅膀 " + Level.self.WingNames[WingI] + "?", delegate()
                    {
                        UiMgr.self.isFromStrong = false;
                        Data.self.savePlayers[selectRoleNum].normalWingI = -1;
                        gameObject.SetActive(false);
                        UiMgr.self.capterPanel.capter.goSelectChapter();
                    }, delegate()
                    {
                        BtnAndNeed.self.buyWingNext();
                    }, null);
                }
            }
        }
        void OnDisable()
        {
            UiMgr.self.isNextWing = false;
            UiMgr.self.isFromWingSelect = false;
            if (UiMgr.self.UiPos.Count >= 1)
            {
                UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
            }
            if (UiMgr.self.PanelAction.Count >= 1)
            {
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
            }
        }
    }
}
