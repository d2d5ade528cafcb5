/*
 * Plays the hero, weapon, wing, pet and chapter screens through tapped UI paths and checks what
 * each tap spends, saves to PlayerPrefs, shows and offers. Most tests begin with OpenHeroSelect,
 * then move from screen to screen with Game.Command and read panels back through Game.Show.
 * Shortfalls are checked to spend nothing and to open either a tip or a purchase offer. Each test
 * ends with Game.Stop.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class HeroScreensTests
	{
		// A save past the first chapters (no tutorial), then the hero select screen as the start button opens it.
		static void OpenHeroSelect(int coin, int diamond = 0)
		{
			TestGame.StartFresh();
			Data.self.savePassChapterI = 1;
			Data.self.saveCoin = coin;
			Data.self.saveDiamond = diamond;
			Game.Command("tap UiMgr/StartPanel/Start");
			TestGame.CloseOffers();
			Game.Command("tap UiMgr/SelectRolePanel/Roles/Role0");
		}

		/// <summary>
		/// Reads activeness from the "(active)" marker in Game.Show's text for that path, so it
		/// depends on that text format.
		/// </summary>
		static bool Active(string path)
		{
			return Game.Show(path).Contains("(active)");
		}

		[Fact]
		public void HeroSelectMovesBetweenHeroesAndTheUpgradeSpendsCoinsSavesAndShowsThePower()
		{
			OpenHeroSelect(200);
			Assert.True(Active("UiMgr/SelectRolePanel"));
			// Right moves the selection from hero 0 to hero 2 and Left brings it back, so both
			// arrows are seen changing curPlayerI.
			Assert.Equal(0, Data.self.curPlayerI);
			Game.Command("tap UiMgr/SelectRolePanel/LRBtn/Right");
			Assert.Equal(2, Data.self.curPlayerI);
			Game.Command("tap UiMgr/SelectRolePanel/LRBtn/Left");
			Assert.Equal(0, Data.self.curPlayerI);
			// A slow drag across the heroes, short of a swipe, moves none and replays no voice.
			SelectRolePanel.Roles roles = UiMgr.self.selectRolePanel.roles;
			// The touch moves 40 pixels between SetBeginDrag and SetDrag, too little for a swipe;
			// the voice is stopped just before SetDrag, so a still-stopped source shows the drag
			// started none.
			Game.Command("touch 500 300");
			roles.SetBeginDrag(null);
			Game.Command("touch 540 300");
			Data.self.speakAS.Stop();
			roles.SetDrag(null);
			Assert.Equal(0, Data.self.curPlayerI);
			Assert.False(Data.self.speakAS.isPlaying);
			Game.Command("touch off");

			int power = UiMgr.self.playerStats[0].FightingPower;
			Game.Command("tap UiMgr/SelectRolePanel/AdvanceBtn");
			Game.Command("tap UiMgr/RoleUpgrade/BtnCtl/Upgrade");
			// The step from level 1 to 2 costs 125, so 200 coins leave 75.
			Assert.Equal(75, (int)Data.self.saveCoin);
			Assert.Equal(2, PlayerPrefs.GetInt("Player0Level"));
			// The upgrade also sends a log line whose ConsumeHeroId starts with 4_ and the hero's
			// item id.
			Assert.Contains(Java.LogAPI.sent, l => l.Contains("\"ConsumeHeroId\":\"4_" + UiMgr.self.selectRolePanel.PlayerItemId[0] + "_"));
			Assert.True(UiMgr.self.playerStats[0].FightingPower > power);
			// The screen shows the new level and power.
			string screen = Game.Show("UiMgr/RoleUpgrade");
			Assert.Contains("Level: 等级：2", screen);
			Assert.Contains("Power: 战斗力：" + UiMgr.self.playerStats[0].FightingPower, screen);
			Assert.True(Active("UiMgr/UpPanel"));
			// UpPanel is up right after the upgrade and hidden once 150 frames have run.
			Game.Command("frames 150");
			Assert.False(Active("UiMgr/UpPanel"));

			// With 75 coins the next upgrade opens the 4000-coin offer; Sure buys nothing here, so
			// coins, level and payment count stay unchanged, and OneKey adds nothing either.
			Game.Command("tap UiMgr/RoleUpgrade/BtnCtl/Upgrade");
			Assert.Contains("购买 4000", Game.Show("UiMgr/SecondSurePanel"));
			Game.Command("tap UiMgr/SecondSurePanel/Sure");
			Game.Command("tap UiMgr/RoleUpgrade/BtnCtl/OneKey");
			Assert.Equal(75, (int)Data.self.saveCoin);
			Assert.Equal(2, (int)Data.self.savePlayers[0].level);
			Assert.Equal(0, (int)Data.self.savePayNum);
			Game.Stop();
		}

		[Fact]
		public void HeroSelectTurnsMultiTouchOffEachTimeItOpens()
		{
			OpenHeroSelect(0);
			Game.Command("tap UiMgr/SelectRolePanel/Back");
			Assert.True(Input.multiTouchEnabled);
			// The start screen's intro shows Start again.
			TestGame.CloseOffers();
			// The assertion fails if Start never turns active within FramesUntil's wait.
			Assert.True(TestGame.FramesUntil(() => UiMgr.self.startPanel.transform.Find("Start").gameObject.activeSelf));
			Game.Command("tap UiMgr/StartPanel/Start");
			Assert.False(Input.multiTouchEnabled);
			Game.Stop();
		}

		[Fact]
		public void FromTheSwitchLevelTheHeroUpgradePaysDiamondsAndOffersTheSmallestPackThatCovers()
		{
			OpenHeroSelect(100000, 60);
			// Level 20 is where the cost switches from coins to diamonds: 50 diamonds take 60 to
			// 10, and the 100000 coins are untouched.
			Data.self.savePlayers[0].level = 20;
			Game.Command("tap UiMgr/SelectRolePanel/AdvanceBtn");
			Assert.Contains("Cost: 50", Game.Show("UiMgr/RoleUpgrade"));
			Game.Command("tap UiMgr/RoleUpgrade/BtnCtl/Upgrade");
			Assert.Equal(21, PlayerPrefs.GetInt("Player0Level"));
			Assert.Equal(10, (int)Data.self.saveDiamond);
			Assert.Equal(100000, (int)Data.self.saveCoin);
			Assert.Contains("Cost: 60", Game.Show("UiMgr/RoleUpgrade"));

			// 60 diamonds are needed at level 21, 50 are missing: the 60-diamond pack (6 yuan) covers it.
			Game.Command("tap UiMgr/RoleUpgrade/BtnCtl/Upgrade");
			string offer = Game.Show("UiMgr/SecondSurePanel");
			Assert.Contains("钻石不足", offer);
			Assert.Contains("购买 60", offer);
			Assert.Contains("payNum: 6", offer);
			Game.Stop();
		}

		[Fact]
		public void WeaponIntensifyAdvanceAndOneKeyAdvanceMoveLevelAndIndexAndSave()
		{
			OpenHeroSelect(1000, 70);
			// Weapon level 4 is one below the top of its band: Intensify takes it to 5 for 250
			// coins (1000 to 750), after which only Advance is offered.
			Data.self.savePlayers[0].weaponsLevel = 4;
			Game.Command("tap UiMgr/SelectRolePanel/Weapon/New0");
			Assert.True(Active("UiMgr/WeaponUpPanel"));

			Game.Command("tap UiMgr/WeaponUpPanel/IntensifyAndAdvance/Intensify");
			Assert.Equal(5, PlayerPrefs.GetInt("Player0WeaponsLevel"));
			Assert.Equal(750, (int)Data.self.saveCoin);
			// The last level of the band is advanced with diamonds: the screen shows that cost instead.
			string screen = Game.Show("UiMgr/WeaponUpPanel");
			Assert.Contains("AdvanceCost: 10", screen);
			Assert.DoesNotContain("IntensifyCost", screen);
			// Advance costs 10 diamonds (70 to 60), moves the level to 6 and sets weapon index 1.
			Game.Command("tap UiMgr/WeaponUpPanel/IntensifyAndAdvance/Advance");
			Assert.Equal(6, PlayerPrefs.GetInt("Player0WeaponsLevel"));
			Assert.Equal(1, PlayerPrefs.GetInt("Player0WeaponI"));
			Assert.Equal(60, (int)Data.self.saveDiamond);
			// OneKey then climbs from 6 to 11 and through one more advance to index 2, using up
			// the remaining 60 diamonds.
			Game.Command("tap UiMgr/WeaponUpPanel/IntensifyAndAdvance/OneKey");
			Assert.Equal(11, PlayerPrefs.GetInt("Player0WeaponsLevel"));
			Assert.Equal(2, PlayerPrefs.GetInt("Player0WeaponI"));
			Assert.Equal(0, (int)Data.self.saveDiamond);
			// Power is checked against (hp / 2 + 30 + 12 + 15) × 2, the terms at weapon level 11
			// with no wing or pet owned.
			Assert.Equal(UiMgr.self.playerStats[0].FightingPower, (int)((UiMgr.self.playerStats[0].curHp * .5f + 30 + 12 + 15) * 2));

			// With 0 diamonds, a further OneKey only opens the diamond offer and the level stays
			// 11.
			Game.Command("tap UiMgr/WeaponUpPanel/IntensifyAndAdvance/OneKey");
			Assert.Contains("钻石不足", Game.Show("UiMgr/SecondSurePanel"));
			Assert.Equal(11, (int)Data.self.savePlayers[0].weaponsLevel);
			Game.Stop();
		}

		[Fact]
		public void WingSelectEquipsAndSavesTheUpgradeSpendsCoinsAndFeathersAndALockedWingGoesToBilling()
		{
			OpenHeroSelect(1000);
			// Wing 1 is owned at stage 1, and feather slot 0 holds 3, exactly what its first
			// upgrade needs, so that upgrade leaves 0.
			Data.self.saveNormalWings[1].stageLevel = 1;
			Data.self.saveOrderWingDebs[0] = 3;
			string[] wings = { "铁羽", "恶魔之影", "红莲业火", "断罪血翼", "神圣天使" };
			// Past the first chapter the wing screen opens with a wing from 1 to 4 preselected
			Game.Command("tap UiMgr/SelectRolePanel/Next");
			TestGame.CloseOffers();
			int preselected = Data.self.savePlayers[0].normalWingI;
			Assert.InRange(preselected, 1, 4);
			Assert.Contains("Name: " + wings[preselected], Game.Show("UiMgr/WingUpPanel"));
			// Tapping Wing2 first makes the Wing1 tap a real change even when wing 1 was the one
			// preselected.
			Game.Command("tap UiMgr/WingUpPanel/WingSelect/Btns/Wing2");
			Game.Command("tap UiMgr/WingUpPanel/WingSelect/Btns/Wing1");
			Assert.Equal(1, PlayerPrefs.GetInt("Player0NormalWingI"));
			// The owned wing shows its upgrade costs and nothing of a locked wing's price
			string screen = Game.Show("UiMgr/WingUpPanel");
			Assert.Contains("Name: 恶魔之影", screen);
			Assert.Contains("Coins: 300", screen);
			Assert.Contains("Feathers: 升级所需:3", screen);
			Assert.DoesNotContain("Price:", screen);

			// The upgrade screen shows level, power and costs; the upgrade spends coins and feathers
			Game.Command("tap UiMgr/WingUpPanel/BtnAndNeed/Intensify");
			string upgrade = Game.Show("UiMgr/WingUpgrade");
			Assert.Contains("等级：1", upgrade);
			Assert.Contains("战斗力：" + UiMgr.self.playerStats[0].FightingPower, upgrade);
			Assert.Contains("Coins: 300", upgrade);
			Assert.Contains("Feathers: 3", upgrade);
			// The upgrade takes wing 1 from stage 1 to 2 for 300 coins (1000 to 700) and all 3
			// feathers; the next step then shows 400 and 4.
			Game.Command("tap UiMgr/WingUpgrade/UpgradeNeed/Upgrade");
			Assert.Equal(2, PlayerPrefs.GetInt("NormalWing1StageLevel"));
			Assert.Equal(700, (int)Data.self.saveCoin);
			Assert.Equal(0, (int)Data.self.saveOrderWingDebs[0]);
			upgrade = Game.Show("UiMgr/WingUpgrade");
			Assert.Contains("等级：2", upgrade);
			// 174 plus twice wing 1's attack at level 2 (16)
			Assert.Contains("战斗力：206", upgrade);
			Assert.Contains("Coins: 400", upgrade);
			Assert.Contains("Feathers: 4", upgrade);

			Game.Command("tap UiMgr/WingUpgrade/Close");
			Assert.Contains("Coins: 400", Game.Show("UiMgr/WingUpPanel"));
			// A locked wing shows its price only, and its button goes to billing
			Game.Command("tap UiMgr/WingUpPanel/WingSelect/Btns/Wing3");
			screen = Game.Show("UiMgr/WingUpPanel");
			Assert.Contains("Price: 12", screen);
			Assert.DoesNotContain("Coins:", screen);
			// Nothing is bought here, so the locked wing stays at stage 0 and no payment is
			// counted.
			Game.Command("tap UiMgr/WingUpPanel/BtnAndNeed/Intensify");
			Assert.Equal(0, (int)Data.self.saveNormalWings[3].stageLevel);
			Assert.Equal(0, (int)Data.self.savePayNum);

			// Next with the locked wing offers it; Sure goes on to chapter select without it
			Game.Command("tap UiMgr/WingUpPanel/Next");
			Assert.Contains("购买翅膀 断罪血翼", Game.Show("UiMgr/TipMessage"));
			Game.Command("tap UiMgr/TipMessage/Sure");
			Assert.True(Active("UiMgr/CapterPanel"));
			// The locked wing is not left equipped: hero 0's wing index is -1 once chapter select
			// opens.
			Assert.Equal(-1, (int)Data.self.savePlayers[0].normalWingI);
			Game.Stop();
		}

		[Fact]
		public void PetCarouselAdvanceSpendsFoodAndCoinsGotoFightDeploysAndSummonGoesToBilling()
		{
			OpenHeroSelect(1000);
			Data.self.savePetLevels[1] = 1;
			// Pet 1 is at level 1 with 3 food, one more than the 2 its upgrade needs.
			Data.self.savePetFood = 3;
			// The wing screen's pet opens the pets
			Game.Command("tap UiMgr/SelectRolePanel/Next");
			TestGame.CloseOffers();
			Game.Command("tap UiMgr/WingUpPanel/Pet");
			TestGame.CloseOffers();
			Game.Command("tap UiMgr/PetPanel/MidPetCtl/Right");
			Assert.Equal(1, UiMgr.self.petSelect);
			// hero 0 hp 120, plus pet 1 (hp 50 + 20 a level) at level 1
			string pets = Game.Show("UiMgr/PetPanel");
			Assert.Contains("Food: 升级所需:2", pets);
			Assert.Contains("Cost: 700", pets);
			Assert.Contains("Hp: 190", pets);

			// The upgrade spends 700 coins (1000 to 300) and 2 food (3 to 1); at level 2 the next
			// step costs 900 and hp rises by 20 to 210.
			Game.Command("tap UiMgr/PetPanel/SummonOrUpgrade/Upgrade");
			Assert.Equal(2, PlayerPrefs.GetInt("PetLevels1"));
			Assert.Equal(300, (int)Data.self.saveCoin);
			Assert.Equal(1, (int)Data.self.savePetFood);
			pets = Game.Show("UiMgr/PetPanel");
			Assert.Contains("Cost: 900", pets);
			Assert.Contains("Hp: 210", pets);
			// Unity's == reports a destroyed object as null, so the later check shows that
			// deploying pet 1 destroyed this model.
			Transform shownPet = UiMgr.self.transform.Find("WingUpPanel/Pet/PetPos").GetChild(0);
			Game.Command("tap UiMgr/PetPanel/Fight/GoToFight");
			Assert.Equal(1, (int)Data.self.savePetI);
			// The wing screen below shows the deployed pet in place of the one it showed
			Assert.True(shownPet == null);

			// Pet 2 is at level 0; its screen shows Amount: 10 and Summon, which buys nothing
			// here, so it stays at level 0 and no payment is counted.
			Game.Command("tap UiMgr/PetPanel/MidPetCtl/Right");
			Assert.Contains("Amount: 10", Game.Show("UiMgr/PetPanel"));
			Game.Command("tap UiMgr/PetPanel/SummonOrUpgrade/Summon");
			Assert.Equal(0, (int)Data.self.savePetLevels[2]);
			Assert.Equal(0, (int)Data.self.savePayNum);
			Game.Stop();
		}

		[Fact]
		public void BeforeAChapterTooLittlePowerShowsBeStrongElseTheChapterLoadStarts()
		{
			OpenHeroSelect(0);
			TestGame.ToChapterSelect();
			// Chapter 11 is locked: its button refuses the tap.
			Game.Command("tap UiMgr/CapterPanel/Capter/Chapters/Chapter11/Button");
			Assert.False(Active("UiMgr/SelectPetPanel"));
			// Chapter 3, the next one, needs 220 power; the hero has 174.
			Game.Command("tap UiMgr/CapterPanel/Capter/Chapters/Chapter3/Button");
			Game.Command("tap UiMgr/SelectPetPanel/GoPlay");
			Assert.True(Active("UiMgr/SelectPetPanel/BeStrong"));
			Assert.False(Data.self.isInMainAttack);

			Game.Command("tap UiMgr/SelectPetPanel/BeStrong/Close");
			Game.Command("tap UiMgr/SelectPetPanel/Back");
			Game.Command("tap UiMgr/CapterPanel/Capter/Chapters/Chapter2/Button");
			Game.Command("tap UiMgr/SelectPetPanel/GoPlay");
			Assert.True(Data.self.isInMainAttack);
			// Chapter2 (index 1, already passed) starts and sets the current chapter to 1.
			Assert.Equal(1, Data.self.curChapterI);
			Game.Stop();
		}

		[Fact]
		public void PetSelectBeforeAChapterShowsTheHpWithThePickedPet()
		{
			OpenHeroSelect(0);
			TestGame.ToChapterSelect();
			Game.Command("tap UiMgr/CapterPanel/Capter/Chapters/Chapter2/Button");
			Game.Command("tap UiMgr/SelectPetPanel/SelectBtn/Pet1");
			// hero 0 hp 120, plus pet 1 (hp 50 + 20 a level) at its next level, 1
			Assert.Equal("190", SelectPetPanel.self.nhpText.text);
			Game.Stop();
		}

		[Fact]
		public void ShortOfFoodFeathersOrCoinsTheScreensOfferWhatTheResultCodeSays()
		{
			OpenHeroSelect(1000);
			Data.self.savePetLevels[0] = 1;
			Data.self.saveNormalWings[1].stageLevel = 1;
			Game.Command("tap UiMgr/SelectRolePanel/Next");
			TestGame.CloseOffers();
			Game.Command("tap UiMgr/WingUpPanel/Pet");
			TestGame.CloseOffers();
			// Food runs short while 1000 coins suffice, which brings only a tip; with food given
			// and coins at 0, the coin shortage opens the coin offer instead.
			Game.Command("tap UiMgr/PetPanel/SummonOrUpgrade/Upgrade");
			Assert.Contains("口粮不足", Game.Show("UiMgr/TipMessage"));
			Game.Command("tap UiMgr/TipMessage/Close");
			Data.self.savePetFood = 10;
			Data.self.saveCoin = 0;
			Game.Command("tap UiMgr/PetPanel/SummonOrUpgrade/Upgrade");
			Assert.Contains("金币不足", Game.Show("UiMgr/SecondSurePanel"));
			Game.Command("tap UiMgr/SecondSurePanel/Close");
			Game.Command("tap UiMgr/PetPanel/Back");

			// Back on the wing screen: wing 1 and its upgrade
			Game.Command("tap UiMgr/WingUpPanel/WingSelect/Btns/Wing2");
			Game.Command("tap UiMgr/WingUpPanel/WingSelect/Btns/Wing1");
			Game.Command("tap UiMgr/WingUpPanel/BtnAndNeed/Intensify");
			// The wing upgrade behaves the same way: 0 coins opens the coin offer, and with 1000
			// coins the feather shortage brings a tip.
			Game.Command("tap UiMgr/WingUpgrade/UpgradeNeed/Upgrade");
			Assert.Contains("金币不足", Game.Show("UiMgr/SecondSurePanel"));
			Game.Command("tap UiMgr/SecondSurePanel/Close");
			Data.self.saveCoin = 1000;
			Game.Command("tap UiMgr/WingUpgrade/UpgradeNeed/Upgrade");
			Assert.Contains("羽毛不足", Game.Show("UiMgr/TipMessage"));
			Assert.Equal(1, (int)Data.self.saveNormalWings[1].stageLevel);
			Assert.Equal(10, (int)Data.self.savePetFood);
			Assert.Equal(1000, (int)Data.self.saveCoin);
			Game.Stop();
		}

		[Fact]
		public void APaidCoinPackIsGrantedOnceAndTheUpgradeItWasBoughtForIsSaved()
		{
			OpenHeroSelect(0);
			Game.Command("tap UiMgr/SelectRolePanel/AdvanceBtn");
			Game.Command("tap UiMgr/RoleUpgrade/BtnCtl/Upgrade");
			// Billing is set to answer paid only after the offer is open, so Sure buys the pack.
			Java.PaymentJoy.answerPaid = true;
			Game.Command("tap UiMgr/SecondSurePanel/Sure");
			Assert.Equal(1, (int)Data.self.savePayNum);
			// After the restart the save holds 4000 minus the 125 upgrade cost and level 2: the
			// pack was granted once, and the upgrade completed and was saved.
			TestGame.Restart();
			Assert.Equal(4000 - 125, (int)Data.self.saveCoin);
			Assert.Equal(2, (int)Data.self.savePlayers[0].level);
			Game.Stop();
		}

		[Fact]
		public void PowerAddsWeaponLevelOwnedWingsAndOwnedPetsOnly()
		{
			TestGame.StartFresh();
			UiMgr ui = UiMgr.self;
			ui.setFightingPower();
			// hp 120 / 2 + attack 10 + defense 12 + arp 5, times 2; wings and pets at level 0 are not owned
			Assert.Equal(174, ui.playerStats[0].FightingPower);
			Data.self.savePlayers[0].weaponsLevel = 3;
			Data.self.saveNormalWings[1].stageLevel = 1;
			Data.self.savePetLevels[0] = 1;
			Data.self.savePetLevels[1] = 2;
			ui.setFightingPower();
			// + weapon (attack 4, arp 2), wing 1 attack 13, pet 0 attack 15, pet 1 hp 90
			Assert.Equal(174 + 2 * (4 + 2 + 13 + 15 + 45), ui.playerStats[0].FightingPower);
			Assert.Equal(2 * (105 + 38 + 12 + 5), ui.playerStats[1].FightingPower);
			Game.Stop();
		}
	}
}
