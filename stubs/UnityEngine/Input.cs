// Stand-in for UnityEngine's Input, Touch, KeyCode, Screen and SystemInfo; the host and tests set the input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		A = 97,
		D = 100,
		J = 106
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
		static readonly List<KeyCode> heldKeys = new List<KeyCode>();
		static readonly List<KeyCode> downKeys = new List<KeyCode>();
		static Touch[] pendingTouches = new Touch[0];
		static Touch[] touches = new Touch[0];
		static Vector3 pendingMouse;

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; private set; }

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return downKeys.Contains(key);
		}

		public static bool GetKey(KeyCode key)
		{
			return heldKeys.Contains(key);
		}

		internal static void Press(KeyCode key)
		{
			pendingKeys.Add(key);
		}

		internal static void Set(Vector3 mouse, Touch[] nextTouches)
		{
			pendingMouse = mouse;
			pendingTouches = nextTouches;
		}

		/// <summary>
		/// Keys count as held only in the frame after they are pressed, the same frame where they
		/// count as down. In Unity GetKey stays true for as long as the key is held down.
		/// </summary>
		internal static void BeginFrame()
		{
			downKeys.Clear();
			downKeys.AddRange(pendingKeys);
			heldKeys.Clear();
			heldKeys.AddRange(pendingKeys);
			pendingKeys.Clear();
			touches = pendingTouches;
			mousePosition = pendingMouse;
		}

		internal static void Reset()
		{
			pendingKeys.Clear();
			heldKeys.Clear();
			downKeys.Clear();
			pendingTouches = touches = new Touch[0];
			pendingMouse = Vector3.zero;
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? "0123456789abcdef"; }
		}

		public static string deviceName
		{
			get { return Environment.MachineName; }
		}

		public static string deviceModel
		{
			get { return "Android Device"; }
		}

		public static int systemMemorySize
		{
			get { return 4096; }
		}
	}
}
