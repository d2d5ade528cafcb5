/*
 * Keeps the weapon button on the role screen up to date: it shows the button variant for the
 * selected role, plus a tip image when that role's next weapon upgrade is affordable. Update
 * compares cached copies of role index, coins, diamonds, role level and weapon level with
 * Data.self, and redraws only when one of them changed. GoWeapon logs the page jump, then opens a
 * shop for a locked role or the weapon upgrade panel otherwise.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace SelectRolePanel
{
public class WeaponBtn : MonoBehaviour
{
	
	public Image weaponUpTipIma;
	
	private int CurCoinNum = 0;
	private int CurDiamondNum = 0;
	
	private int CurRoleI = -1;
	private int CurRoleLevel = -1;
	private int CurWeaponLevel = -1;
	
	public Button[] WeaponBtnNew;
	
	// Update is called once per frame
	void Update () {
		CheckRoleI();

	}
	
	void CheckRoleI()
	{
		if (CurRoleI != Data.self.curPlayerI || CurCoinNum != (int)Data.self.saveCoin || CurDiamondNum != (int)Data.self.saveDiamond 
		   || CurRoleLevel != (int)Data.self.savePlayers[Data.self.curPlayerI].level || CurWeaponLevel != (int)Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel)
		{
			CurRoleI = Data.self.curPlayerI;
			CurCoinNum = (int)Data.self.saveCoin;
			CurDiamondNum = (int)Data.self.saveDiamond;
			
			CurRoleLevel = (int)Data.self.savePlayers[Data.self.curPlayerI].level;
			CurWeaponLevel = (int)Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel;
			
			showWeaponBtnNew(CurRoleI);
			showWeaponUpIma(CurRoleI);
		}
	}
	
	void showWeaponBtnNew(int num)
	{
		for (int i = 0; i < WeaponBtnNew.Length; i++)
		{
			WeaponBtnNew[i].gameObject.SetActive(false);
		}
		// WeaponBtnNew needs an entry for every role index, since that index picks the one button
		// left visible.
		WeaponBtnNew[num].gameObject.SetActive(true);
	}
	
	void showWeaponUpIma(int curRoleI)
	{
		// No tip is shown for a role at level 0 or a weapon at level 25.
		int weaponI = (int)Data.self.savePlayers[curRoleI].weaponI;
		int weaponLv = (int)Data.self.savePlayers[curRoleI].weaponsLevel;
		//条件：主角解锁，武器没满
		if ((int)Data.self.savePlayers[curRoleI].level == 0 || weaponLv == 25)
		{
			weaponUpTipIma.gameObject.SetActive(false);
		}
		else
		{
			// Levels run in groups of five, and tempWeaponLevel is the position within a group. At
			// 5, 10, 15 and 20 it equals 4 and the diamond cost advanceNeedJewel applies.
			// Otherwise coins apply: level 7 gives 1, so the cost is CoinBase plus one
			// CoinAddWithLevel.
			int tempWeaponLevel = (weaponLv-1) % 5;
			if (tempWeaponLevel == 4)
			{
				int needCost = UiMgr.self.weaponUpCost[curRoleI].Cost[weaponI].advanceNeedJewel;
				weaponUpTipIma.gameObject.SetActive((int)Data.self.saveDiamond >= needCost );
			}
			else
			{
            	var needCost = UiMgr.self.weaponUpCost[curRoleI].Cost[weaponI].CoinBase + tempWeaponLevel*UiMgr.self.weaponUpCost[curRoleI].Cost[weaponI].CoinAddWithLevel;
            	weaponUpTipIma.gameObject.SetActive((int)Data.self.saveCoin >= needCost );
            }
		}
	}
	
	public void GoWeapon()
	{
		UiMgr.self.isFromSelectRole = true;
		UiMgr.self.isFromWeaponUp = true;
		
		//log
		var pageLog = new PageLog();
		// Type 1 page log recording the jump to the weapon upgrade page, with its origin chosen
		// from the UiMgr source flags.
		pageLog.type = 1;
		if (UiMgr.self.isFromSelectRole)
		{
			pageLog.OriPage = "选人界面";
		}
		else if (UiMgr.self.isFromStrong)
		{
			pageLog.OriPage = "我要变强";
		}
		else if (UiMgr.self.isFromChapterSelect)
		{
			pageLog.OriPage = "选关界面";
		}
		else
		{
			pageLog.OriPage = "升级";
		}
		pageLog.GoalPage = "武器升级界面";
		pageLog.remark = "专属武器";
		Logment.self.setPageGoto(pageLog);

		int roleI = Data.self.curPlayerI;
		Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
		UiMgr.self.isFromStrong = false;
		// Level 0 or below counts as locked: role 1 opens the shop, and other roles open
		// player2ShopPanel. Here the click sound has already played in every case.
		if ((int)Data.self.savePlayers[roleI].level <= 0)
		{
			if (roleI == 1)
			{
				UiMgr.self.shopPanel.SetShowShop();
			}
			else
			{
				UiMgr.self.player2ShopPanel.gameObject.SetActive(true);
			}
		}
		else
		{

			UiMgr.self.WeaponUpPanelTF.showWeaponPanelNormal();
		}
	}
}
}
