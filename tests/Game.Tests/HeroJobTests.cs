/*
 * Drives hero jobs through the game's own UI: summoning, enchanting, upgrading, selling, locking,
 * the storehouse, inn filters, party and deck line-ups, passives, base grades and skill levels.
 * Each test starts a new commander with EnterLobby, then clicks widget ids through Host and
 * presses prefab messages through Press. Results are read back from Main's managers and from NGUI
 * labels found by id. Tests that need a fixed outcome set Host.Server.Random to HighestRolls,
 * LowestRolls or LuckyRolls before summoning. Messages shown to the player land in Seen, so each
 * check first clears it or takes a mark for ToldSince.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroJobTests : GameTest
{
	/// <summary>
	/// Widget ids of the lobby and window buttons. InnFirstDeck + n is deck n + 1, so InnFirstDeck
	/// + 1 selects the second preset.
	/// </summary>
	const int Portal = 6101, Inn = 6103, MakingRoom = 6104, SpecialSummon = 6188;
	const int InnGrid = 9806, InnClose = 9802, InnPartySlot = 9810, InnSellHero = 9826, InnExpand = 9829;
	const int InnDeckMode = 9856, InnFirstDeck = 9870, DeckGrid = 9891;
	const int EnchantGrid = 2906, EnchantPrice = 2933, EnchantGo = 2934;
	const int SellGrid = 1506, SellPrice = 1533, SellGo = 1534;

	/// <summary>
	/// Gold and Jewel read the live controllers, so a value saved before an action minus the value
	/// after it is the amount spent.
	/// </summary>
	static long Gold { get { return Main.st_UserData.m_GoldController.m_iValue; } }
	static long Jewel { get { return Main.st_UserData.m_JewelController.m_iValue; } }
	/// <summary>
	/// The count of summon stones held for one table index: 0 for the starting stone, and the black
	/// feather's summon type for feathers.
	/// </summary>
	static int Stones(int tier) { return Main.st_GameTableManager.Find_SUT_Table(tier).m_iCount; }
	static CharInvenData Hero(int uid) { return Main.st_CharacterManager.FindInvenChar(uid); }
	static int HeroCount { get { return Main.st_CharacterManager.m_CharInven.Count; } }
	static CharCardInfoSlot Card { get { return Main.st_INNWindowManager.m_CharCardInfoSlot; } }
	/// <summary>
	/// Turns a shown number back into an int by dropping its thousands separators, so "11,180"
	/// gives 11180.
	/// </summary>
	static int Label(int id) { return int.Parse(NGUI_IDManager.FindInID<UILabel>(id).text.Replace(",", "")); }

	/// <summary>The shown hero rows of a window's list (the children of its grid), by unique index.</summary>
	static InnCharListSlot[] Rows(int gridId)
	{
		// Unity's GetComponentsInChildren without includeInactive returns only active rows. Slots
		// that hold no hero are dropped so that empty cells are not counted.
		return NGUI_IDManager.FindInID<Transform>(gridId).GetComponentsInChildren<InnCharListSlot>()
			.Where(s => s.m_charInvenData != null).ToArray();
	}

	static LobbyCharSlot PartySlot(int i) { return NGUI_IDManager.FindInID<LobbyCharSlot>(InnPartySlot + i); }
	/// <summary>
	/// An empty party slot reads as -1, which lets a line-up be compared as a plain int array (see
	/// the deck test).
	/// </summary>
	static int SlotUid(int i) { return PartySlot(i).m_pCharInvenData == null ? -1 : (int)PartySlot(i).m_pCharInvenData.uniqueIndex; }

	/// <summary>Highest dice whose every chance comes up: a special summon gives grade 7, the table's last hero, the Paladin.</summary>
	sealed class LuckyRolls : HighestRolls
	{
		/// <summary>
		/// Unlike HighestRolls' 0.999, a NextDouble of 0.0 passes every chance check, while the
		/// integer rolls still pick the highest grade and the last hero.
		/// </summary>
		public override double NextDouble() { return 0.0; }
	}

	/// <summary>
	/// Sorted ascending so the grid's child order never matters in a comparison.
	/// </summary>
	static int[] RowUids(int gridId) { return Rows(gridId).Select(s => (int)s.m_charInvenData.uniqueIndex).OrderBy(u => u).ToArray(); }

	/// <summary>Taps the hero's card in a window's list.</summary>
	void Pick(int gridId, int uid)
	{
		// First throws when the hero is not offered in that grid, so a pick also checks that the
		// hero is listed.
		Press(Rows(gridId).First(s => (int)s.m_charInvenData.uniqueIndex == uid), "ClickChar");
	}

	/// <summary>The new heroes since the given count, newest last.</summary>
	static CharInvenData[] NewHeroes(int before) { return Main.st_CharacterManager.m_CharInven.Skip(before).ToArray(); }

	/// <summary>Spends the new commander's one summon stone on an instant summon; the new hero's unique index.</summary>
	int InstantSummonFromTheStone()
	{
		// Counting before the summon lets NewHeroes find what it added; Single fails if the summon
		// gave no hero or more than one.
		int before = HeroCount;
		Host.Click(Portal);
		Host.Click((int)UI_OBJ_LIST.SUMMON_INSTANT_BUTTON);
		Host.Click((int)UI_OBJ_LIST.SUMMON_CLOSE_BUTTON);
		return (int)NewHeroes(before).Single().uniqueIndex;
	}

	/// <summary>Special summons (100 jewels each) and unlocks the heroes the auto lock locked; their unique indexes.</summary>
	int[] SpecialSummons(int count)
	{
		int before = HeroCount;
		Host.Click(SpecialSummon);
		for (int i = 0; i < count; ++i)
			Host.Click(1803);
		Host.Click(1801);
		// The new ids are read before the inn opens, from the heroes appended to the inventory.
		int[] uids = NewHeroes(before).Select(h => (int)h.uniqueIndex).ToArray();
		Host.Click(Inn);
		// byState 1 is the locked state; the same toggle-then-lock pair that locks a hero clears
		// the lock here, so the enchant and sell windows can offer these heroes.
		foreach (int uid in uids.Where(u => (int)Hero(u).byState == 1))
		{
			Pick(InnGrid, uid);
			Press(Card.m_LockToggle, "OnClick");
			Press(Card, "ClickLockBtn");
		}
		// 9802 is the inn's close button (InnClose).
		Host.Click(9802);
		return uids;
	}

	/// <summary>From the inn: the target's card, its enchant window, the resources tapped, then the enchant button.</summary>
	void Enchant(int target, params int[] resources)
	{
		// Every resource must appear in the enchant grid, or the Pick call throws.
		Host.Click(Inn);
		Pick(InnGrid, target);
		Press(Card, "ClickEnchantBtn");
		foreach (int uid in resources)
			Pick(EnchantGrid, uid);
		Host.Click(EnchantGo);
	}

	[Fact]
	public void AStoneSummonArrivesWhenSkippedForGold()
	{
		EnterLobby("Summoner");
		long gold = Gold;
		int heroes = HeroCount;

		Host.Click(Portal);
		Assert.True(Main.st_SummonWindowManager.m_isVisible);
		Host.Click((int)UI_OBJ_LIST.BUTTON_START_SUMMON);

		// Starting a stone summon spends the only stone and sets a timer of about ten minutes.
		Assert.Equal(SummonState.Summoning, Main.st_SummonManager.m_SummonState);
		Assert.Equal(0, Stones(0));
		Assert.InRange(Main.st_SummonManager.m_LeftSummonTime, 590, 600);

		// The arrive button before the time is up: the server keeps the summon going.
		Host.Click(6111);
		Assert.Equal(heroes, HeroCount);
		Assert.Equal(SummonState.Summoning, Main.st_SummonManager.m_SummonState);

		Host.Click((int)UI_OBJ_LIST.MNG_SUMMON_SKIP_BUTTON);

		// With 590 to 600 seconds left, the charge is 295 + 1 = 296 up to 300 + 1 = 301 gold.
		Assert.InRange(gold - Gold, 296, 301);   // half the seconds left, plus one
		Assert.Equal(heroes + 1, HeroCount);
		// A stone summon gives a grade 1 hero with no experience.
		CharInvenData hero = NewHeroes(heroes).Single();
		Assert.Equal(1, (int)hero.grade);
		Assert.Equal(0, (int)hero.exp);
		Assert.Equal(SummonState.None, Main.st_SummonManager.m_SummonState);
		Assert.True(Main.st_CharCardWindow.m_isVisible);
	}

	[Fact]
	public void TheLobbyCountsTheHeroOfAnInstantSummon()
	{
		EnterLobby("Counter");
		InstantSummonFromTheStone();
		// The label is the hero count over the inn's capacity. After one expansion it reads "1 /
		// 201" (see the expansion test).
		Assert.Equal(string.Format("{0} / 200", HeroCount), NGUI_IDManager.FindInID<UILabel>(6142).text);
	}

	[Fact]
	public void AStoneSummonIsClaimedFromTheLobbyWhenItsTimeIsUp()
	{
		EnterLobby("Waiter");
		int heroes = HeroCount;
		Host.Click(Portal);
		Host.Click((int)UI_OBJ_LIST.BUTTON_START_SUMMON);
		Host.Click((int)UI_OBJ_LIST.SUMMON_CLOSE_BUTTON);

		// The wood feather's ten minutes pass, and one more, for the server and for the game's clock.
		Host.Server.PassTime(System.TimeSpan.FromMinutes(11));
		// The server's clock and the game's own clock are moved separately: 11 minutes is 660
		// seconds.
		Main.m_CurrentServerTime += 660;
		// A few frames let the summon manager see the time is up and show the arrive button
		// (6111).
		Host.Frames(10);
		Assert.Equal(SummonState.SummonLeftTimeEnd, Main.st_SummonManager.m_SummonState);
		Assert.True(NGUI_IDManager.FindInID<Transform>(6111).gameObject.activeSelf);

		Host.Click(6111);
		CharInvenData hero = NewHeroes(heroes).Single();
		Assert.Equal(1, (int)hero.grade);
		Assert.True(Main.st_CharCardWindow.m_isVisible);
		Assert.Equal(SummonState.None, Main.st_SummonManager.m_SummonState);
		Assert.False(NGUI_IDManager.FindInID<Transform>(6111).gameObject.activeSelf);
	}

	[Fact]
	public void InstantSummonsSpendGoldAndAStoneAndNeedOne()
	{
		EnterLobby("Instant");
		long gold = Gold;
		int heroes = HeroCount;
		Host.Click(Portal);

		// One stone, so summon-all summons one hero at ten times the instant price (Wood Feather: 2 / 2 + 1 = 2).
		Host.Click((int)UI_OBJ_LIST.SUMMON_INSTANT_ALL);

		// 20 gold is ten times the instant price of 2, taken for the one hero the single stone
		// allows.
		Assert.Equal(20, gold - Gold);
		Assert.Equal(0, Stones(0));
		Assert.True(Main.st_SummonAllResultWindow.m_isVisible);
		CharInvenData hero = Assert.Single(Main.st_SummonAllResultWindow.m_SummonCharList);
		Assert.Same(hero, NewHeroes(heroes).Single());

		// No stone left: every summon button says so (a passing note) and nothing is spent.
		gold = Gold;
		// Seen is cleared before each button so every refusal is checked on its own.
		foreach (int button in new[] { (int)UI_OBJ_LIST.SUMMON_INSTANT_BUTTON, (int)UI_OBJ_LIST.BUTTON_START_SUMMON, (int)UI_OBJ_LIST.SUMMON_INSTANT_ALL })
		{
			Seen.Clear();
			Host.Click(button);
			Assert.Contains(ErrorList.GetErrorText(122), string.Join("\n", Seen));
		}
		Assert.Equal(gold, Gold);
		Assert.Equal(heroes + 1, HeroCount);
		Assert.Equal(SummonState.None, Main.st_SummonManager.m_SummonState);
	}

	[Fact]
	public void SpecialSummonsCostJewelsUntilTheyRunOut()
	{
		EnterLobby("Special");
		// A new commander starts with 1,000 jewels: ten special summons at 100 each spend them
		// all.
		Assert.Equal(1000, Jewel);
		int heroes = HeroCount;

		Host.Click(SpecialSummon);
		for (int i = 0; i < 10; ++i)
			Host.Click(1803);

		Assert.Equal(0, Jewel);
		CharInvenData[] got = NewHeroes(heroes);
		Assert.Equal(10, got.Length);
		// Special summons give grades 4 to 7 only.
		Assert.All(got, h => Assert.InRange((int)h.grade, 4, 7));
		// The auto lock option locks every hero of grade 5 and up.
		Assert.All(got, h => Assert.Equal((int)h.grade >= 5 ? 1 : 0, (int)h.byState));

		Seen.Clear();
		Host.Click(1803);
		// The eleventh summon, with no jewels left, is refused with text 123 and adds no hero.
		Assert.Contains(ErrorList.GetErrorText(123), string.Join("\n", Seen));
		Assert.Equal(heroes + 10, HeroCount);
	}

	[Fact]
	public void AutoSellSellsTheSpecialSummonsItAlsoLocked()
	{
		EnterLobby("AutoSeller");
		int heroes = HeroCount;
		long gold = Gold;
		Host.Server.Random = new HighestRolls();   // grade 6 only
		Host.Click(SpecialSummon);
		Host.Click(1807);   // auto-sell up to grade 6: every special summon
		for (int i = 0; i < 10; ++i)
			Host.Click(1803);

		// The tenth hero makes the sale, the heroes of grade 5 and up (locked by the auto lock) with it.
		Assert.Equal(heroes, HeroCount);
		Assert.True(Gold > gold);
		Assert.Empty(Main.st_SellCharWindow.m_ResourceCharList);
	}

	[Fact]
	public void ABlackFeatherMadeInTheMakingRoomGivesAHeroThreeHundredExpForThreeThousandGold()
	{
		// The black feather's summon type is also its index in the stone table.
		const int feather = (int)WEB_SUMMONTYPE.BLACK_FEATHER;
		EnterLobby("Feathered");
		int leader = (int)Main.st_CharacterManager.m_CharInven[0].uniqueIndex;
		int exp = (int)Hero(leader).exp;
		Host.Click(MakingRoom);
		// Picks the making room's black feather recipe; 2714 then makes it, after which one
		// feather is held.
		Press(NGUI_IDManager.FindInID<UIGrid>(2707).GetComponentsInChildren<MakingItemSlot>().First(s => s.m_pMIX.MakeResourceIndex == feather), "ClickBtn");
		Host.Click(2714);
		Assert.Equal(1, Stones(feather));
		Host.Click(2702);
		long gold = Gold;

		Host.Click(Inn);
		Pick(InnGrid, leader);
		int mark = Seen.Count;
		Press(Card, "ClickEnchantBlackFeatherBtn");
		// Text 316 is filled with the exp given (300), the feathers used (1) and the gold price
		// (3,000).
		Assert.True(ToldSince(mark, string.Format(ErrorList.GetErrorText(316), 300, 1, 3000)));
		Host.Click(ID.BTN_YES_NO_YES);

		Assert.Equal(exp + 300, (int)Hero(leader).exp);
		Assert.Equal(gold - 3000, Gold);
		Assert.Equal(0, Stones(feather));
	}

	[Fact]
	public void EnchantingFeedsAResourceHeroForGold()
	{
		EnterLobby("Enchanter");
		int leader = (int)Main.st_CharacterManager.m_CharInven[0].uniqueIndex;
		int resource = InstantSummonFromTheStone();
		long gold = Gold;

		Host.Click(Inn);
		Pick(InnGrid, leader);
		Seen.Clear();
		Press(Card, "ClickEnchantBlackFeatherBtn");
		Assert.Contains(ErrorList.GetErrorText(317), string.Join("\n", Seen));   // no black feathers yet
		Assert.Equal(gold, Gold);

		Press(Card, "ClickEnchantBtn");
		Assert.True(Main.st_CharEnchantWindow.m_isVisible);
		Assert.Equal(new[] { resource }, RowUids(EnchantGrid));   // the leader fights, so only the new hero is offered
		Pick(EnchantGrid, resource);
		// A picked resource leaves the offered list.
		Assert.Empty(RowUids(EnchantGrid));
		Assert.Equal(300, Label(EnchantPrice));   // a grade 1 hero gives level 5's exp (LVT) and costs as much gold

		Host.Click(EnchantGo);

		// The leader starts at 0 exp, so the 300 exp from the grade 1 resource becomes its total,
		// which is level 3.
		Assert.Equal(300, (int)Hero(leader).exp);
		Assert.Equal(3, Main.st_CharacterManager.GetLevel((int)Hero(leader).exp));
		Assert.Equal(300, gold - Gold);
		Assert.Null(Hero(resource));
		Assert.True(Main.st_CharCardWindow.m_isVisible);
	}

	[Fact]
	public void EnchantStopsAtTheGradesTopLevelWhereRubiesRaiseTheGrade()
	{
		EnterLobby("Topper");
		int leader = (int)Main.st_CharacterManager.m_CharInven[0].uniqueIndex;
		int[] resources = SpecialSummons(2);
		long gold = Gold;

		Enchant(leader, resources);
		Host.Click(2902);

		// Two heroes of grade 4-6 give more than grade 1's 2,700 exp; the price is all they give.
		Assert.Equal(2700, (int)Hero(leader).exp);
		Assert.True(gold - Gold > 2700);
		Assert.True(Main.st_CharacterManager.isMaxLevel(Hero(leader)));

		Host.Click(Inn);
		Pick(InnGrid, leader);
		Seen.Clear();
		Press(Card, "ClickEnchantBtn");
		// At the top level, enchanting is refused with text 102 and the window stays shut.
		Assert.Contains(ErrorList.GetErrorText(102), string.Join("\n", Seen));
		Assert.False(Main.st_CharEnchantWindow.m_isVisible);

		long jewel = Jewel;
		Press(Card, "ClickUpgradeBtn");
		Assert.True(Main.st_CharUpGradeWindow.m_isOpen);
		// Raising the grade with rubies costs 50 jewels, shown before the choice is confirmed.
		Assert.Equal(50, Label((int)install_window_id.LA_UPGRADE_USE_RUBY_TEXT));
		Host.Click((int)install_window_id.IM_RUBY_UPGRADE);
		Host.Click(ID.BTN_YES_NO_YES);

		Assert.Equal(2, (int)Hero(leader).grade);
		Assert.Equal(50, jewel - Jewel);
		Assert.False(Main.st_CharUpGradeWindow.m_isOpen);
		// At grade 2 the leader is no longer at its top level, so it can take exp again.
		Assert.False(Main.st_CharacterManager.isMaxLevel(Hero(leader)));
	}

	[Fact]
	public void UpgradingTakesAMaxLevelHeroOfTheSameGradeAndGold()
	{
		EnterLobby("Upgrader");
		int leader = (int)Main.st_CharacterManager.m_CharInven[0].uniqueIndex;
		int second = InstantSummonFromTheStone();
		int[] resources = SpecialSummons(4);
		Enchant(leader, resources[0], resources[1]);
		Host.Click(2902);

		// Only a hero of the same grade at its top level can be given.
		Pick(InnGrid, leader);
		Press(Card, "ClickUpgradeBtn");
		Assert.True(Main.st_CharUpGradeWindow.m_isOpen);
		Assert.Empty(RowUids((int)install_window_id.PA_GRID));
		Host.Click((int)install_window_id.BT_CLOSE);

		// Raising the second hero to its top level makes it the one hero the upgrade offers.
		Enchant(second, resources[2], resources[3]);
		Host.Click(2902);
		Pick(InnGrid, leader);
		Press(Card, "ClickUpgradeBtn");
		Assert.Equal(new[] { second }, RowUids((int)install_window_id.PA_GRID));
		Pick((int)install_window_id.PA_GRID, second);
		Assert.Equal(1000, Label((int)install_window_id.LA_ENCHANT_COST_TEXT));   // NEED_GOLD of level 10 (LVT)
		long gold = Gold;

		Host.Click((int)install_window_id.BT_UPGRADE);

		Assert.Equal(2, (int)Hero(leader).grade);
		Assert.Equal(1000, gold - Gold);
		Assert.Null(Hero(second));
		Assert.False(Main.st_CharUpGradeWindow.m_isOpen);
	}

	[Fact]
	public void SellingHeroesGivesGoldButNotForLockedOrFightingOnes()
	{
		EnterLobby("Seller");
		int hero = InstantSummonFromTheStone();
		Host.Click(Inn);
		Pick(InnGrid, hero);
		// Pressing the card's lock toggle and then its lock button locks the hero (byState 1); the
		// same pair unlocks it again below.
		Press(Card.m_LockToggle, "OnClick");
		Press(Card, "ClickLockBtn");
		Assert.Equal(1, (int)Hero(hero).byState);

		Host.Click(InnSellHero);
		Assert.True(Main.st_SellCharWindow.m_isVisible);
		Assert.Empty(RowUids(SellGrid));   // the leader fights and the new hero is locked
		Host.Click(1502);

		Press(Card.m_LockToggle, "OnClick");
		Press(Card, "ClickLockBtn");
		Assert.Equal(0, (int)Hero(hero).byState);
		Host.Click(InnSellHero);
		Pick(SellGrid, hero);
		// 500 ^ 1.5 is about 11,180.34, and the label shows 11,180.
		Assert.Equal(11180, Label(SellPrice));   // (NEED_GOLD of level 5 + exp / 4) ^ 1.5 = 500 ^ 1.5
		long gold = Gold;
		Seen.Clear();

		Host.Click(SellGo);

		Assert.Equal(11180, Gold - gold);
		Assert.Null(Hero(hero));
		// Text 140 reports the gold the sale gave.
		Assert.Contains(string.Format(ErrorList.GetErrorText(140), 11180), string.Join("\n", Seen));
		Assert.Empty(RowUids(SellGrid));
	}

	[Fact]
	public void TheHeroCardsBattlePointsShowInTheInnTheLobbyAndTheOwnFriendRow()
	{
		EnterLobby("Rated");
		// m_MYChars[0] is the hero in the party's first place.
		int uid = (int)Main.st_CharacterManager.m_MYChars[0].uniqueIndex;
		Host.Click(Inn);
		Pick(InnGrid, uid);
		string bp = Card.m_BattlePointLabel.text;
		Assert.NotEqual("0", bp);
		// The inn row shows the card's battle points after "BP ", and the lobby label 6156 shows
		// them through text 221.
		Assert.Equal("BP " + bp, Rows(InnGrid).Single(s => (int)s.m_charInvenData.uniqueIndex == uid).m_BPLabel.text);
		Assert.Equal(string.Format(ErrorList.GetErrorText(221), bp), NGUI_IDManager.FindInID<UILabel>(6156).text);
		Host.Click(9802);
		Host.Click(6106);   // the friend list's first row is the player's own
		FriendListSlot own = NGUI_IDManager.FindInID<Transform>(2206).GetComponentsInChildren<FriendListSlot>().First();
		Assert.Equal(string.Format(ErrorList.GetErrorText(221), bp), own.m_BattleRatingLabel.text);
		Assert.Equal("BP " + bp, own.m_FriendMasterCharSlot[0].m_BPLabel.text);
	}

	[Fact]
	public void TheStorehouseTakesAHeroOutOfTheInnAndGivesItBackLocked()
	{
		EnterLobby("Keeper");
		int hero = InstantSummonFromTheStone();
		Host.Click(Inn);
		Pick(InnGrid, hero);

		Press(Card, "ClickGoStoreHouseBtn");

		// Sending a hero to the storehouse sets byState 2 and takes it off the inn's list. Taking
		// it back sets byState 1, so it returns locked.
		Assert.Equal(2, (int)Hero(hero).byState);
		Assert.DoesNotContain(hero, RowUids(InnGrid));
		Host.Click(9840);
		Assert.True(Main.st_StoreHouseWindow.m_isVisible);
		Assert.Equal(new[] { hero }, RowUids(11306));

		Pick(11306, hero);
		Press(NGUI_IDManager.FindInID<CharCardInfoSlot>(11309), "ClickGoInnBtn");

		Assert.Equal(1, (int)Hero(hero).byState);
		Assert.Empty(RowUids(11306));
		Host.Click(11302);
		Assert.Contains(hero, RowUids(InnGrid));
	}

	[Fact]
	public void TheInnFiltersTheRosterByClassAndElementAndShowsTheHerosCard()
	{
		EnterLobby("Roster");
		int squire = (int)Main.st_CharacterManager.m_CharInven[0].uniqueIndex;
		Host.Server.Random = new HighestRolls();
		int acolyte = InstantSummonFromTheStone();   // the last grade 1 hero of the table: a healer of light
		Host.Click(Inn);
		Assert.Equal(new[] { squire, acolyte }, RowUids(InnGrid));

		Host.Click(9824);   // healers
		Assert.Equal(new[] { acolyte }, RowUids(InnGrid));
		Host.Click(9821);   // knights
		Assert.Equal(new[] { squire }, RowUids(InnGrid));
		// 9820 clears the class filter and 9850 the element filter: after both, both heroes show
		// again.
		Host.Click(9820);
		Host.Click(9854);   // light
		Assert.Equal(new[] { acolyte }, RowUids(InnGrid));
		Host.Click(9850);
		Assert.Equal(new[] { squire, acolyte }, RowUids(InnGrid));

		Pick(InnGrid, acolyte);
		Assert.Equal("Acolyte", Card.m_NameLabel.text);
		Assert.Equal("A young priestess who tends the wounded.", Card.m_CharStoryLabel.text);
		Assert.Equal("card_job_healer", Card.m_ArmyTypeIcon.spriteName);
		// The level label carries an empty color span after the level number.
		Assert.Equal("Lv. 1 [00FFFF][-]", Card.m_LevelLabel.text);
		Assert.Equal("0/20", Card.m_CharCardCntLabel.text);
		Assert.Equal("-", Card.m_PassiveNameLabel.text);
	}

	[Fact]
	public void ThePartyIsArrangedInTheInnAndKeptWhenItCloses()
	{
		EnterLobby("Arranger");
		int leader = (int)Main.st_CharacterManager.m_CharInven[0].uniqueIndex;
		int hero = InstantSummonFromTheStone();
		Host.Click(Inn);

		Pick(InnGrid, hero);
		Assert.Equal("여기넣기", PartySlot(1).m_ChangeBtnLabel.text);   // put here
		Press(PartySlot(1), "ClickChangeBtn");
		// Pressing the change button on an empty slot puts the picked hero there.
		Assert.Equal(new[] { leader, hero }, new[] { SlotUid(0), SlotUid(1) });

		// The hero stays picked: now it is moved, and the leader takes its place.
		Assert.Equal("여기로 이동", PartySlot(0).m_ChangeBtnLabel.text);   // move here
		Assert.Equal("빼기", PartySlot(1).m_ChangeBtnLabel.text);   // remove
		Press(PartySlot(0), "ClickChangeBtn");
		// Moving the picked hero into the occupied first slot sends the leader to the hero's old
		// slot: the two swap.
		Assert.Equal(new[] { hero, leader }, new[] { SlotUid(0), SlotUid(1) });

		Host.Click(InnClose);
		// The lobby's first party slot holds the same hero object the inn now holds.
		Assert.Same(Hero(hero), NGUI_IDManager.FindInID<LobbyCharSlot>(6170).m_pCharInvenData);   // the lobby's party
		ComeBackAsGuest();
		// The new order is read back from the server after a restart.
		Assert.Equal(hero, (int)Main.st_CharacterManager.m_MYChars[0].uniqueIndex);
		Assert.Equal(leader, (int)Main.st_CharacterManager.m_MYChars[1].uniqueIndex);
	}

	[Fact]
	public void EachDeckPresetKeepsItsOwnLineUp()
	{
		EnterLobby("Decker");
		int leader = (int)Main.st_CharacterManager.m_CharInven[0].uniqueIndex;
		int hero = InstantSummonFromTheStone();
		Host.Click(Inn);

		// Deck 1 starts from the party; the hero joins it.
		Host.Click(InnDeckMode);
		Pick(DeckGrid, hero);
		Press(PartySlot(1), "ClickChangeBtn");
		// Deck 2 starts from that line-up; the leader leaves it.
		Host.Click(InnFirstDeck + 1);
		// The slot's own hero is picked first, so the change button removes it from the deck.
		Press(PartySlot(0), "ClickChar");
		Press(PartySlot(0), "ClickChangeBtn");
		// The second preset's first slot is now empty (-1).
		Assert.Equal(new[] { -1, hero }, new[] { SlotUid(0), SlotUid(1) });

		Host.Click(InnFirstDeck);
		Assert.Equal(new[] { leader, hero }, new[] { SlotUid(0), SlotUid(1) });
		Host.Click(InnClose);

		ComeBackAsGuest();
		Host.Click(Inn);
		Host.Click(InnDeckMode);
		Host.Click(InnFirstDeck + 1);
		// Both presets are read back after a restart, each with its own line-up.
		Assert.Equal(new[] { -1, hero }, new[] { SlotUid(0), SlotUid(1) });
		Host.Click(InnFirstDeck);
		Assert.Equal(new[] { leader, hero }, new[] { SlotUid(0), SlotUid(1) });
	}

	[Fact]
	public void ALevelHundredCommanderPostsItsDeckThatAnotherPlayerSeesOnTheBoard()
	{
		EnterLobby("Poster");
		// The helper leaves the inn open with the raised leader's card shown; 9842 opens the deck
		// message window from there.
		CharInvenData leader = RaiseToLevelHundred(Main.st_CharacterManager.m_CharInven[0]);
		Host.Click(9842);
		Host.Type(13805, "follow my lead");
		Host.Click(13806);
		Assert.Contains("label 16500: 올렸습니다.", Seen);
		Assert.False(Main.st_DeckMessageWindow.m_isVisible);

		// Another player opens the board from the inn: the row shows the message, its writer and the deck.
		Restart(true);
		LogInWithDeviceId("reader-device");
		NameCommander("Reader");
		WaitForLobby();
		Host.Click(Inn);
		Host.Click(9841);
		// Exactly one active cell: the posted deck.
		DeckNoticeLine row = NGUI_IDManager.FindInID<UIReuseGrid>(13702).CacheObjList.Single(g => g.activeSelf).GetComponent<DeckNoticeLine>();
		Assert.Equal("follow my lead", row.m_MessageLabel.text);
		Assert.Equal("Poster", row.m_NickNameLabel.text);
		// charIndex is compared, not the object, because the reader's client holds its own copy of
		// the poster's hero.
		Assert.Equal((int)leader.charIndex, (int)row.m_CharSlot[0].m_charInvenData.charIndex);
	}

	[Fact]
	public void TheInnIsExpandedForGoldUntilTheGoldRunsShort()
	{
		EnterLobby("Builder");
		long gold = Gold;
		Host.Click(Inn);
		int mark = Seen.Count;
		Host.Click(InnExpand);
		// Text 127 asks to confirm the first expansion's price of 100 gold.
		Assert.True(ToldSince(mark, string.Format(ErrorList.GetErrorText(127), 100)));
		Host.Click(ID.BTN_YES_NO_YES);

		Assert.Equal(100, gold - Gold);
		Assert.Equal(1, (int)Main.st_UserData.bySlotCount);
		// Text 253 is shown once an expansion is done.
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(253)));
		Assert.Equal("1 / 201", NGUI_IDManager.FindInID<UILabel>(6142).text);

		// 1,000, 10,000, 100,000, 100,000 and 1,000,000 more; the next one, 10,000,000, is more than is left.
		for (int i = 0; i < 5; ++i)
		{
			Host.Click(InnExpand);
			Host.Click(ID.BTN_YES_NO_YES);
		}
		Assert.Equal(gold - 1211100, Gold);
		mark = Seen.Count;
		Host.Click(InnExpand);
		// Text 126 names the 10,000,000 price the player cannot pay; no confirm box opens, and the
		// slot count and gold stay unchanged.
		Assert.True(ToldSince(mark, string.Format(ErrorList.GetErrorText(126), 10000000)));
		Assert.False(Main.st_MessageBoxManager.isShow);
		Assert.Equal(6, (int)Main.st_UserData.bySlotCount);
		Assert.Equal(gold - 1211100, Gold);
	}

	[Fact]
	public void APassiveIsOpenedForAHundredJewelsFromDefaultGradeSix()
	{
		EnterLobby("Opener");
		int leader = (int)Main.st_CharacterManager.m_CharInven[0].uniqueIndex;
		Host.Server.Random = new HighestRolls();
		int hero = SpecialSummons(1).Single();   // grade 6: the table's last hero, the Holy Knight of default grade 6
		Host.Click(Inn);
		Pick(InnGrid, leader);
		// The leader's card has no passive open button; the grade 6 hero's card has one.
		Assert.False(Card.m_PassiveOpenBtnObj.activeSelf);
		Pick(InnGrid, hero);
		Assert.True(Card.m_PassiveOpenBtnObj.activeSelf);
		long jewel = Jewel;

		Press(Card, "ClickPassiveOpen");

		Assert.Equal(100, jewel - Jewel);
		Assert.Equal(1, (int)Hero(hero).PassiveId);   // the last PSV row
		Assert.Equal("Keen Eye", Card.m_PassiveNameLabel.text);
		Assert.False(Card.m_PassiveOpenBtnObj.activeSelf);
	}

	[Fact]
	public void AGradeSevenHerosPassiveIsResetForTenOfItsPieces()
	{
		EnterLobby("Resetter");
		Host.Server.Random = new LuckyRolls();
		int hero = SpecialSummons(2)[0];   // the second Paladin gives ten pieces, counted at the next start
		// The restart is needed for the game to read the ten pieces.
		ComeBackAsGuest();
		Host.Click(Inn);
		Pick(InnGrid, hero);
		Press(Card, "ClickPassiveOpen");
		Assert.True(Card.m_PassiveResetBtnObj.activeSelf);
		// The card shows the hero's pieces over the ten a reset costs.
		Assert.Equal("10/10", Card.m_CharCardCntLabel.text);
		int mark = Seen.Count;

		Press(Card, "ClickResetPassiveBtn");
		Assert.True(ToldSince(mark, "Paladin 의 패시브를 초기화 하시겠습니까?"));
		Host.Click(ID.BTN_YES_NO_YES);

		// After the reset the hero has no passive (-1) and the ten pieces are spent, so the open
		// button returns in place of the reset button.
		Assert.Equal(-1, (int)Hero(hero).PassiveId);
		Assert.Equal("0/10", Card.m_CharCardCntLabel.text);
		Assert.False(Card.m_PassiveResetBtnObj.activeSelf);
		Assert.True(Card.m_PassiveOpenBtnObj.activeSelf);
	}

	/// <summary>From the inn: the target's base grade-up window, the duplicate tapped, then the raise button.</summary>
	void RaiseBaseGrade(int target, int duplicate)
	{
		// Checks on the way that the duplicate is the only hero offered and that the price shown
		// is 100,000,000.
		Host.Click(Inn);
		Pick(InnGrid, target);
		Press(Card, "ClickDefaultGradeUpBtn");
		Assert.True(Main.st_CharDefaultGradeUpWindow.m_bOpenWindow);
		Assert.Equal(new[] { duplicate }, RowUids(10506));
		Pick(10506, duplicate);
		Assert.Same(Hero(duplicate), NGUI_IDManager.FindInID<InnCharListSlot>(10540).m_charInvenData);
		Assert.Equal("100,000,000", NGUI_IDManager.FindInID<UILabel>(10533).text);
		Host.Click(10534);
	}

	[Fact]
	public void TheBaseGradeIsRaisedWithAHeroOfTheSameFamilyForAHundredMillionGold()
	{
		EnterLobby("Raiser");
		Host.Server.Random = new LuckyRolls();
		int[] paladins = SpecialSummons(2);
		long gold = Gold;

		RaiseBaseGrade(paladins[0], paladins[1]);   // the new player's 3,001,000 gold is too little: the button stays off

		// With too little gold the raise button is disabled, so the click changes nothing.
		Assert.False(NGUI_IDManager.FindInID<UIButton>(10534).isEnabled);
		Assert.Equal(gold, Gold);
		// The hero's charIndex goes from 159 to 160, and the duplicate is used up.
		Assert.Equal(159, (int)Hero(paladins[0]).charIndex);
		Assert.NotNull(Hero(paladins[1]));

		Host.Click(10502);
		Host.Click(InnClose);
		// FindAHundredMillionGold sets LowestRolls on the server in place of LuckyRolls.
		FindAHundredMillionGold();
		gold = Gold;
		RaiseBaseGrade(paladins[0], paladins[1]);

		Assert.Equal(100000000, gold - Gold);
		Assert.Equal(160, (int)Hero(paladins[0]).charIndex);   // the Paladin's family at base grade 8
		Assert.Null(Hero(paladins[1]));
		Assert.False(Main.st_CharDefaultGradeUpWindow.m_bOpenWindow);
	}

	[Fact]
	public void SkillLevelsCostTheirGoldUpToTheLastLevel()
	{
		EnterLobby("Skiller");
		int leader = (int)Main.st_CharacterManager.m_CharInven[0].uniqueIndex;
		Host.Click(Inn);
		Pick(InnGrid, leader);
		long gold = Gold;

		Press(Card, "ClickSkillLevelUp1");
		Assert.Equal(1, (int)Hero(leader).m_iSkillLevel);
		// Level 0 to 1 costs (0 + 1) * 1,000 = 1,000 gold.
		Assert.Equal(1000, gold - Gold);   // SLU: level L costs (L + 1) * 1,000

		Press(Card, "ClickSkillLevelUp10");
		Assert.Equal(11, (int)Hero(leader).m_iSkillLevel);
		// Levels 1 to 11 cost 2,000 + 3,000 + ... + 11,000 = 65,000 gold.
		Assert.Equal(1000 + 65000, gold - Gold);

		// Nine levels are left in the sheet: the ten-level button buys those nine.
		Press(Card, "ClickSkillLevelUp10");
		Assert.Equal(20, (int)Hero(leader).m_iSkillLevel);
		// Levels 11 to 20 cost 12,000 + ... + 20,000 = 144,000, so 1,000 + 65,000 + 144,000 =
		// 210,000 in all.
		Assert.Equal(210000, gold - Gold);

		Seen.Clear();
		Press(Card, "ClickSkillLevelUp1");
		// At level 20 a further level is refused with text 135 and costs nothing.
		Assert.Contains(ErrorList.GetErrorText(135), string.Join("\n", Seen));
		Assert.Equal(20, (int)Hero(leader).m_iSkillLevel);
		Assert.Equal(210000, gold - Gold);
	}
}
