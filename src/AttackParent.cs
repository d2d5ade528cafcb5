/*
 * Applies one melee hit per activation, timed to the parent creature's animation state named
 * "Attack" plus attackI. The hit fires once, when normalized time reaches attackWithAima. It then
 * turns on the show objects and damages each player-layer collider within attackDistance that lies
 * in front of the parent, pushing it by forceV3 turned to the parent's facing. The object switches
 * itself off once the clip finishes, and enabling it again rearms the hit.
 */
using UnityEngine;

public class AttackParent : MonoBehaviour
{
    Biont parentBiont;

    [System.NonSerialized]
    public GameObject myObj;

    public int attackI;
    [System.NonSerialized]
    public int curAttack;
    [Range(0, 1)]
    public float attackWithAima;
    public int attackDistance;
    public int attackBase;
    public int attackAddWithLevel;
    bool isWaitAttack;
    public Vector3 forceV3;
    public GameObject[] showObjs;

    void Awake()
    {
        parentBiont = GetComponentInParent<Biont>();
        myObj = this.gameObject;
    }
    void OnEnable()
    {
        isWaitAttack = true;
        if (parentBiont.gameObject.layer == Data.self.enemyLayer)
        {
            // Only enemy parents scale damage with level: base 10, add 2 and level 3 give 16.
            // Other parents keep whatever curAttack already holds.
            curAttack = attackBase + attackAddWithLevel * Data.self.curEnemyLevelI;
        }
    }
    void Update()
    {
        if (parentBiont.curAnimatorStateInfo.IsName("Attack" + attackI))
        {
            if (isWaitAttack && parentBiont.curAnimatorStateInfo.normalizedTime >= attackWithAima)
            {
                isWaitAttack = false;
                for (int i = 0; i < showObjs.Length; i++)
                {
                    showObjs[i].SetActive(true);
                }
                Collider[] colliders = Physics.OverlapSphere(parentBiont.myTF.position, attackDistance, Data.self.playerLayerMask);
                for (int i = 0; i < colliders.Length; i++)
                {
                    Vector3 dirV3 = (colliders[i].transform.position - parentBiont.myTF.position);
                    // An angle under 90 degrees keeps only targets in the parent's front half.
                    if (Vector3.Angle(dirV3, parentBiont.myTF.forward) < 90)
                    {
                        colliders[i].GetComponent<Biont>().SetReceiveAttack(curAttack, parentBiont.myTF.TransformDirection(forceV3));
                    }
                }
            }
            else if (parentBiont.curAnimatorStateInfo.normalizedTime >= 1)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
