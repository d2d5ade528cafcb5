// Stand-in for DOTween's shortcut extensions on Transform, RectTransform and Graphic (ShortcutExtensions, DOTweenModuleUI); the library is not available here.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return ToVector3(target, () => target.position, v => target.position = v, endValue, duration, snapping);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return ToAxis(target, () => target.position, v => target.position = v, 1, endValue, duration, snapping);
		}

		public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return ToAxis(target, () => target.position, v => target.position = v, 2, endValue, duration, snapping);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return ToVector3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return ToAxis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return ToAxis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration, snapping);
		}

		/// <summary>
		/// Only the Vector3 form is here; DOTween also has a DOScale that takes one float for all
		/// three axes.
		/// </summary>
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return ToVector3(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return ToEuler(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return ToEuler(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);
		}

		/// <summary>
		/// Path mode and resolution can't be set here; the DOPath of DOTween also takes a PathMode,
		/// a resolution and a gizmo color.
		/// </summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
		{
			Vector3[] waypoints = (Vector3[])path.Clone();
			PathCurve curve = null;
			Tweener t = new Tweener(target, duration);
			t.startup = () => curve = new PathCurve(target.position, waypoints, pathType, t.closePath);
			t.changeLength = () => curve.length;
			t.apply = (f, loop) => target.position = curve.Evaluate(f) + (curve.end - curve.start) * loop;
			return t;
		}

		public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return ToVector3(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration, snapping);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			Color start = default(Color);
			Tweener t = new Tweener(target, duration);
			t.startup = () => start = target.color;
			t.apply = (f, loop) =>
			{
				float k = f + loop;
				target.color = new Color(start.r + (endValue.r - start.r) * k, start.g + (endValue.g - start.g) * k,
					start.b + (endValue.b - start.b) * k, start.a + (endValue.a - start.a) * k);
			};
			return t;
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		static Tweener ToVector3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, bool snapping)
		{
			Vector3 start = default(Vector3);
			Tweener t = new Tweener(target, duration);
			t.startup = () => start = get();
			t.apply = (f, loop) =>
			{
				Vector3 v = start + (endValue - start) * (f + loop);
				set(snapping ? new Vector3(Snap(v.x), Snap(v.y), Snap(v.z)) : v);
			};
			return t;
		}

		static Tweener ToAxis(object target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration, bool snapping)
		{
			float start = 0f;
			Tweener t = new Tweener(target, duration);
			t.startup = () =>
			{
				Vector3 v = get();
				start = axis == 0 ? v.x : axis == 1 ? v.y : v.z;
			};
			t.apply = (f, loop) =>
			{
				float a = start + (endValue - start) * (f + loop);
				if (snapping)
				{
					a = Snap(a);
				}
				Vector3 v = get();
				if (axis == 0)
				{
					v.x = a;
				}
				else if (axis == 1)
				{
					v.y = a;
				}
				else
				{
					v.z = a;
				}
				set(v);
			};
			return t;
		}

		static Tweener ToEuler(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, RotateMode mode)
		{
			Vector3 start = default(Vector3);
			Vector3 change = default(Vector3);
			Tweener t = new Tweener(target, duration);
			t.startup = () =>
			{
				start = get();
				change = endValue - start;
				if (mode == RotateMode.Fast)
				{
					change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
				}
			};
			t.apply = (f, loop) => set(start + change * (f + loop));
			return t;
		}

		static float Shortest(float degrees)
		{
			degrees %= 360f;
			if (degrees > 180f)
			{
				return degrees - 360f;
			}
			if (degrees < -180f)
			{
				return degrees + 360f;
			}
			return degrees;
		}

		static float Snap(float value)
		{
			return (float)Math.Round(value);
		}
	}
}
