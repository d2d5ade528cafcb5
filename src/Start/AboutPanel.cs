/*
 * About panel that on Android fills its text from Payment.GetAbout once at Start, and while
 * enabled registers closePanel as the newest UiMgr panel action.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public class AboutPanel : MonoBehaviour
    {
        public Text aboutText;

        void Start()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                aboutText.text = Payment.self.GetAbout();
            }
        }

        // Update is called once per frame
        void Update()
        {
	
        }

        void OnEnable()
        {
            UiMgr.self.PanelAction.Add(delegate()
            {
                closePanel();
            });
        }

        void OnDisable()
        {
            // Removes the last action rather than its own, which matches only while panels close
            // in the order they opened.
            if (UiMgr.self.PanelAction.Count >= 1)
            {
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
            }
        }

        public void closePanel()
        {
            this.gameObject.SetActive(false);
        }

    }
}
