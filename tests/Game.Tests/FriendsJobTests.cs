using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FriendsJobTests : GameTest
{
	const int FriendsBtn = 6106;
	const int FriendGrid = 2206, SearchBtnOfFriends = 2202, RequestsBtnOfFriends = 2203;
	const int SearchInput = 2402, SearchBtn = 2404, SearchGrid = 2406;
	const int RequestGrid = 2302, RequestsClose = 2303, RequestsCount = 2304, DeclineAllBtn = 2305;

	/// <summary>A new player on another device: names the commander and plays into the lobby.</summary>
	void EnterLobbyAs(string udid, string nickname)
	{
		Restart(true);
		LogInWithDeviceId(udid);
		NameCommander(nickname);
		WaitForLobby();
	}

	/// <summary>A player who has played before comes back: the first device's guest, or a typed device id.</summary>
	void ComeBack(string udid = null)
	{
		if (udid == null)
		{
			ComeBackAsGuest();
			return;
		}
		Restart(true);
		LogInWithDeviceId(udid);
		WaitForLobby();
	}

	/// <summary>The rows a list shows: the active slots under its grid.</summary>
	static List<FriendListSlot> Rows(int gridId)
	{
		Transform grid = NGUI_IDManager.FindInID<UIGrid>(gridId).transform;
		List<FriendListSlot> rows = new List<FriendListSlot>();
		for (int i = 0; i < grid.childCount; ++i)
		{
			FriendListSlot slot = grid.GetChild(i).GetComponent<FriendListSlot>();
			if (slot != null && slot.gameObject.activeSelf)
				rows.Add(slot);
		}
		return rows;
	}

	static string[] Names(int gridId)
	{
		return Rows(gridId).Select(r => r.m_FriendNameLabel.text).ToArray();
	}

	/// <summary>A button on a list row (the row's prefab sends it to its FriendListSlot).</summary>
	void ClickRow(int gridId, string nick, string button)
	{
		Press(Rows(gridId).Single(r => r.m_FriendNameLabel.text == nick), button);
	}

	static string[] FriendIds()
	{
		return Main.st_FriendManager.m_FriendList.Select(f => f.UserID).ToArray();
	}

	[Fact]
	public void APlayerAsksAnotherAcceptsAndEitherMayEndTheFriendship()
	{
		EnterLobby("Alice");
		string alice = Main.st_UserData.m_UserInfo.m_UserID;
		EnterLobbyAs("bob-device", "Bob");
		int bobHero = Main.st_CharacterManager.GetCharacter(0).charIndex;

		// Bob leaves a message on his own row, finds Alice and asks her.
		Host.Click(FriendsBtn);
		Assert.True(Main.st_FriendListWindow.m_isVisible);
		Assert.Equal(new[] { "Bob" }, Names(FriendGrid));
		ClickRow(FriendGrid, "Bob", "ClickMessageEdit");
		Host.Type(17442, "hello there");
		Host.Click(17443);
		Assert.False(Main.st_ChangeFriendMessageWindow.m_isVisible);
		Host.Click(SearchBtnOfFriends);
		Assert.Equal(new[] { "Alice" }, Names(SearchGrid));
		Host.Type(SearchInput, "ali");
		Host.Click(SearchBtn);
		Assert.Equal(new[] { "Alice" }, Names(SearchGrid));
		ClickRow(SearchGrid, "Alice", "ClickRequestFriendBtn");
		Assert.Empty(Names(SearchGrid));
		Assert.Empty(Main.st_FriendManager.m_FriendList);

		// Alice sees the request and accepts it.
		ComeBack();
		Host.Click(FriendsBtn);
		Host.Click(RequestsBtnOfFriends);
		Assert.Equal(new[] { "Bob" }, Names(RequestGrid));
		Assert.Equal("1 / 50", NGUI_IDManager.FindInID<UILabel>(RequestsCount).text);
		ClickRow(RequestGrid, "Bob", "ClickAddFriendBtn");
		Assert.Empty(Names(RequestGrid));
		Assert.Empty(Main.st_OtherFriendManager.m_OtherFriendList);
		Host.Click(RequestsClose);

		// Bob's row on Alice's list: his message and his leader in the first hero place.
		Assert.Equal(new[] { "Alice", "Bob" }, Names(FriendGrid));
		Assert.Equal("1 / 30", NGUI_IDManager.FindInID<UILabel>(2211).text);
		FriendListSlot bobRow = Rows(FriendGrid)[1];
		Assert.Equal("hello there", bobRow.m_MessageLabel.text);
		Assert.False(bobRow.m_MessageEditObjRoot.activeSelf);
		Assert.True(bobRow.m_FriendOutObjRoot.activeSelf);
		Assert.Equal(bobHero, (int)bobRow.m_FriendMasterCharSlot[0].m_charInvenData.charIndex);
		Assert.True(Rows(FriendGrid)[0].m_MessageEditObjRoot.activeSelf);

		// Bob has Alice too; he removes her after confirming.
		ComeBack("bob-device");
		Host.Click(FriendsBtn);
		Assert.Equal(new[] { alice }, FriendIds());
		Assert.Equal(new[] { "Bob", "Alice" }, Names(FriendGrid));
		ClickRow(FriendGrid, "Alice", "ClickAbandonBtn");
		Assert.Equal(new[] { alice }, FriendIds());
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.Empty(Main.st_FriendManager.m_FriendList);
		Assert.Equal(new[] { "Bob" }, Names(FriendGrid));
	}

	[Fact]
	public void TheSearchLeavesOutFriendsAndAsksOnlyOnce()
	{
		EnterLobby("Carol");
		EnterLobbyAs("bob-device", "Bob");
		Host.Click(FriendsBtn);
		Host.Click(SearchBtnOfFriends);
		Assert.Equal(new[] { "Carol" }, Names(SearchGrid));
		Assert.Equal(string.Empty, Rows(SearchGrid)[0].m_LastConnectDayLabel.text);

		// An empty name sends nothing; a name nobody has empties the list.
		Host.Type(SearchInput, string.Empty);
		Host.Click(SearchBtn);
		Assert.Equal(new[] { "Carol" }, Names(SearchGrid));
		Host.Type(SearchInput, "zed");
		Host.Click(SearchBtn);
		Assert.Empty(Names(SearchGrid));

		// Asking Carol twice: the second ask is refused with the game's text, and her requests hold Bob once.
		int mark = 0;
		for (int i = 0; i < 2; ++i)
		{
			mark = Seen.Count;
			Host.Type(SearchInput, "carol");
			Host.Click(SearchBtn);
			ClickRow(SearchGrid, "Carol", "ClickRequestFriendBtn");
		}
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(113)));

		ComeBack();
		Host.Click(FriendsBtn);
		Host.Click(RequestsBtnOfFriends);
		Assert.Equal(new[] { "Bob" }, Names(RequestGrid));
		ClickRow(RequestGrid, "Bob", "ClickAddFriendBtn");
		Host.Click(RequestsClose);

		// A friend is neither recommended nor found by name.
		Host.Click(SearchBtnOfFriends);
		Assert.Empty(Names(SearchGrid));
		Host.Type(SearchInput, "bob");
		Host.Click(SearchBtn);
		Assert.Empty(Names(SearchGrid));
		Assert.Single(Main.st_FriendManager.m_FriendList);
	}

	[Fact]
	public void DecliningAllRequestsEmptiesThemAndNeedsOne()
	{
		EnterLobby("Alice");
		Host.Click(FriendsBtn);
		Host.Click(RequestsBtnOfFriends);
		Seen.Clear();
		Host.Click(DeclineAllBtn);
		Assert.Contains("label 16500: " + ErrorList.GetErrorText(187), Seen);

		EnterLobbyAs("bob-device", "Bob");
		Host.Click(FriendsBtn);
		Host.Click(SearchBtnOfFriends);
		ClickRow(SearchGrid, "Alice", "ClickRequestFriendBtn");

		ComeBack();
		Host.Click(FriendsBtn);
		Host.Click(RequestsBtnOfFriends);
		Assert.Equal(new[] { "Bob" }, Names(RequestGrid));
		Host.Click(DeclineAllBtn);
		Assert.Empty(Names(RequestGrid));
		Assert.Equal("0 / 50", NGUI_IDManager.FindInID<UILabel>(RequestsCount).text);
		Assert.Empty(Main.st_FriendManager.m_FriendList);

		// Declined for good: the server no longer holds the request.
		ComeBack();
		Host.Click(FriendsBtn);
		Host.Click(RequestsBtnOfFriends);
		Assert.Empty(Main.st_OtherFriendManager.m_OtherFriendList);
	}

	/// <summary>The notes of the first hero in the lobby: its card, then the card's notes button.</summary>
	void OpenHeroNotes()
	{
		Press(NGUI_IDManager.FindInID<LobbyCharSlot>(6170), "ClickShowInfo");
		Press(NGUI_IDManager.FindInID<CharCardInfoSlot>(9401), "ClickCharNoticeBtn");
		Assert.True(Main.st_CharNoticeWindow.m_isVisible);
	}

	[Fact]
	public void OthersSeeTheBattleRatingAHeroNoteSent()
	{
		// Alice has played no stage since the first: the note is the first request that carries her battle rating.
		EnterLobby("Bob");
		EnterLobbyAs("alice-device", "Alice");
		OpenHeroNotes();
		Host.Type(17424, "tanks well");
		Host.Click(17425);
		Host.Click(17421);
		string rating = string.Format(ErrorList.GetErrorText(221), Main.st_UserData.m_UserInfo.m_iBattlePower);

		// She asks Bob to be friends: her row in his requests shows it.
		Host.Click(FriendsBtn);
		Host.Click(SearchBtnOfFriends);
		ClickRow(SearchGrid, "Bob", "ClickRequestFriendBtn");
		ComeBack();
		Host.Click(FriendsBtn);
		Host.Click(RequestsBtnOfFriends);
		Assert.Equal(rating, Rows(RequestGrid).Single().m_BattleRatingLabel.text);
	}

	static List<GameObject> Cells(int gridId)
	{
		return NGUI_IDManager.FindInID<UIReuseGrid>(gridId).CacheObjList.Where(g => g.activeSelf).ToList();
	}

	[Fact]
	public void HeroNotesAreKeptPerHeroAndLikedOncePerPlayer()
	{
		EnterLobby("Alice");
		OpenHeroNotes();
		Host.Type(17424, string.Empty);
		Host.Click(17425);
		Assert.Empty(Main.st_CharNoticeWindow.m_CharNoticeDataList);
		Host.Type(17424, "tanks well");
		Host.Click(17425);
		CharNoticeLine note = Cells(17423).Single().GetComponent<CharNoticeLine>();
		Assert.Equal("tanks well", note.NickNameLabel.text);
		Assert.Equal("BR. " + Main.st_UserData.m_UserInfo.m_iBattlePower.ToString("N0"), note.BraveLabel.text);
		Host.Click(17421);

		// The deck board keeps its own notes, and posting a deck there takes a level 100 leader.
		Host.Click(6103);
		Host.Click(9841);
		Assert.True(Main.st_DeckNoticeWindow.m_isVisible);
		Assert.Empty(Main.st_DeckNoticeWindow.m_DeckNoticeDataList);
		Host.Click(13704);
		Host.Click(9842);
		Seen.Clear();
		Host.Type(13805, "my deck");
		Host.Click(13806);
		Assert.Contains("label 16500: 100렙만 가능", Seen);
		Host.Click(9841);
		Assert.Empty(Main.st_DeckNoticeWindow.m_DeckNoticeDataList);

		// Bob's first hero is the same hero: he sees Alice's note and likes it once.
		EnterLobbyAs("bob-device", "Bob");
		OpenHeroNotes();
		note = Cells(17423).Single().GetComponent<CharNoticeLine>();
		Assert.Equal("tanks well", note.NickNameLabel.text);
		Assert.Equal("0", note.HaveLabel.text);
		Press(note, "ClickLikeBtn");
		Assert.Equal("1", note.HaveLabel.text);
		Assert.Equal(1, note.m_Data.m_bFavorite);
		Press(note, "ClickLikeBtn");
		Assert.Equal("1", note.HaveLabel.text);

		// The notes come most liked first: Bob's newer note follows Alice's liked one.
		Host.Type(17424, "fast attacker");
		Host.Click(17425);
		Assert.Equal(new[] { "tanks well", "fast attacker" }, Main.st_CharNoticeWindow.m_CharNoticeDataList.Select(d => d.m_usercharopenInfoDesc).ToArray());
		Assert.Equal(new[] { 1, 0 }, Main.st_CharNoticeWindow.m_CharNoticeDataList.Select(d => d.m_iFavoriteCount).ToArray());
	}
}
