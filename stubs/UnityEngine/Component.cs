// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour: the scripts' base classes.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		internal bool started;
		internal bool live;

		public GameObject gameObject
		{
			get { return go; }
			internal set { go = value; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		internal void Attach(GameObject owner)
		{
			go = owner;
			awoken = false;
			started = false;
			live = false;
			owner.components.Add(this);
			OnAttached();
		}

		protected internal virtual void OnAttached()
		{
		}

		protected internal virtual void OnEnabled()
		{
		}

		/// <summary>
		/// A tag that is not defined just gives false here, while Unity reports an error for it.
		/// </summary>
		public bool CompareTag(string value)
		{
			return go.tag == value;
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return go.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return go.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return go.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			go.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			go.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			go.SendMessage(methodName, value, options);
		}

		internal override void DestroyNow()
		{
			if (destroyed)
			{
				return;
			}
			Engine.Unload(this, go.activeInHierarchy);
		}
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue)
				{
					return;
				}
				enabledValue = value;
				if (awoken && go.activeInHierarchy)
				{
					Engine.EnabledChanged(this, value);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledValue && go.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}
	}
}
