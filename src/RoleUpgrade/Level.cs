/*
 * Shows the current role's name, level and fighting power, refreshing on enable and after every
 * upgrade reported by BtnCtl's SuccessAction.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace RoleUpgrade{
	public class Level : MonoBehaviour {
		public string[] RoleNames;
		public Text RoleName;
		public Text RoleLevel;
		public Text RolePower;
		void Awake () {
			UiMgr.self.roleUpgrade.btnCtl.SuccessAction += new EventHandler(SetRolelevel);
		}
		
		void OnEnable () {
			SetRolelevel(null, EventArgs.Empty);
		}

		void SetRolelevel(object sender, EventArgs e){	
			int PlayerI=Data.self.curPlayerI;
			// RoleNames needs an entry for every role index.
			RoleName.text=RoleNames[PlayerI];
			RoleLevel.text="等级："+Data.self.savePlayers[PlayerI].level.ToString();

			RolePower.text="战斗力："+UiMgr.self.playerStats[PlayerI].FightingPower.ToString();
		}
	}
}
