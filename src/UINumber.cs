/*
 * Floats a damage number. On enable it records its world position, tweens the hurtNum child
 * sideways and up over showTime, and deactivates itself after showTime + deadTime. Each frame it
 * projects the recorded point to the screen, pins the height at 30% of the screen, and converts
 * back through UiMgr's UI camera.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UINumber : MonoBehaviour
{
    Vector3 TFScreenPosition;
    Vector3 TFWorldPosition;

    public Image[] NumImage;
    public UiMgr.NumSpriteEnum color;

    public Transform hurtNum;
    Vector3 inithurtNumLocalV3;
    public float showTime;
    public float deadTime;
    public float Xmove;
    public float Ymove;
    float distanceX;
    AnimatorStateInfo CurAnimatorStateInfo;
    void Awake()
    {
        inithurtNumLocalV3 = hurtNum.localPosition;
    }
    void OnEnable()
    {
        TFWorldPosition = transform.position;
        if (Player.self != null)
        {
            Quaternion rotation = Player.self.transform.rotation;
            // A nonzero y in the player's rotation flips the drift to -Xmove. With no Player,
            // distanceX keeps its previous value, which starts at 0.
            distanceX = rotation.y != 0 ? -Xmove : Xmove;
        }

        // Reset before the tween so a reused instance starts from the original offset rather than
        // from where the last tween ended.
        hurtNum.localPosition = inithurtNumLocalV3;

        hurtNum.DOLocalMove(new Vector3(hurtNum.localPosition.x + distanceX, hurtNum.localPosition.y + Ymove, hurtNum.localPosition.z), showTime).SetEase(Ease.OutCubic);
        Tool.SetCoroutine(this, () =>
        {
            transform.DOKill();
            gameObject.SetActive(false);
        }, showTime + deadTime);
    }


    void Start()
    {

    }
    void Update()
    {
        Vector3 position = Camera.main.WorldToScreenPoint(TFWorldPosition);
        position = new Vector3(position.x, Screen.height * 0.3f, position.z);
        position = UiMgr.self.UICamera.ScreenToWorldPoint(position);
        position.z = 1;
        this.transform.position = position;
    }



    public void SetImaNum(int num)
    {
        UiMgr.self.SetImageNumber(num, NumImage, color);
    }
}
