/*
 * On each enable, restores the local scale from Awake and tweens it to ScaleV3 over Time seconds,
 * optionally looping forever and on unscaled time. OnDisable kills the tween so the next enable
 * starts from the original scale.
 */
using UnityEngine;
using DG.Tweening;

public class DoScale : MonoBehaviour 
{
    private Transform ThisTF;
    private Vector3 InitV3;

    public Vector3 ScaleV3;
    public float Time = 1;
    public bool IsLoop;
    [KV.EditorTool.VisibilityWithBool("IsLoop", true)]
    public LoopType _LoopType;
    public bool isUnscaled;

    Tweener tweener;

    void Awake()
    {
        ThisTF = transform;
        InitV3 = ThisTF.localScale;
    }

    void OnEnable()
    {
        ThisTF.localScale = InitV3;

        tweener = ThisTF.DOScale(ScaleV3, Time);

        if (IsLoop)
            tweener.SetLoops(-1, _LoopType);

        if (isUnscaled)
            tweener.SetUpdate(true);
    }

    void OnDisable()
    {
        tweener.Kill();
    }
}
