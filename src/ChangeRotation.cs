/*
 * Sets the local Euler rotation of the parent Biont's myTF through timed steps, restarting on each
 * enable, and can return it to the rotation it had at that enable.
 */
using UnityEngine;

public class ChangeRotation : MonoBehaviour {

	Biont parentBiont;

	public Step[] steps;

	int curStepI;

	float curDelayTime;

	Vector3 initLocalRotationV3;
	public bool isAutoHide;

	[System.Serializable]
	public class Step{
		public float delayTime;
		public Vector3 localRotationV3;
		public bool isToInitRotation;
	}

	void Awake(){
		parentBiont = GetComponentInParent<Biont> ();
	}

	void OnEnable(){
		curStepI = 0;
		if (steps.Length > 0) {
			curDelayTime = steps [0].delayTime + TimeMgr.time;
		} else {
			curDelayTime = 0;
		}

		// Captured on every enable, so isToInitRotation restores the rotation from the latest
		// enable.
		initLocalRotationV3 = parentBiont.myTF.localEulerAngles;
	}

	void Update () {
		if (curDelayTime <= TimeMgr.time) {
			if (curStepI < steps.Length) {
				if(steps[curStepI].isToInitRotation == true){
					parentBiont.myTF.localEulerAngles = initLocalRotationV3;
				}else{				
					parentBiont.myTF.localEulerAngles = steps[curStepI].localRotationV3;
				}
				curStepI++;
				if (curStepI < steps.Length) {
					// Delays chain from the previous step firing, so delays 0.5 and 1 fire at 0.5
					// and 1.5.
					curDelayTime = steps[curStepI].delayTime + TimeMgr.time;
				}
			}else if(isAutoHide){
				// Without isAutoHide, the finished stepper does nothing until the next enable.
				gameObject.SetActive(false);
			}
		}
	}
}
