/*
 * Slides a button's anchored position between InitPos and EndPos with a DOTween cubic ease-in
 * lasting moveSpeed seconds.
 */
using UnityEngine;
using DG.Tweening;

public class RunAttackMove : MonoBehaviour {
    public RectTransform btnRTF;
    public Vector3 InitPos;
    public Vector3 EndPos;
    public float moveSpeed=0.7f;

    public void ShowThisTF(){
        btnRTF.DOAnchorPos3D(EndPos, moveSpeed).SetEase(Ease.InCubic);
    }

    public void hideThisTF(){
        btnRTF.DOAnchorPos3D(InitPos, moveSpeed).SetEase(Ease.InCubic);
    }
}
