/*
 * Shows the pet-food cost of the selected pet's next level whenever AvatarShow fires, and hides
 * itself for locked pets or pets at or above maxLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace PetPanel
{
    public class FoodNeed : MonoBehaviour
    {
        public Text petFoodNeed;
        int tempSelectNum;
        int petLevel;
        int upCostPetFood;
        upPetNeedCost cost;

        void Awake()
        {
            UiMgr.self.PetPanelTF.midPetCtl.AvatarShow += ShowFoodNeed;
        }
        // Use this for initialization
        void Start()
        {

        }
        void ShowFoodNeed(object sender, System.EventArgs e)
        {
            tempSelectNum = UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum;
            petLevel = Data.self.savePetLevels[tempSelectNum];
            cost = UiMgr.self.upPetCost[tempSelectNum];
            if (petLevel <= 0 || petLevel >= UiMgr.self.upPetCost[tempSelectNum].maxLevel)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
                // The cost grows geometrically as petFoodBase times costCliff to the power (level
                // minus one), truncated by the int cast. For example, base 100, cliff 1.5 and
                // level 3 give 225, and level 1 gives the base.
                upCostPetFood = (int)(cost.petFoodBase * Mathf.Pow(cost.costCliff, petLevel - 1));
                petFoodNeed.text = "升级所需:"+upCostPetFood.ToString();
            }
        }
    }
}
