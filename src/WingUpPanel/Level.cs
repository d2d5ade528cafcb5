/*
 * Shows the selected wing's name, and its stage level as red sprite digits, following the wing
 * selector's SelectWing and SelectNone events. ShowTF reads the current player's wing index from
 * save data; for an unowned wing (level 0 or less) only the name is shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace WingUpPanel
{
	public class Level : MonoBehaviour
	{
		public Text NameText;
		public Image wingLvlIma;
		public Image[] wingLvl;

		/// <summary>
		/// Indexed by wing index. BtnAndNeed also reads it through Level.self to build its purchase
		/// confirmation text.
		/// </summary>
		public string[] WingNames;


		public static Level self;
		void Awake ()
		{
			self = this;
			UiMgr.self.wingUpPanel.wingselect.SelectNone += new System.EventHandler(HideTF);
			UiMgr.self.wingUpPanel.wingselect.SelectWing += new System.EventHandler(ShowTF);
		}
		
		void Start ()
		{

		}
		
		void Update ()
		{
			
		}
		void ShowTF(System.Object sender, System.EventArgs e)
		{
			int selectRoleNum = Data.self.curPlayerI;
			int WingI = Data.self.savePlayers[selectRoleNum].normalWingI;
			int WingStageLevel = Data.self.saveNormalWings[WingI].stageLevel;
			NameText.gameObject.SetActive(true);
			NameText.text = WingNames [WingI];
			// An unowned wing has no level to draw, so the digit group is hidden and the digit
			// sprites are left as they were.
			if(WingStageLevel<=0)
			{
				wingLvlIma.gameObject.SetActive(false);
				return;
			}
			wingLvlIma.gameObject.SetActive(true);
			UiMgr.self.SetImageNumber(WingStageLevel,wingLvl,UiMgr.NumSpriteEnum.Red,false,false);
		}
		void HideTF(System.Object sender, System.EventArgs e)
		{
			NameText.gameObject.SetActive(false);
			wingLvlIma.gameObject.SetActive(false);

		}
	}
}
