// Stand-in helpers shared by the Java SDK stand-ins: their data files and the GameObject their callbacks go to.
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Java
{
	internal static class Callbacks
	{
		// The SDK answers the object holding the callback component; an active one first, as GameObject.Find sees.
		internal static string ObjectHolding(string componentType)
		{
			string inactive = null;
			foreach (GameObject go in Engine.SceneObjects())
			{
				foreach (Component c in go.components)
				{
					if (c != null && c.GetType().Name == componentType)
					{
						if (go.activeInHierarchy)
						{
							return go.name;
						}
						inactive = inactive ?? go.name;
					}
				}
			}
			return inactive ?? componentType;
		}

		internal static string Setting(string variable, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(variable);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		internal static JsonNode ReadData(string file)
		{
			return JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Java", file)));
		}

		// The channel's data: channel.json, or the copy that UNITY_CHANNEL names (another channel's build).
		internal static JsonNode Channel()
		{
			return JsonNode.Parse(File.ReadAllText(Setting("UNITY_CHANNEL", Path.Combine(AppContext.BaseDirectory, "Java", "channel.json"))));
		}
	}
}
