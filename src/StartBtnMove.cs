/*
 * Slides the start button to local x 0 over one second when enabled, then steps through lightTrans
 * one image at a time every intervalTime, each step hiding the previous one. Afterwards it does
 * the same through lightMask. LightImage's color tween, begun in Start, ping-pongs without end.
 */
using UnityEngine;
using DG.Tweening;

public class StartBtnMove : MonoBehaviour {
	public UnityEngine.UI.Image[] lightTrans;
	public UnityEngine.UI.Image[] lightMask;
	private float intervalCreatTime;
    public float intervalTime = 0.1f;
    public UnityEngine.UI.Image LightImage;
    public float ColorTime;
    private bool isTrans = false;
    private bool isShow = false;
    /// <summary>
    /// One index shared by both sequences; it resets to 0 between them.
    /// </summary>
    private int i = 0;
    private int j = 0;

	void Start () 
    {
        LightImage.DOColor(new Color(255f, 255f, 255f, 1f), ColorTime).SetEase(Ease.InQuart).SetLoops(-1, LoopType.Yoyo);
	}

    void OnEnable()
    {
        // Timing starts at enable, so with intervalTime under a second the first light appears on
        // the first frame after the one-second move completes.
        intervalCreatTime = Time.time;
        transform.DOLocalMoveX(0f, 1f, false).OnComplete(delegate()
        {
            isTrans = true;
        });
    }
	
	void Update () 
    {
        if (isTrans)
        {
            if (i < lightTrans.Length)
            {
                if (Time.time > intervalCreatTime + intervalTime)
                {
                    lightTrans[i].gameObject.SetActive(true);

                    if (i > 0)
                    {
                        lightTrans[i-1].gameObject.SetActive(false);
                    }

                    i++;
                    intervalCreatTime = Time.time;
                }
            }
            else
            {
                // After the last lightTrans step the mask phase begins; the last lightTrans image
                // stays active, as does the last mask at the end.
                isShow = true;
                isTrans = false;
                i = 0;
            }
        }

        if (isShow && (i < lightMask.Length))
        {
            if (Time.time > intervalCreatTime + intervalTime)
            {
                lightMask[i].gameObject.SetActive(true);

                if (i > 0)
                {
                    lightMask[i-1].gameObject.SetActive(false);
                }

                i++;
                intervalCreatTime = Time.time;
            }
        }
	}
}
