/*
 * Runs an enemy, or a boss when isBoss is set, as a state machine driven by the Animator. Each
 * frame Update refreshes the body centre and picks a new move mode when its timer runs out.
 * SetCheckAnimState then moves the current state forward by checking the Animator's layer-0 state
 * name and normalizedTime, and SetCheckData counts the timers down. SetState writes the StateI,
 * AttackI, SkillI and HurtI parameters that those checks wait on. The enemy first walks along x
 * until it lines up with the player (isBorned), then freezes x and strafes along z.
 * SetReceiveAttack lowers hp and leads to Hurt or Dead, and SetInit runs again each time a pooled
 * instance is enabled.
 */
using System;
using UnityEngine;

public class Boss : Enemy
{
    /// <summary>
    /// Set from levels[curLevelI].maxHp in SetInit; at zero or below, SetReceiveAttack ignores
    /// further hits.
    /// </summary>
    int curHp;
    public Level[] levels;

    /// <summary>
    /// SetState casts this to int for the Animator's StateI, so the order of the members matters:
    /// Move 0, Dead 1, Attack 2, Hurt 3, Skill 4.
    /// </summary>
    public enum StateType
    {
        Move,
        Dead,
        Attack,
        Hurt,
        Skill,
    }
    StateType curStateType;

    /// <summary>
    /// Used only once isBorned is true: Right moves along world +z, Left along world -z, and Stop
    /// holds position.
    /// </summary>
    public enum MoveMode
    {
        Stop,
        Left,
        Right,
    }
    MoveMode curMoveMode;

    public AttackClass[] attacks;
    int curAttackI;
    /// <summary>
    /// Copied into curAttackCD when an attack starts; the check for a new attack runs only when
    /// curAttackCD is at or below zero.
    /// </summary>
    public float attackCD;
    float curAttackCD;
    /// <summary>
    /// Radius of the damage sphere at the moment the attack fires; SetRotationToTarget also uses
    /// half of it as the vertical limit for turning.
    /// </summary>
    public float attackDistance;
    /// <summary>
    /// Radius used while in Move to decide whether to start an attack. It is separate from
    /// attackDistance, so an attack can start and then miss.
    /// </summary>
    public float attackCheckDistance;

    public SkillClass[] skills;
    int curSkillI;
    /// <summary>
    /// Copied into curSkillCD each time a skill starts; the first countdown after SetInit is random
    /// instead.
    /// </summary>
    public float skillCD;
    public Effect deadEffect;
    float curSkillCD;

    [NonSerialized]
    public Rigidbody myRigidbody;
    CapsuleCollider myCapsuleCollider;

    public bool isBoss;
    public Transform bossSkinEffectTF;
    public Transform hurtSkinEffectTF;

    /// <summary>
    /// False while the enemy walks along x toward the player's x. Once it lines up, this turns
    /// true, x is frozen, and strafing, z facing, move selection and skills all become active.
    /// </summary>
    bool isBorned;

    public float moveSpeed;
    public float minMoveSelectCd;
    public float maxMoveSelectCd;
    float curMoveSelectCd;

    public GameObject[] hurtEffectObjs;

    /// <summary>
    /// Multiplies every incoming hit before it is clamped; for example 1.5 turns 100 damage into
    /// 150.
    /// </summary>
    public float hurtMultiple = 1f;
    int totalAttackWeight;
    int totalSkillWeight;

    /// <summary>
    /// Chosen in SetReceiveAttack from the vertical sign of the force, and copied into curHurtI
    /// when Hurt is entered.
    /// </summary>
    int willHurtI;
    int curHurtI;

    Transform targetTF;

    float bodyRadius;
    /// <summary>
    /// The collider centre scaled by localScale.x. Update adds it to the position to get
    /// bodyCenterV3, which is the origin for hit spheres, damage numbers and hurt effects.
    /// </summary>
    Vector3 capsuleColliderCenterV3;
    bool isWaitDead;
    bool isWaitAttackFire;
    bool isWaitSkillFire;
    /// <summary>
    /// Tracks the current facing so the euler angles are written only when the side changes.
    /// </summary>
    bool isLookRight;
    /// <summary>
    /// Lets OnEnable skip SetInit on the very first enable, which comes before Start; every later
    /// enable from the pool runs SetInit again.
    /// </summary>
    bool isStarted;
    /// <summary>
    /// Seconds left on the hurt skin flash; counted down in SetCheckData.
    /// </summary>
    float curHurtSkinEffectTime;

    void Awake()
    {
        myTF = transform;
        myCapsuleCollider = GetComponent<CapsuleCollider>();
        myAnimator = GetComponentInChildren<Animator>();
        myRigidbody = GetComponent<Rigidbody>();
        bodyRadius = myCapsuleCollider.radius * myTF.localScale.x;
        capsuleColliderCenterV3 = myCapsuleCollider.center * myTF.localScale.x;
        // The weights are summed once here. SetSelectAttack and SetSelectSkill draw against these
        // totals, so weight changes made after Awake are not reflected.
        for (int i = 0; i < attacks.Length; i++)
            totalAttackWeight += attacks[i].weight;
        for (int i = 0; i < skills.Length; i++)
            totalSkillWeight += skills[i].weight;
    }

    void OnEnable()
    {
        if (isStarted)
            SetInit ();
    }

    void Start()
    {
        isStarted = true;
        SetInit ();
    }

    private void SetInit()
    {
        // Requires Player.self to exist whenever an enemy is enabled.
        targetTF = Player.self.myTF;
        myRigidbody.velocity = Vector3.zero;
        SetState(StateType.Move);
        isDead = false;
        if (bossSkinEffectTF != null)
        {
            bossSkinEffectTF.gameObject.SetActive(isBoss);
        }
        myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        // Exact float equality: an enemy spawned on the player's x starts already lined up, and
        // any other enemy walks toward that x in Move.
        if (myTF.position.x == targetTF.position.x)
        {
            isBorned = true;
            myTF.eulerAngles = Vector3.zero;
            isLookRight = true;
            curMoveMode = MoveMode.Stop;
            myAnimator.SetFloat("Forward", 0);
            // Freezing x keeps physics knockback from pushing the enemy off the player's line.
            myRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotation;
        }
        else
        {
            isBorned = false;
            myAnimator.SetFloat("Forward", 1);
        }

        // Balanced by the decrement and list removal in SetReceiveAttack when hp reaches zero.
        Data.self.curAttackModeEnemyNum++;

        isWaitDead = false;

        for (int i = 0; i < attacks.Length; i++)
        {
            // Damage grows linearly with the enemy level; for example base 10, add 3 and level 2
            // give 16.
            attacks[i].curAttack = attacks[i].attackBase + attacks[i].attackAddWithLevel * Data.self.curEnemyLevelI;
        }

        curLevelI = Data.self.curEnemyLevelI;
        // levels must contain an entry at index curEnemyLevelI.
        curHp = levels[curLevelI].maxHp;

        // A random first countdown staggers skills between enemies; for example skillCD 8 gives a
        // value from 0 to 13.
        curSkillCD = UnityEngine.Random.Range(0, skillCD + 5);
        for (int i = 0; i < skills.Length; i++)
        {
            // Show effects stay hidden until a skill starts.
            for (int j = 0; j < skills[i].skill.showEffects.Length; j++)
            {
                skills[i].skill.showEffects[j].targetTF.gameObject.SetActive(false);
            }
        }
        Data.self.curAttackModeEnemyBionts.Add(this);
    }

    void OnDisable()
    {
        // A recycled instance comes back as a normal enemy unless isBoss is set again before it is
        // enabled.
        isBoss = false;
    }

    void Update()
    {
        bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
        // SetSelectMove returns early while not isBorned without resetting the timer, so it is
        // called every frame until the enemy lines up.
        if (curMoveSelectCd <= 0)
            SetSelectMove();
        SetShadow();
        SetCheckAnimState();
        SetCheckData();
    }

    void SetCheckData()
    {
        // All timers stop once the enemy is dead.
        if (curStateType != StateType.Dead)
        {
            if (curMoveSelectCd > 0)
                curMoveSelectCd -= TimeMgr.deltaTime;

            if (curAttackCD > 0)
                curAttackCD -= TimeMgr.deltaTime;

            if (skills.Length > 0)
            {
                if (curSkillCD > 0)
                    curSkillCD -= TimeMgr.deltaTime;
                else
                {
                    // This can fire from any state, including Attack or Hurt. SetState resets
                    // curSkillCD, so it triggers once per countdown. If the enemy is not yet lined
                    // up, the timer stays expired and the skill starts on the first frame after
                    // alignment.
                    if (isBorned)
                        SetState(StateType.Skill);
                }
            }
        }

        if (curHurtSkinEffectTime > 0)
        {
            curHurtSkinEffectTime -= TimeMgr.deltaTime;
            if (curHurtSkinEffectTime <= 0)
            {
                // Hides the hurt skin 0.15 seconds after the last hit.
                hurtSkinEffectTF.gameObject.SetActive(false);
            }
        }
    }

    void SetCheckAnimState()
    {
        // Each case acts only when the Animator reports the matching clip name, so a transition
        // still in progress does not read the previous clip's normalizedTime.
        curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
        switch (curStateType)
        {
            case StateType.Move:
                if (curAnimatorStateInfo.IsName("Move"))
                {
                    SetRotationToTarget();
                    SetChangeMoveAnimParam();
                    if (isBorned)
                    {
                        // Strafing uses world z and does not turn the enemy; SetRotationToTarget
                        // handles facing separately.
                        if (curMoveMode == MoveMode.Right)
                            myTF.Translate(Vector3.forward * moveSpeed * TimeMgr.deltaTime, Space.World);
                        else if (curMoveMode == MoveMode.Left)
                            myTF.Translate(-Vector3.forward * moveSpeed * TimeMgr.deltaTime, Space.World);
                    }
                    else
                    {
                        // Snaps to the player's x once the remaining gap is within one frame's
                        // step, so it never overshoots. For example, speed 5 and deltaTime 0.02
                        // give a 0.1 step, so a gap of 0.08 snaps.
                        if (Mathf.Abs(myTF.position.x - targetTF.position.x) <= moveSpeed * TimeMgr.deltaTime)
                        {
                            Vector3 tempV3 = myTF.position;
                            tempV3.x = targetTF.position.x;
                            myTF.position = tempV3;

                            myTF.eulerAngles = Vector3.zero;
                            isLookRight = true;
                            curMoveMode = MoveMode.Stop;
                            myAnimator.SetFloat("Forward", 0);
                            myRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotation;
                            isBorned = true;
                        }
                        else
                            myTF.Translate(Vector3.forward * moveSpeed * TimeMgr.deltaTime);
                    }

                    if (attacks.Length > 0)
                    {
                        if (curAttackCD <= 0)
                        {
                            // Starts an attack only if a player collider within
                            // attackCheckDistance lies in the front half, at an angle under 90°.
                            // Each matching collider calls SetState again, so the last random pick
                            // wins.
                            var attackObjs = Physics.OverlapSphere(bodyCenterV3, attackCheckDistance, Data.self.playerLayerMask);
                            for (int i = 0; i < attackObjs.Length; i++)
                            {
                                if (Vector3.Angle(attackObjs[i].transform.position - myTF.position, myTF.forward) < 90f)
                                {
                                    SetState(StateType.Attack);
                                }
                            }
                        }
                    }
                }
                break;
            case StateType.Attack:
                // Damage is applied once, when the clip passes the FireWithAima fraction; for
                // example 0.4 means 40% through Attack0 or Attack1. Clearing isWaitAttackFire
                // stops repeat hits.
                if (isWaitAttackFire && curAnimatorStateInfo.normalizedTime >= attacks[curAttackI].FireWithAima && curAnimatorStateInfo.IsName("Attack" + curAttackI))
                {
                    isWaitAttackFire = false;
                    for (int i = 0; i < attacks[curAttackI].KnifeLightTFs.Length; i++)
                    {
                        attacks[curAttackI].KnifeLightTFs[i].gameObject.SetActive(true);
                    }
                    // Each hit pushes the player along the direction from the enemy, scaled by
                    // Force.
                    var attackObjs = Physics.OverlapSphere(bodyCenterV3, attackDistance, Data.self.playerLayerMask);
                    for (int i = 0; i < attackObjs.Length; i++)
                    {
                        var v3 = attackObjs[i].transform.position - myTF.position;
                        if (Vector3.Angle(v3, myTF.forward) < 90f)
                        {
                            attackObjs[i].GetComponent<Player>().SetReceiveAttack(attacks[curAttackI].curAttack, v3.normalized * attacks[curAttackI].Force);
                        }
                    }
                }
                else if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Attack" + curAttackI))
                {
                    SetState(StateType.Move);
                }
                break;
            case StateType.Skill:
                if (curAnimatorStateInfo.IsName("Skill" + curSkillI))
                {
                    skills[curSkillI].skill.SetEffectsFollow();
                    if (isWaitSkillFire)
                    {
                        // Turning on the skill object is the moment the skill fires.
                        if (curAnimatorStateInfo.normalizedTime >= skills[curSkillI].skill.FireWithAnim)
                        {
                            isWaitSkillFire = false;
                            skills[curSkillI].skill.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        // With FireTime 0 the skill ends with its clip. Otherwise it waits until
                        // the skill object turns itself off, and loops part of the clip until
                        // then.
                        if(skills[curSkillI].skill.FireTime == 0)
                        {
                            if(curAnimatorStateInfo.normalizedTime >= 1)
                            {
                                SetState(StateType.Move);
                                for (int i = 0; i < skills[curSkillI].skill.showEffects.Length; i++)
                                {
                                    skills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            if (!skills[curSkillI].skill.gameObject.activeSelf)
                            {
                                SetState(StateType.Move);
                                for (int i = 0; i < skills[curSkillI].skill.showEffects.Length; i++)
                                {
                                    skills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(false);
                                }
                            }
                            else if (skills[curSkillI].skill._rangeLoopAnim.isRangeLoop && curAnimatorStateInfo.normalizedTime >= skills[curSkillI].skill._rangeLoopAnim.end)
                                myAnimator.Play("Skill" + curSkillI, 0, skills[curSkillI].skill._rangeLoopAnim.start);
                        }
                    }
                }
                break;
            case StateType.Hurt:
                // Hurt ends after Hurt0 or Hurt1 finishes, whichever SetState chose.
                if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Hurt" + curHurtI))
                {
                    SetState(StateType.Move);
                }
                break;
            case StateType.Dead:
                // isWaitDead makes the coins and the death effect spawn only once.
                if (isWaitDead)
                {
                    if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Dead"))
                    {
                        isWaitDead = false;
                        SetSpawnRandomCoin(levels[curLevelI].coinNum);
                        StartCoroutine(StartSpawnEffect(deadEffect,()=>
                        {
                            // The callback runs after the death effect; a boss triggers the win,
                            // and then the object goes back to the pool.
                            if (isBoss) Player.self.SetWinState();
                            Pool.SetRecycleOrDestroy(gameObject);
                        }));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Sets the per-state parameters and timers first, and assigns curStateType last, so the Hurt
    /// case can still see whether the enemy was already hurt.
    /// </summary>
    private void SetState(StateType stateType)
    {
        switch (stateType)
        {
            case StateType.Attack:
                isWaitAttackFire = true;
                curAttackCD = this.attackCD;
                SetSelectAttack();
                myAnimator.SetInteger("AttackI", curAttackI);
                break;

            case StateType.Hurt:
                curHurtI = willHurtI;
                myAnimator.SetInteger("HurtI", curHurtI);
                // StateI does not change when hit again during Hurt, so the clip is restarted
                // directly to replay the reaction.
                if (curStateType == StateType.Hurt)
                    myAnimator.Play("Hurt" + curHurtI, 0, 0);
                break;

            case StateType.Skill:
                isWaitSkillFire = true;
                curSkillCD = skillCD;
                SetSelectSkill();
                myAnimator.SetInteger("SkillI", curSkillI);
                // The show effects appear when the skill starts and are hidden again when
                // SetCheckAnimState ends the skill.
                for (int i = 0; i < skills[curSkillI].skill.showEffects.Length; i++)
                {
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
    /// Once lined up, the enemy only faces yaw 0 or 180 along z. It does not turn within 2 units of
    /// the player or when the vertical gap exceeds half of attackDistance; for example a distance
    /// of 4 means a gap over 2 keeps the current facing.
    /// </summary>
    private void SetRotationToTarget()
    {
        if (isBorned)
        {
            if (Vector3.Distance(targetTF.position, myTF.position) < 2)
                return;
            var v3 = targetTF.position - myTF.position;
            if (Mathf.Abs(v3.y) > attackDistance * 0.5f)
                return;
            if (v3.z < 0)
            {
                if (isLookRight)
                {
                    myTF.eulerAngles = new Vector3(0, 180, 0);
                    isLookRight = false;
                }
            }
            else
            {
                if (!isLookRight)
                {
                    myTF.eulerAngles = Vector3.zero;
                    isLookRight = true;
                }
            }
        }
        else
        {
            // Before lining up, it faces along x toward the player. The inequality check avoids
            // building a LookRotation from a zero vector.
            if (targetTF.position.x != myTF.position.x)
                myTF.rotation = Quaternion.LookRotation(new Vector3(targetTF.position.x - myTF.position.x, 0, 0));
        }
    }

    /// <summary>
    /// Sets Forward to 1 when the strafe heads toward the player on z and to -1 when it heads away.
    /// For example, with the player ahead (distanceZ &gt; 0) and Right (+z), the value is 1. Stop
    /// leaves the 0 set by SetSelectMove.
    /// </summary>
    public void SetChangeMoveAnimParam()
    {
        if (isBorned)
        {
            float distanceZ = targetTF.position.z - myTF.position.z;
            if (distanceZ < 0)
            {
                if (curMoveMode == MoveMode.Left)
                    myAnimator.SetFloat("Forward", 1);
                else if (curMoveMode == MoveMode.Right)
                    myAnimator.SetFloat("Forward", -1);
            }
            else
            {
                if (curMoveMode == MoveMode.Left)
                    myAnimator.SetFloat("Forward", -1);
                else if (curMoveMode == MoveMode.Right)
                    myAnimator.SetFloat("Forward", 1);
            }
        }
    }

    /// <summary>
    /// Weighted pick: with weights [3,1] the total is 4 and rand is 0 to 3. A rand of 0, 1 or 2
    /// picks index 0; a rand of 3 becomes 0 after subtracting 3, and 1 &gt; 0 picks index 1. With a
    /// total of 0, no index matches and curAttackI keeps its previous value.
    /// </summary>
    private void SetSelectAttack()
    {
        int rand = UnityEngine.Random.Range(0, totalAttackWeight);
        for (int i = 0; i < attacks.Length; i++)
        {
            if (attacks[i].weight > rand)
            {
                curAttackI = i;
                break;
            }
            else
                rand -= attacks[i].weight;
        }
    }

    /// <summary>
    /// Uses the same weighted scheme as SetSelectAttack, against totalSkillWeight.
    /// </summary>
    private void SetSelectSkill()
    {
        int rand = UnityEngine.Random.Range(0, totalSkillWeight);
        for (int i = 0; i < skills.Length; i++)
        {
            if (skills[i].weight > rand)
            {
                curSkillI = i;
                break;
            }
            else
                rand -= skills[i].weight;
        }
    }

    private void SetSelectMove()
    {
        if (!isBorned)
            return;

        // The integer Range excludes 3, so Stop, Left and Right each have a one-in-three chance.
        var rand = UnityEngine.Random.Range(0, 3);
        if (rand == 0)
        {
            curMoveMode = MoveMode.Stop;
            myAnimator.SetFloat("Forward", 0);
        }
        else if (rand == 1)
            curMoveMode = MoveMode.Left;
        else
            curMoveMode = MoveMode.Right;

        // The next reselection comes after a random float time between the min and max.
        curMoveSelectCd = UnityEngine.Random.Range(minMoveSelectCd, maxMoveSelectCd);
    }
    
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit)
    {
        if (curHp <= 0)
            return;

        // Multiplies in floating point and clamps to int.MaxValue before the cast, so the
        // int.MaxValue kill hits cannot wrap to a negative value.
        attack = (int)Math.Min((double)(attack * hurtMultiple), int.MaxValue);

        // Damage numbers show only for hits under 9999, so the kill-all hits display nothing.
        if (attack < 9999)
        {
            if (isCrit)
                Data.self.uiPool.SetSpawn(Data.self.uiCritHurtNumObj, bodyCenterV3, Quaternion.identity).GetComponent<UINumber>().SetImaNum(attack);
            else
                Data.self.uiPool.SetSpawn(Data.self.uiHurtNumObj, bodyCenterV3, Quaternion.identity).GetComponent<UINumber>().SetImaNum(attack);
        }
        curHp -= attack;
        if (isBoss)
            SetUiBossHP();
        // Knockback is skipped during a skill and for bosses.
        if (curStateType != StateType.Skill && !isBoss)
            myRigidbody.AddForce(force, ForceMode.Impulse);
        Player.self.SetAddCombo();

        for (int i = 0; i < hurtEffectObjs.Length; i++)
        {
            Data.self.objectPool.SetSpawn(hurtEffectObjs[i], bodyCenterV3, Quaternion.identity);
        }

        if (curHp <= 0)
        {
            SetState(StateType.Dead);
            if (isBoss)
            {
                UiMgr.self.gamePanel.SetShowKillBoss();
                Data.self.isGameWin = true;
                // A boss death kills every collider tagged NormalEnemy within 50 units of the
                // player by passing int.MaxValue damage.
                var nearEnemys = Physics.OverlapSphere(Player.self.myTF.position, 50, Data.self.enemyLayerMask);
                for (int i = 0; i < nearEnemys.Length; i++)
                {
                    if (nearEnemys[i].CompareTag("NormalEnemy"))
                        nearEnemys[i].GetComponent<Enemy>().SetReceiveAttack(int.MaxValue, Vector3.zero);
                }
            }
            Data.self.curAttackModeEnemyNum--;
            isDead = true;
            Data.self.curAttackModeEnemyBionts.Remove (this);
        }
        else
        {
            // An upward force plays Hurt1; any other force plays Hurt0.
            if (force.y > 0)
                willHurtI = 1;
            else
                willHurtI = 0;

            // Hits do not interrupt a skill, but the hurt skin still flashes.
            if (curStateType != StateType.Skill)
                SetState(StateType.Hurt);
            SetHurtSkinEffect();
        }
    }

    private void SetHurtSkinEffect()
    {
        // A hit during a flash only extends it back to 0.15 seconds.
        if (curHurtSkinEffectTime <= 0)
        {
            hurtSkinEffectTF.gameObject.SetActive(true);
            curHurtSkinEffectTime = 0.15f;
        }
        else
            curHurtSkinEffectTime = 0.15f;
    }

    public void SetUiBossHP()
    {
        // Sends the remaining fraction to the UI; for example 300 of 1200 gives 0.25.
        UiMgr.self.gamePanel.setShowBossHp((float)curHp / levels[curLevelI].maxHp);
    }

    /// <summary>
    /// One entry per enemy level, indexed by Data.self.curEnemyLevelI.
    /// </summary>
    [Serializable]
    public class Level
    {
        public int maxHp;
        public int coinNum;
    }

    /// <summary>
    /// FireWithAima is the clip fraction at which damage applies; curAttack is recomputed in
    /// SetInit from the base and level values.
    /// </summary>
    [Serializable]
    public class AttackClass
    {
        public int weight;
        [NonSerialized]
        public int curAttack;
        public int attackBase;
        public int attackAddWithLevel;
        [Range(0, 1)]
        public float FireWithAima;
        public float Force;
        public Transform[] KnifeLightTFs;
    }

    /// <summary>
    /// Pairs a PlayerSkill with its selection weight for SetSelectSkill.
    /// </summary>
    [Serializable]
    public class SkillClass
    {
        public int weight;
        public PlayerSkill skill;
    }
}
