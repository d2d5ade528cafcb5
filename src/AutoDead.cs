/*
 * Removes this object through the pool once the player has moved more than 5 units past it on z,
 * in endless attack mode or while coins are being gained. In coin-gain mode it is also removed
 * when it is more than 10 units above the player.
 */
using UnityEngine;

public class AutoDead : MonoBehaviour
{
    private Transform myTF;

    void Awake()
    {
        myTF = transform;
    }

    void Update()
    {
        if (Player.self == null)
            return;

        // The coin-gain check below repeats the z test, so both conditions may run in the same
        // frame.
        if (Data.self.curChapterMode == ChapterMode.AttackEndless)
        {
            if (Player.self.myTF.position.z - myTF.position.z > 5f)
                Pool.SetRecycleOrDestroy(gameObject);
        }

        if (Data.self.isCoinGain)
        {
            if (Player.self.myTF.position.z - myTF.position.z > 5f)
                Pool.SetRecycleOrDestroy(gameObject);
            if (myTF.position.y - Player.self.myTF.position.y > 10f)
                Pool.SetRecycleOrDestroy(gameObject);
        }
    }
}
