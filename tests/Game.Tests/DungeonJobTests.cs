using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The special stages entered from the lobby: the day dungeon, the infinity dungeon, the test tower, the raid
/// (defense town) and the log bridge. A new commander has one level-1 hero, 1,000 rubies, 3,001,000 gold and
/// 10 raid tickets; the day and infinity dungeons take 100 tickets a run, so the tests buy tickets first.
/// </summary>
public class DungeonJobTests : GameTest
{
	const int DayDungeonBtn = 6190, InfinityBtn = 6189, DefenseTownBtn = 6113, LogbridgeBtn = 6117, FriendsBtn = 6106;
	const int DeckStartBtn = 14525, BoostBtn = 16537;

	static long Tickets { get { return Main.st_UserData.m_RaidTicketController.GetValue(); } }
	static long Rubies { get { return Main.st_UserData.m_JewelController.GetValue(); } }
	static long Gold { get { return Main.st_UserData.m_GoldController.GetValue(); } }

	static string Label(int id)
	{
		return NGUI_IDManager.FindInID<UILabel>(id).text;
	}

	/// <summary>Buys raid tickets with gold at the ticket maker (its slider's step k reads as k + 1 tickets).</summary>
	void BuyTickets(int count)
	{
		Press(Main.st_TicketMakerWindow, "OpenWindow");
		UISlider slider = NGUI_IDManager.FindInID<UISlider>(6605);
		Host.Type(6605, ((count - 1) / (float)(slider.numberOfSteps - 1)).ToString(System.Globalization.CultureInfo.InvariantCulture));
		Host.Click(6608);
		Host.Click(6609);
	}

	/// <summary>Lets the battle run until the condition holds.</summary>
	void PlayUntil(Func<bool> done, int seconds = 120)
	{
		for (int i = 0; i < seconds / 2 && !done(); ++i)
			Host.Frames(60);
		Assert.True(done());
	}

	/// <summary>Lets the battle run, every enemy falling as it comes (as a far stronger team would make it), until the condition holds.</summary>
	void WinUntil(Func<bool> done)
	{
		for (int i = 0; i < 200 && !done(); ++i)
		{
			Host.Frames(30);
			foreach (Heron h in Main.st_BattleManager.m_HeronGroup.Where(h => h != null && h.m_isActive && !h.m_isAlly && !h.isDie()).ToList())
				h.AddHP(-(double)h.m_cStat.maxLimitHP);
		}
		Assert.True(done());
	}

	[Fact]
	public void ADayDungeonRunTakesAHundredTicketsAndItsLossIsBookedAsNoClear()
	{
		EnterLobby("Delver");
		BuyTickets(100);
		Assert.Equal(110, Tickets);
		long gold = Gold;

		Host.Click(DayDungeonBtn);
		Assert.True(Main.st_DayDungeonWindow.m_isVisible);
		Host.Click(7005);
		Assert.True(Main.st_DeckWindowManager.m_isVisible);
		Host.Click(DeckStartBtn);
		Assert.Contains("message: " + string.Format(ErrorList.GetErrorText(179), 100), Seen);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.Equal(StageType.DayDungeon, Main.st_Stage.m_StageType);
		Assert.Equal(8000 + Main.st_UserData.curWeekIndex, Main.st_Stage.GetCurStageTable().INDEX);
		Assert.Equal(10, Tickets);

		// The day's monsters are level 250: a new commander's hero falls, and the run is booked as lost.
		PlayUntil(() => Main.st_DayDungeonResultWindow.m_isVisible);
		Assert.True(Shown(9002));
		Assert.False(Shown(9001));
		Assert.Equal(0, Main.st_UserData.m_UserInfo.DayDungeonCount);
		Assert.Equal(gold, Gold);
		Host.Click(9036);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());

		// Ten tickets do not open another run.
		int mark = Seen.Count;
		Host.Click(DayDungeonBtn);
		Host.Click(7005);
		Host.Click(DeckStartBtn);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(181)));
		Assert.False(Main.st_MessageBoxManager.isShow);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
		Assert.Equal(10, Tickets);
	}

	[Fact]
	public void ADayDungeonRunThatClearsPaysGoldAndASummonStone()
	{
		EnterLobby("Delver");
		BuyTickets(100);
		long gold = Gold;
		Host.Click(DayDungeonBtn);
		Host.Click(7005);
		Host.Click(DeckStartBtn);
		Host.Click(ID.BTN_YES_NO_YES);

		WinUntil(() => Main.st_DayDungeonResultWindow.m_isVisible);
		Assert.True(Shown(9001));
		Assert.False(Shown(9002));
		Assert.Equal(1, Main.st_UserData.m_UserInfo.DayDungeonCount);
		Assert.True(Gold > gold);
		Assert.Equal(1, Main.st_GameTableManager.Find_SUT_Table(4).m_iCount);
		Host.Click(9036);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
	}

	[Fact]
	public void AnInfinityDungeonRunEndsInDefeatAndItsDamageRanksThePlayer()
	{
		EnterLobby("Delver");
		BuyTickets(100);
		Host.Click(InfinityBtn);
		Assert.True(Main.st_InfinityDungeonWindow.m_isVisible);
		Assert.Equal("0", Label(8356));

		Host.Click(8357);
		Host.Click(DeckStartBtn);
		Assert.Contains("message: " + string.Format(ErrorList.GetErrorText(182), 100), Seen);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.Equal(StageType.InfinityDungeon, Main.st_Stage.m_StageType);
		Assert.Equal(10, Tickets);

		// The bosses come one after another until the team falls; the damage dealt is the run's score.
		PlayUntil(() => Main.st_InfinityDungeonResultWindow.m_isVisible);
		long damage = Main.st_InfinityDungeonWindow.m_InfinityDungeonBossData.m_TotalDmg;
		Assert.True(damage > 0);
		Assert.Equal("1", Label(7552));

		// Back at the dungeon: the player leads the ranking with that damage.
		Host.Click(7551);
		Assert.True(Main.st_InfinityDungeonWindow.m_isVisible);
		Assert.Equal(damage.ToString("N0"), Label(8356));
		Assert.Equal("1", Label(8355));
		SimpleRankingSlot row = NGUI_IDManager.FindInID<UIGrid>(8352).GetComponentsInChildren<SimpleRankingSlot>().Single();
		Assert.Equal("Delver", row.m_NameLabel.text);
		Assert.Equal(damage.ToString("N0"), row.m_ScoreLabel.text);

		// Ten tickets do not open another run.
		int mark = Seen.Count;
		Host.Click(8357);
		Host.Click(DeckStartBtn);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(181)));
		Assert.Equal(10, Tickets);
	}

	[Fact]
	public void ATestTowerRunIsGivenUpAtTheRevivalWindowForTheFloorsReward()
	{
		EnterLobby("Delver");
		int fragments = Main.st_GameTableManager.Find_MIT_Table(108).m_iCount;
		// No lobby button opens the tower (only its result window does): the scene's button did.
		Host.Command("press TestTowerWindow OpenWindow");
		Assert.Equal("0", Label(13904));

		Host.Click(13907);
		Host.Click(DeckStartBtn);
		Assert.Contains("message: " + string.Format(ErrorList.GetErrorText(323), 100), Seen);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.Equal(StageType.TestTower, Main.st_Stage.m_StageType);
		Assert.Equal(900, Rubies);

		// A fallen team does not end the run: the same floor starts again.
		PlayUntil(() => Main.st_Stage.GetState() == GAMEROOMSTATE.GAMEOVER);
		Host.Frames(60);
		Assert.Equal(0, (int)Main.st_TestTowerWindow.m_CurTestTowerFloor);
		Assert.NotEqual(GAMEROOMSTATE.SHOWLEVELUP, Main.st_Stage.GetState());

		// The back key offers the end of the run with the floor's rewards; the premium end needs 1,000 rubies.
		Host.Command("key escape");
		Assert.True(Main.st_TestTowerRevivalWindow.m_isVisible);
		Assert.Equal("5", Label(14202));
		Assert.Equal("1", Label(14203));
		int mark = Seen.Count;
		Host.Click(14204);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(123)));
		Assert.True(Main.st_TestTowerRevivalWindow.m_isVisible);
		Assert.Equal(900, Rubies);

		Host.Click(14206);
		PlayUntil(() => Main.st_TestTowerResultWindow.m_isVisible, 10);
		Assert.Equal("5", Label(17544));
		Assert.Equal("1", Label(17545));
		Assert.Equal(901, Rubies);
		Assert.Equal(fragments + 5, Main.st_GameTableManager.Find_MIT_Table(108).m_iCount);
		Host.Click(17541);
		Assert.True(Main.st_TestTowerWindow.m_isVisible);
	}

	[Fact]
	public void ATowerRunToTheTopFloorRanksThePlayer()
	{
		EnterLobby("Climber");
		Host.Command("press TestTowerWindow OpenWindow");
		Assert.Empty(NGUI_IDManager.FindInID<Transform>(13902).GetComponentsInChildren<TestTowerRankingSlot>());
		Host.Click(13907);
		Host.Click(DeckStartBtn);
		Host.Click(ID.BTN_YES_NO_YES);

		WinUntil(() => Main.st_TestTowerResultWindow.m_isVisible);
		Host.Click(17541);
		Assert.Equal("5", Label(13904));
		TestTowerRankingSlot row = NGUI_IDManager.FindInID<Transform>(13902).GetComponentsInChildren<TestTowerRankingSlot>().Single();
		Assert.Equal("1 Climber 5", row.m_RankLabel.text + " " + row.m_NameLabel.text + " " + row.m_DamageLabel.text);
	}

	/// <summary>Another player, on another device (the login window's device id login), plays into the lobby.</summary>
	void EnterLobbyAs(string udid, string nickname)
	{
		Restart(true);
		LogInWithDeviceId(udid);
		NameCommander(nickname);
		WaitForLobby();
	}

	void ClickRow<T>(int gridId, Func<T, bool> which, string message) where T : Component
	{
		Press(NGUI_IDManager.FindInID<UIGrid>(gridId).GetComponentsInChildren<T>().Single(which), message);
	}

	RaidListSlot RaidBoss(int index)
	{
		return NGUI_IDManager.FindInID<UIGrid>(7606).GetComponentsInChildren<RaidListSlot>().Single(s => s.m_pRBT.INDEX == index);
	}

	[Fact]
	public void ARaidIsFoughtWithAFriendsTeamOnceADayUntilItIsReset()
	{
		// Ally asks the raider to be friends; the raider accepts.
		EnterLobby("Raider");
		EnterLobbyAs("ally-device", "Ally");
		Host.Click(FriendsBtn);
		Host.Click(2202);
		ClickRow<FriendListSlot>(2406, r => r.m_FriendNameLabel.text == "Raider", "ClickRequestFriendBtn");
		ComeBackAsGuest();
		Host.Click(FriendsBtn);
		Host.Click(2203);
		ClickRow<FriendListSlot>(2302, r => r.m_FriendNameLabel.text == "Ally", "ClickAddFriendBtn");
		Host.Click(2303);
		Host.Click(2204);

		// The raid list; the first boss with Ally's team.
		Host.Click(DefenseTownBtn);
		Assert.True(Main.st_DefenseTownWindow.m_isVisible);
		for (int i = 0; i < 3; ++i)
			Host.Command("tap");
		Assert.Equal(2, Main.st_GameTableManager.m_RBT.Length);
		Assert.Equal("Goblin Chief", RaidBoss(0).m_RaidBossNameLabel.text);
		Press(RaidBoss(0), "ClickAttackBtn");
		Assert.True(Main.st_RaidFriendListWindow.m_isVisible);
		RaidFriendListSlot ally = NGUI_IDManager.FindInID<UIGrid>((int)ENUM_NGUI_ID.RAID_FRIEND_LIST_SCROLLVIEW_GRID).GetComponentsInChildren<RaidFriendListSlot>().Single();
		Assert.Equal("Ally", ally.m_pFriendData.NickName);
		Press(ally.m_CheckBox, "OnClick");
		Press(ally, "ClickCheckBtn");
		Host.Click((int)ENUM_NGUI_ID.RAID_START_BTN);
		Assert.True(Main.st_DeckWindowManager.m_isVisible);
		Host.Click(DeckStartBtn);
		Assert.Equal(StageType.Raid, Main.st_Stage.m_StageType);
		Assert.Equal(9, Tickets);
		Assert.Equal(2, Main.st_BattleManager.m_iCurAllyGroup);

		PlayUntil(() => Main.st_RaidResultWindow.m_isVisible);
		bool won = Main.st_BattleManager.GetClientStageStartInfo().m_IsWin == 1;
		Assert.Equal(won ? 1 : 2, Main.st_GameTableManager.Find_RBT_Table(0).bossState);
		Assert.Equal(string.Format(ErrorList.GetErrorText(222), won ? 50 : 0), Label(17482));
		Host.Click(17481);
		Assert.True(Main.st_DefenseTownWindow.m_isVisible);

		// The boss is not fought again today, and Ally's team is spent.
		int mark = Seen.Count;
		Press(RaidBoss(0), "ClickAttackBtn");
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(115)));
		Assert.False(Main.st_RaidFriendListWindow.m_isVisible);
		Press(RaidBoss(1), "ClickAttackBtn");
		Assert.Empty(NGUI_IDManager.FindInID<UIGrid>((int)ENUM_NGUI_ID.RAID_FRIEND_LIST_SCROLLVIEW_GRID).GetComponentsInChildren<RaidFriendListSlot>());
		Host.Click((int)ENUM_NGUI_ID.RAID_FRIEND_CLOSE_BTN);

		// A reset (1,000 rubies) opens every boss and every friend again; a second one finds too few rubies.
		long rubies = Rubies;
		mark = Seen.Count;
		Host.Click(7607);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(189)));
		Assert.Equal(rubies - 1000, Rubies);
		Assert.Equal(0, Main.st_GameTableManager.Find_RBT_Table(0).bossState);
		Press(RaidBoss(0), "ClickAttackBtn");
		Assert.Single(NGUI_IDManager.FindInID<UIGrid>((int)ENUM_NGUI_ID.RAID_FRIEND_LIST_SCROLLVIEW_GRID).GetComponentsInChildren<RaidFriendListSlot>());
		Host.Click((int)ENUM_NGUI_ID.RAID_FRIEND_CLOSE_BTN);
		mark = Seen.Count;
		Host.Click(7607);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(123)));
		Assert.Equal(rubies - 1000, Rubies);
	}

	/// <summary>
	/// With the dice loaded (the first new weapon of the table drops: the knight's blade), the first raid boss falls and
	/// drops its weapon; the weapon window opens from the card of the commander's hero, raised to level 100, and lists
	/// the blade (returned).
	/// </summary>
	WeaponExplainSlot WinTheBladeInARaid()
	{
		Host.Click(DefenseTownBtn);
		for (int i = 0; i < 3; ++i)
			Host.Command("tap");
		Press(RaidBoss(0), "ClickAttackBtn");
		Host.Click((int)ENUM_NGUI_ID.RAID_START_BTN);
		Host.Click(DeckStartBtn);
		// The boss falls, as a stronger team would make it.
		PlayUntil(() =>
		{
			foreach (Heron h in Main.st_BattleManager.m_HeronGroup.Where(h => h != null && !h.m_isAlly && !h.isDie()).ToList())
				h.AddHP(-(double)h.m_cStat.maxLimitHP);
			return Main.st_RaidResultWindow.m_isVisible;
		});
		Assert.True(Shown(17483));
		Assert.Equal(1, Main.st_GameTableManager.Find_SWT_Table(0).count);
		Host.Click(17481);

		// The hero card offers the weapon from level 100.
		RaiseToLevelHundred(Main.st_CharacterManager.m_CharInven.Single());
		Press(Main.st_INNWindowManager.m_CharCardInfoSlot, "ClickSetSpecialWeaponBtn");
		return NGUI_IDManager.FindInID<UIGrid>((int)NGUI_IDManager.enUIID.SpecialSetting_Grid).GetComponentsInChildren<WeaponExplainSlot>().Single(s => s.isUse);
	}

	[Fact]
	public void AWonRaidDropsASpecialWeaponThatEnchantsUpToItsLastLevelAndComesOffOnlyForRubies()
	{
		// Loaded dice: the blade drops and an enchant succeeds.
		EnterLobby("Smith");
		Host.Server.Random = new LowestRolls();
		Press(WinTheBladeInARaid(), "OnClick");
		CharInvenData squire = Main.st_CharacterManager.m_CharInven.Single();
		int mark = Seen.Count;
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.Equal(0, (int)squire.iEnchant);
		Assert.True(ToldSince(mark, string.Format(ErrorList.GetErrorText(256), "Blade")));

		// The scene's button opens the enchant window with the hero of the weapon window. The blade's +1 is its last
		// level: a second enchant is refused.
		Press(Main.st_EnchantWeaponWindow, "OpenWindow", Main.st_SpecialWeaponSettingWindow);
		Host.Click(12915);
		Assert.Equal(1, (int)squire.iEnchant);
		Assert.Equal(10, Main.st_UserData.m_EnchantStoneController.GetValue());
		Host.Click(12915);
		Assert.Equal(1, (int)squire.iEnchant);
		Assert.Equal(10, Main.st_UserData.m_EnchantStoneController.GetValue());

		// Taking the weapon off costs 1,500 rubies: with the 1,050 of a new commander and the raid, it stays on.
		Assert.Equal(1050, Rubies);
		mark = Seen.Count;
		Press(NGUI_IDManager.FindInID<WeaponExplainSlot>((int)NGUI_IDManager.enUIID.SpecialSetting_Before_WeaponSlot), "OnClick");
		Assert.True(ToldSince(mark, "message: +1 Hero Blade"));
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(123)));
		Assert.Equal(1, (int)squire.iEnchant);
		Assert.Equal(1050, Rubies);
	}

	[Fact]
	public void ASpecialWeaponIsDismantledIntoEnchantStonesForAHundredMillionGold()
	{
		EnterLobby("Smith");
		FindAHundredMillionGold();
		WeaponExplainSlot blade = WinTheBladeInARaid();
		long gold = Gold;
		Assert.True(gold > 100000000);

		// The scene's button opens the dismantle window with the weapon of the list's row.
		Press(Main.st_ExtractWeaponWindow, "OpenWindow", blade);
		Assert.Equal("100,000,000", Label(15144));
		int mark = Seen.Count;
		Host.Click(15146);
		Assert.Equal(gold - 100000000, Gold);
		Assert.Equal(21, Main.st_UserData.m_EnchantStoneController.GetValue());
		Assert.True(ToldSince(mark, "강화석 1개"));
		Assert.Equal(0, Main.st_GameTableManager.Find_SWT_Table(0).count);
		Assert.False(Main.st_ExtractWeaponWindow.m_IsVisible);
		Assert.DoesNotContain(NGUI_IDManager.FindInID<UIGrid>((int)NGUI_IDManager.enUIID.SpecialSetting_Grid).GetComponentsInChildren<WeaponExplainSlot>(), s => s.isUse);
	}

	/// <summary>The log bridge window's five rival places.</summary>
	static LogBridgeCharSlot[] Rivals
	{
		get { return Enumerable.Range(0, 5).Select(i => NGUI_IDManager.FindInID<LogBridgeCharSlot>(7120 + i)).ToArray(); }
	}

	[Fact]
	public void TheLogBridgesAttacksAreNotBoughtBackWhileSomeAreLeft()
	{
		// The window shows the reset once no attack is left; it is clicked as the start can.
		EnterLobby("Delver");
		Host.Click(LogbridgeBtn);
		for (int i = 0; i < 3; ++i)
			Host.Command("tap");
		int mark = Seen.Count;
		Host.Click(7105);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.False(ToldSince(mark, ErrorList.GetErrorText(186)));
		Assert.Equal(1000, Rubies);
		Assert.Equal("7 / 7", Label(7104));
	}

	[Fact]
	public void TheLogBridgeSetsFiveRivalsForAnHourWithSevenAttacks()
	{
		EnterLobby("Delver");
		Host.Click(LogbridgeBtn);
		Assert.True(Main.st_LogbridgeWindow.m_isVisible);
		for (int i = 0; i < 3; ++i)
			Host.Command("tap");
		Assert.Equal("7 / 7", Label(7104));
		Assert.All(Rivals, r => Assert.NotNull(r.m_UserData));
		Assert.Equal(5, Rivals.Select(r => r.m_UserData.m_UserID).Distinct().Count());
		Assert.False(NGUI_IDManager.FindInID<UIButton>(7103).isEnabled);

		// The first rival: the team against its team until one side falls (at boost speed).
		string rival = Rivals[0].m_UserData.m_UserID;
		Press(Rivals[0], "ClickBattleBtn");
		Assert.True(Main.st_DeckWindowManager.m_isVisible);
		Host.Click(DeckStartBtn);
		Assert.Equal(StageType.LogBridge, Main.st_Stage.m_StageType);
		Host.Click(BoostBtn);
		PlayUntil(() => Main.st_LogbridgeResultWindow.m_isVisible, 900);
		bool won = Shown(7501);
		Assert.Equal(won, !Shown(7502));
		Host.Click(7509);
		Assert.True(Main.st_LogbridgeWindow.m_isVisible);
		Assert.Equal("6 / 7", Label(7104));
		Assert.Equal(won, Rivals[0].m_isDie);
		Assert.Equal(won ? "5000" : "0", Label(7106));

		// Half an hour on, the player comes back: the challenge goes on where it was, its clock counting down.
		Host.Server.PassTime(TimeSpan.FromMinutes(30));
		ComeBackAsGuest();
		Host.Click(LogbridgeBtn);
		Host.Frames(40);
		Assert.Equal("6 / 7", Label(7104));
		Assert.Equal(won, Rivals[0].m_isDie);
		Assert.Equal(rival, Rivals[0].m_UserData.m_UserID);
		Assert.Matches("^(29|30):[0-5][0-9]$", Label(7102));

		// The hour is over: no more attacks, and the window's next visit brings five new rivals and seven attacks.
		Host.Server.PassTime(TimeSpan.FromMinutes(30));
		Main.st_LogbridgeWindow.m_BridgeElapsedTime += 30 * 60;
		int mark = Seen.Count;
		Press(Rivals[1], "ClickBattleBtn");
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(184)));
		Assert.False(Main.st_DeckWindowManager.m_isVisible);
		Host.Click(7101);
		Host.Click(LogbridgeBtn);
		Assert.Equal("7 / 7", Label(7104));
		Assert.All(Rivals, r => Assert.False(r.m_isDie));
		Assert.Equal("0", Label(7106));
	}

	[Fact]
	public void TheLogBridgeRewardIsPaidOnceAllFiveRivalsAreDown()
	{
		// Each rival falls at once (as to a far stronger team); with four down the reward button asks nothing.
		EnterLobby("Delver");
		Host.Click(LogbridgeBtn);
		for (int i = 0; i < 3; ++i)
			Host.Command("tap");
		UIButton reward = NGUI_IDManager.FindInID<UIButton>(7103);
		for (int i = 0; i < 5; ++i)
		{
			if (i == 4)
			{
				long before = Gold;
				Host.Click(7103);
				Assert.Equal(before, Gold);
				Assert.False(reward.isEnabled);
			}
			Press(Rivals[i], "ClickBattleBtn");
			Host.Click(DeckStartBtn);
			WinUntil(() => Main.st_LogbridgeResultWindow.m_isVisible);
			Host.Click(7509);
		}
		Assert.Equal("25000", Label(7106));
		Assert.True(reward.isEnabled);
		long gold = Gold;
		Host.Click(7103);
		Assert.Equal(gold + 25000, Gold);
		Assert.False(reward.isEnabled);
	}

	[Fact]
	public void TheAntiMacroCheckHoldsARivalsFightUntilItsCodeIsDialled()
	{
		// The check comes now and then when a rival is chosen (its code shown once, its picture one of the characters): the
		// player closes the team window and chooses again until it comes.
		EnterLobby("Delver");
		Host.Click(LogbridgeBtn);
		for (int i = 0; i < 3; ++i)
			Host.Command("tap");
		for (int i = 0; i < 300 && !Main.st_AntiMacroWindow.m_isVisible; ++i)
		{
			Press(Rivals[0], "ClickBattleBtn");
			if (Main.st_DeckWindowManager.m_isVisible)
				Host.Click(14502);
		}
		Assert.True(Main.st_AntiMacroWindow.m_isVisible);
		Assert.Single(Seen, line => line.StartsWith("label 2052: "));
		Assert.False(Main.st_DeckWindowManager.m_isVisible);
		Assert.StartsWith("chr_", NGUI_IDManager.FindInID<UISprite>(2053).spriteName);

		// Its two dials turn from 0: a code one off stays asked, the code shown lets the player choose the rival again.
		string code = Label(2052);
		for (int i = 0; i < code[0] - '0'; ++i)
			Host.Click(2060);
		for (int i = 0; i < (code[1] - '0' + 1) % 10; ++i)
			Host.Click(2061);
		Host.Click(2064);
		Assert.True(Main.st_AntiMacroWindow.m_isVisible);
		for (int i = 0; i < 9; ++i)
			Host.Click(2061);
		Host.Click(2064);
		Assert.False(Main.st_AntiMacroWindow.m_isVisible);
		Press(Rivals[0], "ClickBattleBtn");
		Assert.True(Main.st_DeckWindowManager.m_isVisible);
	}

	[Fact]
	public void TheLogBridgeRankingCountsTheRivalsBeatenWhenRefreshed()
	{
		EnterLobby("Delver");
		Host.Click(LogbridgeBtn);
		for (int i = 0; i < 3; ++i)
			Host.Command("tap");
		Assert.True(Main.st_LogbridgeSimpleRankingWindow.m_isVisible);
		SimpleRankingSlot row = NGUI_IDManager.FindInID<UIGrid>((int)GUIIDList.LogbridgeRankingWindow_List2).GetComponentsInChildren<SimpleRankingSlot>().Single();
		Assert.Equal("1 Delver 0", row.m_RankLabel.text + " " + row.m_NameLabel.text + " " + row.m_ScoreLabel.text);

		Press(Rivals[0], "ClickBattleBtn");
		Host.Click(DeckStartBtn);
		WinUntil(() => Main.st_LogbridgeResultWindow.m_isVisible);
		Host.Click(7509);
		Assert.Equal("0", row.m_ScoreLabel.text);
		Host.Click((int)GUIIDList.LogbridgeRankingWindow_ReflashButton);
		Assert.Equal("1", row.m_ScoreLabel.text);
	}
}
