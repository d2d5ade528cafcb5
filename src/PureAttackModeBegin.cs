/*
 * Runs a closed arena fight. When the player enters the trigger, it optionally shows the boss
 * dialogue, switches the game to RunAttack and moves or shows the doors; Update then spawns enemy
 * waves at random child spawn points on a timer. In KillAll mode, once every wave is out and the
 * attack-mode enemy count drops to zero, it returns to Run mode, and a coroutine reverts the doors
 * after the player leaves the Skill state. In KillBoss mode, one wave spawns a boss and the later
 * waves repeat from LoopPoint. The flags isModeStart, isSpawnOver and isModeOver only move one way
 * and gate Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using DG.Tweening;

public class PureAttackModeBegin : MonoBehaviour
{
	public Transform[] DoorTFs;

	public DoorEnum _doorEnum;
	public enum DoorEnum
	{
		Move,
		Light,
	}

	public float DoorMoveLocalY;

	public Transform SpawnPointParentTF;

	public TargetEnum _TargetEnum;
	public enum TargetEnum
	{
		KillAll,
		KillBoss,
	}

	public Enemy bossEnemy;
	public int LoopPoint;

	[FormerlySerializedAs("EnemyWaves")]
	public Wave[] waves;
	[System.Serializable]
	public class Wave
	{
		public EnemyClass[] Enemys;
		public int NextTime;
	}

	[System.Serializable]
	public class EnemyClass
	{
		public GameObject Obj;
		public int Num;
	}

	SpawnPoint[] spawnPoints;
	bool isModeEntered;
	bool isModeStart;
	float WaitTime;
	int CurWaveI;
	bool isSpawnOver;
	bool isModeOver;


	public AudioClip bossAC;

	void Awake()
	{
		// One entry is made per direct child; a child without a SpawnPoint leaves a null entry.
		spawnPoints = new SpawnPoint[SpawnPointParentTF.childCount];
		for (int i = 0; i < spawnPoints.Length; i++)
		{
			spawnPoints[i] = SpawnPointParentTF.GetChild(i).GetComponent<SpawnPoint>();
		}
	}

	void Update()
	{
		// Spawning pauses while the player is in the AttackStart state or the live enemy count has
		// reached the chapter cap. WaitTime does not count down during the pause.
		if (!isModeStart || isModeOver || Data.self.isGameOver || Player.self.curStateType == Player.StateType.AttackStart || Data.self.curAttackModeEnemyNum >= ChapterMgr.self.maxEnemyNum)
			return;

		if (!isSpawnOver)
		{
			WaitTime -= TimeMgr.deltaTime;
			if (WaitTime <= 0)
			{
				if (CurWaveI < waves.Length)
				{
					// With LoopPoint 3, wave index 2 is the boss wave. Only the first entry's
					// object of that wave is spawned, as the boss, and because the loop restarts
					// at LoopPoint this wave never repeats.
					if (_TargetEnum == TargetEnum.KillBoss && bossEnemy == null && CurWaveI == LoopPoint - 1)
					{
						StartCoroutine(StartSetBoss(waves[CurWaveI].Enemys[0].Obj));
					}
					else
					{
						for (int i = 0; i < waves[CurWaveI].Enemys.Length; i++)
						{
							for (int j = 0; j < waves[CurWaveI].Enemys[i].Num; j++)
							{
								var SpawnP = SetFindSpawnPoint();
								var enemy = Data.self.objectPool.SetSpawn(waves[CurWaveI].Enemys[i].Obj, SpawnP.ThisTF.position, Quaternion.identity, null, true).GetComponent<NormalEnemy>();
								if (SpawnP.ForceV3 != Vector3.zero)
								{
									enemy.myRigidbody.AddForce(SpawnP.ForceV3, ForceMode.VelocityChange);
								}
							}
						}
					}
					// WaitTime starts at 0, so the first wave spawns on the first unpaused frame.
					// Each wave's NextTime sets the delay before the next one.
					WaitTime = waves[CurWaveI].NextTime;
					CurWaveI++;
				}
				else if (_TargetEnum == TargetEnum.KillBoss)
				{
					// Restarting at LoopPoint leaves WaitTime at or below 0, so wave LoopPoint
					// spawns on the next unpaused frame. With 5 waves and LoopPoint 2 the order is
					// 0, 1, 2, 3, 4, 2, 3, 4 and so on.
					CurWaveI = LoopPoint;
				}
				else
				{
					isSpawnOver = true;
				}
			}
			else
			{
				if (Data.self.curAttackModeEnemyNum <= 0)
				{
					// Clearing the field early skips the rest of the wait.
					WaitTime = 0;
				}
			}
		}
		else
		{
			// The mode ends only when no attack-mode enemies remain and the player is not in the
			// Skill state; isModeOver makes this run once.
			if (Data.self.curAttackModeEnemyNum <= 0 && Player.self.curStateType != Player.StateType.Skill)
			{
				Data.self.curGameMode = GameMode.Run;
				UiMgr.self.gamePanel.SetChangeGamePanel(GameMode.Run);
				Player.self.curIsDisControl = true;

				StartCoroutine(StartSetPlayerCanControl());
				isModeOver = true;
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Set on the first entry, so the mode starts once even while the boss dialogue is shown.
		if (isModeEntered)
			return;

		if (other.gameObject.layer == Data.self.playerLayer)
		{
			isModeEntered = true;
			StartCoroutine(StartAttackMode());
		}
	}

	IEnumerator StartAttackMode()
	{
		// The dialogue coroutine is awaited, so the mode and spawning start only after it
		// finishes.
		if (_TargetEnum == TargetEnum.KillBoss)
			yield return UiMgr.self.gamePanel.setPlayerDialogue(UiMgr.DialogueEnum.BossDia);

		isModeStart = true;

		Data.self.curGameMode = GameMode.RunAttack;
		UiMgr.self.gamePanel.SetChangeGamePanel(GameMode.RunAttack);

		if (bossEnemy != null)
		{
			bossEnemy.enabled = true; //这个自定义的脚本设置关闭，会禁用一些奇怪的功能，而且运行该脚本里的FindObjectOfType会是0
			Camera.main.GetComponent<CameraMove>().attckDeepth = 1.2f;
			Camera.main.GetComponent<CameraMove>().heigh = 3.6f;
		}
		for (int i = 0; i < DoorTFs.Length; i++)
		{
			if (_doorEnum == DoorEnum.Move)
			{
				// Each door tweens by DoorMoveLocalY over DoorMoveTime; StartSetPlayerCanControl
				// later applies the opposite offset.
				DoorTFs[i].DOLocalMoveY(DoorTFs[i].localPosition.y + DoorMoveLocalY, DoorMoveTime);
			}
			else
			{
				DoorTFs[i].gameObject.SetActive(true);
			}
		}
		UiMgr.self.gamePanel.StartAttack();
		Player.self.SetAttackStartState();
	}

	IEnumerator StartSetBoss(GameObject bossObj)
	{
		if (bossAC != null)
		{
			Data.self.SetPlayEffectAC(bossAC);
		}
		UiMgr.self.gamePanel.SetShowBossCome();
		// The boss spawns 1.5 s after the boss warning.
		yield return new WaitForSeconds(1.5f);
		var SpawnP = SetFindSpawnPoint();
		// isBoss is set before SetActive(true) is called on the spawned boss.
		NormalEnemy enemy = Data.self.objectPool.SetSpawn(bossObj, SpawnP.ThisTF.position, Quaternion.identity, null, false).GetComponent<NormalEnemy>();
		enemy.isBoss = true;
		enemy.gameObject.SetActive(true);
		if (SpawnP.ForceV3 != Vector3.zero)
		{
			enemy.myRigidbody.AddForce(SpawnP.ForceV3, ForceMode.VelocityChange);
		}
		enemy.SetUiBossHP();
	}

	public SpawnPoint SetFindSpawnPoint()
	{
		// Integer Random.Range excludes the upper bound, so each spawn point is equally likely. At
		// least one spawn point child is required.
		return spawnPoints[Random.Range(0, spawnPoints.Length)];
	}

	IEnumerator StartSetPlayerCanControl()
	{
		// After 1 s, polls every 0.5 s until the player leaves the Skill state. It then waits 0.5
		// s more before showing the go-next prompt and reverting the doors.
		yield return new WaitForSeconds(1);
		while (Player.self.curStateType == Player.StateType.Skill)
		{
			yield return new WaitForSeconds(0.5f);
		}
		yield return new WaitForSeconds(0.5f);
		UiMgr.self.gamePanel.showGoNext();
		for (int i = 0; i < DoorTFs.Length; i++)
		{
			if (_doorEnum == DoorEnum.Move)
			{
				DoorTFs[i].DOLocalMoveY(DoorTFs[i].localPosition.y - DoorMoveLocalY, DoorMoveTime);
			}
			else
			{
				DoorTFs[i].gameObject.SetActive(false);
			}
		}
	}

	public float DoorMoveTime = .5f;
}
