/*
 * On each enable, resets the local euler angles to their Awake value and tweens them to RotateV3
 * over time seconds. FastBeyond360 lets values past 360 spin full turns instead of taking the
 * shortest path. Looping and unscaled time are optional, and the tween is killed on disable.
 */
using UnityEngine;
using DG.Tweening;

public class DoRotate : MonoBehaviour 
{
    private Transform ThisTF;
    private Vector3 InitV3;

    public Vector3 RotateV3;
    public float time = 1;
    public bool IsLoop;
    public LoopType _looptype;
    public bool isUnscaled;

    Tweener tweener;

    void Awake()
    {
        ThisTF = transform;
        InitV3 = ThisTF.localEulerAngles;
    }

    void OnEnable()
    {
        ThisTF.localEulerAngles = InitV3;

        tweener = ThisTF.DOLocalRotate(RotateV3, time, RotateMode.FastBeyond360);

        if (IsLoop)
            tweener.SetLoops(-1, _looptype);

        if (isUnscaled)
            tweener.SetUpdate(true);
    }

    void OnDisable()
    {
        tweener.Kill();
    }
}
