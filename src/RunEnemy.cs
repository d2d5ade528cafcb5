/*
 * Pooled runner enemy driven by the states Born, Move, Attack, Skill and Dead. Each state is
 * mirrored to the Animator as the integer "StateI", and transitions are checked every frame from
 * the animation state and the attack or skill objects. While moving, it fires weighted-random
 * skills on a cooldown, and it attacks when the player is within range and in front. It registers
 * itself in Data.self's enemy count and list on init and removes itself on death. A dead enemy
 * drops coins, plays its death effect and returns to the pool. A boss's death also wins the game
 * and kills every NormalEnemy-tagged enemy within 50 units of the player.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RunEnemy : Enemy
{
   /// <summary>
   /// The enum's integer value is what the Animator reads, so reordering StateType changes the
   /// animation state being selected.
   /// </summary>
   [NonSerialized]public StateType curStateType;
   public GameObject moveParentObj;
   public GameObject triggerAttackObj;

   public Attack[] attacks;
   int curAttackI;
   int totalAttackWeight;
   public float attackCheckDistance;
   public float attackCd;
   float curAttackCdTime;

   public Skill[] skills;
   int curSkillI;
   int totalSkillWeight;
   public float skillCd;
   float curSkillCdTime;

   public GameObject[] hurtEffectObjs;
   public Transform hurtSkinEffectTF;

   /// <summary>
   /// Cleared on disable, so it must be set to true again before SetInit runs for a pooled instance
   /// to come back as a boss.
   /// </summary>
   [NonSerialized]public bool isBoss;
   public Transform bossSkinEffectTF;
   public bool isFlyEnemy;

   public IgnoreForceType hurtIgnoreForceType;
   public IgnoreForceType deadIgnoreForceType;
   public Effect deadEffect;

   //***** private *****
   Rigidbody myRigidbody;
   CapsuleCollider myCapsuleCollider;
   Vector3 capsuleColliderCenterV3;

   /// <summary>
   /// Makes the death payout (coins and effect) run only once, even though the Dead animation check
   /// repeats every frame.
   /// </summary>
   bool isWaitDead;
   /// <summary>
   /// Keeps OnEnable from initialising before Start on the first enable. Start computes the weight
   /// totals and collider offset that later inits rely on.
   /// </summary>
   bool isStarted;
   float curHurtSkinEffectTime;

    public LevelClass[] levels;
    int curHp;
    public float hurtMultiple = 1f;

   //***** function *****
   void Awake()
   {
      myTF = transform;
      myRigidbody = GetComponent<Rigidbody> ();
      myAnimator = GetComponentInChildren<Animator> ();
      myCapsuleCollider = GetComponent<CapsuleCollider> ();

      // All movement, skill and attack children start off. SetState turns them on as states are
      // entered.
      moveParentObj.SetActive (false);

      for (int i = 0; i < skills.Length; i++) {
         skills [i].skillParent.gameObject.SetActive (false);
      }

      for (int i = 0; i < attacks.Length; i++) {
         attacks [i].attackParent.gameObject.SetActive (false);
      }
   }

   void OnEnable()
   {
      if (isStarted) {
         SetInit ();
      }
   }

   void OnDisable()
   {
      isBoss = false;
   }

   void Start()
   {
      // Scales the collider centre by localScale.x only, so the offset is correct for uniform
      // scale.
      capsuleColliderCenterV3 = myCapsuleCollider.center * myTF.localScale.x;

      // Totals accumulate with +=, which is safe only because Start runs once per object.
      for (int i = 0; i < skills.Length; i++) {
         totalSkillWeight += skills [i].weight;
      }

      for (int i = 0; i < attacks.Length; i++) {
         totalAttackWeight += attacks [i].weight;
      }

      isStarted = true;
      SetInit ();
   }

   void SetInit()
   {
      if (bossSkinEffectTF != null) {
         bossSkinEffectTF.gameObject.SetActive (isBoss);
      }

      if (isBoss) {
         SetState (StateType.Born);
      } else {
         SetState (StateType.Move);
      }
      // Counterpart of the decrement and removal in SetReceiveAttack's death branch. Each init
      // registers exactly once per life.
      isDead = false;

      Data.self.curAttackModeEnemyNum++;
      Data.self.curAttackModeEnemyBionts.Add (this);
      curLevelI = Data.self.curEnemyLevelI;
      // levels must have an entry at Data.self.curEnemyLevelI.
      curHp = levels [curLevelI].maxHp;

      if (isFlyEnemy) {
         // Flying enemies stay kinematic while alive, so hit forces have no effect on them until
         // death makes them dynamic.
         myRigidbody.isKinematic = true;
      } else {
         myRigidbody.velocity = Vector3.zero;
      }

      // The first skill waits a full skillCd. curAttackCdTime is not reset here, so attacks can
      // begin as soon as its stored time has passed.
      curSkillCdTime = skillCd + TimeMgr.time;

      if (triggerAttackObj != null) {
         triggerAttackObj.SetActive (true);
      }
   }

   void Update()
   {
      bodyCenterV3 = myTF.position + capsuleColliderCenterV3;

      SetCheckAnimState ();
      SetShadow ();
      SetCheckData ();
   }

   void SetCheckData()
   {
      // The hurt flash timer below also counts down in Attack and Skill, but not after death.
      if (curStateType != StateType.Dead) {
         if (curStateType == StateType.Move) {
            //释放技能检测
            if (skills.Length > 0 && curSkillCdTime <= TimeMgr.time) {
               SetState (StateType.Skill);
            }
            //攻击检测
            if (curStateType == StateType.Move && attacks.Length > 0 && curAttackCdTime <= TimeMgr.time) {
               Collider[] playerCollider = Physics.OverlapSphere (myTF.position, attackCheckDistance, Data.self.playerLayerMask);
               for (int i = 0; i < playerCollider.Length; i++) {
                  // Only a player in the front half-space (angle under 90°) triggers an attack, so
                  // one directly behind is ignored.
                  if (Vector3.Angle (playerCollider [i].transform.position - myTF.position, myTF.forward) < 90) {
                     SetState (StateType.Attack);
                     break;
                    }
               }
            }
         }

         if (curHurtSkinEffectTime > 0) {
            curHurtSkinEffectTime -= TimeMgr.deltaTime;
            if (curHurtSkinEffectTime <= 0) {
               hurtSkinEffectTF.gameObject.SetActive (false);
            }
         }
      }
   }

   void SetCheckAnimState()
   {
      curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo (0);

      switch (curStateType) {
      case StateType.Born:
         if (curAnimatorStateInfo.normalizedTime >=1 && curAnimatorStateInfo.IsName("Born")) {
            // Born ran on unscaled time (set in SetState). Normal mode is restored once the clip
            // has finished.
            myAnimator.updateMode = AnimatorUpdateMode.Normal;
            SetState (StateType.Move);
         }
         break;
      case StateType.Skill:
         // Skill and Attack end when their parent object's myObj is no longer active, which
         // returns the enemy to Move.
         if (!skills [curSkillI].skillParent.myObj.activeSelf) {
            SetState (StateType.Move);
         }
         break;
      case StateType.Attack:
         if (!attacks [curAttackI].attackParent.myObj.activeSelf) {
            SetState (StateType.Move);
         }
         break;
      case StateType.Dead:
         if (isWaitDead  && curAnimatorStateInfo.normalizedTime >=1 && curAnimatorStateInfo.IsName("Dead")) {
            isWaitDead = false;
            SetSpawnRandomCoin (levels [curLevelI].coinNum);
            StartCoroutine (StartSpawnEffect (deadEffect, ()=>{
               if (isBoss) {
                  Player.self.SetWinState ();
               }
               // Runs after the death effect completes. For a boss, the win is declared before the
               // object is recycled.
               Pool.SetRecycleOrDestroy (gameObject);
            }));
         }
         break;
      }
   }

   void SetState(StateType stateType)
   {
      switch (stateType) {
      case StateType.Born:
         // Unscaled time lets the Born animation play regardless of Time.timeScale.
         myAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
         break;
      case StateType.Move:
         moveParentObj.SetActive (true);
         myAnimator.SetFloat ("Forward", 1);
         break;
      case StateType.Attack:
         curAttackCdTime = attackCd + TimeMgr.time;
         SetSelectAttack ();
         myAnimator.SetInteger ("AttackI", curAttackI);
         attacks [curAttackI].attackParent.gameObject.SetActive (true);
         break;
      case StateType.Skill:
         SetSelectSkill ();
         // Movement stays on only for skills flagged curIsControlMove.
         if (!skills [curSkillI].skillParent.curIsControlMove) {
            moveParentObj.SetActive (false);
         }
         curSkillCdTime = skillCd + TimeMgr.time;
         myAnimator.SetInteger ("SkillI", curSkillI);
         skills [curSkillI].skillParent.gameObject.SetActive (true);
         break;
      case StateType.Dead:
         moveParentObj.SetActive (false);
         isWaitDead = true;
         break;
      }
      myAnimator.SetInteger ("StateI", (int)stateType);
      curStateType = stateType;
   }

   /// <summary>
   /// Weighted pick: subtract each weight from a roll in 0..total-1 until one exceeds the
   /// remainder. For example, weights [3,1] give a roll of 0..3; rolls 0–2 pick skill 0, and roll 3
   /// becomes 0 and picks skill 1. If all weights are 0, nothing is picked and curSkillI keeps its
   /// previous value.
   /// </summary>
   void SetSelectSkill()
   {
      int i = UnityEngine.Random.Range (0, totalSkillWeight);
      for (int j = 0; j < skills.Length; j++) {
         if (skills [j].weight > i) {
            curSkillI = j;
            break;
         } else {
            i -= skills [j].weight;
         }
      }
   }

   /// <summary>
   /// Same weighted pick as SetSelectSkill, applied to attacks.
   /// </summary>
   void SetSelectAttack()
   {
      int i = UnityEngine.Random.Range (0, totalAttackWeight);
      for (int j = 0; j < attacks.Length; j++) {
         if (attacks [j].weight > i) {
            curAttackI = j;
            break;
         } else {
            i -= attacks [j].weight;
         }
      }
   }

   public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit = false)
   {
      if (curStateType == StateType.Dead) {
         return;
      }
      Player.self.SetAddCombo ();


        // The product is a float and is clamped before the cast back to int. For example,
        // int.MaxValue × 1 rounds to 2147483648 as a float, and Min brings it back to int.MaxValue
        // so the cast cannot overflow.
        attack = (int)Math.Min ((double)(attack * hurtMultiple), int.MaxValue);
       // Damage numbers are spawned only for hits under 9999, so huge hits such as the
       // int.MaxValue boss-kill sweep show no number.
       if ( attack < 9999)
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

      curHp -= attack;
      if (isBoss) {
         SetUiBossHP ();
      }

      for (int i = 0; i < hurtEffectObjs.Length; i++) {
         Data.self.objectPool.SetSpawn (hurtEffectObjs [i], bodyCenterV3, Quaternion.identity);
      }

      IgnoreForceType ignoreForceType = IgnoreForceType.None;
      if (curHp > 0) {
         ignoreForceType = hurtIgnoreForceType;
         SetHurtSkinEffect ();
      } else {
         ignoreForceType = deadIgnoreForceType;
         if (isFlyEnemy) {
            // Death makes a flying enemy dynamic so the death force can move it.
            myRigidbody.isKinematic = false;
         }
         SetState (StateType.Dead);

         if (isBoss) {
            UiMgr.self.gamePanel.SetShowKillBoss ();
            Data.self.isGameWin = true;
            // Boss death sends int.MaxValue damage to every NormalEnemy-tagged collider on the
            // enemy layer within 50 units of the player.
            Collider[] enemyCol = Physics.OverlapSphere (Player.self.myTF.position, 50, Data.self.enemyLayerMask);
            for (int i = 0; i < enemyCol.Length; i++) {
               if (enemyCol [i].CompareTag ("NormalEnemy")) {
                  enemyCol [i].GetComponent<Enemy> ().SetReceiveAttack (int.MaxValue, Vector3.zero);
               }
            }
         }

         if (triggerAttackObj != null) {
            triggerAttackObj.SetActive (false);
         }

         Data.self.curAttackModeEnemyNum--;
         Data.self.curAttackModeEnemyBionts.Remove (this);
         isDead = true;
      }
      // IgnoreV3 applies no push, IgnoreY pushes only horizontally, and None applies the full
      // impulse.
      switch (ignoreForceType) {
      case IgnoreForceType.IgnoreV3:
         break;
      case IgnoreForceType.IgnoreY:
         force.y = 0;
         myRigidbody.AddForce (force, ForceMode.Impulse);
         break;
      case IgnoreForceType.None:
         myRigidbody.AddForce (force, ForceMode.Impulse);
         break;
      }
   }

   public void SetUiBossHP()
   {
      // Fraction of max HP left. For example, 250 of 1000 gives 0.25. A lethal hit can make it
      // negative, such as -50 of 1000 giving -0.05.
      UiMgr.self.gamePanel.setShowBossHp ((float)curHp / levels [curLevelI].maxHp);
   }

   /// <summary>
   /// Hit flash lasting 0.15 s. Further hits while it is showing restart the timer without
   /// re-activating the object.
   /// </summary>
   void SetHurtSkinEffect()
   {
      if (curHurtSkinEffectTime <= 0) {
         hurtSkinEffectTF.gameObject.SetActive (true);
         curHurtSkinEffectTime = 0.15f;
      } else {
         curHurtSkinEffectTime = 0.15f;
      }
   }

   //***** enum *****
   public enum IgnoreForceType
   {
      None,
      IgnoreV3,
      IgnoreY,

   }

   public enum StateType
   {
      Move,
      Dead,
      Attack,
      Hurt,
      Skill,
      Born,
   }

   //***** class *****
   [Serializable]
   public class LevelClass
   {
      public int maxHp;
      public int coinNum;
   }

   [Serializable]
   public class Attack
   {
      public AttackParent attackParent;
      public int weight;
   }

   [Serializable]
   public class Skill
   {
      public SkillParent skillParent;
      public int weight;
   }
}
