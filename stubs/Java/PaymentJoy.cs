// Stand-in for the billing SDK classes com.dorteza.PaymentSdkV2.PaymentJoy and com.joym.PaymentSdkV2.PaymentJoy.
using System.Collections.Generic;
using UnityEngine;

namespace Java
{
	[JavaClass("com.dorteza.PaymentSdkV2.PaymentJoy")]
	public static class PaymentJoy
	{
		// Only a test sets this: nothing in the game, host or settings makes a charge answer paid.
		public static bool answerPaid;

		const int Paid = 1;
		const int Failed = 2;
		const int NoResult = -1;

		static readonly Dictionary<int, int> results = new Dictionary<int, int>();
		static string handleName;
		internal static Activity activity;
		internal static bool operatorReady;
		internal static bool mobileNet;

		public static void onCreate(Activity act)
		{
			activity = act;
		}

		public static void initOperator(Activity act)
		{
			activity = act;
			operatorReady = true;
		}

		public static void setMobileNet(Activity act, bool on)
		{
			mobileNet = on;
			if (on && Application.internetReachability == NetworkReachability.NotReachable)
			{
				Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			}
		}

		public static bool IsHaveInternet(Activity act)
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}

		public static void setHandleName(string name)
		{
			handleName = name;
		}

		public static void doCharge(int chargeId)
		{
			int result = answerPaid ? Paid : Failed;
			results[chargeId] = result;
			Debug.Log("PaymentJoy: charge " + chargeId + (result == Paid ? " paid" : " not paid"));
			UnityPlayer.UnitySendMessage(handleName ?? "JavaInterface", "handleResult", result.ToString());
		}

		public static int getResult(int chargeId)
		{
			int result;
			return results.TryGetValue(chargeId, out result) ? result : NoResult;
		}

		public static void exitGame(Activity act)
		{
			Application.Quit();
		}

		public static bool haveMoreGame()
		{
			return (bool)Callbacks.Channel()["moreGame"];
		}

		public static void startMoreGame(Activity act)
		{
			Debug.Log("PaymentJoy: more games page opened");
		}

		public static void pause(Activity act)
		{
			Debug.Log("PaymentJoy: pause page opened");
		}

		public static bool getBwc()
		{
			return (bool)Callbacks.Channel()["bwc"];
		}

		public static bool isMusicon()
		{
			return (bool)Callbacks.Channel()["music"];
		}

		public static string getaboutstr()
		{
			return (string)Callbacks.Channel()["about"];
		}

		public static string gethelpstr()
		{
			return (string)Callbacks.Channel()["help"];
		}
	}

	[JavaClass("com.joym.PaymentSdkV2.PaymentJoy")]
	public static class JoymPaymentJoy
	{
		internal static int mapId;

		public static void setMapid(int id)
		{
			mapId = id;
		}
	}
}
