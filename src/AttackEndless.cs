/*
 * Runs the endless flying-attack mode: on start it moves the player into a newly instantiated
 * flight scene far from the level, then Update spawns enemy waves from the current EnemyWaveData
 * on a timer. Wave data comes from waveStages. Each stage gets several random picks before
 * SetNextWaveStage advances, and after the last stage it wraps to waveStageLoopI. Non-boss waves
 * raise curWaveNum, which drives the coin and award tallies kept in the curGain fields. Boss waves
 * go through the StartSetBoss coroutine, and a boss stage only moves on once Data.self.isGameWin
 * is set, which also raises the enemy level and the player's flight speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackEndless : MonoBehaviour
{
    private Transform thisTF;
    /// <summary>
    /// Flight speed at enemy level 0. Each level adds addPlayerMoveSpeedWithLevel, so base 10 and
    /// add 2 at level 3 give 16.
    /// </summary>
    public float playerMoveSpeedBase;
    public float addPlayerMoveSpeedWithLevel;
    public GameObject flySceneObj;
    public GameObject[] randomFlyBgObjs;
    /// <summary>
    /// Stays false until StartSetAttackMode's five-second wait ends and during the delay after a
    /// win, so Update does nothing in those periods.
    /// </summary>
    bool isCanSpawnEnemy;
    public WaveStage[] waveStages;
    int curWaveStageI;
    /// <summary>
    /// Number of extra random picks the current stage has had. SetNextWaveStage compares it against
    /// WaveStage.loopNum.
    /// </summary>
    int curWaveStageLoopNum;
    /// <summary>
    /// Stage index to wrap back to after the last stage, so stages before it play only on the first
    /// pass.
    /// </summary>
    public int waveStageLoopI;
    EnemyWaveData curEnemyWaveData;
    /// <summary>
    /// Index of the next wave to spawn within curEnemyWaveData.
    /// </summary>
    [System.NonSerialized]
    public int curEnemyWaveI;
     /// <summary>
     /// Absolute deadline in TimeMgr.time for the next wave, not a countdown.
     /// </summary>
     float curEnemyWaveTime;
    /// <summary>
    /// Non-boss enemies spawned in the current stage. A non-boss stage ends when pruning leaves
    /// this list empty.
    /// </summary>
    List<GameObject> spawnOgjs = new List<GameObject>();
    Player colliderPlayer;
    Transform flySceneTF;
    Transform flyBgTF;
    Transform cameraTF;
    Vector3 flyV3;
    public AudioClip bossAC;
    [System.Serializable]
    public class WaveStage
    {
        public EnemyWaveData[] randomEnemyWaveDatas;
        /// <summary>
        /// Number of extra random picks after the first, so a stage with loopNum 2 runs three wave
        /// sets before moving on.
        /// </summary>
        public int loopNum;
    }
    /// <summary>
    /// Count of non-boss waves spawned across the run. Start seeds it from the saved converted-wave
    /// count.
    /// </summary>
    public int curWaveNum;
    /// <summary>
    /// curWaveNum divided by Data.CONVERT_WAVE_DIVISOR, using integer division.
    /// </summary>
    [KV.EditorTool.Hide]
    public int curConvertWaveNum;
    public enum AwardType
    {
        Coin,
        Diamond,
        PetFood,
        Feather,
    }
    /// <summary>
    /// One reward tier. The first pair is paid while the saved converted-wave count is below this
    /// tier's threshold, and the normal pair is paid afterwards. coinWithConvertWave is added on
    /// every converted wave while this tier is current.
    /// </summary>
    [System.Serializable]
    public class Award
    {
        public AwardType firstAwardType;
        public int firstAwardNum;
        public AwardType normalAwardType;
        public int normalAwardNum;
        public int coinWithConvertWave;
    }
    public Award[] awards;
    /// <summary>
    /// Converted waves needed per tier payout. It also sets each tier's threshold: tier i pays its
    /// first award until the saved count reaches (i+1) times this value.
    /// </summary>
    public int eachAwardDelayConvertWave;
    /// <summary>
    /// Current tier index. It stops at the last tier, which then repeats.
    /// </summary>
    [KV.EditorTool.Hide]
    public int curAwardI;
    /// <summary>
    /// Converted waves counted since the last tier payout.
    /// </summary>
    [KV.EditorTool.Hide]
    public int curConvertWaveWithAward;
    [KV.EditorTool.Hide]
    public int curGainCoinNum;
    [KV.EditorTool.Hide]
    public int curGainDiamondNum;
    [KV.EditorTool.Hide]
    public int curGainPetFoodNum;
    [KV.EditorTool.Hide]
    public int curGainFeatherNum;
    void Awake()
    {
        thisTF = transform;
    }
    void Start()
    {
        // A saved count of zero leaves curWaveNum as set in the inspector. Otherwise the run
        // resumes at the start of that converted wave, so a saved 4 gives 4 times the divisor.
        if(Data.self.saveAttackEndlessConvertWaveNum != 0)
        {
            curWaveNum = Data.self.saveAttackEndlessConvertWaveNum * Data.CONVERT_WAVE_DIVISOR;
        }
        Data.self.curAttackEndless = this;
        StartCoroutine(StartSetAttackMode());
    }
    void Update()
    {
        if (isCanSpawnEnemy == false) return;
        // A win pauses spawning. The callback then moves to the next stage, clears the win flag,
        // raises the enemy level and recomputes flight speed from the new level.
        if (Data.self.isGameWin == true)
        {
            // Clearing this first keeps Update from scheduling the callback again on later frames
            // while isGameWin is still set.
            isCanSpawnEnemy = false;
            Tool.SetCoroutine(this, () => 
            {
                SetNextWaveStage();
                isCanSpawnEnemy = true;
                Data.self.isGameWin = false;
                // The level-up reminder only shows while the level before the raise is below 4.
                if (Data.self.curEnemyLevelI < 4)
                {
                    //敌人等级+1
                    GamePanel.Self.attackModeProgress.levelUpRemindObj.SetActive(true);
                }
                Data.self.CurEnemyLevelI(Data.self.curEnemyLevelI + 1);
                colliderPlayer.curMoveSpeed = playerMoveSpeedBase + addPlayerMoveSpeedWithLevel * Data.self.curEnemyLevelI;
            },3,false);

        }
        else
        {
            // Pushing the deadline forward by each frame's delta freezes the wave timer while the
            // player has no z movement.
            if (Player.self.curMoveV3.z == 0)
            { 
                curEnemyWaveTime += TimeMgr.deltaTime;
            }
            if(curEnemyWaveTime <= TimeMgr.time)
            {
                if(curEnemyWaveI < curEnemyWaveData.waves.Length)
                {
                    curEnemyWaveTime = curEnemyWaveData.waves[curEnemyWaveI].nextWaveTime + TimeMgr.time;
                    for (int i = 0; i < curEnemyWaveData.waves[curEnemyWaveI].enemys.Length; i++)
                    {
                        // The boss wave spawns one boss per enemy entry through StartSetBoss and
                        // ignores num.
                        if (curEnemyWaveData.isBoss == true && curEnemyWaveI == curEnemyWaveData.bossWaveI)
                        {
                            StartCoroutine(StartSetBoss(curEnemyWaveData.waves[curEnemyWaveI].enemys[i].prefab, curEnemyWaveData.waves[curEnemyWaveI].enemys[i].positionType));
                        }
                        else
                        {
                            for (int j = 0; j < curEnemyWaveData.waves[curEnemyWaveI].enemys[i].num; j++)
                            {
                                Vector3 spawnV3 = GetSpawnPosition(curEnemyWaveData.waves[curEnemyWaveI].enemys[i].positionType);
                                // Each copy is raised one unit, so a group of num enemies stacks
                                // vertically.
                                spawnV3.y += j;
                                GameObject spawnObj;
                                // LeftUp enemies spawn behind the camera and keep the prefab's
                                // facing. All other types are turned 180 degrees about y.
                                if (curEnemyWaveData.waves[curEnemyWaveI].enemys[i].positionType == EnemyWaveData.Wave.PositionType.LeftUp)
                                {
                                    spawnObj = Data.self.objectPool.SetSpawn(curEnemyWaveData.waves[curEnemyWaveI].enemys[i].prefab, spawnV3, Quaternion.identity, null, true);
                                }
                                else
                                {
                                    spawnObj = Data.self.objectPool.SetSpawn(curEnemyWaveData.waves[curEnemyWaveI].enemys[i].prefab, spawnV3, Quaternion.Euler(new Vector3(0, 180, 0)), null, true);
                                }
                                spawnOgjs.Add(spawnObj);

                            }
                        }
                    }
                    // Only waves before the boss wave count toward curWaveNum and awards.
                    if (curEnemyWaveData.isBoss == false || curEnemyWaveI < curEnemyWaveData.bossWaveI)
                    {
                        curWaveNum++;
                        // Every Data.CONVERT_WAVE_DIVISOR counted waves make one converted wave,
                        // which pays the current tier's coinWithConvertWave.
                        if (curWaveNum % Data.CONVERT_WAVE_DIVISOR == 0)
                        {
                            curGainCoinNum += awards[curAwardI].coinWithConvertWave;
                            curConvertWaveWithAward++;
                        }
                        curConvertWaveNum = curWaveNum / Data.CONVERT_WAVE_DIVISOR;
                        // Worked example: with eachAwardDelayConvertWave 5 and a saved count of 7,
                        // tier 0 (threshold 5) pays its normal award, while tier 1 (threshold 10)
                        // pays its first award.
                        if (curConvertWaveWithAward >= eachAwardDelayConvertWave)
                        {
                            curConvertWaveWithAward -= eachAwardDelayConvertWave;
                            if (Data.self.saveAttackEndlessConvertWaveNum < (curAwardI + 1) * eachAwardDelayConvertWave)
                            {
                                SetAddGainAward(awards[curAwardI].firstAwardType, awards[curAwardI].firstAwardNum);
                            }
                            else
                            {
                                SetAddGainAward(awards[curAwardI].normalAwardType, awards[curAwardI].normalAwardNum);
                            }
                            curAwardI++;
                            if (curAwardI >= awards.Length)
                            {
                                curAwardI = awards.Length - 1;
                            }
                        }

                    }
                    curEnemyWaveI++;
                }
                else if (curEnemyWaveData.isBoss)
                {
                    // After the last wave, a boss stage rewinds to the wave after the boss. If the
                    // boss wave is last, this leaves curEnemyWaveI at waves.Length and nothing
                    // more spawns; otherwise the later waves repeat. This continues until a win
                    // takes the first branch.
                    curEnemyWaveI = curEnemyWaveData.bossWaveI + 1;
                }
                else
                {
                    // Drops enemies that are destroyed or inactive before checking whether the
                    // stage is cleared.
                    for (int i = 0; i < spawnOgjs.Count; i++)
                    {
                        if (spawnOgjs[i] == null || spawnOgjs[i].activeSelf == false)
                        {
                            spawnOgjs.RemoveAt(i);
                        }
                    }
                    if (spawnOgjs.Count == 0)
                    {
                        SetNextWaveStage();
                    }
                }

            }

        }
    }

    /// <summary>
    /// Picks the next EnemyWaveData at random. It takes another pick from the same stage until that
    /// stage has had loopNum extra picks, then the first pick of the next stage, wrapping to
    /// waveStageLoopI. Either way the wave index restarts at 0.
    /// </summary>
    void SetNextWaveStage()
    {
        if (curWaveStageLoopNum < waveStages[curWaveStageI].loopNum)
        {
            curWaveStageLoopNum++;
            curEnemyWaveData = waveStages[curWaveStageI].randomEnemyWaveDatas[Random.Range(0, waveStages[curWaveStageI].randomEnemyWaveDatas.Length)];
            curEnemyWaveI = 0;
        }
        else
        {
            curWaveStageLoopNum = 0;
            curWaveStageI++;
            if (curWaveStageI >= waveStages.Length)
            {
                curWaveStageI = waveStageLoopI;
            }
            curEnemyWaveData = waveStages[curWaveStageI].randomEnemyWaveDatas[Random.Range(0, waveStages[curWaveStageI].randomEnemyWaveDatas.Length)];
            curEnemyWaveI = 0;
        }
    }

    /// <summary>
    /// Leaves the flight mode. It shows the go-next prompt, then uses scaled-time waits to switch
    /// to Run and restore the player's normal speed and camera follow. Finally it recycles the
    /// flight scene and background.
    /// </summary>
    IEnumerator StartEnd()
    {

        UiMgr.self.gamePanel.showGoNext();
        yield return new WaitForSeconds(5.5f);

        CameraMgr.self.SetFollowTarget(null);
        Data.self.curGameMode = GameMode.Run;
        UiMgr.self.gamePanel.SetChangeGamePanel(GameMode.Run);
        yield return new WaitForSeconds(1f);

        colliderPlayer.curMoveSpeed = colliderPlayer.moveSpeed;
        CameraMgr.self.SetFollowTarget(colliderPlayer.myTF);
        CameraMgr.self.SetLookPosition(colliderPlayer.myTF.position, 0, false);

        yield return new WaitForSeconds(1f);
        Pool.SetRecycleOrDestroy(flySceneTF.gameObject);
        Pool.SetRecycleOrDestroy(flyBgTF.gameObject);
        UiMgr.self.gamePanel.SetShowProgress(true);
    }

    //开始飞行模式
    IEnumerator StartSetAttackMode()
    {
        // The first wave data is picked from stage 0 with the stage counters at zero, and
        // SetNextWaveStage counts this as that stage's first play.
        Data.self.curAttackEndless = this;
        curEnemyWaveData = waveStages[0].randomEnemyWaveDatas[Random.Range(0, waveStages[0].randomEnemyWaveDatas.Length)];
        cameraTF = Camera.main.transform;
        colliderPlayer = Player.self;
        // The flight area sits 1000 up and 30000 back along z from the player. GetSpawnPosition
        // later uses its x as the enemy lane.
        flyV3 = colliderPlayer.myTF.position + new Vector3(0, 1000, -30000);
        flySceneTF = Instantiate(flySceneObj, flyV3, Quaternion.identity).transform;
        flyBgTF = Instantiate(randomFlyBgObjs[Random.Range(0, randomFlyBgObjs.Length)], -Vector3.up * 100, Quaternion.identity).transform;
        colliderPlayer.myTF.position = flyV3;
        // Zeroing velocity keeps the teleported player from carrying old momentum into the flight
        // scene.
        colliderPlayer.myRigidbody.velocity = Vector3.zero;
        CameraMgr.self.SetLookPosition(Player.self.myTF.position, 0, false);
        Data.self.curGameMode = GameMode.RunAttack;
        UiMgr.self.gamePanel.SetChangeGamePanel(GameMode.RunAttack);
        UiMgr.self.gamePanel.SetShowProgress(false);
        // The flight speed is set one frame after the mode switch.
        yield return null;
        colliderPlayer.curMoveSpeed = playerMoveSpeedBase + addPlayerMoveSpeedWithLevel * Data.self.curEnemyLevelI;
        // Five seconds of flight pass before Update may spawn enemies.
        yield return new WaitForSeconds(5f);
        isCanSpawnEnemy = true;
    }

    /// <summary>
    /// Builds a spawn point on the flight lane relative to the camera. Right types sit 10 ahead in
    /// z at heights +2, 0 and -2, TopRight sits 5 above and 4 ahead, and LeftUp sits 10 behind. Any
    /// other type returns Vector3.zero.
    /// </summary>
    Vector3 GetSpawnPosition(EnemyWaveData.Wave.PositionType positionType)
    {
        Vector3 spawnV3 = Vector3.zero;
        switch (positionType)
        {
            case EnemyWaveData.Wave.PositionType.RightUp:
                spawnV3.x = flyV3.x;
                spawnV3.y = cameraTF.position.y + 2;
                spawnV3.z = cameraTF.position.z + 10;
                break;
            case EnemyWaveData.Wave.PositionType.RightMiddle:
                spawnV3.x = flyV3.x;
                spawnV3.y = cameraTF.position.y;
                spawnV3.z = cameraTF.position.z + 10;
                break;
            case EnemyWaveData.Wave.PositionType.RightDown:
                spawnV3.x = flyV3.x;
                spawnV3.y = cameraTF.position.y - 2;
                spawnV3.z = cameraTF.position.z + 10;
                break;
            case EnemyWaveData.Wave.PositionType.TopRight:
                spawnV3.x = flyV3.x;
                spawnV3.y = cameraTF.position.y + 5;
                spawnV3.z = cameraTF.position.z + 4;
                break;
            case EnemyWaveData.Wave.PositionType.LeftUp:
                spawnV3.x = flyV3.x;
                spawnV3.y = cameraTF.position.y + 2;
                spawnV3.z = cameraTF.position.z - 10;
                break;
        }
        return spawnV3;
    }

    //敌人头领模式的开启
    IEnumerator StartSetBoss(GameObject bossObj, EnemyWaveData.Wave.PositionType positionType)
    {
        // Freezes play while the boss enters. The stop button is disabled and the normal time
        // scale is set to 0 until the boss leaves its Born state.
        UiMgr.self.gamePanel.StopBtn.enabled = false;
        if(bossAC != null)
        {
            Data.self.SetPlayEffectAC(bossAC);
        }
        TimeScaleTool.SetNormalTimeScale(0f);
        Vector3 spawnV3 = GetSpawnPosition(positionType);
        RunEnemy boss;
        if (positionType == EnemyWaveData.Wave.PositionType.LeftUp)
        {
            // Spawned with the last argument false, and activated by hand only after isBoss is
            // set.
            boss = Data.self.objectPool.SetSpawn(bossObj, spawnV3, Quaternion.identity, null, false).GetComponent<RunEnemy>();
        }
        else
        {
            boss = Data.self.objectPool.SetSpawn(bossObj, spawnV3, Quaternion.Euler(new Vector3(0, 180, 0)), null, false).GetComponent<RunEnemy>();
        }
        boss.isBoss = true;
        boss.gameObject.SetActive(true);
        // The camera's offset is saved here so it can be restored after the intro.
        Vector3 initCameraAttachV3 = CameraMgr.self.attachV3;
        CameraMgr.self.SetFollowTarget(null);
        CameraMgr.self.SetAttachV3(new Vector3(10, initCameraAttachV3.y, 0), 0);
        CameraMgr.self.SetLookPosition(boss.myTF.position,0.5f,true);
        // Waits are measured in TimeMgr.unscaledTime because the time scale is 0 here.
        float tempTime = TimeMgr.unscaledTime + 0.5f;
        while (TimeMgr.unscaledTime < tempTime)
        {
            yield return null;
        }
        UiMgr.self.gamePanel.SetShowBossCome();
        // Holds the camera on the boss for as long as it stays in the Born state.
        while (boss.curStateType == RunEnemy.StateType.Born)
        {
            yield return null;
        }
        CameraMgr.self.SetFollowTarget(Player.self.myTF);
        CameraMgr.self.SetAttachV3(initCameraAttachV3, 0);
        CameraMgr.self.SetLookPosition(Player.self.myTF.position, 0.5f, true);
        tempTime = TimeMgr.unscaledTime + 0.5f;
        while (TimeMgr.unscaledTime < tempTime)
        {
            yield return null;
        }
        UiMgr.self.gamePanel.setShowBossHp(1);
        TimeScaleTool.SetNormalTimeScale(1f);
        UiMgr.self.gamePanel.StopBtn.enabled = true;

    }

    /// <summary>
    /// Adds num to the tally matching the award type. Both first and normal awards are paid through
    /// here.
    /// </summary>
    void SetAddGainAward(AwardType awardType, int num)
    {
        switch (awardType)
        {
            case AwardType.Coin:
                curGainCoinNum += num;
                break;
            case AwardType.Diamond:
                curGainDiamondNum += num;
                break;
            case AwardType.Feather:
                curGainFeatherNum += num;
                break;
            case AwardType.PetFood:
                curGainPetFoodNum += num;
                break;
        }
    }
}
