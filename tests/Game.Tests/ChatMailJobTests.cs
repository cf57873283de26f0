using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class ChatMailJobTests : GameTest
{
	const int LobbyChatBtn = 6181, LobbyMailBtn = 6114, LobbyFriendsBtn = 6106;
	const int ChatClose = 8401, ServerChatTab = 8412;
	const int ChatGrid = 8802, ChatInput = 8811, ChannelInput = 8815, AllChannelBtn = 8816;
	const int ServerChatGrid = 13302, ServerChatInput = 13311;
	const int TickerRoot = 8850, TickerLine = 8851;
	const int MailCount = 3208, MailAllGet = 3207, MailClose = 3204, MailGrid = 3206, MailRead = 3254;
	const int LetterInput = 5632, LetterJewels = 5633, LetterSend = 5634;
	const int NickOpen = 8254, NickInput = 8251, NickOk = 8252;
	const int RewardText = 16500;
	const string Bob = "bob-device";

	/// <summary>A request of another player's device (Bob) to the same stand-in server; the answer text.</summary>
	string AsBob(string select, params string[] keysAndValues)
	{
		Dictionary<string, string> data = new Dictionary<string, string> { { "select", select }, { "UserID", Bob } };
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
			data[keysAndValues[i]] = keysAndValues[i + 1];
		using (HttpClient client = new HttpClient())
		{
			FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "data", AES256.GetEncryptString(data) } });
			return client.PostAsync(Host.ServerUrl, form).Result.Content.ReadAsStringAsync().Result;
		}
	}

	void BobSignsUp()
	{
		AsBob("login", "ServerIndex", "0");
		AsBob("createnickname", "NickName", "Bob");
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
		BobSignsUp();
		AsBob("addnormalchat", "Channel", "0", "Message", "Bob : hi all");
		EnterLobby("Chatty");

		Host.Click(LobbyChatBtn);
		Assert.True(Main.st_ChatWindow.m_isVisible);
		Assert.True(Main.st_NormalChatting_Window.m_isVisible);
		Assert.Equal(new[] { "Bob : hi all" }, Lines(ChatGrid));

		Host.Type(ChatInput, "hello there");
		Wait(320);
		Assert.Equal(new[] { "Bob : hi all", "Chatty : hello there" }, Lines(ChatGrid));
		Assert.Equal(string.Empty, NGUI_IDManager.FindInID<UIInput>(ChatInput).value);
		Assert.Contains("Chatty : hello there", AsBob("getnormalchat", "Channel", "0", "LastMessageTime", "0"));

		AsBob("addnormalchat", "Channel", "0", "Message", "Bob : welcome");
		Wait(320);
		Assert.Equal(new[] { "Bob : hi all", "Chatty : hello there", "Bob : welcome" }, Lines(ChatGrid));
	}

	[Fact]
	public void AChatLineWithABadWordOrWithoutTenThousandGoldIsNotSent()
	{
		BobSignsUp();
		EnterLobby("Chatty");
		Host.Click(LobbyChatBtn);

		Host.Type(ChatInput, "you b i t c h");
		Assert.Equal(ErrorList.GetErrorText(129), Shown());
		Main.st_UserData.m_GoldController.SetValue(9999);
		Host.Type(ChatInput, "hello");
		Assert.Equal(ErrorList.GetErrorText(130), Shown());
		Assert.Equal("hello", NGUI_IDManager.FindInID<UIInput>(ChatInput).value);

		Wait(320);
		Assert.Empty(Lines(ChatGrid));
		Assert.Equal("1\n", AsBob("getnormalchat", "Channel", "0", "LastMessageTime", "0"));
		Assert.Equal(9999, Main.st_UserData.m_UserInfo.iGold);
	}

	[Fact]
	public void AChannelShowsOnlyItsOwnLines()
	{
		BobSignsUp();
		EnterLobby("Chatty");
		Host.Click(LobbyChatBtn);

		Host.Type(ChannelInput, "3");
		Assert.Equal(3, Main.st_NormalChatting_Window.m_iCurrentChannel);
		Host.Type(ChatInput, "anyone here");
		AsBob("addnormalchat", "Channel", "0", "Message", "Bob : all");
		AsBob("addnormalchat", "Channel", "3", "Message", "Bob : three");
		Wait(320);
		Assert.Equal(new[] { string.Format(ErrorList.GetErrorText(270), 3), string.Format(ErrorList.GetErrorText(272), 3, "Chatty", "anyone here"), "Bob : three" }, Lines(ChatGrid));
		Assert.DoesNotContain("anyone here", AsBob("getnormalchat", "Channel", "0", "LastMessageTime", "0"));
		Assert.Contains("anyone here", AsBob("getnormalchat", "Channel", "3", "LastMessageTime", "0"));

		// A channel that is not a number leaves the channel as it is.
		Host.Type(ChannelInput, "three");
		Assert.Equal(3, Main.st_NormalChatting_Window.m_iCurrentChannel);
		Host.Click(AllChannelBtn);
		Assert.Equal(0, Main.st_NormalChatting_Window.m_iCurrentChannel);
	}

	[Fact]
	public void ABannedPlayersLinesAreNoLongerShown()
	{
		BobSignsUp();
		AsBob("addnormalchat", "Channel", "0", "Message", "Bob : spam");
		EnterLobby("Chatty");
		Host.Click(LobbyChatBtn);

		Ban(ChatGrid, "Bob : spam");
		Assert.True(Main.st_MessageBoxManager.isShow);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.Equal(string.Format(ErrorList.GetErrorText(267), "Bob"), Shown());
		Assert.False(Main.st_ChatWindow.m_isVisible);

		// Bob's new lines reach neither the chat window nor the lobby's ticker.
		AsBob("addnormalchat", "Channel", "0", "Message", "Bob : more spam");
		Wait(1000);
		Assert.Equal(string.Empty, NGUI_IDManager.FindInID<ClanChatLine>(TickerLine).DataLabel.text);
		Host.Click(LobbyChatBtn);
		Wait(320);
		Assert.Equal(new[] { "Bob : spam" }, Lines(ChatGrid));

		// Banning him again is refused; a line of the game's own (a channel notice) cannot be banned.
		Ban(ChatGrid, "Bob : spam");
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.Equal(ErrorList.GetErrorText(115), Shown());
		Host.Click(AllChannelBtn);
		Ban(ChatGrid, ErrorList.GetErrorText(269));
		Assert.False(Main.st_MessageBoxManager.isShow);
	}

	[Fact]
	public void TheLobbyTickerShowsAnotherPlayersNewLineForAWhile()
	{
		BobSignsUp();
		EnterLobby("Chatty");
		Host.Click(LobbyChatBtn);
		Host.Type(ChatInput, "my own line");
		Host.Click(ChatClose);
		AsBob("addnormalchat", "Channel", "0", "Message", "Bob : first");
		AsBob("addnormalchat", "Channel", "0", "Message", "Bob : second");
		RealtimeChatting_Window ticker = Main.st_RealtimeChatting_Window;
		for (int i = 0; i < 40 && !ticker.m_isVisible; ++i)
			Wait(30);
		Assert.True(ticker.m_isVisible);
		Assert.True(NGUI_IDManager.FindInID<Transform>(TickerRoot).gameObject.activeSelf);
		Assert.Equal("Bob : second", NGUI_IDManager.FindInID<ClanChatLine>(TickerLine).DataLabel.text);
		Wait(100);
		Assert.False(ticker.m_isVisible);
		Assert.False(NGUI_IDManager.FindInID<Transform>(TickerRoot).gameObject.activeSelf);
	}

	[Fact]
	public void TheServerChatIsSharedAcrossTheServer()
	{
		BobSignsUp();
		AsBob("addserverchat", "Channel", "0", "Message", "[2] Bob : hi server");
		EnterLobby("Chatty");
		Host.Click(LobbyChatBtn);
		Host.Click(ServerChatTab);
		Assert.True(Main.st_ServerChatting_Window.m_isVisible);
		Assert.False(Main.st_NormalChatting_Window.m_isVisible);

		Host.Type(ServerChatInput, "hi");
		string mine = string.Format(ErrorList.GetErrorText(320), CommonFuctions.GetServerName(Main.st_UserData.m_ServerIndex), "Chatty", "hi");
		Assert.Equal(new[] { "[2] Bob : hi server", mine }, Lines(ServerChatGrid));
		Assert.Contains(mine, AsBob("getserverchat", "Channel", "0", "LastMessageTime", "0"));
		Assert.DoesNotContain("hi server", AsBob("getnormalchat", "Channel", "0", "LastMessageTime", "0"));
	}

	[Fact]
	public void AGiftMailIsReadAndItsJewelsTaken()
	{
		BobSignsUp();
		EnterLobby("Chatty");
		string me = Main.st_UserData.m_UserInfo.m_UserID;
		Assert.Equal("1\n`950&", AsBob("sendmail", "FriendUserID", me, "Message", "a gift", "PresentJewelCnt", "50"));
		AsBob("sendmail", "FriendUserID", me, "Message", "a note", "PresentJewelCnt", "0");
		long jewels = Jewels;

		Host.Click(LobbyMailBtn);
		Assert.Equal(2, Main.st_MailBoxWindow.m_MailList.Count);
		Assert.Equal("2", NGUI_IDManager.FindInID<UILabel>(MailCount).text);
		MailBoxListSlot[] slots = NGUI_IDManager.FindInID<UIGrid>(MailGrid).GetComponentsInChildren<MailBoxListSlot>();
		Assert.Equal("Bob", slots[0].m_SenderLabel.text);
		Assert.Equal("50", slots[0].m_RewardCntLabel.text);

		// Taking all leaves the players' mails to be read one by one.
		Host.Click(MailAllGet);
		Assert.Equal(2, Main.st_MailBoxWindow.m_MailList.Count);
		Assert.Equal(jewels, Jewels);

		Press(slots[0], "ClickGetRewardBtn");
		Assert.True(Main.st_MailMessageWindow.m_isVisible);
		Assert.Equal("a gift", NGUI_IDManager.FindInID<UILabel>(3252).text);
		Host.Click(MailRead);
		Assert.False(Main.st_MailMessageWindow.m_isVisible);
		Assert.Equal(jewels + 50, Jewels);
		Assert.Equal(new[] { "a note" }, Main.st_MailBoxWindow.m_MailList.Select(m => m.Text).ToArray());

		Host.Click(MailClose);
		Host.Click(LobbyMailBtn);
		Assert.Single(Main.st_MailBoxWindow.m_MailList);
		Assert.Equal(jewels + 50, Jewels);
	}

	[Fact]
	public void APrizeMailIsTakenOnItsOwn()
	{
		EnterLobby("Lucky");
		// The dice make the password chest's password 0000, the first guess.
		Host.Server.Random = new LowestRolls();
		Host.Click(6118);
		Host.Click(ID.PasswordChest_T_3_Btn);
		Host.Click(ID.PasswordChest_Start_Btn);
		Host.Click(4312);
		long gold = Main.st_UserData.m_GoldController.GetValue();

		Host.Click(LobbyMailBtn);
		MailBoxListSlot prize = NGUI_IDManager.FindInID<UIGrid>(MailGrid).GetComponentsInChildren<MailBoxListSlot>().Single();
		Assert.Equal("10,000,000", prize.m_RewardCntLabel.text);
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
	public void AMailToAFriendCarriesJewelsThePlayerHas()
	{
		BobSignsUp();
		EnterLobby("Chatty");
		AsBob("addfriend", "FriendUserID", Main.st_UserData.m_UserInfo.m_UserID);
		Host.Click(LobbyFriendsBtn);
		FriendListSlot bobRow = NGUI_IDManager.FindInID<UIGrid>(2206).GetComponentsInChildren<FriendListSlot>().Single(s => s.m_FriendNameLabel.text == "Bob");
		long jewels = Jewels;

		Press(bobRow, "ClickMessageBtn");
		Assert.True(Main.st_ClanMessageWindow.m_isVisible);
		Host.Type(LetterInput, "thanks");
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
		Assert.StartsWith("1\nChatty`", AsBob("getmaillist"));
		Assert.Contains("`thanks`Mail`0`30`", AsBob("getmaillist"));
	}

	[Fact]
	public void ChangingTheNicknameCostsAThousandRubies()
	{
		BobSignsUp();
		EnterLobby("Chatty");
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
		Assert.Equal("Renamed", Main.st_UserData.m_UserInfo.m_sNickName);
		Assert.Contains("`Renamed`", AsBob("searchfriend", "FriendName", "Ren"));
	}
}
