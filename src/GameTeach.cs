/*
 * Tutorial trigger that advances the game tutorial when the player touches it, optionally after a
 * delay. Data.self.saveGameTeachI holds the highest step reached and is raised here. This means
 * each step fires only while that value is below gameTeachI.
 */
using UnityEngine;

public class GameTeach : MonoBehaviour
{
   public int gameTeachI;
   public bool isStartGameTeach;
   public float WaitTime;

   void OnTriggerEnter(Collider other)
   {
      if (Data.self.saveGameTeachI >= gameTeachI) {
         return;
      }
      
      if (other.gameObject.layer == Data.self.playerLayer) {
         if (WaitTime > 0) {
            // The delayed call is handed to Data.self rather than to this object, which is
            // destroyed a few lines below.
            Tool.SetCoroutine (Data.self, () => {
               SetTeach ();
            }, WaitTime);
         } else {
            SetTeach ();
         }
         // Destroyed on the player's first contact while the step is pending.
         Destroy (gameObject);
      }
   }

   void SetTeach()
   {
      // isStartGameTeach picks between starting the Game tutorial and checking/advancing it.
      if (isStartGameTeach) {
         UiMgr.self.teachPanel.SetStartTeach (TeachPanel.TeachEnum.Game);
      } else {
         UiMgr.self.teachPanel.SetCheckAndNextTeach (TeachPanel.TeachEnum.Game);
      }
      if (Data.self.saveGameTeachI < gameTeachI) {
         Data.self.saveGameTeachI = gameTeachI;
      }
   }
}
