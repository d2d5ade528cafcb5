/*
 * Sets useGravity on the parent Rigidbody through a timed list of steps, restarting from the first
 * step on each enable.
 */
using UnityEngine;

public class ChangeRigidbody : MonoBehaviour {

	Rigidbody parentRigidbody;

	public Step[] steps;

	int curStepI;

	float curDelayTime;
	public bool isAutoHide;

	[System.Serializable]
	public class Step{
		public float delayTime;
		public bool isUseGravity;
	}

	void Awake(){
		parentRigidbody = GetComponentInParent<Rigidbody> ();
	}

	void OnEnable(){
		curStepI = 0;
		if (steps.Length > 0) {
			curDelayTime = steps [0].delayTime + TimeMgr.time;
		} else {
			curDelayTime = 0;
		}
	}

	void Update () {
		if (curDelayTime <= TimeMgr.time) {
			if (curStepI < steps.Length) {
				parentRigidbody.useGravity = steps[curStepI].isUseGravity;
				curStepI++;
				if (curStepI < steps.Length) {
					// Each delay counts from the step before, so delays 1 and 2 fire at 1 and 3
					// after enabling.
					curDelayTime = steps[curStepI].delayTime + TimeMgr.time;
				}
			}else if(isAutoHide){
				// Reached once all steps have run, or at once when steps is empty.
				gameObject.SetActive(false);
			}
		}
	}
}
