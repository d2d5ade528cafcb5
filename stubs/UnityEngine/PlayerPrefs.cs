// Stand-in for UnityEngine's PlayerPrefs: kept in a file (UNITY_PLAYERPREFS, default PlayerPrefs.txt), written on Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string path
		{
			get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		internal static void Reload()
		{
			values = null;
		}

		static string Get(string key, char type)
		{
			string value;
			return Values.TryGetValue(key, out value) && value[0] == type ? value.Substring(2) : null;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = "i:" + value;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value = Get(key, 'i');
			return value == null ? defaultValue : int.Parse(value);
		}

		public static void SetString(string key, string value)
		{
			Values[key] = "s:" + value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, 's') ?? defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		/// <summary>
		/// Only this call writes the file; Unity also writes preferences on application quit.
		/// </summary>
		public static void Save()
		{
			File.WriteAllText(path, JsonSerializer.Serialize(Values));
		}
	}
}
