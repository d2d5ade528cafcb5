/*
 * Each time the object is enabled, moves it back to its Awake local position and tweens it by
 * addLocalMoveV3 over time seconds, looping forever if isLoop is set. OnDisable kills the tween so
 * the next enable starts cleanly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DoMove : MonoBehaviour
{
    private Transform myTF;
    private Vector3 initLocalPositionV3;

    public Vector3 addLocalMoveV3;

    public float time = 1;
    public bool isLoop;

    public LoopType _looptype = LoopType.Yoyo;

    Tweener tweener;

    void Awake()
    {
        myTF = transform;
        initLocalPositionV3 = myTF.localPosition;
    }

    void OnEnable()
    {
        myTF.localPosition = initLocalPositionV3;

        tweener = myTF.DOLocalMove(myTF.localPosition + addLocalMoveV3, time);

        if (isLoop)
            tweener.SetLoops(-1, _looptype);
    }

    void OnDisable()
    {
        tweener.Kill();
    }
}
