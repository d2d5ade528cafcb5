/*
 * Wing upgrade panel that previews the current player's wing. On enable it reads the player,
 * weapon and wing indexes from save data, shows the level, upgradeNeed, proper and feather
 * sub-panels, rebuilds the role preview under RolePos, and pushes a close callback onto
 * UiMgr.self.PanelAction. On disable it pops the last PanelAction entry and clears isFromStrong.
 * OpenPanel logs the page jump unless the panel was opened from chapter select, then activates the
 * object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace WingUpgrade
{
    public class WingUpgrade : MonoBehaviour
    {
        public Transform RolePos;
        private int curPlayerI;
        private int curWeaponI;
        public int curWingI;
        private Transform roleTF;
        private Animator _animator;

        public Level level;
        public UpgradeNeed upgradeNeed;
        public property proper;
        public Feather feather;
        
        private void OnEnable()
        {
            GetValue();
            CloneTF();
            
            UiMgr.self.PanelAction.Add(() => { close(); });
        }
        
        private void CloneTF()
        {
            if (roleTF)
            {
                Destroy(roleTF.gameObject);
            }
            
            roleTF =UiMgr.self.CloneRole(curPlayerI,RolePos,transform);
            // The weapon and wing are cloned onto roleTF, so the role must be cloned first.
            UiMgr.self.CloneWeapon(curPlayerI,curWeaponI,roleTF,transform);
            UiMgr.self.CloneWing(curPlayerI,curWingI,roleTF,transform);            
        }

        private void OnDisable()
        {
            UiMgr.self.isFromStrong = false;
            if (UiMgr.self.PanelAction.Count >= 1)
            {
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count-1);
            }
        }
        
        private void GetValue()
        {
            curPlayerI = Data.self.curPlayerI;
            curWeaponI = Data.self.savePlayers[curPlayerI].weaponI;
            curWingI = Data.self.savePlayers[curPlayerI].normalWingI;
            
            // -1 is read as no saved wing, so the preview shows a random index from 1 to 4; the
            // integer Range excludes 5.
            if (curWingI == -1)
            {
                curWingI = UnityEngine.Random.Range(1, 5);
            }

            // curWingI is set before the sub-panels are shown because property reads it in its own
            // OnEnable.
            CtlPanel(true);
        }
        
        private void CtlPanel(bool IsOpen)
        {
            level.gameObject.SetActive(IsOpen);
            upgradeNeed.gameObject.SetActive(IsOpen);
            proper.gameObject.SetActive(IsOpen);
            feather.gameObject.SetActive(IsOpen);

        }
        
        public void close()
        {
            CtlPanel(false);
            gameObject.SetActive(false);
            
        }

        public void OpenPanel()
        {
            if (!UiMgr.self.isFromChapterSelect)
            {
                PageLog page = new PageLog();
                page.type = 1;
                page.OriPage = "翅膀选择界面";
                page.GoalPage = "翅膀升级";
                // The remark logs the saved wing index, which may still be -1, not the random
                // preview pick.
                page.remark = Data.self.savePlayers[Data.self.curPlayerI].normalWingI.ToString();
                Logment.self.setPageGoto(page);
            }

            gameObject.SetActive(true);
        }
    }
}
