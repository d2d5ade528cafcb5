/*
 * Shows a single message. SetTip sets the text and activates the panel, whose enable pushes
 * closeTip onto UiMgr.self.PanelAction, and closing pops the last entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipPanel : MonoBehaviour
{
    public Text tipText;

    void Start()
    {

    }

    void OnEnable()
    {
        UiMgr.self.PanelAction.Add(() =>
        {
            closeTip();
        });
    }
    void OnDisable()
    {
        if (UiMgr.self.PanelAction.Count >= 1)
        {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }

    public void SetTip(string tipStr)
    {
        tipText.text = tipStr;
        // The text is set before activation. If the panel is already active, only the text changes
        // and no callback is pushed.
        gameObject.SetActive(true);
    }
    public void closeTip()
    {
        gameObject.SetActive(false);
    }
}
