/*
 * Initializes a channel-specific Android SDK in Awake and forwards game pauses to it. Both return
 * early unless Data reports the matching channel type.
 */
using UnityEngine;

public class BaiDuSDKMgr : MonoBehaviour {

	public static BaiDuSDKMgr self;
	AndroidJavaClass mJavaClass;

	void Awake(){
		self = this;
		SetInit ();
	}

	public	void SetInit(){
	
		if (Data.self.channelType!=ChannelType.BaiDu) {
			return;
		}

		Debug.Log ("BaiDuSDK Initialize");
		mJavaClass = new AndroidJavaClass ("com.dorteza.baidusdk.api.BaiDuSDKAPI");
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("init" ,jo,true);
			}
		}
	}

	public void SetGamePause(){

		if (Data.self.channelType!=ChannelType.BaiDu) {
			return;
		}

		mJavaClass.CallStatic ("gamePause");
	}

}
