/*
 * Runs one room's wave-based fight. A player trigger starts it, Update then spawns pooled enemies
 * at random spawn points on a timer, and the fight ends by switching back to run mode and
 * reopening the doors. StartAttackMode closes the doors and switches the UI and game mode, waiting
 * for a boss dialogue first in KillBoss mode. In KillBoss mode one wave is replaced by a boss
 * spawn and the later waves repeat from LoopPoint, so only KillAll rooms reach the end branch in
 * Update. The live enemy count and game flags it reads all sit on Data.self.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class AttackModeBegin : MonoBehaviour
{

	public Transform[] DoorTFs;

	public DoorEnum _doorEnum;

	public float DoorMoveTime = 0.5f;
	public float DoorMoveLocalY;

	public Transform SpawnPointParentTF;


	public TargetEnum _TargetEnum;

	public Enemy bossEnemy;
	public AudioClip bossAC;

	/// <summary>
	/// Wave index that spawning restarts from after the last wave in KillBoss mode; the wave at
	/// LoopPoint - 1 is the boss wave. For example, with five waves and LoopPoint 2 the order is 0,
	/// 1 (boss), 2, 3, 4, 2, 3, 4, and so on.
	/// </summary>
	public int LoopPoint;

	[Serializable]
	public class Wave
	{

		public EnemyClass[] Enemys;
		public int NextTime;
	}



	[Serializable]
	public class EnemyClass
	{
		public GameObject Obj;
		public int Num;
	}

	[UnityEngine.Serialization.FormerlySerializedAs("EnemyWaves")]
	public AttackModeBegin.Wave[] waves;

	public BoxCollider[] portals;


	SpawnPoint[] spawnPoints;
	bool isModeEntered;
	bool isModeStart;

	/// <summary>
	/// Seconds left before the next wave; it starts at 0, so the first wave spawns on the first
	/// frame the mode is running.
	/// </summary>
	float WaitTime;

	int CurWaveI;

	bool isSpawnOver;
	bool isModeOver;

	void Awake ()
	{
		// Every child of SpawnPointParentTF is expected to carry a SpawnPoint, and at least one
		// child must exist for SetFindSpawnPoint to return anything.
		spawnPoints = new SpawnPoint[SpawnPointParentTF.childCount];
		for (int i = 0; i < spawnPoints.Length; i++) {
			spawnPoints [i] = SpawnPointParentTF.GetChild (i).GetComponent<SpawnPoint> ();
		}
	}


	void Update ()
	{

		// While any of these hold, nothing runs this frame, including the wave countdown; reaching
		// maxEnemyNum live enemies therefore pauses spawning until some die.
		if (!isModeStart || isModeOver || Data.self.isGameOver || Data.self.isGameWin 
			|| Player.self.curStateType == Player.StateType.AttackStart
			|| Data.self.curAttackModeEnemyNum >= ChapterMgr.self.maxEnemyNum)
			return;

		if (!isSpawnOver) {
			WaitTime -= TimeMgr.deltaTime;
			if (WaitTime <= 0) {
				if (CurWaveI < waves.Length) {
					// The boss is the first enemy type of the wave at LoopPoint - 1 and is spawned
					// once; it is skipped when bossEnemy is already set.
					if (_TargetEnum == TargetEnum.KillBoss &&
					    bossEnemy == null &&
						CurWaveI == LoopPoint - 1) {
						StartCoroutine (StartSetBoss (waves [CurWaveI].Enemys [0].Obj));
					} else {
						for (int i = 0; i < waves[CurWaveI].Enemys.Length; i++) {
							for (int j = 0; j < waves[CurWaveI].Enemys[i].Num; j++) {
								SpawnPoint tempSpawnPoint = SetFindSpawnPoint ();
								NormalEnemy tempEnemy = Data.self.objectPool.SetSpawn (waves [CurWaveI].Enemys [i].Obj,
									                        tempSpawnPoint.ThisTF.position,
									                        Quaternion.identity,
									                        null, true).GetComponent<NormalEnemy> ();
								if (tempSpawnPoint.ForceV3 != Vector3.zero) {
									tempEnemy.myRigidbody.AddForce (tempSpawnPoint.ForceV3, ForceMode.VelocityChange);
								}
							}
						}
					}
					// NextTime is whole seconds, counted down against TimeMgr.deltaTime.
					WaitTime = waves [CurWaveI].NextTime;
					CurWaveI++;
				} else {
					if (_TargetEnum == TargetEnum.KillBoss) {
						CurWaveI = LoopPoint;
					} else {
						isSpawnOver = true;
					}
				}
			} else {
				// An empty field cuts the wait short, so the next wave comes at once.
				if (Data.self.curAttackModeEnemyNum <= 0)
					WaitTime = 0;
			}

		} else if (Data.self.curAttackModeEnemyNum <= 0 && Player.self.curStateType != Player.StateType.Skill) {
			Data.self.curGameMode = GameMode.Run;
			UiMgr.self.gamePanel.SetChangeGamePanel (GameMode.Run);
			Player.self.curIsDisControl = true;
			StartCoroutine (StartSetPlayerCanControl ());
			isModeOver = true;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		// Set on the first entry, so the mode starts once even while the boss dialogue is awaited.
		if (isModeEntered) {
			return;
		}
		if (other.gameObject.layer == Data.self.playerLayer) {
			isModeEntered = true;
			StartCoroutine (StartAttackMode ());
		}
	}

	IEnumerator StartAttackMode ()
	{
		if (_TargetEnum == TargetEnum.KillBoss) {
			yield return UiMgr.self.gamePanel.setPlayerDialogue (UiMgr.DialogueEnum.BossDia);
		}

		isModeStart = true;
		Data.self.curGameMode = GameMode.RunAttack;
		UiMgr.self.gamePanel.SetChangeGamePanel (GameMode.RunAttack);
		if (bossEnemy != null) {
			bossEnemy.enabled = true;
			Camera.main.GetComponent<CameraMove> ().attckDeepth = 1.2f;
			Camera.main.GetComponent<CameraMove> ().heigh = 3.6f;
		}
		for (int i = 0; i < DoorTFs.Length; i++) {
			if (_doorEnum == DoorEnum.Move) {
				// DOLocalMoveY starts from the door's current local y, so the reverse move in
				// StartSetPlayerCanControl brings it back only if this tween has finished.
				DoorTFs [i].DOLocalMoveY (DoorTFs [i].localPosition.y + DoorMoveLocalY, DoorMoveTime);
			} else {
				DoorTFs [i].gameObject.SetActive (true);
			}
		}
		UiMgr.self.gamePanel.StartAttack ();
		Player.self.SetAttackStartState ();
	}

	IEnumerator StartSetBoss (GameObject bossObj)
	{
		if (bossAC != null) {
			Data.self.SetPlayEffectAC (bossAC);
		}
		UiMgr.self.gamePanel.SetShowBossCome ();
		// A 1.5 second pause between the boss warning and the spawn.
		yield return new WaitForSeconds (1.5f);
		SpawnPoint tempSpawnPoint = SetFindSpawnPoint ();
		// Spawned with false and activated only after isBoss is set, unlike regular wave enemies.
		NormalEnemy tempEnemy = Data.self.objectPool.SetSpawn (bossObj,
			tempSpawnPoint.ThisTF.position,
			Quaternion.identity,
			null, false).GetComponent<NormalEnemy> ();
		tempEnemy.isBoss = true;
		tempEnemy.gameObject.SetActive (true);
		if (tempSpawnPoint.ForceV3 != Vector3.zero) {
			tempEnemy.myRigidbody.AddForce (tempSpawnPoint.ForceV3, ForceMode.VelocityChange);
		}

		tempEnemy.SetUiBossHP ();
	}


	public SpawnPoint SetFindSpawnPoint ()
	{
		// Integer Random.Range excludes the upper bound, so any spawn point can be picked, repeats
		// included.
		return spawnPoints [UnityEngine.Random.Range (0, spawnPoints.Length)];
	}


	IEnumerator StartSetPlayerCanControl ()
	{
		// Waits 1 s, then polls every 0.5 s until the player leaves the Skill state, then waits
		// 0.5 s more before showing the go-next prompt and opening the doors.
		yield return new WaitForSeconds (1);
		while (Player.self.curStateType == Player.StateType.Skill) {
			yield return new WaitForSeconds (0.5f);
		}
		yield return new WaitForSeconds (0.5f);

		UiMgr.self.gamePanel.showGoNext ();
		for (int i = 0; i < DoorTFs.Length; i++) {
			if (_doorEnum == DoorEnum.Move) {
				DoorTFs [i].DOLocalMoveY (DoorTFs [i].localPosition.y - DoorMoveLocalY, DoorMoveTime);
			} else {
				DoorTFs [i].gameObject.SetActive (false);
			}
		}
	}

	public enum DoorEnum
	{
		Move,
		Light
	}

	public enum TargetEnum
	{
		KillAll,
		KillBoss
	}

}
