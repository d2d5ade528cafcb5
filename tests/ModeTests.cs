using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Jobs 16-19: endless attack, infinite fight, the VIP coin chapters with their flights and arenas, the tutorial.
	/// </summary>
	public class ModeTests
	{
		const string Hero = "Player0(Clone)";

		static void Fresh(int passChapterI)
		{
			TestGame.StartFresh();
			Unpause();
			DeadGiftBoxDataManager.showTimes = 0;
			Data.self.savePassChapterI = passChapterI;
		}

		static void Unpause()
		{
			while (TimeScaleTool.GetCurIsPause())
			{
				TimeScaleTool.SetPause(false);
			}
			TimeScaleTool.SetNormalTimeScale(1);
		}

		static void RunUntil(System.Func<bool> condition, int frames = 1500)
		{
			for (int i = 0; i < frames && !condition(); i++)
			{
				// A hit plays the hero's Hurt clip through to its end.
				if (Player.self != null && Player.self.curStateType == Player.StateType.Hurt && !Player.self.myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hurt"))
				{
					Player.self.myAnimator.Play("Hurt");
				}
				Engine.RunFrames(1);
			}
			Assert.True(condition());
		}

		// The mode menu of chapter select -> the endless panel -> its start button (the load, and the panels it
		// switches).
		static AttackEndless StartEndless()
		{
			TestGame.ToChapterSelect();
			Game.Command("tap UiMgr/CapterPanel/ModeSelect/Buttons/AtkEndless");
			Assert.True(UiMgr.self.attackEndlessPanelObj.activeSelf);
			Game.Command("tap UiMgr/AttackEndlessPanel/Start");
			Assert.False(UiMgr.self.attackEndlessPanelObj.activeSelf || UiMgr.self.capterPanel.gameObject.activeSelf);
			RunUntil(() => !UiMgr.self.loadPanel.gameObject.activeSelf && Data.self.curAttackEndless != null, 300);
			Assert.True(UiMgr.self.gamePanel.gameObject.activeSelf);
			Game.Command("play " + Hero + " AttackStart");
			return Data.self.curAttackEndless;
		}

		// A stage's boss wave: the game freezes until the boss is born.
		static RunEnemy BossComes()
		{
			RunUntil(() => Data.self.curAttackModeEnemyBionts.OfType<RunEnemy>().Any(b => b.isBoss), 3000);
			RunEnemy boss = Data.self.curAttackModeEnemyBionts.OfType<RunEnemy>().First(b => b.isBoss);
			Assert.Equal(0f, Time.timeScale);
			boss.myAnimator.Play("Born");
			RunUntil(() => Time.timeScale == 1, 200);
			return boss;
		}

		[Fact]
		public void Job16_EndlessWavesAwardsBossAndResult()
		{
			Fresh(2);
			int diamonds = Data.self.saveDiamond;
			AttackEndless endless = StartEndless();
			Assert.Equal(ChapterMode.AttackEndless, Data.self.curChapterMode);
			Assert.Equal(GameMode.RunAttack, Data.self.curGameMode);
			Assert.True(Player.self.myTF.position.y > 900);
			// Two converted waves (six raw waves) pay the first award of step 0: 20 diamonds, with 10 coins each.
			RunUntil(() => endless.curConvertWaveNum == 2);
			Assert.Equal(20, endless.curGainDiamondNum);
			Assert.Equal(20, endless.curGainCoinNum);
			Assert.Equal(1, endless.curAwardI);
			// After the first stage and its loop comes its boss; killing it wins the stage.
			RunEnemy boss = BossComes();
			int waves = endless.curWaveNum;
			boss.SetReceiveAttack(100000, Vector3.zero);
			Assert.True(Data.self.isGameWin);
			RunUntil(() => Data.self.curEnemyLevelI == 1, 300);
			Assert.False(Data.self.isGameWin);
			Assert.Equal(5.5f, Player.self.curMoveSpeed);
			Assert.Equal(waves, endless.curWaveNum);
			// The next stage's boss keeps pace, closes in and strikes (its clip played as the animator would) until the
			// hero dies.
			boss = BossComes();
			while (Player.self.curHp > 0)
			{
				RunUntil(() => boss.curStateType == RunEnemy.StateType.Attack, 600);
				boss.myAnimator.Play("Attack0");
				RunUntil(() => boss.curStateType != RunEnemy.StateType.Attack, 300);
			}
			// Death shows the result: a new best wave and hero are saved and the gains are added.
			int best = endless.curConvertWaveNum;
			int coins = Data.self.saveCoin + endless.curGainCoinNum;
			Game.Command("play " + Hero + " Dead");
			RunUntil(() => UiMgr.self.DeadPanelTF.gameObject.activeSelf, 100);
			Assert.True(UiMgr.self.DeadPanelTF.Find("Award").gameObject.activeSelf);
			Assert.Equal(best.ToString(), UiMgr.self.DeadPanelTF.Find("Award/Wave").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal(best, PlayerPrefs.GetInt("AttackEndlessConvertWaveNum"));
			Assert.Equal(0, PlayerPrefs.GetInt("AttackEndlessPlayerI"));
			Assert.Equal(diamonds + 20, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(coins, (int)Data.self.saveCoin);
		}

		[Fact]
		public void EndlessEnemyLevelAndAwardsFollowTheSavedBestWave()
		{
			// A saved best of two converted waves resumes at raw wave 6 with level 2 * 3, held to the top level 4; the
			// first award step, reached before, now pays its normal award (200 coins) instead of its first one
			// (20 diamonds).
			Fresh(2);
			Data.self.saveAttackEndlessConvertWaveNum = 2;
			AttackEndless endless = StartEndless();
			Assert.Equal(4, Data.self.curEnemyLevelI);
			Assert.Equal(6, endless.curWaveNum);
			RunUntil(() => endless.curConvertWaveNum == 4);
			Assert.Equal(0, endless.curGainDiamondNum);
			Assert.Equal(220, endless.curGainCoinNum);
		}

		[Fact]
		public void PortalProgressWrapsOverEightScenesAndRaisesTheLevelEachRound()
		{
			// Progress 14 -> 15 loads scene 15 % 8 = 7, the boss's, placed by progress, with enemies of the second round
			// (level 3).
			StartInfiniteFight();
			Game.Command("play " + Hero + " GameStart");
			Data.self.savePureAttackProgress = 14;
			ClearArena();
			RunUntil(() => Data.self.savePureAttackProgress == 15, 900);
			RunUntil(() => GameObject.Find("PureAttackScene1(Clone)") != null, 300);
			Assert.Equal(25000 + 15 * 25000, GameObject.Find("PureAttackScene1(Clone)").transform.position.z);
			Assert.Equal(3, Data.self.curEnemyLevelI);
			// A restart there reloads the scene being played (15 % 8 = 7), in its place.
			RunUntil(() => GameObject.Find("PureAttackScene0(Clone)") == null, 300);
			RestartFromPause();
			Assert.Null(GameObject.Find("PureAttackScene0(Clone)"));
			Assert.Equal(25000 + 15 * 25000, GameObject.Find("PureAttackScene1(Clone)").transform.position.z);
			// Its arena sends the boss first; the boss's death ends the run with a win.
			Game.Command("play " + Hero + " GameStart");
			RunUntil(() => Data.self.curGameMode == GameMode.RunAttack);
			Game.Command("play " + Hero + " AttackStart");
			RunUntil(() => Data.self.curAttackModeEnemyBionts.OfType<NormalEnemy>().Any(e => e.isBoss), 300);
			NormalEnemy boss = Data.self.curAttackModeEnemyBionts.OfType<NormalEnemy>().First(e => e.isBoss);
			boss.SetReceiveAttack(100000, Vector3.zero);
			boss.myAnimator.Play("Dead");
			RunUntil(() => UiMgr.self.winPanel.goNextBtn.gameObject.activeSelf, 600);
		}

		// The mode menu of chapter select -> the infinite fight, on a save where its pause button works (skill 0 open).
		static void StartInfiniteFight()
		{
			Fresh(2);
			Data.self.saveIsSkills[0] = true;
			TestGame.ToChapterSelect();
			Game.Command("tap UiMgr/CapterPanel/ModeSelect/Buttons/InfiniteFight");
			RunUntil(() => Player.self != null && UiMgr.self.gamePanel.gameObject.activeSelf, 300);
		}

		// The pause button -> Restart, until the new hero stands in the reloaded scene.
		static void RestartFromPause()
		{
			Player before = Player.self;
			Game.Command("tap UiMgr/GamePanel/Top/Stop");
			Game.Command("tap UiMgr/GamePanel/StopPanel/Restart");
			RunUntil(() => Player.self != null && Player.self != before && UiMgr.self.gamePanel.gameObject.activeSelf, 300);
		}

		// The infinite fight's scene placed for that progress.
		static Transform SceneAt(int progress)
		{
			return Engine.SceneRoots().Select(go => go.transform).FirstOrDefault(t => t.name.StartsWith("PureAttackScene") && t.position.z == 25000 + progress * 25000);
		}

		static void ClearArena()
		{
			RunUntil(() => Data.self.curGameMode == GameMode.RunAttack);
			Game.Command("play " + Hero + " AttackStart");
			for (int wave = 0; wave < 2; wave++)
			{
				RunUntil(() => Data.self.curAttackModeEnemyNum > 0, 300);
				foreach (NormalEnemy enemy in Data.self.curAttackModeEnemyBionts.OfType<NormalEnemy>().ToList())
				{
					enemy.SetReceiveAttack(100000, Vector3.zero);
					enemy.myAnimator.Play("Dead");
				}
			}
		}

		[Fact]
		public void Job17_InfiniteFightArenaAndPortal()
		{
			StartInfiniteFight();
			Assert.Equal(ChapterMode.InfiniteFight, Data.self.curChapterMode);
			Assert.Equal(0, Data.self.savePureAttackProgress);
			Transform scene0 = SceneAt(0);
			Game.Command("play " + Hero + " GameStart");
			// The arena closes its door, sends two waves and opens again once they are cleared.
			ClearArena();
			Transform door = scene0.Find("Arenas/AttackMode0/Door");
			Assert.True(door.gameObject.activeSelf);
			RunUntil(() => !door.gameObject.activeSelf, 300);
			Assert.Equal(GameMode.Run, Data.self.curGameMode);
			// The portal raises the progress and brings the next scene, where the hero starts.
			RunUntil(() => Data.self.savePureAttackProgress == 1, 600);
			RunUntil(() => SceneAt(1) != null, 300);
			Assert.Equal(2, Data.self.curEnemyLevelI);
			// The hero starts at the new scene's start point, not the old one's.
			RunUntil(() => Player.self.curStateType == Player.StateType.GameStart, 100);
			Assert.InRange(Player.self.myTF.position.z, 50000, 50001);
			RunUntil(() => scene0 == null, 300);
			// A restart in its arena reloads the scene, whose arena waits for the new hero to walk in.
			Game.Command("play " + Hero + " GameStart");
			RunUntil(() => Data.self.curGameMode == GameMode.RunAttack);
			RestartFromPause();
			Transform scene1 = SceneAt(1);
			Game.Command("play " + Hero + " GameStart");
			RunUntil(() => Player.self.myTF.position.z > 50000 + 14, 300);
			Assert.False(scene1.Find("Arenas/AttackMode0/Door").gameObject.activeSelf);
			Assert.Equal(0, Data.self.curAttackModeEnemyNum);
			// Cleared, its portal leads on to progress 2.
			ClearArena();
			RunUntil(() => Data.self.savePureAttackProgress == 2, 900);
			RunUntil(() => SceneAt(2) != null, 300);
		}

		[Fact]
		public void Job18_VipCoinChaptersFlightsArenaAndCoinSave()
		{
			Fresh(2);
			// Without VIP2/VIP3 the mode menu's coin chapter button offers the VIP gift page (billing set to pay).
			TestGame.ToChapterSelect();
			Game.Command("tap UiMgr/CapterPanel/ModeSelect/Buttons/VipCoinChapter");
			Assert.False(UiMgr.self.vipCoinChapterPanel.gameObject.activeSelf);
			Game.Command("tap UiMgr/TipMessage/BuyByDiamond");
			Java.PaymentJoy.answerPaid = true;
			Game.Command("tap UiMgr/GiftPanel/Super/Buy");
			RunUntil(() => Data.self.saveIsVip2, 100);
			Game.Command("tap UiMgr/GiftPanel/Close");
			// Coin chapter 0 is main chapter 30: a bonus flight 1000 up sends its waves and brings the hero back.
			StartCoinChapter("Chapter1");
			Assert.Equal(30, Data.self.curChapterI);
			RunUntil(() => Data.self.isCoinGain, 600);
			Assert.True(Player.self.myTF.position.y > 900);
			CoinGainChapter bonus = Data.self.curCoinGainChapter;
			RunUntil(() => bonus.curEnemyWaveI == 6, 1000);
			Assert.NotEmpty(GameObject.FindObjectsOfType<FlyModeEnemy>());
			// Two hits in one frame on a flying enemy's last HP: it dies and drops its coins once.
			FlyModeEnemy fly = GameObject.FindObjectsOfType<FlyModeEnemy>()[0];
			while (fly.gameObject.activeSelf)
			{
				fly.SetReceiveAttack(1, Vector3.zero);
			}
			int coins = GameObject.FindObjectsOfType<Coin>().Length;
			fly.SetReceiveAttack(1, Vector3.zero);
			Assert.Equal(coins, GameObject.FindObjectsOfType<Coin>().Length);
			RunUntil(() => !Data.self.isCoinGain, 1000);
			Assert.True(Player.self.myTF.position.y < 1 && Player.self.myTF.position.z >= 15);
			// The arena closes its door, sends its waves and opens once they are cleared; the win saves the coin
			// chapter's progress and stars, not the main chapter's.
			ClearArena();
			Transform door = GameObject.Find("AttackModes/AttackMode0/Door").transform;
			Assert.True(door.gameObject.activeSelf);
			RunUntil(() => !door.gameObject.activeSelf, 300);
			RunUntil(() => UiMgr.self.GameWinPanelTF.gameObject.activeSelf, 1500);
			Assert.Equal(0, PlayerPrefs.GetInt("CoinPassChapterI"));
			Assert.True(PlayerPrefs.GetInt("CoinMissions0") > 0);
			Assert.Equal(2, PlayerPrefs.GetInt("PassChapterI"));
			// Coin chapter 1's flight lane: the same, in attack mode, from its trigger to its end point.
			// (Back at chapter select the offers pop up one after another: the next chapter starts after a restart.)
			TestGame.Restart();
			Unpause();
			StartCoinChapter("Chapter2");
			Assert.Equal(31, Data.self.curChapterI);
			RunUntil(() => Data.self.curRunAttackModeBegin != null, 600);
			RunAttackModeBegin lane = Data.self.curRunAttackModeBegin;
			RunUntil(() => Data.self.curGameMode == GameMode.RunAttack, 100);
			Assert.True(Player.self.myTF.position.y > 900);
			// (Its waves wait while the hero stands: a finger holds him to the right.)
			Game.Command("touch 1100 150");
			// (The held button's EventTrigger: no button carries it.)
			Game.Command("call GamePanel.RightDown");
			RunUntil(() => lane.curEnemyWaveI == 6, 1000);
			RunUntil(() => Player.self.myTF.position.y < 1, 1500);
			Game.Command("call GamePanel.RightUp");
			Game.Command("touch off");
			Assert.Equal(GameMode.Run, Data.self.curGameMode);
			Assert.True(Player.self.myTF.position.z >= 15);
		}

		static void StartCoinChapter(string chapter)
		{
			if (!UiMgr.self.capterPanel.gameObject.activeSelf)
			{
				TestGame.ToChapterSelect();
			}
			Game.Command("tap UiMgr/CapterPanel/ModeSelect/Buttons/VipCoinChapter");
			Game.Command("tap UiMgr/VipCoinChapterPanel/Capter/Chapters/" + chapter + "/capBtn");
			RunUntil(() => Player.self != null && UiMgr.self.gamePanel.gameObject.activeSelf && !UiMgr.self.loadPanel.gameObject.activeSelf, 300);
			Assert.True(Data.self.isInVipCoin);
			Game.Command("play " + Hero + " GameStart");
		}

		[Fact]
		public void Job19_TutorialStepsFromPanelsAndTriggers()
		{
			Fresh(-1);
			TeachPanel teach = UiMgr.self.teachPanel;
			Game.Command("tap UiMgr/StartPanel/Start");
			RunUntil(() => UiMgr.self.selectRolePanel.gameObject.activeSelf, 300);
			Engine.RunFrames(2);
			// Hero select starts the first lesson; each step asks for what the screen on view needs and holds it on the
			// lesson's panel. Hero select shows the second hero, and the lesson opens Next for the first one only.
			Assert.True(teach.isTeaching && teach.gameObject.activeSelf);
			Assert.Equal(TeachPanel.TeachEnum.Start, teach.curTeachEnum);
			Assert.Equal("Tap the first hero.", teach.explainText.text);
			Assert.Equal(1, Data.self.curPlayerI);
			Assert.False(UiMgr.self.selectRolePanel.nextBtnTF.GetComponent<UnityEngine.UI.Button>().enabled);
			Game.Command("tap UiMgr/TeachPanel/Role0");
			Assert.Equal("Tap Next to choose a chapter.", teach.explainText.text);
			Game.Command("tap UiMgr/TeachPanel/Next");
			Assert.True(UiMgr.self.capterPanel.gameObject.activeSelf);
			Assert.Equal("Tap the first chapter.", teach.explainText.text);
			Assert.Equal(UiMgr.self.selectRolePanel.transform, UiMgr.self.selectRolePanel.nextBtnTF.parent);
			Game.Command("tap UiMgr/CapterPanel/Capter/Chapters/Chapter1/Button");
			Assert.Equal("Tap Go to start.", teach.explainText.text);
			Game.Command("tap UiMgr/TeachPanel/GoPlay");
			RunUntil(() => UiMgr.self.gamePanel.gameObject.activeSelf && !UiMgr.self.loadPanel.gameObject.activeSelf, 300);
			Assert.False(teach.isTeaching);
			Assert.True(TestGame.FramesUntil(() => Time.timeScale == 1));
			// (Hero select left a preview named like the hero, so the clip is played on the hero's own animator.)
			Player.self.myAnimator.Play("GameStart");
			RunUntil(() => Player.self.curStateType == Player.StateType.Move);
			// The run buttons are dead until the first trigger; its step ends with a strike, the next with a jump.
			RunUntil(() => Data.self.saveGameTeachI == 0, 600);
			Assert.Equal(TeachPanel.TeachEnum.Game, teach.curTeachEnum);
			Assert.Equal("Tap to strike while running.", teach.explainText.text);
			Game.Command("tap " + TestGame.PathOf(UiMgr.self.gamePanel.CtrlBtn.GetComponent<RunAttackMove>().btnRTF));
			Assert.Equal(-1, (int)Data.self.saveGameTeachI);
			Assert.False(teach.gameObject.activeSelf);
			RunUntil(() => Data.self.saveGameTeachI == 1, 600);
			Assert.Equal("Tap to jump.", teach.explainText.text);
			Game.Command("tap " + TestGame.PathOf(UiMgr.self.gamePanel.Run.transform));
			Assert.False(teach.isTeaching);
			Assert.Equal(1, (int)Data.self.saveGameTeachI);
		}
	}
}
