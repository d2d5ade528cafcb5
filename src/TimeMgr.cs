/*
 * Copies Unity's frame timing into static properties each Update for other scripts to read; all
 * four stay zero until then.
 */
using UnityEngine;

public class TimeMgr : MonoBehaviour {

	public static float deltaTime { get; private set; }
	public static float unscaledDeltaTime { get; private set; }
	public static float time { get; private set; }
	public static float unscaledTime { get; private set; }

	void Update () {
		deltaTime = Time.deltaTime;
		unscaledDeltaTime = Time.unscaledDeltaTime;
		time = Time.time;
		unscaledTime = Time.unscaledTime;
	}
}
