/*
 * Plays a sequence of child objects once per activation, in array order. A step flagged
 * isShowWithDelayTime waits showDelayTime after the previous step appeared, or after enabling for
 * the first step. An unflagged step waits until the previous step's object is inactive. Shown
 * steps with isHideWithDelayTime switch off hideDelayTime after they appeared. Disabling hides
 * every step object.
 */
using UnityEngine;

public class MoveParent : MonoBehaviour
{
    [System.Serializable]
    public class MoveStep
    {
        public GameObject Obj;
        [Tooltip("不勾，上一个Step隐藏后这个Step执行")]
        public bool isShowWithDelayTime;
        public float showDelayTime;
        public bool isHideWithDelayTime;
        public float hideDelayTime;
        [System.NonSerialized]
        public float curHideDelayTime;
    }

    public MoveStep[] moveSteps;
    int curMoveStepI;
    float curShowDelayTime;

    void OnEnable()
    {
        curMoveStepI = 0;
        if (curMoveStepI < moveSteps.Length && moveSteps[curMoveStepI].isShowWithDelayTime)
        {
            curShowDelayTime = moveSteps[curMoveStepI].showDelayTime + TimeMgr.time;
        }
    }
    void OnDisable()
    {
        for (int i = 0; i < moveSteps.Length; i++)
        {
            moveSteps[i].Obj.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (curMoveStepI < moveSteps.Length)
        {
            if (moveSteps[curMoveStepI].isShowWithDelayTime)
            {
                if (curShowDelayTime <= TimeMgr.time)
                {
                    SetStep();
                }
            }
            else
            {
                // The first step has no predecessor, so without a delay it shows on the first
                // frame.
                if (curMoveStepI == 0 || !moveSteps[curMoveStepI - 1].Obj.activeSelf)
                {
                    SetStep();
                }
            }
        }
        for (int i = 0; i < curMoveStepI; i++)
        {
            if (moveSteps[i].isHideWithDelayTime && moveSteps[i].Obj.activeSelf && moveSteps[i].curHideDelayTime <= TimeMgr.time)
            {
                moveSteps[i].Obj.SetActive(false);
            }
        }
    }

    void SetStep()
    {
        if (moveSteps[curMoveStepI].isHideWithDelayTime)
        {
            moveSteps[curMoveStepI].curHideDelayTime = moveSteps[curMoveStepI].hideDelayTime + TimeMgr.time;
        }

        moveSteps[curMoveStepI].Obj.SetActive(true);
        curMoveStepI++;
        if (curMoveStepI < moveSteps.Length)
        {
            // The next step's delay counts from now: showDelayTime 0.5 at time 10 shows it once
            // TimeMgr.time reaches 10.5.
            curShowDelayTime = moveSteps[curMoveStepI].showDelayTime + TimeMgr.time;
        }
    }
}
