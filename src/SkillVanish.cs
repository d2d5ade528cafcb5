/*
 * Recycles the object once the player is more than 10 units further along z than it.
 */
using UnityEngine;

public class SkillVanish : MonoBehaviour
{
   public Transform myTF;

   void Awake()
   {
      
   }

   void Update()
   {
      if (Player.self == null) {
         return;
      }

      Vector3 playerV3 = Player.self.myTF.position;

      // For example, player z 25 and object z 14 gives 11 > 10, so the object is recycled.
      if (playerV3.z - myTF.position.z > 10) {
         Pool.SetRecycleOrDestroy (gameObject);
      }
   }
}
