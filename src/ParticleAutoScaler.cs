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
		if (lastLossyScale != thisTF.lossyScale) {
			// Only the x scale is compared. Growing from 1 to 2 doubles start speed, start size
			// and gravity.
			SetScaleParticleSystems(thisTF.lossyScale.x / lastLossyScale.x);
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
