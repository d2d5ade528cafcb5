/*
 * Stores the enable time plus delayTime, then sets its own object active once that moment passes.
 */
using UnityEngine;

public class DelayAppear : MonoBehaviour {

	public float delayTime;
	float curDelayTime;

	void OnEnable () {
		curDelayTime = delayTime + Time.time;
	}

	void Update () {
		if (curDelayTime <= Time.time) {
			gameObject.SetActive (true);
		}
	}
}
