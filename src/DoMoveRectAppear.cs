/*
 * Works like DoMoveRect, but waits delay seconds after enabling before the linear tween starts.
 * Disabling still kills the tween and resets the position captured in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DoMoveRectAppear : MonoBehaviour
{
    RectTransform ThisTF;
    Vector3 InitV3;
    public Vector3 GoalV3;
    public float Time = 1f;
    public bool IsLoop;
    public LoopType loopType;
    public bool isUnscaled;
    public float delay;
    void Awake()
    {
        ThisTF = transform.GetComponent<RectTransform>();
        InitV3 = ThisTF.anchoredPosition3D;
    }

    void OnEnable()
    {
        StartCoroutine(domove());
    }

    void OnDisable()
    {
        ThisTF.DOKill();
        ThisTF.anchoredPosition3D = InitV3;
    }

    IEnumerator domove()
    {
        // WaitForSeconds uses scaled time, so the delay stalls while Time.timeScale is 0 even when
        // isUnscaled is set. Deactivating the object during the wait stops the coroutine, so no
        // tween starts.
        yield return new WaitForSeconds(delay);
        Tweener tweener = ThisTF.DOAnchorPos3D(GoalV3, Time, false).SetEase(Ease.Linear);
        if (IsLoop)
        {
            tweener.SetLoops(-1, loopType);
        }
        if (isUnscaled)
        {
            tweener.SetUpdate(true);
        }
    }
}
