/*
 * Drives a flight attack section. When the player enters the trigger, it moves them to a distant
 * flight area, builds the flight scene and a random background, switches to RunAttack and starts
 * timed enemy waves around the camera. Update spawns each wave, hands the boss wave to an intro
 * coroutine, and keeps curConvertRemainWaveNum updated. In non-boss mode it ends once every wave
 * is spawned and all spawned enemies are gone, and StartEnd then returns the player to the end
 * point in Run mode. flyV3, cameraTF and colliderPlayer are set in StartSetAttackMode, and both
 * spawning and StartEnd rely on them.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunAttackModeBegin : MonoBehaviour
{
	Transform thisTF;
	
	public float playerMoveSpeedBase;
	public float addPlayerMoveSpeedWithLevel;
	public GameObject flySceneObj;
	public GameObject[] randomFlyBgObjs;
	public GameObject holeEffectObj;
	public Transform endPointTF;
	public Transform propTF;

	bool isCanSpawnEnemy;
	public EnemyWaveData enemyWaveData;
	[System.NonSerialized]
	public int curEnemyWaveI;
	float curEnemyWaveTime;
	Player colliderPlayer;

	Transform flySceneTF;
	Transform flyBgTF;
	Transform cameraTF;

	List<GameObject> spawnOgjs = new List<GameObject>();
	Vector3 flyV3;

	[KV.EditorTool.HideAttribute]
	public int curConvertRemainWaveNum;

	public AudioClip bossAC;

	void Awake()
	{
		thisTF = transform;
	}

	void OnEnable()
	{
		if (enemyWaveData.isBoss)
		{
			// This is integer division by Data.CONVERT_WAVE_DIVISOR: if that were 2, bossWaveI 7
			// at wave 0 would give 3.
			curConvertRemainWaveNum = (enemyWaveData.bossWaveI - curEnemyWaveI) / Data.CONVERT_WAVE_DIVISOR;
		}
		else
		{
			curConvertRemainWaveNum = (enemyWaveData.waves.Length - curEnemyWaveI) / Data.CONVERT_WAVE_DIVISOR;
		}
	}

	void Update()
	{
		// Spawning stays off until 2 s after the flight starts, and is turned off once for the
		// ending.
		if (!isCanSpawnEnemy)
		{
			return;
		}

		if (Data.self.isGameWin)
		{
			Destroy(gameObject);
			return;
		}

		// curEnemyWaveTime is an absolute due time. While the player has no z movement, the due
		// time moves forward with the clock, so the wave countdown pauses. For example, a 3 s gap
		// set at time 10 is due at 13, and 1 s of standing still pushes it to 14.
		if(Player.self.curMoveV3.z == 0)
		{
			curEnemyWaveTime += TimeMgr.deltaTime;
		}
		if (curEnemyWaveTime <= TimeMgr.time)
		{
			if (curEnemyWaveI < enemyWaveData.waves.Length)
			{
				curEnemyWaveTime = enemyWaveData.waves[curEnemyWaveI].nextWaveTime + TimeMgr.time;
				for (int j = 0; j < enemyWaveData.waves[curEnemyWaveI].enemys.Length; j++)
				{
					// Every entry of the boss wave starts its own boss intro instead of a normal
					// spawn.
					if (enemyWaveData.isBoss && curEnemyWaveI == enemyWaveData.bossWaveI)
					{

						StartCoroutine(StartSetBoss(enemyWaveData.waves[curEnemyWaveI].enemys[j].prefab, enemyWaveData.waves[curEnemyWaveI].enemys[j].positionType));
					}
					else
					{
						curConvertRemainWaveNum = (enemyWaveData.waves.Length - curEnemyWaveI) / Data.CONVERT_WAVE_DIVISOR;
						for (int i = 0; i < enemyWaveData.waves[curEnemyWaveI].enemys[j].num; i++)
						{
							Vector3 spawnV3 = GetSpawnPosition(enemyWaveData.waves[curEnemyWaveI].enemys[j].positionType);
							// Copies of one entry are stacked one unit apart upward.
							spawnV3.y += i;
							GameObject spawnObj;
							// LeftUp spawns behind the camera with the default rotation; every
							// other position is turned 180° around y.
							if (enemyWaveData.waves[curEnemyWaveI].enemys[j].positionType == EnemyWaveData.Wave.PositionType.LeftUp)
							{
								spawnObj = Data.self.objectPool.SetSpawn(enemyWaveData.waves[curEnemyWaveI].enemys[j].prefab, spawnV3, Quaternion.identity, null, true);
							}
							else
							{
								spawnObj = Data.self.objectPool.SetSpawn(enemyWaveData.waves[curEnemyWaveI].enemys[j].prefab, spawnV3, Quaternion.Euler(new Vector3(0, 180, 0)), null, true);
							}
							spawnOgjs.Add(spawnObj);
						}
					}
				}
				// In boss mode, the remaining count tracks waves up to the boss wave.
				if (enemyWaveData.isBoss && enemyWaveData.bossWaveI > curEnemyWaveI)
				{
					curConvertRemainWaveNum = (enemyWaveData.bossWaveI - curEnemyWaveI) / Data.CONVERT_WAVE_DIVISOR;
				}
				curEnemyWaveI++;
			}
			else
			{
				if (enemyWaveData.isBoss)
				{
					// After the last wave, boss mode loops from the wave after the boss wave.
					// Spawning then continues until isGameWin destroys this object.
					curEnemyWaveI = enemyWaveData.bossWaveI + 1;
				}
				else
				{
					for (int i = 0; i < spawnOgjs.Count; i++)
					{
						// Entries that were destroyed or deactivated are dropped, and the end
						// sequence starts once none remain.
						if(spawnOgjs[i] == null || !spawnOgjs[i].activeSelf)
						{
							spawnOgjs.RemoveAt(i);
						}
					}
					if (spawnOgjs.Count == 0)
					{
						isCanSpawnEnemy = false;
						StartCoroutine(StartEnd());
					}
				}
			}
		}
	}

	System.Collections.IEnumerator StartEnd()
	{
		UiMgr.self.gamePanel.showGoNext();

		// The 5.5 s wait leaves time for the go-next prompt before the camera leaves the player.
		yield return new WaitForSeconds(5.5f);
		
		CameraMgr.self.SetFollowTarget(null);
		CameraMgr.self.SetLookPosition(endPointTF.position, 0, false);
		Data.self.objectPool.SetSpawn(holeEffectObj, endPointTF.position, Quaternion.identity, null, true);
		Data.self.curGameMode = GameMode.Run;
		UiMgr.self.gamePanel.SetChangeGamePanel(GameMode.Run);

		yield return new WaitForSeconds(1);

		// The player is moved back only after the camera shows the hole effect at the end point,
		// and their speed is reset to the base moveSpeed.
		colliderPlayer.myTF.position = endPointTF.position;
		colliderPlayer.curMoveSpeed = colliderPlayer.moveSpeed;
		CameraMgr.self.SetFollowTarget(colliderPlayer.myTF);
		CameraMgr.self.SetLookPosition(colliderPlayer.myTF.position, 0, false);
		yield return new WaitForSeconds(1);
		// Flight objects are recycled last, after the camera follows the player again.
		Pool.SetRecycleOrDestroy(flySceneTF.gameObject);
		Pool.SetRecycleOrDestroy(flyBgTF.gameObject);
		UiMgr.self.gamePanel.SetShowProgress(true);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == Data.self.playerLayer)
		{
			StartCoroutine(StartSetAttackMode(other));
		}
	}

	System.Collections.IEnumerator StartSetAttackMode(Collider other)
	{
		Data.self.curRunAttackModeBegin = this;
		cameraTF = Camera.main.transform;
		// Disabling the collider keeps the trigger from starting the flight twice.
		GetComponent<BoxCollider>().enabled = false;
		colliderPlayer = other.GetComponent<Player>();
		Data.self.objectPool.SetSpawn(holeEffectObj, thisTF.position, Quaternion.identity, null, true);
		CameraMgr.self.SetFollowTarget(null);

		// The flight area is 1000 up and 30000 back on z from where the player entered.
		flyV3 = colliderPlayer.myTF.position + new Vector3(0, 1000, -30000);

		flySceneTF = Instantiate(flySceneObj, flyV3, Quaternion.identity).transform;
		// The background is placed 100 below the origin, apart from the flight area.
		flyBgTF = Instantiate(randomFlyBgObjs[Random.Range(0, randomFlyBgObjs.Length)], -Vector3.up * 100, Quaternion.identity).transform;
		//飞行航程的背景需要为天空盒，因为是在最后一个AtackMode开始时创建，如果创建任何的对象加入游戏世界，在角色飞行时形成的间隔的VisbilleFromCam会把整个场景隐藏掉


		colliderPlayer.myTF.position = flyV3;
		// Clearing the velocity stops any carried momentum after the teleport.
		colliderPlayer.myRigidbody.velocity = Vector3.zero;

		colliderPlayer.curIsDisControl = true;
		yield return new WaitForSeconds(0.3f);
		UiMgr.self.gamePanel.showCarnege();

		yield return new WaitForSeconds(0.7f);
		Destroy(propTF.gameObject);
		CameraMgr.self.SetFollowTarget(colliderPlayer.myTF);
		CameraMgr.self.SetLookPosition(colliderPlayer.myTF.position, 0, false);
		Data.self.curGameMode = GameMode.RunAttack;
		UiMgr.self.gamePanel.SetChangeGamePanel(GameMode.RunAttack);
		colliderPlayer.curIsDisControl = false;
		// Flight speed grows with enemy level: base 5, 0.5 per level and level 2 give 6.
		colliderPlayer.curMoveSpeed = playerMoveSpeedBase + addPlayerMoveSpeedWithLevel * Data.self.curEnemyLevelI;
		UiMgr.self.gamePanel.StartAttack();

		UiMgr.self.gamePanel.SetShowProgress(false);

		yield return new WaitForSeconds(2);
		// Spawning starts 2 s after control returns.
		isCanSpawnEnemy = true;
    }

	Vector3 GetSpawnPosition(EnemyWaveData.Wave.PositionType positionType)
	{
		switch (positionType)
		{
			case EnemyWaveData.Wave.PositionType.RightUp:
				// Positions follow the camera, with x fixed to the flight lane. RightUp is 2 above
				// and 10 ahead of the camera on z, while LeftUp is 2 above and 10 behind.
				return new Vector3(flyV3.x, cameraTF.position.y + 2, cameraTF.position.z + 10);
			case EnemyWaveData.Wave.PositionType.RightMiddle:
				return new Vector3(flyV3.x, cameraTF.position.y, cameraTF.position.z + 10);
			case EnemyWaveData.Wave.PositionType.RightDown:
				return new Vector3(flyV3.x, cameraTF.position.y - 2, cameraTF.position.z + 10);
			case EnemyWaveData.Wave.PositionType.TopRight:
				return new Vector3(flyV3.x, cameraTF.position.y + 5, cameraTF.position.z + 4);
			case EnemyWaveData.Wave.PositionType.LeftUp:
				return new Vector3(flyV3.x, cameraTF.position.y + 2, cameraTF.position.z - 10);
		}
		// Any other position type returns the zero vector.
		return new Vector3();
	}

	System.Collections.IEnumerator StartSetBoss(GameObject bossObj, EnemyWaveData.Wave.PositionType positionType)
	{
		UiMgr.self.gamePanel.StopBtn.enabled = false;
		if (bossAC != null)
		{
			Data.self.SetPlayEffectAC(bossAC);
		}
		// The waits below use TimeMgr.unscaledTime instead of WaitForSeconds so they keep running
		// while the scale is 0.
		TimeScaleTool.SetNormalTimeScale(0);
		Vector3 spawnV3 = GetSpawnPosition(positionType);
		RunEnemy boss;
		if (positionType == EnemyWaveData.Wave.PositionType.LeftUp)
		{
			boss = Data.self.objectPool.SetSpawn(bossObj, spawnV3, Quaternion.identity, null, false).GetComponent<RunEnemy>();
		}
		else
		{
			boss = Data.self.objectPool.SetSpawn(bossObj, spawnV3, Quaternion.Euler(new Vector3(0, 180, 0)), null, false).GetComponent<RunEnemy>();
		}
		boss.isBoss = true;
		boss.gameObject.SetActive(true);

		// The original camera offset is kept so it can be restored after showing the boss.
		Vector3 initCameraAttachV3 = CameraMgr.self.attachV3;
		CameraMgr.self.SetFollowTarget(null);
		CameraMgr.self.SetAttachV3(new Vector3(10, initCameraAttachV3.y, 0), 0);
		CameraMgr.self.SetLookPosition(boss.myTF.position, 0.5f, true);
		
		var tempTime = TimeMgr.unscaledTime + 0.5f;
		while (TimeMgr.unscaledTime < tempTime)
		{
			yield return null;
		}
		UiMgr.self.gamePanel.SetShowBossCome();
		// The intro holds until the boss leaves its Born state.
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
		// Normal time and the pause button come back only after the camera has returned to the
		// player.
		TimeScaleTool.SetNormalTimeScale(1);
		UiMgr.self.gamePanel.StopBtn.enabled = true;
	}
}
