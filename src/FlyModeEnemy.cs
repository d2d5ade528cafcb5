/*
 * Runs a flying enemy that moves straight ahead every frame, hurts the player on trigger contact,
 * and loses one HP per hit whatever the attack value. On death it drops coins and goes back to the
 * pool. SetInit runs from Start and again on each later OnEnable. It reloads HP and attack from
 * levels at the current enemy level and starts a timer that removes the enemy after destroyTime.
 */
using UnityEngine;

public class FlyModeEnemy : Enemy
{
    public enum StateType
    {
        Move,
        Dead,
    }

    [System.Serializable]
    public class LevelClass
    {
        public int maxHp;
        public int attack;
        public int coinNum;
    }

    private int curHp;
    private int curAttack;
    public LevelClass[] levels;

    private StateType curStateType;

    public Effect deadEffect;

    /// <summary>
    /// 时间后销毁
    /// </summary>
    public float destroyTime = 5f;
    /// <summary>
    /// 移动速度
    /// </summary>
    public float moveSpeed;

    private bool isStarted;
   
    public float HurtTime;
    public float HurtBackUpSpeed;

    void Awake()
    {
        myTF = transform;
    }
    void OnEnable()
    {
        // OnEnable also fires before Start on the first activation, so this guard leaves the first
        // setup to Start and only reinitialises on later re-enables.
        if (isStarted)
        {
            SetInit();
        }
    }
    void Start()
    {
        isStarted = true;

        SetInit();
    }

    void SetInit()
    {
        // curLevelI indexes levels, so the global enemy level must be below levels.Length.
        curLevelI = Data.self.curEnemyLevelI;
        curHp = levels[curLevelI].maxHp;
        curAttack = levels[curLevelI].attack;
        SetState(StateType.Move);

        // The timer starts on every init, so the enemy is recycled after destroyTime even if it is
        // never hit.
        Tool.SetCoroutine(this, () =>
        {
            Pool.SetRecycleOrDestroy(gameObject);
        }, destroyTime);
    }

    void Update()
    {
        myTF.Translate(Vector3.forward * moveSpeed * TimeMgr.deltaTime);

        SetShadow();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            other.GetComponent<Player>().SetReceiveAttack(curAttack, Vector3.zero);
        }
    }
    /// <summary>
    /// 设置敌人状态
    /// </summary>
    /// <param name="stateType"></param>
    void SetState(StateType stateType)
    {
        curStateType = stateType;
    }

    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit)
    {
        // A hit after the death (a second one in the same frame) does nothing; a reuse moves again.
        if (curStateType == StateType.Dead)
        {
            return;
        }

        Player.self.SetAddCombo();

        // Each hit removes exactly one HP; with maxHp 3 the third hit kills.
        curHp--;

        if (curHp <= 0)
        {
            SetState(StateType.Dead);
            SetSpawnRandomCoin(levels[curLevelI].coinNum);

            Pool.SetRecycleOrDestroy(gameObject);
        }
    }
}
