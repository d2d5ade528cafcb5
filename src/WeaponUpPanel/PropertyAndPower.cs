/*
 * Shows the selected character's current and next-level weapon stats (attack, critical rate and
 * armor penetration) and their fighting power on the weapon upgrade panel. setRoleProperty does
 * all the work. It reads the current player, weapon index and weapon level from Data.self and adds
 * attack and critical bonuses from the chosen pet and the equipped wing stage. It then writes
 * every text and draws the power digits. Awake runs it once, and Update runs it again whenever the
 * selected player index or the saved weapon level no longer matches the cached one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WeaponUpPanel
{
    public class PropertyAndPower : MonoBehaviour
    {
        int selectRoleNum;
        int normalWingI;
        int selectWeaponNum;

        /// <summary>
        /// Total weapon level as saved, cached so Update can detect an upgrade. selectWeaponLevel
        /// is its 0-based step inside a five-level tier.
        /// </summary>
        int tempLvl;
        int selectWeaponLevel;

        public Text curDamage;
        public Text curCritical;
        public Text curArp;

        public Text nextDamage;
        public Text nextCritical;
        public Text nextArp;

        /// <summary>
        /// Digit images that UiMgr.SetImageNumber fills with the fighting power.
        /// </summary>
        public Image[] powerNumSmall;

        private void Awake()
        {
            setRoleProperty();
        }

        void Update()
        {
            // The player test comes first, so a switch of character triggers a refresh before the
            // cached index is used to read the level.
            if (selectRoleNum != Data.self.curPlayerI || tempLvl!=Data.self.savePlayers[selectRoleNum].weaponsLevel)
            {
                setRoleProperty();
            }
        }
        void setRoleProperty()
        {
            selectRoleNum = Data.self.curPlayerI;
            normalWingI = Data.self.savePlayers[selectRoleNum].normalWingI;
            selectWeaponNum = Data.self.savePlayers[selectRoleNum].weaponI;
            tempLvl = Data.self.savePlayers[selectRoleNum].weaponsLevel;
            // Level 7 gives step 1; levels 5, 10, 15 and 20 give step 4, the last step of a tier.
            selectWeaponLevel = (tempLvl - 1) % 5;

            int attackAdd = 0;
            float CriticalAdd = 0;
            float arpAdd = 0;

            // The pet bonus counts only when a pet is chosen (index 0 or above). It is evaluated
            // at that pet's saved level and truncated to int before it is added.
            if (Data.self.savePetI >= 0)
            {
                Buff[] buffs = Data.self.pets[Data.self.savePetI].buffs;
                float addNum = Data.self.GetBuffTotalNum(buffs, Buff.Type.Attack, Data.self.savePetLevels[Data.self.savePetI]);
                attackAdd += (int)addNum;
            }

            // Wing buffs come from the wing's current stage and count only while a wing is
            // equipped and its stage level is above zero.
            if (normalWingI >= 0 && Data.self.saveNormalWings[normalWingI].stageLevel > 0)
            {
                Buff[] stageBuffs = Data.self.normalWings[normalWingI]._stages[Data.self.saveNormalWings[normalWingI].stageI]._buffs;
                float normalWingAddNum = Data.self.GetBuffTotalNum(stageBuffs, Buff.Type.Attack, Data.self.saveNormalWings[normalWingI].stageLevel);
                attackAdd += (int)normalWingAddNum;
            }

            // Attack is the bonuses plus weapon base plus growth times tier step. For example,
            // bonus 5, base 100, growth 10 and level 8 (step 2) give 125.
            int curTotalAttack = attackAdd + (Data.self.players[selectRoleNum].weapons[selectWeaponNum].attackBase + Data.self.players[selectRoleNum].weapons[selectWeaponNum].attackAddWithLevel * selectWeaponLevel);
            int nextTotalAttack = 0;

            // Level 25 is treated as the cap, so the preview repeats the current value.
            if (tempLvl >= 25) {
                nextTotalAttack = curTotalAttack;
            } else {
                // At the last step of a tier the next level moves to the next weapon in the list.
                // tempLvl % 5 is 0 there, so the preview is that weapon's base plus the same
                // bonuses.
                if (selectWeaponLevel == 4){
                    nextTotalAttack = attackAdd + Data.self.players[selectRoleNum].weapons[selectWeaponNum + 1].attackBase + Data.self.players[selectRoleNum].weapons[selectWeaponNum + 1].attackAddWithLevel * (tempLvl % 5);
                } else {
                    nextTotalAttack = curTotalAttack + Data.self.players[selectRoleNum].weapons[selectWeaponNum].attackAddWithLevel;
                }
            }

            curDamage.text = curTotalAttack.ToString();
            nextDamage.text =nextTotalAttack.ToString();

            if (Data.self.savePetI >= 0)
            {
                Buff[] buffs = Data.self.pets[Data.self.savePetI].buffs;
                float addRate = Data.self.GetBuffTotalNum(buffs, Buff.Type.Critical, Data.self.savePetLevels[Data.self.savePetI]);
                CriticalAdd += addRate;
            }
            if (normalWingI >= 0 && Data.self.saveNormalWings[normalWingI].stageLevel > 0)
            {
                Buff[] stageBuffs = Data.self.normalWings[normalWingI]._stages[Data.self.saveNormalWings[normalWingI].stageI]._buffs;
                float normalWingAddRate = Data.self.GetBuffTotalNum(stageBuffs, Buff.Type.Critical, Data.self.saveNormalWings[normalWingI].stageLevel);
                CriticalAdd += normalWingAddRate;
            }

            float curTotalCriticalRate = CriticalAdd + (Data.self.players[selectRoleNum].weapons[selectWeaponNum].critRateBase + Data.self.players[selectRoleNum].weapons[selectWeaponNum].critRateAddWithLevel * selectWeaponLevel);
            float nextTotalCriticalRate = 0;
            if (tempLvl >= 25)
            {
                nextTotalCriticalRate = curTotalCriticalRate;
            }else {
                if (selectWeaponLevel == 4)
                {
                    nextTotalCriticalRate = CriticalAdd + (Data.self.players[selectRoleNum].weapons[selectWeaponNum + 1].critRateBase + 
                    Data.self.players[selectRoleNum].weapons[selectWeaponNum + 1].critRateAddWithLevel * (tempLvl % 5));
                }
                else {
                    nextTotalCriticalRate = curTotalCriticalRate + Data.self.players[selectRoleNum].weapons[selectWeaponNum].critRateAddWithLevel;
                }
            }

            // Rates are shown multiplied by 1000 and truncated, so 0.0456 displays as 45.
            curCritical.text = ((int)(curTotalCriticalRate * 1000)).ToString();
            nextCritical.text =((int)(nextTotalCriticalRate * 1000)).ToString();

            float arpbase = UiMgr.self.PlayerProperty[selectRoleNum].WeaponProperty[selectWeaponNum].arpBase;
            float arpAddWithLevel = UiMgr.self.PlayerProperty[selectRoleNum].WeaponProperty[selectWeaponNum].arpAddWithLevel;
            float nextArp = 0;
            // Armor penetration grows with the total level, not the tier step, and its values come
            // from UiMgr.self.PlayerProperty. For example, base 3, growth 0.5 and level 7 give 6.
            int curArp = (int)(arpbase + tempLvl * arpAddWithLevel);
            if (tempLvl >= 25)
            {
                nextArp = curArp;
            }
            else
            {
                if (selectWeaponLevel == 4)
                {

                    arpbase = UiMgr.self.PlayerProperty[selectRoleNum].WeaponProperty[selectWeaponNum + 1].arpBase;
                    arpAddWithLevel = UiMgr.self.PlayerProperty[selectRoleNum].WeaponProperty[selectWeaponNum + 1].arpAddWithLevel;
                    // Crossing into the next weapon uses that weapon's base and growth at level
                    // tempLvl + 1.
                    nextArp = (int)(arpbase + (tempLvl + 1) * arpAddWithLevel);
                }
                else {
                    // nextArp is a float, so it can display a fraction: 6 + 0.5 shows 6.5.
                    nextArp = curArp + arpAddWithLevel;
                }
            }
            this.curArp.text = curArp.ToString();
            this.nextArp.text = nextArp.ToString();

            // Fighting power is read as already computed in UiMgr and drawn in green digit
            // sprites.
            int currFightingPower = UiMgr.self.playerStats[selectRoleNum].FightingPower;

            UiMgr.self.SetImageNumber(currFightingPower, powerNumSmall, UiMgr.NumSpriteEnum.Green,false,false);
        }
    }
}
