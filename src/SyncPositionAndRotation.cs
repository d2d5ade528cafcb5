/*
 * Copies a target Transform's world position and rotation onto its own on enable and each
 * LateUpdate; with no target it does nothing.
 */
using UnityEngine;

public class SyncPositionAndRotation : MonoBehaviour {	
	public Transform targetTF;
	Transform myTF;

    void Awake () {        
        myTF = this.transform;
    }

	void OnEnable () {
		if (targetTF == null)
			return;

		SetSync ();
	}

	void LateUpdate () {
		if (targetTF == null)
			return;

		SetSync ();
	}

    void SetSync() {
        myTF.position = targetTF.transform.position;
        myTF.rotation = targetTF.rotation;
    }
}
