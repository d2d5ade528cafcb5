/*
 * Shows the current player's fighting power as green digits, and an up arrow when the selected
 * wing is not owned yet. Awake draws the number once and hides the arrow. ShowTF redraws the
 * number on every selection, so it picks up power changes after a purchase or upgrade.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace WingUpPanel
{
		public class Power : MonoBehaviour
		{

			public Transform upJiantou;
			public Image[] powerNumSmall;

			
			void Awake ()
			{
				UiMgr.self.wingUpPanel.wingselect.SelectNone += new System.EventHandler (HideTF);
				UiMgr.self.wingUpPanel.wingselect.SelectWing += new System.EventHandler (ShowTF);
				int fightingPower=UiMgr.self.playerStats[Data.self.curPlayerI].FightingPower;
				UiMgr.self.SetImageNumber(fightingPower,powerNumSmall,UiMgr.NumSpriteEnum.Green,false,false);
				HideTF (null, EventArgs.Empty);		
			

			}
		
			void ShowTF (System.Object sender, System.EventArgs e)
			{
			// Level 0 or less means the wing is unowned, so the arrow signals that buying it would
			// raise power.
			if(Data.self.saveNormalWings[Data.self.savePlayers[Data.self.curPlayerI].normalWingI].stageLevel<=0)
			{

				upJiantou.gameObject.SetActive(true);
			}
			else
			{
				upJiantou.gameObject.SetActive(false);
			}
			int fightingPower = UiMgr.self.playerStats[Data.self.curPlayerI].FightingPower;
			UiMgr.self.SetImageNumber(fightingPower,powerNumSmall,UiMgr.NumSpriteEnum.Green,false,false);
			}
			void HideTF (System.Object sender, System.EventArgs e)
			{

			upJiantou.gameObject.SetActive(false);
			}

		}
}
