using UnityEngine;
using System;
using System.Collections;

public static class Tool
{
	/// <summary>
	/// Runs action after delayTime seconds, on the host's coroutines. The delay is real time
	/// unless isUnscaled is false, so by default it also runs out while the game is paused; like
	/// WaitForSeconds it always waits at least one frame.
	/// </summary>
	public static Coroutine SetCoroutine (this MonoBehaviour mono, Action action, float delayTime, bool isUnscaled = true)
	{
		return mono.StartCoroutine (StartDelay (action, delayTime, isUnscaled));
	}

	/// <summary>
	/// Runs the routine on another host, e.g. one that stays active while the caller's panel is
	/// hidden.
	/// </summary>
	public static Coroutine SetCoroutine (this MonoBehaviour mono, IEnumerator routine)
	{
		return mono.StartCoroutine (routine);
	}

	static IEnumerator StartDelay (Action action, float delayTime, bool isUnscaled)
	{
		float endTime = (isUnscaled ? Time.unscaledTime : Time.time) + delayTime;
		do {
			yield return null;
		} while ((isUnscaled ? Time.unscaledTime : Time.time) < endTime);
		if (action != null) {
			action ();
		}
	}

	/// <summary>
	/// Adds up to a tenth more at random to a damage value, e.g. 100 gives 100 to 110.
	/// </summary>
	public static int GetAddRandom (int num)
	{
		return num + UnityEngine.Random.Range (0, num / 10 + 1);
	}

	public static float GetAngleToRadian (float angle)
	{
		return angle * Mathf.Deg2Rad;
	}

	public static void SetDrawGizmosStraight (Vector3[] points)
	{
		for (int i = 0; i < points.Length - 1; i++) {
			Gizmos.DrawLine (points [i], points [i + 1]);
		}
	}

	/// <summary>
	/// Draws a Catmull-Rom curve through the points, each span in ten lines.
	/// </summary>
	public static void SetDrawGizmosCurved (Vector3[] points)
	{
		for (int i = 0; i < points.Length - 1; i++) {
			Vector3 p0 = points [i > 0 ? i - 1 : i];
			Vector3 p1 = points [i];
			Vector3 p2 = points [i + 1];
			Vector3 p3 = points [i + 2 < points.Length ? i + 2 : i + 1];
			Vector3 lastV3 = p1;
			for (int j = 1; j <= 10; j++) {
				float t = j / 10f;
				Vector3 v3 = 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t * t + (3 * p1 - p0 - 3 * p2 + p3) * t * t * t);
				Gizmos.DrawLine (lastV3, v3);
				lastV3 = v3;
			}
		}
	}
}
