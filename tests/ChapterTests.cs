using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Jobs 12-15: chapter select and a main chapter, win, death and revive, the in-game controls. The animator
	/// controllers are art that is not here, so a test plays the state a clip would reach ("play PATH STATE").
	/// </summary>
	public class ChapterTests
	{
		const string Hero = "Player0(Clone)";

		// Chapter panel -> chapter button -> pet select "go" -> the chapter scene, as the player goes; then the
		// opening dialogue of a first run (time scale 0) and the GameStart clip.
		static void EnterChapter(int chapterI, int petI = -1)
		{
			TestGame.ToChapterSelect();
			Game.Command("tap UiMgr/CapterPanel/Capter/Chapters/Chapter" + (chapterI + 1) + "/Button");
			if (petI >= 0)
			{
				Game.Command("tap UiMgr/SelectPetPanel/SelectBtn/Pet" + petI);
			}
			// (The tutorial's lesson holds Go on its panel.)
			Game.Command("tap " + TestGame.PathOf(SelectPetPanel.self.goPlay.transform));
			if (SelectPetPanel.self.beStrongTF.gameObject.activeSelf)
			{
				// Less power than the chapter asks: the player enters anyway.
				Game.Command("tap UiMgr/SelectPetPanel/BeStrong/GoIn");
			}
			Assert.True(TestGame.FramesUntil(() => UiMgr.self.gamePanel.gameObject.activeSelf && !UiMgr.self.loadPanel.gameObject.activeSelf));
			Assert.True(TestGame.FramesUntil(() => Time.timeScale == 1));
			Game.Command("play " + Hero + " GameStart");
			RunUntil(() => Player.self.curStateType == Player.StateType.Move);
		}

		// A save where the first chapter is passed and skill 0 is open (HP only drops from then on).
		static void FirstChapterPassed()
		{
			Data.self.savePassChapterI = 0;
			Data.self.saveIsSkills[0] = true;
		}

		// A new start of the app: statics of the game's code start over as well.
		static void Fresh()
		{
			TestGame.StartFresh();
			while (TimeScaleTool.GetCurIsPause())
			{
				TimeScaleTool.SetPause(false);
			}
			TimeScaleTool.SetNormalTimeScale(1);
			DeadGiftBoxDataManager.showTimes = 0;
		}

		static void RunUntil(System.Func<bool> condition, int frames = 1500)
		{
			for (int i = 0; i < frames && !condition(); i++)
			{
				Engine.RunFrames(1);
			}
			Assert.True(condition());
		}

		static string ShowText(string path, string name)
		{
			string line = Game.Show(path).Split('\n').FirstOrDefault(l => l.Trim().StartsWith(name + ": "));
			return line == null ? null : line.Trim().Substring(name.Length + 2);
		}

		static void ClearArena()
		{
			RunUntil(() => Data.self.curGameMode == GameMode.RunAttack);
			Game.Command("play " + Hero + " AttackStart");
			RunUntil(() => Data.self.curAttackModeEnemyNum > 0);
			// (In the first chapter the skill's lesson may hold its button.)
			Game.Command("tap " + TestGame.PathOf(UiMgr.self.gamePanel.skillBtn[0].transform));
			Game.Command("play " + Hero + " Skill0");
			RunUntil(() => Data.self.curAttackModeEnemyNum == 0, 100);
		}

		[Fact]
		public void Job12_ChapterSelectRunsTheChapter()
		{
			Fresh();
			EnterChapter(0);
			Assert.Equal(GameObject.Find("StartPoint").transform.position.z, Player.self.myTF.position.z, 1);
			Assert.Equal(GameMode.Run, Data.self.curGameMode);
			Assert.NotNull(CameraMove.self);
			// The run picks up the three coins, then the shield prop.
			RunUntil(() => Player.self.myTF.position.z > 13);
			Assert.Equal(3, Data.self.curCoinGetNum);
			Assert.Equal("3", ShowText("UiMgr/GamePanel/Top", "Gold"));
			RunUntil(() => Player.self.myTF.position.z > 21);
			Assert.True(Player.self.curShieldBuffTime > 0);
			// The arena closes, the first wave comes and skill 0 clears it; the next wave follows.
			ClearArena();
			Assert.True(Data.self.curComboNum > 0);
			RunUntil(() => Data.self.curAttackModeEnemyNum > 0);
		}

		[Fact]
		public void Job13_WinPointOpensWinPanelAndUnlocksNextChapter()
		{
			Fresh();
			int coins = Data.self.saveCoin;
			EnterChapter(0);
			Player.self.myTF.position = new Vector3(0, 0, 90);
			RunUntil(() => UiMgr.self.winPanel.gameObject.activeSelf, 600);
			Assert.True(Data.self.isGameWin);
			Assert.Equal(0, (int)Data.self.savePassChapterI);
			Assert.Equal(3, (int)Data.self.saveMissions[0]);
			Assert.Equal(coins + 500, (int)Data.self.saveCoin);
			Assert.Equal("0", PlayerPrefs.GetInt("PassChapterI", -1).ToString());
			// The win screen's next goes back to hero select, and on to chapter select.
			RunUntil(() => UiMgr.self.winPanel.goNextBtn.gameObject.activeInHierarchy, 300);
			Game.Command("tap UiMgr/WinPanel/GoNext");
			RunUntil(() => UiMgr.self.selectRolePanel.gameObject.activeSelf, 300);
			Assert.Null(GameObject.Find("StartPoint"));
			TestGame.ToChapterSelect();
			Assert.True(UiMgr.self.capterPanel.capter.capterRTF.GetChild(1).GetComponentInChildren<UnityEngine.UI.Button>().enabled);
			Assert.False(UiMgr.self.capterPanel.capter.capterRTF.GetChild(2).GetComponentInChildren<UnityEngine.UI.Button>().enabled);
		}

		[Fact]
		public void Job14_DeathOpensDeadPanelAndCloseGoesBackToHeroSelect()
		{
			Fresh();
			FirstChapterPassed();
			EnterChapter(1);
			Player.self.SetReceiveAttack(10000, Vector3.zero);
			Assert.Equal(Player.StateType.Dead, Player.self.curStateType);
			Game.Command("play " + Hero + " Dead");
			RunUntil(() => UiMgr.self.DeadPanelTF.gameObject.activeSelf, 100);
			Assert.Equal(0f, Time.timeScale);
			// The paid revive goes to billing, which answers unpaid: no revive.
			Game.Command("tap UiMgr/DeadPanel/Relive");
			TestGame.FramesUntil(() => false);
			Assert.Equal(Player.StateType.Dead, Player.self.curStateType);
			Assert.False(UiMgr.self.DeadPanelTF.GetComponent<DeadPanel>().infiniteTitleObj.activeSelf);
			int logs = Java.LogAPI.sent.Count;
			Game.Command("tap UiMgr/DeadPanel/Close");
			RunUntil(() => UiMgr.self.selectRolePanel.gameObject.activeSelf, 300);
			Assert.Contains(Java.LogAPI.sent.Skip(logs), l => l.Contains("\"type\":1"));
			Assert.False(UiMgr.self.DeadPanelTF.gameObject.activeSelf);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void Job15_InGameControls()
		{
			Fresh();
			FirstChapterPassed();
			// The second chapter passed too: its replay has no dialogue and shows the pet button in its arena.
			Data.self.savePassChapterI = 1;
			// Skill 0's button is open in the second chapter once skill 1 is (GamePanel.skillBtnEnableLimit).
			Data.self.saveIsSkills[1] = true;
			EnterChapter(1);
			Game.Command("tap UiMgr/GamePanel/Top/Stop");
			Assert.Equal(0f, Time.timeScale);
			Game.Command("tap UiMgr/GamePanel/StopPanel/Continue");
			Assert.Equal(1f, Time.timeScale);
			// No shield left: the offer goes to billing (unpaid), nothing is used and the game runs on.
			Data.self.saveShieldNum = 0;
			Game.Command("tap UiMgr/GamePanel/CtrlBtn/Defense");
			Assert.True(TestGame.FramesUntil(() => !TimeScaleTool.GetCurIsPause()));
			Assert.Equal(0f, Player.self.curShieldBuffTime);
			Data.self.saveShieldNum = 1;
			Game.Command("tap UiMgr/GamePanel/CtrlBtn/Defense");
			Assert.True(Player.self.curShieldBuffTime > 0);
			Assert.Equal(0, PlayerPrefs.GetInt("ShieldNum", -1));
			// The pause panel's hand switch.
			Game.Command("tap UiMgr/GamePanel/Top/Stop");
			Game.Command("tap UiMgr/GamePanel/StopPanel/Hand");
			Assert.Equal(1, PlayerPrefs.GetInt("IsLeftHand", 0));
			Game.Command("tap UiMgr/GamePanel/StopPanel/Continue");
			// A skill starts and its cooldown runs; a second tap during it does nothing.
			Game.Command("tap UiMgr/GamePanel/CtrlBtn/Skills/Skill0");
			Assert.Equal(Player.StateType.Skill, Player.self.curStateType);
			float cover = UiMgr.self.gamePanel.skillCDTmImage[0].fillAmount;
			Assert.True(cover > 0 && cover < 1);
			Game.Command("play " + Hero + " Skill0");
			RunUntil(() => Player.self.curStateType == Player.StateType.Move, 200);
			Game.Command("tap UiMgr/GamePanel/CtrlBtn/Skills/Skill0");
			Assert.Equal(Player.StateType.Move, Player.self.curStateType);
			Assert.True(UiMgr.self.gamePanel.skillCDTmImage[0].fillAmount < cover);
			// In the arena the pet button opens once ready; with no pet deployed it offers the last pet, and the game
			// waits behind the offer.
			RunUntil(() => Data.self.curGameMode == GameMode.RunAttack);
			Game.Command("play " + Hero + " AttackStart");
			UnityEngine.UI.Button pet = UiMgr.self.gamePanel.petSkillBtn;
			RunUntil(() => pet.enabled && pet.gameObject.activeInHierarchy, 600);
			Game.Command("tap UiMgr/GamePanel/CtrlBtn/PetSkill");
			Assert.True(UiMgr.self.recommdItemPanel.gameObject.activeSelf);
			string offer = Game.Show("UiMgr/RecommdItem");
			Assert.Contains("漩海蛸：复活", offer);
			Assert.Contains("仅需10元", offer);
			Assert.Equal(0f, Time.timeScale);
			Game.Command("tap UiMgr/RecommdItem/Close");
			Assert.False(UiMgr.self.recommdItemPanel.gameObject.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			// Restart reloads the chapter with a new player; exit goes back to hero select (both from the pause panel).
			Player first = Player.self;
			Game.Command("tap UiMgr/GamePanel/Top/Stop");
			Game.Command("tap UiMgr/GamePanel/StopPanel/Restart");
			Assert.True(TestGame.FramesUntil(() => Player.self != null && Player.self != first && UiMgr.self.gamePanel.gameObject.activeSelf));
			Game.Command("tap UiMgr/GamePanel/Top/Stop");
			Game.Command("tap UiMgr/GamePanel/StopPanel/Exit");
			RunUntil(() => UiMgr.self.selectRolePanel.gameObject.activeSelf, 300);
			Assert.Null(GameObject.Find("StartPoint"));
		}

		[Fact]
		public void AtTheDeadPanelTheUpgradeResultStillSwapsThePowerForTheRanking()
		{
			Fresh();
			FirstChapterPassed();
			EnterChapter(1);
			Player.self.SetReceiveAttack(10000, Vector3.zero);
			Game.Command("play " + Hero + " Dead");
			RunUntil(() => UiMgr.self.DeadPanelTF.gameObject.activeSelf, 100);
			// Time stands still behind the dead panel; its "be strong" upgrade lifts the power past the first ranking (500).
			Data.self.saveCoin = 100000;
			Data.self.savePlayers[0].level = 20;
			Game.Command("tap UiMgr/DeadPanel/BeStrong");
			Game.Command("tap UiMgr/WeaponUpPanel/IntensifyAndAdvance/Intensify");
			// Four power digits 0.2 s apart, 1 s, then the ranking replaces the power within 0.5 s; the panel stays 2 s more.
			UpPanel up = UiMgr.self.upSuccessPanel;
			Engine.RunFrames(150);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(up.gameObject.activeSelf);
			Assert.False(up.bigPower.gameObject.activeSelf);
		}

		[Fact]
		public void BossKillWinsAndOpensTheBox()
		{
			Fresh();
			Data.self.savePassChapterI = 3;
			// A first run's boss dialogue of four lines plays out before the fight, and play goes on.
			UiMgr.dialogue dialogue = UiMgr.self.PlayerDialogues[0];
			dialogue.boss = new[] { "Boss!", "Hero!", "Boss!", "Hero!" };
			UiMgr.self.PlayerDialogues = new[] { dialogue, dialogue, dialogue, dialogue, dialogue };
			EnterChapter(4);
			int food = Data.self.savePetFood;
			Player.self.myTF.position = new Vector3(0, 0, 39);
			RunUntil(() => UiMgr.self.gamePanel.DialogueTF.gameObject.activeSelf, 100);
			RunUntil(() => Data.self.curGameMode == GameMode.RunAttack);
			Assert.False(UiMgr.self.gamePanel.DialogueTF.gameObject.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			Game.Command("play " + Hero + " AttackStart");
			RunUntil(() => Data.self.curAttackModeEnemyBionts.Any(b => ((NormalEnemy)b).isBoss), 300);
			NormalEnemy boss = (NormalEnemy)Data.self.curAttackModeEnemyBionts.First(b => ((NormalEnemy)b).isBoss);
			boss.SetReceiveAttack(100000, Vector3.zero);
			Assert.True(Data.self.isGameWin);
			boss.myAnimator.Play("Dead");
			RunUntil(() => UiMgr.self.winPanel.box.gameObject.activeSelf, 600);
			Engine.RunFrames(5);
			Assert.True(Data.self.savePetFood > food);
			Assert.Equal(4, (int)Data.self.savePassChapterI);
		}

		[Fact]
		public void StarsFollowTheHpLeft()
		{
			Fresh();
			FirstChapterPassed();
			Data.self.saveMissions[1] = 1;
			EnterChapter(1);
			Player.self.curHp = Player.self.maxHp * 55 / 100;
			Player.self.myTF.position = new Vector3(0, 0, 90);
			RunUntil(() => UiMgr.self.winPanel.gameObject.activeSelf, 600);
			Assert.Equal(2, (int)Data.self.saveMissions[1]);
			Assert.Equal(1, (int)Data.self.savePassChapterI);
		}

		[Fact]
		public void HpDropsOnlyAfterAChapterIsPassedAndNotUnderShield()
		{
			Fresh();
			EnterChapter(0);
			int hp = Player.self.curHp;
			Player.self.SetReceiveAttack(10, Vector3.zero);
			Assert.Equal(hp, Player.self.curHp);
			Data.self.savePassChapterI = 0;
			Player.self.SetReceiveAttack(10, Vector3.zero);
			Assert.Equal(hp - 10, Player.self.curHp);
			Player.self.SetShieldBuff();
			Player.self.SetReceiveAttack(10, Vector3.zero);
			Assert.Equal(hp - 10, Player.self.curHp);
		}

		// Chapter 1's arena started, and one more of its enemies spawned at that offset from the player.
		static NormalEnemy EnemyInTheArena(Vector3 offset, Quaternion rotation)
		{
			Fresh();
			FirstChapterPassed();
			EnterChapter(1);
			RunUntil(() => Data.self.curGameMode == GameMode.RunAttack);
			Game.Command("play " + Hero + " AttackStart");
			RunUntil(() => Data.self.curAttackModeEnemyNum > 0);
			GameObject prefab = GameObject.Find("AttackModes").GetComponentInChildren<AttackModeBegin>().waves[0].Enemys[0].Obj;
			return Data.self.objectPool.SetSpawn(prefab, Player.self.myTF.position + offset, rotation).GetComponent<NormalEnemy>();
		}

		[Fact]
		public void EnemyHitsThePlayerAndCritMultipliesTheDamage()
		{
			NormalEnemy enemy = EnemyInTheArena(Vector3.forward, Quaternion.Euler(0, 180, 0));
			enemy.myTF.eulerAngles = new Vector3(0, 180, 0);
			int hp = Player.self.curHp;
			enemy.myAnimator.Play("Move");
			RunUntil(() => enemy.curStateType == NormalEnemy.StateType.Attack, 50);
			enemy.myAnimator.Play("Attack0");
			RunUntil(() => Player.self.curHp < hp, 100);
			// The player's own run attack, at crit rate 1: the crit multiple (1.5) applies.
			Player.self.curCritRate = 1;
			int before = enemy.curHp;
			Player.self.SetControlRunAttack();
			Game.Command("play " + Hero + " RunAttack0");
			RunUntil(() => enemy.curHp < before, 100);
			int crit = (int)(Player.self.curWeaponAttack * Player.self.runAttacks[0].attackMultiple * 1.5f);
			Assert.InRange(before - enemy.curHp, crit, crit + crit / 10);
		}

		[Fact]
		public void KnockbackFallsOffWithDistanceBehindThePlayerToo()
		{
			// An enemy 1.2 behind, reach 1.5: the attack turns to it and pushes it lerp(3, 1, 0.8) = 1.4 away.
			NormalEnemy enemy = EnemyInTheArena(-Vector3.forward * 1.2f, Quaternion.identity);
			int before = enemy.curHp;
			Game.Command("tap UiMgr/GamePanel/CtrlBtn/Attack");
			Game.Command("play " + Hero + " Attack0");
			RunUntil(() => enemy.curHp < before, 100);
			Engine.RunFrames(1);
			Assert.Equal(-1.4f, enemy.myRigidbody.velocity.z, 1);
		}

		[Fact]
		public void AnAttackTappedWithNoEnemyInReachEndsTheWalkToTheTarget()
		{
			// An enemy 4 ahead, past the reach (1.9): the attack walks the hero toward it.
			EnemyInTheArena(Vector3.forward * 4, Quaternion.Euler(0, 180, 0));
			Game.Command("tap UiMgr/GamePanel/CtrlBtn/Attack");
			// Tapped again from above every enemy's reach (as at a jump's height): it strikes in place, the walk ends.
			Player.self.myTF.position += Vector3.up * 5;
			Assert.DoesNotContain("Exception", ShopOfferTests.Run("tap UiMgr/GamePanel/CtrlBtn/Attack"));
		}

		[Fact]
		public void DeathOutcomesInOrderVipThenGiftBoxThenDeadPanel()
		{
			Fresh();
			FirstChapterPassed();
			EnterChapter(1);
			Data.self.curVipReviveNum = 1;
			DeadGiftBoxDataManager.showTimes = 1;
			for (int outcome = 0; outcome < 3; outcome++)
			{
				Player.self.SetReceiveAttack(10000, Vector3.zero);
				Game.Command("play " + Hero + " Dead");
				Engine.RunFrames(60);
				if (outcome == 0)
				{
					Assert.Equal(0, Data.self.curVipReviveNum);
					Assert.Equal(Player.self.maxHp, Player.self.curHp);
					Player.self.curShieldBuffTime = 0;
				}
				else if (outcome == 1)
				{
					Assert.True(DeadGiftBoxDataManager.Instances.deadGiftBoxUI.activeSelf);
					Game.Command("tap UiMgr/DeadGiftBoxUI/Close");
					Assert.True(UiMgr.self.DeadPanelTF.gameObject.activeSelf);
					Game.Command("tap UiMgr/DeadPanel/Close");
					return;
				}
			}
		}

		[Fact]
		public void TheInfiniteTitleShowsOnTheDeathPanelOfAnInfiniteFight()
		{
			// (A main chapter's death panel leaves it hidden: Job14.)
			Fresh();
			Data.self.savePassChapterI = 2;
			TestGame.ToChapterSelect();
			Game.Command("tap UiMgr/CapterPanel/ModeSelect/Buttons/InfiniteFight");
			RunUntil(() => Player.self != null && UiMgr.self.gamePanel.gameObject.activeSelf, 300);
			Game.Command("play " + Hero + " GameStart");
			Player.self.SetReceiveAttack(100000, Vector3.zero);
			Game.Command("play " + Hero + " Dead");
			RunUntil(() => UiMgr.self.DeadPanelTF.gameObject.activeSelf, 100);
			Assert.True(UiMgr.self.DeadPanelTF.GetComponent<DeadPanel>().infiniteTitleObj.activeSelf);
		}

		[Fact]
		public void TheCoinPetAddsItsBonusToEveryCoinPickedUp()
		{
			Fresh();
			FirstChapterPassed();
			Data.self.savePetLevels[2] = 1;
			EnterChapter(1, 2);
			int coins = Data.self.saveCoin;
			Player.self.SetAddCoin(3);
			// At level 1 the pet adds (int)(1 + 0.02) = 1 coin.
			Assert.Equal(coins + 4, (int)Data.self.saveCoin);
		}

		[Fact]
		public void TheSkill4ReleaseFlagHoldsOnlyWhileItsObjectIsActive()
		{
			Fresh();
			GameObject skill = new GameObject("Skill4");
			skill.AddComponent<Player2Skill4ReleaseFlag>();
			Engine.RunFrames(1);
			Assert.True(Data.self.isPlayer2Skill4Release);
			skill.SetActive(false);
			Assert.False(Data.self.isPlayer2Skill4Release);
		}

		[Fact]
		public void PauseRequestsArePaired()
		{
			Fresh();
			TimeScaleTool.SetNormalTimeScale(1);
			TimeScaleTool.SetPause(true);
			TimeScaleTool.SetPause(true);
			TimeScaleTool.SetPause(false);
			Assert.Equal(0f, Time.timeScale);
			TimeScaleTool.SetNormalTimeScale(0.5f);
			Assert.Equal(0f, Time.timeScale);
			TimeScaleTool.SetPause(false);
			Assert.Equal(0.5f, Time.timeScale);
			TimeScaleTool.SetPause(false);
			Assert.False(TimeScaleTool.GetCurIsPause());
			TimeScaleTool.SetNormalTimeScale(1);
		}

		[Fact]
		public void PoolReusesRecycledInstancesAndDestroysOthers()
		{
			Fresh();
			GameObject prefab = Data.self.silverCoinObj;
			GameObject a = Data.self.objectPool.SetSpawn(prefab, Vector3.one, Quaternion.identity);
			GameObject b = Data.self.objectPool.SetSpawn(prefab, Vector3.zero, Quaternion.identity);
			Assert.NotSame(a, b);
			Pool.SetRecycleOrDestroy(a);
			Assert.False(a.activeSelf);
			Assert.Same(a, Data.self.objectPool.SetSpawn(prefab, new Vector3(0, 0, 5), Quaternion.identity));
			Assert.Equal(5f, a.transform.position.z);
			GameObject loose = new GameObject("Loose");
			Pool.SetRecycleOrDestroy(loose);
			Engine.RunFrames(1);
			Assert.True(loose == null);
		}
	}
}
