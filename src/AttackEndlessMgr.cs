/*
 * Sets up an attack arena in a randomly chosen scene and places the current player and pet. It
 * then spawns the waves of attackEndlessChapters one after another at that scene's spawn points.
 * Update waits out each wave's nextTime but skips ahead once no enemies remain. Spawning pauses
 * while enemies are at ChapterMgr's cap, the game is over or the player is in its AttackStart
 * state. After a chapter's last wave, the chapter index moves on and isChapterOver is set, which
 * this class never clears.
 */
using UnityEngine;

public class AttackEndlessMgr :MonoBehaviour
{
    [System.Serializable]
    public class Scene
    {
        public Transform startPointTF;
        public Transform spawnPointParentTF;
    }
    public Scene[] scenes;
    SpawnPoint[] spawnPoints;
    int curSceneI;
    Transform curSceneTF;
    public AttackEndlessChapter[] attackEndlessChapters;
    float curWaitTime;
    int curChapterI;
    int curWaveI;
    bool isChapterOver;
    void Start()
    {
        curSceneI = UnityEngine.Random.Range(0, scenes.Length);
        // One SpawnPoint per child of the scene's spawn parent, in child order.
        spawnPoints = new SpawnPoint[scenes[curSceneI].spawnPointParentTF.childCount];
        for (int i = 0;i < spawnPoints.Length; i ++)
        {
            spawnPoints[i] = scenes[curSceneI].spawnPointParentTF.GetChild(i).GetComponent<SpawnPoint>();
        }
        Instantiate(Data.self.players[Data.self.curPlayerI].gameObject, scenes[curSceneI].startPointTF.position, Quaternion.identity);

        // A negative pet index means no pet.
        if (Data.self.curPetI >= 0)
        {
            Instantiate(Data.self.pets[Data.self.curPetI].gameObject);
        }
    }

    void Update()
    {
        if (isChapterOver == true || Data.self.isGameOver == true || Player.self.curStateType == Player.StateType.AttackStart
            || Data.self.curAttackModeEnemyNum >= ChapterMgr.self.maxEnemyNum)
        {
            return;
        }
        if(curWaitTime <= TimeMgr.time)
        {
            if(curWaveI >= attackEndlessChapters[curChapterI].waves.Length)
            {
                curWaveI = 0;
                curChapterI++;
                // The index is clamped, so isChapterOver is what stops further spawning.
                if(curChapterI >= attackEndlessChapters.Length)
                {
                    curChapterI = attackEndlessChapters.Length - 1;
                }
                isChapterOver = true;
                return;
            }
            AttackEndlessChapter.wave wave = attackEndlessChapters[curChapterI].waves[curWaveI];
            for(int i = 0;i< wave.enemys.Length; i++)
            {
                for (int j = 0; j < wave.enemys[i].num; j++)
                {
                    SpawnPoint spawnPoint=  SetFindSpawnPoint();
                    NormalEnemy enemy = Data.self.objectPool.SetSpawn(wave.enemys[i].normalEnemyObj, spawnPoint.ThisTF.position,Quaternion.identity,null,true).GetComponent<NormalEnemy>();
                    // A zero ForceV3 leaves the enemy at rest. Otherwise it is applied as an
                    // instant velocity change that ignores mass.
                    if(spawnPoint.ForceV3 != Vector3.zero)
                    {
                        enemy.myRigidbody.AddForce(spawnPoint.ForceV3, ForceMode.VelocityChange);
                    }
                    
                }
            }
            curWaitTime = TimeMgr.time + wave.nextTime;
            curWaveI++;
        }
        else
        {
            // Clearing the field ends the wait early, so the next wave spawns on the next frame.
            if (Data.self.curAttackModeEnemyNum <= 0)
            {
                curWaitTime = TimeMgr.time;
            }

        }

    }

    public SpawnPoint SetFindSpawnPoint()
    {
        // Int Random.Range excludes the upper bound, so any spawn point can be picked.
        return spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
    }

}
