/*
 * Each time the object is enabled, linearly tweens the RectTransform's anchored position from
 * where it is to GoalV3. The tween can loop forever and can ignore the time scale. Disabling kills
 * the tween and snaps back to the position captured in Awake.
 */
using DG.Tweening;
using UnityEngine;

public class DoMoveRect : MonoBehaviour {
    RectTransform ThisTF;
    Vector3 InitV3;
    public Vector3 GoalV3;
    public float Time = 1f;
    public bool IsLoop;
    public LoopType loopType;
    public bool isUnscaled;
    void Awake () {
        ThisTF = transform.GetComponent<RectTransform>();
        InitV3 = ThisTF.anchoredPosition3D;
    }

	void OnEnable () {
		Tweener tweener = ThisTF.DOAnchorPos3D(GoalV3, Time, false).SetEase(Ease.Linear);
        if (IsLoop)
        {
            // A loop count of -1 means endless repetition.
            tweener.SetLoops(-1, loopType);
        }
        if(isUnscaled)
        {
            tweener.SetUpdate(true);
        }
    }

    void OnDisable()
    {
        ThisTF.DOKill();
        ThisTF.anchoredPosition3D = InitV3;
    }
}
