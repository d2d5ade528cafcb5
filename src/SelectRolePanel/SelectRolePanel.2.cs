using System;
using BRARIRA.UIDepth;
using UnityEngine;
using UnityEngine.UI;

namespace SelectRolePanel
{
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
	
	

	public Roles roles;
	
	
	/// <summary>
	/// Multi-touch is turned off here and turned back on in OnDisable. The drag code in Roles reads
	/// only one touch.
	/// </summary>
	void Awake()
	{
		thisRTF = GetComponent<RectTransform>();
		//关闭多点触控
		Input.multiTouchEnabled = false;
		Data.self.isInVipCoin = false;
	}
	
	void OnEnable()
	{
		//买永久vip
		UiMgr.self.isSpecialUser = PaymentSDK.getInstance.GetBwc();
		Data.self.isInVipCoin = false;
		Data.self.isInMainAttack = false;
		
		// Pushes one entry onto each list, and OnDisable removes the last of each. Anything pushed
		// later must be removed first for the pair to stay matched.
		UiMgr.self.UiPos.Add(LogUiPos.SelectRole);
		UiMgr.self.PanelAction.Add(() => Back());

		Tool.SetCoroutine(this, gameTeach, 0.0f);
		showOneVipBtn();
		
		DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.RoleSelect);
		if ((int)Data.self.savePassChapterI > 0)
		{

			// Only the first bag whose conditions hold gets a roll. If that roll fails, the later
			// bags are not tried on this enable.
			if (!Data.self.isGreenBagBuyed && UiMgr.self.isShowGreenBagRole && 
				 Data.self.greenBagShowTimesRole < Data.self.greenBagShowMaxTimesRole)
			{
				// Range(1,100) gives 1 to 99, so a probability of 30 shows the bag on 30 of 99
				// rolls, about 30.3%; 99 or more always shows it. The show count rises only when
				// the bag is shown.
				int greenBagRandom = UnityEngine.Random.Range(1, 100);
				if (greenBagRandom <= Data.self.greenBagRoleProbability)
				{
					Data.self.greenBagShowTimesRole++;
					UiMgr.self.greenBag.showGreenBag();
				}
			} 
			else if (!Data.self.isSaleBagBuyed && UiMgr.self.isShowSaleBagRole && 
			          Data.self.saleBagShowTimesRole < Data.self.saleBagShowMaxTimesRole)
			{
				int saleBagRandom = UnityEngine.Random.Range(1, 100);
				if (saleBagRandom <= Data.self.saleBagRoleProbability)
				{
					Data.self.saleBagShowTimesRole++;
					UiMgr.self.saleBag.showSaleBag();
				}
			} 
			else if (!Data.self.isHeroBagBuyed && UiMgr.self.isShowHeroBagRole && 
					 Data.self.heroBagShowTimesRole < Data.self.heroBagShowMaxTimesRole)
			{
				int heroBagRandom = UnityEngine.Random.Range(1, 100);
				if (heroBagRandom <= Data.self.heroBagRoleProbability)
				{
					Data.self.heroBagShowTimesRole++;
					UiMgr.self.heroBag.showHeroBag();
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
		// The next button is disabled only while teaching runs with a role other than 0 selected.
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

		// This block runs after the one above, so it alone decides chooseRoleBtnTF: shown only
		// when no teaching runs.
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
		if (Data.self.channelType != ChannelType.UUC)
		{
			// Shown only while the first normal wing's stageLevel is zero or below, and never on
			// the UUC channel.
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
		// Chapter below 0 starts the Start lesson, chapter 0 starts SecondCapter, and later
		// chapters start none.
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
		if ((int)Data.self.savePassChapterI == 2 && (bool)Data.self.saveIsShowNewChapter)
		{
			UiMgr.self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.WingExperience);
		}
	}

	//展示宠物
	public void showPet()
	{
		// The previous pet is destroyed so that only one stays under petsParentTF.
		if (petTF)
		{
			Destroy(petTF.gameObject);
		}
		// A negative savePetI falls back to the last prefab.
		var num = (int)Data.self.savePetI >= 0 ? (int)Data.self.savePetI : UiMgr.self.petPrefs.Length - 1;
		petTF = Instantiate(UiMgr.self.petPrefs[num]).transform;
		petTF.SetParent(petsParentTF,false);
		UIDepthMgr.self.SetRendersDepth (gameObject, petTF.gameObject);
	}

	//退出关闭相关界面
	void OnDisable()
	{
		oneVipBtn.gameObject.SetActive(false);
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
		// Before chapter 0 this always goes to the chapter panel, even for an unlocked role. A
		// locked role 1 opens the shop, and any other locked role opens player2ShopPanel.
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
		// Ignored during teaching, so the lesson cannot be left by going back.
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
		UiMgr.self.oneVipPanel.showOneVip();
	}
}
}
