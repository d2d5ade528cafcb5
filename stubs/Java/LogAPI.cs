// Stand-in for the analytics SDK class com.joym.gamecenter.sdk.offline.api.LogAPI: records each log it is sent.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace Java
{
	[JavaClass("com.joym.gamecenter.sdk.offline.api.LogAPI")]
	public static class LogAPI
	{
		// Every log line sent this run, in order, for tests.
		public static readonly List<string> sent = new List<string>();

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static Dictionary<string, object> record = new Dictionary<string, object>();
		static int recordType;

		static string FilePath
		{
			get { return Callbacks.Setting("UNITY_LOGAPI_FILE", "LogAPI.log"); }
		}

		static void Set(string field, object value)
		{
			record[field] = value;
		}

		static void Write(Dictionary<string, object> log)
		{
			string line = JsonSerializer.Serialize(log, options);
			sent.Add(line);
			File.AppendAllText(FilePath, line + "\n");
		}

		public static void initLogT(int type)
		{
			recordType = type;
			record = new Dictionary<string, object>();
		}

		public static void sendLogT(int logId, string json)
		{
			Dictionary<string, object> log = new Dictionary<string, object>();
			log["logid"] = logId;
			log["type"] = recordType;
			log["data"] = json;
			log["fields"] = record;
			Write(log);
			record = new Dictionary<string, object>();
		}

		public static void sendPageLogT(int logId, string json, string extra)
		{
			Dictionary<string, object> log = new Dictionary<string, object>();
			log["logid"] = logId;
			log["data"] = json;
			log["extra"] = extra;
			Write(log);
		}

		public static void setDeathScore(int v)
		{
			Set("DeathScore", v);
		}

		public static void setDeathDistance(int v)
		{
			Set("DeathDistance", v);
		}

		public static void setDeathRoadName(int v)
		{
			Set("DeathRoadName", v);
		}

		public static void setDeathRevieveCount(int v)
		{
			Set("DeathRevieveCount", v);
		}

		public static void setDeathItemCosts(string v)
		{
			Set("DeathItemCosts", v);
		}

		public static void setDeathDiamondNum(int v)
		{
			Set("DeathDiamondNum", v);
		}

		public static void setDeathResult(int v)
		{
			Set("DeathResult", v);
		}

		public static void setDeathItems(string v)
		{
			Set("DeathItems", v);
		}

		public static void setDeathGameStar(int v)
		{
			Set("DeathGameStar", v);
		}

		public static void setDeathCoinCollection(int v)
		{
			Set("DeathCoinCollection", v);
		}

		public static void setDeathGameTime(int v)
		{
			Set("DeathGameTime", v);
		}

		public static void setDeathPath(int v)
		{
			Set("DeathPath", v);
		}

		public static void setDeathHeroId(string v)
		{
			Set("DeathHeroId", v);
		}

		public static void setConsumeItemId(int v)
		{
			Set("ConsumeItemId", v);
		}

		public static void setConsumeDistance(int v)
		{
			Set("ConsumeDistance", v);
		}

		public static void setConsumeMaxLevel(int v)
		{
			Set("ConsumeMaxLevel", v);
		}

		public static void setConsumeCardNum(int v)
		{
			Set("ConsumeCardNum", v);
		}

		public static void setConsumeDiamondNum(int v)
		{
			Set("ConsumeDiamondNum", v);
		}

		public static void setConsumeHeroId(string v)
		{
			Set("ConsumeHeroId", v);
		}

		public static void setConsumePath(int v)
		{
			Set("ConsumePath", v);
		}

		public static void setChargeMoney(float v)
		{
			Set("ChargeMoney", v);
		}

		public static void setChargeId(int v)
		{
			Set("ChargeId", v);
		}

		public static void setChargeLevel(int v)
		{
			Set("ChargeLevel", v);
		}

		public static void setChargeMaxLevel(int v)
		{
			Set("ChargeMaxLevel", v);
		}

		public static void setChargeHeroId(string v)
		{
			Set("ChargeHeroId", v);
		}

		public static void setChargePath(int v)
		{
			Set("ChargePath", v);
		}

		public static void setPageType(int v)
		{
			Set("PageType", v);
		}

		public static void setPageFrom(string v)
		{
			Set("PageFrom", v);
		}

		public static void setPageTo(string v)
		{
			Set("PageTo", v);
		}

		public static void setPageRemark(string v)
		{
			Set("PageRemark", v);
		}
	}
}
