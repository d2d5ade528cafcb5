/*
 * Runs a ground enemy through a state machine: Move, Attack, Skill, Hurt and Dead. SetState does
 * the entry actions and writes the state to the animator, and SetCheckAnimState advances it each
 * frame from the animator's current state name and normalized time. After spawning, the enemy
 * walks along x to the player's x ("born"). It then strafes along world z with move modes picked
 * on a cooldown, while SetCheckData counts down the attack, skill and move timers.
 * SetReceiveAttack scales damage, applies knockback and enters Hurt or Dead. Dead waits for the
 * death clip, then drops loot, plays the dead effect and recycles the object.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
/// <summary>
/// 普通敌人
/// </summary>
public class NormalEnemy : Enemy
{
    /// <summary>
    /// After birth, Right translates along world +z, Left along world -z, and Stop stands still.
    /// </summary>
    public enum MoveMode
    {
        Stop,
        Left,
        Right,
    }

    /// <summary>
    /// SetState writes the integer value of these members to the animator's "StateI" parameter, so
    /// reordering them changes what the animator receives.
    /// </summary>
    public enum StateType
    {
        Move,
        Dead,
        Attack,
        Hurt,
        Skill,
    }

    /// <summary>
    /// 敌人参数
    /// </summary>
    [Serializable]
    public class LevelClass
    {
        /// <summary>
        /// 最大血量
        /// </summary>
        public int maxHp;

        /// <summary>
        /// 掉落金币数
        /// </summary>
        public int coinNum;

        /// <summary>
        /// Dropped only on death: for a boss in a main chapter, or when positive in infinite fight.
        /// </summary>
        public int diamondNum;
    }

    public LevelClass[] levels;

    /// <summary>
    /// 当前血量
    /// </summary>
    public int curHp;

    public StateType curStateType;

    /// <summary>
    /// 运动方式
    /// </summary>
    MoveMode curMoveMode;

    /// <summary>
    /// 攻击方式集合
    /// </summary>
    [Serializable]
    public class AttackClass
    {
        /// <summary>
        /// Relative chance in SetSelectAttack, compared against the sum built in Awake.
        /// </summary>
        public int weight;

        public int attackBase;
        /// <summary>
        /// SetInit computes curAttack as attackBase + attackAddWithLevel * enemy level; base 10,
        /// add 3 at level 2 gives 16.
        /// </summary>
        public int attackAddWithLevel;
        [NonSerialized]
        public int curAttack;

        /// <summary>
        /// 根据AnimatorState的归一化时间播放动作
        /// </summary>
        [Range(0, 1)]
        public float FireWithAima;
        /// <summary>
        /// Multiplied by the normalized direction to the player to give the knockback passed with
        /// the hit.
        /// </summary>
        public float Force;

        /// <summary>
        /// Switched on at the moment the hit lands.
        /// </summary>
        public Transform[] KnifeLightTFs;
    }
    public AttackClass[] attacks;
    /// <summary>
    /// 当前攻击方式索引
    /// </summary>
    int curAttackI;
    /// <summary>
    /// 攻击间隔时间
    /// </summary>
    public float attackCD;
    /// <summary>
    /// 当前攻击间隔
    /// </summary>
    float curAttackCD;
    /// <summary>
    /// 攻击距离
    /// </summary>
    public float attackDistance;

    [Serializable]
    public class SkillClass
    {
        public int weight;
        public PlayerSkill skill;
    }
    public SkillClass[] skills;
    /// <summary>
    /// 当前技能索引
    /// </summary>
    int curSkillI;
    /// <summary>
    /// 技能施放间隔cd
    /// </summary>
    public float skillCD;

    /// <summary>
    /// 当前技能cd
    /// </summary>
    float curSkillCD;
    public Effect deadEffect;

    [NonSerialized]
    public Rigidbody myRigidbody;

    CapsuleCollider myCapsuleCollider;

    public bool isBoss;
    public Transform bossSkinEffectTF;

    public Transform hurtSkinEffectTF;
    /// <summary>
    /// 出生完成，正对角色
    /// </summary>
    bool isBorned;

    public float moveSpeed;
    /// <summary>
    /// 移动方向选择时间
    /// </summary>
    public float minMoveSelectCd;
    public float maxMoveSelectCd;
    /// <summary>
    /// 当前移动方向选择cd
    /// </summary>
    float curMoveSelectCd;

    /// <summary>
    /// 受击特效
    /// </summary>
    public GameObject[] hurtEffectObjs;

    /// <summary>
    /// 敌人受击调整系数（普通敌人1，宝箱2，猪0.2）
    /// </summary>
    public float hurtMultiple = 1;
    /// <summary>
    /// Both sums are built once in Awake and used as the exclusive upper bound of the random pick.
    /// </summary>
    int totalAttackWeight;
    int totalSkillWeight;

    /// <summary>
    /// SetReceiveAttack sets willHurtI from the hit's force, and SetState(Hurt) copies it into
    /// curHurtI, which selects the clip "Hurt0" or "Hurt1".
    /// </summary>
    int willHurtI;
    int curHurtI;

    Transform targetTF;
    /// <summary>
    /// 身体半径
    /// </summary>
    float bodyRadius;
    /// <summary>
    /// 身体中心的偏移
    /// </summary>
    Vector3 capsuleColliderCenterV3;

    /// <summary>
    /// One-shot flags set when a state is entered and cleared when its event fires, so loot, the
    /// hit and the skill activation each happen once per entry.
    /// </summary>
    bool isWaitDead;
    bool isWaitAttackFire;
    bool isWaitSkillFire;

    bool isLookRight;
    bool isStarted;
   
    /// <summary>
    /// Seconds left before the hurt skin effect is hidden again by SetCheckData.
    /// </summary>
    float curHurtSkinEffectTime;

    void Awake()
    {
        myTF = transform;

        myCapsuleCollider = GetComponent<CapsuleCollider>();
        myAnimator = GetComponentInChildren<Animator>();
        myRigidbody = GetComponent<Rigidbody>();

        // Radius and center are scaled by localScale.x only; radius 0.5 at scale 2 gives
        // bodyRadius 1.
        bodyRadius = myCapsuleCollider.radius * myTF.localScale.x;
        capsuleColliderCenterV3 = myCapsuleCollider.center * myTF.localScale.x;

        int i;
        for (i = 0; i < attacks.Length; i++)
        {
            totalAttackWeight += attacks[i].weight;
        }
        for (i = 0; i < skills.Length; i++)
        {
            totalSkillWeight += skills[i].weight;
        }
    }
    void OnEnable()
    {
        // OnEnable runs on every activation, including reuse from the pool, so all per-life state
        // is reset here and Start does nothing.
        SetInit();
    }
    void Start()
    {
    }

    void SetInit()
    {
        // The player may not exist yet; Update keeps retrying until it does.
        if (Player.self != null)
        {
            targetTF = Player.self.myTF;
        }
        SetState(StateType.Move);
        isDead = false;

        if (bossSkinEffectTF != null)
        {
            bossSkinEffectTF.gameObject.SetActive(isBoss);
        }

        myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;

        if (targetTF != null)
        {
            // Spawning exactly on the player's x counts as already born: the enemy faces +z and
            // stops instead of walking in.
            if (myTF.position.x == targetTF.position.x)
            {
                isBorned = true;

                myTF.eulerAngles = Vector3.zero;
                isLookRight = true;

                curMoveMode = MoveMode.Stop;
                myAnimator.SetFloat("Forward", 0);
            }
            else
            {
                isBorned = false;
                myAnimator.SetFloat("Forward", 1);
            }
        }
        // Registration here is undone by the death branch of SetReceiveAttack, which removes this
        // instance from the list and decrements the counter.
        Data.self.curAttackModeEnemyBionts.Add(this);

        isWaitDead = false;

        int i;
        for (i = 0; i < attacks.Length; i++)
        {
            attacks[i].curAttack = attacks[i].attackBase + attacks[i].attackAddWithLevel * Data.self.curEnemyLevelI;
        }

        curLevelI = Data.self.curEnemyLevelI;

        curHp = levels[curLevelI].maxHp;

        // The float overload of Random.Range includes both ends, so the first skill comes after 0
        // to skillCD + 5 seconds, spreading out enemies spawned together.
        curSkillCD = UnityEngine.Random.Range(0, skillCD + 5);
        int j;
        //技能显示时 隐藏的预制体
        for (i = 0; i < skills.Length; i++)
        {
            // Every skill's preview effects start hidden; SetState(Skill) shows those of the
            // chosen skill.
            for (j = 0; j < skills[i].skill.showEffects.Length; j++)
            {
                skills[i].skill.showEffects[j].targetTF.gameObject.SetActive(false);
            }
        }

        Data.self.curAttackModeEnemyNum++;
    }

    void OnDisable()
    {
        // The boss flag is cleared whenever the object is disabled, so a pooled instance is an
        // ordinary enemy unless isBoss is set again.
        isBoss = false;
    }

    void Update()
    {
        if (targetTF == null)
        {
            if (Player.self == null)
            {
                return;
            }
            else
            {
                targetTF = Player.self.myTF;
            }
        }

        // Refreshed each frame before the overlap checks, damage numbers and hit effects use it.
        bodyCenterV3 = myTF.position + capsuleColliderCenterV3;

        // A new move mode is picked only when the cooldown has run out and the enemy sits exactly
        // on the player's x; SetSelectMove also returns early until born.
        if (targetTF != null && curMoveSelectCd <= 0)
        {
            if (myTF.position.x == targetTF.position.x)
            {
                SetSelectMove();
            }
        }

        SetShadow();
        SetCheckAnimState();
        SetCheckData();

        // When the game is over, every enemy recycles itself on its next Update.
        if (Data.self.isGameOver)
        {
            Pool.SetRecycleOrDestroy(gameObject);
        }
    }

    void SetCheckData()
    {
        // All timers stop in Dead except the hurt skin timer below.
        if (curStateType!=StateType.Dead)
        {
            if (curMoveSelectCd > 0)
            {
                curMoveSelectCd -= TimeMgr.deltaTime;
            }
            if (curAttackCD > 0)
            {
                curAttackCD -= TimeMgr.deltaTime;
            }
            if (skills.Length > 0)
            {
                if (curSkillCD > 0)
                {
                    curSkillCD -= TimeMgr.deltaTime;
                }
                else
                {
                    //到达出生位置
                    if (isBorned)
                    {
                        //释放技能
                        SetState(StateType.Skill);
                    }
                }
            }
        }

        if (curHurtSkinEffectTime>0)
        {
            curHurtSkinEffectTime -= TimeMgr.deltaTime;

            if (curHurtSkinEffectTime <= 0)
            {
                hurtSkinEffectTF.gameObject.SetActive(false);
            }
        }
    }

    void SetCheckAnimState()
    {
        //当前的状态
        curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);

        // Each case acts only when the animator is already in the matching state name, so frames
        // spent in a transition are waited out.
        switch (curStateType)
        {
            case StateType.Move:
                if (curAnimatorStateInfo.IsName("Move"))
                {
                    SetRotationToTarget();
                    SetChangeMoveAnimParam();

                    //出生动画结束
                    if (isBorned)
                    {
                        if (curMoveMode == MoveMode.Right)
                        {
                            myTF.Translate(Vector3.forward * moveSpeed * TimeMgr.deltaTime, Space.World);
                        }
                        else if (curMoveMode == MoveMode.Left)
                        {
                            myTF.Translate(-Vector3.forward * moveSpeed * TimeMgr.deltaTime, Space.World);
                        }
                    }
                    else
                    {
                        // The enemy snaps when within one frame's step; at speed 4 and delta 0.02
                        // that is 0.08 units. Setting x exactly makes the equality checks in
                        // Update and SetInit hold, and freezing X keeps knockback from moving it
                        // off that line.
                        if (Mathf.Abs(myTF.position.x - targetTF.position.x) <= moveSpeed * TimeMgr.deltaTime)
                        {
                            myTF.position = new Vector3(targetTF.position.x, myTF.position.y, myTF.position.z);

                            myTF.eulerAngles = Vector3.zero;
                            isLookRight = true;

                            curMoveMode = MoveMode.Stop;
                            myAnimator.SetFloat("Forward", 0);

                            myRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX;

                            isBorned = true;
                        }
                        else
                        {
                            myTF.Translate(Vector3.forward * moveSpeed * TimeMgr.deltaTime);
                        }
                    }

                    if (attacks.Length > 0)
                    {
                        if (curAttackCD <= 0)
                        {
                            // The trigger range is bodyRadius + half of attackDistance, while the
                            // hit uses the full distance; radius 0.5 and distance 2 give 1.5 to
                            // start and 2.5 to hit. Only targets in the front half (angle under
                            // 90) count.
                            Collider[] enemies = Physics.OverlapSphere(bodyCenterV3, bodyRadius + attackDistance * 0.5f, Data.self.playerLayerMask);
                            foreach (Collider enemy in enemies)
                            {
                                Vector3 forwardV3 = enemy.transform.position - myTF.position;
                                if (Vector3.Angle(forwardV3, myTF.forward) < 90)
                                {
                                    // With several player colliders in front, SetState(Attack) can
                                    // run more than once, picking a new attack each time.
                                    SetState(StateType.Attack);
                                }
                            }
                        }
                    }
                }
                break;
            case StateType.Attack:
                if (isWaitAttackFire)
                {
                    // The hit is applied once, on the first frame the clip "Attack"+curAttackI
                    // reaches FireWithAima.
                    if (curAnimatorStateInfo.normalizedTime >= attacks[curAttackI].FireWithAima &&
                        curAnimatorStateInfo.IsName("Attack" + curAttackI))
                    {
                        isWaitAttackFire = false;

                        //挥刀光效
                        for (var i = 0; i < attacks[curAttackI].KnifeLightTFs.Length; i++)
                        {
                            attacks[curAttackI].KnifeLightTFs[i].gameObject.SetActive(true);
                        }
                        Collider[] enemies = Physics.OverlapSphere(bodyCenterV3, bodyRadius + attackDistance, Data.self.playerLayerMask);
                        for (int i = 0; i < enemies.Length; i++)
                        {
                            Vector3 forwardV3 = enemies[i].transform.position - myTF.position;
                            if (Vector3.Angle(forwardV3, myTF.forward) < 90)
                            {
                                enemies[i].GetComponent<Player>().SetReceiveAttack(attacks[curAttackI].curAttack,
                                    forwardV3.normalized * attacks[curAttackI].Force);
                            }
                        }
                    }
                }
                else
                {
                    // Back to Move once the attack clip has played through (normalized time 1).
                    if (curAnimatorStateInfo.normalizedTime >= 1 &&
                        curAnimatorStateInfo.IsName("Attack" + curAttackI))
                    {
                        SetState(StateType.Move);
                    }
                }
                break;
            case StateType.Skill:
                if (curAnimatorStateInfo.IsName("Skill" + curSkillI))
                {
                    // The effects are kept attached to the caster on every frame of the skill
                    // clip.
                    skills[curSkillI].skill.SetEffectsFollow();

                    if (isWaitSkillFire)
                    {
                        if (curAnimatorStateInfo.normalizedTime >= skills[curSkillI].skill.FireWithAnim)
                        {
                            //技能动画点发射
                            isWaitSkillFire = false;
                            skills[curSkillI].skill.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        // With FireTime 0 the skill ends when its clip finishes. Otherwise it ends
                        // once the skill object is inactive, and while that object is active a
                        // range-looping skill replays the clip section from start to end.
                        if (skills[curSkillI].skill.FireTime == 0)
                        {
                            if (curAnimatorStateInfo.normalizedTime >= 1)
                            {
                                SetState(StateType.Move);

                                for (var i = 0; i < skills[curSkillI].skill.showEffects.Length; i++)
                                {
                                    skills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(false);
                                }
                            }
                        }
                        else if (!skills[curSkillI].skill.gameObject.activeSelf)
                        {
                            //保持技能预警显示时间
                            SetState(StateType.Move);

                            for (var i = 0; i < skills[curSkillI].skill.showEffects.Length; i++)
                            {
                                skills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(false);
                            }
                        }
                        else if (skills[curSkillI].skill._rangeLoopAnim.isRangeLoop)
                        {
                            if (curAnimatorStateInfo.normalizedTime >= skills[curSkillI].skill._rangeLoopAnim.end)
                            {
                                //反复执行发射动作
                                myAnimator.Play("Skill" + curSkillI, 0, skills[curSkillI].skill._rangeLoopAnim.start);
                            }
                        }
                    }
                }
                break;
            case StateType.Hurt:
                // Hurt ends when the matching "Hurt" clip has played through once.
                if (curAnimatorStateInfo.normalizedTime >= 1 &&
                    curAnimatorStateInfo.IsName("Hurt" + curHurtI))
                {
                    SetState(StateType.Move);
                }
                break;
            case StateType.Dead:
                // isWaitDead ensures loot and the dead effect start only once, after the death
                // clip completes.
                if (isWaitDead && curAnimatorStateInfo.normalizedTime >= 1 && 
                curAnimatorStateInfo.IsName("Dead"))
                {
                    //等掉落金币
                    isWaitDead = false;
                    SetSpawnRandomCoin(levels[curLevelI].coinNum);
                    // Diamonds drop only for a boss in a main chapter, or for any enemy with
                    // diamonds in infinite fight.
                    if (isBoss && Data.self.curChapterMode == ChapterMode.Main)
                    {
                        SetSpawnRandomDiamond(levels[curLevelI].diamondNum);
                    }
                    //无限挑战模式添加钻石
                    if (levels[curLevelI].diamondNum > 0 && Data.self.curChapterMode == ChapterMode.InfiniteFight)
                    {
                        SetSpawnRandomDiamond(levels[curLevelI].diamondNum);
                    }

                    // The object is recycled only after the dead effect's coroutine calls back; a
                    // boss also triggers the player's win first.
                    StartCoroutine(StartSpawnEffect(deadEffect, () =>
                    {
                        if (isBoss)
                        {
                            Player.self.SetWinState();
                        }

                        Pool.SetRecycleOrDestroy(gameObject);
                    }));
                }
                break;
        }
    }

    /// <summary>
    /// Entry actions run before curStateType is updated, so inside the switch it still holds the
    /// previous state. The Hurt case uses this.
    /// </summary>
    void SetState(StateType stateType)
    {
        switch (stateType)
        {
            case StateType.Attack:
                isWaitAttackFire = true;

                // The cooldown starts when the attack starts, not when it ends.
                curAttackCD = attackCD;

                SetSelectAttack();
                myAnimator.SetInteger("AttackI", curAttackI);
                break;
            case StateType.Hurt:
                curHurtI = willHurtI;
                myAnimator.SetInteger("HurtI", curHurtI);

                //受击击飞
                if (curStateType == StateType.Hurt)
                {
                    // A hit while already in Hurt restarts the clip from time 0, since StateI
                    // keeps the same value and would not retrigger it.
                    myAnimator.Play("Hurt" + curHurtI, 0, 0);
                }
                break;
            case StateType.Skill:
                isWaitSkillFire = true;

                curSkillCD = skillCD;

                SetSelectSkill();
                myAnimator.SetInteger("SkillI", curSkillI);

                //技能显示时 显示的预制体
                for (var i = 0; i < skills[curSkillI].skill.showEffects.Length; i++)
                {
                    // Called once per effect inside the loop, so the effects are positioned before
                    // they are shown.
                    skills[curSkillI].skill.SetEffectsFollow();
                    skills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(true);
                }
                break;
            case StateType.Dead:
                isWaitDead = true;
                break;
        }
        myAnimator.SetInteger("StateI", (int)stateType);

        curStateType = stateType;
    }

    /// <summary>
    /// 对着目标
    /// </summary>
    void SetRotationToTarget()
    {
        // Once born, the enemy only flips between yaw 0 and 180 by which side of it the player is
        // on along z. It skips the flip within 2 units or when the player's height offset exceeds
        // the attack trigger range. While coins are being gained it never turns back to the right.
        // Before birth it faces along x toward the player.
        if (isBorned)
        {
            //距离较近 不旋转
            if (Vector3.Distance(targetTF.position, myTF.position) < 2)
            {
                return;
            }

            Vector3 origV3 = targetTF.position - myTF.position;
            //角色偏移太大，不做转向处理
            if (Mathf.Abs(origV3.y) > (bodyRadius + attackDistance * 0.5f))
            {
                return;
            }

            //他在角色的左边
            if (origV3.z < 0)
            {
                if (isLookRight)
                {
                    myTF.eulerAngles = new Vector3(0, 180, 0);
                    isLookRight = false;
                }
            }
            else
            {
                if (!Data.self.isCoinGain)
                {
                    if (!isLookRight)
                    {
                        myTF.eulerAngles = Vector3.zero;
                        isLookRight = true;
                    }
                }
            }
        }
        else
        {
            if (targetTF.position.x != myTF.position.x)
            {
                // A look vector that is purely along x gives a yaw of +90 or -90.
                myTF.rotation = Quaternion.LookRotation(new Vector3( targetTF.position.x - myTF.position.x, 0, 0));
            }
        }
    }

    /// <summary>
    /// 相对运动方式更改参数
    /// </summary>
    public void SetChangeMoveAnimParam()
    {
        // Forward is 1 when the strafe moves toward the player's side along z and -1 when it moves
        // away; Stop leaves it as SetSelectMove set it (0).
        if (isBorned)
        {
            //对着目标右侧
            float dis = targetTF.position.z - myTF.position.z;
            if (dis < 0)
            {
                //敌人左移时
                if (curMoveMode == MoveMode.Left)
                {
                    //向右横移
                    myAnimator.SetFloat("Forward", 1);
                }
                else if (curMoveMode == MoveMode.Right)
                {
                    myAnimator.SetFloat("Forward", -1);
                }
            }
            else
            {
                if (curMoveMode == MoveMode.Left)
                {
                    myAnimator.SetFloat("Forward", -1);
                }
                else if (curMoveMode == MoveMode.Right)
                {
                    myAnimator.SetFloat("Forward", 1);
                }
            }
        }
    }

    /// <summary>
    /// 选择攻击方式
    /// </summary>
    void SetSelectAttack()
    {
        // Weighted pick: with weights 3 and 1 (total 4), rolls 0 to 2 choose index 0, and roll 3
        // becomes 0 after subtracting 3 and chooses index 1. If the total is 0 the roll is 0,
        // nothing matches and curAttackI keeps its old value.
        int randomI = UnityEngine.Random.Range(0, totalAttackWeight);
        for (int i = 0; i < attacks.Length; i++)
        {
            if (attacks[i].weight > randomI)
            {
                curAttackI = i;
                break;
            }
            else
            {
                randomI -= attacks[i].weight;
            }
        }
    }
    void SetSelectSkill()
    {
        // Same weighted pick over skill weights.
        int randomI = UnityEngine.Random.Range(0, totalSkillWeight);
        for (int i = 0; i < skills.Length; i++)
        {
            if (skills[i].weight > randomI)
            {
                curSkillI = i;
                break;
            }
            else
            {
                randomI -= skills[i].weight;
            }
        }
    }

    void SetSelectMove()
    {
        if (!isBorned)
        {
            return;
        }

        int randomI;
        // While coins are being gained the enemy always strafes Left; otherwise the integer
        // Random.Range gives 0, 1 or 2.
        if (Data.self.isCoinGain)
        {
            randomI = 1;
        }
        else
        {
            randomI = UnityEngine.Random.Range(0, 3);
        }
        switch (randomI)
        {
            case 0:
                curMoveMode = MoveMode.Stop;
                myAnimator.SetFloat("Forward", 0);
                break;
            case 1:
                curMoveMode = MoveMode.Left;
                break;
            case 2:
                curMoveMode = MoveMode.Right;
                break;
        }
        curMoveSelectCd = UnityEngine.Random.Range(minMoveSelectCd, maxMoveSelectCd);
    }

    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit)
    {
        // Hits after HP reaches zero are ignored, so a dead enemy caught in the boss-kill wipe is
        // not killed twice.
        if (curHp <= 0)
        {
            return;
        }

        // Damage is scaled per enemy type before display and subtraction, truncated toward zero
        // and held within the int range (the boss-kill wipe sends int.MaxValue).
        attack = (int)Math.Min((double)(attack * hurtMultiple), int.MaxValue);

        // Damage of 9999 or more, such as the boss-kill wipe, shows no number.
        if (attack < 9999)
        {
            if (isCrit)
            {
                Data.self.uiPool.SetSpawn(Data.self.uiCritHurtNumObj, bodyCenterV3, Quaternion.identity).GetComponent<UINumber>().SetImaNum(attack);
            }
            else
            {
                Data.self.uiPool.SetSpawn(Data.self.uiHurtNumObj, bodyCenterV3, Quaternion.identity).GetComponent<UINumber>().SetImaNum(attack);
            }
        }

        // HP can go below zero; 30 damage on 20 HP leaves -10.
        curHp -= attack;

        if (isBoss)
        {
            SetUiBossHP();
        }

        //受到攻击被击飞
        if (curStateType != StateType.Skill && !isBoss)
        {
            myRigidbody.AddForce(force, ForceMode.Impulse);
        }

        Player.self.SetAddCombo();
        for (var i = 0; i < hurtEffectObjs.Length; i++)
        {
            Data.self.objectPool.SetSpawn(hurtEffectObjs[i], bodyCenterV3, Quaternion.identity);
        }

        //生命值为0
        if (curHp <= 0)
        {
            SetState(StateType.Dead);

            if (isBoss)
            {
                UiMgr.self.gamePanel.SetShowKillBoss();

                Data.self.isGameWin = true;
                // Killing a boss sends int.MaxValue damage to every enemy within 50 units of the
                // player.
                Collider[] enemies = Physics.OverlapSphere(Player.self.myTF.position, 50, Data.self.enemyLayerMask);
                foreach (Collider enemy in enemies)
                {
                    // Enemies already at zero HP return at the top of SetReceiveAttack.
                    enemy.GetComponent<Enemy>().SetReceiveAttack(int.MaxValue, Vector3.zero);
                }
            }

            // Undoes the registration done in SetInit, once per death.
            Data.self.curAttackModeEnemyNum--;
            Data.self.curAttackModeEnemyBionts.Remove(this);

            isDead = true;
        }
        else
        {
            // An upward force selects the second hurt clip, Hurt1.
            if (force.y > 0)
            {
                willHurtI = 1;
            }
            else
            {
                willHurtI = 0;
            }

            // A hit does not interrupt a skill, but the skin flash still plays.
            if (curStateType != StateType.Skill)
            {
                SetState(StateType.Hurt);
            }

            SetHurtSkinEffect();
        }
    }

    /// <summary>
    /// 设置受击
    /// </summary>
    void SetHurtSkinEffect()
    {
        // Each hit shows the effect for 0.15 s; a hit while it is already showing restarts the
        // 0.15 s instead of stacking time.
        if (curHurtSkinEffectTime <= 0)
        {
            hurtSkinEffectTF.gameObject.SetActive(true);

            curHurtSkinEffectTime = 0.15f;
        }
        else
        {
            curHurtSkinEffectTime = 0.15f;
        }
    }

    //设置Boss血量
    public void SetUiBossHP()
    {
        // Sends the HP fraction; 250 of 1000 gives 0.25, and a negative curHp gives a negative
        // ratio.
        UiMgr.self.gamePanel.setShowBossHp((float)curHp / levels[curLevelI].maxHp);
    }
}
