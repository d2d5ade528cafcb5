using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Unity's part: starts the stand-in servers, builds the first scene, runs frames and acts on a player's
	/// typed input lines.
	/// </summary>
	public static class Game
	{
		public const int FramesPerCommand = 5;

		public static void Start()
		{
			Engine.Reset();
			Servers.StandInServers.Start();
			SceneData.Load(Path.Combine(AppContext.BaseDirectory, "Scenes.json"));
			Engine.LoadScene(SceneData.firstScene);
			Engine.RunFrames(FramesPerCommand);
		}

		public static void Stop()
		{
			PlayerPrefs.Save();
			Servers.StandInServers.Stop();
		}

		public static void Command(string line)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return;
			}
			string arg = words.Length > 1 ? words[1].Trim() : "";
			try
			{
				switch (words[0])
				{
					case "tap":
						Tap(arg);
						break;
					case "call":
						Call(arg);
						break;
					case "key":
						Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
						break;
					case "frames":
						Engine.RunFrames(int.Parse(arg));
						return;
					case "show":
						Console.Write(Show(arg));
						return;
					default:
						Console.WriteLine("? unknown command: " + words[0] + " (tap PATH, call Type.Method ARGS, key KEY, frames N, show PATH, quit)");
						return;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("? " + (e is TargetInvocationException ? e.InnerException : e).Message);
				return;
			}
			Engine.RunFrames(FramesPerCommand);
		}

		static GameObject Find(string path)
		{
			foreach (GameObject root in Engine.SceneRoots())
			{
				Transform found = root.name == path ? root.transform : path.StartsWith(root.name + "/") ? root.transform.Find(path.Substring(root.name.Length + 1)) : null;
				if (found != null)
				{
					return found.gameObject;
				}
			}
			throw new ArgumentException("no object " + path);
		}

		static void Tap(string path)
		{
			GameObject go = Find(path);
			Button button = go.GetComponent<Button>();
			if (button == null)
			{
				throw new ArgumentException(path + " has no Button");
			}
			if (!go.activeInHierarchy || !button.enabled || !button.interactable)
			{
				throw new ArgumentException(path + " is not tappable now");
			}
			button.onClick.Invoke();
		}

		static void Call(string text)
		{
			string[] words = text.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			int dot = words[0].LastIndexOf('.');
			string typeName = words[0].Substring(0, dot);
			string method = words[0].Substring(dot + 1);
			string[] args = words.Length > 1 ? words[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
			Component target = null;
			foreach (GameObject root in Engine.SceneRoots())
			{
				foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
				{
					if ((mb.GetType().Name == typeName || mb.GetType().FullName == typeName) && (target == null || mb.isActiveAndEnabled && !((MonoBehaviour)target).isActiveAndEnabled))
					{
						target = mb;
					}
				}
			}
			if (target == null)
			{
				throw new ArgumentException("no " + typeName + " in the scene");
			}
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name == method && ps.Length == args.Length)
				{
					object[] values = new object[ps.Length];
					for (int i = 0; i < ps.Length; i++)
					{
						Type t = ps[i].ParameterType;
						values[i] = t.IsEnum ? Enum.Parse(t, args[i]) : Convert.ChangeType(args[i], t);
					}
					object result = m.Invoke(target, values);
					if (result is System.Collections.IEnumerator routine)
					{
						((MonoBehaviour)target).StartCoroutine(routine);
					}
					return;
				}
			}
			throw new ArgumentException(typeName + " has no method " + method + " with " + args.Length + " arguments");
		}

		public static string Show(string path)
		{
			GameObject go = Find(path);
			StringBuilder text = new StringBuilder();
			text.AppendLine(path + (go.activeInHierarchy ? " (active)" : go.activeSelf ? " (inactive parent)" : " (inactive)"));
			foreach (Text t in go.GetComponentsInChildren<Text>(true))
			{
				if (t.gameObject.activeInHierarchy && t.text != "")
				{
					text.AppendLine("  " + t.name + ": " + t.text);
				}
			}
			return text.ToString();
		}
	}
}
