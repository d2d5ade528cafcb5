/*
 * Fills the current and next-level HP, attack, critical and defense texts of the wing upgrade
 * panel. Each current value adds the player's or weapon's base stat, the active pet's buffs at the
 * pet's saved level, and the shown wing's buffs at its stage level. Each next value adds one
 * level's increment, stays equal at max level, or, for a level-0 wing, is the level-1 total.
 * setRoleProperty runs when the panel is enabled and after each upgradeNeed.SuccessAction.
 * Critical is the only float sum and is shown multiplied by 1000.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace WingUpgrade
{
    public class property : MonoBehaviour
    {
        public UnityEngine.UI.Text curHp;
        public UnityEngine.UI.Text curAttackHurt;
        public UnityEngine.UI.Text curCritHurt;
        public UnityEngine.UI.Text curDefense;
        
        public UnityEngine.UI.Text nextHp;
        public UnityEngine.UI.Text nextAttackHurt;
        public UnityEngine.UI.Text nextCritHurt;
        public UnityEngine.UI.Text nextDefense;

        private void Awake()
        {
            // Subscribing in Awake makes the texts refresh after every successful upgrade;
            // UiMgr.self.wingUpgrade and its upgradeNeed must exist before this component wakes.
            UiMgr.self.wingUpgrade.upgradeNeed.SuccessAction += setRoleProperty;
        }

        private void OnEnable()
        {
            setRoleProperty(null, EventArgs.Empty);
        }

        private void setRoleProperty(object sender, EventArgs e)
        {
            int playerI = Data.self.curPlayerI;
            // The wing index comes from the panel, so when a player has no wing, the random pick
            // is what gets shown here.
            int normalWingI = UiMgr.self.wingUpgrade.curWingI;
            // Level 0 selects the else branches below, where the wing adds nothing to the current
            // values.
            int wingLevel = Data.self.saveNormalWings[normalWingI].stageLevel;
            
            int nowHp = 0;
            // For example, base 100 with 10 per level at player level 3 gives 130.
            nowHp += Data.self.players[playerI].maxHpBase + Data.self.players[playerI].maxHpAddWithLevel * Data.self.savePlayers[playerI].level;
            
            
            // A negative savePetI means no pet, so pet buffs are skipped; otherwise they scale
            // with that pet's saved level.
            if (Data.self.savePetI >= 0)
            {
                var buffs = Data.self.pets[Data.self.savePetI].buffs;
                nowHp += (int)Data.self.GetBuffTotalNum(buffs,Buff.Type.MaxHp,Data.self.savePetLevels[Data.self.savePetI]);
            }

            int nextHp = 0;
            if (wingLevel > 0)
            {
                // Buffs come from the wing's saved stage, while the max-level check on the next
                // line always reads stage 0's maxLevel.
                var buffs = Data.self.normalWings[normalWingI]._stages[Data.self.saveNormalWings[normalWingI].stageI]._buffs;
                nowHp += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.MaxHp, wingLevel);
                // For example, nowHp 500 with an increment of 20 shows 520 as next; at maxLevel or
                // above, both texts match.
                nextHp = wingLevel >= Data.self.normalWings[normalWingI]._stages[0].maxLevel ? nowHp : (nowHp+(int)Data.self.GetBuffNumAddWithLevel(buffs,Buff.Type.MaxHp)) ;
            }
            else //    等级为0的属性，没有当前
            {
                var buffs = Data.self.normalWings[normalWingI]._stages[Data.self.saveNormalWings[normalWingI].stageI]._buffs;
                // nextHp starts at 0, so this equals the current value plus the wing's full buffs
                // at level 1.
                nextHp += nowHp + (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.MaxHp, wingLevel + 1);
            }
            
            curHp.text = nowHp.ToString();
            this.nextHp.text = nextHp.ToString();

            int nowAttack = 0;
            // weaponsLevel 1 to 5 maps to 0 to 4, and 6 wraps back to 0. weaponsLevel 7 gives 1,
            // and 0 gives -1 because the C# remainder keeps the sign.
            int weaponLevel = (Data.self.savePlayers[playerI].weaponsLevel- 1)  % 5;

            // Attack and crit both scale by weaponLevel, not by weaponsLevel directly.
            nowAttack += Data.self.players[playerI].weapons[Data.self.savePlayers[playerI].weaponI].attackBase + weaponLevel * Data.self.players[playerI].weapons[Data.self.savePlayers[playerI].weaponI].attackAddWithLevel;
            if (Data.self.savePetI >= 0)
            {
                var buffs = Data.self.pets[Data.self.savePetI].buffs;
                nowAttack += (int)Data.self.GetBuffTotalNum(buffs,Buff.Type.Attack,Data.self.savePetLevels[Data.self.savePetI]);
            }

            int nextAttack = 0;
            if (wingLevel > 0)
            {
                var buffs = Data.self.normalWings[normalWingI]._stages[Data.self.saveNormalWings[normalWingI].stageI]._buffs;
                nowAttack += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Attack, wingLevel);
                // Same rule as for HP: unchanged at maxLevel, otherwise one level's attack
                // increment is added.
                nextAttack = wingLevel >= Data.self.normalWings[normalWingI]._stages[0].maxLevel ? nowAttack : (nowAttack+(int)Data.self.GetBuffNumAddWithLevel(buffs,Buff.Type.Attack)) ;
            }
            else
            {
                var buffs = Data.self.normalWings[normalWingI]._stages[Data.self.saveNormalWings[normalWingI].stageI]._buffs;
                nextAttack += nowAttack + (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Attack, wingLevel + 1);
            }
            
            curAttackHurt.text = nowAttack.ToString();
            nextAttackHurt.text = nextAttack.ToString();

            // The value stays a float through all additions, so small rates are not cut off before
            // display.
            float nowCriticalHurt = 0;
            nowCriticalHurt += Data.self.players[playerI].weapons[Data.self.savePlayers[playerI].weaponI].critRateBase + weaponLevel * Data.self.players[playerI].weapons[Data.self.savePlayers[playerI].weaponI].critRateAddWithLevel;
            if (Data.self.savePetI >= 0)
            {
                var buffs = Data.self.pets[Data.self.savePetI].buffs;
                nowCriticalHurt += Data.self.GetBuffTotalNum(buffs,Buff.Type.Critical,Data.self.savePetLevels[Data.self.savePetI]);
            }

            float nextCriticalHurt = 0;
            if (wingLevel > 0)
            {
                var buffs = Data.self.normalWings[normalWingI]._stages[Data.self.saveNormalWings[normalWingI].stageI]._buffs;
                nowCriticalHurt += Data.self.GetBuffTotalNum(buffs, Buff.Type.Critical, wingLevel);
                nextCriticalHurt = (wingLevel >= Data.self.normalWings[normalWingI]._stages[0].maxLevel) ? nowCriticalHurt : (nowCriticalHurt+Data.self.GetBuffNumAddWithLevel(buffs,Buff.Type.Critical)) ;
            }
            else
            {
                var buffs = Data.self.normalWings[normalWingI]._stages[Data.self.saveNormalWings[normalWingI].stageI]._buffs;
                nextCriticalHurt += nowCriticalHurt + Data.self.GetBuffTotalNum(buffs, Buff.Type.Critical, wingLevel + 1);
            }
            
            // Scaled by 1000 and truncated, so 0.1234 shows as 123.
            curCritHurt.text = (((int)(nowCriticalHurt*1000))).ToString();
            nextCritHurt.text = (((int)(nextCriticalHurt*1000))).ToString();
            
            int nowDefense = 0;

            // Defense base and growth come from UiMgr.self.PlayerProperty, not Data.self.players,
            // and the sum is truncated to int once.
            nowDefense += (int)(UiMgr.self.PlayerProperty[playerI].maxDefenseBase + UiMgr.self.PlayerProperty[playerI].DefenseAddWithLevel *  Data.self.savePlayers[playerI].level);
            
            if (Data.self.savePetI >= 0)
            {
                var buffs = Data.self.pets[Data.self.savePetI].buffs;
                nowDefense += (int)Data.self.GetBuffTotalNum(buffs,Buff.Type.Defense,Data.self.savePetLevels[Data.self.savePetI]);
            }

            int nextDefense = 0;
            if (wingLevel > 0)
            {
                var buffs = Data.self.normalWings[normalWingI]._stages[Data.self.saveNormalWings[normalWingI].stageI]._buffs;
                nowDefense += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Defense, wingLevel);
                // Same next-level rule as for HP and attack, using the Defense buff increment.
                nextDefense = wingLevel >= Data.self.normalWings[normalWingI]._stages[0].maxLevel ? nowDefense : (nowDefense+(int)Data.self.GetBuffNumAddWithLevel(buffs,Buff.Type.Defense)) ;
            }
            else
            {
                var buffs = Data.self.normalWings[normalWingI]._stages[Data.self.saveNormalWings[normalWingI].stageI]._buffs;
                // For a level-0 wing, next defense is the current value plus the wing's level-1
                // total.
                nextDefense += nowDefense + (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Defense, wingLevel + 1);
            }
            
            curDefense.text = nowDefense.ToString();
            this.nextDefense.text = nextDefense.ToString();
        }
        
    }
}
