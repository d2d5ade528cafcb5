// Stand-in for DOTween's DG.Tweening core (DOTween, Tween, Tweener, Sequence, TweenParams); the library is not available here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only five eases exist here; the Ease of DOTween has many more, such as InOutSine or OutBack.
	/// </summary>
	public enum Ease
	{
		Linear,
		OutQuad,
		InCubic,
		OutCubic,
		InQuart
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum RotateMode
	{
		Fast,
		FastBeyond360
	}

	public enum PathType
	{
		Linear,
		CatmullRom
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			tweens.Add(s);
			return s;
		}

		internal static void Add(Tween t)
		{
			tweens.Add(t);
		}

		internal static int Kill(object target, bool complete)
		{
			int count = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active && !t.isSequenced && t.target == target)
				{
					t.Despawn(complete);
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Tweens move only when this is called; DOTween itself updates them every frame through
		/// its own component.
		/// </summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			float unscaledDt = Time.unscaledDeltaTime;
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || t.isSequenced)
				{
					continue;
				}
				t.Advance(t.isIndependentUpdate ? unscaledDt : dt);
			}
			tweens.RemoveAll(t => !t.active || t.isSequenced);
		}
	}

	public abstract class Tween
	{
		internal object target;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal bool isIndependentUpdate;
		internal bool isSpeedBased;
		internal TweenCallback onComplete;
		internal bool active = true;
		internal bool isSequenced;
		internal bool started;
		internal float elapsed;
		internal float sequenceStart;

		internal float FullDuration
		{
			get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
		}

		internal abstract void Startup();

		internal abstract void Apply(float eased, int incrementalLoops);

		internal virtual bool TargetGone()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return !ReferenceEquals(o, null) && o == null;
		}

		internal bool Goto(float time)
		{
			if (!started)
			{
				started = true;
				Startup();
			}
			bool complete = loops >= 0 && time >= FullDuration - 0.00001f;
			int loop = 0;
			float p = 1f;
			if (complete)
			{
				loop = loops - 1;
			}
			else if (duration > 0f)
			{
				loop = (int)(time / duration);
				if (loops > 0 && loop > loops - 1)
				{
					loop = loops - 1;
				}
				p = Math.Min(1f, (time - loop * duration) / duration);
			}
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
			{
				p = 1f - p;
			}
			Apply(Easing.Evaluate(ease, p), loopType == LoopType.Incremental ? loop : 0);
			return complete;
		}

		internal void Advance(float dt)
		{
			if (TargetGone())
			{
				active = false;
				return;
			}
			elapsed += dt;
			bool complete;
			try
			{
				complete = Goto(elapsed);
			}
			catch (Exception e)
			{
				active = false;
				Debug.Log("DOTween: a tween was killed after an error in its target: " + e.Message);
				return;
			}
			if (complete)
			{
				active = false;
				Call(onComplete);
			}
		}

		internal void Despawn(bool complete)
		{
			if (!active || isSequenced)
			{
				return;
			}
			active = false;
			if (complete && !TargetGone())
			{
				Goto(loops < 0 ? duration : FullDuration);
				Call(onComplete);
			}
		}

		static void Call(TweenCallback callback)
		{
			if (callback == null)
			{
				return;
			}
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.Log("DOTween: an error inside a tween callback was caught: " + e);
			}
		}
	}

	public class Tweener : Tween
	{
		internal Action startup;
		internal Action<float, int> apply;
		internal Func<float> changeLength;
		internal bool closePath;

		internal Tweener(object target, float duration)
		{
			this.target = target;
			this.duration = duration;
			DOTween.Add(this);
		}

		internal override void Startup()
		{
			startup();
			// Speed-based timing takes effect here only for DOPath, the one tween that gives a
			// length; DOTween turns a speed into a duration for other tweens too.
			if (isSpeedBased && changeLength != null)
			{
				float length = changeLength();
				duration = length <= 0f ? 0f : length / duration;
			}
		}

		internal override void Apply(float eased, int incrementalLoops)
		{
			apply(eased, incrementalLoops);
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<Tween> children = new List<Tween>();
		float lastStart;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		public Sequence Append(Tween t)
		{
			Insert(t, duration);
			return this;
		}

		public Sequence Join(Tween t)
		{
			Insert(t, lastStart);
			return this;
		}

		void Insert(Tween t, float at)
		{
			if (t == null || !t.active)
			{
				return;
			}
			t.isSequenced = true;
			t.sequenceStart = at;
			lastStart = at;
			children.Add(t);
			duration = Math.Max(duration, at + t.FullDuration);
		}

		internal override void Startup()
		{
		}

		internal override void Apply(float eased, int incrementalLoops)
		{
			float time = eased * duration;
			foreach (Tween c in children)
			{
				float local = time - c.sequenceStart;
				if (local < 0f && !c.started)
				{
					continue;
				}
				c.Goto(Math.Clamp(local, 0f, c.FullDuration));
			}
		}

		internal override bool TargetGone()
		{
			foreach (Tween c in children)
			{
				if (c.TargetGone())
				{
					return true;
				}
			}
			return false;
		}
	}

	public class TweenParams
	{
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool isSpeedBased;

		public TweenParams SetSpeedBased(bool isSpeedBased = true)
		{
			this.isSpeedBased = isSpeedBased;
			return this;
		}

		public TweenParams SetLoops(int loops, LoopType? loopType = null)
		{
			this.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
			if (loopType.HasValue)
			{
				this.loopType = loopType.Value;
			}
			return this;
		}
	}

	static class Easing
	{
		internal static float Evaluate(Ease ease, float p)
		{
			switch (ease)
			{
				case Ease.OutQuad:
					return -p * (p - 2f);
				case Ease.InCubic:
					return p * p * p;
				case Ease.OutCubic:
					p -= 1f;
					return p * p * p + 1f;
				case Ease.InQuart:
					return p * p * p * p;
				default:
					return p;
			}
		}
	}
}
