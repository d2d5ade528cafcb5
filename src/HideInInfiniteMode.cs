/*
 * Removes its object through the pool while the chapter mode is InfiniteFight, checking once in
 * Awake and again every frame after.
 */
using UnityEngine;

public class HideInInfiniteMode : MonoBehaviour {
    void Awake() {
        if (Data.self.curChapterMode == ChapterMode.InfiniteFight && gameObject != null) {
            Pool.SetRecycleOrDestroy(gameObject);
        }
    }

    void Update() {
        if (Data.self.curChapterMode == ChapterMode.InfiniteFight && gameObject != null) {
            Pool.SetRecycleOrDestroy(gameObject);
        }
    }
}
