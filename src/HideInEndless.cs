/*
 * Every frame, removes its object through the pool while the chapter mode is AttackEndless.
 */
using UnityEngine;

public class HideInEndless : MonoBehaviour {
    void Update()
    {
        if (Data.self.curChapterMode == ChapterMode.AttackEndless)
        { 
            Pool.SetRecycleOrDestroy(gameObject);          
        }
    }
}
