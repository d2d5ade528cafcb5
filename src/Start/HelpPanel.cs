/*
 * Shows help text. Like the other panels, it pushes a close callback onto UiMgr.self.PanelAction
 * when enabled and removes the last entry when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Start
{
    public class HelpPanel : MonoBehaviour
    {
        public Text helpText;
        void Start()
        {
            // The text is fetched from Payment only on Android; on other platforms the Text keeps
            // its scene value. Start runs once, so enabling the panel again does not refresh it.
            if (Application.platform == RuntimePlatform.Android)
            {
                helpText.text = Payment.self.GetHelp();
            }
        }

        void Update()
        {

        }
        void OnEnable()
        {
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
        public void closePanel()
        {
            gameObject.SetActive(false);
        }
    }
}
