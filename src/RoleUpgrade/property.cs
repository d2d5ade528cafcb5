/*
 * Fills the current and next-level labels for hit points, defense and skill damage of the current
 * character. It recomputes on every enable and again on each btnCtl.SuccessAction of the role
 * upgrade panel, which it subscribes to in Awake. Hit points and defense each add up the equipped
 * pet's buffs, the buffs of the equipped wing's stage, and the character's base-plus-per-level
 * value. Skill damage comes from playerStats.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

namespace RoleUpgrade{
    public class property : MonoBehaviour {
        public Text curHp;
        public Text curSkillHurt;
        public Text curDefense;
        public Text nextHp;
        public Text nextSkillHurt;
        public Text nextDefense;

        void Awake() {
            UiMgr.self.roleUpgrade.btnCtl.SuccessAction+=setRoleProperty;
        }

        void OnEnable() {
            setRoleProperty(null, System.EventArgs.Empty);
        }

        void setRoleProperty(object sender,EventArgs e) {
            int playerI = Data.self.curPlayerI;
            int curPlayerLevel = (int)Data.self.savePlayers[playerI].level;
            int wingI = (int)Data.self.savePlayers[playerI].normalWingI;
            int maxLevel = UiMgr.self.PlayerProperty[playerI].RoleMaxlevel;

            
            int curHpMax = 0;
            
            // A savePetI below zero means no pet is equipped, so the pet buff term is skipped.
            if ((int)Data.self.savePetI >= 0) {
                Buff[] buffs = Data.self.pets[(int)Data.self.savePetI].buffs;
                curHpMax += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.MaxHp, (int)Data.self.savePetLevels[(int)Data.self.savePetI]);
            }
            // A wing counts only when an index is set and its stageLevel is above zero. Its buffs
            // come from the saved stage and are scaled by stageLevel.
            if (wingI >= 0 && (int)Data.self.saveNormalWings[wingI].stageLevel > 0) {
                Buff[] buffs = Data.self.normalWings[wingI]._stages[(int)Data.self.saveNormalWings[wingI].stageI]._buffs;
                curHpMax += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.MaxHp, (int)Data.self.saveNormalWings[wingI].stageLevel);
            }
            // For example, maxHpBase 100, maxHpAddWithLevel 20, level 3 and no buffs give 160 now
            // and 180 at the next level.
            curHpMax += Data.self.players[playerI].maxHpBase + Data.self.players[playerI].maxHpAddWithLevel * (int)Data.self.savePlayers[playerI].level;

            // At or above RoleMaxlevel the next value equals the current one, so no gain is shown.
            int nextHpMax= curPlayerLevel >= maxLevel? curHpMax: curHpMax + Data.self.players[playerI].maxHpAddWithLevel;
            
            curHp.text = curHpMax.ToString();
            nextHp.text = nextHpMax.ToString();

            int curDefenseNum = 0;
            if ((int)Data.self.savePetI >= 0) {
                Buff[] buffs = Data.self.pets[(int)Data.self.savePetI].buffs;
                curDefenseNum += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Defense, (int)Data.self.savePetLevels[(int)Data.self.savePetI]);
            }
            if (wingI >= 0 && (int)Data.self.saveNormalWings[wingI].stageLevel > 0) {
                Buff[] buffs = Data.self.normalWings[wingI]._stages[(int)Data.self.saveNormalWings[wingI].stageI]._buffs;
                curDefenseNum += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Defense, (int)Data.self.saveNormalWings[wingI].stageLevel);
            }
            // The defense base and per-level gain come from UiMgr.self.PlayerProperty rather than
            // Data.self.players, as hit points do. The sum is truncated to an int.
            curDefenseNum += (int)(UiMgr.self.PlayerProperty[playerI].maxDefenseBase +
            UiMgr.self.PlayerProperty[playerI].DefenseAddWithLevel * (int)Data.self.savePlayers[playerI].level);
            int nextDefenseNum = curPlayerLevel>=maxLevel ? curDefenseNum: curDefenseNum+(int)UiMgr.self.PlayerProperty[playerI].DefenseAddWithLevel;
            curDefense.text = curDefenseNum.ToString();
            nextDefense.text =nextDefenseNum.ToString();

            
            float curHurt = UiMgr.self.playerStats[playerI].curSkillHurt;
            float nextHurt = curHurt + UiMgr.self.PlayerProperty[playerI].SkillHurtAddWithLevel;
            // This applies the same level cap as above, with the comparison written the other way
            // round.
            nextHurt = curPlayerLevel < maxLevel ? nextHurt : curHurt;
            curSkillHurt.text = curHurt.ToString();
            nextSkillHurt.text = nextHurt.ToString();
        }
    }
}
