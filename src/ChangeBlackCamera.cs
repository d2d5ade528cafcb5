/*
 * Runs a timed list of steps that switch the skill camera on or off, then recycles or hides its
 * object. Each step's delay counts from when the previous step fired, and the first counts from
 * OnEnable. Each step goes to CameraMove and to CameraMgr when either is present and active. In
 * RunAttack mode it also resets the main camera's culling mask every frame.
 */
using UnityEngine;

public class ChangeBlackCamera : MonoBehaviour 
{
	public Step[] steps;

	int curStepI;
	float curDelayTime;

	public DestroyType destroyType;

	void OnEnable()
	{
		curStepI = 0;

		if (steps.Length > 0)
		{
			curDelayTime = steps[0].delayTime + TimeMgr.time;
		} 
		else
		{
			// With no steps the delay is already due, so the first Update goes straight to the end
			// handling.
			curDelayTime = 0;
		}
	}

	void Update()
	{
		if(Data.self.curGameMode == GameMode.RunAttack){
			hideClearLayer();
		}
		if (curDelayTime <= TimeMgr.time)
		{
			if (curStepI < steps.Length)
			{
				if(CameraMove.self != null &&
					CameraMove.self.gameObject.activeSelf){
					Camera.main.GetComponent<CameraMove>().skillCameraOpen(steps[curStepI].isShow);
				}
				if(CameraMgr.self != null && 
					CameraMgr.self.gameObject.activeSelf){
					CameraMgr.self.SetShowSkillCamera(steps[curStepI].isShow);
				}
				curStepI++;

				if (curStepI < steps.Length) 
				{
					curDelayTime = steps[curStepI].delayTime + TimeMgr.time;
				}

			} else
			{
				// Reached on the frame after the last step; with DestroyType.Null the component
				// stays active and nothing more happens.
				if (destroyType == DestroyType.RecycleOrDestroy)
				{
					Pool.SetRecycleOrDestroy(gameObject);
				} else if (destroyType == DestroyType.Hide)
				{
					gameObject.SetActive(false);
				}
			}
		}
	}
	public void hideClearLayer(){		
		// Overwrites the whole mask with a fixed value instead of clearing bits from the current
		// one.
		Camera.main.GetComponent<Camera>().cullingMask = unchecked((int)0xFFFFF7FF);
	}
	[System.Serializable]
	public class Step
	{
		public float delayTime;
		public bool isShow;
	}

	public enum DestroyType{
		Null,
		Hide,
		RecycleOrDestroy,
	}
}
