/*
 * Shop screen that pauses the game while open and registers itself on UiMgr's UiPos and
 * PanelAction lists, popping the last entry of each when disabled. SetShowShop opens it in pack
 * mode and ShowShop in coin/diamond mode; Close reverses either and resumes time. Start builds a
 * preview of role 1 with weapon and wing 4, which the drag handlers rotate.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ShopPanel
{
    public class ShopPanel : MonoBehaviour
    {
        public CoinDiamond coinDiamond;
        public Pack pack;
        public Recommend recommend;
        public Transform RolePos;
        public Transform PetItem;
        public AudioClip playerAC;
        private float LastMousePositionX; 

        void OnEnable()
        {
            TimeScaleTool.SetPause(true);

            // The pack's state at enable time picks the log position, so callers must set the pack
            // before activating this object; SetShowShop does, ShowShop does not.
            if (UiMgr.self.shopPanel.pack.gameObject.activeSelf)
            {
                UiMgr.self.UiPos.Add(LogUiPos.Player1Shop);
            }
            else
            {
                UiMgr.self.UiPos.Add(LogUiPos.Shop);
            }
            // Registers Close as the newest panel action; OnDisable removes the last entry, so
            // this relies on panels opening and closing in stack order.
            UiMgr.self.PanelAction.Add(delegate()
            {
                Close();
            });
            Data.self.SetPlaySpeakAC(playerAC);
            // The tutorial overlay is hidden while the shop is open and restored in Close.
            if (UiMgr.self.teachPanel.isTeaching)
            {
                UiMgr.self.teachPanel.gameObject.SetActive(false);
            }
        }

        void OnDisable()
        {
            UiMgr.self.isFromWinPanel = false;
            // Count guards keep the pops from failing on an empty list.
            if (UiMgr.self.UiPos.Count >= 1)
            {
                UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
            }
            if (UiMgr.self.PanelAction.Count >= 1)
            {
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
            }
        }

        void Start()
        {
            // Start runs only the first time this panel is enabled, so the preview is built once;
            // weapon and wing attach to the returned role transform.
            Transform roleTF = UiMgr.self.CloneRole(1, RolePos, this.transform);
            UiMgr.self.CloneWeapon(1, 4, roleTF, this.transform);
            UiMgr.self.CloneWing(1, 4, roleTF, this.transform);
        }

        public void SetShowShop()
        {
            PetItem.gameObject.SetActive(false);
            UiMgr.self.shopPanel.pack.gameObject.SetActive(true);
            this.gameObject.SetActive(true);
            UiMgr.self.shopPanel.coinDiamond.gameObject.SetActive(false);
            StartBag.self.gameObject.SetActive(false);
        }

        public void ShowShop()
        {
            this.gameObject.SetActive(true);
            UiMgr.self.shopPanel.pack.gameObject.SetActive(false);
            UiMgr.self.shopPanel.coinDiamond.gameObject.SetActive(true);
            PetItem.gameObject.SetActive(true);

        }

        public void Close()
        {
            UiMgr.self.isFromShop = false;

            TimeScaleTool.SetPause(false);
            Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
            // Pack state is read before deactivation because it is needed afterwards; deactivating
            // this object runs OnDisable, which pops the UI lists.
            bool wasPackShown = UiMgr.self.shopPanel.pack.gameObject.activeSelf;
            this.gameObject.SetActive(false);
            UiMgr.self.shopPanel.pack.gameObject.SetActive(false);
            UiMgr.self.shopPanel.coinDiamond.gameObject.SetActive(true);
            StartBag.self.gameObject.SetActive(true);

            if (wasPackShown && UiMgr.self.selectRolePanel.gameObject.activeSelf)
            {
                UiMgr.self.selectRolePanel.roles.ShowRole(0);
            }
            if (UiMgr.self.teachPanel.isTeaching)
            {
                UiMgr.self.teachPanel.gameObject.SetActive(true);
                UiMgr.self.teachPanel.handDoScale.gameObject.SetActive(true);
            }
        }	

        public void SetBeginDrag(BaseEventData baseEventData){
            LastMousePositionX = Input.mousePosition.x;
        }

        /// <summary>
        /// Rotates the selected object's first child about Y by 0.2 degrees per pixel of horizontal
        /// drag, opposite to the drag; a 50-pixel drag right turns it -10 degrees. The last
        /// position is updated each event so deltas do not accumulate.
        /// </summary>
        public void SetDrag(BaseEventData baseEventData){
            Transform drag = baseEventData.selectedObject.transform.GetChild (0);

			float deltaX;
			deltaX = Input.mousePosition.x - LastMousePositionX;
			drag.eulerAngles += new Vector3 (0, -deltaX, 0) * 0.2f;
            LastMousePositionX = Input.mousePosition.x;
           
        }
    }
}
