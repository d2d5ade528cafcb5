/*
 * Activity button that on click sends the endless wave count, daily and total payment, and passed
 * chapter index plus one to the SDK manager as ints, then opens the activity page.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public class Activity : MonoBehaviour
    {
        public Button activityBtn;

        void Awake()
        {
            activityBtn.onClick.AddListener(SetActivity);
        }

        public void SetActivity()
        {
            AldeniaSDKMgr.self.SetRefreshData((int)Data.self.saveAttackEndlessConvertWaveNum, (int)Data.self.saveDayPayRmbNum, (int)Data.self.saveAllPayRmbNum, (int)Data.self.savePassChapterI + 1);

            AldeniaSDKMgr.self.SetShowActivityPage();
        }
    }
}
