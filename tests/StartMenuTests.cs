/*
 * Exercises the start screen and the server callbacks it answers. Each fact starts a game through
 * TestGame, drives it with Game.Command taps, typing and keys, checks the state left in Data.self,
 * UiMgr.self and PlayerPrefs, and ends with Game.Stop. Output, StartWith and RestartWithSave set
 * up what a start should see (console capture, an environment variable, a saved preference)
 * without letting it reach later facts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartMenuTests
	{
		/// <summary>
		/// Collects everything written to Console.Out while act runs. The finally puts the previous
		/// writer back even when act throws, so later output does not land in this StringWriter.
		/// </summary>
		static string Output(Action act)
		{
			TextWriter was = Console.Out;
			StringWriter text = new StringWriter();
			Console.SetOut(text);
			try
			{
				act();
			}
			finally
			{
				Console.SetOut(was);
			}
			return text.ToString();
		}

		/// <summary>
		/// The variable is only set around StartFresh, so the game sees it during startup. Clearing
		/// it in the finally keeps it from reaching the starts of later facts.
		/// </summary>
		static void StartWith(string variable, string value)
		{
			Environment.SetEnvironmentVariable(variable, value);
			try
			{
				TestGame.StartFresh();
			}
			finally
			{
				Environment.SetEnvironmentVariable(variable, null);
			}
		}

		/// <summary>
		/// The preference is written before Restart so that its Game.Stop saves it and the
		/// following start loads it.
		/// </summary>
		static void RestartWithSave(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
			TestGame.Restart();
		}

		[Fact]
		public void SettingsToggleMusicShowAboutAndHelpAndExitSaves()
		{
			TestGame.StartFresh();
			// Turning music off clears the flag, saves 0 and mutes the background source at once.
			Game.Command("tap UiMgr/StartPanel/ButtonClick/Buttons/Music");
			Assert.False(Data.self.saveIsMusic);
			Assert.Equal(0, PlayerPrefs.GetInt("IsMusic"));
			Assert.Equal(0f, Data.self.bgAS.volume);

			Game.Command("tap UiMgr/StartPanel/ButtonClick/Buttons/About");
			Assert.Contains(Java.PaymentJoy.getaboutstr(), Game.Show("UiMgr/StartPanel/AboutPanel"));
			Game.Command("tap UiMgr/StartPanel/AboutPanel/Close");
			Assert.False(UiMgr.self.startPanel.AboutPanel.gameObject.activeSelf);
			Game.Command("tap UiMgr/StartPanel/ButtonClick/Buttons/Help");
			Assert.Contains(Java.PaymentJoy.gethelpstr(), Game.Show("UiMgr/StartPanel/HelpPanel"));
			// Escape closes the help panel. The More Game button's visibility then follows what
			// haveMoreGame answers.
			Game.Command("key Escape");
			Assert.Equal(Java.PaymentJoy.haveMoreGame(), UiMgr.self.startPanel.buttonClick.MoreGamebtn.gameObject.activeSelf);

			// With no panel open, Escape on the start screen asks the engine to quit.
			Game.Command("key Escape");
			Assert.True(Engine.quitRequested);
			Game.Stop();
			// Game.Stop writes the preferences to PlayerPrefs.txt in this fact's folder, where an
			// int is stored as "i:" plus its value.
			Assert.Contains("\"IsMusic\":\"i:0\"", File.ReadAllText(Path.Combine(TestGame.folder, "PlayerPrefs.txt")));
		}

		[Fact]
		public void ACdKeyGrantsItsItemsOnce()
		{
			TestGame.StartFresh();
			Game.Command("tap UiMgr/StartPanel/ButtonClick/Buttons/Cdkey");
			// This key grants 1000 coins and 20 diamonds, then the redemption panel closes.
			Game.Command("type UiMgr/StartPanel/CdKeyPanel/Input WELCOME2024");
			Game.Command("tap UiMgr/StartPanel/CdKeyPanel/Sure");
			Assert.Contains("兑换成功", Game.Show("UiMgr/TipPanel"));
			Assert.Equal(1000, (int)Data.self.saveCoin);
			Assert.Equal(20, PlayerPrefs.GetInt("Diamond"));
			Assert.False(UiMgr.self.startPanel.CdKeyPanel.gameObject.activeSelf);

			// The already used key, an unknown key and empty input each show the failure tip, and
			// coins stay at 1000, so a key pays out only once.
			foreach (string key in new[] { "WELCOME2024", "NOSUCHKEY", "" })
			{
				Game.Command("key Escape");
				Game.Command("tap UiMgr/StartPanel/ButtonClick/Buttons/Cdkey");
				Game.Command("type UiMgr/StartPanel/CdKeyPanel/Input " + key);
				Game.Command("tap UiMgr/StartPanel/CdKeyPanel/Sure");
				Assert.Contains("兑换失败", Game.Show("UiMgr/TipPanel"));
			}
			Assert.Equal(1000, (int)Data.self.saveCoin);
			Game.Stop();
		}

		[Fact]
		public void MailActivityAndPublicMessageReachTheGameServices()
		{
			TestGame.StartFresh();
			// A fresh save starts with the mail's unread marker showing.
			Assert.True(UiMgr.self.startPanel.mail.tipObj.activeSelf);
			// These three taps leave nothing to assert except what the game prints, so their
			// console output is captured.
			string log = Output(() =>
			{
				Game.Command("tap UiMgr/StartPanel/Mail");
				Game.Command("tap UiMgr/StartPanel/Activity");
				Game.Command("tap UiMgr/StartPanel/ButtonClick/Buttons/PublicMessage");
			});
			Assert.Contains("mail page opened (1 unread)", log);
			Assert.Contains("activity page opened", log);
			Assert.Contains("activity ad page opened", log);
			Game.Stop();
		}

		[Fact]
		public void On360TheLoginSavesTheSecondLogin()
		{
			// The scene file must exist only while the game starts. It can be deleted once
			// StartWith returns.
			string file = TestGame.ScenesWithChannel("_360");
			StartWith("UNITY_SCENES", file);
			File.Delete(file);

			// On this channel the login button saves the second-login flag as 1 and hides itself.
			Game.Command("tap UiMgr/StartPanel/360Btn");
			Assert.True(Data.self.saveIsSecondLogin);
			Assert.Equal(1, PlayerPrefs.GetInt("saveIsSecondLogin"));
			Assert.False(UiMgr.self.startPanel._360Btn.gameObject.activeSelf);
			Game.Stop();
		}

		[Fact]
		public void OfflineCoinPackGrantsOnce()
		{
			// With the network off, the start screen offers the online pack. Taking it grants 1000
			// coins and saves IsOnlinePack as 1.
			StartWith("UNITY_NETWORK", "off");
			Game.Command("tap UiMgr/StartPanel/OnlinePackPanel/OpenMobileNet");
			Assert.Equal(1000, (int)Data.self.saveCoin);
			Assert.Equal(1, PlayerPrefs.GetInt("IsOnlinePack"));

			// The variable is set by hand around Restart because StartWith would start fresh in a
			// new folder and lose the saved flag. With the flag saved, the pack stays hidden and
			// coins stay at 1000.
			Environment.SetEnvironmentVariable("UNITY_NETWORK", "off");
			TestGame.Restart();
			Environment.SetEnvironmentVariable("UNITY_NETWORK", null);
			Assert.False(UiMgr.self.startPanel.onlinePackPanel.gameObject.activeSelf);
			Assert.Equal(1000, (int)Data.self.saveCoin);
			Game.Stop();
		}

		[Fact]
		public void ModeSelectOpensEndlessOffersVipAndLoadsInfiniteFight()
		{
			TestGame.StartFresh();
			RestartWithSave("PassChapterI", 2);
			TestGame.ToChapterSelect();
			Game.Command("tap UiMgr/CapterPanel/ModeSelect/Buttons/AtkEndless");
			Assert.True(UiMgr.self.attackEndlessPanelObj.activeSelf);
			// Without VIP, this button asks to buy VIP instead of opening the coin chapter, and
			// BuyByDiamond leads to the gift panel.
			Game.Command("tap UiMgr/CapterPanel/ModeSelect/Buttons/VipCoinChapter");
			Assert.Contains("是否购买VIP特权解锁金币关卡?", Game.Show("UiMgr/TipMessage"));
			Assert.False(UiMgr.self.vipCoinChapterPanel.gameObject.activeSelf);
			Game.Command("tap UiMgr/TipMessage/BuyByDiamond");
			Assert.True(UiMgr.self.giftPanel.gameObject.activeSelf);

			// Once IsVip3 is saved, the same button opens the coin chapter and hides chapter
			// select.
			RestartWithSave("IsVip3", 1);
			TestGame.ToChapterSelect();
			Game.Command("tap UiMgr/CapterPanel/ModeSelect/Buttons/VipCoinChapter");
			Assert.True(UiMgr.self.vipCoinChapterPanel.gameObject.activeSelf);
			Assert.False(UiMgr.self.capterPanel.gameObject.activeSelf);

			// Back leads to hero select; from there to chapter select again and into the infinite fight.
			Game.Command("key Escape");
			TestGame.ToChapterSelect();
			Game.Command("tap UiMgr/CapterPanel/ModeSelect/Buttons/InfiniteFight");
			// The infinite fight sets its mode and chapter index -2, then loads PureAttackScene0
			// with a camera manager.
			Assert.Equal(ChapterMode.InfiniteFight, Data.self.curChapterMode);
			Assert.Equal(-2, Data.self.curChapterI);
			Assert.NotNull(GameObject.Find("PureAttackScene0(Clone)"));
			Assert.True(CameraMgr.self != null);
			Game.Stop();
		}

		[Fact]
		public void WhileTheStartScreenWaitsForAServerGiftItHoldsOnePageEntry()
		{
			TestGame.StartFresh();
			RestartWithSave("PassChapterI", 1);
			// The wait covers the server's gift list arriving. The 20 frames after it show that
			// the page stack still holds only the start page.
			Assert.True(TestGame.FramesUntil(() => AldeniaSDKCallback.self.showGifts.Count > 0));
			Game.Command("frames 20");
			Assert.Equal(new[] { LogUiPos.Start }, UiMgr.self.UiPos);
			Game.Command("tap UiMgr/StartPanel/Start");
			TestGame.CloseOffers();
			Assert.Equal(new[] { LogUiPos.SelectRole }, UiMgr.self.UiPos);

			// Back on the start screen, the heroes' intro plays again and only then shows the start button.
			Game.Command("key Escape");
			// Right after going back, the intro is replaying, so this tap leaves the stack on
			// Start. After 80 frames the button works again.
			Game.Command("tap UiMgr/StartPanel/Start");
			Assert.Equal(new[] { LogUiPos.Start }, UiMgr.self.UiPos);
			Game.Command("frames 80");
			Game.Command("tap UiMgr/StartPanel/Start");
			TestGame.CloseOffers();
			Assert.Equal(new[] { LogUiPos.SelectRole }, UiMgr.self.UiPos);
			Game.Stop();
		}

		[Fact]
		public void ThePacksListSetsTheOfferSettingsAndServerGrantsChangeTheSave()
		{
			TestGame.StartFresh();
			// A fresh start already has the packs list answered: the two banner flags, two gifts,
			// the double-gift string and both probabilities of 30.
			Assert.True(UiMgr.self.isShowBannerPlayer1 && UiMgr.self.isShowBannerVIP0);
			Assert.Equal(2, AldeniaSDKCallback.self.showGifts.Count);
			Assert.Equal("1_2_30_2,2_4_50_2", UiMgr.self.DoubleGiftStr);
			Assert.Equal(30, DeadGiftBoxDataManager.probability);
			Assert.True(UiMgr.self.isShowHeroBagChapter);
			Assert.Equal(30, Data.self.heroBagChapterProbability);

			// The discount callback by itself adds no coins and leaves no payment marked as
			// running.
			Game.Command("call AldeniaSDKCallback.discount {\"chargeId\":12,\"data\":\"1_0_500\"}");
			Assert.Equal(0, (int)Data.self.saveCoin);
			Assert.False(Payment.self.isPaying);
			// Traced: "1_0_700" adds 700 coins, "1_1_5" adds 5 diamonds and "1_0_300" takes 300
			// coins, giving 400 coins and 5 diamonds. The "2_3_1" entry touches neither total.
			Game.Command("call AldeniaSDKCallback.giveUserReward {\"status\":1,\"data\":\"1_0_700,2_3_1\"}");
			Game.Command("call AldeniaSDKCallback.addUserItem {\"status\":1,\"data\":\"1_1_5\"}");
			Game.Command("call AldeniaSDKCallback.reduceUserItems {\"value\":\"1_0_300\"}");
			Assert.Equal(400, PlayerPrefs.GetInt("Coin"));
			Assert.Equal(5, PlayerPrefs.GetInt("Diamond"));
			Game.Stop();
		}

		[Fact]
		public void TheLicenceCheckRunsAtStartAndStaysInForce()
		{
			TestGame.StartFresh();
			// validates is private to CheckLUG, so it is read through reflection.
			FieldInfo validates = typeof(CheckLUG).GetField("validates", BindingFlags.Instance | BindingFlags.NonPublic);
			Assert.True(TestGame.FramesUntil(() => ((List<string>)validates.GetValue(CheckLUG.instance)).Count == 1));
			Assert.Equal("1184177049", ((List<string>)validates.GetValue(CheckLUG.instance))[0]);
			// On a fresh save, 600 frames pass after the answer without a quit request.
			Game.Command("frames 600");
			Assert.False(Engine.quitRequested);

			// With the check switched on by an earlier answer, this package's signature is not a valid one: it quits.
			PlayerPrefs.SetString("_l_s_l", "1");
			TestGame.Restart();
			Assert.True(TestGame.FramesUntil(() => ((List<string>)validates.GetValue(CheckLUG.instance)).Count == 1));
			Game.Command("frames 600");
			Assert.True(Engine.quitRequested);
			Game.Stop();
		}

		[Fact]
		public void GetCdkeyBackGrantsStockItemsAndTheChapterUnlock()
		{
			TestGame.StartFresh();
			// From these entries the save gains 5 shields, chapter progress 29 and skill 2. Coins
			// and the second hero's level stay at 0.
			AldeniaSDKCallback.self.getCdkeyBack("{\"status\":1,\"data\":[\"1_2_5\",\"3_-1\",\"9_0_100\",\"1_3_1\"]}");
			Assert.Equal(5, (int)Data.self.saveShieldNum);
			Assert.Equal(29, (int)Data.self.savePassChapterI);
			Assert.True(Data.self.saveIsSkills[2]);
			Assert.Equal(0, (int)Data.self.saveCoin);
			Assert.Equal(0, (int)Data.self.savePlayers[1].level);

			// A status of 0 shows the failure tip.
			AldeniaSDKCallback.self.getCdkeyBack("{\"status\":0}");
			Assert.Contains("兑换失败", Game.Show("UiMgr/TipPanel"));
			Game.Stop();
		}

		[Fact]
		public void GetPacksListBackDefaultsToStrictUiAndMapsSpecialGifts()
		{
			TestGame.StartFresh();
			// With ShowBtUI "0" strict UI is off. The second call leaves that key out and strict
			// UI comes back on.
			AldeniaSDKCallback.self.getPacksListBack("{\"param\":{\"ShowBannerPlayer1\":\"0\",\"ShowBannerPlayer2\":\"1\",\"ShowBannerPet\":\"0\",\"ShowBannerVIP0\":\"0\",\"ShowBtUI\":\"0\"}}");
			Assert.False(Data.isStrictUI);
			Assert.False(UiMgr.self.isShowBannerPlayer1);
			Assert.True(UiMgr.self.isShowBannerPlayer2);
			// SpecialGiftBox entry "1_1_4_70" turns the wing sale bag on with at most 4 showings
			// and a probability of 70.
			AldeniaSDKCallback.self.getPacksListBack("{\"param\":{\"ShowBannerPlayer1\":\"0\",\"ShowBannerPlayer2\":\"0\",\"ShowBannerPet\":\"0\",\"ShowBannerVIP0\":\"0\",\"SpecialGiftBox\":\"1_1_4_70,5_0_1_1\"}}");
			Assert.True(Data.isStrictUI);
			Assert.True(UiMgr.self.isShowSaleBagWing);
			Assert.Equal(4, Data.self.saleBagShowMaxTimesWing);
			Assert.Equal(70, Data.self.saleBagWingProbability);
			Game.Stop();
		}
	}
}
