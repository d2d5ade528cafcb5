/*
 * Checks the chapter data-update download and the logs the game sends. StartChapterNeedingUpdate
 * saves enough chapter progress, restarts and walks to chapter 6. GoToTheDownload then gets past
 * pet select to the download panel. The download facts tap its Sure and poll the progress label
 * through FramesUntil until it reads success or failure. The log facts drive the UI and read what
 * reached Java.LogAPI.sent: Logs parses the entries and filters them by logid, and LastRemark
 * takes the newest page log (logid 8) for a page. They also read the install-step posts in
 * Servers.StepLogRoute.posts.
 */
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
			// Progress 4 is saved and loaded by Restart, so chapter 6 can be chosen.
			PlayerPrefs.SetInt("PassChapterI", 4);
			TestGame.Restart();
			TestGame.ToChapterSelect();
			Game.Command("tap UiMgr/CapterPanel/Capter/Chapters/Chapter6/Button");
			GoToTheDownload();
		}

		// Pet select's go (and entering with less power than the chapter asks) opens the download.
		static void GoToTheDownload()
		{
			Game.Command("tap UiMgr/SelectPetPanel/GoPlay");
			// Whether this warning shows depends on the hero's power, so it is only confirmed when
			// it is there.
			if (SelectPetPanel.self.beStrongTF.gameObject.activeSelf)
			{
				Game.Command("tap UiMgr/SelectPetPanel/BeStrong/GoIn");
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
			Game.Command("tap UiMgr/SelectPetPanel/DownLoad/Sure");

			// On success, version 1 is saved and chapter index 5 no longer needs the update.
			Assert.True(TestGame.FramesUntil(() => ProgressText() == "下载\n成功"));
			Assert.Equal(1, PlayerPrefs.GetInt("UpdateVersion"));
			Assert.False(Data.self.updateGame.GetIsNeedDataUpdate(5));
			Game.Stop();
		}

		[Fact]
		public void OnMobileDataTheDownloadWaitsForTheConfirmAndWithoutNetworkOnlyTips()
		{
			StartChapterNeedingUpdate();
			// Without a network, Sure only shows a tip and no progress appears.
			Game.Command("network NotReachable");
			Game.Command("tap UiMgr/SelectPetPanel/DownLoad/Sure");
			Assert.True(UiMgr.self.tipPanel.gameObject.activeSelf);
			Assert.False(UiMgr.self.capterPanel.showProgress.gameObject.activeSelf);

			Game.Command("tap UiMgr/TipPanel/Close");
			// On mobile data, Sure first asks again and creates no download until
			// SecondSurePanel's Sure is tapped.
			Game.Command("network ReachableViaCarrierDataNetwork");
			GoToTheDownload();
			Game.Command("tap UiMgr/SelectPetPanel/DownLoad/Sure");
			Assert.True(UiMgr.self.secondSurePanel.gameObject.activeSelf);
			Assert.Null(Data.self.updateGame.downloadWWW);
			Game.Command("tap UiMgr/SecondSurePanel/Sure");
			Assert.True(TestGame.FramesUntil(() => ProgressText() == "下载\n成功"));
			Game.Stop();
		}

		[Fact]
		public void AFailedDownloadShowsTheFailureAndItsRetryDownloads()
		{
			StartChapterNeedingUpdate();
			// With Servers.StandInServers stopped, the download fails and the saved version stays
			// 0.
			Servers.StandInServers.Stop();
			Game.Command("tap UiMgr/SelectPetPanel/DownLoad/Sure");
			Assert.True(TestGame.FramesUntil(() => ProgressText() == "下载\n失败"));
			Assert.Equal(0, PlayerPrefs.GetInt("UpdateVersion"));

			Servers.StandInServers.Start();
			// The servers are started again before the retry. Tapping the failed progress opens a
			// tip message, and its BuyByDiamond button runs the download again.
			Game.Command("tap UiMgr/CapterPanel/ShowProgress/Progress");
			Assert.True(UiMgr.self.tipMessage.gameObject.activeSelf);
			Game.Command("tap UiMgr/TipMessage/BuyByDiamond");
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
			// StepLogRoute.posts is cleared so that only this start's posts are counted.
			Java.LogAPI.sent.Clear();
			Servers.StepLogRoute.posts.Clear();
			TestGame.StartFresh();
			Game.Command("tap UiMgr/StartPanel/Start");
			Game.Command("tap UiMgr/TeachPanel/Role0");
			Game.Command("tap UiMgr/SelectRolePanel/Vip");
			// The next purchase is answered as paid, so buying the Super pack writes a charge log.
			Java.PaymentJoy.answerPaid = true;
			Game.Command("tap UiMgr/GiftPanel/Super/Buy");
			Game.Command("tap UiMgr/SelectRolePanel/AdvanceBtn");
			Game.Command("tap UiMgr/RoleUpgrade/BtnCtl/Upgrade");
			Game.Command("pause on");

			// Opening the VIP page from hero select logs the page change with both pages named.
			Assert.Contains(Logs(8), n => (string)n["fields"]["PageFrom"] == "选人界面" && (string)n["fields"]["PageTo"] == "尊贵VIP特权页面");
			// There is exactly one charge log, for charge 37 at its table price. The single
			// consume log comes from the upgrade and records max level 1.
			var charge = Logs(3).Single()["fields"];
			Assert.Equal(37, (int)charge["ChargeId"]);
			Assert.Equal(ReadData.self.DicData[37].Price, (float)charge["ChargeMoney"]);
			var consume = Logs(2).Single()["fields"];
			Assert.Equal(1, (int)consume["ConsumeMaxLevel"]);
			// Pausing sends the page counts as page id and count pairs.
			Assert.Equal("{\"logid\":10,\"data\":\"1_1,2_1,10_1\"}", (string)Logs(10).Single()["data"]);
			// Step posts arrive asynchronously, so the fact waits for one. Its app_id must appear
			// in StepLoggerConfig.txt as appId=.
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
			Data.self.savePassChapterI = 1;
			Game.Command("tap UiMgr/StartPanel/Start");
			TestGame.CloseOffers();
			Game.Command("tap UiMgr/SelectRolePanel/Roles/Role0");
			// On hero select the charge log takes its price from ReadData, records the SelectRole
			// page and a chapter level of -9999.
			ChargeLog diamonds = new ChargeLog(12);
			Assert.Equal(ReadData.self.DicData[12].Price, diamonds.chargeCnt);
			Assert.Equal((int)LogUiPos.SelectRole, diamonds.uiPos);
			Assert.Equal(-9999, diamonds.capterLevel);

			// Inside the weapon screen, charge 16 logs WeaponUp, and charge 29 logs whatever page
			// is on top of UiPos.
			Game.Command("tap UiMgr/SelectRolePanel/Weapon/New0");
			Assert.Equal((int)LogUiPos.WeaponUp, new ChargeLog(16).uiPos);
			Assert.Equal((int)UiMgr.self.UiPos.Last(), new ChargeLog(29).uiPos);
			// The second hero, not owned: his weapon opens his pack in the shop.
			Game.Command("tap UiMgr/WeaponUpPanel/Back");
			Game.Command("tap UiMgr/SelectRolePanel/Roles/Role1");
			Game.Command("tap UiMgr/SelectRolePanel/Weapon/New1");
			// With the unowned hero's pack open in the shop, charge 12 is logged as Player1Shop.
			Assert.Equal((int)LogUiPos.Player1Shop, new ChargeLog(12).uiPos);
			Game.Stop();
		}

		[Fact]
		public void FromTheWingScreenTheChargeLogGivesTheWingPageWhetherByFlagOrByTheStack()
		{
			TestGame.StartFresh();
			Data.self.savePassChapterI = 1;
			Game.Command("tap UiMgr/StartPanel/Start");
			TestGame.CloseOffers();
			Game.Command("tap UiMgr/SelectRolePanel/Roles/Role0");
			Game.Command("tap UiMgr/SelectRolePanel/Next");
			TestGame.CloseOffers();
			// On the wing screen, charges 29 and 12 both log the WingUp page.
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
			Game.Command("tap UiMgr/TeachPanel/Role0");
			Java.PaymentJoy.answerPaid = true;
			Game.Command("tap UiMgr/SelectRolePanel/AdvanceBtn/OneKey");
			Assert.Equal("", LastRemark("超级觉醒"));
			Game.Stop();
		}

		[Fact]
		public void PetUpgradeLogsNameThePetWhenACoinPackIsBoughtForIt()
		{
			TestGame.StartFresh();
			Data.self.savePassChapterI = 1;
			// Pet 0 at level 1 with 10 food gives the upgrade something to work on. Confirming the
			// second prompt buys the coin pack, whose page log names the pet.
			Data.self.savePetLevels[0] = 1;
			Data.self.savePetFood = 10;
			Game.Command("tap UiMgr/StartPanel/Start");
			TestGame.CloseOffers();
			Game.Command("tap UiMgr/SelectRolePanel/Pets");
			Game.Command("tap UiMgr/PetPanel/SummonOrUpgrade/Upgrade");
			Game.Command("tap UiMgr/SecondSurePanel/Sure");
			Assert.Equal("熔焰麟", LastRemark("钻石升级"));
			Game.Stop();
		}

		[Fact]
		public void OpeningTheWingUpgradeLogsTheWingOfTheCurrentHero()
		{
			TestGame.StartFresh();
			Data.self.savePassChapterI = 1;
			// Level 1 lets the second hero be chosen, and wing 2 gets a stage. Wing 2 is tapped
			// only when it is not already his current wing, and the log's remark is its index.
			Data.self.savePlayers[1].level = 1;
			Data.self.saveNormalWings[2].stageLevel = 1;
			Game.Command("tap UiMgr/StartPanel/Start");
			TestGame.CloseOffers();
			Game.Command("tap UiMgr/SelectRolePanel/Roles/Role1");
			Game.Command("tap UiMgr/SelectRolePanel/Next");
			TestGame.CloseOffers();
			if (Data.self.savePlayers[1].normalWingI != 2)
			{
				Game.Command("tap UiMgr/WingUpPanel/WingSelect/Btns/Wing2");
			}
			Game.Command("tap UiMgr/WingUpPanel/BtnAndNeed/Intensify");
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
			// Start opens one of the packs, each a page of its own.
			Assert.Contains(LogPageManager.Instance.TopPageId, new[] { 12, 15, 17 });
			TestGame.CloseOffers();
			// With the offers closed, hero select (page 2) is on top. Going back leaves the start
			// page (1) on top.
			Assert.Equal(2, LogPageManager.Instance.TopPageId);
			Game.Command("tap UiMgr/SelectRolePanel/Back");
			TestGame.CloseOffers();
			Assert.Equal(1, LogPageManager.Instance.TopPageId);

			// Pausing without a network sends no counts. Once the network returns, the next Escape
			// sends them: start page twice, hero select once, and whichever pack Start opened
			// once.
			Game.Command("network NotReachable");
			Game.Command("pause on");
			Assert.Empty(Logs(10));
			Game.Command("network ReachableViaLocalAreaNetwork");
			Game.Command("key Escape");
			Assert.Matches("^\\{\"logid\":10,\"data\":\"1_2,2_1,1[257]_1\"\\}$", (string)Logs(10).Single()["data"]);
			Game.Stop();
		}

		[Fact]
		public void EachInstallStepIsPostedOncePerVersion()
		{
			Servers.StepLogRoute.posts.Clear();
			TestGame.StartFresh();
			// The first start posts step "1" once. A second start of the same version posts
			// nothing more, and Step_Logger_11 saved as 1 records that the step was sent.
			Assert.True(TestGame.FramesUntil(() => Servers.StepLogRoute.posts.Count(p => p["type"] == "1") == 1));
			Game.Command("tap UiMgr/StartPanel/Start");
			Game.Command("tap UiMgr/SelectRolePanel/Back");
			TestGame.Restart();
			Game.Command("frames 20");

			Assert.Equal(1, Servers.StepLogRoute.posts.Count(p => p["type"] == "1"));
			Assert.Equal(1, PlayerPrefs.GetInt("Step_Logger_11"));
			Game.Stop();
		}
	}
}
