using UnityEngine;

public class ParticleAutoScaler : MonoBehaviour {
	Transform  thisTF;
	Vector3 lastLossyScale;
	// Use this for initialization
	void Awake () {
		thisTF = transform;
		lastLossyScale = thisTF.lossyScale;
	}
	
	// Update is called once per frame
	void Update () {
		// A zero x scale gives no factor: it is passed over and the last scale is kept. An object
		// that starts at zero x scale (a pop-in) has its particle values taken as those of scale 1.
		if (lastLossyScale != thisTF.lossyScale && thisTF.lossyScale.x != 0) {
			// Only the x scale is compared. Growing from 1 to 2 doubles start speed, start size
			// and gravity.
			SetScaleParticleSystems(thisTF.lossyScale.x / (lastLossyScale.x != 0 ? lastLossyScale.x : 1));
			lastLossyScale = thisTF.lossyScale;
		}
	}

	void SetScaleParticleSystems(float scaleFactor){
		// The true argument includes inactive children, so they are already scaled when they are
		// enabled.
		ParticleSystem[] PS = GetComponentsInChildren<ParticleSystem>(true);
		for (int i=0; i<PS.Length; i++) {
			PS[i].startSpeed *= scaleFactor;
			PS[i].startSize *= scaleFactor;
			PS[i].gravityModifier *= scaleFactor;
		}
	}
}
