// Stand-in for Unity's Java class com.unity3d.player.UnityPlayer (no Android device here).
using UnityEngine;

namespace Java
{
	[JavaClass("com.unity3d.player.UnityPlayer")]
	public static class UnityPlayer
	{
		public static readonly Activity currentActivity = new Activity();

		public static void UnitySendMessage(string obj, string method, string arg)
		{
			Engine.QueueSendMessage(obj, method, arg);
		}
	}
}
