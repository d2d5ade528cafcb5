using System;
using System.IO;
using System.Reflection;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the game as the host does, on a fresh save and log files in a temporary folder.
	/// </summary>
	public static class TestGame
	{
		public static string folder;

		public static void StartFresh()
		{
			folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(folder, "PlayerPrefs.txt"));
			Environment.SetEnvironmentVariable("UNITY_LOGAPI_FILE", Path.Combine(folder, "LogAPI.log"));
			Environment.SetEnvironmentVariable("UNITY_STEPLOG_FILE", Path.Combine(folder, "steplog.txt"));
			Environment.SetEnvironmentVariable("UNITY_CDKEYS_USED", Path.Combine(folder, "cdkeys-used.txt"));
			Java.PaymentJoy.answerPaid = false;
			Java.LogAPI.sent.Clear();
			// Static state a new process would not have: the pause count and the double-gift singleton.
			const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
			typeof(TimeScaleTool).GetField("pauseNum", statics).SetValue(null, 0);
			typeof(TimeScaleTool).GetField("normalTimeScale", statics).SetValue(null, 1f);
			typeof(DoubleGiftBoxManager).GetField("_instance", statics).SetValue(null, null);
			Game.Start();
		}

		/// <summary>
		/// Runs frames, giving the stand-in servers real time to answer, until the condition holds.
		/// </summary>
		public static bool FramesUntil(Func<bool> condition)
		{
			for (int i = 0; i < 400 && !condition(); i++)
			{
				UnityEngine.Engine.RunFrames(1);
				System.Threading.Thread.Sleep(5);
			}
			return condition();
		}

		public static void Restart()
		{
			Game.Stop();
			Game.Start();
		}
	}
}
