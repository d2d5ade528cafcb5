/*
 * Stationary scene enemy with only Idle and Dead states. It damages the player on trigger contact
 * and dies when HP reaches 0 or below. Level stats are read once in Start, and there is no re-init
 * on enable. On death it drops coins, plays its death effect and is destroyed rather than pooled.
 * StateI values follow the enum order: Idle 0, Dead 1.
 */
using UnityEngine;
using System;

public class SceneEnemy : Enemy
{
   int curHp;
   int curAttack;
   public LevelClass[] levels;

   Rigidbody myRigidbody;
   CapsuleCollider myCC;
   /// <summary>
   /// Defaults to Idle (0) because SetState is only ever called for death.
   /// </summary>
   StateType curStateType;

   public Effect deadEffect;
   public GameObject[] hurtEffectObjs;

   //***** private *****
   bool isWaitDead;
   Vector3 capsuleColliderCenterV3;


   //***** function *****
   void Awake()
   {
      myTF = transform;
      myAnimator = GetComponentInChildren<Animator> ();
      myRigidbody = GetComponent<Rigidbody> ();
      myCC = GetComponent<CapsuleCollider> ();
   }

   void Start()
   {
      curLevelI = Data.self.curEnemyLevelI;
      curHp = levels [curLevelI].maxHp;
      curAttack = levels [curLevelI].attack;

      isWaitDead = false;
      // Collider offset scaled by x only, as in RunEnemy, so it is correct for uniform scale.
      capsuleColliderCenterV3 = myCC.center * myTF.localScale.x;
   }

   void Update()
   {
      // Skips the frame while Data.self is missing, since the shadow and state logic depend on it.
      if (Data.self == null) {
         return;
      }

      bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
      SetCheckState ();
      SetShadow ();
   }

   void OnTriggerEnter(Collider other)
   {
      if (curStateType == StateType.Dead) {
         return;
      }

      // Contact damage uses the level's attack value with no knockback.
      if (other.gameObject.layer == Data.self.playerLayer) {
         other.GetComponent<Player> ().SetReceiveAttack (curAttack, Vector3.zero);
      }
   }

   void SetCheckState()
   {
      curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo (0);

      switch (curStateType) {
      case StateType.Idle:
         break;
      case StateType.Dead:
         // isWaitDead makes the coin drop and effect happen once while the Dead clip is checked
         // every frame.
         if (isWaitDead  && curAnimatorStateInfo.normalizedTime >=1 && curAnimatorStateInfo.IsName("Dead")) {
            isWaitDead = false;
            SetSpawnRandomCoin (levels [curLevelI].coinNum);
            StartCoroutine (StartSpawnEffect (deadEffect, ()=>{
               Destroy (gameObject);
            }));
         }
         break;
      }
   }

   void SetState(StateType stateType)
   {
      myAnimator.SetInteger ("StateI", (int)stateType);
      curStateType = stateType;
   }

   public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit = false)
   {
      if (curStateType == StateType.Dead) {
         return;
      }

      // Unlike RunEnemy, damage is not scaled, and the impulse is applied unconditionally, even on
      // the killing hit.
      curHp -= attack;
      myRigidbody.AddForce (force, ForceMode.Impulse);
      Player.self.SetAddCombo ();

      for (int i = 0; i < hurtEffectObjs.Length; i++) {
         Data.self.objectPool.SetSpawn (hurtEffectObjs [i], bodyCenterV3, Quaternion.identity);
      }

      if (curHp <= 0) {
         isWaitDead = true;
         SetState (StateType.Dead);
      }
   }

   //***** class *****
   public enum StateType
   {
      Idle,
      Dead,
   }

   [Serializable]
   public class LevelClass
   {
      public int maxHp;
      public int attack;
      public int coinNum;
   }
}
