using UnityEngine;
using DG.Tweening;

/// <summary>
/// Slides the attack button in to EndPos and back out to InitPos, over moveSpeed seconds.
/// </summary>
public class AttackMove : MonoBehaviour
{
	public RectTransform attackRTF;
	public Vector3 InitPos;
	public Vector3 EndPos;
	public float moveSpeed = 0.7f;

	public void ShowThisTF ()
	{
		attackRTF.DOAnchorPos3D (EndPos, moveSpeed).SetEase (Ease.InCubic);
	}

	public void hideThisTF ()
	{
		attackRTF.DOAnchorPos3D (InitPos, moveSpeed).SetEase (Ease.InCubic);
	}
}
