/*
 * A collectible diamond that the player picks up by touch, which adds one diamond, plays a sound
 * and returns it to the pool. CoinExplode scatters it along z and upward with DOTween over 0.5
 * seconds; after WaitForMoveTm it homes toward the player's body at 25 units per second.
 * SetCoinMove starts homing at once unless the scatter wait is still running. It also recycles
 * once it is more than 50 units behind the player on z, and OnEnable resets the flags so pooled
 * instances start idle.
 */
using UnityEngine;
using DG.Tweening;

public class Diamond : MonoBehaviour
{
    public enum DiamondEnum
    {
        diamond,
    }

    public DiamondEnum _diamondEnum;

    private Transform ThisTF;

    public AudioClip coinAC;

    public bool IsCanDiamondMove;
    public float ExplodeRadiusMin;
    public float ExplodeRadiusMax;
    public float ExplodeHighMin;
    public float ExplodeHighMax;
    public float WaitForMoveTm;
    float tempWaitTm;
    public bool stayForMove;

    void Awake()
    {
        ThisTF = transform;
    }

    void OnEnable()
    {
        IsCanDiamondMove = false;
        stayForMove = false;
        tempWaitTm = 0;
        ThisTF.GetComponent<TrailRenderer>().enabled = false;
    }

    void Update()
    {
        if (Player.self == null)
            return;

        if (IsCanDiamondMove)
            ThisTF.position = Vector3.MoveTowards(ThisTF.position, Player.self.bodyCenterV3, 25 * TimeMgr.deltaTime);
        else if (stayForMove)
        {
            // The wait counts frame time only after the check, so homing begins on the frame after
            // the threshold is reached.
            if (tempWaitTm >= WaitForMoveTm)
            {
                IsCanDiamondMove = true;
                stayForMove = false;
            }

            tempWaitTm += TimeMgr.deltaTime;
        }

        if (Player.self.myTF.position.z - 50 > ThisTF.position.z)
            Pool.SetRecycleOrDestroy(gameObject);
    }

    void OnTriggerStay(Collider other)
    {
        // Pickup is blocked during the scatter wait; touching the player then does nothing.
        if (stayForMove)
            return;

        if (other.gameObject.layer == Data.self.playerLayer)
        {
            if (_diamondEnum == DiamondEnum.diamond)
                Player.self.SetAddDiamond(1);

            Data.self.SetPlayEffectAC(coinAC, 0.8f);

            Pool.SetRecycleOrDestroy(gameObject);
        }
    }

    public void CoinExplode()
    {
        ThisTF.GetComponent<TrailRenderer>().enabled = true;
        // A coin flip sends it ahead or behind. For example z 10, min 2 and max 4 give 12–14 or
        // 6–8.
        var targetPositionZ = UnityEngine.Random.Range(0, 100) >= 50 ? UnityEngine.Random.Range(ThisTF.position.z + ExplodeRadiusMin, ThisTF.position.z + ExplodeRadiusMax) : UnityEngine.Random.Range(ThisTF.position.z - ExplodeRadiusMin, ThisTF.position.z - ExplodeRadiusMax);

        stayForMove = true;
        tempWaitTm = 0;

        ThisTF.DOMoveZ(targetPositionZ, 0.5f);
        ThisTF.DOMoveY(ThisTF.position.y + UnityEngine.Random.Range(ExplodeHighMin, ExplodeHighMax), 0.5f);
    }

    public void SetCoinMove()
    {
        if (stayForMove)
            return;

        IsCanDiamondMove = true;
    }
}
