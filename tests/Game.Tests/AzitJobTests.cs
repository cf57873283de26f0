using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The clan and server battles and PvP: the guild azit, the server battle, the five-win battle, the
/// private azit and the PvP seats, each opened from the lobby, entered, fought and ended as the game
/// ends it.
/// </summary>
public class AzitJobTests : GameTest
{
	// Lobby and clan window: the clan button, create, the new clan's name and OK, close.
	const int LobbyClanButton = 6119, CreateButton = 5541, CreateNameInput = 6301, CreateOkButton = 6302, ClanCloseButton = 5401;
	// The deck window's start button.
	const int StartBtn = 14525;
	// Guild azit: the map's first icon, the info window's buttons, the result window's OK.
	const int AzitIcon0 = 9520;
	const int AzitRegBtn = (int)NGUI_IDManager.UIID.Azit_RegBtn, AzitAttackBtn = (int)NGUI_IDManager.UIID.Azit_AttackBtn;
	const int AzitResultOk = (int)UI_OBJ_LIST.AR_OK_BUTTON;
	// Server battle: the map's first icon, register, attack, the result window's OK.
	const int ServerIcon0 = 11520, ServerRegBtn = 11416, ServerAttackBtn = 11414, ServerResultOk = 17501;
	// Five-win battle: the map's first icon, register, attack (the deck), the result window's OK.
	const int FiveWinIcon0 = 12611, FiveWinRegBtn = 12816, FiveWinDeckBtn = 12814, FiveWinResultOk = 17521;
	// Private azit: the map's first icon, attack.
	const int PrivateIcon0 = 17582, PrivateAttackBtn = 17562;
	// PvP: the lobby button, the first seat, the wait's reset button and label.
	const int LobbyPvPButton = 6116, Seat0 = 17210, ResetWaitBtn = 17202, WaitLabel = 17203;

	long Gold { get { return Main.st_UserData.m_GoldController.GetValue(); } }
	long Jewel { get { return Main.st_UserData.m_JewelController.GetValue(); } }

	/// <summary>Whether the message line (the reward text, which stacks the newest lines) showed the text.</summary>
	bool Said(string text)
	{
		return Seen.Any(s => s.StartsWith("label 16500: ") && s.Substring(13).Split('\n').Contains(text));
	}

	bool Said(int errorText)
	{
		return Said(ErrorList.GetErrorText(errorText));
	}

	/// <summary>
	/// Opens a map window as its lobby button does: the buttons that open the battle maps are wired in
	/// the scene (no code registers them), so their message goes straight to the window.
	/// </summary>
	void OpenMap(MonoBehaviour map)
	{
		Press(map, "OpenWindow");
	}

	/// <summary>Sends a message to a list row or icon as its own button does.</summary>
	void Send(int widget, string method)
	{
		Press(NGUI_IDManager.FindInID<Transform>(widget), method);
	}

	void MakeClan(string name)
	{
		Host.Click(LobbyClanButton);
		Host.Click(CreateButton);
		Host.Type(CreateNameInput, name);
		Host.Click(CreateOkButton);
		Host.Click(ClanCloseButton);
		Assert.NotEqual(-1, Main.st_UserData.m_UserInfo.m_iClanIdx);
		Seen.Clear();
	}

	/// <summary>Runs the battle until the condition holds (the result shown, the lobby back...), then lets the answers in.</summary>
	void PlayUntil(Func<bool> done)
	{
		for (int i = 0; i < 100 && !done(); ++i)
			Host.Frames(30);
		Assert.True(done());
		Host.Settle();
	}

	/// <summary>Runs the battle until its keeper (boss) has come out.</summary>
	Heron WaitForBoss(Func<Heron> boss)
	{
		PlayUntil(() => boss() != null);
		return boss();
	}

	//--------------------------------------------------------------------------------------------
	// Guild azit

	[Fact]
	public void TheClanRegistersForAnAzitAttacksItAndSeesTheResult()
	{
		EnterLobby("Master");
		MakeClan("Lions");
		long gold = Gold;

		OpenMap(Main.st_AzitMapWindow);
		Assert.True(Main.st_AzitMapWindow.m_isVisible);
		Send(AzitIcon0, "ClickBtn");
		Assert.True(Main.st_AzitInfoWindow.m_isVisible);
		Assert.Equal(0, Main.st_AzitInfoWindow.m_pCurAZT.cidx);

		// The registration costs the level's price (LVT 10: 1,000 gold) and lists the clan.
		Host.Click(AzitRegBtn);
		Assert.True(Said(207));
		Assert.Equal(gold - 1000, Gold);
		ClanData entry = Assert.Single(Main.st_AzitInfoWindow.m_ClanList);
		Assert.Equal("Lions", entry.ClanName);
		Assert.Equal(1000000L, entry.leftHP);

		// An attack costs 5,500 gold; the keeper has the HP the server keeps for the clan.
		Host.Click(AzitAttackBtn);
		Host.Click(StartBtn);
		Assert.Equal(StageType.Azit, Main.st_Stage.m_StageType);
		Assert.Equal(gold - 6500, Gold);
		Heron boss = WaitForBoss(() => Main.st_BattleManager.m_AzitBattleBoss);
		Assert.Equal(1000000.0, (double)boss.m_cStat.oriMaxLimitHP);

		// The keeper outlasts the squire: the result shows what is left of its HP.
		PlayUntil(() => Main.st_AzitResultWindow.m_isVisible);
		Assert.False(Said(0));   // every damage report was taken
		Assert.Contains(Seen, s => s.StartsWith("label 16500: ") && s.Contains(ErrorList.GetErrorText(178).Replace("{0}", "")));
		Assert.Equal("1,000,000", NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.AR_GET_MILEAGE).text.Split('/')[1].Trim());

		// OK goes back to the lobby with the azit and the mail box open; the azit's list shows the damage.
		Host.Click(AzitResultOk);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
		Assert.True(Main.st_AzitInfoWindow.m_isVisible);
		Assert.True(Main.st_MailBoxWindow.m_isVisible);
		Assert.True(Assert.Single(Main.st_AzitInfoWindow.m_ClanList).leftHP < 1000000L);
	}

	[Fact]
	public void TheAzitMapGivesTheClanTheScoreAndPlaceOfItsAttacks()
	{
		EnterLobby("Master");
		MakeClan("Lions");
		OpenMap(Main.st_AzitMapWindow);
		Assert.Equal(0, Main.st_UserData.m_MyClanData.m_ClanRank);   // no attack yet, no place

		Send(AzitIcon0, "ClickBtn");
		Host.Click(AzitRegBtn);
		Host.Click(AzitAttackBtn);
		Host.Click(StartBtn);
		PlayUntil(() => Main.st_AzitResultWindow.m_isVisible);
		string damage = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.AR_ENEMY_CNT_LABLE).text;
		Assert.NotEqual("0", damage);
		Host.Click(AzitResultOk);

		OpenMap(Main.st_AzitMapWindow);
		Assert.Equal(damage, Main.st_UserData.m_MyClanData.m_Score.ToString("N0"));
		Assert.Equal(1, Main.st_UserData.m_MyClanData.m_ClanRank);

		// The clan window shows that place, also once its own reply is in.
		Host.Click(LobbyClanButton);
		Assert.True(Main.st_Clan_MyClanInfo_Window.m_isVisible);
		Assert.Equal("1위", NGUI_IDManager.FindInID<UILabel>(5505).text);
	}

	[Fact]
	public void OnlyARegisteredClanMasterTakesPartInTheAzitBattle()
	{
		EnterLobby("Loner");
		long gold = Gold;
		OpenMap(Main.st_AzitMapWindow);
		Send(AzitIcon0, "ClickBtn");

		// Without a clan: registering is for clan masters, attacking for registered clans.
		Host.Click(AzitRegBtn);
		Assert.True(Said(168));
		Host.Click(AzitAttackBtn);
		Host.Click(StartBtn);
		Assert.True(Said(169));
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());

		// A clan that did not register is turned away by the server, and nothing is spent.
		Host.Click(14502);
		Host.Click(NGUI_IDManager.UIID.Azit_CloseBtn);
		Host.Click(9501);
		MakeClan("Wolves");
		gold = Gold;
		OpenMap(Main.st_AzitMapWindow);
		Send(AzitIcon0, "ClickBtn");
		Host.Click(AzitAttackBtn);
		Host.Click(StartBtn);
		Assert.True(Said(170));
		Assert.Equal(gold, Gold);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
	}

	[Fact]
	public void BreakingTheKeeperTakesTheAzitAndMailsTheReward()
	{
		EnterLobby("Master");
		MakeClan("Lions");
		OpenMap(Main.st_AzitMapWindow);
		Send(AzitIcon0, "ClickBtn");
		Host.Click(AzitRegBtn);
		Host.Click(AzitAttackBtn);
		Host.Click(StartBtn);

		// A blow that takes all the keeper's HP (as a strong team would deal).
		Heron boss = WaitForBoss(() => Main.st_BattleManager.m_AzitBattleBoss);
		boss.AddHP(-(double)boss.m_cStat.maxLimitHP);
		PlayUntil(() => Main.st_AzitResultWindow.m_isVisible);
		Assert.True(Said(177));

		// The clan holds the azit now (the map shows it), and its reward waits in the mail box.
		Host.Click(AzitResultOk);
		Assert.Empty(Main.st_AzitInfoWindow.m_ClanList);
		Assert.Equal("Lions", Main.st_AzitInfoWindow.m_pCurAZT.ClanName);
		Assert.Equal("Master", Main.st_AzitInfoWindow.m_pCurAZT.OwnerName);
		MailBoxData mail = Assert.Single(Main.st_MailBoxWindow.m_MailList);
		Assert.Equal("AzitReward", mail.m_SubType);
	}

	[Fact]
	public void ATestAttackFightsTheAzitsKeeperWithoutAClanOrGold()
	{
		EnterLobby("Tester");
		long gold = Gold;
		OpenMap(Main.st_AzitMapWindow);
		Send(AzitIcon0, "ClickBtn");
		Host.Click((int)NGUI_IDManager.UIID.Azit_TestAttackBtn);
		Assert.True(Main.st_DeckWindowManager.m_isVisible);
		Host.Click(StartBtn);

		// The keeper of the first azit holds the test's HP; nothing is asked of the server.
		Assert.Equal(StageType.TestAzit, Main.st_Stage.m_StageType);
		Heron boss = WaitForBoss(() => Main.st_BattleManager.m_AzitBattleBoss);
		Assert.Equal(3000000000.0, (double)boss.m_cStat.oriMaxLimitHP);
		Assert.Equal(gold, Gold);
	}

	//--------------------------------------------------------------------------------------------
	// Server battle

	[Fact]
	public void TheClanRegistersForAServerBattleAndAttacksOnTheBattleServer()
	{
		EnterLobby("Master");
		MakeClan("Lions");
		long jewel = Jewel;
		int startCnt = Main.st_UserData.m_UserInfo.m_iStageStartCnt;

		OpenMap(Main.st_ServerBattleMapWindow);
		Send(ServerIcon0, "ClickBtn");
		Assert.True(Main.st_ServerBattleInfoWindow.m_isVisible);

		// Registering goes to the battle server; its fee (300 rubies) to the home server.
		Host.Click(ServerRegBtn);
		Assert.True(Said(207));
		Assert.Equal(jewel - 300, Jewel);
		Assert.True(Main.st_ServerBattleInfoWindow.isExistReg());

		Host.Click(ServerAttackBtn);
		Host.Click(StartBtn);
		Assert.Equal(StageType.ServerBattle, Main.st_Stage.m_StageType);
		Heron boss = WaitForBoss(() => Main.st_BattleManager.m_ServerBattleBoss);
		Assert.Equal(1000000.0, (double)boss.m_cStat.oriMaxLimitHP);
		PlayUntil(() => Main.st_ServerBattleResultWindow.m_isVisible);
		Assert.EndsWith("/ 1,000,000", NGUI_IDManager.FindInID<UILabel>(17504).text);

		Host.Click(ServerResultOk);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
		Assert.True(Main.st_ServerBattleInfoWindow.m_isVisible);
		Assert.True(Assert.Single(Main.st_ServerBattleInfoWindow.m_ClanList).m_LeftCastleSiegeHP < 1000000L);

		// The battle server keeps no count of the home server's stage starts: a normal stage still starts.
		Assert.Equal(startCnt, Main.st_UserData.m_UserInfo.m_iStageStartCnt);
		Host.Click(11402);
		Host.Click(6109);
		Host.Click(18500);
		Host.Click(9310);
		Host.Click(StartBtn);
		PlayUntil(() => Main.st_Stage.GetState() == GAMEROOMSTATE.PLAYING);
		Assert.Equal(startCnt + 1, Main.st_UserData.m_UserInfo.m_iStageStartCnt);
	}

	[Fact]
	public void TakingACastleRewardsTheClanAndItsServerOnce()
	{
		EnterLobby("Master");
		MakeClan("Lions");
		OpenMap(Main.st_ServerBattleMapWindow);
		Send(ServerIcon0, "ClickBtn");
		Host.Click(ServerRegBtn);
		Host.Click(ServerAttackBtn);
		Host.Click(StartBtn);
		Heron boss = WaitForBoss(() => Main.st_BattleManager.m_ServerBattleBoss);
		boss.AddHP(-(double)boss.m_cStat.maxLimitHP);
		PlayUntil(() => Main.st_ServerBattleResultWindow.m_isVisible);
		Assert.True(Said(177));

		// The castle is the clan's (the info window names it), and the taker's reward came by mail.
		Host.Click(ServerResultOk);
		Assert.Equal("Lions", Main.st_ServerBattleInfoWindow.m_pCurAZT.m_szOwnerGuildName);
		Assert.Equal(Main.st_UserData.m_ServerIndex, Main.st_ServerBattleInfoWindow.m_pCurAZT.m_nOwnerServer);
		Host.Click(11402);
		Host.Click(6114);
		Assert.Equal("AzitReward", Assert.Single(Main.st_MailBoxWindow.m_MailList).m_SubType);
		Host.Click(3204);

		// The players of the server that holds it take 100 rubies from the map, once.
		long jewel = Jewel;
		OpenMap(Main.st_ServerBattleMapWindow);
		Assert.Equal(1, Main.st_GameTableManager.Find_SBT_Table(0).AzitWin);
		Send(ServerIcon0, "ClickServerRewardBtn");
		Assert.Equal(jewel + 100, Jewel);
		Send(ServerIcon0, "ClickServerRewardBtn");
		Assert.Equal(jewel + 100, Jewel);
	}

	[Fact]
	public void AServerBattleWantsARegisteredClanOfTheMaster()
	{
		EnterLobby("Loner");
		long jewel = Jewel;
		OpenMap(Main.st_ServerBattleMapWindow);
		Send(ServerIcon0, "ClickBtn");

		Host.Click(ServerRegBtn);
		Assert.True(Said(168));
		Host.Click(ServerAttackBtn);
		Host.Click(StartBtn);
		Assert.True(Said(318));
		Assert.Equal(jewel, Jewel);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
	}

	//--------------------------------------------------------------------------------------------
	// Five-win battle

	[Fact]
	public void APlayerRegistersForAFiveWinZoneAndAttacksIt()
	{
		EnterLobby("Master");
		MakeClan("Lions");
		long jewel = Jewel;

		OpenMap(Main.st_Server5WinBattleMapWindow);
		Send(FiveWinIcon0, "ClickBtn");
		Assert.True(Main.st_Server5WinBattleInfoWindow.m_isVisible);

		// Not registered yet: the attack is refused at once.
		Host.Click(FiveWinDeckBtn);
		Host.Click(StartBtn);
		Assert.True(Said("등록되지 않았습니다."));
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
		Host.Click(14502);

		Host.Click(FiveWinRegBtn);
		Assert.True(Said(207));
		Assert.Equal(jewel - 10, Jewel);
		Assert.Equal("Master", Assert.Single(Main.st_Server5WinBattleInfoWindow.m_ClanList).m_ClanName);

		Host.Click(FiveWinDeckBtn);
		Host.Click(StartBtn);
		Assert.Equal(StageType.Server5WinBattle, Main.st_Stage.m_StageType);
		WaitForBoss(() => Main.st_BattleManager.m_Server5WinBattleBoss);
		PlayUntil(() => Main.st_Server5WinBattleResultWindow.m_isVisible);
		Assert.EndsWith("/ 1,000,000", NGUI_IDManager.FindInID<UILabel>(17524).text);

		Host.Click(FiveWinResultOk);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
		Assert.True(Main.st_Server5WinBattleInfoWindow.m_isVisible);
		Assert.True((long)Assert.Single(Main.st_Server5WinBattleInfoWindow.m_ClanList).m_CurHP < 1000000L);
	}

	[Fact]
	public void TakingAFiveWinZoneRewardsThePlayersOfItsServerOnce()
	{
		EnterLobby("Master");
		OpenMap(Main.st_Server5WinBattleMapWindow);
		Send(FiveWinIcon0, "ClickBtn");
		Host.Click(FiveWinRegBtn);
		Host.Click(FiveWinDeckBtn);
		Host.Click(StartBtn);
		Heron boss = WaitForBoss(() => Main.st_BattleManager.m_Server5WinBattleBoss);
		boss.AddHP(-(double)boss.m_cStat.maxLimitHP);
		PlayUntil(() => Main.st_Server5WinBattleResultWindow.m_isVisible);
		Host.Click(FiveWinResultOk);
		Host.Click(12802);

		// The map names the server that won last; its players take 100 rubies, once.
		long jewel = Jewel;
		OpenMap(Main.st_Server5WinBattleMapWindow);
		Assert.Equal(CommonFuctions.GetServerName(Main.st_UserData.m_ServerIndex) + "서버 보상받기", NGUI_IDManager.FindInID<UILabel>(12605).text);
		Host.Click(12603);
		Assert.Equal(jewel + 100, Jewel);
		Host.Click(12603);
		Assert.Equal(jewel + 100, Jewel);
	}

	//--------------------------------------------------------------------------------------------
	// Private azit

	[Fact]
	public void TheClanAttacksAPrivateAzit()
	{
		EnterLobby("Master");
		MakeClan("Lions");
		long gold = Gold;

		OpenMap(Main.st_PrivateAzitMapWindow);
		Assert.True(Main.st_PrivateAzitMapWindow.m_isVisible);
		Assert.Equal(Main.st_GameTableManager.m_PAZ.Length, Enumerable.Range(0, 8).Count(i => NGUI_IDManager.FindInID<Transform>(PrivateIcon0 + i).gameObject.activeSelf));
		Host.Click(PrivateIcon0);
		Assert.True(Main.st_PrivateAzitInfoWindow.m_isVisible);

		Host.Click(PrivateAttackBtn);
		Host.Click(StartBtn);
		Assert.Equal(StageType.PrivateAzit, Main.st_Stage.m_StageType);
		Assert.Equal(gold - 1000, Gold);
		Heron boss = WaitForBoss(() => Main.st_BattleManager.m_PrivateAzitBattleBoss);
		Assert.Equal((double)Main.st_GameTableManager.m_PAZ[0].FARM_UPGRADE_COUNT, (double)boss.m_cStat.oriMaxLimitHP);

		PlayUntil(() => Main.st_Lobby.GetState() == LOBBYSTATE.LOBBY);
		Assert.Contains(Seen, s => s.StartsWith("label 16500: ") && s.Contains(ErrorList.GetErrorText(178).Replace("{0}", "")));
	}

	[Fact]
	public void APlayerWithoutAClanCannotAttackAPrivateAzit()
	{
		EnterLobby("Loner");
		long gold = Gold;
		OpenMap(Main.st_PrivateAzitMapWindow);
		Host.Click(PrivateIcon0);
		Host.Click(PrivateAttackBtn);
		Host.Click(StartBtn);
		Assert.True(Said(170));
		Assert.Equal(gold, Gold);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
	}

	//--------------------------------------------------------------------------------------------
	// PvP

	void AttackSeat(int seat)
	{
		Send(Seat0 + seat, "ClickBattleBtn");
		Host.Click(StartBtn);
	}

	/// <summary>Ends the fight: every fighter of one side falls (as the stronger team would make it).</summary>
	void Defeat(bool allies)
	{
		PlayUntil(() => Main.st_Stage.GetState() == GAMEROOMSTATE.PLAYING);
		Host.Frames(30);
		foreach (Heron h in Main.st_BattleManager.m_HeronGroup.Where(h => h != null && h.m_isAlly == allies && !h.isDie()).ToList())
			h.AddHP(-(double)h.m_cStat.maxLimitHP);
		PlayUntil(() => Main.st_Lobby.GetState() == LOBBYSTATE.LOBBY && Main.st_PvPWindow.m_isVisible);
	}

	[Fact]
	public void ASeatShowsItsHoldersLevel()
	{
		EnterLobby("Master");
		Host.Click(LobbyPvPButton);
		NewPVPCharSlot seat = NGUI_IDManager.FindInID<NewPVPCharSlot>(Seat0);
		Assert.Equal("1", seat.m_LevelLabel.text);   // a guard of the stand-in server is a new player
	}

	[Fact]
	public void BeatingASeatHolderTakesTheSeat()
	{
		EnterLobby("Master");
		long gold = Gold;
		Host.Click(LobbyPvPButton);
		Assert.True(Main.st_PvPWindow.m_isVisible);
		Assert.Equal(5, Enumerable.Range(0, 5).Count(i => NGUI_IDManager.FindInID<Transform>(Seat0 + i).gameObject.activeSelf));
		Assert.False(Main.st_PvPWindow.m_FindMyID());

		AttackSeat(0);
		Assert.Equal(StageType.PVP, Main.st_Stage.m_StageType);
		Defeat(false);

		Assert.True(Said(string.Format(ErrorList.GetErrorText(213), 1000)));
		Assert.Equal(gold + 1000, Gold);
		Assert.True(Main.st_PvPWindow.m_FindMyID());
		Assert.Equal("Master", NGUI_IDManager.FindInID<NewPVPCharSlot>(Seat0).m_UserData.NickName);

		// A seat holder attacks no other seat.
		Seen.Clear();
		AttackSeat(1);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
	}

	[Fact]
	public void RubiesEndOnlyAWaitThatRuns()
	{
		// The window shows the reset while a wait runs; it is clicked as the start can.
		EnterLobby("Master");
		Host.Click(LobbyPvPButton);
		Host.Click(ResetWaitBtn);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.True(Said(0));
		Assert.Equal(1000, Jewel);
	}

	[Fact]
	public void TheSeatHolderLeavesAMessageOnTheSeat()
	{
		EnterLobby("Master");
		Host.Click(LobbyPvPButton);
		AttackSeat(0);
		Defeat(false);
		NewPVPCharSlot seat = NGUI_IDManager.FindInID<NewPVPCharSlot>(Seat0);
		Assert.True(seat.m_EditBtnObj.activeSelf);
		Assert.False(NGUI_IDManager.FindInID<NewPVPCharSlot>(Seat0 + 1).m_EditBtnObj.activeSelf);

		Send(Seat0, "ClickMessageEdit");
		Assert.True(Main.st_ChangePvPMessageWindow.m_isVisible);
		Host.Type(17462, "Come and take it");
		Host.Click(17463);
		Assert.False(Main.st_ChangePvPMessageWindow.m_isVisible);
		Assert.Equal("Come and take it", seat.m_MessageLabel.text);

		// The seat keeps it: the window opened again reads it from the server.
		Host.Click(17201);
		Host.Click(LobbyPvPButton);
		Assert.Equal("Come and take it", seat.m_MessageLabel.text);
	}

	[Fact]
	public void ALostFightCostsGoldAndTheNextAttackWaitsUnlessRubiesEndTheWait()
	{
		EnterLobby("Master");
		long gold = Gold, jewel = Jewel;
		Host.Click(LobbyPvPButton);
		AttackSeat(0);
		Defeat(true);
		Assert.True(Said(string.Format(ErrorList.GetErrorText(214), 500)));
		Assert.Equal(gold - 500, Gold);
		Assert.False(Main.st_PvPWindow.m_FindMyID());
		Assert.NotEqual(string.Empty, NGUI_IDManager.FindInID<UILabel>(WaitLabel).text);

		// The wait between attacks is not over.
		Seen.Clear();
		AttackSeat(0);
		Assert.True(Said(174));
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
		Host.Click(14502);

		// 100 rubies end it, and the seat can be attacked again.
		Host.Click(ResetWaitBtn);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.True(Said(189));
		Assert.Equal(jewel - 100, Jewel);
		AttackSeat(0);
		Assert.Equal(LOBBYSTATE.STAGE, Main.st_Lobby.GetState());
	}
}
