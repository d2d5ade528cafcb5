// Stand-in for UnityEngine's Animator: stored parameters and a current state whose time grows; no controller graph.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal,
		AnimatePhysics,
		UnscaledTime
	}

	public struct AnimatorStateInfo
	{
		int shortHash;
		float time;

		internal AnimatorStateInfo(int shortHash, float normalizedTime)
		{
			this.shortHash = shortHash;
			time = normalizedTime;
		}

		public float normalizedTime
		{
			get { return time; }
		}

		public bool IsName(string name)
		{
			return shortHash != 0 && Animator.ShortHash(name) == shortHash;
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Every state counts as one second long here, so normalizedTime grows by speed per second
		/// of clock with no loop or end. In Unity it follows the length of the state's clip.
		/// </summary>
		const float StateLength = 1f;

		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		int stateHash;
		float stateSeconds;
		float anchorClock;
		float speedValue = 1f;
		AnimatorUpdateMode mode;
		bool enabledBefore;

		protected internal override void OnAttached()
		{
			stateSeconds = 0f;
			anchorClock = Clock();
		}

		protected internal override void OnEnabled()
		{
			if (!enabledBefore)
			{
				enabledBefore = true;
				return;
			}
			floats.Clear();
			ints.Clear();
			bools.Clear();
			stateHash = 0;
			Anchor(0f);
		}

		internal static int ShortHash(string name)
		{
			int dot = name.LastIndexOf('.');
			string shortName = dot >= 0 ? name.Substring(dot + 1) : name;
			uint h = 2166136261;
			foreach (char c in shortName)
			{
				h = (h ^ c) * 16777619;
			}
			return (int)h == 0 ? 1 : (int)h;
		}

		float Clock()
		{
			return mode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;
		}

		float Elapsed()
		{
			return stateSeconds + (Clock() - anchorClock) * speedValue;
		}

		void Anchor(float seconds)
		{
			stateSeconds = seconds;
			anchorClock = Clock();
		}

		public float speed
		{
			get { return speedValue; }
			set
			{
				Anchor(Elapsed());
				speedValue = value;
			}
		}

		public AnimatorUpdateMode updateMode
		{
			get { return mode; }
			set
			{
				float elapsed = Elapsed();
				mode = value;
				Anchor(elapsed);
			}
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float v;
			return floats.TryGetValue(name, out v) ? v : 0f;
		}

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
		}

		public int GetInteger(string name)
		{
			int v;
			return ints.TryGetValue(name, out v) ? v : 0;
		}

		/// <summary>
		/// A name that was never declared is stored here and then reads back. Unity only warns that
		/// the parameter does not exist. A trigger also stays set here, because no transition ever
		/// consumes it.
		/// </summary>
		public void SetTrigger(string name)
		{
			bools[name] = true;
		}

		public bool GetBool(string name)
		{
			bool v;
			return bools.TryGetValue(name, out v) && v;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(ShortHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			int target = stateNameHash == 0 ? stateHash : stateNameHash;
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (target != stateHash)
				{
					stateHash = target;
					Anchor(0f);
				}
				return;
			}
			stateHash = target;
			Anchor(normalizedTime * StateLength);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(stateHash, Elapsed() / StateLength);
		}
	}
}
