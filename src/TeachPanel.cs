/*
 * Runs step-by-step tutorials. Each TeachEnum selects a TeachStage array. Showing a stage
 * reparents its targets under this panel, moves a hand pointer onto the first target, places the
 * explanation and may pause time; hiding a stage returns each target to its original parent and
 * slot. SetStartTeach begins or restarts a sequence through curTeachEnum, curStageI and
 * isTeaching, SetCheckAndNextTeach advances it, and the panel deactivates when the stages run out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TeachPanel : MonoBehaviour
{
    public RectTransform HandParentRTF;
    public RectTransform HandRTF;
    public DoScale handDoScale;
    public DoMoveRect handDoMoveRect;

    public Text explainText;
    public Transform explainTF;
    [System.Serializable]
    public class TeachMove
    {
        public Transform TeachTF;
        public Transform OriginalTopTF;//原始层级
        public Transform OriginalParentTF;//原始父级
        public Transform TargetTopTF;
    }
    public enum HandEnum
    {
        Click,
        Drag,
    }
    public enum ExplainEnum
    {
        Top,
        Middle,
        Bottom,
    }

    [System.Serializable]
    public class TeachStage
    {
        public TeachMove[] _teachMoves;

        public string ExplainString;
        public ExplainEnum _explainEnum;
        public HandEnum _handEnum;
        /// <summary>
        /// Pauses time while the stage shows; SetHideTeach checks the same flag to unpause.
        /// </summary>
        public bool isPause;

    }
    public TeachStage[] gameTeachStages;
    public TeachStage[] skill0TeachStages;
    public TeachStage[] skill1TeachStages;
    public TeachStage[] petTeachStages;
    public TeachStage[] startTeachStages;
    public TeachStage[] playerUpTeachStages;
    public TeachStage[] weaponUpTeachStages;
    public TeachStage[] secondCapterTeachStages;

    public TeachStage[] WeaponFreeAdvanceTeachStages;
    public TeachStage[] WingExperienceTeachStages;
    /// <summary>
    /// Holds the running tutorial's stages. It is assigned only in SetStartTeach, so the stage
    /// methods that read it need that call first.
    /// </summary>
    TeachStage[] curTeachStages;

    [System.NonSerialized]
    public int curStageI;
    public enum TeachEnum
    {
        Game,
        Skill0,
        Skill1,
        Pet,
        Start,
        PlayerUp,
        WeaponUp,
        SecondCapter,
        WeaponFreeAdvance,
        WingExperience,
    }
    [System.NonSerialized]
    public TeachEnum curTeachEnum;

    [System.NonSerialized]
    public bool isTeaching;

    Transform thisTF;
    Vector3 initHandTFV3;
    public RectTransform maskBgTF;

    void Awake()
    {
        thisTF = transform;
        // The hand restarts from this world position at every stage. It is captured once, before
        // any tween moves it.
        initHandTFV3 = HandParentRTF.position;
    }
    void OnEnable()
    {

        HandParentRTF.gameObject.SetActive(false);
        // The mask shows only in the main attack for chapters below 3 while fewer than 2 chapters
        // are passed; for example, curChapterI 1 with savePassChapterI 0 shows it.
        if (Data.self.curChapterI < 3 && (int)Data.self.savePassChapterI < 2 && Data.self.isInMainAttack)
        {
            maskBgTF.gameObject.SetActive(true);
        }
        else
        {
            maskBgTF.gameObject.SetActive(false);
        }

    }
    public void SetStartTeach(TeachEnum teachEnum)
    {
        // While a tutorial runs, asking for the same one hides its current stage and restarts at
        // 0. Asking for a different one is ignored until the current one ends.
        if (isTeaching)
        {
            if (curTeachEnum == teachEnum)
            {
                SetHideTeach(curTeachStages[curStageI]);
                curStageI = 0;
            }
            else
            {
                return;
            }
        }
        else
        {
            curTeachEnum = teachEnum;
            curStageI = 0;
            isTeaching = true;
        }
        switch (teachEnum)
        {
            case TeachEnum.Game:
                curTeachStages = gameTeachStages;
                break;
            case TeachEnum.Skill0:
                curTeachStages = skill0TeachStages;
                break;
            case TeachEnum.Skill1:
                curTeachStages = skill1TeachStages;
                break;
            case TeachEnum.Pet:
                curTeachStages = petTeachStages;
                break;
            case TeachEnum.Start:
                curTeachStages = startTeachStages;
                break;
            case TeachEnum.PlayerUp:
                curTeachStages = playerUpTeachStages;
                break;
            case TeachEnum.WeaponUp:
                curTeachStages = weaponUpTeachStages;
                break;
            case TeachEnum.SecondCapter:
                curTeachStages = secondCapterTeachStages;
                break;
            case TeachEnum.WeaponFreeAdvance:
                curTeachStages = WeaponFreeAdvanceTeachStages;
                break;
            case TeachEnum.WingExperience:
                curTeachStages = WingExperienceTeachStages;
                break;
            default:
                return;
        }


        // An empty stage array ends the tutorial at once and hides the panel.
        if (curStageI < curTeachStages.Length)
        {
            gameObject.SetActive(true);
            SetShowCurTeach(curTeachStages[curStageI]);
        }
        else
        {
            isTeaching = false;
            gameObject.SetActive(false);
        }
    }

    public void SetCheckAndNextTeach(TeachEnum teachEnum)
    {
        if (isTeaching)
        {
            if (teachEnum != curTeachEnum)
            {
                return;
            }
            // A call for another tutorial, or when none runs, changes nothing. Otherwise the index
            // advances and stage curStageI - 1 is hidden. With 3 stages, advancing from 2 to 3
            // hides stage 2, and because 3 is not below Length, the tutorial ends.
            curStageI++;
        }
        else
        {

            return;
        }

        SetHideTeach(curTeachStages[curStageI - 1]);
        if (curStageI < curTeachStages.Length)
        {
            gameObject.SetActive(true);
            SetShowCurTeach(curTeachStages[curStageI]);
        }
        else
        {
            isTeaching = false;
            gameObject.SetActive(false);
        }
    }
    public void SetHideLastTeach()
    {
        // Leaves isTeaching and curStageI as they are, so a later SetCheckAndNextTeach for the
        // same tutorial continues from this stage.
        SetHideTeach(curTeachStages[curStageI]);
        gameObject.SetActive(false);
    }


    void SetHideTeach(TeachStage teachStage)
    {
        for (int i = 0; i < teachStage._teachMoves.Length; i++)
        {
            teachStage._teachMoves[i].TeachTF.SetParent(teachStage._teachMoves[i].OriginalParentTF);
            teachStage._teachMoves[i].TeachTF.localScale = Vector3.one;
            // With a null OriginalTopTF the element is restored as the first child; otherwise it
            // is placed right after that sibling under OriginalParentTF.
            if (teachStage._teachMoves[i].OriginalTopTF == null)
            {
                teachStage._teachMoves[i].TeachTF.SetSiblingIndex(0);
            }
            else
            {
                teachStage._teachMoves[i].TeachTF.SetSiblingIndex(teachStage._teachMoves[i].OriginalTopTF.GetSiblingIndex() + 1);
            }
        }
        if (teachStage.isPause)
        {
            TimeScaleTool.SetPause(false);
        }

    }

    void SetShowCurTeach(TeachStage teachStage)
    {
        for (int i = 0; i < teachStage._teachMoves.Length; i++)
        {
            teachStage._teachMoves[i].TeachTF.SetParent(thisTF);
            // Only the first element gets the hand. The pointer jumps back to its start, keeps its
            // own z, and tweens onto the element over 0.3 seconds. SetUpdate(true) keeps the tween
            // running while time is paused.
            if (i == 0)
            {
                Vector3 TargetTFPos = teachStage._teachMoves[i].TeachTF.position;
                TargetTFPos.z = HandParentRTF.position.z;
                HandParentRTF.position = initHandTFV3;

                HandParentRTF.DOMove(TargetTFPos, 0.3f).SetUpdate(true);
                HandParentRTF.gameObject.SetActive(true);
            }

            if (teachStage._teachMoves[i].TargetTopTF == null)
            {
                teachStage._teachMoves[i].TeachTF.SetSiblingIndex(0);
            }
            else
            {
                teachStage._teachMoves[i].TeachTF.SetSiblingIndex(teachStage._teachMoves[i].TargetTopTF.GetSiblingIndex() + 1);
            }
        }


        explainText.text = teachStage.ExplainString;
        // y offsets are local to explainTF's parent: Top is 150, Middle is -50 and Bottom is -220.
        switch (teachStage._explainEnum)
        {
            case ExplainEnum.Top:
                explainTF.localPosition = new Vector3(0, 150, 0);
                break;
            case ExplainEnum.Middle:
                explainTF.localPosition = new Vector3(0, -50, 0);
                break;
            case ExplainEnum.Bottom:
                explainTF.localPosition = new Vector3(0, -220, 0);
                break;
        }
        switch (teachStage._handEnum)
        {
            // Click puts the hand at a fixed offset and animates it with DoScale. Drag shrinks the
            // hand's parent to 0.65 and uses DoMoveRect instead.
            case HandEnum.Click:
                HandRTF.localPosition = new Vector3(20, -53, 0);
                handDoScale.enabled = true;
                handDoMoveRect.enabled = false;
                break;
            case HandEnum.Drag:
                HandParentRTF.localScale = new Vector3(0.65f, 0.65f, 1);
                handDoScale.enabled = false;
                handDoMoveRect.enabled = true;
                break;
        }

        if (teachStage.isPause)
        {
            TimeScaleTool.SetPause(true);
        }
    }
}
