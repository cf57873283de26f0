/*
 * Plays the economy windows from a new commander's lobby and checks exact balances read from
 * Main's controllers and game tables. Every expected number is the starting stock plus or minus
 * what the steps cost or give. Widgets are reached by id through Host and NGUI_IDManager, and row
 * slots by the table entry they show. Features that grow on the server's clock are advanced by
 * moving the server clock forward and the client's last-check time back by the same span, then
 * running frames so the windows refresh. ToldSince(mark, text) checks only messages recorded after
 * Seen.Count was taken as mark.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The farm, runes, materials and making, tickets and mining, the password chest and the shop, played from the
/// lobby. A new commander starts with 3,001,000 gold (1,000 of them the first day's login reward), 1,000 rubies,
/// 3 carrot seeds, 10 forest stones, 30 rune fragments, 10 raid tickets and 3 password chest keys.
/// </summary>
public class EconomyJobTests : GameTest
{
	/// <summary>
	/// Material table indexes, used with Find_MIT_Table and matched against a slot's m_pMIT.INDEX.
	/// </summary>
	const int CarrotSeed = 20, ForestStone = 88, StarStone = 97, RuneFragment = 108;

	static long Gold { get { return Main.st_UserData.m_GoldController.GetValue(); } }
	static long Rubies { get { return Main.st_UserData.m_JewelController.GetValue(); } }
	static int Held(int mit) { return Main.st_GameTableManager.Find_MIT_Table(mit).m_iCount; }
	/// <summary>
	/// Adds the hold counts of every rune table row, so runes of any kind or enchant level count;
	/// e.g. one +1 rune held counts as 1.
	/// </summary>
	static int RunesHeld { get { return Main.st_GameTableManager.m_RNT.Sum(r => r.m_iHoldCount); } }

	static T Slot<T>(int gridId, Func<T, bool> which) where T : Component
	{
		// First takes the first matching slot even if several match.
		return NGUI_IDManager.FindInID<UIGrid>(gridId).GetComponentsInChildren<T>().First(which);
	}

	/// <summary>Drags a count slider from its left end to the step that the windows read as count (step k reads as k + 1).</summary>
	void SlideTo(UISlider slider, int count)
	{
		string where = Host.Where(slider.gameObject);
		// The slider is first set to its left end, then to the fraction (count - 1) /
		// (numberOfSteps - 1). The invariant culture keeps the decimal point a dot. For example,
		// count 2 on an 11-step slider types 0.1, and count 1 always types 0.
		Host.Command("type " + where + " 0");
		Host.Command("type " + where + " " + ((count - 1) / (float)(slider.numberOfSteps - 1)).ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	void ChooseCarrotSeed()
	{
		Host.Click(2504);
		// Picks the carrot seed from the slots under grid 3406.
		Press(Slot<MaterialInvenSlot>(3406, s => s.m_pMIT.INDEX == CarrotSeed), "ClickBtn");
	}

	/// <summary>Time passes for the server and for the game's own clock reference of what grows.</summary>
	void PassTime(TimeSpan span, ref DateTime lastCheck)
	{
		// The server's clock goes forward while the given last-check time goes back by the same
		// span, so the client also counts the span as elapsed. The field is passed by ref so the
		// plot's own value changes, and 40 frames let the plot update.
		Host.Server.PassTime(span);
		lastCheck -= span;
		Host.Frames(40);
	}

	[Fact]
	public void APlantRipensOnTheServersClockAndIsHarvestedForGold()
	{
		EnterLobby("Farmer");
		long gold = Gold;
		Host.Click(6182);
		ChooseCarrotSeed();
		FarmSlot plot = NGUI_IDManager.FindInID<FarmSlot>(2510);

		Press(plot, "ClickSetPlantBtn");
		// Planting uses one of the three starting seeds and puts farm table row 0 on the plot.
		Assert.Equal(2, Held(CarrotSeed));
		Assert.Equal(0, plot.m_pCurFarmTable.INDEX);

		// Harvesting before the plant is ripe gives no gold and keeps the plant on the plot.
		Press(plot, "ClickCompleteBtn");
		Assert.Equal(gold, Gold);
		Assert.NotNull(plot.m_pCurFarmTable);

		PassTime(TimeSpan.FromMinutes(30), ref plot.m_LastCheckTime);
		// After 30 minutes on both clocks, the harvest button shows 3,200 gold; harvesting pays it
		// and empties the plot.
		Assert.True(plot.m_CompleteBtnObj.activeSelf);
		Assert.Equal("3200", plot.m_RewardGoldCntLabel.text);

		Press(plot, "ClickCompleteBtn");
		Assert.Equal(gold + 3200, Gold);
		Assert.Null(plot.m_pCurFarmTable);
	}

	[Fact]
	public void PlantingNeedsAChosenSeedAndAStoppedPlantIsGone()
	{
		EnterLobby("Gardener");
		Host.Click(6182);
		FarmSlot plot = NGUI_IDManager.FindInID<FarmSlot>(2511);
		int mark = Seen.Count;

		Press(plot, "ClickSetPlantBtn");
		// With no seed chosen, planting gets code 163 and the plot stays empty.
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(163)));
		Assert.Null(plot.m_pCurFarmTable);

		ChooseCarrotSeed();
		Press(plot, "ClickSetPlantBtn");
		Assert.NotNull(plot.m_pCurFarmTable);
		// Stopping the plant, confirmed with yes, empties the plot without giving the seed back,
		// leaving two of three.
		Press(plot, "CancelBtn");
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.Null(plot.m_pCurFarmTable);
		Assert.Equal(2, Held(CarrotSeed));

		// Time passing afterwards brings no harvest: completing the empty plot leaves gold
		// unchanged.
		PassTime(TimeSpan.FromMinutes(30), ref plot.m_LastCheckTime);
		long gold = Gold;
		Press(plot, "ClickCompleteBtn");
		Assert.Equal(gold, Gold);
	}

	[Fact]
	public void RunesAreMadeFromFragmentsAndGoldOrFromRubies()
	{
		EnterLobby("Runesmith");
		Host.Click(6191);
		UISlider count = NGUI_IDManager.FindInID<UISlider>((int)NGUI_UIIDType.RuneMakeMakeCntSlider);

		// One rune at the slider's starting count costs 1,000,000 gold and 10 fragments: 3,001,000
		// - 1,000,000 = 2,001,000 gold and 30 - 10 = 20 fragments.
		Host.Click((int)NGUI_UIIDType.RuneMakeButton);
		Assert.Equal(2001000, Gold);
		Assert.Equal(20, Held(RuneFragment));
		Assert.Equal(1, RunesHeld);

		SlideTo(count, 2);
		Assert.Equal("2", NGUI_IDManager.FindInID<UILabel>((int)NGUI_UIIDType.RuneMakeMakeCntLabel).text);
		// Two runes cost twice that, leaving 1,000 gold, no fragments and three runes held.
		Host.Click((int)NGUI_UIIDType.RuneMakeButton);
		Assert.Equal(1000, Gold);
		Assert.Equal(0, Held(RuneFragment));
		Assert.Equal(3, RunesHeld);
		Assert.True(Main.st_RuneResultWindow.isClickShow);

		// The ruby button makes the same count, here 2, for 50 rubies each: 1,000 - 100 = 900
		// rubies and 3 + 2 = 5 runes.
		Host.Click((int)NGUI_UIIDType.RuneMakePremiumButton);
		Assert.Equal(900, Rubies);
		Assert.Equal(5, RunesHeld);

		int mark = Seen.Count;
		SlideTo(count, 1);
		// With 1,000 gold and no fragments, making one rune gets code 205 and makes nothing.
		Host.Click((int)NGUI_UIIDType.RuneMakeButton);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(205)));
		Assert.Equal(5, RunesHeld);
	}

	[Fact]
	public void ExtractingARuneGivesFragmentsForGoldAndMakingWantsTheGold()
	{
		EnterLobby("Breaker");
		Host.Click(6191);
		Host.Click((int)NGUI_UIIDType.RuneMakePremiumButton);
		// One rune from rubies costs 50 (1,000 - 50 = 950).
		Assert.Equal(950, Rubies);

		Press(Slot<RuneExplainSlot>((int)NGUI_UIIDType.RuneMakeSlotGrid, s => s.m_pRuneTable != null), "OnClick");
		// Extracting the rune costs 1,000,000 gold and gives one fragment (30 + 1 = 31).
		Host.Click((int)UIID.ExtractRuneWindow.EXCUTE_BTN);
		Assert.Equal(2001000, Gold);
		Assert.Equal(31, Held(RuneFragment));
		Assert.Equal(0, RunesHeld);

		UISlider count = NGUI_IDManager.FindInID<UISlider>((int)NGUI_UIIDType.RuneMakeMakeCntSlider);
		SlideTo(count, 3);
		int mark = Seen.Count;
		// Three runes need 3,000,000 gold and 30 fragments. The 31 fragments are enough but
		// 2,001,000 gold is not, so code 125 shows and nothing changes.
		Host.Click((int)NGUI_UIIDType.RuneMakeButton);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(125)));
		Assert.Equal(2001000, Gold);
		Assert.Equal(31, Held(RuneFragment));
		Assert.Equal(0, RunesHeld);
	}

	[Fact]
	public void ALevelHundredHeroTakesARuneInAFreeSocketForItsEnchantAndRemovalAndOpensASocketForGold()
	{
		EnterLobby("Runecarver");
		// The server's random source is replaced by LowestRolls, so the enchant below comes out as
		// asserted on every run.
		Host.Server.Random = new LowestRolls();
		Host.Click(6191);
		Host.Click((int)NGUI_UIIDType.RuneMakePremiumButton);
		Host.Click((int)NGUI_UIIDType.RuneMakeCloseButton);
		CharInvenData hero = RaiseToLevelHundred(Main.st_CharacterManager.m_CharInven.Single());
		Press(Main.st_INNWindowManager.m_CharCardInfoSlot, "ClickRuneSettingBtn");
		Assert.True(Main.st_RuneSettingWindow.isOpen);
		RuneExplainSlot socket = NGUI_IDManager.FindInID<RuneExplainSlot>(10631);
		string name = CommonFuctions.GetRuneFullName(Main.st_GameTableManager.Find_RNT_Table(0));

		int mark = Seen.Count;
		Press(Slot<RuneExplainSlot>(10606, s => s.m_pRuneTable != null), "OnClick");
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.True(ToldSince(mark, string.Format(ErrorList.GetErrorText(256), name)));
		// Rune info per socket holds the rune's table index in socket 0, -1 in the open empty
		// socket and -2 in the three closed ones. The later assertions bear this out when a socket
		// is freed or opened.
		Assert.Equal(new[] { 0, -1, -2, -2, -2 }, hero.m_RuneInfo.Select(r => (int)r).ToArray());
		Assert.Equal(0, RunesHeld);
		Assert.Equal(name, socket.m_NameLabel.text);

		// Enchanting it (a chance of one in two, here the dice's) takes 5 enchant stones.
		Press(socket, "ClickEnchantBtn");
		Host.Click(13215);
		Assert.Equal(1, (int)hero.m_RuneInfo[0]);
		// The enchant turns rune 0 into rune 1 and leaves 15 enchant stones, five fewer than
		// before.
		Assert.Equal(15, Main.st_UserData.m_EnchantStoneController.GetValue());
		Assert.True(Main.st_CommonRewardWindow.m_isVisible);
		Host.Click(3720);

		mark = Seen.Count;
		Press(socket, "OnClick");
		Host.Click(ID.BTN_YES_NO_YES);
		// Taking the rune out costs 50 rubies (950 - 50 = 900), frees socket 0 and returns the +1
		// rune to the held runes.
		Assert.Equal(900, Rubies);
		Assert.Equal(-1, (int)hero.m_RuneInfo[0]);
		Assert.Equal(1, Main.st_GameTableManager.Find_RNT_Table(1).m_iHoldCount);
		Assert.True(ToldSince(mark, string.Format(ErrorList.GetErrorText(257), "+1 " + name)));

		Press(NGUI_IDManager.FindInID<RuneExplainSlot>(10633), "OnClick");
		Host.Click(ID.BTN_YES_NO_YES);
		// Opening the third socket costs 200,000 gold (3,001,000 - 200,000 = 2,801,000) and turns
		// its -2 into -1. mark is not reset, so the last check looks at every message since the
		// removal.
		Assert.Equal(2801000, Gold);
		Assert.Equal(new[] { -1, -1, -1, -2, -2 }, hero.m_RuneInfo.Select(r => (int)r).ToArray());
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(258)));
	}

	[Fact]
	public void MaterialsAreRefinedIntoRubiesAndSoldForGold()
	{
		EnterLobby("Trader");
		Host.Click(6115);
		// The count is materials held out of 300: 3 seeds + 10 forest stones + 30 fragments = 43.
		Assert.Equal("43 / 300", NGUI_IDManager.FindInID<UILabel>(3308).text);

		Press(Slot<MaterialInvenSlot>(3306, s => s.m_pMIT.INDEX == ForestStone), "ClickBtn");
		Assert.True(Main.st_RefiningWindow.m_isVisible);
		Assert.Equal("10,000", NGUI_IDManager.FindInID<UILabel>(3507).text);
		// Refining the ten forest stones costs the 10,000 gold shown and gives 10 rubies and one
		// star stone.
		Host.Click(3508);
		Assert.Equal(0, Held(ForestStone));
		Assert.Equal(2991000, Gold);
		Assert.Equal(1010, Rubies);
		Assert.True(Main.st_RefiningResultWindow.m_isVisible);
		// Ten forest stones (grade 1) are worth one star stone (grade 5), the next grade of their kind.
		Assert.Equal(1, Held(StarStone));
		Assert.Equal(new[] { "Ruby 10", "Star Stone 1" }, NGUI_IDManager.FindInID<UIGrid>((int)ENUM_NGUI_ID.REFINERESULT_SCROLLVIEW_GRID)
			.GetComponentsInChildren<MaterialInvenSlot>().Where(s => s.gameObject.activeSelf).Select(s => s.m_ItemNameLabel.text + " " + s.m_ItemCntLabel.text));

		Press(Slot<MaterialInvenSlot>(3306, s => s.m_pMIT.INDEX == CarrotSeed), "ClickBtn");
		// The price label shows the total for the slider's count, which starts at all three seeds:
		// 3 × 20 = 60. Selling two pays 40.
		Assert.Equal("60", NGUI_IDManager.FindInID<UILabel>(3607).text);
		SlideTo(NGUI_IDManager.FindInID<UISlider>(3605), 2);
		Host.Click(3608);
		Assert.Equal(1, Held(CarrotSeed));
		Assert.Equal(2991040, Gold);
		// The last one: the slider is hidden and the count is 1.
		Press(Slot<MaterialInvenSlot>(3306, s => s.m_pMIT.INDEX == CarrotSeed), "ClickBtn");
		// With one seed left the total is 20, and after it sells the window closes. The count
		// drops to 31: 30 fragments + 1 star stone.
		Assert.Equal("20", NGUI_IDManager.FindInID<UILabel>(3607).text);
		Host.Click(3608);
		Assert.Equal(0, Held(CarrotSeed));
		Assert.Equal(2991060, Gold);
		Assert.False(Main.st_SellMaterialWindow.m_bActivWindow);
		Assert.Equal("31 / 300", NGUI_IDManager.FindInID<UILabel>(3308).text);
	}

	[Fact]
	public void ASummonStoneSellsForTheGoldTheWindowShows()
	{
		EnterLobby("Seller");
		Host.Click(6101);
		Press(NGUI_IDManager.FindInID<SummonStoneSlot>((int)UI_OBJ_LIST.SUMMON_STONE_SLOT), "ClickSellBtn");
		// The window shows 5 gold, and the sale pays exactly that, leaving none of stone 0.
		Assert.Equal("5", NGUI_IDManager.FindInID<UILabel>(1707).text);
		Host.Click(1708);
		Assert.Equal(3001005, Gold);
		Assert.Equal(0, Main.st_GameTableManager.Find_SUT_Table(0).CurHaveCnt);
	}

	[Fact]
	public void TheMakingRoomTurnsStonesIntoSummonStonesWhileTheyLast()
	{
		EnterLobby("Maker");
		int stones = Main.st_GameTableManager.Find_SUT_Table(0).CurHaveCnt;
		Host.Click(6104);
		MakingItemSlot recipe = Slot<MakingItemSlot>(2707, s => s.m_pMIX.INDEX == 10);

		Press(recipe, "ClickBtn");
		// Typing 1 puts the count slider at its right end, which reads as 2 here.
		Host.Command("type 2713 1");
		Assert.Equal("2", NGUI_IDManager.FindInID<UILabel>(2712).text);
		Host.Click(2714);
		// Making two uses all ten forest stones and 20,000 gold, adds two summon stones of row 0
		// and closes the pop-up.
		Assert.Equal(0, Held(ForestStone));
		Assert.Equal(2981000, Gold);
		Assert.Equal(stones + 2, Main.st_GameTableManager.Find_SUT_Table(0).CurHaveCnt);
		Assert.False(Main.st_MakingWindow.m_MakingPopUpWindow.m_isVisible);

		Press(recipe, "ClickBtn");
		// With no forest stones left, the make button is disabled and a click on it changes
		// nothing.
		Assert.False(NGUI_IDManager.FindInID<UIButton>(2714).isEnabled);
		Host.Click(2714);
		Assert.Equal(2981000, Gold);
		Assert.Equal(stones + 2, Main.st_GameTableManager.Find_SUT_Table(0).CurHaveCnt);
	}

	[Fact]
	public void ASoldSummonStoneIsNamedInTheNotice()
	{
		EnterLobby("StoneSeller");
		SummonStoneTable stone = Main.st_GameTableManager.Find_SUT_Table(0);
		Host.Click(6101);
		Press(NGUI_IDManager.FindInID<SummonStoneSlot>((int)UI_OBJ_LIST.SUMMON_STONE_SLOT), "ClickSellBtn");
		int mark = Seen.Count;
		Host.Click(1708);
		// The notice is code 295 formatted with the stone's name in the user's language and the
		// numbers 1 and 0.
		Assert.True(ToldSince(mark, string.Format(ErrorList.GetErrorText(295), stone.m_szName[Main.st_UserData.m_LanguageIdx], 1, 0)));
	}

	[Fact]
	public void GoldBuysRaidTicketsAndTheMinesYieldOnTheServersClock()
	{
		EnterLobby("Miner");
		long tickets = Main.st_UserData.m_RaidTicketController.GetValue();
		// The lobby's ticket button opens the ticket maker (a scene button, no widget id).
		Host.Command("press TicketMakerWindow OpenWindow");
		Assert.Equal(new[] { "600", "3,000,000" }, new[] { 6604, 6607 }.Select(id => NGUI_IDManager.FindInID<UILabel>(id).text));
		SlideTo(NGUI_IDManager.FindInID<UISlider>(6605), 2);
		int mark = Seen.Count;
		// Two tickets cost 10,000 gold, and the notice is code 197 formatted with the count.
		Host.Click(6608);
		Assert.Equal(2991000, Gold);
		Assert.Equal(tickets + 2, Main.st_UserData.m_RaidTicketController.GetValue());
		Assert.True(ToldSince(mark, string.Format(ErrorList.GetErrorText(197), 2)));

		// Before time passes, these clicks give no ticket, and widget 4603 collects no krypton.
		Host.Click(15345);
		Host.Click(15346);
		Assert.Equal(tickets + 2, Main.st_UserData.m_RaidTicketController.GetValue());
		mark = Seen.Count;
		Host.Click(4603);
		Assert.Equal(0, Main.st_UserData.m_KryptonController.GetValue());

		Host.Server.PassTime(TimeSpan.FromHours(1));
		// Both mining managers' last-check times go back the same hour as the server, so the
		// client counts the hour too.
		Main.st_TicketMiningManager.m_LastCheckTime -= TimeSpan.FromHours(1);
		Main.st_KriptoniteMiningManager.m_LastCheckTime -= TimeSpan.FromHours(1);
		Host.Frames(40);
		// After the hour, 6 krypton wait. Collecting the ticket round gives one ticket and one
		// chest key (3 + 1 = 4) with code 144.
		Assert.Equal("6", NGUI_IDManager.FindInID<UILabel>(4601).text);
		Host.Click(15346);
		Assert.Equal(tickets + 3, Main.st_UserData.m_RaidTicketController.GetValue());
		Assert.Equal(4, Main.st_UserData.m_PasswordChestController.GetValue());
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(144)));
		// What the round gave, in the answer's order: gold, chest keys, raid tickets, rubies.
		Assert.Equal(new[] { "0", "1", "1", "0" }, Enumerable.Range(15350, 4).Select(id => NGUI_IDManager.FindInID<UILabel>(id).text));
		Host.Click(4603);
		// Collecting gives the 6 krypton, and the waiting count falls to 0.
		Assert.Equal(6, Main.st_UserData.m_KryptonController.GetValue());
		Host.Frames(40);
		Assert.Equal("0", NGUI_IDManager.FindInID<UILabel>(4601).text);
	}

	/// <summary>
	/// Joins the number labels of digit buttons 4304 to 4307 into one string, e.g. "0123".
	/// </summary>
	static string Digits() { return string.Concat(Enumerable.Range(4304, 4).Select(id => NGUI_IDManager.FindInID<PasswardChestPlayingbtn>(id).m_NumLabel.text)); }

	[Fact]
	public void APasswordChestTakesAKeyAndCountsDownItsTries()
	{
		EnterLobby("Locksmith");
		PWChestPlayWindow play = Main.st_PWChestPlayWindow;
		// Each round spends one of the three starting keys, so none are left after the loop.
		for (int key = 3; key > 0; --key)
		{
			Host.Click(6118);
			Host.Click(ID.PasswordChest_T_3_Btn);
			Host.Click(ID.PasswordChest_Start_Btn);
			Assert.Equal(key - 1, Main.st_UserData.m_PasswordChestController.GetValue());
			Assert.True(play.m_isVisible);
			// A round starts with two tries, and each guess at 4312 uses one.
			Assert.Equal(2, play.m_LeftTryCnt);

			Host.Click(4312);
			Assert.Equal(1, play.m_LeftTryCnt);
			// The digits start at 0123 and keep each guess: the first one turned on gives the second guess.
			Assert.Equal("0123", Digits());
			int mark = Seen.Count;
			Press(NGUI_IDManager.FindInID<PasswardChestPlayingbtn>(4304), "OnClick");
			Host.Click(4312);
			Assert.Equal("1123", Digits());
			Assert.Equal(0, play.m_LeftTryCnt);
			// Using the last try gets code 190 and disables the guess button.
			Assert.True(ToldSince(mark, ErrorList.GetErrorText(190)));
			Assert.False(NGUI_IDManager.FindInID<UIButton>(4312).isEnabled);
			Host.Click(4314);
		}

		int last = Seen.Count;
		Host.Click(6118);
		Host.Click(ID.PasswordChest_Start_Btn);
		// With no keys, start gets code 139 and the play window does not open.
		Assert.True(ToldSince(last, ErrorList.GetErrorText(139)));
		Assert.False(play.m_isVisible);
		Assert.Equal(0, Main.st_UserData.m_PasswordChestController.GetValue());
	}

	[Fact]
	public void TheShopNeverGrantsAPaidItem()
	{
		EnterLobby("Shopper");
		long gold = Gold, rubies = Rubies;
		Host.Click(6108);
		Press(Slot<BuyGoldSlot>(17302, s => s.m_pSHT != null), "ClickBtn");
		// Opening a paid item's buy pop-up sets firstBuying.
		Assert.True(Main.st_ShopWindow.m_ShopBuyPopUpWindow.firstBuying);

		int mark = Seen.Count;
		Host.Click(17303);
		// Confirming gets code 115 and clears firstBuying; 60 frames later gold and rubies are
		// unchanged, so nothing was granted.
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(115)));
		Assert.False(Main.st_ShopWindow.m_ShopBuyPopUpWindow.firstBuying);
		Host.Frames(60);
		Assert.Equal(gold, Gold);
		Assert.Equal(rubies, Rubies);
	}
}
