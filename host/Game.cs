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
			Application.internetReachability = Environment.GetEnvironmentVariable("UNITY_NETWORK") == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			Servers.StandInServers.Start();
			SceneData.Load(Environment.GetEnvironmentVariable("UNITY_SCENES") ?? Path.Combine(AppContext.BaseDirectory, "Scenes.json"));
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
			Action input = null;
			try
			{
				switch (words[0])
				{
					case "tap":
						input = () => Tap(arg);
						break;
					case "call":
						input = () => Call(arg);
						break;
					case "type":
						input = () => TypeText(arg);
						break;
					case "pause":
						input = () => Engine.SetApplicationPause(arg == "on");
						break;
					case "network":
						input = () => Application.internetReachability = (NetworkReachability)Enum.Parse(typeof(NetworkReachability), arg);
						break;
					case "play":
						input = () => Play(arg);
						break;
					case "touch":
						input = () => Touch(arg);
						break;
					case "key":
						input = () => Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
						break;
					case "frames":
						Engine.RunFrames(int.Parse(arg));
						return;
					case "show":
						Console.Write(Show(arg));
						return;
					default:
						Console.WriteLine("? unknown command: " + words[0] + " (tap PATH, call Type.Method ARGS, type PATH TEXT, play PATH STATE, touch X Y|off, key KEY, pause on|off, network STATE, frames N, show PATH, quit)");
						return;
				}
				// The input is handled in the next frame's Update, as Unity handles it; a refused input runs no more frames.
				Exception refused = null;
				Engine.RunFrames(1, () =>
				{
					try
					{
						input();
					}
					catch (Exception e)
					{
						refused = e;
					}
				});
				if (refused != null)
				{
					throw refused;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("? " + (e is TargetInvocationException ? e.InnerException : e).Message);
				return;
			}
			Engine.RunFrames(FramesPerCommand - 1);
		}

		static GameObject Find(string path)
		{
			List<Transform> roots = new List<Transform>();
			foreach (GameObject root in Engine.SceneRoots())
			{
				roots.Add(root.transform);
			}
			Transform found = Find(roots, path.Split('/'), 0);
			if (found == null)
			{
				throw new ArgumentException("no object " + path);
			}
			return found.gameObject;
		}

		static Transform Find(IEnumerable<Transform> level, string[] names, int i)
		{
			// A name "NAME#N" is the N-th object of that name among its siblings (pooled clones share a name).
			string name = names[i];
			int hash = name.LastIndexOf('#');
			int n = 0;
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
			{
				name = name.Substring(0, hash);
			}
			int seen = 0;
			foreach (Transform t in level)
			{
				if (t.name != name || n > 0 && ++seen != n)
				{
					continue;
				}
				List<Transform> children = new List<Transform>();
				for (int c = 0; c < t.childCount; c++)
				{
					children.Add(t.GetChild(c));
				}
				Transform found = i == names.Length - 1 ? t : Find(children, names, i + 1);
				if (found != null)
				{
					return found;
				}
			}
			return null;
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

		static void TypeText(string text)
		{
			string[] words = text.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			GameObject go = Find(words[0]);
			InputField input = go.GetComponent<InputField>();
			if (input == null || !go.activeInHierarchy)
			{
				throw new ArgumentException(words[0] + " is no InputField on screen");
			}
			input.text = words.Length > 1 ? words[1] : "";
		}

		static void Play(string text)
		{
			// The animator controllers are art that is not here: this plays a state as its clip would reach it.
			int space = text.LastIndexOf(' ');
			Animator animator = Find(text.Substring(0, space)).GetComponentInChildren<Animator>();
			if (animator == null)
			{
				throw new ArgumentException(text.Substring(0, space) + " has no Animator");
			}
			animator.Play(text.Substring(space + 1));
		}

		static void Touch(string text)
		{
			// A finger rests on the screen at X Y (pixels) until "touch off".
			string[] xy = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (xy[0] == "off")
			{
				Engine.SetInput(Input.mousePosition);
				return;
			}
			Vector3 point = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
			Engine.SetInput(point, new UnityEngine.Touch { position = point });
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
					if ((mb.GetType().Name == typeName || mb.GetType().FullName == typeName) && mb.isActiveAndEnabled && target == null)
					{
						target = mb;
					}
				}
			}
			if (target == null)
			{
				throw new ArgumentException("no enabled " + typeName + " on an active object");
			}
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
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
			throw new ArgumentException(typeName + " has no public method " + method + " with " + args.Length + " arguments");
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
