/*
 * Opens and closes the weapon upgrade panel and keeps it in step with UiMgr's shared navigation
 * lists and the tutorial. OnEnable appends a position entry and a back action, and OnDisable
 * removes the last entry of each, so every opening must be matched by a closing. Back clears the
 * navigation flags, plays the back sound and deactivates the panel, which in turn runs OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WeaponUpPanel
{
    public class WeaponUpPanel : MonoBehaviour
    {
        public int[] weaponItemId;
        int selectWeaponLevel;

        public Transform vipPanel;

        void OnEnable()
        {
            // Both tutorial steps are checked when the panel opens and again in Back.
            UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.WeaponUp);
            UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.WeaponFreeAdvance);

            UiMgr.self.UiPos.Add(LogUiPos.WeaponUp);
            // The appended action lets a shared back handler close this panel through Back.
            UiMgr.self.PanelAction.Add(() =>
            {
                Back();
            });
            // The tutorial overlay is hidden while the panel is open; Back shows it again together
            // with its hand pointer.
            if (UiMgr.self.teachPanel.isTeaching)
            {
                UiMgr.self.teachPanel.gameObject.SetActive(false);
            }
        }

        public void showWeaponPanelNormal() {
            gameObject.SetActive(true);
        }

        public void showWeaponPanelFromStrong(int curPlayerI)
        {
            // The player index is set before activation so that OnEnable and the stat and weapon
            // views read the chosen character.
            Data.self.curPlayerI = curPlayerI;
            gameObject.SetActive(true);
        }

        void OnDisable()
        {
            // The role preview is refreshed only when the role-select panel is showing and no
            // tutorial is running.
            if (UiMgr.self.selectRolePanel.gameObject.activeSelf &&!UiMgr.self.teachPanel.isTeaching)
            {
                UiMgr.self.selectRolePanel.roles.ShowRole(Data.self.curPlayerI);
            }
            if (UiMgr.self.UiPos.Count >= 1)
            {
                UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
            }
            if (UiMgr.self.PanelAction.Count >= 1)
            {
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
            }
        }

        public void Back()
        {
            UiMgr.self.isFromSelectRole = false;
            UiMgr.self.isFromStrong = false;
            UiMgr.self.isFromWeaponUp = false;
            UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.WeaponUp);
            UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.WeaponFreeAdvance);
            Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
            // Background audio is stopped only if the death panel is showing behind this one.
            if (UiMgr.self.DeadPanelTF.gameObject.activeSelf)
            {
                Data.self.bgAS.Stop();
            }
            this.gameObject.SetActive(false);
            if (UiMgr.self.teachPanel.isTeaching)
            {
                UiMgr.self.teachPanel.gameObject.SetActive(true);
                UiMgr.self.teachPanel.handDoScale.gameObject.SetActive(true);
            }
        }

        public void goGift()
        {
                UiMgr.self.isFromStrong = false;
                // Records a page-navigation entry from this panel to the VIP page before opening
                // the gift panel.
                PageLog curPageLog = new PageLog();
                curPageLog.type = 1;
                curPageLog.OriPage = "武器强化界面";
                curPageLog.GoalPage = "尊贵VIP界面";
                curPageLog.remark = string.Empty;
                Logment.self.setPageGoto(curPageLog);
                UiMgr.self.giftPanel.gameObject.SetActive(true);
                Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        }
    }
}
