/*
 * Contact damage that scales linearly with the current enemy level and is recomputed on every
 * enable.
 */
using UnityEngine;

public class TriggerAttack : MonoBehaviour
{
   public int attackBase;
   public int addAttackWithLevel;
   int curAttack;
   bool isStarted;

   void OnEnable()
   {
      if (isStarted) {
         SetInit ();
      }
   }

   void Start ()
   {
      isStarted = true;
      SetInit ();
   }

   void SetInit()
   {
      // For example, attackBase 10, addAttackWithLevel 5 and level 2 give 10 + 5 × 2 = 20.
      curAttack = attackBase + addAttackWithLevel * Data.self.curEnemyLevelI;
   }

   void OnTriggerEnter(Collider other)
   {
      if (other.gameObject.layer == Data.self.playerLayer) {
         other.GetComponent<Player> ().SetReceiveAttack (curAttack, Vector3.zero);
      }
   }
}
