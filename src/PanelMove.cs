/*
 * Slides a set of RectTransforms with DOTween. Enabling the object moves each travelTF[i] to
 * endV3[i], and hideThisTF moves each one back to initV3[i] and deactivates the object when the
 * last element's tween completes. moveSpeed is passed as the tween duration in seconds, and both
 * vector arrays are indexed like travelTF, so each needs at least as many entries.
 */
using UnityEngine;
using DG.Tweening;

public class PanelMove : MonoBehaviour {
    public RectTransform[] travelTF;
    public Vector3[] initV3;
    public Vector3[] endV3;
    public float moveSpeed =0.7f;

    void Start()
    {

    }

    void Awake()
    {
        
    }

    void OnEnable()
    {
        for (int i=0; i<travelTF.Length; i++)
        {
            travelTF[i].DOAnchorPos3D(endV3[i], moveSpeed).SetEase(Ease.InCubic);
        }
    }

    void OnDisable()
    {

    }

    public void hideThisTF()
    {
        for (int i =0; i<travelTF.Length; i++)
        {
            // All tweens share the same duration and ease, so the last one's completion stands for
            // all of them; with an empty travelTF no tween runs and the object stays active.
            if(i==travelTF.Length-1)
                travelTF[i].DOAnchorPos3D(initV3[i], moveSpeed).SetEase(Ease.InCubic).OnComplete(()=>{
                    gameObject.SetActive(false);
                });
            else
                travelTF[i].DOAnchorPos3D(initV3[i], moveSpeed).SetEase(Ease.InCubic);
        }
    }

    void Update()
    {

    }

}
