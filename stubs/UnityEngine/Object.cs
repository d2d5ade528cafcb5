// Stand-in for UnityEngine's Object: names, Unity's null rules, Destroy, Instantiate and the object finders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int instanceId = ++nextId;
		string objName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && this == null;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj == null)
			{
				return;
			}
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null)
			{
				obj.DestroyNow();
			}
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				// Marks the root of whatever hierarchy the target sits in, unlike Unity, which
				// only keeps root objects (or components on them) and warns and ignores a child.
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			// The newest objects first, as Unity's finder answers: the game takes the first "StartPoint" as that of
			// the scene it has just made.
			List<GameObject> objects = new List<GameObject>(Engine.SceneObjects());
			objects.Reverse();
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsAssignableFrom(typeof(GameObject)))
				{
					found.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, null, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Clone(original, position, rotation, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Clone(original, null, null, parent);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Clone(original, position, rotation, parent);
		}

		static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// A non-GameObject original, such as a ScriptableObject, gets a shallow copy here,
				// so its lists and arrays stay shared with the source; Unity's Instantiate
				// rebuilds them from serialized data.
				Object copy = (Object)original.MemberwiseClone();
				copy.instanceId = ++nextId;
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CopyTree(source, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Value is Component c && !(c is Transform))
				{
					CopyFields(pair.Key, c, map);
				}
			}
			clone.name = source.name + "(Clone)";
			Transform tf = clone.transform;
			if (parent != null)
			{
				tf.SetParent(parent, position.HasValue);
			}
			if (position.HasValue)
			{
				tf.position = position.Value;
				tf.rotation = rotation.Value;
			}
			Engine.Adopt(clone);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject clone = new GameObject(source.name, true);
			map[source] = clone;
			clone.layer = source.layer;
			clone.tag = source.tag;
			clone.activeSelfValue = source.activeSelf;
			Transform from = source.transform;
			Transform to = clone.transform;
			map[from] = to;
			to.CopyLocal(from);
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component copy = (Component)c.MemberwiseClone();
				copy.instanceId = ++nextId;
				copy.Attach(clone);
				map[c] = copy;
			}
			for (int i = 0; i < from.childCount; i++)
			{
				GameObject child = CopyTree(from.GetChild(i).gameObject, map);
				child.transform.SetParent(to, false);
			}
			return clone;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = to.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				// Every instance field is carried over, private and [NonSerialized] ones included,
				// unlike Unity's Instantiate, which copies only serialized fields and leaves the
				// others at their initial values.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour))
					{
						continue;
					}
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value is Delegate || value.GetType().IsPrimitive || value.GetType().IsEnum)
			{
				return value;
			}
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (map.TryGetValue(value, out object done))
			{
				return done;
			}
			Type type = value.GetType();
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				map[value] = copy;
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if (value is IDictionary dict && type.IsGenericType)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (DictionaryEntry e in dict)
				{
					copy[e.Key] = CopyValue(e.Value, map);
				}
				return copy;
			}
			if (type.IsValueType || type.IsSerializable)
			{
				object copy = type.IsValueType ? value : CloneShallow(value);
				if (!type.IsValueType)
				{
					map[value] = copy;
				}
				if (type.Namespace != null && type.Namespace.StartsWith("System"))
				{
					return copy;
				}
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object CloneShallow(object value)
		{
			return memberwiseClone.Invoke(value, null);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		/// <summary>
		/// The text is dropped in this stub, while Unity's TooltipAttribute keeps it in its tooltip
		/// field.
		/// </summary>
		public TooltipAttribute(string tooltip)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		/// <summary>
		/// The limits are dropped in this stub, while Unity's RangeAttribute keeps them in its min
		/// and max fields.
		/// </summary>
		public RangeAttribute(float min, float max)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : Attribute
	{
		public TextAreaAttribute()
		{
		}

		public TextAreaAttribute(int minLines, int maxLines)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName)
		{
		}
	}
}
