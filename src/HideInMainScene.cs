using UnityEngine;

public class HideInMainScene : MonoBehaviour {
    void Update()
    {
        // This is checked every frame, so the object is removed whenever the mode is Main.
        if (Data.self.curChapterMode == ChapterMode.Main)
        {                
            Pool.SetRecycleOrDestroy(gameObject);          
        }
    }
}
