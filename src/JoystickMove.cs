/*
 * Slides the joystick panel with DOTween: ShowThisTF moves it to EndPos and hideThisTF moves it
 * back to InitPos, both with InCubic ease over moveSpeed seconds.
 */
using UnityEngine;
using DG.Tweening;

public class JoystickMove : MonoBehaviour
{
    public RectTransform JoystickRTF;
    public RectTransform btnMove;
    public Vector3 InitPos;
    public Vector3 EndPos;
    public float moveSpeed = 0.7f;

    public void ShowThisTF()
    {
        JoystickRTF.DOAnchorPos3D(EndPos, moveSpeed).SetEase(Ease.InCubic);
    }

    public void hideThisTF()
    {
        JoystickRTF.DOAnchorPos3D(InitPos, moveSpeed).SetEase(Ease.InCubic);
    }

}
