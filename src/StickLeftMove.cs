/*
 * Slides SkillRTF's anchored position to EndPos to show it and back to InitPos to hide it.
 * moveSpeed is the tween duration, eased InCubic.
 */
using UnityEngine;
using DG.Tweening;

public class StickLeftMove : MonoBehaviour
{

    public RectTransform SkillRTF;
    public Vector3 InitPos;
    public Vector3 EndPos;

    public float moveSpeed = 0.7f;
    public void ShowThisTF()
    {
        SkillRTF.DOAnchorPos3D(EndPos, moveSpeed).SetEase(Ease.InCubic);
    }
    public void hideThisTF()
    {
        SkillRTF.DOAnchorPos3D(InitPos, moveSpeed).SetEase(Ease.InCubic);
    }
}
