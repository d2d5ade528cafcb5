using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ShopOfferTests
	{
		// Runs typed lines and returns what the game logged meanwhile.
		static string Run(params string[] lines)
		{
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
				Console.SetOut(old);
			}
			return output.ToString();
		}

		static bool Charged(int sdkId)
		{
			return Java.LogAPI.sent.Any(l => l.Contains("\"ChargeId\":" + sdkId + ","));
		}

		[Fact]
		public void ShopOpensPausedAndSendsEachPackToBillingUnpaid()
		{
			TestGame.StartFresh();
			Run("call TopShow.goShop");
			Assert.True(UiMgr.self.shopPanel.coinDiamond.gameObject.activeInHierarchy);
			Assert.False(UiMgr.self.shopPanel.pack.gameObject.activeSelf);
			Assert.Equal(0, Time.timeScale);

			string log = Run("call CoinDiamond.CoinDiamondBuy 2", "call Recommend.SetBuyRecommendGoodsItem 1", "call StartBag.ShowStartBagPanel");
			Assert.Contains("charge 13 not paid", log);
			Assert.Contains("charge 18 not paid", log);
			Assert.Contains("charge 40 not paid", log);
			Assert.Equal(0, (int)Data.self.saveDiamond);
			Assert.Equal(0, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(0, (int)Data.self.savePlayers[1].level);

			Run("key Escape");
			Assert.False(UiMgr.self.shopPanel.gameObject.activeSelf);
			Assert.Equal(1, Time.timeScale);

			Run("call ShopPanel.SetShowShop");
			Assert.True(UiMgr.self.shopPanel.pack.gameObject.activeInHierarchy);
			Assert.False(ShopPanel.StartBag.self.gameObject.activeSelf);
			Run("call ShopPanel.Close");
			Assert.True(ShopPanel.StartBag.self.gameObject.activeSelf);
			Assert.Equal(1, Time.timeScale);
			Game.Stop();
		}

		[Fact]
		public void PaidShopPurchasesGrantSaveAndLogTheCharge()
		{
			TestGame.StartFresh();
			Java.PaymentJoy.answerPaid = true;
			Run("call TopShow.goShop", "call CoinDiamond.CoinDiamondBuy 1", "call StartBag.ShowStartBagPanel", "call Recommend.SetBuyRecommendGoodsItem 1");

			Assert.Equal(4000, PlayerPrefs.GetInt("Coin"));
			Assert.Equal(10, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(1, PlayerPrefs.GetInt("IsVip0"));
			Assert.Equal(1, (int)Data.self.savePlayers[1].level);
			Assert.False(ShopPanel.StartBag.self.gameObject.activeSelf);
			Assert.True(UiMgr.self.shopPanel.recommend.Buied[1].gameObject.activeSelf);
			Assert.True(Charged(12) && Charged(40) && Charged(18));
			Run("key Escape");
			TestGame.Restart();
			Assert.Equal(1, (int)Data.self.savePlayers[1].level);
			Game.Stop();
		}

		[Fact]
		public void OffersOpenShowTheirPriceAndGoToBillingWithTheirProduct()
		{
			TestGame.StartFresh();
			Run("call SelectRolePanel.goGift");
			Assert.Contains("Price: 20", Game.Show("UiMgr/GiftPanel"));
			string log = Run("tap UiMgr/GiftPanel/Super/Buy", "tap UiMgr/GiftPanel/Honour/Buy", "key Escape",
				"call SelectRolePanel.showOneVipPanel", "call OneVipPanel.buyOneVip", "key Escape",
				"call CapterPanel.OpenLavaBag", "call Player1PackPanel.Sure", "key Escape",
				"call GamePanel.SetBuyPlayer2", "tap UiMgr/Player2PackPanel/Btns/Buy", "tap UiMgr/Player2PackPanel/Close",
				"call PetPanel.showBuyAllPet", "call PetPackPanel.Sure", "key Escape");
			foreach (int id in new[] { 37, 38, 16, 34, 35, 39 })
			{
				Assert.Contains("charge " + id + " not paid", log);
			}
			Assert.DoesNotContain("Exception", log);
			Assert.False(UiMgr.self.giftPanel.gameObject.activeSelf || UiMgr.self.oneVipPanel.gameObject.activeSelf || UiMgr.self.player1PackPanel.gameObject.activeSelf
				|| UiMgr.self.player2PackPanel.gameObject.activeSelf || UiMgr.self.petPackPanel.gameObject.activeSelf);
			Assert.Equal(1, Time.timeScale);
			Assert.False(Data.self.saveIsVip2 || Data.self.saveIsVip1 || Data.self.savePlayers[2].level > 0);

			UiMgr.self.isShowSaleBagRole = UiMgr.self.isShowHeroBagRole = true;
			Data.self.saleBagRoleProbability = Data.self.heroBagRoleProbability = 99;
			Data.self.saleBagShowMaxTimesRole = Data.self.heroBagShowMaxTimesRole = 1;
			UiMgr.self.greenBag.showGreenBag(true);
			log = Run("call GreenBag.buyGreenBag", "key Escape", "call SaleBag.buySaleBag", "key Escape", "call HeroBag.buyHeroBag", "key Escape");
			Assert.Contains("charge 17 not paid", log);
			Assert.Contains("charge 16 not paid", log);
			Assert.Contains("charge 35 not paid", log);
			Assert.Equal(1, Data.self.heroBagShowTimesRole);
			UiMgr.self.greenBag.showGreenBag(true);
			Run("key Escape");
			Assert.False(UiMgr.self.greenBag.gameObject.activeSelf || UiMgr.self.heroBag.gameObject.activeSelf || UiMgr.self.saleBag.gameObject.activeSelf);
			Assert.Equal(0, (int)Data.self.saveCoin);
			Game.Stop();
		}

		[Fact]
		public void SpecialUserBagsShowTheirTextsAndChargeTheirProducts()
		{
			// The stand-in channel answers getBwc false; these bags open as the code's special-user branches open them.
			TestGame.StartFresh();
			Data.self.curPlayerI = 1;
			Data.self.savePlayers[1].normalWingI = 4;
			UiMgr.self.petSelect = 4;
			UiMgr.self.treasureBuyBag.showTreasureBag(3);
			Assert.Contains("Price: 10", Game.Show("UiMgr/TreasureBuyBag"));
			string log = Run("call TreasureBuyBag.buyWingBag");
			UiMgr.self.wingBuyBag.gameObject.SetActive(true);
			Assert.Contains("Title: 神圣天使", Game.Show("UiMgr/WingBuyBag"));
			log += Run("call WingBuyBag.buyWingBag", "key Escape");
			UiMgr.self.playerBuyBag.gameObject.SetActive(true);
			Assert.Contains("Title: 焰之拿瓦", Game.Show("UiMgr/PlayerBuyBag"));
			log += Run("call PlayerBuyBag.buyWingBag", "key Escape");
			UiMgr.self.petsBuyBag.gameObject.SetActive(true);
			Assert.Contains("Price: 10", Game.Show("UiMgr/PetsBuyBag"));
			log += Run("call PetsBuyBag.buyWingBag", "key Escape");
			UiMgr.self.awakeSkillBuyBag.gameObject.SetActive(true);
			log += Run("call AwakeSkillBuyBag.buyBag");
			foreach (int id in new[] { 14, 23, 18, 28, 36 })
			{
				Assert.Contains("charge " + id + " not paid", log);
			}
			Assert.DoesNotContain("Exception", log);
			Assert.False(UiMgr.self.wingBuyBag.gameObject.activeSelf || UiMgr.self.playerBuyBag.gameObject.activeSelf || UiMgr.self.petsBuyBag.gameObject.activeSelf || UiMgr.self.awakeSkillBuyBag.gameObject.activeSelf);
			Game.Stop();
		}

		[Fact]
		public void PaidOffersGrantWhatTheirCallbacksGrantAndTheAchievePanelShowsIt()
		{
			TestGame.StartFresh();
			Java.PaymentJoy.answerPaid = true;
			string log = "";
			log += Run("call SelectRolePanel.goGift", "tap UiMgr/GiftPanel/Super/Buy");
			Assert.Contains("x10000", Game.Show("UiMgr/AchievePanel"));
			Assert.Equal(1, PlayerPrefs.GetInt("IsVip2"));
			Assert.Equal(1, (int)Data.self.savePlayers[0].normalWingI);
			Assert.Equal(1, (int)Data.self.saveNormalWings[1].stageLevel);

			log += Run("key Escape", "call GamePanel.SetBuyPlayer2", "tap UiMgr/Player2PackPanel/Btns/Buy");
			Assert.Equal(1, PlayerPrefs.GetInt("PetLevels3"));
			Assert.True(Data.self.isHeroBagBuyed && Data.self.savePlayers[2].level == 1 && Data.self.saveNormalWings[3].stageLevel == 1);
			Assert.False(UiMgr.self.player2PackPanel.gameObject.activeSelf);

			Data.self.curPlayerI = 2;
			log += Run("call Skill4BuyItem.showSkill4RecommdItem");
			Assert.Contains("仅需12元", Game.Show("UiMgr/Skill4BuyItem"));
			log += Run("call Skill4BuyItem.OnSure");
			Assert.True(Data.self.isPlayer2Skill4Buyed);

			UiMgr.self.saleBag.showSaleBag(true);
			log += Run("call SaleBag.buySaleBag");
			Assert.Equal(3, PlayerPrefs.GetInt("ShieldNum"));
			Assert.True(Data.self.saveIsVip1 && Data.self.isSaleBagBuyed);
			log += Run("call CapterPanel.OpenLavaBag", "call Player1PackPanel.Sure", "call PetPanel.showBuyAllPet", "call PetPackPanel.Sure");
			Assert.True(Data.self.savePlayers[1].level == 1 && Data.self.saveNormalWings[2].stageLevel == 1);
			Assert.Equal(1, PlayerPrefs.GetInt("PetLevels0"));
			Assert.DoesNotContain("Exception", log);
			Assert.Equal(1, Time.timeScale);
			Assert.True(Charged(34) && Charged(39) && Charged(37) && Charged(35) && Charged(36) && Charged(16));
			Assert.Equal(new[] { 37, 35, 36, 16, 34, 39 }.Sum(id => (int)ReadData.self.DicData[id].Price), (int)Data.self.saveDayPayRmbNum);
			Game.Stop();
		}

		[Fact]
		public void TheDoubleGiftAndTheBagsGrantWhatTheirRewardPopupsShow()
		{
			TestGame.StartFresh();
			Java.PaymentJoy.answerPaid = true;
			UiMgr.self.DoubleGiftStr = "2_2_100_1";
			AchievePanel.AchiveItems shown = UiMgr.self.achievePanel.achiveItems;
			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.RoleSelect);
			Run("call DoubleGiftBoxUI.OnClickBuy");
			Assert.Equal("x3", shown.Diamond.numText.text);
			Run("frames 80");
			Assert.Equal("x200", shown.Coin.numText.text);
			Run("frames 80", "call DoubleGiftBoxUI.OnClickBuy");
			Assert.Equal("x10", shown.Diamond.numText.text);
			Run("frames 160");

			UiMgr.self.greenBag.showGreenBag(true);
			Run("call GreenBag.buyGreenBag", "frames 80");
			Assert.Equal("x2000", shown.Coin.numText.text);
			UiMgr.self.heroBag.showHeroBag(true);
			Run("call HeroBag.buyHeroBag");
			Assert.Equal(1, PlayerPrefs.GetInt("Player2Level"));
			Game.Stop();
		}

		[Fact]
		public void CoinDiamondPicksTheSmallestDiamondPackThatCoversTheLack()
		{
			TestGame.StartFresh();
			ShopPanel.CoinDiamond shop = UiMgr.self.shopPanel.coinDiamond;
			Data.self.saveDiamond = 10;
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
			Payment.self.SetBuy(32, () => { });
			Run("frames 2");
			Payment.self.SetBuy(14, () => Data.self.SetSaveData());
			Run("frames 2");
			Assert.Equal(1, (int)Data.self.savePayNum);
			Assert.Equal(11, PlayerPrefs.GetInt("DayPayRmbNum"));
			TestGame.Restart();
			Assert.Equal(11, (int)Data.self.saveDayPayRmbNum);

			PlayerPrefs.SetInt("LastPayDayOfYear", DateTime.Now.DayOfYear == 1 ? 2 : 1);
			TestGame.Restart();
			Assert.Equal(0, (int)Data.self.saveDayPayRmbNum);
			Assert.Equal(11, (int)Data.self.saveAllPayRmbNum);
			Game.Stop();
		}

		[Fact]
		public void DoubleGiftShowsOnItsPageByRateUpToItsTimesAndNotAfterAPurchase()
		{
			TestGame.StartFresh();
			UiMgr.self.DoubleGiftStr = "2_2_100_1,1_3_0_5,1_5_100_9";
			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.ChapterSelect);
			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.Main);
			Assert.False(UiMgr.self.doubleGiftBoxUI.gameObject.activeSelf);

			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.RoleSelect);
			Assert.True(UiMgr.self.doubleGiftBoxUI.rlFreeReward.activeSelf);
			Run("call DoubleGiftBoxUI.OnClickBuy");
			Assert.Equal(200, PlayerPrefs.GetInt("Coin"));
			Assert.True(UiMgr.self.doubleGiftBoxUI.rlGiftReward.activeSelf);
			Assert.Contains("charge 32 not paid", Run("call DoubleGiftBoxUI.OnClickBuy", "call DoubleGiftBoxUI.OnClose"));
			Assert.False(UiMgr.self.doubleGiftBoxUI.gameObject.activeSelf);

			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.Discount);
			Assert.False(UiMgr.self.doubleGiftBoxUI.gameObject.activeSelf);
			Data.self.isGiftAlreadyBuy = false;
			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.RoleSelect);
			Assert.False(UiMgr.self.doubleGiftBoxUI.gameObject.activeSelf);
			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.Discount);
			Assert.True(UiMgr.self.doubleGiftBoxUI.gameObject.activeSelf);
			Game.Stop();
		}
	}
}
