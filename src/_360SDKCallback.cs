/*
 * On login success, saves the second-login flag and hides a start-panel button.
 */
using UnityEngine;

public class _360SDKCallback : MonoBehaviour {

    public void LoginQHSuccess() {
        Data.self.saveIsSecondLogin = true;
        Data.self.SetSaveData();
        UiMgr.self.startPanel.SetHide360Btn();
    }
}
