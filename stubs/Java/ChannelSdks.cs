// Stand-in for the channel SDK classes SDK360API (360 login), BaiDuSDKAPI and AnZhiSDK.
using UnityEngine;

namespace Java
{
	[JavaClass("com.dorteza.sdk360.api.SDK360API")]
	public static class SDK360API
	{
		internal static Activity activity;
		internal static bool landscape;

		public static void init(Activity act)
		{
			activity = act;
		}

		// Starts the 360 login; the account logs in and the game's _360SDKCallback hears LoginQHSuccess.
		public static void isLandScapeLogin(bool isLandscape)
		{
			landscape = isLandscape;
			Debug.Log("SDK360API: login page opened");
			UnityPlayer.UnitySendMessage(Callbacks.ObjectHolding("_360SDKCallback"), "LoginQHSuccess", string.Empty);
		}
	}

	[JavaClass("com.dorteza.baidusdk.api.BaiDuSDKAPI")]
	public static class BaiDuSDKAPI
	{
		internal static Activity activity;
		internal static bool landscape;

		public static void init(Activity act, bool isLandscape)
		{
			activity = act;
			landscape = isLandscape;
		}

		public static void gamePause()
		{
			Debug.Log("BaiDuSDKAPI: game pause page opened");
		}
	}

	[JavaClass("com.dorteza.anzhisdk.AnZhiSDK")]
	public static class AnZhiSDK
	{
		internal static Activity activity;

		public static void init(Activity act)
		{
			activity = act;
		}
	}
}
