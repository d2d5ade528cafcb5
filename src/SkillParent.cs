/*
 * Sequences one skill's effect objects against the parent's animation state named "Skill" plus
 * skillI. Steps show in array order. A step shows either when normalized time reaches
 * showTypeAinm, or once the previous step's object is inactive, which can also jump the clip to
 * showTypeAinm. While shown, a step can hide at a set animation time or loop the clip between two
 * points. After every step has shown and the clip ends, the object switches off once all step
 * objects are hidden. Disabling also hides them all.
 */
using UnityEngine;

public class SkillParent : MonoBehaviour
{
    Biont parentBiont;

    [System.NonSerialized]
    public GameObject myObj;

    public int skillI;
    [System.Serializable]
    public class Step
    {
        public GameObject Obj;
        public enum ShowType
        {
            WithAinm,
            WaitLastHide,
            WaitAndPlayAnim
        }
        public ShowType showType;
        [Range(0.0f, 1.0f)]
        public float showTypeAinm;

        public bool isHideWithAinm;
        [Range(0.0f, 1.0f)]
        public float hideWithAinm;

        public bool isLoopAnim;
        [System.Serializable]
        public class LoopAnim
        {
            [Range(0.0f, 1.0f)]
            public float start;
            [Range(0.0f, 1.0f)]
            public float end;
        }
        public LoopAnim loopAnim;
    }
    public Step[] steps;
    int curStepI;

    public bool curIsControlMove;
    public float curControlMoveSpeed;

    void Awake()
    {
        myObj = this.gameObject;
        parentBiont = GetComponentInParent<Biont>();
    }
    void OnEnable()
    {
        curStepI = 0;
    }
    void OnDisable()
    {
        for (int i = 0; i < steps.Length; i++)
        {
            steps[i].Obj.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    void Start()
    {
    }

    void Update()
    {
        if (parentBiont.curAnimatorStateInfo.IsName("Skill" + skillI))
        {
            if (curStepI < steps.Length)
            {
                if (steps[curStepI].showType == Step.ShowType.WithAinm)
                {
                    if (parentBiont.curAnimatorStateInfo.normalizedTime >= steps[curStepI].showTypeAinm)
                    {
                        SetStep();
                    }
                }
                else
                {
                    if (curStepI == 0 || !steps[curStepI - 1].Obj.activeSelf)
                    {
                        if (steps[curStepI].showType == Step.ShowType.WaitAndPlayAnim)
                        {
                            // WaitAndPlayAnim jumps the clip to showTypeAinm as the step appears,
                            // so 0.4 resumes it at 40 percent.
                            parentBiont.myAnimator.Play("Skill" + skillI, 0, steps[curStepI].showTypeAinm);
                        }
                        SetStep();
                    }
                }
            }
            else
            {
                if (parentBiont.curAnimatorStateInfo.normalizedTime >= 1)
                {
                    SetCheckAllStepHide();
                }
            }

            for (int i = 0; i < curStepI; i++)
            {
                if (steps[i].Obj.activeSelf)
                {
                    // Hiding wins over looping when both apply to the same step in one frame.
                    if (steps[i].isHideWithAinm && parentBiont.curAnimatorStateInfo.normalizedTime >= steps[i].hideWithAinm)
                    {
                        steps[i].Obj.SetActive(false);
                    }
                    else if (steps[i].isLoopAnim && parentBiont.curAnimatorStateInfo.normalizedTime >= steps[i].loopAnim.end)
                    {
                        // Jumping back to loopAnim.start keeps normalized time below end, so with
                        // start 0.3 and end 0.7 the clip repeats that span while the step stays
                        // visible.
                        parentBiont.myAnimator.Play("Skill" + skillI, 0, steps[i].loopAnim.start);
                    }
                }
            }
        }
    }

    void SetStep()
    {
        steps[curStepI].Obj.SetActive(true);
        curStepI++;
    }

    void SetCheckAllStepHide()
    {
        for (int i = 0; i < steps.Length; i++)
        {
            if (steps[i].Obj.activeSelf)
            {
                // A step still visible defers the check to a later frame while the Skill state
                // continues.
                return;
            }
        }
        gameObject.SetActive(false);
    }
}
