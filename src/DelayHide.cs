/*
 * Deactivates its own object once delayTime seconds of scaled game time pass after enabling.
 */
using UnityEngine;

public class DelayHide : MonoBehaviour {

	public float delayTime;
	float curDelayTime;

	void OnEnable () {
		curDelayTime = delayTime + Time.time;
	}

	void Update () {
		if (curDelayTime <= Time.time) {
			gameObject.SetActive (false);
		}
	}
}
