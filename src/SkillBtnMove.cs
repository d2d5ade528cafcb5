/*
 * Slides the skill panel between InitPos and EndPos with an InCubic anchor tween.
 */
using UnityEngine;
using DG.Tweening;

public class SkillBtnMove : MonoBehaviour 
{
	public RectTransform SkillRTF;
	public Vector3 InitPos;
	public Vector3 EndPos;
	/// <summary>
	/// Used as the tween duration in seconds, so a larger value means a slower move.
	/// </summary>
	public float moveSpeed = 0.7f;

	public void ShowThisTF()
    {
		SkillRTF.DOAnchorPos3D(EndPos, moveSpeed, false).SetEase(Ease.InCubic);
	}

	public void hideThisTF()
    {
		SkillRTF.DOAnchorPos3D(InitPos, moveSpeed, false).SetEase(Ease.InCubic);
	}
}
