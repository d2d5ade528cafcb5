/*
 * Slides the jump button between InitPos and EndPos with an InCubic DOTween lasting moveSpeed
 * seconds.
 */
using UnityEngine;
using DG.Tweening;

public class JumpBtnMove : MonoBehaviour
{
    public RectTransform JumpRTF;
    public Vector3 InitPos;
    public Vector3 EndPos;
    public float moveSpeed = 0.7f;

    public void ShowThisTF()
    {
        JumpRTF.DOAnchorPos3D(EndPos, moveSpeed).SetEase(Ease.InCubic);
    }

    public void hideThisTF()
    {
        JumpRTF.DOAnchorPos3D(InitPos, moveSpeed).SetEase(Ease.InCubic);
    }
}
