/*
 * Loads game chapters and spawns the player, pet and camera into them. It persists across scene
 * changes and publishes itself through the static self. Each public Set... loader first writes the
 * chapter mode, index and enemy level into Data.self, then starts a coroutine that reads them
 * back. That coroutine shows the load panel, loads the scene, resets run data and spawns the
 * actors. Pure-attack segments are different: they are instantiated as prefabs far apart along z
 * rather than loaded as scenes. The player is then placed or moved into the new segment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChapterMgr : MonoBehaviour
{
	/// <summary>
	/// Per-chapter settings for the main mode; mainChapters is indexed by Data.self.curChapterI.
	/// </summary>
	[Serializable]
	public class Chapter
	{
		/// <summary>
		/// Reward range for one kind of item gained on winning a chapter.
		/// </summary>
		[Serializable]
		public class WinGain
		{
			public ChapterMgr.Chapter.ThingType thingType;

			public int minNum;

			public int maxNum;
		}

		public enum ThingType
		{
			Coin,
			Diamond,
			PetFood,
			Feather
		}

		public string sceneName;

		public int enemyLevelI;

		public bool isBoss;

		public int needCoin;

		public int sweepDiamond;

		public int needPowerNum;

		public ChapterMgr.Chapter.WinGain[] winGains;

		/// <summary>
		/// Minimum fraction of max HP left for each mission to pass, read by GetIsMissionPass;
		/// three slots by default.
		/// </summary>
		public float[] missionWithHpMultiples = new float[3];
	}

	public UnityEngine.Object[] objs;

	public static ChapterMgr self;

	public AttackEndless attackEndlessPrefab;

	public ChapterMgr.Chapter[] mainChapters;

	public PureAttackSceneData pureAttackSceneData;

	/// <summary>
	/// NonSerialized keeps this at 30 regardless of any value saved in the scene or prefab.
	/// </summary>
	[NonSerialized]
	public int maxEnemyNum = 30;

	private void Awake()
	{
		ChapterMgr.self = this;
		// The loader coroutines run on this object while scenes change, so it must survive each
		// load.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void Start()
	{
		// Only a direct-start build skips the menus and enters chapter 0 straight from here.
		if (!Data.self.build.isDirectStart)
		{
			return;
		}
		Data.self.curKillEnemyNum = 0;
		Data.self.curAttackModeEnemyNum = 0;
		Data.self.curVipReviveNum = 0;
		// The revive count is one for either VIP flag, plus a pet Revive skill. For example, base
		// 1, 0.5 per level at level 3 gives 2.5, truncated to 2.
		if (Data.self.saveIsVip2 || Data.self.saveIsVip3)
		{
			Data.self.curVipReviveNum++;
		}
		if (Data.self.savePetI >= 0)
		{
			Pet pet = Data.self.pets[Data.self.savePetI];
			if (pet.passiveSkill.type == Pet.PassiveSkill.Type.Revive)
			{
				Data.self.curVipReviveNum += (int)(pet.passiveSkill.baseNum + pet.passiveSkill.addNumWithLevel * (float)Data.self.savePetLevels[Data.self.savePetI]);
			}
		}
		Data.self.curChapterI = 0;
		// No scene load happens here, so the already open scene serves as chapter 0.
		Data.self.CurEnemyLevelI(this.mainChapters[0].enemyLevelI);
		Data.self.isBossChapter = this.mainChapters[0].isBoss;
		this.SetInstantiateInitPrefab();
		UiMgr.self.startPanel.gameObject.SetActive(false);
		UiMgr.self.gamePanel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Returns the Coroutine so callers can yield until the chapter is loaded and populated.
	/// </summary>
	public Coroutine SetLoadMainChapter(int chapterI)
	{
		UiMgr.self.isFromChapterSelect = false;
		Data.self.isInMainAttack = true;
		Data.self.curChapterMode = ChapterMode.Main;
		Data.self.curChapterI = chapterI;
		// State must be set before the coroutine starts, because it picks the scene from
		// curChapterI.
		Data.self.CurEnemyLevelI(this.mainChapters[chapterI].enemyLevelI);
		Data.self.isBossChapter = this.mainChapters[chapterI].isBoss;
		return base.StartCoroutine(this.StartLoadMainChapterScene());
	}

	public Coroutine SetLoadMainChapterWithoutUpdate(int chapterI)
	{
		UiMgr.self.isFromChapterSelect = false;
		Data.self.isInMainAttack = true;
		Data.self.curChapterMode = ChapterMode.Main;
		Data.self.curChapterI = chapterI;
		Data.self.CurEnemyLevelI(this.mainChapters[chapterI].enemyLevelI);
		Data.self.isBossChapter = this.mainChapters[chapterI].isBoss;
		return base.StartCoroutine(this.StartLoadMainChapterSceneWithoutUpdate());
	}

	private IEnumerator StartLoadMainChapterScene()
	{
		UiMgr.self.loadPanel.gameObject.SetActive(true);
		GC.Collect();
		// Chapters at or past minNeedUpdateChapterI wait for the cached or downloaded update
		// before their scene loads.
		if (Data.self.build.isWWW && Data.self.curChapterI >= Data.self.minNeedUpdateChapterI)
		{
			WWW www = WWW.LoadFromCacheOrDownload(Data.self.UpdateAddress, Data.self.willUpdateVersion);
			yield return www;
		}
		yield return base.StartCoroutine(UiMgr.self.loadPanel.StartLoadScene(this.mainChapters[Data.self.curChapterI].sceneName));
		Data.self.SetInitData();
		Data.self.curGameMode = GameMode.Run;
		// Spawning runs after the scene load because SetInstantiateInitPrefab looks up StartPoint
		// in the new scene.
		this.SetInstantiateInitPrefab();
		yield break;
	}

	private IEnumerator StartLoadMainChapterSceneWithoutUpdate()
	{
		UiMgr.self.loadPanel.gameObject.SetActive(true);
		GC.Collect();
		yield return base.StartCoroutine(UiMgr.self.loadPanel.StartLoadScene(this.mainChapters[Data.self.curChapterI].sceneName));
		Data.self.SetInitData();
		Data.self.curGameMode = GameMode.Run;
		this.SetInstantiateInitPrefab();
		yield break;
	}

	public Coroutine SetLoadAttackEndlessChapter()
	{
		UiMgr.self.isFromChapterSelect = false;
		Data.self.curChapterMode = ChapterMode.AttackEndless;
		// A chapter index of -2 marks a non-main chapter. Methods that index mainChapters with
		// curChapterI must not run in this mode.
		Data.self.curChapterI = -2;
		// The enemy level is three per converted wave: for example, 4 waves gives level 12.
		Data.self.CurEnemyLevelI((int)Data.self.saveAttackEndlessConvertWaveNum * 3);
		return base.StartCoroutine(this.StartLoadAttackEndlessChapterScene());
	}

	private IEnumerator StartLoadAttackEndlessChapterScene()
	{
		UiMgr.self.loadPanel.gameObject.SetActive(true);
		GC.Collect();
		yield return base.StartCoroutine(UiMgr.self.loadPanel.StartLoadScene("AttackEndless"));
		Data.self.SetInitData();
		Data.self.curGameMode = GameMode.RunAttack;
		this.SetInstantiateInitPrefab();
		yield break;
	}

	public Coroutine SetLoadPureAttackScene(int progress, bool isRestart, int realProgress, int Hp)
	{
		UiMgr.self.isFromWingSelect = true;
		Data.self.curChapterI = -2;
		// Progress bands map to enemy levels: 0–7 gives 2, 8–15 gives 3, 16–23 gives 4 and above
		// 23 gives 5. For example, 10 gives 3. A negative value leaves the level unchanged.
		if (realProgress >= 0 && realProgress <= 7)
		{
			Data.self.CurEnemyLevelI(2);
		}
		else if (realProgress >= 8 && realProgress <= 15)
		{
			Data.self.CurEnemyLevelI(3);
		}
		else if (realProgress >= 16 && realProgress <= 23)
		{
			Data.self.CurEnemyLevelI(4);
		}
		else if (realProgress > 23)
		{
			Data.self.CurEnemyLevelI(5);
		}
		// Hp travels on as leftHp, and isRestart doubles as the isPetSpawn flag downstream.
		return base.StartCoroutine(this.StartLoadPureAttackScene(progress, isRestart, Hp));
	}

	private IEnumerator StartLoadPureAttackScene(int progress, bool isRestart, int leftHp)
	{
		if (isRestart)
		{
			Pool.SetRecycleOrDestroy(Player.self.gameObject);
			// On restart, both the old player and the object three parents above PortalToNext are
			// recycled before the new segment is built.
			Pool.SetRecycleOrDestroy(GameObject.Find("PortalToNext").transform.parent.parent.parent.gameObject);
		}
		this.LoadPureAttackScene(progress);
		UiMgr.self.gamePanel.gameObject.SetActive(true);
		UiMgr.self.gamePanel.showCarnege();
		// The half-second wait comes before the player is placed in the new segment.
		yield return new WaitForSeconds(0.5f);
		yield return base.StartCoroutine(this.SetInstantiatePureAttackPrefab(isRestart, leftHp));
		Data.self.SetInitData();
		Data.self.curGameMode = GameMode.Run;
		yield return new WaitForSeconds(1f);
		yield break;
	}

	private void LoadPureAttackScene(int progress)
	{
		// Segments sit 25000 units apart on z at height 1000, so they never overlap: a saved
		// progress of 2 gives z = 75000. The prefab is chosen by progress, but the position comes
		// from savePureAttackProgress.
		Vector3 position = new Vector3(0f, 1000f, 25000 + Data.self.savePureAttackProgress * 25000);
		UnityEngine.Object.Instantiate(this.pureAttackSceneData.scenes[progress].prefab, position, Quaternion.identity);
		this.CameraFocusStart();
	}

	public bool GetIsMissionPass(int missionI)
	{
		// The float cast keeps the ratio fractional. With 60 of 100 HP the ratio is 0.6, which
		// passes a 0.5 threshold. This needs curChapterI to be a valid mainChapters index and
		// missionI within the thresholds array.
		return (float)Player.self.curHp / Player.self.maxHp >= this.mainChapters[Data.self.curChapterI].missionWithHpMultiples[missionI];
	}

	private void SetInstantiateInitPrefab()
	{
		// The main mode spawns at the scene's StartPoint, and other modes spawn at the origin. The
		// Player.self calls that follow expect it to refer to this new instance.
		Transform playerTF = UnityEngine.Object.Instantiate(Data.self.players[Data.self.curPlayerI].gameObject, (Data.self.curChapterMode != ChapterMode.Main) ? Vector3.zero : GameObject.Find("StartPoint").transform.position, Quaternion.identity).transform;
		if (Data.self.curChapterMode == ChapterMode.Main)
		{
			Player.self.SetGameStartState();
		}
		else
		{
			Player.self.SetAttackStartState();
		}
		// With no saved pet, on chapter index 2 before chapter 2 is passed, the last pet in the
		// array is lent. Otherwise the saved pet is used, and a negative index means no pet.
		if (Data.self.savePetI < 0 && Data.self.curChapterI == 2 && Data.self.savePassChapterI < 2)
		{
			Data.self.curPetI = Data.self.pets.Length - 1;
		}
		else
		{
			Data.self.curPetI = Data.self.savePetI;
		}
		if (Data.self.curPetI >= 0)
		{
			UnityEngine.Object.Instantiate(Data.self.pets[Data.self.curPetI].gameObject);
		}
		// The endless mode also needs its controller and a fresh camera that follows the player.
		if (Data.self.curChapterMode == ChapterMode.AttackEndless)
		{
			UnityEngine.Object.Instantiate(this.attackEndlessPrefab);
			UnityEngine.Object.Instantiate(Data.self.cameraMgr.gameObject);
			CameraMgr.self.SetFollowTarget(playerTF);
			CameraMgr.self.SetLookPosition(playerTF.position, 0f, false);
		}
	}

	private IEnumerator SetInstantiatePureAttackPrefab(bool isPetSpawn, int leftHp)
	{
		if (Player.self == null)
		{
			// Only the InfiniteFight mode spawns at StartPoint; the others use the origin.
			Transform playerTF = UnityEngine.Object.Instantiate(Data.self.players[Data.self.curPlayerI].gameObject, (Data.self.curChapterMode != ChapterMode.InfiniteFight) ? Vector3.zero : GameObject.Find("StartPoint").transform.position, Quaternion.identity).transform;
			// The player moves at 30% speed until the setup below finishes and restores full
			// speed.
			Player.self.curMoveSpeed = Player.self.moveSpeed * 0.3f;
			// On restart, the carried-over HP is kept only if positive; otherwise the spawned
			// player keeps its own value.
			if (isPetSpawn && leftHp > 0)
			{
				Player.self.curHp = leftHp;
			}
		}
		else
		{
			List<GameObject> startPoints = new List<GameObject>();
			foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			{
				GameObject gameObject = (GameObject)obj;
				if (gameObject.name == "StartPoint")
				{
					startPoints.Add(gameObject);
				}
			}
			// The player is reused and moved to the first StartPoint found. This throws if the
			// segment has none.
			Player.self.myTF.position = startPoints[0].transform.position;
			Player.self.curMoveSpeed = Player.self.moveSpeed * 0.3f;
		}
		yield return new WaitForSeconds(0.5f);
		if (Data.self.curChapterMode == ChapterMode.InfiniteFight)
		{
			Player.self.SetGameStartState();
		}
		else
		{
			Player.self.SetAttackStartState();
		}
		if (Data.self.savePetI < 0 && Data.self.curChapterI == 2 && Data.self.savePassChapterI < 2)
		{
			Data.self.curPetI = Data.self.pets.Length - 1;
		}
		else
		{
			Data.self.curPetI = Data.self.savePetI;
		}
		// The pet spawns only on a non-restart load and only if none exists yet, so restarts keep
		// the existing pet.
		if (!isPetSpawn && Data.self.curPetI >= 0 && Pet.self == null)
		{
			UnityEngine.Object.Instantiate(Data.self.pets[Data.self.curPetI].gameObject);
		}
		Player.self.curMoveSpeed = Player.self.moveSpeed;
		if (CameraMgr.self != null)
		{
			// The camera manager is switched off for the run. CameraFocusStart switches it back on
			// for the next segment.
			CameraMgr.self.gameObject.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// Finds the first StartFocusPoint by scanning every GameObject. It creates the camera manager
	/// if none exists, else re-enables it, then points it there. With no focus point, the camera is
	/// left where it is.
	/// </summary>
	private void CameraFocusStart()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			GameObject gameObject = (GameObject)obj;
			if (gameObject.name == "StartFocusPoint")
			{
				list.Add(gameObject);
			}
		}
		if (CameraMgr.self == null)
		{
			UnityEngine.Object.Instantiate(Data.self.cameraMgr.gameObject);
		}
		else
		{
			CameraMgr.self.gameObject.SetActive(true);
		}
		if (list.Count > 0 && list[0] != null)
		{
			CameraMgr.self.SetLookPosition(list[0].transform.position, 0f, false);
		}
	}
}
