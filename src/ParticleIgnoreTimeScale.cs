/*
 * While the time scale is not 1, the particle system is advanced by unscaled frame time; back at
 * scale 1 it resumes normal playback once.
 */
using UnityEngine;

public class ParticleIgnoreTimeScale : MonoBehaviour {
	ParticleSystem myPS;
	bool curIsSimulate;

	void Awake() {
		myPS = GetComponent<ParticleSystem>();
	}

	void Update () {
		if (Time.timeScale == 1.0f) {
			if (curIsSimulate) {
				myPS.Play ();
				curIsSimulate = false;
			}
		}
		else {
			curIsSimulate = true;
			myPS.Simulate(
				Time.unscaledDeltaTime
				, true
				, false
				);
		}
	}
}
