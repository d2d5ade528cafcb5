/*
 * Holds payment result codes and wraps a static Java payment class behind a lazily created
 * singleton. initPaymentSDK binds the class once and calls onCreate with the current activity.
 * SetInitOperator also runs only once. Both return early off Android. The other methods call the
 * bound class directly, so initPaymentSDK must run first. Off Android, GetIsHaveInternet returns
 * true, and GetBwc returns true in the editor, without calling Java.
 */
using UnityEngine;

/// <summary>
/// The integer codes are 1 for success, 2 for failure and -1 for no result; the string constants
/// give 1 and 2 as text.
/// </summary>
public class PaymentResultCode
{
    public const int PAYMENT_SUCCESS = 1;
	public const int PAYMENT_FAILED = 2;
	public const int PAYMENT_NORESULT = -1;

	public const string CHARGE_SUCCESS = "1";
	public const string CHARGE_FAILED = "2";
}

public class PaymentSDK
{

	private static PaymentSDK mInstance;

	private PaymentSDK(){
	}

	/// <summary>
	/// Creates the instance on first read, and later reads return that same instance.
	/// </summary>
	public static PaymentSDK getInstance
    {
		get{
			if(mInstance == null){
				mInstance = new PaymentSDK();
            }
			return mInstance;
		}
	}
	
	private AndroidJavaClass mJavaClass;

	/// <summary>
	/// Guards that make onCreate and initOperator each go out at most once per instance.
	/// </summary>
	private bool isCreated = false;
	private bool isOperator = false;
	#region "初始化（支付）"
	public void initPaymentSDK()
    {
		if(Application.platform != RuntimePlatform.Android){
			return;
		}
		
		if(isCreated){
			Debug.Log("already created");
			return;
		}else{
			isCreated =true;
			mJavaClass = new AndroidJavaClass("com.dorteza.PaymentSdkV2.PaymentJoy");
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					mJavaClass.CallStatic("onCreate",jo);
				}
			}
			

		}
	}

	public void SetInitOperator()
	{
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		if (isOperator) {
			return;
		}else {
			isOperator = true;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					mJavaClass.CallStatic("initOperator",jo);
				}
			}
		}
	}

	/// <summary>
	/// Unlike the init methods, this has no platform check, so it needs the class that
	/// initPaymentSDK binds.
	/// </summary>
	public void SetMobileNet(bool value)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("setMobileNet",jo,value);
			}
		}
	}

	public bool GetIsHaveInternet()
	{
		if (Application.platform != RuntimePlatform.Android) {
			return true;
		}

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return mJavaClass.CallStatic<bool>("IsHaveInternet",jo);
			}
		}
	}
	#endregion
	public void doCharge(int chargeIndex)
    {
		mJavaClass.CallStatic ("doCharge",chargeIndex);
	}
	
	public int getResult(int chargeIndex)
    {
        return mJavaClass.CallStatic<int>("getResult",new object[] { chargeIndex });
	}
	
	public void exitGame()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("exitGame",jo);
			}
		}
	}
	
	public bool haveMoreGame()
    {
            return mJavaClass.CallStatic<bool>("haveMoreGame");
	}
	
	public void pause()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("pause",jo);
			}
		}	
	}
	
	public void startMoreGame()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("startMoreGame",jo);
			}
		}
	}

	public bool GetBwc()
	{
		if (Application.isEditor) {
			return true;
		}
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return mJavaClass.CallStatic<bool>("getBwc");
			}
		}
	}

	public bool isMusic()
	{
            return mJavaClass.CallStatic<bool>("isMusicon");
	}

	public void setHandleName(string name)
	{
            mJavaClass.CallStatic("setHandleName",name);
	}
}
