// Stand-in for UnityEngine.Events (UnityEvent, UnityAction); the engine is not available here.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// One call that the scene wires to an event (a button's On Click): a public method of one of the target's
	/// components ("Type.Method", the type by name or full name) or of the GameObject itself
	/// ("GameObject.SetActive"), with at most one argument (a number, bool or string).
	/// </summary>
	[Serializable]
	public class PersistentCall
	{
		public GameObject target;
		public string method;
		public object argument;

		public void Invoke()
		{
			int dot = method.LastIndexOf('.');
			string typeName = method.Substring(0, dot);
			object receiver = typeName == "GameObject" ? target : null;
			foreach (Component c in target.GetComponents<Component>())
			{
				if (receiver == null && (c.GetType().Name == typeName || c.GetType().FullName == typeName))
				{
					receiver = c;
				}
			}
			if (receiver == null)
			{
				throw new InvalidOperationException(target.name + " has no " + typeName + " for its wired call " + method);
			}
			foreach (MethodInfo m in receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name == method.Substring(dot + 1) && ps.Length == (argument == null ? 0 : 1))
				{
					try
					{
						m.Invoke(receiver, ps.Length == 0 ? new object[0] : new[] { Convert.ChangeType(argument, ps[0].ParameterType) });
					}
					catch (TargetInvocationException e)
					{
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
					return;
				}
			}
			throw new InvalidOperationException(receiver.GetType().Name + " has no public method " + method.Substring(dot + 1) + " for its wired call");
		}
	}

	[Serializable]
	public class UnityEvent
	{
		private List<PersistentCall> persistentCalls = new List<PersistentCall>();
		private List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			calls.Add(call);
		}

		public void Invoke()
		{
			foreach (PersistentCall call in persistentCalls.ToArray())
			{
				call.Invoke();
			}
			foreach (UnityAction call in calls.ToArray())
			{
				call();
			}
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0>
	{
		private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			calls.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray())
			{
				call(arg0);
			}
		}
	}
}
