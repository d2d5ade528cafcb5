/*
 * Drives the running game through typed commands to check the shop, server-pushed offers and
 * billing. Every test begins with TestGame.StartFresh, some first writing PlayerPrefs and
 * restarting so the game loads them, and some set Java.PaymentJoy.answerPaid so billing succeeds.
 * UI paths are tapped through Run, which captures the console so assertions can find lines such as
 * "charge 13 not paid"; Charged instead searches the log entries the game sent. ServerSends feeds
 * a packs-list reply to the SDK callback to switch offers on. Tests that point environment
 * variables at temporary files undo them in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The tests share the game's static state (Data.self, PlayerPrefs, UiMgr.self), so each one
	/// resets it with StartFresh before it changes anything.
	/// </summary>
	public class ShopOfferTests
	{
		// Runs typed lines and returns what the game logged meanwhile.
		internal static string Run(params string[] lines)
		{
			// Console.Out is swapped for a fresh StringWriter, so the returned text holds only
			// what these commands logged.
			TextWriter old = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				foreach (string line in lines)
				{
					Game.Command(line);
				}
			}
			finally
			{
				// Restoring in finally means a command that throws still leaves later output going
				// to the real console rather than to a discarded writer.
				Console.SetOut(old);
			}
			return output.ToString();
		}

		static bool Charged(int sdkId)
		{
			// The trailing comma keeps one id from matching a longer one: "\"ChargeId\":1," does
			// not match an entry holding "\"ChargeId\":12,".
			return Java.LogAPI.sent.Any(l => l.Contains("\"ChargeId\":" + sdkId + ","));
		}

		// The game server's packs list, as AldeniaSDKCallback.getPacksListBack gets it after the stand-in's own
		// (stubs/Java/packs.json): the banners of the player-1, player-2, pet and VIP0 packs (e.g. "1001"), the server
		// gifts (type_panel_percent_maxShows), the double gift (giftType_pageId_showRate_showTime) and the special gifts
		// (giftId_panelId_maxShowTimes_probability). What is not given is off, the stand-in's special gifts too.
		static void ServerSends(string banners, string gifts = "0_0_0_0", string doubleGift = "1_0_0_0", string specialGifts = null)
		{
			// Waiting until showGifts has entries makes this reply arrive after the packs list the
			// game has already received, so the test's values are the last ones applied.
			Assert.True(TestGame.FramesUntil(() => AldeniaSDKCallback.self.showGifts.Count > 0));
			// The three fixed special-gift entries always come first and the test's own are
			// appended; specialGifts "1_0_1_99" gives "0_0_0_0,1_1_0_0,2_3_0_0,1_0_1_99".
			string special = "0_0_0_0,1_1_0_0,2_3_0_0" + (specialGifts == null ? "" : "," + specialGifts);
			// Each banner flag is one character of banners, so it needs at least four: "1001"
			// sends "1" for player 1, "0" for player 2, "0" for the pet and "1" for VIP0. A
			// shorter string throws IndexOutOfRangeException.
			AldeniaSDKCallback.self.getPacksListBack("{\"param\":{\"ShowBannerPlayer1\":\"" + banners[0] + "\",\"ShowBannerPlayer2\":\"" + banners[1]
				+ "\",\"ShowBannerPet\":\"" + banners[2] + "\",\"ShowBannerVIP0\":\"" + banners[3] + "\",\"ShowGiftsbox\":\"" + gifts
				+ "\",\"DoubleGiftBox\":\"" + doubleGift + "\",\"SpecialGiftBox\":\"" + special + "\"}}");
		}

		[Fact]
		public void ShopOpensPausedAndSendsEachPackToBillingUnpaid()
		{
			TestGame.StartFresh();
			Run("tap UiMgr/TopShow/Shop");
			Assert.True(UiMgr.self.shopPanel.coinDiamond.gameObject.activeInHierarchy);
			Assert.False(UiMgr.self.shopPanel.pack.gameObject.activeSelf);
			// Opening the shop from the top bar freezes time; closing it with Escape below brings
			// the scale back to 1.
			Assert.Equal(0, Time.timeScale);

			// The three taps run in one Run call, so a single log has to hold all three charge
			// lines.
			string log = Run("tap UiMgr/ShopPanel/CoinDiamond/Goods2", "tap UiMgr/ShopPanel/Recommend/1/Buy", "tap UiMgr/ShopPanel/StartBag");
			Assert.Contains("charge 13 not paid", log);
			Assert.Contains("charge 18 not paid", log);
			Assert.Contains("charge 40 not paid", log);
			// Both the value in memory and the saved one are checked, so an unpaid charge must
			// neither grant nor save diamonds.
			Assert.Equal(0, (int)Data.self.saveDiamond);
			Assert.Equal(0, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(0, (int)Data.self.savePlayers[1].level);

			Run("key Escape");
			Assert.False(UiMgr.self.shopPanel.gameObject.activeSelf);
			Assert.Equal(1, Time.timeScale);

			// Hero 1 is not owned: Next on hero select opens his pack in the shop.
			PlayerPrefs.SetInt("PassChapterI", 1);
			// The restart makes the game read the pass value just written to PlayerPrefs.
			TestGame.Restart();
			Run("tap UiMgr/StartPanel/Start");
			// Any offer popups are dismissed first so the hero select taps reach their buttons.
			TestGame.CloseOffers();
			Run("tap UiMgr/SelectRolePanel/Roles/Role1", "tap UiMgr/SelectRolePanel/Next");
			Assert.True(UiMgr.self.shopPanel.pack.gameObject.activeInHierarchy);
			// The start bag is hidden while the pack opened from hero select is on view and comes
			// back once the shop is closed.
			Assert.False(ShopPanel.StartBag.self.gameObject.activeSelf);
			Run("tap UiMgr/ShopPanel/Close");
			Assert.True(ShopPanel.StartBag.self.gameObject.activeSelf);
			Assert.Equal(1, Time.timeScale);
			Game.Stop();
		}

		[Fact]
		public void PaidShopPurchasesGrantSaveAndLogTheCharge()
		{
			TestGame.StartFresh();
			// Set before any tap, so every charge in this test is answered paid.
			Java.PaymentJoy.answerPaid = true;
			Run("tap UiMgr/TopShow/Shop", "tap UiMgr/ShopPanel/CoinDiamond/Goods1", "tap UiMgr/ShopPanel/StartBag", "tap UiMgr/ShopPanel/Recommend/1/Buy",
				"tap UiMgr/ShopPanel/PetItem/Buy");

			// These values come from PlayerPrefs, so the grants must have been saved, not only
			// applied in memory.
			Assert.Equal(4000, PlayerPrefs.GetInt("Coin"));
			Assert.Equal(10, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(1, PlayerPrefs.GetInt("IsVip0"));
			Assert.Equal(1, (int)Data.self.savePlayers[1].level);
			Assert.False(ShopPanel.StartBag.self.gameObject.activeSelf);
			Assert.True(UiMgr.self.shopPanel.recommend.Buied[1].gameObject.activeSelf);
			// Each of the four purchases sent its own charge id to the log.
			Assert.True(Charged(12) && Charged(40) && Charged(18) && Charged(28));
			// The pet scanner's slot sells the recommended pet.
			Assert.Equal(1, PlayerPrefs.GetInt("PetLevels4"));
			Run("key Escape");
			// After the restart the level is read back from the save, proving the purchase
			// persisted.
			TestGame.Restart();
			Assert.Equal(1, (int)Data.self.savePlayers[1].level);
			Game.Stop();
		}

		[Fact]
		public void OffersOpenShowTheirPriceAndGoToBillingWithTheirProduct()
		{
			TestGame.StartFresh();
			PlayerPrefs.SetInt("PassChapterI", 2);
			// The game now loads with two chapters passed before the server's offers arrive.
			TestGame.Restart();
			// The server offers the player-1 pack and the VIP0 offer, the pet pack on the start screen, the one-VIP offer and
			// the green, sale and hero bags on hero select.
			ServerSends("1001", "1_1_99_1,0_2_99_1", specialGifts: "0_0_1_99,1_0_1_99,2_0_1_99");
			// "frames 5" gives the start screen time to open its pet pack popup before the first
			// tap.
			string log = Run("frames 5", "tap UiMgr/PetPackPanel/Btns/Buy", "tap UiMgr/PetPackPanel/Close",
				"tap UiMgr/StartPanel/Start", "tap UiMgr/Player1PackPanel/Btns/Buy", "tap UiMgr/Player1PackPanel/Close",
				"tap UiMgr/OneVipPanel/Btns/Buy", "tap UiMgr/OneVipPanel/Close",
				"tap UiMgr/GreenBag/Btns/Buy", "tap UiMgr/GreenBag/Close", "tap UiMgr/SaleBag/Btns/Buy", "tap UiMgr/SaleBag/Close",
				"tap UiMgr/HeroBag/Btns/Buy", "tap UiMgr/HeroBag/Close");
			// The hero bag's show count on hero select went from 0 to 1.
			Assert.Equal(1, Data.self.heroBagShowTimesRole);

			// The VIP gift from chapter select's coin chapters, the player-2 pack from the infinite fight.
			TestGame.ToChapterSelect();
			// Each Run is appended to log, so the checks below cover every tap in the test.
			log += Run("tap UiMgr/CapterPanel/ModeSelect/Buttons/VipCoinChapter", "tap UiMgr/TipMessage/BuyByDiamond");
			// Game.Show returns the panel's visible text, here checked for the VIP gift's price.
			Assert.Contains("Price: 20", Game.Show("UiMgr/GiftPanel"));
			log += Run("tap UiMgr/GiftPanel/Super/Buy", "tap UiMgr/GiftPanel/Honour/Buy", "tap UiMgr/GiftPanel/Close",
				"tap UiMgr/CapterPanel/ModeSelect/Buttons/InfiniteFight", "tap UiMgr/GamePanel/BuyPlayer2", "tap UiMgr/Player2PackPanel/Btns/Buy", "tap UiMgr/Player2PackPanel/Close");
			// All seven products reached billing and were answered unpaid.
			foreach (int id in new[] { 39, 34, 16, 17, 35, 37, 38 })
			{
				Assert.Contains("charge " + id + " not paid", log);
			}
			// Beyond the charges, no tap may throw or hit a control the game reported as not
			// tappable.
			Assert.DoesNotContain("Exception", log);
			Assert.DoesNotContain("not tappable", log);
			Assert.False(UiMgr.self.giftPanel.gameObject.activeSelf || UiMgr.self.oneVipPanel.gameObject.activeSelf || UiMgr.self.player1PackPanel.gameObject.activeSelf
				|| UiMgr.self.player2PackPanel.gameObject.activeSelf || UiMgr.self.petPackPanel.gameObject.activeSelf
				|| UiMgr.self.greenBag.gameObject.activeSelf || UiMgr.self.heroBag.gameObject.activeSelf || UiMgr.self.saleBag.gameObject.activeSelf);
			Assert.Equal(1, Time.timeScale);
			// With billing unpaid, none of the offers may have granted its VIP, hero or bag.
			Assert.False(Data.self.saveIsVip2 || Data.self.saveIsVip1 || Data.self.savePlayers[2].level > 0 || Data.self.isSaleBagBuyed
				|| Data.self.isGreenBagBuyed || Data.self.isHeroBagBuyed);
			Assert.Equal(0, (int)Data.self.saveCoin);
			Game.Stop();
		}

		[Fact]
		public void OnXiaoMiThePlayer2PackShowsItsPriceEachTimeItOpens()
		{
			// The scenes file made for the other channel is picked up through UNITY_SCENES by the
			// next fresh start; finally clears the variable and deletes the file even when an
			// assertion fails.
			string file = TestGame.ScenesWithChannel("XiaoMi");
			Environment.SetEnvironmentVariable("UNITY_SCENES", file);
			try
			{
				TestGame.StartFresh();
				PlayerPrefs.SetInt("PassChapterI", 1);
				TestGame.Restart();
				// The server offers the player-2 pack, which hero select opens each time.
				ServerSends("0100");
				Run("tap UiMgr/StartPanel/Start");
				// The price is checked on the first opening and again at 526 after going back to
				// the start screen and returning.
				Assert.Contains("RMB: 14", Game.Show("UiMgr/Player2PackPanel"));
				Run("tap UiMgr/Player2PackPanel/Close", "tap UiMgr/SelectRolePanel/Back");
				// The start button has to be active again before it can be tapped a second time.
				Assert.True(TestGame.FramesUntil(() => UiMgr.self.startPanel.transform.Find("Start").gameObject.activeSelf));
				Run("tap UiMgr/StartPanel/Start");
				Assert.Contains("RMB: 14", Game.Show("UiMgr/Player2PackPanel"));
				Game.Stop();
			}
			finally
			{
				Environment.SetEnvironmentVariable("UNITY_SCENES", null);
				File.Delete(file);
			}
		}

		[Fact]
		public void SpecialUserBagsShowTheirTextsAndChargeTheirProducts()
		{
			// A special-user channel's build: a copy of the stand-in's channel data that answers getBwc true.
			JsonNode channel = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Java", "channel.json")));
			channel["bwc"] = true;
			// A Guid in "N" format (32 hex digits, no hyphens) gives each run its own temporary
			// file.
			string file = Path.Combine(Path.GetTempPath(), "channel-bwc-" + Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(file, channel.ToJsonString());
			Environment.SetEnvironmentVariable("UNITY_CHANNEL", file);
			try
			{
				TestGame.StartFresh();
				// The pass value is set only in memory, with no restart, so it holds for this
				// session alone.
				Data.self.savePassChapterI = 1;
				// The shop's recommended goods open the channel's bags for the wing, the hero and the pet they sell.
				string log = Run("tap UiMgr/TopShow/Shop", "tap UiMgr/ShopPanel/Recommend/0/Buy");
				Assert.Contains("Title: 神圣天使", Game.Show("UiMgr/WingBuyBag"));
				log += Run("tap UiMgr/WingBuyBag/Btns/Buy", "tap UiMgr/WingBuyBag/Close", "tap UiMgr/ShopPanel/Recommend/1/Buy");
				Assert.Contains("Title: 焰之拿瓦", Game.Show("UiMgr/PlayerBuyBag"));
				log += Run("tap UiMgr/PlayerBuyBag/Btns/Buy", "tap UiMgr/PlayerBuyBag/Close", "tap UiMgr/ShopPanel/Recommend/2/Buy");
				Assert.Contains("Price: 10", Game.Show("UiMgr/PetsBuyBag"));
				log += Run("tap UiMgr/PetsBuyBag/Btns/Buy", "tap UiMgr/PetsBuyBag/Close", "tap UiMgr/ShopPanel/Close");
				// On hero select: the skill-4 offer's buy opens the awake-skill bag, and the weapon's one-key advance
				// short of diamonds the treasure bag.
				log += Run("tap UiMgr/StartPanel/Start");
				TestGame.CloseOffers();
				log += Run("tap UiMgr/SelectRolePanel/Roles/Role0", "tap UiMgr/SelectRolePanel/Skill4Buy", "tap UiMgr/Skill4BuyItem/Buy", "tap UiMgr/AwakeSkillBuyBag/Btns/Buy");
				log += Run("tap UiMgr/SelectRolePanel/Weapon/New0", "tap UiMgr/WeaponUpPanel/IntensifyAndAdvance/OneKey");
				Assert.Contains("Price: 6", Game.Show("UiMgr/TreasureBuyBag"));
				log += Run("tap UiMgr/TreasureBuyBag/Btns/Buy");
				// Each bag's buy reached billing with its own product id, answered unpaid.
				foreach (int id in new[] { 13, 23, 18, 28, 36 })
				{
					Assert.Contains("charge " + id + " not paid", log);
				}
				Assert.DoesNotContain("Exception", log);
				// Every bag that was opened has to be closed again by the end.
				Assert.False(UiMgr.self.wingBuyBag.gameObject.activeSelf || UiMgr.self.playerBuyBag.gameObject.activeSelf || UiMgr.self.petsBuyBag.gameObject.activeSelf || UiMgr.self.awakeSkillBuyBag.gameObject.activeSelf);
				Game.Stop();
			}
			finally
			{
				Environment.SetEnvironmentVariable("UNITY_CHANNEL", null);
				File.Delete(file);
			}
		}

		[Fact]
		public void PaidOffersGrantWhatTheirCallbacksGrantAndTheAchievePanelShowsIt()
		{
			TestGame.StartFresh();
			PlayerPrefs.SetInt("PassChapterI", 2);
			TestGame.Restart();
			Java.PaymentJoy.answerPaid = true;
			// The server offers the player-1 pack, the pet pack on the start screen and the sale bag on hero select.
			ServerSends("1000", "1_1_99_1", specialGifts: "1_0_1_99");
			// "frames 5" lets the pet pack popup open before its buy is tapped; the paid answer
			// then saves pet 0 at level 1.
			string log = Run("frames 5", "tap UiMgr/PetPackPanel/Btns/Buy");
			Assert.Equal(1, PlayerPrefs.GetInt("PetLevels0"));
			log += Run("tap UiMgr/StartPanel/Start", "tap UiMgr/Player1PackPanel/Btns/Buy", "tap UiMgr/SaleBag/Btns/Buy");
			// One player-1 pack purchase raises both hero 1 and normal wing 2 to level 1.
			Assert.True(Data.self.savePlayers[1].level == 1 && Data.self.saveNormalWings[2].stageLevel == 1);
			Assert.Equal(3, PlayerPrefs.GetInt("ShieldNum"));
			Assert.True(Data.self.saveIsVip1 && Data.self.isSaleBagBuyed);

			// When the reward popups of these packs have run out, the VIP gift from chapter select's coin chapters.
			TestGame.ToChapterSelect();
			// "frames 900" lets the reward popups of the earlier packs play out before the VIP
			// gift is bought.
			log += Run("frames 900", "tap UiMgr/CapterPanel/ModeSelect/Buttons/VipCoinChapter", "tap UiMgr/TipMessage/BuyByDiamond", "tap UiMgr/GiftPanel/Super/Buy");
			Assert.Contains("x10000", Game.Show("UiMgr/AchievePanel"));
			Assert.Equal(1, PlayerPrefs.GetInt("IsVip2"));
			Assert.Equal(1, (int)Data.self.savePlayers[0].normalWingI);
			Assert.Equal(1, (int)Data.self.saveNormalWings[1].stageLevel);

			// In the infinite fight: the player-2 pack, and the fourth skill's offer.
			log += Run("tap UiMgr/GiftPanel/Close", "tap UiMgr/CapterPanel/ModeSelect/Buttons/InfiniteFight", "tap UiMgr/GamePanel/BuyPlayer2", "tap UiMgr/Player2PackPanel/Btns/Buy");
			Assert.Equal(1, PlayerPrefs.GetInt("PetLevels3"));
			Assert.True(Data.self.isHeroBagBuyed && Data.self.savePlayers[2].level == 1 && Data.self.saveNormalWings[3].stageLevel == 1);
			// Once the player-2 pack is bought, both its panel and the game panel's button for it
			// are gone.
			Assert.False(UiMgr.self.player2PackPanel.gameObject.activeSelf || UiMgr.self.gamePanel.buyPlayer2Btn.gameObject.activeSelf);
			log += Run("frames 100", "tap UiMgr/GamePanel/CtrlBtn/Skills/Skill3");
			// The skill offer's text is checked before buying; the Chinese label is matched
			// exactly as the panel shows it.
			Assert.Contains("仅需12元", Game.Show("UiMgr/Skill4BuyItem"));
			log += Run("tap UiMgr/Skill4BuyItem/Buy");
			Assert.True(Data.self.isPlayer0Skill4Buyed);

			Assert.DoesNotContain("Exception", log);
			Assert.DoesNotContain("not tappable", log);
			Assert.Equal(1, Time.timeScale);
			Assert.True(Charged(34) && Charged(39) && Charged(37) && Charged(35) && Charged(36) && Charged(16));
			// Each paid purchase adds its table price to the day's spend; the order of ids in the
			// array does not change the sum.
			Assert.Equal(new[] { 37, 35, 36, 16, 34, 39 }.Sum(id => (int)ReadData.self.DicData[id].Price), (int)Data.self.saveDayPayRmbNum);
			Game.Stop();
		}

		[Fact]
		public void TheDoubleGiftAndTheBagsGrantWhatTheirRewardPopupsShow()
		{
			TestGame.StartFresh();
			PlayerPrefs.SetInt("PassChapterI", 1);
			TestGame.Restart();
			Java.PaymentJoy.answerPaid = true;
			// The server offers the double gift (free, then paid) and the green and hero bags on hero select.
			ServerSends("0000", doubleGift: "2_2_100_1", specialGifts: "0_0_1_99,2_0_1_99");
			// The popup's item references are taken once; their texts are read after each reward
			// popup shows.
			AchievePanel.AchiveItems shown = UiMgr.self.achievePanel.achiveItems;
			// Each 80-frame wait lets one reward popup show before its numbers are read.
			Run("tap UiMgr/StartPanel/Start", "tap UiMgr/GreenBag/Btns/Buy", "frames 80");
			Assert.Equal("x2000", shown.Coin.numText.text);
			Run("frames 80", "tap UiMgr/DoubleGiftBoxUI/Btn");
			Assert.Equal("x3", shown.Diamond.numText.text);
			Run("frames 80");
			Assert.Equal("x200", shown.Coin.numText.text);
			Run("frames 80", "tap UiMgr/DoubleGiftBoxUI/Btn");
			Assert.Equal("x10", shown.Diamond.numText.text);
			// The longer wait lets the remaining popups finish before leaving hero select.
			Run("frames 160");

			// The green bag bought, hero select offers the hero bag the next time.
			Run("key Escape", "frames 80", "tap UiMgr/StartPanel/Start", "tap UiMgr/HeroBag/Btns/Buy");
			// The hero bag saves hero 2 at level 1.
			Assert.Equal(1, PlayerPrefs.GetInt("Player2Level"));
			Game.Stop();
		}

		[Fact]
		public void CoinDiamondPicksTheSmallestDiamondPackThatCoversTheLack()
		{
			TestGame.StartFresh();
			ShopPanel.CoinDiamond shop = UiMgr.self.shopPanel.coinDiamond;
			Data.self.saveDiamond = 10;
			// Holding 10: a need of 30 lacks 20 and gives index 11, a need of 31 lacks 21 and
			// moves on to index 13, and a need of 1000 gives index 15.
			Assert.Equal(11, shop.GetPayDiamondIndex(30));
			Assert.Equal(13, shop.GetPayDiamondIndex(31));
			Assert.Equal(15, shop.GetPayDiamondIndex(1000));
			Assert.Equal(new[] { 4000, 4 }, shop.GetPriceOfGoods(12));
			Game.Stop();
		}

		[Fact]
		public void PaymentCountsPurchasesButNotTheDoubleGiftAndStartsANewDaySpend()
		{
			TestGame.StartFresh();
			Java.PaymentJoy.answerPaid = true;
			// The product 32 purchase comes first with an empty callback; the checks below show
			// only the following purchase was counted.
			Payment.self.SetBuy(32, () => { });
			Run("frames 2");
			Payment.self.SetBuy(14, () => Data.self.SetSaveData());
			Run("frames 2");
			// Only one purchase is counted, and 11 is the day's spend saved after it.
			Assert.Equal(1, (int)Data.self.savePayNum);
			Assert.Equal(11, PlayerPrefs.GetInt("DayPayRmbNum"));
			TestGame.Restart();
			Assert.Equal(11, (int)Data.self.saveDayPayRmbNum);

			// Whatever today is, the saved pay day is set to a different day of the year, so the
			// next load starts a new day.
			PlayerPrefs.SetInt("LastPayDayOfYear", DateTime.Now.DayOfYear == 1 ? 2 : 1);
			TestGame.Restart();
			// The day's spend starts again at zero while the all-time total keeps the 11.
			Assert.Equal(0, (int)Data.self.saveDayPayRmbNum);
			Assert.Equal(11, (int)Data.self.saveAllPayRmbNum);
			Game.Stop();
		}

		[Fact]
		public void DoubleGiftShowsOnItsPageByRateUpToItsTimesAndNotAfterAPurchase()
		{
			TestGame.StartFresh();
			ServerSends("0000", doubleGift: "2_2_100_1,1_3_0_5,1_5_100_9");
			// Neither of these two pages gets the double gift.
			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.ChapterSelect);
			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.Main);
			Assert.False(UiMgr.self.doubleGiftBoxUI.gameObject.activeSelf);

			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.RoleSelect);
			// On hero select the free reward is offered first; its tap grants 200 coins and
			// switches to the paid reward.
			Assert.True(UiMgr.self.doubleGiftBoxUI.rlFreeReward.activeSelf);
			Run("tap UiMgr/DoubleGiftBoxUI/Btn");
			Assert.Equal(200, PlayerPrefs.GetInt("Coin"));
			Assert.True(UiMgr.self.doubleGiftBoxUI.rlGiftReward.activeSelf);
			// The paid reward goes to billing as product 32, answered unpaid, and Close hides the
			// popup.
			Assert.Contains("charge 32 not paid", Run("tap UiMgr/DoubleGiftBoxUI/Btn", "tap UiMgr/DoubleGiftBoxUI/Close"));
			Assert.False(UiMgr.self.doubleGiftBoxUI.gameObject.activeSelf);

			// While the purchase flag set above is still on, the Discount page shows nothing.
			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.Discount);
			Assert.False(UiMgr.self.doubleGiftBoxUI.gameObject.activeSelf);
			// With the flag cleared, hero select still stays closed while the Discount page now
			// opens the gift.
			Data.self.isGiftAlreadyBuy = false;
			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.RoleSelect);
			Assert.False(UiMgr.self.doubleGiftBoxUI.gameObject.activeSelf);
			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.Discount);
			Assert.True(UiMgr.self.doubleGiftBoxUI.gameObject.activeSelf);
			Game.Stop();
		}
	}
}
