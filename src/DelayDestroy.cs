/*
 * Once delayTime seconds of scaled game time pass after enabling, hands its object to
 * Pool.SetRecycleOrDestroy.
 */
using UnityEngine;

public class DelayDestroy : MonoBehaviour {

	public float delayTime;
	float curDelayTime;

	void OnEnable () {
		curDelayTime = delayTime + Time.time;
	}

	void Update () {
		if (curDelayTime <= Time.time) {
			Pool.SetRecycleOrDestroy (gameObject);
		}
	}
}
