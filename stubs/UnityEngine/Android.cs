// Stand-in for UnityEngine's Android bridge: Java classes are reached by name as C# stand-ins in stubs/Java.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class JavaClassAttribute : Attribute
	{
		public JavaClassAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public delegate void AndroidJavaRunnable();

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		private static readonly Dictionary<string, Type> classes = FindClasses();

		internal readonly Type type;
		internal readonly object target;

		public AndroidJavaObject(string className, params object[] args)
		{
			type = FindClass(className);
			target = Invoke(type, null, "<init>", args, false);
		}

		internal AndroidJavaObject(Type type, object target)
		{
			this.type = type;
			this.target = target;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(type, target, methodName, args, false);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return (T)ToType(Invoke(type, target, methodName, args, false), typeof(T));
		}

		public T Get<T>(string fieldName)
		{
			return (T)ToType(GetMember(fieldName, false), typeof(T));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(type, null, methodName, args, true);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)ToType(Invoke(type, null, methodName, args, true), typeof(T));
		}

		public T GetStatic<T>(string fieldName)
		{
			return (T)ToType(GetMember(fieldName, true), typeof(T));
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, where Dispose releases the reference held on
		/// the Java object.
		/// </summary>
		public void Dispose()
		{
		}

		private static string JavaName(Type type)
		{
			JavaClassAttribute attr = type.GetCustomAttribute<JavaClassAttribute>();
			return attr != null ? attr.Name : type.Name;
		}

		private static Dictionary<string, Type> FindClasses()
		{
			Dictionary<string, Type> found = new Dictionary<string, Type>();
			foreach (Type t in typeof(AndroidJavaObject).Assembly.GetTypes())
			{
				JavaClassAttribute attr = t.GetCustomAttribute<JavaClassAttribute>();
				if (attr != null)
				{
					found[attr.Name] = t;
				}
			}
			return found;
		}

		internal static Type FindClass(string className)
		{
			string name = className.Replace('/', '.');
			Type t;
			// Only classes in this assembly that carry JavaClass can be found, so any other name
			// throws ClassNotFoundException here, while Unity can load any class on the device's
			// Java class path.
			if (!classes.TryGetValue(name, out t))
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);
			}
			return t;
		}

		private static object Invoke(Type type, object target, string name, object[] args, bool isStatic)
		{
			if (args == null)
			{
				args = new object[0];
			}
			List<MethodBase> candidates = new List<MethodBase>();
			if (name == "<init>")
			{
				candidates.AddRange(type.GetConstructors());
			}
			else if (isStatic || target != null)
			{
				BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
				foreach (MethodInfo m in type.GetMethods(flags))
				{
					if (m.Name == name)
					{
						candidates.Add(m);
					}
				}
			}
			MethodBase best = null;
			object[] bestArgs = null;
			int bestScore = -1;
			foreach (MethodBase m in candidates)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != args.Length)
				{
					continue;
				}
				object[] converted = new object[args.Length];
				int score = 0;
				bool fits = true;
				for (int i = 0; i < args.Length && fits; i++)
				{
					bool exact;
					fits = TryConvertArg(args[i], ps[i].ParameterType, out converted[i], out exact);
					if (exact)
					{
						score++;
					}
				}
				if (fits && score > bestScore)
				{
					best = m;
					bestArgs = converted;
					bestScore = score;
				}
			}
			if (best == null)
			{
				if (!isStatic && target != null && name == "toString" && args.Length == 0)
				{
					return target.ToString();
				}
				throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method with name='" + name + "' and " + args.Length + " arguments in class " + JavaName(type));
			}
			try
			{
				if (best is ConstructorInfo ctor)
				{
					return ctor.Invoke(bestArgs);
				}
				return best.Invoke(target, bestArgs);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		private object GetMember(string name, bool isStatic)
		{
			if (isStatic || target != null)
			{
				BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
				object owner = isStatic ? null : target;
				FieldInfo field = type.GetField(name, flags);
				if (field != null)
				{
					return field.GetValue(owner);
				}
				PropertyInfo prop = type.GetProperty(name, flags);
				if (prop != null && prop.CanRead && prop.GetIndexParameters().Length == 0)
				{
					try
					{
						return prop.GetValue(owner);
					}
					catch (TargetInvocationException e)
					{
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
						throw;
					}
				}
			}
			throw new AndroidJavaException("java.lang.NoSuchFieldError: no " + (isStatic ? "static " : "") + "field with name='" + name + "' in class " + JavaName(type));
		}

		private static bool IsNumber(object value)
		{
			return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
				|| value is long || value is ulong || value is float || value is double;
		}

		private static bool TryConvertArg(object arg, Type to, out object result, out bool exact)
		{
			exact = false;
			if (arg is AndroidJavaObject wrapper && !typeof(AndroidJavaObject).IsAssignableFrom(to))
			{
				arg = wrapper.target;
			}
			result = arg;
			if (arg == null)
			{
				return !to.IsValueType || Nullable.GetUnderlyingType(to) != null;
			}
			if (to.IsInstanceOfType(arg))
			{
				exact = arg.GetType() == to;
				return true;
			}
			// Any numeric argument converts to any numeric parameter type, such as an int given to
			// a long parameter; Unity builds the JNI signature from the C# argument types, so
			// there that call finds no method.
			if (to.IsPrimitive && to != typeof(bool) && to != typeof(char) && IsNumber(arg))
			{
				result = Convert.ChangeType(arg, to, CultureInfo.InvariantCulture);
				return true;
			}
			return false;
		}

		private static object ToType(object value, Type to)
		{
			if (value == null)
			{
				return to.IsValueType ? Activator.CreateInstance(to) : null;
			}
			if (to == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
			{
				return new AndroidJavaObject(value.GetType(), value);
			}
			if (to.IsArray && value is Array array && !to.IsInstanceOfType(value))
			{
				Type element = to.GetElementType();
				Array result = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					result.SetValue(ToType(array.GetValue(i), element), i);
				}
				return result;
			}
			if (to.IsPrimitive && to != typeof(bool) && to != typeof(char) && IsNumber(value))
			{
				return Convert.ChangeType(value, to, CultureInfo.InvariantCulture);
			}
			return value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(FindClass(className), null)
		{
		}
	}
}
