/*
 * Collects a code from an input field and hands its text to AldeniaSDKMgr.self.getCdKey. While
 * shown, the panel pushes a close callback onto UiMgr.self.PanelAction, and when hidden it drops
 * the last entry.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Start
{
    public class CdkeyPanel : MonoBehaviour
    {
        public InputField cdkeyInput;
        void Start()
        {

        }

        void Update()
        {

        }
        void OnEnable()
        {
            // Cleared on every enable, so a code typed earlier does not come back when the panel
            // reopens.
            cdkeyInput.text = string.Empty;
            UiMgr.self.PanelAction.Add(() =>
            {
                closePanel();
            });
        }
        void OnDisable()
        {
            if (UiMgr.self.PanelAction.Count >= 1)
            {
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
            }
        }
        public void getCdKeyBack()
        {
            AldeniaSDKMgr.self.getCdKey(cdkeyInput.text);
        }
        public void closePanel()
        {
            gameObject.SetActive(false);
        }
    }
}
