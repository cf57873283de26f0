using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class ChatMailJobTests : GameTest
{
	const int LobbyChatBtn = 6181, LobbyMailBtn = 6114, LobbyFriendsBtn = 6106;
	const int ServerChatTab = 8412;
	const int ChatGrid = 8802, ChatInput = 8811, ChannelInput = 8815, AllChannelBtn = 8816;
	const int ServerChatGrid = 13302, ServerChatInput = 13311, ServerAllChannelBtn = 13316;
	const int TickerRoot = 8850, TickerLine = 8851;
	const int MailCount = 3208, MailAllGet = 3207, MailClose = 3204, MailGrid = 3206, MailRead = 3254;
	const int LetterInput = 5632, LetterJewels = 5633, LetterSend = 5634;
	const int NickOpen = 8254, NickInput = 8251, NickOk = 8252;
	const int RewardText = 16500;
	const int FriendGrid = 2206, FriendSearchBtn = 2202, SearchGrid = 2406, RequestsBtn = 2203, RequestGrid = 2302, RequestsClose = 2303;

	/// <summary>Bob, a second player, starts the game on a device of his own against the same server and plays into the lobby.</summary>
	void PlayAsBob(bool isNew = false)
	{
		Restart(true);
		LogInWithDeviceId("bob-device");
		if (isNew)
			NameCommander("Bob");
		WaitForLobby();
	}

	/// <summary>A line sent in the lobby's chat window.</summary>
	void Say(string text)
	{
		Host.Click(LobbyChatBtn);
		Host.Type(ChatInput, text);
	}

	static FriendListSlot Row(int gridId, string nick)
	{
		return NGUI_IDManager.FindInID<UIGrid>(gridId).GetComponentsInChildren<FriendListSlot>().Single(s => s.m_FriendNameLabel.text == nick);
	}

	/// <summary>Game time passes (frames), then the answers of the requests sent meanwhile come in.</summary>
	void Wait(int frames)
	{
		Host.Frames(frames);
		Host.Settle();
	}

	/// <summary>The texts of the rows a reuse grid shows.</summary>
	static string[] Lines(int gridId)
	{
		return NGUI_IDManager.FindInID<UIReuseGrid>(gridId).CacheObjList.Where(o => o.activeSelf)
			.Select(o => o.GetComponent<ClanChatLine>().DataLabel.text).ToArray();
	}

	/// <summary>The ban button of the chat row showing this text (the row's prefab sends it to its ClanChatLine).</summary>
	void Ban(int gridId, string text)
	{
		Press(NGUI_IDManager.FindInID<UIReuseGrid>(gridId).CacheObjList.Single(o => o.activeSelf && o.GetComponent<ClanChatLine>().DataLabel.text == text)
			.GetComponent<ClanChatLine>(), "ClickBanBtn");
	}

	/// <summary>The newest line of the notices shown over the screen.</summary>
	static string Shown()
	{
		return NGUI_IDManager.FindInID<UILabel>(RewardText).text.Split('\n').Last();
	}

	static long Jewels { get { return Main.st_UserData.m_JewelController.m_iValue; } }

	[Fact]
	public void ChatLinesAreSharedBetweenPlayers()
	{
		EnterLobby("Chatty");
		PlayAsBob(true);
		Say("hi all");

		ComeBackAsGuest();
		Host.Click(LobbyChatBtn);
		Assert.True(Main.st_ChatWindow.m_isVisible);
		Assert.True(Main.st_NormalChatting_Window.m_isVisible);
		Assert.Equal(new[] { "Bob : hi all" }, Lines(ChatGrid));
		Host.Type(ChatInput, "hello there");
		Assert.Equal(new[] { "Bob : hi all", "Chatty : hello there" }, Lines(ChatGrid));
		Assert.Equal(string.Empty, NGUI_IDManager.FindInID<UIInput>(ChatInput).value);

		PlayAsBob();
		Host.Click(LobbyChatBtn);
		Assert.Equal(new[] { "Bob : hi all", "Chatty : hello there" }, Lines(ChatGrid));
	}

	[Fact]
	public void AChatLineWithABadWordOrWithoutTenThousandGoldIsNotSent()
	{
		EnterLobby("Chatty");
		// The ticket maker opens at as many raid tickets as the gold pays (600 for 3,001,000): 1,000 gold stays.
		Host.Command("press TicketMakerWindow OpenWindow");
		Host.Click(6608);
		Host.Click(6609);
		Host.Click(LobbyChatBtn);

		Host.Type(ChatInput, "you b i t c h");
		Assert.Equal(ErrorList.GetErrorText(129), Shown());
		Host.Type(ChatInput, "hello");
		Assert.Equal(ErrorList.GetErrorText(130), Shown());
		Assert.Equal("hello", NGUI_IDManager.FindInID<UIInput>(ChatInput).value);

		// The window asks the server for new lines meanwhile: none came.
		Wait(320);
		Assert.Empty(Lines(ChatGrid));
		Assert.Equal(1000, Main.st_UserData.m_UserInfo.iGold);
	}

	[Fact]
	public void AChannelShowsOnlyItsOwnLines()
	{
		EnterLobby("Chatty");
		PlayAsBob(true);
		Say("all");
		Host.Type(ChannelInput, "3");
		Host.Type(ChatInput, "three");

		ComeBackAsGuest();
		Host.Click(LobbyChatBtn);
		Assert.Equal(new[] { "Bob : all" }, Lines(ChatGrid));
		Host.Type(ChannelInput, "3");
		Assert.Equal(3, Main.st_NormalChatting_Window.m_iCurrentChannel);
		Host.Type(ChatInput, "anyone here");
		string[] three = { string.Format(ErrorList.GetErrorText(270), 3), string.Format(ErrorList.GetErrorText(272), 3, "Bob", "three"), string.Format(ErrorList.GetErrorText(272), 3, "Chatty", "anyone here") };
		Assert.Equal(new[] { "Bob : all" }.Concat(three), Lines(ChatGrid));

		// A channel that is not a number leaves the channel as it is.
		Host.Type(ChannelInput, "three");
		Assert.Equal(3, Main.st_NormalChatting_Window.m_iCurrentChannel);
		// Back to all players: the notice follows the lines shown, none of them repeated.
		Host.Click(AllChannelBtn);
		Assert.Equal(0, Main.st_NormalChatting_Window.m_iCurrentChannel);
		Assert.Equal(new[] { "Bob : all" }.Concat(three).Append(ErrorList.GetErrorText(269)), Lines(ChatGrid));
	}

	[Fact]
	public void ABannedPlayersLinesAreNoLongerShown()
	{
		EnterLobby("Chatty");
		PlayAsBob(true);
		Say("spam");

		ComeBackAsGuest();
		Host.Click(LobbyChatBtn);
		Ban(ChatGrid, "Bob : spam");
		Assert.True(Main.st_MessageBoxManager.isShow);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.Equal(string.Format(ErrorList.GetErrorText(267), "Bob"), Shown());
		Assert.False(Main.st_ChatWindow.m_isVisible);

		// Banning him again is refused; a line of the game's own (a channel notice) cannot be banned.
		Host.Click(LobbyChatBtn);
		Ban(ChatGrid, "Bob : spam");
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.Equal(ErrorList.GetErrorText(115), Shown());
		Host.Click(AllChannelBtn);
		Ban(ChatGrid, ErrorList.GetErrorText(269));
		Assert.False(Main.st_MessageBoxManager.isShow);

		// Bob's lines, old and new, no longer reach her.
		PlayAsBob();
		Say("more spam");
		ComeBackAsGuest();
		Host.Click(LobbyChatBtn);
		Assert.Empty(Lines(ChatGrid));
	}

	[Fact]
	public void TheLobbyTickerShowsAnotherPlayersNewLineForAWhile()
	{
		EnterLobby("Chatty");
		PlayAsBob(true);
		ComeBackAsGuest();
		// The ticker shows only lines newer than her lobby entry by the game's clock (whole seconds): Bob comes after that second.
		RealtimeChatting_Window ticker = Main.st_RealtimeChatting_Window;
		while (DateTimeOffset.UtcNow.ToUnixTimeSeconds() <= ticker.m_LastNorMessageTime)
			Thread.Sleep(100);

		// Meanwhile Bob plays in a start of his own: a second program on this server, where he types his commands.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "host.dll") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment["GAME_SERVER_URL"] = Host.ServerUrl;
		start.Environment["GAME_DATA_DIR"] = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		using (Process bob = Process.Start(start))
		{
			bob.StandardInput.Write($"click 1043\ntype {(int)UI_OBJ_LIST.UDID_INPUT} bob-device\nclick {(int)UI_OBJ_LIST.UDID_OK_BUTTON}\nclick 1021\n"
				+ $"click {LobbyChatBtn}\ntype {ChatInput} first\ntype {ChatInput} second\nquit\n");
			bob.StandardOutput.ReadToEnd();
			bob.WaitForExit();
		}

		for (int i = 0; i < 40 && !ticker.m_isVisible; ++i)
			Wait(30);
		Assert.True(NGUI_IDManager.FindInID<Transform>(TickerRoot).gameObject.activeSelf);
		Assert.Equal("Bob : second", NGUI_IDManager.FindInID<ClanChatLine>(TickerLine).DataLabel.text);
		Wait(100);
		Assert.False(ticker.m_isVisible);
		Assert.False(NGUI_IDManager.FindInID<Transform>(TickerRoot).gameObject.activeSelf);
	}

	[Fact]
	public void TheServerChatIsSharedAcrossTheServer()
	{
		EnterLobby("Chatty");
		PlayAsBob(true);
		Host.Click(LobbyChatBtn);
		Host.Click(ServerChatTab);
		Host.Type(ServerChatInput, "hi server");
		string server = CommonFuctions.GetServerName(Main.st_UserData.m_ServerIndex);

		ComeBackAsGuest();
		Host.Click(LobbyChatBtn);
		Assert.Empty(Lines(ChatGrid));
		Host.Click(ServerChatTab);
		Assert.True(Main.st_ServerChatting_Window.m_isVisible);
		Assert.False(Main.st_NormalChatting_Window.m_isVisible);
		Host.Type(ServerChatInput, "hi");
		string format = ErrorList.GetErrorText(320);
		string[] lines = { string.Format(format, server, "Bob", "hi server"), string.Format(format, server, "Chatty", "hi") };
		Assert.Equal(lines, Lines(ServerChatGrid));
		Host.Click(ServerAllChannelBtn);
		Assert.Equal(lines.Append(ErrorList.GetErrorText(269)), Lines(ServerChatGrid));
	}

	[Fact]
	public void AMailToAFriendCarriesJewelsThatTheFriendTakesOnReadingIt()
	{
		EnterLobby("Chatty");
		PlayAsBob(true);
		Host.Click(LobbyFriendsBtn);
		Host.Click(FriendSearchBtn);
		Press(Row(SearchGrid, "Chatty"), "ClickRequestFriendBtn");
		long bobJewels = Jewels;

		ComeBackAsGuest();
		Host.Click(LobbyFriendsBtn);
		Host.Click(RequestsBtn);
		Press(Row(RequestGrid, "Bob"), "ClickAddFriendBtn");
		Host.Click(RequestsClose);
		long jewels = Jewels;
		Press(Row(FriendGrid, "Bob"), "ClickMessageBtn");
		Assert.True(Main.st_ClanMessageWindow.m_isVisible);
		Host.Type(LetterInput, "a gift");
		Host.Type(LetterJewels, (jewels + 1).ToString());
		Host.Click(LetterSend);
		Assert.True(Main.st_ClanMessageWindow.m_isVisible);
		Assert.Equal(jewels, Jewels);
		Host.Type(LetterJewels, "-5");
		Host.Click(LetterSend);
		Assert.Equal("ruby error", Shown());
		Host.Type(LetterJewels, "30");
		Host.Click(LetterSend);
		Assert.False(Main.st_ClanMessageWindow.m_isVisible);
		Assert.Equal(jewels - 30, Jewels);
		Assert.Equal(ErrorList.GetErrorText(148), Shown());

		PlayAsBob();
		Host.Click(LobbyMailBtn);
		Assert.Equal("1", NGUI_IDManager.FindInID<UILabel>(MailCount).text);
		MailBoxListSlot mail = NGUI_IDManager.FindInID<UIGrid>(MailGrid).GetComponentsInChildren<MailBoxListSlot>().Single();
		Assert.Equal("Chatty", mail.m_SenderLabel.text);
		Assert.Equal("30", mail.m_RewardCntLabel.text);

		// Taking all leaves the players' mails to be read one by one.
		Host.Click(MailAllGet);
		Assert.Single(Main.st_MailBoxWindow.m_MailList);
		Assert.Equal(bobJewels, Jewels);
		Press(mail, "ClickGetRewardBtn");
		Assert.True(Main.st_MailMessageWindow.m_isVisible);
		Assert.Equal("a gift", NGUI_IDManager.FindInID<UILabel>(3252).text);
		Host.Click(MailRead);
		Assert.False(Main.st_MailMessageWindow.m_isVisible);
		Assert.Equal(bobJewels + 30, Jewels);
		Host.Click(MailClose);
		Host.Click(LobbyMailBtn);
		Assert.Empty(Main.st_MailBoxWindow.m_MailList);
	}

	[Fact]
	public void APrizeMailIsTakenOnItsOwn()
	{
		EnterLobby("Lucky");
		// The dice make the password chest's password 0000, the first guess: the prize comes by mail, its gold named.
		Host.Server.Random = new LowestRolls();
		OpenTheLowestPasswordChest();
		long gold = Main.st_UserData.m_GoldController.GetValue();

		Host.Click(LobbyMailBtn);
		MailBoxListSlot prize = NGUI_IDManager.FindInID<UIGrid>(MailGrid).GetComponentsInChildren<MailBoxListSlot>().Single();
		Assert.Equal("10,000,000", prize.m_RewardCntLabel.text);
		Assert.Equal(string.Format(ErrorList.GetErrorText(229), 10000000), prize.m_MessageLabel.text);
		Press(prize, "ClickGetRewardBtn");
		Assert.Equal(gold + 10000000, Main.st_UserData.m_GoldController.GetValue());
		Assert.Empty(Main.st_MailBoxWindow.m_MailList);
		Assert.False(NGUI_IDManager.FindInID<Transform>(3209).gameObject.activeSelf);
	}

	[Fact]
	public void TheInviteButtonSharesAnInvitationInThePlayersName()
	{
		EnterLobby("Inviter");
		Host.Click(LobbyFriendsBtn);
		int mark = Seen.Count;
		Host.Click(2209);
		Assert.True(ToldSince(mark, "share: " + string.Format(ErrorList.GetErrorText(286), "Inviter")));
	}

	[Fact]
	public void ChangingTheNicknameCostsAThousandRubies()
	{
		EnterLobby("Chatty");
		PlayAsBob(true);
		ComeBackAsGuest();
		Assert.Equal(1000, Jewels);

		// A name someone has is refused and costs nothing.
		Host.Click(NickOpen);
		Assert.True(Main.st_ChangeNickName.m_isVisible);
		Host.Type(NickInput, "Bob");
		Host.Click(NickOk);
		Assert.Equal(ErrorList.GetErrorText(131), Shown());
		Assert.Equal("Chatty", Main.st_UserData.m_UserInfo.m_sNickName);
		Assert.Equal(1000, Jewels);

		Host.Type(NickInput, "Renamed");
		Host.Click(NickOk);
		Assert.Equal("Renamed", Main.st_UserData.m_UserInfo.m_sNickName);
		Assert.Equal(0, Jewels);
		Assert.False(Main.st_ChangeNickName.m_isVisible);
		Assert.Equal(ErrorList.GetErrorText(134), Shown());

		// Without a thousand rubies nothing is sent.
		Host.Click(NickOpen);
		Host.Type(NickInput, "Again");
		Host.Click(NickOk);
		Assert.Equal(ErrorList.GetErrorText(123), Shown());
		ComeBackAsGuest();
		Assert.Equal("Renamed", Main.st_UserData.m_UserInfo.m_sNickName);
	}

	[Fact]
	public void ANewNicknameHasTheFirstOnesTwelveCharacters()
	{
		EnterLobby("Chatty");
		Host.Click(NickOpen);
		Host.Type(NickInput, "ThirteenChars");
		Host.Click(NickOk);
		Assert.Equal("fail", Shown());
		Assert.Equal("Chatty", Main.st_UserData.m_UserInfo.m_sNickName);
		Assert.Equal(1000, Jewels);

		Host.Type(NickInput, "TwelveLetter");
		Host.Click(NickOk);
		Assert.Equal("TwelveLetter", Main.st_UserData.m_UserInfo.m_sNickName);
	}
}
