/*
 * Runs a timed bonus stage that a trigger starts: when the player layer touches it,
 * StartSetAttackMode hides the main camera, brings up CameraMgr and moves the player into a fly
 * scene spawned far from the level, then enables wave spawning after about four seconds. Update
 * spawns each wave in enemyWaveData from Data.self.objectPool on a per-wave timer and hands boss
 * waves to StartSetBoss, which stops time for an intro. With non-boss data, StartEnd returns the
 * player and the main camera once every wave is out and all spawned objects are gone.
 * Data.self.isCoinGain and curCoinGainChapter mark the stage as active in the meantime.
 */
using KV.EditorTool;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinGainChapter : MonoBehaviour
{
    private Transform thisTF;
    /// <summary>
    /// Speed in the fly scene is playerMoveSpeedBase + addPlayerMoveSpeedWithLevel *
    /// Data.self.curEnemyLevelI; for example 10 + 0.5 * 4 = 12.
    /// </summary>
    public float playerMoveSpeedBase;
    public float addPlayerMoveSpeedWithLevel;
    public GameObject flySceneObj;
    public GameObject[] randomFlyBgObjs;
    public GameObject holeEffectObj;
    public Transform endPointTF;
    public GameObject goldWing;
    public GameObject startHoleEffect;
    public GameObject endPosHoleEffect;
    public GameObject endHoleEffect;
    /// <summary>
    /// Main camera found in Awake; it is switched off while the stage runs and switched back on in
    /// StartEnd.
    /// </summary>
    private GameObject cameraOne;
    /// <summary>
    /// Gates Update. It turns on at the end of StartSetAttackMode and off when StartEnd begins, so
    /// the exit sequence starts only once.
    /// </summary>
    private bool isCanSpawnEnemy;
    public EnemyWaveData enemyWaveData;
    [NonSerialized]
    public int curEnemyWaveI;
    /// <summary>
    /// Absolute TimeMgr.time at which the next wave is due. Because it starts at zero, the first
    /// wave is due at the first check after spawning is enabled.
    /// </summary>
    private float curEnemyWaveTime;
    private Player colliderPlayer;
    private Transform flySceneTF;
    private Transform flyBgTF;
    private Transform cameraTF;
    /// <summary>
    /// Player position inside the fly scene; every spawn position shares its x.
    /// </summary>
    private Vector3 flyV3;
    public Transform startFocusPoint;
    public Transform endFocusPoint;
    [HideAttribute]
    public int curConvertRemainWaveNum;
    /// <summary>
    /// Non-boss enemies spawned by this stage. The stage ends only after this list empties, and
    /// boss spawns are never added to it.
    /// </summary>
    private List<GameObject> spawnOgjs = new List<GameObject>();
    public AudioClip bossAC;

    private void Awake()
    {
        this.thisTF = base.transform;
        if (Camera.main != null)
        {
            this.cameraOne = Camera.main.gameObject;
        }
    }

    /// <summary>
    /// Recomputes the converted count from the current wave index on every enable, using the boss
    /// wave as the target for boss data.
    /// </summary>
    private void OnEnable()
    {
        if (this.enemyWaveData.isBoss)
        {
            this.curConvertRemainWaveNum = (this.enemyWaveData.bossWaveI - this.curEnemyWaveI) / Data.CONVERT_WAVE_DIVISOR;
        }
        else
        {
            this.curConvertRemainWaveNum = (this.enemyWaveData.waves.Length - this.curEnemyWaveI) / Data.CONVERT_WAVE_DIVISOR;
        }
    }

    private void Update()
    {
        if (!this.isCanSpawnEnemy)
        {
            return;
        }
        // A won game destroys this object, which also stops its coroutines.
        if (Data.self.isGameWin)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        // While the player has no forward movement, the deadline moves forward by the frame time,
        // so the wave timer does not run down.
        if (Player.self.curMoveV3.z == 0f)
        {
            this.curEnemyWaveTime += TimeMgr.deltaTime;
        }
        if (this.curEnemyWaveTime <= TimeMgr.time)
        {
            if (this.curEnemyWaveI < this.enemyWaveData.waves.Length)
            {
                // The next deadline comes from the wave being spawned: now plus its nextWaveTime.
                this.curEnemyWaveTime = this.enemyWaveData.waves[this.curEnemyWaveI].nextWaveTime + TimeMgr.time;
                for (int i = 0; i < this.enemyWaveData.waves[this.curEnemyWaveI].enemys.Length; i++)
                {
                    // On the boss wave, each entry becomes one StartSetBoss call, so the entry's
                    // num count is not used.
                    if (this.enemyWaveData.isBoss && this.curEnemyWaveI == this.enemyWaveData.bossWaveI)
                    {
                        base.StartCoroutine(this.StartSetBoss(this.enemyWaveData.waves[this.curEnemyWaveI].enemys[i].prefab, this.enemyWaveData.waves[this.curEnemyWaveI].enemys[i].positionType));
                    }
                    else
                    {
                        this.curConvertRemainWaveNum = (this.enemyWaveData.waves.Length - this.curEnemyWaveI) / Data.CONVERT_WAVE_DIVISOR;
                        for (int j = 0; j < this.enemyWaveData.waves[this.curEnemyWaveI].enemys[i].num; j++)
                        {
                            Vector3 position = this.GetSpawnPosition(this.enemyWaveData.waves[this.curEnemyWaveI].enemys[i].positionType);
                            // Copies of one entry are stacked one unit apart, downward for
                            // TopRight and upward for the rest. For example, three copies with a
                            // base y of 5 land at 5, 6 and 7, or at 5, 4 and 3 from TopRight.
                            if (this.enemyWaveData.waves[this.curEnemyWaveI].enemys[i].positionType == EnemyWaveData.Wave.PositionType.TopRight)
                            {
                                position.y -= j;
                            }
                            else
                            {
                                position.y += j;
                            }
                            GameObject spawn;
                            // LeftUp spawns keep the identity rotation; every other position is
                            // turned 180 degrees around y.
                            if (this.enemyWaveData.waves[this.curEnemyWaveI].enemys[i].positionType == EnemyWaveData.Wave.PositionType.LeftUp)
                            {
                                if (CameraMgr.self != null)
                                {
                                    spawn = Data.self.objectPool.SetSpawn(this.enemyWaveData.waves[this.curEnemyWaveI].enemys[i].prefab, position, Quaternion.identity, null, true);
                                }
                                else
                                {
                                    spawn = Data.self.objectPool.SetSpawn(this.enemyWaveData.waves[this.curEnemyWaveI].enemys[i].prefab, position, Quaternion.identity, null, true);
                                }
                            }
                            else if (CameraMgr.self != null)
                            {
                                spawn = Data.self.objectPool.SetSpawn(this.enemyWaveData.waves[this.curEnemyWaveI].enemys[i].prefab, position, Quaternion.Euler(new Vector3(0f, 180f, 0f)), null, true);
                            }
                            else
                            {
                                spawn = Data.self.objectPool.SetSpawn(this.enemyWaveData.waves[this.curEnemyWaveI].enemys[i].prefab, position, Quaternion.Euler(new Vector3(0f, 180f, 0f)), null, true);
                            }
                            this.spawnOgjs.Add(spawn);
                        }
                    }
                }
                // This runs before the increment below, so the count is measured from the wave
                // just spawned.
                if (this.enemyWaveData.isBoss && this.enemyWaveData.bossWaveI > this.curEnemyWaveI)
                {
                    this.curConvertRemainWaveNum = (this.enemyWaveData.bossWaveI - this.curEnemyWaveI) / Data.CONVERT_WAVE_DIVISOR;
                }
                this.curEnemyWaveI++;
            }
            else if (this.enemyWaveData.isBoss)
            {
                // When boss data has no waves left, this only parks the index past the boss wave.
                // This branch never calls StartEnd, so such a stage ends through the isGameWin
                // check above.
                this.curEnemyWaveI = this.enemyWaveData.bossWaveI + 1;
            }
            else
            {
                // Drops spawned objects that were destroyed or deactivated. When none remain,
                // spawning stops and the exit sequence starts.
                for (int k = 0; k < this.spawnOgjs.Count; k++)
                {
                    if (this.spawnOgjs[k] == null || !this.spawnOgjs[k].activeSelf)
                    {
                        this.spawnOgjs.RemoveAt(k);
                    }
                }
                if (this.spawnOgjs.Count == 0)
                {
                    this.isCanSpawnEnemy = false;
                    base.StartCoroutine(this.StartEnd());
                }
            }
        }
    }

    /// <summary>
    /// Moves the player into the stage. OnTriggerEnter starts it, and the coroutine runs
    /// synchronously up to its first yield, so the collider is disabled at once and the trigger
    /// cannot restart it.
    /// </summary>
    private IEnumerator StartSetAttackMode(Collider other)
    {
        this.goldWing.SetActive(false);
        this.startHoleEffect.SetActive(true);
        Data.self.isCoinGain = true;
        Data.self.curCoinGainChapter = this;
        if (CameraMgr.self != null)
        {
            this.cameraTF = CameraMgr.self.transform;
        }
        else
        {
            // This is only a fallback; cameraTF is reassigned to CameraMgr once the manager
            // exists.
            this.cameraTF = Camera.main.transform;
        }
        base.GetComponent<BoxCollider>().enabled = false;
        this.colliderPlayer = other.GetComponent<Player>();
        if (CameraMgr.self == null)
        {
            // The next call reads CameraMgr.self, so the new instance must set it while it is
            // being instantiated.
            UnityEngine.Object.Instantiate(Data.self.cameraMgr.gameObject);
        }
        else
        {
            CameraMgr.self.gameObject.SetActive(true);
        }
        CameraMgr.self.SetFollowTarget(this.startFocusPoint);
        CameraMgr.self.SetLookPosition(this.startFocusPoint.position, 0f, false);
        this.cameraOne.SetActive(false);
        this.cameraTF = CameraMgr.self.transform;
        // The fly scene sits 1000 units up and 30000 back from the player, away from the level.
        this.flyV3 = this.colliderPlayer.myTF.position + new Vector3(0f, 1000f, -30000f);
        this.flySceneTF = UnityEngine.Object.Instantiate(this.flySceneObj, this.flyV3, Quaternion.identity).transform;
        // Random.Range with ints excludes the upper bound, so the index stays inside
        // randomFlyBgObjs.
        this.flyBgTF = UnityEngine.Object.Instantiate(this.randomFlyBgObjs[UnityEngine.Random.Range(0, this.randomFlyBgObjs.Length)], -Vector3.up * 100f, Quaternion.identity).transform;
        this.colliderPlayer.myTF.position = this.flyV3;
        // Velocity is cleared so the teleport carries no momentum.
        this.colliderPlayer.myRigidbody.velocity = Vector3.zero;
        // Input stays disabled for the 1.3 + 0.7 second intro.
        this.colliderPlayer.curIsDisControl = true;
        yield return new WaitForSeconds(1.3f);
        UiMgr.self.gamePanel.showCarnege();
        yield return new WaitForSeconds(0.7f);
        CameraMgr.self.SetFollowTarget(this.colliderPlayer.myTF);
        CameraMgr.self.SetLookPosition(this.colliderPlayer.myTF.position, 0f, false);
        // The mode becomes Run while the panel is switched to RunAttack.
        Data.self.curGameMode = GameMode.Run;
        UiMgr.self.gamePanel.SetChangeGamePanel(GameMode.RunAttack);
        this.colliderPlayer.curIsDisControl = false;
        this.colliderPlayer.curMoveSpeed = this.playerMoveSpeedBase + this.addPlayerMoveSpeedWithLevel * Data.self.curEnemyLevelI;
        UiMgr.self.gamePanel.StartAttack();
        // Two more seconds pass before Update may spawn waves.
        yield return new WaitForSeconds(2f);
        this.isCanSpawnEnemy = true;
    }

    /// <summary>
    /// Leaves the stage. It shows the end focus point for one second, then destroys the CameraMgr,
    /// restores the main camera and moves the player to endPointTF at normal speed. Half a second
    /// later it recycles the fly objects and resets the shared Data state.
    /// </summary>
    private IEnumerator StartEnd()
    {
        this.endPosHoleEffect.SetActive(true);
        CameraMgr.self.SetFollowTarget(this.endFocusPoint);
        CameraMgr.self.SetLookPosition(this.endFocusPoint.position, 0f, false);
        yield return new WaitForSeconds(1f);
        Data.self.curGameMode = GameMode.Run;
        UiMgr.self.gamePanel.SetChangeGamePanel(GameMode.Run);
        CameraMgr.self.SetFollowTarget(this.colliderPlayer.myTF);
        CameraMgr.self.SetLookPosition(this.colliderPlayer.myTF.position, 0f, false);
        UnityEngine.Object.Destroy(CameraMgr.self.gameObject);
        this.cameraOne.SetActive(true);
        this.colliderPlayer.myTF.position = this.endPointTF.position;
        this.colliderPlayer.curMoveSpeed = this.colliderPlayer.moveSpeed;
        yield return new WaitForSeconds(0.5f);
        Pool.SetRecycleOrDestroy(this.flySceneTF.gameObject);
        Pool.SetRecycleOrDestroy(this.flyBgTF.gameObject);
        Data.self.isCoinGain = false;
        Data.self.curAttackModeEnemyBionts.Clear();
        Data.self.curAttackModeEnemyNum = 0;
        yield break;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only objects on Data.self.playerLayer start the stage.
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            base.StartCoroutine(this.StartSetAttackMode(other));
        }
    }

    /// <summary>
    /// Spawn points follow the camera in y and z but take x from flyV3. For example, with the
    /// camera at y 1000 and z -30010, RightDown gives (flyV3.x, 997.5, -30000). Unlisted types give
    /// the zero vector.
    /// </summary>
    private Vector3 GetSpawnPosition(EnemyWaveData.Wave.PositionType positionType)
    {
        switch (positionType)
        {
            case EnemyWaveData.Wave.PositionType.RightUp:
                return new Vector3(this.flyV3.x, this.cameraTF.position.y, this.cameraTF.position.z + 10f);
            case EnemyWaveData.Wave.PositionType.RightMiddle:
                return new Vector3(this.flyV3.x, this.cameraTF.position.y - 2f, this.cameraTF.position.z + 10f);
            case EnemyWaveData.Wave.PositionType.RightDown:
                return new Vector3(this.flyV3.x, this.cameraTF.position.y - 2.5f, this.cameraTF.position.z + 10f);
            case EnemyWaveData.Wave.PositionType.TopRight:
                return new Vector3(this.flyV3.x, this.cameraTF.position.y + 2.5f, this.cameraTF.position.z + 4f);
            case EnemyWaveData.Wave.PositionType.LeftUp:
                return new Vector3(this.flyV3.x, this.cameraTF.position.y, this.cameraTF.position.z - 10f);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Brings in a boss with time stopped. The pause button is disabled and the time scale set to
    /// zero until the boss leaves its Born state; then the HP bar is shown full and both are
    /// restored.
    /// </summary>
    private IEnumerator StartSetBoss(GameObject bossObj, EnemyWaveData.Wave.PositionType positionType)
    {
        UiMgr.self.gamePanel.StopBtn.enabled = false;
        if (this.bossAC != null)
        {
            Data.self.SetPlayEffectAC(this.bossAC);
        }
        TimeScaleTool.SetNormalTimeScale(0f);
        Vector3 spawnV3 = this.GetSpawnPosition(positionType);
        RunEnemy boss;
        if (positionType == EnemyWaveData.Wave.PositionType.LeftUp)
        {
            boss = Data.self.objectPool.SetSpawn(bossObj, spawnV3, Quaternion.identity, null, false).GetComponent<RunEnemy>();
        }
        else
        {
            boss = Data.self.objectPool.SetSpawn(bossObj, spawnV3, Quaternion.Euler(new Vector3(0f, 180f, 0f)), null, false).GetComponent<RunEnemy>();
        }
        // isBoss is set before the object is explicitly activated.
        boss.isBoss = true;
        boss.gameObject.SetActive(true);
        Vector3 initCameraAttachV3 = CameraMgr.self.attachV3;
        // These waits poll TimeMgr.unscaledTime because the time scale was just set to zero.
        float tempTime = TimeMgr.unscaledTime + 0.5f;
        while (TimeMgr.unscaledTime < tempTime)
        {
            yield return null;
        }
        UiMgr.self.gamePanel.SetShowBossCome();
        // Waits for as long as the boss stays in Born, with no timeout.
        while (boss.curStateType == RunEnemy.StateType.Born)
        {
            yield return null;
        }
        tempTime = TimeMgr.unscaledTime + 0.5f;
        while (TimeMgr.unscaledTime < tempTime)
        {
            yield return null;
        }
        UiMgr.self.gamePanel.setShowBossHp(1f);
        TimeScaleTool.SetNormalTimeScale(1f);
        UiMgr.self.gamePanel.StopBtn.enabled = true;
        yield break;
    }
}
