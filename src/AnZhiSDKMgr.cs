/*
 * Initializes a channel-specific Android SDK in Awake with the current activity, only when Data
 * reports the matching channel type.
 */
using UnityEngine;

public class AnZhiSDKMgr : MonoBehaviour {

	AndroidJavaClass mJavaClass;

	void Awake(){
		SetInit ();
	}

	public	void SetInit(){
		
		if (Data.self.channelType!=ChannelType.AnZhi) {
			return;
		}
		mJavaClass = new AndroidJavaClass ("com.dorteza.anzhisdk.AnZhiSDK");
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("init",jo);
			}
		}
	}
}
