using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class UpdateAndLogTests
	{
		// Hero select -> chapter 6 (index 5, the first one needing the data update) -> pet select -> start.
		static void StartChapterNeedingUpdate()
		{
			TestGame.StartFresh();
			PlayerPrefs.SetInt("PassChapterI", 4);
			TestGame.Restart();
			Game.Command("call Capter.goSelectChapter");
			Game.Command("tap " + TestGame.PathOf(UiMgr.self.capterPanel.capter.capterRTF.GetChild(5).GetComponentInChildren<UnityEngine.UI.Button>().transform));
			Game.Command("call SelectPetPanel.gamePlay");
			if (SelectPetPanel.self.beStrongTF.gameObject.activeSelf)
			{
				Game.Command("call SelectPetPanel.SureCapterIn");
			}
			Assert.True(SelectPetPanel.self.downLoadPanel.gameObject.activeSelf);
		}

		static string ProgressText()
		{
			return UiMgr.self.capterPanel.showProgress.ProgressText.text;
		}

		[Fact]
		public void ADataUpdateDownloadsShowsSuccessAndSavesTheVersion()
		{
			StartChapterNeedingUpdate();
			Game.Command("call SelectPetPanel.SetToDataUpdate");

			Assert.True(TestGame.FramesUntil(() => ProgressText() == "下载\n成功"));
			Assert.Equal(1, PlayerPrefs.GetInt("UpdateVersion"));
			Assert.False(Data.self.updateGame.GetIsNeedDataUpdate(5));
			Game.Stop();
		}

		[Fact]
		public void OnMobileDataTheDownloadWaitsForTheConfirmAndWithoutNetworkOnlyTips()
		{
			StartChapterNeedingUpdate();
			Game.Command("network ReachableViaCarrierDataNetwork");
			Game.Command("call SelectPetPanel.SetToDataUpdate");
			Assert.True(UiMgr.self.secondSurePanel.gameObject.activeSelf);
			Assert.Null(Data.self.updateGame.downloadWWW);

			Game.Command("call SecondSure.OnSure");
			Assert.True(TestGame.FramesUntil(() => ProgressText() == "下载\n成功"));

			Game.Command("network NotReachable");
			Game.Command("call ShowProgress.DataUpdate");
			Assert.True(UiMgr.self.tipPanel.gameObject.activeSelf);
			Assert.False(UiMgr.self.capterPanel.showProgress.gameObject.activeSelf);
			Game.Stop();
		}

		[Fact]
		public void AFailedDownloadShowsTheFailureAndItsRetryDownloads()
		{
			StartChapterNeedingUpdate();
			Servers.StandInServers.Stop();
			Game.Command("call SelectPetPanel.SetToDataUpdate");
			Assert.True(TestGame.FramesUntil(() => ProgressText() == "下载\n失败"));
			Assert.Equal(0, PlayerPrefs.GetInt("UpdateVersion"));

			Servers.StandInServers.Start();
			Game.Command("tap UiMgr/CapterPanel/ShowProgress/Progress");
			Assert.True(UiMgr.self.tipMessage.gameObject.activeSelf);
			Game.Command("call TipMessage.diamondBuyBtn");
			Assert.True(TestGame.FramesUntil(() => ProgressText() == "下载\n成功"));
			Assert.Equal(1, PlayerPrefs.GetInt("UpdateVersion"));
			Game.Stop();
		}

		static System.Collections.Generic.List<System.Text.Json.Nodes.JsonNode> Logs(int logId)
		{
			return Java.LogAPI.sent.Select(l => System.Text.Json.Nodes.JsonNode.Parse(l)).Where(n => (int)n["logid"] == logId).ToList();
		}

		[Fact]
		public void PageChargeAndConsumeLogsReachLogAPIAndPageTimesGoOutOnPause()
		{
			Java.LogAPI.sent.Clear();
			Servers.StepLogRoute.posts.Clear();
			TestGame.StartFresh();
			Game.Command("tap UiMgr/StartPanel/Start");
			Game.Command("call SelectRolePanel.goGift");
			Java.PaymentJoy.answerPaid = true;
			Game.Command("tap UiMgr/GiftPanel/Super/Buy");
			Game.Command("call BtnCtl.Upgrade");
			Game.Command("pause on");

			Assert.Contains(Logs(8), n => (string)n["fields"]["PageFrom"] == "选人界面" && (string)n["fields"]["PageTo"] == "尊贵VIP特权页面");
			var charge = Logs(3).Single()["fields"];
			Assert.Equal(37, (int)charge["ChargeId"]);
			Assert.Equal(ReadData.self.DicData[37].Price, (float)charge["ChargeMoney"]);
			var consume = Logs(2).Single()["fields"];
			Assert.Equal(1, (int)consume["ConsumeMaxLevel"]);
			Assert.Equal("{\"logid\":10,\"data\":\"1_1,2_1\"}", (string)Logs(10).Single()["data"]);
			Assert.True(TestGame.FramesUntil(() => Servers.StepLogRoute.posts.Any(p => p["type"] == "1")));
			var step = Servers.StepLogRoute.posts.First(p => p["type"] == "1");
			Assert.Equal("1", step["versionCode"]);
			Assert.Contains("appId=" + step["app_id"], System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "StepLoggerConfig.txt")));
			Game.Stop();
		}

		[Fact]
		public void ChargeLogTakesThePriceAndThePageItWasBoughtFrom()
		{
			TestGame.StartFresh();
			Game.Command("tap UiMgr/StartPanel/Start");
			ChargeLog diamonds = new ChargeLog(12);
			Assert.Equal(ReadData.self.DicData[12].Price, diamonds.chargeCnt);
			Assert.Equal((int)LogUiPos.SelectRole, diamonds.uiPos);
			Assert.Equal(-9999, diamonds.capterLevel);

			Game.Command("call WeaponBtn.GoWeapon");
			Assert.Equal((int)LogUiPos.WeaponUp, new ChargeLog(16).uiPos);
			Assert.Equal((int)UiMgr.self.UiPos.Last(), new ChargeLog(29).uiPos);
			Game.Command("call ShopPanel.SetShowShop");
			Assert.Equal((int)LogUiPos.Player1Shop, new ChargeLog(12).uiPos);
			Game.Stop();
		}

		[Fact]
		public void FromTheWingScreenTheChargeLogGivesTheWingPageWhetherByFlagOrByTheStack()
		{
			TestGame.StartFresh();
			Data.self.savePassChapterI = 1;
			Game.Command("tap UiMgr/StartPanel/Start");
			Game.Command("tap UiMgr/SelectRolePanel/Roles/Role0");
			Game.Command("call SelectRolePanel.showWingPanel");
			Assert.Equal((int)LogUiPos.WingUp, new ChargeLog(29).uiPos);
			Assert.Equal((int)LogUiPos.WingUp, new ChargeLog(12).uiPos);
			Game.Stop();
		}

		static string LastRemark(string pageTo)
		{
			return (string)Logs(8).Last(n => (string)n["fields"]["PageTo"] == pageTo)["fields"]["PageRemark"];
		}

		[Fact]
		public void PaidSuperAwakeLogsItsPageWithAnEmptyRemark()
		{
			TestGame.StartFresh();
			Game.Command("tap UiMgr/StartPanel/Start");
			Java.PaymentJoy.answerPaid = true;
			Game.Command("call AdvanceBtn.OneKeyAdvance");
			Assert.Equal("", LastRemark("超级觉醒"));
			Game.Stop();
		}

		[Fact]
		public void PetUpgradeLogsNameThePetWhenACoinPackIsBoughtForIt()
		{
			TestGame.StartFresh();
			Data.self.savePassChapterI = 1;
			Data.self.savePetLevels[0] = 1;
			Data.self.savePetFood = 10;
			Game.Command("tap UiMgr/StartPanel/Start");
			Game.Command("call SelectRolePanel.GoPet");
			Game.Command("call SummonOrUpgrade.Advance");
			Game.Command("call SecondSure.OnSure");
			Assert.Equal("熔焰麟", LastRemark("钻石升级"));
			Game.Stop();
		}

		[Fact]
		public void OpeningTheWingUpgradeLogsTheWingOfTheCurrentHero()
		{
			TestGame.StartFresh();
			Data.self.savePassChapterI = 1;
			Game.Command("tap UiMgr/StartPanel/Start");
			Data.self.curPlayerI = 1;
			Data.self.savePlayers[1].level = 1;
			Data.self.saveNormalWings[2].stageLevel = 1;
			Game.Command("call SelectRolePanel.showWingPanel");
			Game.Command("call wingSelect.ShowAll 2 false");
			Game.Command("call BtnAndNeed.Intensify");
			Assert.Equal("2", LastRemark("翅膀升级"));
			Game.Stop();
		}

		[Fact]
		public void PageStackTopFollowsOpenAndCloseAndCountsWaitForTheNetwork()
		{
			TestGame.StartFresh();
			PlayerPrefs.SetInt("PassChapterI", 2);
			TestGame.Restart();
			Java.LogAPI.sent.Clear();
			Game.Command("tap UiMgr/StartPanel/Start");
			Assert.Equal(2, LogPageManager.Instance.TopPageId);
			Game.Command("call SelectRolePanel.Back");
			Assert.Equal(1, LogPageManager.Instance.TopPageId);

			Game.Command("network NotReachable");
			Game.Command("pause on");
			Assert.Empty(Logs(10));
			Game.Command("network ReachableViaLocalAreaNetwork");
			Game.Command("call StartPanel.SetExitGame");
			Assert.Equal("{\"logid\":10,\"data\":\"1_2,2_1\"}", (string)Logs(10).Single()["data"]);
			Game.Stop();
		}

		[Fact]
		public void EachInstallStepIsPostedOncePerVersion()
		{
			Servers.StepLogRoute.posts.Clear();
			TestGame.StartFresh();
			Assert.True(TestGame.FramesUntil(() => Servers.StepLogRoute.posts.Count(p => p["type"] == "1") == 1));
			Game.Command("tap UiMgr/StartPanel/Start");
			Game.Command("call SelectRolePanel.Back");
			TestGame.Restart();
			Game.Command("frames 20");

			Assert.Equal(1, Servers.StepLogRoute.posts.Count(p => p["type"] == "1"));
			Assert.Equal(1, PlayerPrefs.GetInt("Step_Logger_11"));
			Game.Stop();
		}
	}
}
