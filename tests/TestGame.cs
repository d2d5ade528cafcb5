using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Host;
using UnityEngine;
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
			Intro();
		}

		/// <summary>
		/// Runs the start screen's intro, at whose end its Start button shows.
		/// </summary>
		static void Intro()
		{
			for (int i = 0; i < 100 && !UiMgr.self.startPanel.transform.Find("Start").gameObject.activeSelf; i++)
			{
				UnityEngine.Engine.RunFrames(1);
			}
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

		/// <summary>
		/// Writes a copy of the scene data whose Data has that channelType, for UNITY_SCENES; the caller deletes it.
		/// </summary>
		public static string ScenesWithChannel(string channelType)
		{
			JsonNode scenes = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Scenes.json")));
			scenes["scenes"]["Start"][0]["children"].AsArray().First(c => (string)c["name"] == "Data")["components"]["Data"]["channelType"] = channelType;
			string file = Path.Combine(Path.GetTempPath(), "scenes-" + channelType + "-" + Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(file, scenes.ToJsonString());
			return file;
		}

		public static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		/// <summary>
		/// Closes the offers that open at random on the way (the server sets their rates) with their close buttons.
		/// The double gift's free page has none and stays (it holds up no other button here), so that no test's
		/// coins depend on the roll.
		/// </summary>
		public static void CloseOffers()
		{
			foreach (string offer in new[] { "DoubleGiftBoxUI", "GiftPanel", "GreenBag", "HeroBag", "SaleBag", "OneVipPanel", "Player1PackPanel", "Player2PackPanel", "PetPackPanel" })
			{
				if (UiMgr.self.transform.Find(offer + "/Close").gameObject.activeInHierarchy)
				{
					Game.Command("tap UiMgr/" + offer + "/Close");
				}
			}
		}

		/// <summary>
		/// From the start screen or hero select to chapter select with the first hero, as a player taps: Start, the
		/// hero, hero select's Next (both held by the lesson's panel in the tutorial), the wing screen's Next (going on
		/// without a preselected wing that is not owned).
		/// </summary>
		public static void ToChapterSelect()
		{
			if (UiMgr.self.startPanel.gameObject.activeSelf)
			{
				Game.Command("tap UiMgr/StartPanel/Start");
			}
			CloseOffers();
			if (Data.self.curPlayerI != 0)
			{
				// The first hero, whom every save has (the lesson opens Next for him only, and holds him on its panel).
				Game.Command("tap " + PathOf(UiMgr.self.teachPanel.transform.Find("Role0") ?? UiMgr.self.selectRolePanel.roles.transform.Find("Role0")));
			}
			Game.Command("tap " + PathOf(UiMgr.self.selectRolePanel.nextBtnTF));
			CloseOffers();
			if (UiMgr.self.wingUpPanel.gameObject.activeSelf)
			{
				Game.Command("tap UiMgr/WingUpPanel/Next");
				if (UiMgr.self.tipMessage.gameObject.activeSelf)
				{
					Game.Command("tap UiMgr/TipMessage/Sure");
				}
			}
			CloseOffers();
		}

		public static void Restart()
		{
			Game.Stop();
			Game.Start();
			Intro();
		}
	}
}
