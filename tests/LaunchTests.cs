/*
 * Starts the game through TestGame and checks launch, restart and payment: the start screen with
 * save and tables loaded, saved values and corrected defaults surviving a restart, and purchases
 * granted only when billing answers paid.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LaunchTests
	{
		[Fact]
		public void LaunchReachesTheStartPanelWithTheSaveLoaded()
		{
			// Cleared first so FramesUntil only finds step-log posts from this launch.
			Servers.StepLogRoute.posts.Clear();
			TestGame.StartFresh();
			Game.Command("frames 20");

			Assert.True(UiMgr.self.startPanel.gameObject.activeInHierarchy);
			Assert.Contains("玩家ID：", Game.Show("UiMgr/StartPanel"));
			Assert.Equal(1, (int)Data.self.savePlayers[0].level);
			Assert.True(ReadData.self.DicData.Count > 0);
			Assert.True(TestGame.FramesUntil(() => Servers.StepLogRoute.posts.Any(p => p["type"] == "1")));
			Game.Stop();
		}

		[Fact]
		public void SavedValuesAreThereAfterARestart()
		{
			TestGame.StartFresh();
			Data.self.saveCoin = 4321;
			Data.self.SetSaveData();
			TestGame.Restart();

			Assert.Equal(4321, (int)Data.self.saveCoin);
			Game.Stop();
		}

		[Fact]
		public void AFreshSaveLoadsTheDefaultsAndAwakeCorrectsThem()
		{
			TestGame.StartFresh();

			Assert.Equal(-1, (int)Data.self.savePassChapterI);
			Assert.Equal(-1, (int)Data.self.saveGameTeachI);
			Assert.Equal(-1, (int)Data.self.savePlayers[1].normalWingI);
			Assert.True(Data.self.saveIsMusic);
			// Each AI's saved convert-wave count starts from its initConvetWaveNum in
			// attackEndlessRank.
			Assert.Equal(Data.self.attackEndlessRank.aiDatas.Select(a => a.initConvetWaveNum), Data.self.saveAIAttackEndlessConvertWaveNums.Select(n => (int)n));

			// Saved before the restart, these come back with saveIsSkills 0 and 1 on,
			// saveGameTeachI 2 and wing 1 at stage 1.
			PlayerPrefs.SetInt("PassChapterI", 1);
			PlayerPrefs.SetInt("IsVip2", 1);
			TestGame.Restart();

			Assert.True(Data.self.saveIsSkills[0] && Data.self.saveIsSkills[1] && !Data.self.saveIsSkills[2]);
			Assert.Equal(2, (int)Data.self.saveGameTeachI);
			Assert.Equal(1, (int)Data.self.saveNormalWings[1].stageLevel);
			Game.Stop();
		}

		[Fact]
		public void PaymentGrantsOnlyWhenBillingAnswersPaid()
		{
			TestGame.StartFresh();
			int granted = 0;
			// Without a paid answer the first purchase runs no callback and counts no payment;
			// once paid, it grants once and adds the item's price to the total.
			Payment.self.SetBuy(12, () => granted++);
			Game.Command("frames 5");
			Assert.Equal(0, granted);
			Assert.Equal(0, (int)Data.self.savePayNum);

			Java.PaymentJoy.answerPaid = true;
			Payment.self.SetBuy(12, () => granted++);
			Game.Command("frames 5");
			Assert.Equal(1, granted);
			Assert.Equal(1, (int)Data.self.savePayNum);
			Assert.Equal((int)ReadData.self.DicData[12].Price, (int)Data.self.saveAllPayRmbNum);
			Game.Stop();
		}
	}
}
