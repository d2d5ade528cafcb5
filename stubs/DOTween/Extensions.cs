// Stand-in for DOTween's settings and control extensions (TweenSettingsExtensions, TweenExtensions); the library is not available here.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null)
			{
				t.ease = ease;
			}
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null && !t.isSequenced)
			{
				t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null)
			{
				t.isIndependentUpdate = isIndependentUpdate;
			}
			return t;
		}

		public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
		{
			if (t != null && tweenParams != null)
			{
				t.loops = tweenParams.loops;
				t.loopType = tweenParams.loopType;
				t.isSpeedBased = tweenParams.isSpeedBased;
			}
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
			{
				t.onComplete = action;
			}
			return t;
		}

		/// <summary>
		/// Only DOPath reads closePath here; in DOTween this setting exists only on path tweens and
		/// also takes axis locks.
		/// </summary>
		public static Tweener SetOptions(this Tweener t, bool closePath)
		{
			if (t != null)
			{
				t.closePath = closePath;
			}
			return t;
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null)
			{
				t.Despawn(complete);
			}
		}
	}
}
