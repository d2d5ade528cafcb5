/*
 * Shows previews of the selected character's current weapon and the one after it in two slots,
 * rebuilding both whenever the player or the equipped weapon index changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace WeaponUpPanel
{
    //穿的武器的容器
    public class Weapons : MonoBehaviour
    {
        //选中的主角编号，用来区分
        int selectRoleNum = -1;
        int selectWeaponNum = -1;
        int WeaponLevel;

        /// <summary>
        /// Slot 0 holds the current weapon and slot 1 the next one; old clones are destroyed before
        /// new ones are made.
        /// </summary>
        Transform[] WeaponsClone = new Transform[2];

        [Serializable]
        public class RoleWeaponPrefab
        {
            public Transform[] WeaponPrefabs;
        }

        //包含所有武器和主角的
        [Serializable]
        public class WeaponPrefab
        {
            /// <summary>
            /// Indexed first by role, then by weapon index.
            /// </summary>
            public RoleWeaponPrefab[] Prefabs;
        }

        public WeaponPrefab weaponPrefab;
        public Transform[] WeaponPos;

        void Update() {
            // The || short-circuits, so the saved weapon index is read only once the cached role
            // equals the current one.
            if (selectRoleNum != Data.self.curPlayerI || selectWeaponNum != Data.self.savePlayers[selectRoleNum].weaponI) {
                showWeapon();
            }
        }

        void showWeapon() {
            selectRoleNum = Data.self.curPlayerI;
            selectWeaponNum = (int)Data.self.savePlayers[selectRoleNum].weaponI;

            for (int i = 0; i < 2; i++) {
                if (WeaponsClone[i]) {
                    Destroy(WeaponsClone[i].gameObject);
                }
                // Slot 1 normally shows the next weapon. weaponI 2 loads prefabs 2 and 3, while
                // weaponI 4 loads prefab 4 twice because index 5 is replaced by 4.
                WeaponsClone[i] = Instantiate(weaponPrefab.Prefabs[selectRoleNum].WeaponPrefabs[selectWeaponNum + i != 5 ? selectWeaponNum + i : 4]);
                // Passing false keeps the prefab's local layout relative to its slot.
                WeaponsClone[i].SetParent(WeaponPos[i], false);
                BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(this.gameObject, WeaponsClone[i].gameObject);
            }
        }
    }
}
