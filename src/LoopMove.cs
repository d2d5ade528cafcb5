/*
 * Moves the parent Biont through a list of stages, each a velocity held for a duration. The list
 * then repeats loopNum more times, or forever when loopNum is negative. After the last pass it
 * hides itself if isAutoHide is set and otherwise stays idle. With no stages, Update does nothing.
 */
using UnityEngine;

public class LoopMove : MonoBehaviour
{
	[System.NonSerialized]
	public Biont parentBiont;
	public MoveStage[] moveStages;
	int curMoveStageI;

	public int loopNum;

	int curLoopNum;
	
	float curDurationTime;

	public bool isAutoHide;

	void Awake()
	{
		parentBiont = GetComponentInParent<Biont>();
	}

	void OnEnable ()
	{
		curMoveStageI = 0;

		if (curMoveStageI < moveStages.Length) 
		{
			curDurationTime = TimeMgr.time + moveStages[curMoveStageI].duration;
		}

		curLoopNum = 0;
	}

	void Update ()
	{
		if (curMoveStageI < moveStages.Length)
		{
			if (curDurationTime > TimeMgr.time) 
			{
				// Translate moves along the Biont's local axes, scaled by frame time.
				parentBiont.myTF.Translate (moveStages [curMoveStageI].speedV3 * TimeMgr.deltaTime);
			} else 
			{
				curMoveStageI += 1;

				if (curMoveStageI < moveStages.Length)
				{
					curDurationTime = TimeMgr.time + moveStages[curMoveStageI].duration;
				} 
				else if (curLoopNum < loopNum || loopNum < 0) 
				{
					curMoveStageI = 0;

					if (curMoveStageI < moveStages.Length)
					{
						curDurationTime = TimeMgr.time + moveStages[curMoveStageI].duration;
					}

					curLoopNum += 1;
				}
				 else if (isAutoHide) 
				{
					gameObject.SetActive (false);
				}
			}
		}
	}

	[System.Serializable]
	public class MoveStage 
	{
		public Vector3 speedV3;
		public float duration;
	}
}
