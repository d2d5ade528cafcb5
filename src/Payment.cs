/*
 * Routes purchases through a payment SDK on Android and grants them immediately on other
 * platforms. SetBuy stores the callbacks and pay point, sets isPaying so later purchases are
 * ignored, and starts a charge. The SDK's string reply arrives in handleResult, which on success
 * records spending from the price table and runs the success callback, then clears isPaying. The
 * instance persists across scene loads and is reached through self. The other methods query the
 * SDK or its Java class for audio, about and help text, exit and extra games.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Payment : MonoBehaviour
{
    public static Payment self;

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        PaymentSDK.getInstance.initPaymentSDK();
        PaymentSDK.getInstance.setHandleName("JavaInterface");
    }

    void Start()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        // On Android the SDK's music flag sets the start panel's audio state.
        if (!PaymentSDK.getInstance.isMusic())
        {
            UiMgr.self.startPanel.buttonClick.refreshAudio(false);
        }
        else
        {
            UiMgr.self.startPanel.buttonClick.refreshAudio(true);
        }
    }

    //支付是否成功
    System.Action paySucceedAction;
    System.Action payLoseAction;
    [System.NonSerialized]
    public bool isPaying;

    public void handleResult(string result)
    {
        // Only the string "1" counts as success; any other result runs the failure callback if one
        // was given.
        if (result == "1")
        {
            Data.self.saveLastPayDayOfYear = System.DateTime.Now.DayOfYear;

            // GetRmb's price is cast to int, so 6.5 adds 6, and an unknown pay point adds 0.
            Data.self.saveDayPayRmbNum += (int)GetRmb(payPointI);
            Data.self.saveAllPayRmbNum += (int)GetRmb(payPointI);
            paySucceedAction();
            if (payPointI != 32)
            {
                Data.self.savePayNum++;
            }
        }
        else if (payLoseAction != null)
        {
            payLoseAction();
        }
        // Cleared after success and failure alike, so the next SetBuy is accepted.
        isPaying = false;
    }

    float GetRmb(int payPointI)
    {
        if (ReadData.self.DicData.ContainsKey(payPointI))
        {
            return ReadData.self.DicData[payPointI].Price;
        }
        else
        {
            return 0;
        }
    }

    int payPointI;

    /// <summary>
    /// Clears the failure callback, so a failed charge only resets isPaying. Off Android the
    /// success action runs at once, and savePayNum grows unless the pay point is 32.
    /// </summary>
    public void SetBuy(int index, System.Action succeedAction)
    {
        Data.self.isGiftAlreadyBuy = true;
        if (isPaying)
        {
            return;
        }
        payPointI = index;

        if (Application.platform == RuntimePlatform.Android)
        {
            paySucceedAction = succeedAction;
            payLoseAction = null;
            isPaying = true;
            PaymentSDK.getInstance.doCharge(index);
        }
        else
        {
            succeedAction();
            if (payPointI != 32)
            {
                Data.self.savePayNum++;
            }
        }
    }

    /// <summary>
    /// Off Android, succeedAction runs immediately but is not counted in savePayNum, unlike the
    /// two-argument form.
    /// </summary>
    public void SetBuy(int index, System.Action succeedAction, System.Action loseAction)
    {
        if (isPaying)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            paySucceedAction = succeedAction;
            payLoseAction = loseAction;
            isPaying = true;
            payPointI = index;
            PaymentSDK.getInstance.doCharge(index);
        }
        else
        {
            succeedAction();
        }
    }

    public void ExitGame()
    {
        Data.self.SetSaveData();
        Data.self.SetLoadData();

        // Data is saved and then loaded before the Java exitGame call receives the current Unity
        // activity.
        AndroidJavaClass android = new AndroidJavaClass("com.dorteza.PaymentSdkV2.PaymentJoy");
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                android.CallStatic("exitGame", currentActivity);
            }
        }
    }

    public string GetAbout()
    {
        AndroidJavaClass android = new AndroidJavaClass("com.dorteza.PaymentSdkV2.PaymentJoy");
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return android.CallStatic<string>("getaboutstr");
            }
        }
    }

    public string GetHelp()
    {
        AndroidJavaClass android = new AndroidJavaClass("com.dorteza.PaymentSdkV2.PaymentJoy");
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return android.CallStatic<string>("gethelpstr");
            }
        }
    }

    public bool GetIsMoreGame()
    {
        return Application.platform == RuntimePlatform.Android && PaymentSDK.getInstance.haveMoreGame();
    }

    public void SetMoreGame()
    {
        if (Application.platform == RuntimePlatform.Android && GetIsMoreGame())
        {
            PaymentSDK.getInstance.startMoreGame();
        }
    }
}
