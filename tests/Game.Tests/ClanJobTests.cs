/*
 * Plays the clan features end to end through the game's UI, with several players sharing one
 * server. Each player has a data folder keyed by login id. PlayAs switches players by pointing
 * GAME_DATA_DIR at that folder and restarting the game, so a player's saved state is found again
 * on later turns. The helpers always start from the lobby's clan button. Tests check the game's
 * static state under Main and the messages gathered in Seen, which PlayAs empties so each check
 * sees only the current player's messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ClanJobTests : GameTest
{
	/// <summary>
	/// Widget ids that Host.Click, Host.Type and NGUI_IDManager.FindInID look up; each must match
	/// the id given to that widget in the game's UI.
	/// </summary>
	const int LobbyClanButton = 6119, LobbyChatButton = 6181;
	const int TabInfo = 5410, TabMembers = 5411, TabList = 5412, TabMaster = 5413;
	const int CreateButton = 5541, LeaveButton = 5542, RewardButton = 5543, DonateButton = 5548, EditNoticeButton = 5549, NoticeLabel = 5550;
	const int CreateNameInput = 6301, CreateOkButton = 6302;
	const int NoticeInput = 5561, NoticeOkButton = 5562;
	const int SearchInput = 5701, SearchButton = 5702, ClanListGrid = 5704;
	const int WantGrid = 6211, DeclineAllButton = 6202;
	const int MemberGrid = (int)UI_ID.Cln_Grid;
	const int ClanChatTab = 8411, ChatInput = 5811, ChatSendButton = 5812, ChatGrid = 5802;

	// Each player's data folder, by login id ("" = the guest of EnterLobby); all share this test's server.
	readonly Dictionary<string, string> m_Players = new Dictionary<string, string>();

	public ClanJobTests()
	{
		// The guest keeps the folder the test run started with, so PlayAs with the empty id points
		// the game back at it.
		m_Players[string.Empty] = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
	}

	/// <summary>
	/// Starts the game again on the same stand-in server as another player: "" the guest, any other id a
	/// player who logs in with that id in the UDID window (the first time, names the commander and plays
	/// the first stage as EnterLobby does). Ends in the lobby.
	/// </summary>
	void PlayAs(string id, string nickname = null)
	{
		// A known id reuses its folder, so the game finds that player's saved state again. An
		// unknown id gets a fresh folder under the temp directory, named by a dashless GUID, so no
		// two players ever share saved data.
		bool isNew = !m_Players.TryGetValue(id, out string dir);
		if (isNew)
			m_Players[id] = dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		// Set before Restart, because the restarted game takes the player's folder from this
		// variable.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		Restart(false);
		if (id.Length == 0)
			LogInAsGuest();
		else
			LogInWithDeviceId(id);
		// Only a player's first start names the commander, so nickname is ignored on later turns.
		if (isNew)
			NameCommander(nickname);
		WaitForLobby();
		// Messages from before the switch are dropped, so Said checks after PlayAs see only this
		// player's session.
		Seen.Clear();
	}

	void CreateClan(string name)
	{
		Host.Click(LobbyClanButton);
		Host.Click(CreateButton);
		Host.Type(CreateNameInput, name);
		Host.Click(CreateOkButton);
	}

	static T Row<T>(int gridId, Func<T, bool> match) where T : Component
	{
		// Single throws when no row or more than one row matches, so a missing or repeated name
		// fails the test here instead of picking a row.
		return NGUI_IDManager.FindInID<UIGrid>(gridId).GetComponentsInChildren<T>().Single(match);
	}

	/// <summary>Player B finds the clan by name and asks to join it.</summary>
	void AskToJoin(string clanName)
	{
		Host.Click(LobbyClanButton);
		Host.Click(TabList);
		// The search term is the first three characters, e.g. "Lions" searches for "Lio". A clan
		// name shorter than three characters makes Substring throw. The row is then picked by the
		// full name among the results.
		Host.Type(SearchInput, clanName.Substring(0, 3));
		Host.Click(SearchButton);
		Press(Row<ClanListSlot>(ClanListGrid, s => s.m_ClanNameLabel.text == clanName), "ClickRegClan");
	}

	void Accept(string nickname)
	{
		Host.Click(LobbyClanButton);
		Host.Click(TabMaster);
		// The applicant's row is matched by nickname, so two applicants with the same nickname
		// would make Row throw.
		Press(Row<ClanWantMemberListSlot>(WantGrid, s => s.m_WantMemberNameLabel.text == nickname), "ClickJoinOK");
	}

	/// <summary>The guest "Master" makes the clan Lions, "Joiner" asks to join and the master accepts; ends as the master.</summary>
	void ClanOfTwo()
	{
		EnterLobby("Master");
		CreateClan("Lions");
		// The order matters: the request must be on the server before the guest master opens the
		// master tab to accept it.
		PlayAs("joiner-device", "Joiner");
		AskToJoin("Lions");
		PlayAs(string.Empty);
		Accept("Joiner");
	}

	bool Said(string text)
	{
		// Only lines recorded for label 16500 count, and Contains lets a check match when the text
		// is part of a longer message. Seen keeps growing until cleared, so a message from an
		// earlier step also satisfies the check; this is why tests clear Seen before repeating an
		// action.
		return Seen.Any(s => s.StartsWith("label 16500: ") && s.Contains(text));
	}

	bool Said(int error)
	{
		// Looks the code's text up in ErrorList, so the check follows the game's text table.
		return Said(ErrorList.GetErrorText(error));
	}

	/// <summary>
	/// Reads the gold controller's m_iValue field directly.
	/// </summary>
	static long Gold { get { return Main.st_UserData.m_GoldController.m_iValue; } }

	[Fact]
	public void CreatingAClanMakesThePlayerItsMaster()
	{
		EnterLobby("Master");
		long gold = Gold;

		// The first name is refused: code 129 shows, the create window stays open and the player
		// still has no clan (index -1).
		CreateClan("Lions & Co");
		Assert.True(Said(129));
		Assert.True(Main.st_Clan_CreateClan_Window.m_isVisible);
		Assert.Equal(-1, Main.st_UserData.m_UserInfo.m_ClanIndex);

		Host.Type(CreateNameInput, "Lions");
		Host.Click(CreateOkButton);

		Assert.True(Said(154));
		Assert.False(Main.st_Clan_CreateClan_Window.m_isVisible);
		Assert.True(Main.st_Clan_MyClanInfo_Window.m_isVisible);
		Assert.NotEqual(-1, Main.st_UserData.m_UserInfo.m_ClanIndex);
		Assert.Equal("Lions", Main.st_UserData.m_UserInfo.m_ClanName);
		Assert.Equal(Main.st_UserData.m_UserInfo.m_UserID, Main.st_UserData.m_MyClanData.m_LeaderUserID);
		Assert.Equal(1, Main.st_UserData.m_MyClanData.m_ClanMemberCountValue);
		// Creating the clan costs exactly 100,000 gold and makes the creator its leader and only
		// member.
		Assert.Equal(gold - 100000, Gold);
		Assert.Equal("Lions", NGUI_IDManager.FindInID<UILabel>(5501).text);

		// Opened again, the clan window offers the members and master tabs.
		Host.Click(5401);
		Host.Click(LobbyClanButton);
		// After creating, both tabs are enabled; the removed joiner in TheMasterRemovesAMember
		// sees the members tab disabled.
		Assert.True(NGUI_IDManager.FindInID<UIButton>(TabMembers).isEnabled);
		Assert.True(NGUI_IDManager.FindInID<UIButton>(TabMaster).isEnabled);
	}

	[Fact]
	public void DonationAndRewardOnceADayAndTheMastersNotice()
	{
		EnterLobby("Master");
		CreateClan("Lions");
		long gold = Gold;

		Host.Click(DonateButton);
		// One donation costs 10,000 gold and adds 10 to the clan's legacy value.
		Assert.Equal(gold - 10000, Gold);
		Assert.Equal(10, Main.st_UserData.m_MyClanData.m_ClanLegacyValue);
		// Cleared so Said sees only the second donation's reply. A second donation the same day
		// gets code 162 and changes neither gold nor legacy.
		Seen.Clear();
		Host.Click(DonateButton);
		Assert.True(Said(162));
		Assert.Equal(gold - 10000, Gold);
		Assert.Equal(10, Main.st_UserData.m_MyClanData.m_ClanLegacyValue);

		Host.Click(RewardButton);
		// The reward adds 1,000 gold once. A second claim gets code 115 and leaves the balance at
		// gold - 10,000 + 1,000.
		Assert.Equal(gold - 10000 + 1000, Gold);
		Seen.Clear();
		Host.Click(RewardButton);
		Assert.True(Said(115));
		Assert.Equal(gold - 10000 + 1000, Gold);

		Host.Click(EditNoticeButton);
		Assert.True(Main.st_ChangeClanNoticeWindow.m_isVisible);
		Host.Type(NoticeInput, "Donate daily");
		Host.Click(NoticeOkButton);
		Assert.True(Said(145));
		Assert.False(Main.st_ChangeClanNoticeWindow.m_isVisible);
		Assert.Equal("Donate daily", NGUI_IDManager.FindInID<UILabel>(NoticeLabel).text);

		// The notice comes back from the server when the window is opened again.
		Host.Click(5401);
		Host.Click(LobbyClanButton);
		Assert.Equal("Donate daily", Main.st_UserData.m_MyClanData.m_ClanNotice);
	}

	[Fact]
	public void TheClanListShowsTheClansLevelRoomMasterAndDay()
	{
		EnterLobby("Master");
		CreateClan("Lions");
		Host.Click(TabList);
		ClanListSlot row = Row<ClanListSlot>(ClanListGrid, s => s.m_ClanNameLabel.text == "Lions");
		// A new clan shows level 1, "1 / 5" for its one member, the master's name followed by
		// something in parentheses, and its creation day as yyyy-MM-dd.
		Assert.Equal("Lv.1", row.m_ClanLevel.text);
		Assert.Equal("1 / 5", row.m_MemberCntLabel.text);
		Assert.Matches(@"^Master \(.+\)$", row.m_ClanMasterNameLabel.text);
		Assert.Matches(@"^\d{4}-\d{2}-\d{2}$", row.m_ClanCreateDayLevel.text);
	}

	[Fact]
	public void APlayerFindsTheClanAsksToJoinIsAcceptedAndChatsWithTheMaster()
	{
		EnterLobby("Master");
		CreateClan("Lions");
		int clan = Main.st_UserData.m_UserInfo.m_ClanIndex;

		PlayAs("joiner-device", "Joiner");
		string joinerId = Main.st_UserData.m_UserInfo.m_UserID;
		// A new player has exactly one hero. Its unique index, exp and grade are kept to compare
		// with what the master's rows show for this player.
		CharInvenData hero = Assert.Single(Main.st_CharacterManager.m_CharInven);
		int[] heroShown = { hero.uniqueIndex, hero.exp, hero.grade };
		Host.Click(LobbyClanButton);
		Host.Click(TabList);
		// Only one clan exists on this test's server, so the list holds one entry.
		Assert.Single(Main.st_Clan_ClanList_Window.m_ClanList);
		AskToJoin("Lions");
		// The first request gets code 274 formatted with the clan name. A second request for the
		// same clan gets code 150, and the player stays in no clan until accepted.
		Assert.True(Said(string.Format(ErrorList.GetErrorText(274), "Lions")));
		Seen.Clear();
		AskToJoin("Lions");
		Assert.True(Said(150));
		Assert.Equal(-1, Main.st_UserData.m_UserInfo.m_ClanIndex);

		PlayAs(string.Empty);
		Host.Click(LobbyClanButton);
		Host.Click(TabMaster);
		FriendData asking = Assert.Single(Main.st_Clan_ClanMaster_Window.m_WantJoinUserList);
		Assert.Equal(joinerId, asking.UserID);
		// The rows show the player's deck heroes as they are (hero strings: unique index, id, exp, grade, ...).
		Assert.Equal(heroShown, Shown(Row<ClanWantMemberListSlot>(WantGrid, s => s.m_WantMemberNameLabel.text == "Joiner").m_FriendMasterCharSlot[0]));
		Accept("Joiner");
		Assert.True(Said(151));
		// Accepting removes the request from the list and puts the joiner after the master in the
		// member list.
		Assert.Empty(Main.st_Clan_ClanMaster_Window.m_WantJoinUserList);
		Host.Click(TabMembers);
		Assert.Equal(new[] { "Master", "Joiner" }, Main.st_Clan_Member_Window.m_MemberList.Select(m => m.NickName).ToArray());
		ClanMemberListSlot joinerRow = Row<ClanMemberListSlot>(MemberGrid, s => s.m_MemberNameLabel.text == "Joiner");
		// The join day is shown as the current UTC date in yyyy-MM-dd.
		Assert.Equal(DateTime.UtcNow.ToString("yyyy-MM-dd"), joinerRow.m_ClanJoinDayLabel.text);
		Assert.Equal(heroShown, Shown(joinerRow.m_FriendMasterCharSlot[0]));
		Host.Click(5401);
		Host.Click(LobbyChatButton);
		Host.Click(ClanChatTab);
		Host.Type(ChatInput, "Welcome");
		Host.Click(ChatSendButton);

		// No nickname: this player already exists, so the game loads the joiner's saved state, now
		// in the clan the master accepted them into.
		PlayAs("joiner-device");
		Assert.Equal(clan, Main.st_UserData.m_UserInfo.m_ClanIndex);
		// The chat asks for the lines after the last one's time, in whole seconds.
		long second = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// Waits until the Unix second changes, so the joiner's line falls in a later whole second
		// than the master's.
		while (DateTimeOffset.UtcNow.ToUnixTimeSeconds() == second)
			System.Threading.Thread.Sleep(20);
		Assert.Equal("Lions", Main.st_UserData.m_MyClanData.m_ClanName);
		Host.Click(LobbyChatButton);
		Host.Click(ClanChatTab);
		Host.Type(ChatInput, "Thanks");
		Host.Click(ChatSendButton);
		// A poll later (every 10 s) each line is still shown once.
		Host.Frames(330);
		Host.Settle();
		// The master's line comes first and neither line appears twice after the poll.
		Assert.Equal(new[] { "Master : Welcome", "Joiner : Thanks" }, ChatLines());
	}

	static int[] Shown(InnCharListSlot slot)
	{
		CharInvenData hero = slot.m_charInvenData;
		// A slot with no hero gives null, which then fails the array comparison instead of
		// throwing.
		return hero == null ? null : new int[] { hero.uniqueIndex, hero.exp, hero.grade };
	}

	static string[] ChatLines()
	{
		// Reads the text of every chat line under the chat grid, in child order.
		return NGUI_IDManager.FindInID<UIReuseGrid>(ChatGrid).GetComponentsInChildren<ClanChatLine>().Select(l => l.DataLabel.text).ToArray();
	}

	[Fact]
	public void AnApplicantWhoJoinedAnotherClanSinceIsNotAccepted()
	{
		EnterLobby("Master");
		CreateClan("Lions");
		PlayAs("wolf-device", "Wolf");
		CreateClan("Wolves");
		PlayAs("joiner-device", "Joiner");
		AskToJoin("Lions");
		AskToJoin("Wolves");
		PlayAs("wolf-device");
		// The Wolves' master accepts first, so the joiner is in Wolves before the Lions master
		// tries.
		Accept("Joiner");

		PlayAs(string.Empty);
		Accept("Joiner");
		// Accepting now gets code 149 and the clan stays at one member. Reopening the master tab
		// (info, then master) shows the request gone.
		Assert.True(Said(149));
		Assert.Equal(1, Main.st_UserData.m_MyClanData.m_ClanMemberCountValue);
		Host.Click(TabInfo);
		Host.Click(TabMaster);
		Assert.Empty(Main.st_Clan_ClanMaster_Window.m_WantJoinUserList);
	}

	[Fact]
	public void TheMasterDeclinesOneRequestOrAll()
	{
		EnterLobby("Master");
		CreateClan("Lions");
		PlayAs("joiner-device", "Joiner");
		AskToJoin("Lions");
		PlayAs("other-device", "Other");
		AskToJoin("Lions");

		PlayAs(string.Empty);
		Host.Click(LobbyClanButton);
		Host.Click(TabMaster);
		Assert.Equal(2, Main.st_Clan_ClanMaster_Window.m_WantJoinUserList.Count);
		// Declining one request removes only that applicant, leaving Other.
		Press(Row<ClanWantMemberListSlot>(WantGrid, s => s.m_WantMemberNameLabel.text == "Joiner"), "ClickJoinNo");
		Assert.Equal("Other", Assert.Single(Main.st_Clan_ClanMaster_Window.m_WantJoinUserList).NickName);

		// Declining all gets code 152. The list stays empty when the tab is opened again, and no
		// one has joined.
		Host.Click(DeclineAllButton);
		Assert.True(Said(152));
		Assert.Empty(Main.st_Clan_ClanMaster_Window.m_WantJoinUserList);
		Host.Click(TabInfo);
		Host.Click(TabMaster);
		Assert.Empty(Main.st_Clan_ClanMaster_Window.m_WantJoinUserList);
		Assert.Equal(1, Main.st_UserData.m_MyClanData.m_ClanMemberCountValue);
	}

	[Fact]
	public void TheMasterCannotLeaveButHandsTheClanOverAndThenLeaves()
	{
		ClanOfTwo();
		Host.Click(TabInfo);
		// The master's leave, confirmed with yes, is refused with code 160, and the player keeps
		// the clan.
		Host.Click(LeaveButton);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.True(Said(160));
		Assert.NotEqual(-1, Main.st_UserData.m_UserInfo.m_ClanIndex);

		Host.Click(TabMembers);
		// Handing over from the joiner's row, once confirmed, gets code 300 with the new master's
		// name and makes the joiner the leader.
		Press(Row<ClanMemberListSlot>(MemberGrid, s => s.m_MemberNameLabel.text == "Joiner"), "ClickChangeMasterBtn");
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.True(Said(string.Format(ErrorList.GetErrorText(300), "Joiner")));
		Assert.Equal("Joiner", Main.st_UserData.m_MyClanData.m_LeaderName);

		// No longer the master: the notice is not the player's to edit.
		Host.Click(TabInfo);
		Seen.Clear();
		Host.Click(EditNoticeButton);
		// Editing the notice now gets code 156, and the notice window stays closed.
		Assert.True(Said(156));
		Assert.False(Main.st_ChangeClanNoticeWindow.m_isVisible);

		Host.Click(LeaveButton);
		Host.Click(ID.BTN_YES_NO_YES);
		// Once no longer the master, leaving succeeds with code 161, and the clan index goes back
		// to -1.
		Assert.True(Said(161));
		Assert.Equal(-1, Main.st_UserData.m_UserInfo.m_ClanIndex);

		PlayAs("joiner-device");
		Host.Click(LobbyClanButton);
		// The joiner is left as leader and only member, with the master tab enabled.
		Assert.Equal(Main.st_UserData.m_UserInfo.m_UserID, Main.st_UserData.m_MyClanData.m_LeaderUserID);
		Assert.Equal(1, Main.st_UserData.m_MyClanData.m_ClanMemberCountValue);
		Assert.True(NGUI_IDManager.FindInID<UIButton>(TabMaster).isEnabled);
	}

	[Fact]
	public void TheMasterRemovesAMember()
	{
		ClanOfTwo();
		Host.Click(TabMembers);
		ClanMemberListSlot master = Row<ClanMemberListSlot>(MemberGrid, s => s.m_MemberNameLabel.text == "Master");
		// The master's own row hides the remove button, while other members' rows show it.
		Assert.False(master.OutMemberBtn.gameObject.activeSelf);
		ClanMemberListSlot joiner = Row<ClanMemberListSlot>(MemberGrid, s => s.m_MemberNameLabel.text == "Joiner");
		Assert.True(joiner.OutMemberBtn.gameObject.activeSelf);
		Press(joiner, "ClickOutMemberBtn");
		Host.Click(ID.BTN_YES_NO_YES);
		// Removal, once confirmed, gets code 155 and leaves only the master.
		Assert.True(Said(155));
		Assert.Equal("Master", Assert.Single(Main.st_Clan_Member_Window.m_MemberList).NickName);

		PlayAs("joiner-device");
		// On the next start the removed player has no clan, and the members tab is disabled.
		Assert.Equal(-1, Main.st_UserData.m_UserInfo.m_ClanIndex);
		Host.Click(LobbyClanButton);
		Assert.False(NGUI_IDManager.FindInID<UIButton>(TabMembers).isEnabled);
	}
}
