/*
 * Shows a tip image while the selected role has not bought its fourth skill, and sends the buy
 * button either to a shop or to the recommended item panel. The tip is rechecked every frame from
 * Data.self, so it follows role changes made anywhere.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace SelectRolePanel
{
public class Skill4Buy : MonoBehaviour
{
	
	public Image weaponUpTipIma;
	
	private int CurRoleI = -1;
	
	public Button[] WeaponBtnNew;
	
	// Update is called once per frame
	void Update () {
		showWeaponUpIma();
	}
	
	
	void showWeaponUpIma()
	{
		// A curPlayerI outside 0 to 2 leaves the image as it was.
		if (Data.self.curPlayerI == 0)
		{
			if (Data.self.isPlayer0Skill4Buyed)
			{
				weaponUpTipIma.gameObject.SetActive(false);
			}
			else
			{
				weaponUpTipIma.gameObject.SetActive(true);
			}
		}
		else if (Data.self.curPlayerI == 1)
		{
			if (Data.self.isPlayer1Skill4Buyed)
			{
				weaponUpTipIma.gameObject.SetActive(false);
			}
			else
			{
				weaponUpTipIma.gameObject.SetActive(true);
			}
		}
		else if (Data.self.curPlayerI == 2)
		{
			if (Data.self.isPlayer2Skill4Buyed)
			{
				weaponUpTipIma.gameObject.SetActive(false);
			}
			else
			{
				weaponUpTipIma.gameObject.SetActive(true);
			}
		}

	}

	public void buySkill4()
	{
		UiMgr.self.isFromSelectRole = true;
		//当前所在角色
		int roleI = Data.self.curPlayerI;

		UiMgr.self.isFromStrong = false;
		// A role at level 0 or below counts as locked: role 1 opens the shop panel, and any other
		// index opens player2ShopPanel.
		if ((int)Data.self.savePlayers[roleI].level <= 0)
		{
			if (roleI == 1)
			{
				Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
				UiMgr.self.shopPanel.SetShowShop();
			}
			else
			{
				Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
				UiMgr.self.player2ShopPanel.gameObject.SetActive(true);
			}
		}
		else
		{
			// For an unlocked role whose skill is already bought, nothing happens, not even the
			// click sound.
			if (Data.self.curPlayerI == 0)
			{
				if (!Data.self.isPlayer0Skill4Buyed)
				{
					Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
					UiMgr.self.skill4BuyItemPanel.showSkill4RecommdItem();
				}
			}
			else if (Data.self.curPlayerI == 1)
			{
				if (!Data.self.isPlayer1Skill4Buyed)
				{
					Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
					UiMgr.self.skill4BuyItemPanel.showSkill4RecommdItem();
				}
			}
			else if (Data.self.curPlayerI == 2)
			{
				if (!Data.self.isPlayer2Skill4Buyed)
				{
					Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
					UiMgr.self.skill4BuyItemPanel.showSkill4RecommdItem();
				}
			}
	}
		
	}
}
}
