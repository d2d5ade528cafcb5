/*
 * Computes and shows current and next values of HP, attack, crit and defence for the current
 * player, combining base stats, pet buffs and the selected wing's buffs. The next value is the
 * current value plus the wing's buff at level 1 for an unowned wing, plus one level's growth for
 * an owned wing below its cap, and the same as the current value at the cap. Everything is
 * recomputed on each SelectWing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace WingUpPanel
{
		public class Property : MonoBehaviour
		{
			
			
			public Text curHp;
			public Text curDamage;
			public Text curCritical;
            public Text curDef;
            public Text nextHp;
			public Text nextDamage;
			public Text nextCritical;
            public Text nextDef;
			public Transform propertyTF;
          
			
			void Awake ()
			{
				UiMgr.self.wingUpPanel.wingselect.SelectNone += new System.EventHandler (HideTF);
				UiMgr.self.wingUpPanel.wingselect.SelectWing += new System.EventHandler (ShowTF);
				
				
				
			}
			
		
			void Start ()
			{
				
			}
			
		
			void Update ()
			{
				
			}
		
			void ShowTF (System.Object sender, System.EventArgs e)
			{
				propertyTF.gameObject.SetActive(true);
				setRoleProperty();
			}
			void HideTF (System.Object sender, System.EventArgs e)
			{
				propertyTF.gameObject.SetActive(false);
			}
		/// <summary>
		/// Each of the four stats follows the same steps: base value, then pet buff, then the
		/// wing's current and next contribution.
		/// </summary>
		void setRoleProperty(){
			int RoleI = Data.self.curPlayerI;

			int RoleWingI = Data.self.savePlayers[RoleI].normalWingI;
			int RoleWingLevel = Data.self.saveNormalWings[RoleWingI].stageLevel;
			//hp
			int AttributeMax = 0;
			// Base HP grows linearly with the player's level.
			AttributeMax += Data.self.players[RoleI].maxHpBase + Data.self.players[RoleI].maxHpAddWithLevel * Data.self.savePlayers[RoleI].level;
			// A negative savePetI means no pet, so no pet buff is added; otherwise the buff is
			// scaled by that pet's level.
			if(Data.self.savePetI>=0)
			{
				Buff[] petBuffs = Data.self.pets[Data.self.savePetI].buffs;
				AttributeMax += (int)Data.self.GetBuffTotalNum(petBuffs, Buff.Type.MaxHp, Data.self.savePetLevels[Data.self.savePetI]);
			}
			
			int AttributeMaxn = 0;

			// For an unowned wing the current value leaves the wing out, and the next value adds
			// its buff at level RoleWingLevel + 1, which is 1 when the level is 0.
			if (RoleWingLevel <=0)
			{
				// The buffs come from the stage selected by the saved stageI, while the cap check
				// further down always uses stage 0.
				Buff[] wingBuffs = Data.self.normalWings[Data.self.savePlayers[RoleI].normalWingI]._stages[Data.self.saveNormalWings[Data.self.savePlayers[RoleI].normalWingI].stageI]._buffs;
				AttributeMaxn += AttributeMax + (int)Data.self.GetBuffTotalNum(wingBuffs, Buff.Type.MaxHp, RoleWingLevel+1);
			}
			else
			{
				Buff[] wingBuffs = Data.self.normalWings[Data.self.savePlayers[RoleI].normalWingI]._stages[Data.self.saveNormalWings[Data.self.savePlayers[RoleI].normalWingI].stageI]._buffs;
				// For an owned wing the current value already includes its buff at the current
				// level.
				AttributeMax += (int)Data.self.GetBuffTotalNum(wingBuffs, Buff.Type.MaxHp, RoleWingLevel);
				if(RoleWingLevel >= Data.self.normalWings[Data.self.savePlayers[RoleI].normalWingI]._stages [0].maxLevel)
				{
					AttributeMaxn = AttributeMax;
				}
				else
				{
					// Below the cap, the next value adds one level's worth of growth from
					// GetBuffNumAddWithLevel.
					AttributeMaxn = AttributeMax + (int)Data.self.GetBuffNumAddWithLevel(wingBuffs, Buff.Type.MaxHp);

				}

			}
			//atcaker


			int attacker = 0;
			// Levels 1–5 map to 0–4 and 6 wraps back to 0; weaponsLevel 7 gives 6 % 5 = 1, so
			// attack = attackBase + attackAddWithLevel. A weaponsLevel of 0 would give −1, because
			// the C# remainder keeps the sign.
			int weaponLevel = (Data.self.savePlayers[RoleI].weaponsLevel - 1)%5;
			attacker += Data.self.players[RoleI].weapons[Data.self.savePlayers[RoleI].weaponI].attackBase + weaponLevel * Data.self.players[RoleI].weapons[Data.self.savePlayers[RoleI].weaponI].attackAddWithLevel;
			if(Data.self.savePetI>=0)
			{
				Buff[] petBuffs = Data.self.pets[Data.self.savePetI].buffs;
				attacker += (int)Data.self.GetBuffTotalNum(petBuffs, Buff.Type.Attack, Data.self.savePetLevels[Data.self.savePetI]);
			}
			
			int attackern = 0;
			if (RoleWingLevel <= 0)
			{
				Buff[] wingBuffs = Data.self.normalWings[Data.self.savePlayers[RoleI].normalWingI]._stages[Data.self.saveNormalWings[Data.self.savePlayers[RoleI].normalWingI].stageI]._buffs;
				attackern += attacker + (int)Data.self.GetBuffTotalNum(wingBuffs, Buff.Type.Attack, RoleWingLevel+1);
			}
			else
			{
				Buff[] wingBuffs = Data.self.normalWings[Data.self.savePlayers[RoleI].normalWingI]._stages[Data.self.saveNormalWings[Data.self.savePlayers[RoleI].normalWingI].stageI]._buffs;
				attacker += (int)Data.self.GetBuffTotalNum(wingBuffs, Buff.Type.Attack, RoleWingLevel);
				if(RoleWingLevel >= Data.self.normalWings[Data.self.savePlayers[RoleI].normalWingI]._stages [0].maxLevel)
				{
					attackern = attacker;
				}
				else
				{
					attackern = attacker + (int)Data.self.GetBuffNumAddWithLevel(wingBuffs, Buff.Type.Attack);
					
				}
			}
			//Cri

			float CriticalRatio = 0;
			
			
			// Crit is kept as a float fraction and uses the same wrapped weapon level as attack.
			CriticalRatio += Data.self.players[RoleI].weapons[Data.self.savePlayers[RoleI].weaponI].critRateBase + weaponLevel * Data.self.players[RoleI].weapons[Data.self.savePlayers[RoleI].weaponI].critRateAddWithLevel;
			if(Data.self.savePetI>=0)
			{
				Buff[] petBuffs = Data.self.pets[Data.self.savePetI].buffs;
				CriticalRatio += Data.self.GetBuffTotalNum(petBuffs, Buff.Type.Critical, Data.self.savePetLevels[Data.self.savePetI]);
			}
			
			float CriticalRationn = 0;
			if (RoleWingLevel <= 0)
			{
				Buff[] wingBuffs = Data.self.normalWings[Data.self.savePlayers[RoleI].normalWingI]._stages[Data.self.saveNormalWings[Data.self.savePlayers[RoleI].normalWingI].stageI]._buffs;
				CriticalRationn += CriticalRatio + Data.self.GetBuffTotalNum(wingBuffs, Buff.Type.Critical, RoleWingLevel+1);
			}
			else
			{
				Buff[] wingBuffs = Data.self.normalWings[Data.self.savePlayers[RoleI].normalWingI]._stages[Data.self.saveNormalWings[Data.self.savePlayers[RoleI].normalWingI].stageI]._buffs;
				CriticalRatio += Data.self.GetBuffTotalNum(wingBuffs, Buff.Type.Critical, RoleWingLevel);
				if(RoleWingLevel >= Data.self.normalWings[Data.self.savePlayers[RoleI].normalWingI]._stages [0].maxLevel)
				{
					CriticalRationn = CriticalRatio;
				}
				else
				{
					CriticalRationn = CriticalRatio + Data.self.GetBuffNumAddWithLevel(wingBuffs, Buff.Type.Critical);
					
				}
			}
			

            //def
            int def = 0;
            // Base defence comes from UiMgr.PlayerProperty rather than Data.players, and the cast
            // to int truncates any fraction.
            def += (int)(UiMgr.self.PlayerProperty[RoleI].maxDefenseBase + UiMgr.self.PlayerProperty[RoleI].DefenseAddWithLevel * Data.self.savePlayers[RoleI].level);
            if (Data.self.savePetI >= 0)
            {
                Buff[] petBuffs = Data.self.pets[Data.self.savePetI].buffs;
                def += (int)Data.self.GetBuffTotalNum(petBuffs, Buff.Type.Defense, Data.self.savePetLevels[Data.self.savePetI]);
            }

            int defn = 0;
            if (RoleWingLevel <= 0)
            {
                Buff[] wingBuffs = Data.self.normalWings[Data.self.savePlayers[RoleI].normalWingI]._stages[Data.self.saveNormalWings[Data.self.savePlayers[RoleI].normalWingI].stageI]._buffs;
                defn += def + (int)Data.self.GetBuffTotalNum(wingBuffs, Buff.Type.Defense, RoleWingLevel + 1);
            }
            else
            {
                Buff[] wingBuffs = Data.self.normalWings[Data.self.savePlayers[RoleI].normalWingI]._stages[Data.self.saveNormalWings[Data.self.savePlayers[RoleI].normalWingI].stageI]._buffs;
                def += (int)Data.self.GetBuffTotalNum(wingBuffs, Buff.Type.Defense, RoleWingLevel);
                if (RoleWingLevel >= Data.self.normalWings[Data.self.savePlayers[RoleI].normalWingI]._stages[0].maxLevel)
                {
                    defn = def;
                }
                else
                {
                    defn = def + (int)Data.self.GetBuffNumAddWithLevel(wingBuffs, Buff.Type.Defense);

                }
            }
            curDef.text = def.ToString();
            nextDef.text = defn.ToString();
			
			
			curHp.text = AttributeMax.ToString();
			nextHp.text = AttributeMaxn.ToString();
			curDamage.text = attacker.ToString();
			nextDamage.text = (attackern).ToString();
			// Crit is shown scaled by 1000 and truncated: a ratio of 0.0525 displays as 52.
			curCritical.text = ((int)(CriticalRatio * 1000)).ToString();
			nextCritical.text = (((int)(CriticalRationn * 1000)).ToString());	
			
		}
		}
}
