/*
 * Inspector data for chapters of waves: each wave lists enemy prefabs with counts and a delay
 * before the next wave.
 */
using UnityEngine;

public class AttackEndlessChapter : MonoBehaviour
{

    [System.Serializable]
    public class wave
    {
        [System.Serializable]
        public class Enemy
        {
            public GameObject normalEnemyObj;
            public int num;
        }
        public Enemy[] enemys;
        public int nextTime;
    }

    public wave[] waves;
}
