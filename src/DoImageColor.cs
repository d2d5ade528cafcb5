/*
 * Each time the object is enabled, tweens the Image's colour from its Awake colour to toColor over
 * time seconds. It can loop forever with looptype and can ignore the time scale. Resetting to
 * initColor first makes every enable replay from the same start, and OnDisable kills the tween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DoImageColor : MonoBehaviour
{
    private Image myImage;
    private Color initColor;

    public Color toColor = new Color(1, 1, 1, 1);
    public float time = 1;
    public bool isLoop;
    public bool isIgnoreTimescale;
	[KV.EditorTool.VisibilityWithBool("isLoop", true)]
    public LoopType looptype = LoopType.Yoyo;

    Tweener tweener;

    void Awake()
    {
        myImage = GetComponent<Image>();
        initColor = myImage.color;
    }

    void OnEnable()
    {
        myImage.color = initColor;

        tweener = myImage.DOColor(toColor, time);

        if (isLoop)
            tweener.SetLoops(-1, looptype);
        if (isIgnoreTimescale)
            tweener.SetUpdate(true);
    }

    void OnDisable()
    {
        tweener.Kill();
    }
}
