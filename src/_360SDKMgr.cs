/*
 * A singleton bridge to an Android SDK for the _360 channel. Awake registers the instance and
 * initialises the Java class with the current Unity activity, and isLandScapeLogin forwards an
 * orientation flag to it; on other channels both return at once.
 */
using UnityEngine;

public class _360SDKMgr : MonoBehaviour
{

	public static _360SDKMgr self;

	AndroidJavaClass mJavaClass;

	void Awake ()
	{
		self = this;
		SetInit ();
	}

	public void SetInit ()
	{
		if (Data.self.channelType != ChannelType._360) {
			return;
		}
		Debug.Log ("360SDK Initialize");
		mJavaClass = new AndroidJavaClass ("com.dorteza.sdk360.api.SDK360API");  
		//获取类的当前对象  
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))  
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))  
			mJavaClass.CallStatic("init", jo);  
	}

	public void isLandScapeLogin (bool isAcrossScreen)
	{
		if (Data.self.channelType != ChannelType._360) {
			return;
		}
		// mJavaClass is only assigned by SetInit, which runs under the same channel check.
		mJavaClass.CallStatic("isLandScapeLogin", isAcrossScreen);  
	}

}
