// Stand-in for the Unity engine's player loop: life cycle, frames, coroutines, destroys and scene loads.
// Engine is the one static entry Unity doesn't have, used only by the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame moves the clock by this fixed step, however long it takes to run, so one
		/// FixedUpdate falls in each frame at a time scale of 1. Unity measures real frame times.
		/// </summary>
		public const float FrameStep = 0.02f;

		internal static readonly List<GameObject> allObjects = new List<GameObject>();
		internal static bool building;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<object, AsyncOperation>> loads = new List<KeyValuePair<object, AsyncOperation>>();
		static readonly List<string[]> messages = new List<string[]>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static float fixedTime;

		public static string loadedScene { get; private set; }
		public static bool quitRequested { get; internal set; }

		public static void RegisterScene(string name, Action builder)
		{
			if (!sceneBuilders.ContainsKey(name))
			{
				sceneNames.Add(name);
			}
			sceneBuilders[name] = builder;
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject go in allObjects.ToArray())
			{
				if (!go.isAsset && go.transform.parent == null && !go.keepOnLoad)
				{
					go.DestroyNow();
				}
			}
			loadedScene = name;
			Time.levelLoadTime = Time.time;
			Build(sceneBuilders[name]);
		}

		public static void Build(Action builder)
		{
			int first = allObjects.Count;
			building = true;
			try
			{
				builder();
			}
			finally
			{
				building = false;
			}
			List<GameObject> made = allObjects.GetRange(first, allObjects.Count - first);
			made.RemoveAll(go => go.transform.root.gameObject.isPrefab);
			foreach (GameObject go in made)
			{
				go.isAsset = false;
			}
			foreach (GameObject go in made)
			{
				AwakenObject(go);
			}
		}

		public static GameObject MakePrefab(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			GameObject.Collect(go.transform, tree);
			foreach (GameObject g in tree)
			{
				g.isAsset = true;
				g.isPrefab = true;
			}
			return go;
		}

		public static IEnumerable<GameObject> SceneRoots()
		{
			foreach (GameObject go in allObjects.ToArray())
			{
				if (!go.isPrefab && !go.destroyed && go.transform.parent == null)
				{
					yield return go;
				}
			}
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in allObjects.ToArray())
			{
				if (!go.isAsset && !go.destroyed)
				{
					yield return go;
				}
			}
		}

		internal static void Adopt(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			GameObject.Collect(root.transform, tree);
			foreach (GameObject go in tree)
			{
				go.isAsset = false;
				go.isPrefab = false;
			}
			if (building)
			{
				return;
			}
			foreach (GameObject go in tree)
			{
				AwakenObject(go);
			}
		}

		static void AwakenObject(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (go.activeInHierarchy && !c.destroyed)
				{
					Awaken(c);
				}
			}
		}

		internal static void Awaken(Component c)
		{
			if (building || c.go.isAsset)
			{
				return;
			}
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (!c.live && !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
			{
				c.live = true;
				c.OnEnabled();
				Call(c, "OnEnable");
			}
		}

		internal static void TrackActive(GameObject root, Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			GameObject.Collect(root.transform, tree);
			List<bool> before = tree.ConvertAll(g => g.activeInHierarchy);
			change();
			if (building)
			{
				return;
			}
			for (int i = 0; i < tree.Count; i++)
			{
				if (tree[i].activeInHierarchy == before[i])
				{
					continue;
				}
				if (!before[i])
				{
					AwakenObject(tree[i]);
					continue;
				}
				foreach (Component c in tree[i].components.ToArray())
				{
					Disable(c);
				}
			}
		}

		static void Disable(Component c)
		{
			if (c.live)
			{
				c.live = false;
				Call(c, "OnDisable");
			}
			StopCoroutines(c);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (value)
			{
				Awaken(b);
			}
			else if (b.live)
			{
				b.live = false;
				Call(b, "OnDisable");
			}
		}

		internal static void Unload(Component c, bool wasActive)
		{
			Disable(c);
			if (c.awoken)
			{
				Call(c, "OnDestroy");
			}
			c.go.components.Remove(c);
			c.destroyed = true;
		}

		static void StopCoroutines(Component owner)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner == owner)
				{
					co.Stop();
				}
			}
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void QueueLoad(object scene, AsyncOperation op)
		{
			loads.Add(new KeyValuePair<object, AsyncOperation>(scene, op));
		}

		internal static void QueueSendMessage(string objectName, string method, string arg)
		{
			lock (messages)
			{
				messages.Add(new[] { objectName, method, arg });
			}
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!methodCache.TryGetValue(type, out cache))
			{
				cache = new Dictionary<string, MethodInfo>();
				methodCache[type] = cache;
			}
			MethodInfo found;
			if (!cache.TryGetValue(name, out found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
						{
							found = m;
							break;
						}
					}
				}
				cache[name] = found;
			}
			return found;
		}

		static void Call(Component c, string name)
		{
			if (c is MonoBehaviour mb)
			{
				CallMessage(mb, name, null);
			}
		}

		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null)
			{
				return false;
			}
			object result;
			try
			{
				result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			if (result is IEnumerator routine && mb.go.activeInHierarchy)
			{
				StartCoroutine(mb, routine);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			co.Resume();
			return co;
		}

		public static void SetLayerName(int layer, string name)
		{
			LayerMask.SetLayerName(layer, name);
		}

		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		public static void SetApplicationPause(bool paused)
		{
			foreach (Component c in LiveComponents())
			{
				CallMessage((MonoBehaviour)c, "OnApplicationPause", paused);
			}
		}

		public static void SetInput(Vector3 mousePosition, params Touch[] touches)
		{
			Input.Set(mousePosition, touches);
		}

		public static void RunFrames(int count, Action input = null)
		{
			// A player's input is handled in the first frame's Update, as Unity's event system does; what it
			// destroys goes at that frame's end, before the next physics step.
			for (int i = 0; i < count; i++)
			{
				Frame(i == 0 ? input : null);
			}
		}

		static void Frame(Action input)
		{
			Time.BeginFrame();
			Input.BeginFrame();
			List<string[]> pending;
			lock (messages)
			{
				pending = new List<string[]>(messages);
				messages.Clear();
			}
			foreach (string[] msg in pending)
			{
				GameObject target = GameObject.Find(msg[0]);
				if (target != null)
				{
					target.SendMessage(msg[1], msg[2], SendMessageOptions.DontRequireReceiver);
				}
			}
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime - 0.0001f)
			{
				fixedTime -= Time.fixedDeltaTime;
				ForLive("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			foreach (Component c in LiveComponents())
			{
				if (!c.started && c.live)
				{
					c.started = true;
					Call(c, "Start");
				}
			}
			input?.Invoke();
			ForLive("Update");
			RunCoroutines(false);
			DG.Tweening.DOTween.Step();
			ForLive("LateUpdate");
			RunCoroutines(true);
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					if (d.Key != null)
					{
						d.Key.DestroyNow();
					}
				}
			}
			// A queued load runs whole at the end of the frame that queued it and is marked done
			// at once. In Unity an asynchronous load spreads over later frames while progress
			// rises.
			foreach (KeyValuePair<object, AsyncOperation> load in loads.ToArray())
			{
				loads.Remove(load);
				LoadScene(load.Key is int index ? sceneNames[index] : (string)load.Key);
				load.Value.isDone = true;
				load.Value.progress = 1f;
			}
		}

		static List<Component> LiveComponents()
		{
			List<Component> live = new List<Component>();
			foreach (GameObject go in allObjects)
			{
				if (!go.isAsset)
				{
					foreach (Component c in go.components)
					{
						if (c.live && c is MonoBehaviour)
						{
							live.Add(c);
						}
					}
				}
			}
			return live;
		}

		static void ForLive(string method)
		{
			foreach (Component c in LiveComponents())
			{
				if (c.live && c.started)
				{
					Call(c, method);
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
				{
					coroutines.Remove(co);
				}
				else if (co.Ready(endOfFrame))
				{
					co.Resume();
				}
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in allObjects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			allObjects.Clear();
			coroutines.Clear();
			destroys.Clear();
			loads.Clear();
			messages.Clear();
			sceneNames.Clear();
			sceneBuilders.Clear();
			fixedTime = 0f;
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}
	}

	public static class Time
	{
		static float scale = 1f;
		internal static float levelLoadTime;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = Engine.FrameStep;

		public static float timeSinceLevelLoad
		{
			get { return time - levelLoadTime; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = Math.Max(0f, value); }
		}

		internal static void BeginFrame()
		{
			frameCount++;
			unscaledDeltaTime = Engine.FrameStep;
			unscaledTime += unscaledDeltaTime;
			deltaTime = Engine.FrameStep * scale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			scale = 1f;
			deltaTime = unscaledDeltaTime = time = unscaledTime = levelLoadTime = 0f;
			frameCount = 0;
		}
	}

	public class YieldInstruction
	{
		internal virtual bool keepWaiting
		{
			get { return false; }
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }

		internal override bool keepWaiting
		{
			get { return !isDone; }
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object waitFor;
		int readyFrame;
		float readyTime;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal void Stop()
		{
			done = true;
		}

		internal bool Ready(bool endOfFrame)
		{
			if (waitFor is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame || Time.frameCount < readyFrame)
			{
				return false;
			}
			if (waitFor is WaitForSeconds)
			{
				return Time.time >= readyTime;
			}
			if (waitFor is Coroutine co)
			{
				return co.done;
			}
			return !(waitFor is YieldInstruction y) || !y.keepWaiting;
		}

		internal void Resume()
		{
			if (done)
			{
				return;
			}
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				done = true;
				return;
			}
			waitFor = routine.Current;
			readyFrame = Time.frameCount + 1;
			if (waitFor is IEnumerator nested)
			{
				waitFor = Engine.StartCoroutine(owner, nested);
			}
			else if (waitFor is WaitForSeconds wait)
			{
				readyTime = Time.time + wait.seconds;
			}
		}
	}

	public enum RuntimePlatform
	{
		WindowsEditor = 7,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		/// <summary>
		/// This can be set here. In Unity it is read-only and reports the device's connection.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>
		/// This always reports Android, and isEditor is always false, whatever machine runs the
		/// code. Unity reports the platform the player really runs on.
		/// </summary>
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.QueueLoad(index, op);
			return op;
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.QueueLoad(levelName, op);
			return op;
		}

		/// <summary>
		/// This only raises a flag for the host to read, while Unity's player shuts down.
		/// </summary>
		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}
}
