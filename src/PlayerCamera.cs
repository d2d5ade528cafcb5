/*
 * Plays a camera animation while game time is frozen, following the target each frame. When layer
 * 0's current animation has played through once, the camera disables itself and restores time.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour {

	Animator ThisAnim;
	Transform ThisTF;
	AnimatorStateInfo CurAnimatorStateInfo;

	public Transform FollowTargetTF;

	void Awake () {
		ThisAnim = GetComponent<Animator> ();
		ThisTF = transform;
	}

	void OnEnable(){
		Time.timeScale = 0;
	}
	void Start () {
	
	}
	

	void Update () {
		ThisTF.position = FollowTargetTF.position;
		CurAnimatorStateInfo = ThisAnim.GetCurrentAnimatorStateInfo (0);
		if (CurAnimatorStateInfo.normalizedTime >= 1) {
			gameObject.SetActive (false);
			Time.timeScale = 1;
		}
	}
}
