// Stand-in for the game's Android activity (UnityPlayer.currentActivity).
using UnityEngine;

namespace Java
{
	public class Activity
	{
		public void runOnUiThread(AndroidJavaRunnable runnable)
		{
			runnable();
		}
	}
}
