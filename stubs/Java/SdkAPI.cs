// Stand-in for the game-services SDK class com.dorteza.gamecenter.sdk.offline.api.SdkAPI (CD-keys, mail, packs list, rank, nickname, ads).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Java
{
	[JavaClass("com.dorteza.gamecenter.sdk.offline.api.SdkAPI")]
	public static class SdkAPI
	{
		internal class RankEntry
		{
			public string uid;
			public int score;
			public int time;
			public int distance;
			public int deadRoadName;
			public int otherScore;
			public int baseScore;
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		internal static Activity activity;
		internal static int appId;
		internal static string channel;
		internal static string nickName;
		internal static readonly RankEntry game = new RankEntry();
		internal static readonly List<RankEntry> rankTable = new List<RankEntry>();
		internal static readonly Dictionary<string, object> player = new Dictionary<string, object>();
		static HashSet<string> usedKeys;

		// The object the game's AldeniaSDKCallback lives on.
		static string CallbackObject
		{
			get { return Callbacks.ObjectHolding("AldeniaSDKCallback"); }
		}

		static void Answer(string method, Dictionary<string, object> answer)
		{
			UnityPlayer.UnitySendMessage(CallbackObject, method, JsonSerializer.Serialize(answer, options));
		}

		public static void initAPIT(Activity act, int id, string channelId)
		{
			activity = act;
			appId = id;
			channel = channelId;
			usedKeys = null;
		}

		public static string getChannelId()
		{
			return string.IsNullOrEmpty(channel) ? (string)Callbacks.Channel()["channelId"] : channel;
		}

		public static string getUid()
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
			return (10000000 + BitConverter.ToUInt32(hash, 0) % 90000000).ToString();
		}

		public static string getNickNameT()
		{
			return nickName ?? "玩家" + getUid();
		}

		public static void updateNickNameT(string name, string callback)
		{
			nickName = name;
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["status"] = 1;
			answer["nickName"] = name;
			Answer(callback, answer);
		}

		static string UsedKeysPath
		{
			get { return Callbacks.Setting("UNITY_CDKEYS_USED", "cdkeys-used.txt"); }
		}

		public static void getCDKeyT(string key, string callback)
		{
			if (usedKeys == null)
			{
				usedKeys = File.Exists(UsedKeysPath) ? new HashSet<string>(File.ReadAllLines(UsedKeysPath)) : new HashSet<string>();
			}
			key = (key ?? string.Empty).Trim();
			JsonNode found = null;
			foreach (JsonNode entry in Callbacks.ReadData("cdkeys.json").AsArray())
			{
				if ((string)entry["key"] == key)
				{
					found = entry;
				}
			}
			Dictionary<string, object> answer = new Dictionary<string, object>();
			if (key.Length == 0 || found == null || usedKeys.Contains(key))
			{
				answer["status"] = 0;
				answer["msg"] = found == null ? "invalid key" : "key already used";
				Answer(callback, answer);
				return;
			}
			usedKeys.Add(key);
			File.AppendAllText(UsedKeysPath, key + "\n");
			List<string> items = new List<string>();
			foreach (JsonNode item in found["items"].AsArray())
			{
				items.Add("1_" + (int)item["id"] + "_" + (int)item["count"]);
			}
			answer["status"] = 1;
			answer["data"] = items;
			Answer(callback, answer);
		}

		static string Join(JsonNode list, params string[] fields)
		{
			if (list == null)
			{
				return string.Empty;
			}
			return string.Join(",", list.AsArray().Select(e => string.Join("_", fields.Select(f => e[f].ToString()))));
		}

		static string Flag(JsonNode value)
		{
			return value != null && (bool)value ? "1" : "0";
		}

		public static void getPacksListT(string callback)
		{
			JsonNode packs = Callbacks.ReadData("packs.json");
			Dictionary<string, object> param = new Dictionary<string, object>();
			param["ShowBannerPlayer1"] = Flag(packs["banners"]["player1"]);
			param["ShowBannerPlayer2"] = Flag(packs["banners"]["player2"]);
			param["ShowBannerPet"] = Flag(packs["banners"]["pet"]);
			param["ShowBannerVIP0"] = Flag(packs["banners"]["vip0"]);
			param["ShowGiftsbox"] = Join(packs["gifts"], "type", "panel", "percent", "maxShows");
			param["ShowBtUI"] = packs["strictUI"] == null ? string.Empty : Flag(packs["strictUI"]);
			param["DoubleGiftBox"] = Join(packs["doubleGifts"], "giftType", "pageId", "showRate", "showTime");
			JsonNode dead = packs["deadGift"];
			param["DeadGiftBox"] = dead == null ? string.Empty : dead["probability"] + "_" + dead["clickTimes"] + "_" + dead["showTimes"];
			param["SpecialGiftBox"] = Join(packs["specialGifts"], "giftId", "panelId", "maxShowTimes", "probability");
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["param"] = param;
			Answer(callback, answer);
		}

		public static void setGameScore(int v)
		{
			game.score = v;
		}

		public static void setGameTime(int v)
		{
			game.time = v;
		}

		public static void setGameDistance(int v)
		{
			game.distance = v;
		}

		public static void setGameDeadRoadName(int v)
		{
			game.deadRoadName = v;
		}

		public static void setGameOtherScore(int v)
		{
			game.otherScore = v;
		}

		public static void setGameBaseScore(int v)
		{
			game.baseScore = v;
		}

		// Uploads the game values set so far as this player's rank entry, keeping the best score.
		public static void uploadRankDataT(string extra)
		{
			string uid = getUid();
			RankEntry mine = rankTable.Find(e => e.uid == uid);
			if (mine == null)
			{
				mine = new RankEntry { uid = uid, score = int.MinValue };
				rankTable.Add(mine);
			}
			if (game.score >= mine.score)
			{
				mine.score = game.score;
				mine.time = game.time;
				mine.distance = game.distance;
				mine.deadRoadName = game.deadRoadName;
				mine.otherScore = game.otherScore;
				mine.baseScore = game.baseScore;
			}
		}

		public static void getAddRankT(string type, string callback)
		{
			string uid = getUid();
			RankEntry mine = rankTable.Find(e => e.uid == uid);
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["type"] = type;
			if (mine == null)
			{
				answer["status"] = 0;
			}
			else
			{
				answer["status"] = 1;
				answer["rank"] = 1 + rankTable.Count(e => e.score > mine.score);
				answer["score"] = mine.score;
			}
			Answer(callback, answer);
		}

		public static void setPlayerScore(int v)
		{
			player["score"] = v;
		}

		public static void setPlayerDayCharge(int v)
		{
			player["dayCharge"] = v;
		}

		public static void setPlayerTotalPrice(int v)
		{
			player["totalPrice"] = v;
		}

		public static void setPlayerLevel(int v)
		{
			player["level"] = v;
		}

		public static void setPlayerDropCount(string v)
		{
			player["dropCount"] = v;
		}

		public static void getAdPage()
		{
			Debug.Log("SdkAPI: activity ad page opened");
		}

		public static void showInitAdByPositionT(int position)
		{
			Debug.Log("SdkAPI: ad page opened at position " + position);
		}

		public static void getMailPage()
		{
			Debug.Log("SdkAPI: mail page opened (" + getNeverReadMailNum() + " unread)");
		}

		public static bool getActivityPage()
		{
			JsonNode page = Callbacks.ReadData("packs.json")["activityPage"];
			bool exists = page != null && (bool)page;
			if (exists)
			{
				Debug.Log("SdkAPI: activity page opened");
			}
			return exists;
		}

		public static int getNeverReadMailNum()
		{
			return Callbacks.ReadData("mail.json").AsArray().Count(m => !(bool)m["read"]);
		}
	}
}
