/*
 * Drives the role selection screen. LRBtn steps through roles, and Level and AdvanceBtn poll the
 * current role's saved level every frame, redrawing only when it changes. SelectRolePanel handles
 * the screen's enable and disable bookkeeping, teaching prompts, random gift popups and navigation
 * to other panels. AdvanceBtn chooses between unlock, upgrade and full-level states, and runs the
 * one-key purchase that raises the role straight to its maximum level. The current role is
 * Data.self.curPlayerI throughout, and several buttons record page jumps through Logment before or
 * after switching panels.
 */
using System;
using BRARIRA.UIDepth;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
namespace SelectRolePanel
{
    public class LRBtn : MonoBehaviour
    {
        public void LBtn()
        {
           
            // Move shifts the shown role first, so the animation and audio refresh that follows
            // plays for the role now in view.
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
        /// <summary>
        /// -1 matches no saved level, so the first Update always draws the digits.
        /// </summary>
        int CurRoleLevel = -1;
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
        /// <summary>
        /// Cache of the role index and level last drawn; BtnShow redraws only when either differs
        /// from saved data. Starting at -1 forces the first draw.
        /// </summary>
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
            // Both branches produce the same layout: the Up texts and the unstrict image show, and
            // the others hide.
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

            // For one distribution channel the displayed prices are overwritten with a fixed
            // value.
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
            if(CurRoleI != Data.self.curPlayerI || CurRoleLevel != Data.self.savePlayers[Data.self.curPlayerI].level)
            {
                CurRoleI = Data.self.curPlayerI;
                CurRoleLevel = Data.self.savePlayers[Data.self.curPlayerI].level;
                RoleMaxlevel = UiMgr.self.PlayerProperty[CurRoleI].RoleMaxlevel;
                // The one-key button shows only for a role that is unlocked (level above 0) and
                // still below RoleMaxlevel.
                if (CurRoleLevel <= 0 || CurRoleLevel >= RoleMaxlevel)
                {
                    OneKeyAdvanceBtn.gameObject.SetActive(false);

                }
                else
                {
                    OneKeyAdvanceBtn.gameObject.SetActive(true);
                }

                // Three states follow. Level 0 or less shows Unlock, with a price that depends on
                // channel and role index. Levels in between show Advance with no price.
                // RoleMaxlevel or above shows FullLevel.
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


            // A locked role opens a purchase screen instead of the upgrade panel, with the jump
            // logged. Role 1 goes to shopPanel, and any other locked role goes to
            // player2ShopPanel.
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
                // The remark names the role for index 0, 1 or 2; other indices leave it unset.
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

        /// <summary>
        /// Refreshes the cached role, level and maximum from saved data, so the purchase callback
        /// raises the role that was current when the button was pressed.
        /// </summary>
        void GetValue()
        {
            CurRoleI = Data.self.curPlayerI;
            CurRoleLevel = Data.self.savePlayers[CurRoleI].level;
            RoleMaxlevel = UiMgr.self.PlayerProperty[CurRoleI].RoleMaxlevel;
        }

        public void OneKeyAdvance()//升到最高级
        {
            GetValue();
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
            int sdkId = 30;


            // When GetBwc returns true a different purchase panel opens and no payment starts
            // here. With isShowSecondMoney set, payment waits until the player confirms the
            // tipMessage prompt.
            if (PaymentSDK.getInstance.GetBwc())
            {
                UiMgr.self.superAwakeBuyBag.gameObject.SetActive(true);
            }
            else
            {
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

            // The callback passed to SetBuy logs the page jump, raises the level through
            // OneKeyAdvanceCallBack, then records a ChargeLog for the same sdkId.
            Payment.self.SetBuy(sdkId, () =>
            {


                PageLog pageGotoLog = new PageLog();
                pageGotoLog.type = 1;
                pageGotoLog.OriPage = "选人界面";
                pageGotoLog.GoalPage = "超级觉醒";
                pageGotoLog.remark = "";
                Logment.self.setPageGoto(pageGotoLog);
                OneKeyAdvanceCallBack();
                ChargeLog log = new ChargeLog(sdkId);
                Logment.self.setCharge(log);



            });
        }
        void OneKeyAdvanceCallBack()
        {
            // Uses the CurRoleI and RoleMaxlevel cached by GetValue, not whatever role is selected
            // when the callback fires.
            Data.self.savePlayers[CurRoleI].level = RoleMaxlevel;
            Data.self.SetSaveData();
            showAdvanceSuccess();
        }

        void showAdvanceSuccess()
        {
            UiMgr.self.setFightingPower();
            // CurRoleLevel still holds the old level, so BtnShow sees the change and switches to
            // the full-level state at once instead of waiting for Update.
            BtnShow();
            Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);

            // Closing an already open success panel first means showUp always starts from an
            // inactive panel.
            if (UiMgr.self.upSuccessPanel.gameObject.activeSelf)
            {
                UiMgr.self.upSuccessPanel.gameObject.SetActive(false);
            }

            UiMgr.self.upSuccessPanel.showUp();
        }
    }

public class SelectRolePanel : MonoBehaviour
{

	[NonSerialized]
	public RectTransform thisRTF;

	public int pageId = 2;

	public Transform vipPanel;

	
	
	public Transform oneVipBtn;
	
	public Transform petsParentTF;

	
	public Transform weaponTF;

	public Transform nextBtnTF;
	
	public Transform chooseRoleBtnTF;

	private Transform petTF;

	//角色槽
	public int[] PlayerItemId;
	
	

	/// <summary>
	/// The Roles component that LRBtn moves through UiMgr.self.selectRolePanel.roles.
	/// </summary>
	public Roles roles;
	
	
	/// <summary>
	/// Multi-touch is turned off in OnEnable and turned back on in OnDisable. The drag code in Roles
	/// reads only one touch.
	/// </summary>
	void Awake()
	{
		thisRTF = GetComponent<RectTransform>();
		Data.self.isInVipCoin = false;
	}
	
	void OnEnable()
	{
		//关闭多点触控
		Input.multiTouchEnabled = false;
		//买永久vip
		UiMgr.self.isSpecialUser = PaymentSDK.getInstance.GetBwc();
		Data.self.isInVipCoin = false;
		Data.self.isInMainAttack = false;
		
		// OnDisable removes the UiPos and PanelAction entries added here from the end of each
		// list. Panels opened on top must therefore close first for the right entries to be
		// removed.
		UiMgr.self.UiPos.Add(LogUiPos.SelectRole);
		UiMgr.self.PanelAction.Add(() => Back());

		Tool.SetCoroutine(this, gameTeach, 0.0f);
		showOneVipBtn();
		
		DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.RoleSelect);
		// Gift popups are considered only when savePassChapterI is above 0. At most one bag is
		// tried per enable: the first that is unbought, enabled and under its show limit, in the
		// order green, sale, hero. A failed roll does not fall through to the next bag.
		if ((int)Data.self.savePassChapterI > 0)
		{

			if (!Data.self.isGreenBagBuyed && UiMgr.self.isShowGreenBagRole && 
				 Data.self.greenBagShowTimesRole < Data.self.greenBagShowMaxTimesRole)
			{
				// Random.Range(1, 100) on ints returns 1 to 99, so a probability of 30 shows the
				// bag on 30 of 99 rolls. The show counter rises only when the bag appears.
				int greenBagRandom = UnityEngine.Random.Range(1, 100);
				if (greenBagRandom <= Data.self.greenBagRoleProbability)
				{
					Data.self.greenBagShowTimesRole++;
					UiMgr.self.greenBag.showGreenBag(true);
				}
			} 
			else if (!Data.self.isSaleBagBuyed && UiMgr.self.isShowSaleBagRole && 
			          Data.self.saleBagShowTimesRole < Data.self.saleBagShowMaxTimesRole)
			{
				int saleBagRandom = UnityEngine.Random.Range(1, 100);
				if (saleBagRandom <= Data.self.saleBagRoleProbability)
				{
					Data.self.saleBagShowTimesRole++;
					UiMgr.self.saleBag.showSaleBag(true);
				}
			} 
			else if (!Data.self.isHeroBagBuyed && UiMgr.self.isShowHeroBagRole && 
					 Data.self.heroBagShowTimesRole < Data.self.heroBagShowMaxTimesRole)
			{
				int heroBagRandom = UnityEngine.Random.Range(1, 100);
				if (heroBagRandom <= Data.self.heroBagRoleProbability)
				{
					Data.self.heroBagShowTimesRole++;
					UiMgr.self.heroBag.showHeroBag(true);
				}
			}


		}
		


		// The weapon entry stays hidden until savePassChapterI reaches 0.
		if ((int)Data.self.savePassChapterI < 0)
		{
			weaponTF.gameObject.SetActive(false);
		}
		else
		{
			
			weaponTF.gameObject.SetActive(true);
		}
		
		UiMgr.self.ShowGift(true);
	}

	void Update()
	{
		// While teaching, the next button is disabled for any role but index 0. The second check
		// sets the choose-role button again, so teaching alone decides its visibility: hidden
		// while teaching, shown otherwise.
		if (Data.self.curPlayerI != 0 && UiMgr.self.teachPanel.isTeaching)
		{
			nextBtnTF.gameObject.GetComponent<Button>().enabled = false;
			chooseRoleBtnTF.gameObject.SetActive(false);
		}
		else
		{
			nextBtnTF.gameObject.GetComponent<Button>().enabled = true;
			chooseRoleBtnTF.gameObject.SetActive(true);
		}

		if (UiMgr.self.teachPanel.isTeaching)
		{
			chooseRoleBtnTF.gameObject.SetActive(false);
		}
		else
		{
			chooseRoleBtnTF.gameObject.SetActive(true);
		}
	}

	public void showOneVipBtn()
	{
		// Except for one channel value, the one-VIP button shows only while the first normal
		// wing's stageLevel is 0 or less.
		if (Data.self.channelType != ChannelType.UUC)
		{
			oneVipBtn.gameObject.SetActive((int)Data.self.saveNormalWings[0].stageLevel <= 0);
		}
		else
		{
			oneVipBtn.gameObject.SetActive(false);
		}

	}

//打开界面触发教学的开关
	private void gameTeach()
	{
		// savePassChapterI below 0 starts the Start teaching step, exactly 0 starts SecondCapter,
		// and higher values start none.
		if ((int)Data.self.savePassChapterI < 0)
		{
			UiMgr.self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.Start);
		}
		else if ((int)Data.self.savePassChapterI < 1)
		{
			UiMgr.self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.SecondCapter);
		}
	}

	private void teachWingExperience()
	{
		// The wing tutorial starts only when savePassChapterI is 2 and the new-chapter flag is
		// set.
		if ((int)Data.self.savePassChapterI == 2 && (bool)Data.self.saveIsShowNewChapter)
		{
			UiMgr.self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.WingExperience);
		}
	}

	//展示宠物
	public void showPet()
	{
		// The previous pet instance is destroyed so only one model sits under petsParentTF. When
		// savePetI is -1, the last prefab in petPrefs is shown instead.
		if (petTF)
		{
			Destroy(petTF.gameObject);
		}
		var num = (int)Data.self.savePetI >= 0 ? (int)Data.self.savePetI : UiMgr.self.petPrefs.Length - 1;
		petTF = Instantiate(UiMgr.self.petPrefs[num]).transform;
		// Passing false keeps the prefab's local position, rotation and scale relative to the new
		// parent.
		petTF.SetParent(petsParentTF,false);
		UIDepthMgr.self.SetRendersDepth (gameObject, petTF.gameObject);
	}

	//退出关闭相关界面
	void OnDisable()
	{
		oneVipBtn.gameObject.SetActive(false);
		// The Count checks keep a removal from throwing when the list is empty.
		if (UiMgr.self.UiPos.Count >= 1)
			UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
		if (UiMgr.self.PanelAction.Count >= 1)
		{
			UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
		}

		//打开多点触控
		Input.multiTouchEnabled = true;
	}
	

	//查看羽翼
	//进入不同羽翼场景
	public void showWingPanel()
	{
		Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
		UiMgr.self.isFromStrong = false;
		
		var curLevel = (int)Data.self.savePlayers[Data.self.curPlayerI].level;
		// Before savePassChapterI reaches 0, the wing button leads to chapter selection. An
		// unlocked role goes to wing upgrades. A locked role 1, or any other locked role, goes to
		// its purchase screen with the jump logged.
		if ((int)Data.self.savePassChapterI < 0)
		{
			gameObject.SetActive(false);
			UiMgr.self.capterPanel.gameObject.SetActive(true);
		}
		//羽翼升级界面
		else if (curLevel > 0)
		{
			gameObject.SetActive(false);
			UiMgr.self.wingUpPanel.gameObject.SetActive(true);
		}
		//原始皮肤购买
		else if (Data.self.curPlayerI == 1)
		{
			var pageLog = new PageLog();
			pageLog.type = 1;
			pageLog.OriPage = "选人界面";
			pageLog.GoalPage = "拿瓦礼包界面";
			pageLog.remark = string.Empty;
			Logment.self.setPageGoto(pageLog);
			UiMgr.self.shopPanel.SetShowShop();
		}
		//血刃皮肤购买
		else
		{
			var pageLog = new PageLog();
			pageLog.type = 1;
			pageLog.OriPage = "选人界面";
			pageLog.GoalPage = "雅塔莱斯礼包界面";
			pageLog.remark = string.Empty;
			Logment.self.setPageGoto(pageLog);
			UiMgr.self.player2ShopPanel.gameObject.SetActive(true);
		}
	}
	

	public void Back()
	{
		// Back does nothing during teaching, and this also covers the PanelAction route that calls
		// it.
		if (UiMgr.self.teachPanel.isTeaching)
		{
			return;
		}
		UiMgr.self.isFromStrong = false;
		UiMgr.self.isFromSelectRole = false;
		gameObject.SetActive(false);
		UiMgr.self.startPanel.gameObject.SetActive(true);
		Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
	}
	

	public void GoPet()
	{
		UiMgr.self.PetPanelTF.gameObject.SetActive(true);
		Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
	}

	public void goGift()
	{
		// Marks the jump as coming from role selection, not the strengthen path, before the gift
		// panel opens.
		UiMgr.self.isFromSelectRole = true;
		var pageLog = new PageLog();
		pageLog.type = 1;
		pageLog.OriPage = "选人界面";
		pageLog.GoalPage = "尊贵VIP特权页面";
		pageLog.remark = string.Empty;
		Logment.self.setPageGoto(pageLog);
		UiMgr.self.isFromStrong = false;
		Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
		UiMgr.self.giftPanel.gameObject.SetActive(true);
	}


	public void showOneVipPanel()
	{
		UiMgr.self.oneVipPanel.showOneVip(false);
	}
}
}
