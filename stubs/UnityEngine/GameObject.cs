// Stand-in for UnityEngine's GameObject: name, active state, layer, tag, components, finding and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isAsset;
		internal bool isPrefab;
		internal bool keepOnLoad;
		Transform tf;

		/// <summary>
		/// Layer is a plain field here, so any int is kept. Unity accepts only 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Tag is a plain field here, so any string can be set. Unity throws when given a tag that
		/// is not defined in its tag manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, Engine.building)
		{
			if (!Engine.building)
			{
				Engine.Adopt(this);
			}
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string name, bool detached)
		{
			this.name = name;
			isAsset = true;
			tf = new Transform();
			tf.Attach(this);
			Engine.allObjects.Add(this);
		}

		internal void UseRectTransform()
		{
			RectTransform rect = new RectTransform();
			rect.CopyLocal(tf);
			components[0] = rect;
			rect.gameObject = this;
			tf = rect;
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return tf; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (isAsset || destroyed)
				{
					return false;
				}
				for (Transform t = tf; t != null; t = t.parent)
				{
					if (!t.gameObject.activeSelfValue)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue)
			{
				return;
			}
			Engine.TrackActive(this, () => activeSelfValue = value);
		}

		internal static void Collect(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++)
			{
				Collect(t.GetChild(i), into);
			}
		}

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is RectTransform)
			{
				UseRectTransform();
				return tf;
			}
			c.Attach(this);
			if (activeInHierarchy)
			{
				Engine.Awaken(c);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t && !c.destroyed)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(tf, tree);
			List<T> found = new List<T>();
			foreach (GameObject go in tree)
			{
				if (includeInactive || go.activeInHierarchy || go.isAsset)
				{
					found.AddRange(go.GetComponents<T>());
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// Inactive parents are searched too here. Unity's call without includeInactive skips
		/// components on inactive objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = tf; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null && !found.Equals(null))
				{
					return found;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb && !c.destroyed)
				{
					received |= Engine.CallMessage(mb, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.activeInHierarchy && go.transform.parent == null)
				{
					if (name.StartsWith("/"))
					{
						Transform found = Transform.FindPath(go.transform, name.Substring(1), true);
						if (found != null && found.gameObject.activeInHierarchy)
						{
							return found.gameObject;
						}
					}
				}
			}
			if (name.StartsWith("/"))
			{
				return null;
			}
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.activeInHierarchy)
				{
					Transform found = Transform.FindPath(go.transform, name, true);
					if (found != null && found.gameObject.activeInHierarchy)
					{
						return found.gameObject;
					}
				}
			}
			return null;
		}

		internal override void DestroyNow()
		{
			if (destroyed)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			for (int i = tf.childCount - 1; i >= 0; i--)
			{
				tf.GetChild(i).gameObject.DestroyNow();
			}
			foreach (Component c in components.ToArray())
			{
				Engine.Unload(c, wasActive);
			}
			if (tf.parent != null)
			{
				tf.SetParent(null, false);
			}
			destroyed = true;
			Engine.allObjects.Remove(this);
		}
	}
}
