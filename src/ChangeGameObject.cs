/*
 * Toggles whether every object in TargetTFs is active when this component is enabled or disabled,
 * with separate show and hide settings for each of the two events.
 */
using UnityEngine;

public class ChangeGameObject : MonoBehaviour {
	public Transform[] TargetTFs; 

	public OnEnableChange onEnableChange;

	public OnDisableChange onDisableChange;

	[System.Serializable]
	public class ShowTarget{
		public bool isShow;
		public float delayTime;
	}

	[System.Serializable]
	public class HideTarget{
		public bool isHide;
	}

	[System.Serializable]
	public class OnEnableChange{
		public ShowTarget showTarget;
		public HideTarget hideTarget;
	}

	[System.Serializable]
	public class OnDisableChange{
		public ShowTarget showTarget;
		public HideTarget hideTarget;
	}

	void OnEnable(){
		// The hide takes effect during this call, while the show only runs when SetCoroutine
		// invokes the delegate after delayTime, so with both flags set the targets are hidden
		// first.
		SetShowTarget(onEnableChange.showTarget);
		SetHideTarget (onEnableChange.hideTarget);

	}

	void OnDisable(){
		SetShowTarget(onDisableChange.showTarget);
		SetHideTarget (onDisableChange.hideTarget);
	}

	void SetShowTarget(ShowTarget showTarget){
		if (showTarget.isShow == true) {
			this.SetCoroutine (delegate {
				for (int i = 0; i < TargetTFs.Length; i++) {	
					TargetTFs [i].gameObject.SetActive (true);
				}
			}, showTarget.delayTime, false);
		}
	}

	void SetHideTarget(HideTarget hideTarget){
		if (hideTarget.isHide == true) {
			for (int i = 0; i < TargetTFs.Length; i++) {	
				TargetTFs [i].gameObject.SetActive (false);
			}
		}
	}
}
