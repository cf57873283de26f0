// Stand-in for the PHP game server: clans (shared by all users), chats, friends, mail between
// users and deck notices.
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
	sealed class Clan
	{
		public int Idx, LegacyLevel = 1, LegacyValue, AzitIdx = -1;
		public string Name, Notice = "", Master;
		public long Created = Now(), Gold;
		public readonly List<string> Members = new List<string>(), Want = new List<string>();
		public readonly HashSet<string> Rewarded = new HashSet<string>();
		public readonly Dictionary<string, long> Joined = new Dictionary<string, long>();   // member -> join time
	}
	sealed class Line { public long Time; public string User, Text; public int Channel; }
	sealed class Notice { public int Id, Rating, Type, Char; public long Time; public string Text, Writer, Deck, Img; public readonly HashSet<string> Recom = new HashSet<string>(); }

	readonly List<Clan> m_Clans = new List<Clan>();
	readonly List<Line> m_NormalChat = new List<Line>(), m_ServerChat = new List<Line>();
	readonly Dictionary<int, List<Line>> m_ClanChat = new Dictionary<int, List<Line>>();
	readonly Dictionary<string, HashSet<string>> m_Friends = new Dictionary<string, HashSet<string>>(), m_FriendAsks = new Dictionary<string, HashSet<string>>(), m_Bans = new Dictionary<string, HashSet<string>>();
	readonly List<Notice> m_Notices = new List<Notice>();
	const int MaxFriends = 30;
	long m_LastChatTime;

	Clan ClanOf(User u) { return m_Clans.FirstOrDefault(c => c.Idx == u.ClanIdx); }
	string ClanName(User u) { Clan c = ClanOf(u); return c == null ? "" : c.Name; }
	HashSet<string> Set(Dictionary<string, HashSet<string>> d, string id) { if (!d.TryGetValue(id, out HashSet<string> s)) d[id] = s = new HashSet<string>(); return s; }
	User Named(string id) { return m_Users.TryGetValue(id, out User u) ? u : null; }

	/// <summary>The clan the request names, when the user is its master.</summary>
	Clan MasterClan(Req q) { Clan c = ClanOf(q.U); return c != null && c.Idx == q.I("ClanIndex") && c.Master == q.U.Id ? c : null; }

	/// <summary>The player joins the clan; the requests to other clans stay until their masters answer them (code 12).</summary>
	void Join(User u, Clan c)
	{
		c.Want.Remove(u.Id);
		c.Members.Add(u.Id);
		c.Joined[u.Id] = Now();
		u.ClanIdx = c.Idx;
	}

	static string ClanRecord(Clan c, Func<string, User> user)
	{
		User master = user(c.Master);
		return Rec(c.Idx, c.Name, DateTimeOffset.FromUnixTimeSeconds(c.Created).ToString("yyyy-MM-dd", Inv), c.LegacyLevel, c.Members.Count,
			master == null ? 0 : master.LastSeen, c.Created, master == null ? "" : master.Nick, master == null ? 0 : master.Index);
	}

	/// <summary>
	/// Another player as the friend, search, clan, PvP and log bridge lists read it (FriendManager.ParseFriendData):
	/// the 21 fields of searchfriend ([14] the deck's unique indices, [15] its heroes in CharacterManager.GetChar4Infos's
	/// layout), then message, last connection, clan name and level, battle rating, leader level, highest stage, clan
	/// join date, azit battle season, count and points, raid damage total and best, artifacts, pet, castle HP.
	/// </summary>
	string PlayerRecord(User o)
	{
		List<Hero> team = o.Selected();
		Hero leader = team.FirstOrDefault() ?? o.Heroes.FirstOrDefault();
		Clan clan = ClanOf(o);
		return Rec(o.Id, o.Nick, 1 + o.ClearStep / 10, leader == null ? -1 : leader.Char, 0f, o.PvpWin, o.PvpLose, o.BattleRating, 5, leader == null ? -1 : leader.Uid,
			leader == null ? -1 : leader.Weapon, 0, (int)Math.Min(o.Jewel, int.MaxValue), (int)Math.Min(o.Gold, int.MaxValue),
			o.SelectedChars, string.Concat(team.Select(HeroInfo)), 100, 100, 0f, leader == null ? "" : Csv(leader.Runes), leader == null ? "" : leader.Buffs,
			o.Message, o.LastSeen, clan == null ? "" : clan.Name, clan == null ? 0 : clan.LegacyLevel, o.BattleRating, 1 + o.ClearStep / 10, o.ClearStep,
			clan != null && clan.Joined.TryGetValue(o.Id, out long joined) ? DateTimeOffset.FromUnixTimeSeconds(joined).ToString("yyyy-MM-dd", Inv) : "",
			0, 0, 0, 0, 0, PerRow("MIX", i => o.Count(o.Made, i)), o.Pet, 100000f);
	}

	/// <summary>The chat lines of a list a user sees: the last day's, the newest 30 (newest first), without users the requester banned.</summary>
	IEnumerable<Line> Visible(Req q, IEnumerable<Line> lines)
	{
		HashSet<string> banned = Set(m_Bans, q.U.Id);
		return lines.Where(l => !banned.Contains(l.User) && l.Time > Now() - 86400).OrderByDescending(l => l.Time).Take(30);
	}

	string Say(Req q, List<Line> lines, string select)
	{
		string text = Clean(q["Message"]);
		if (text.Length == 0) return "0\n";
		// Each line's time (unix seconds) is later than every earlier line's, so a reader's LastMessageTime
		// (the newest time it has seen) never skips or repeats a line said in the same second.
		m_LastChatTime = Math.Max(Now(), m_LastChatTime + 1);
		lines.Add(new Line { Time = m_LastChatTime, User = q.U.Id, Text = text, Channel = q.I("Channel") });
		if (lines.Count > 500) lines.RemoveAt(0);
		return Ok("", select);
	}

	string ChatRecord(Line l) { User u = Named(l.User); return Rec(u == null || u.Nick.Length == 0 ? l.User : u.Nick, l.Time, l.Text); }

	void RegisterSocial()
	{
		// Clans
		Register("createclan", q =>
		{
			string name = Clean(q["ClanName"]).Trim();
			const long price = 100000;
			if (name.Length == 0 || q.U.ClanIdx != -1 || m_Clans.Any(c => c.Name == name || c.Master == q.U.Id)) return Code("4");
			if (q.U.Gold < price) return "0\n";
			q.U.Gold -= price;
			Clan clan = new Clan { Idx = m_Clans.Count == 0 ? 1 : m_Clans.Max(c => c.Idx) + 1, Name = name, Master = q.U.Id };
			m_Clans.Add(clan);
			Join(q.U, clan);
			return Code("1", clan.Idx, q.U.Gold);
		});
		Register("myclaninfo", q =>
		{
			Clan c = ClanOf(q.U);
			if (c == null) return Code(q.I("ClanIndex") != -1 ? "4" : "-2");
			User master = Named(c.Master);
			return Code("1", c.Idx, c.Name, 0, "", c.LegacyLevel, c.LegacyValue, c.Members.Count, c.Master, master == null ? "" : master.Nick,
				c.LegacyValue, c.Members.Count(id => Named(id) != null && Named(id).LastSeen > Now() - 86400), c.Gold, 0, c.AzitIdx, c.Notice);
		});
		Register("leaveclan", q =>
		{
			Clan c = ClanOf(q.U);
			if (c == null) return "0\n";
			if (c.Master == q.U.Id) return Code("4");
			c.Members.Remove(q.U.Id);
			q.U.ClanIdx = -1;
			return Code("1");
		});
		Register("getclanreward", q =>
		{
			Clan c = ClanOf(q.U);
			string today = q.U.Id + "@" + DateTime.UtcNow.ToString("yyyyMMdd", Inv);
			if (c == null) return "0\n";
			if (!c.Rewarded.Add(today)) return Code("4");
			q.U.Gold += 1000L * c.LegacyLevel;
			return Ok("", q.U.Gold);
		});
		Register("clangibu", q =>
		{
			// A donation a day, of 10,000 gold: 10 points to the clan legacy, a level every 100.
			Clan c = ClanOf(q.U);
			if (c == null || q.U.Gold < 10000) return "0\n";
			if (!c.Rewarded.Add("gibu:" + q.U.Id + "@" + DateTime.UtcNow.ToString("yyyyMMdd", Inv))) return Code("5");
			q.U.Gold -= 10000;
			c.Gold += 10000;
			c.LegacyValue += 10;
			c.LegacyLevel = 1 + c.LegacyValue / 100;
			return Ok("", q.U.Gold, c.LegacyValue, c.LegacyLevel);
		});
		Register("changeclannotice", q =>
		{
			Clan c = MasterClan(q);
			if (c == null) return "0\n";
			c.Notice = Clean(q["Message"]);
			return Code("1", c.Notice);
		});
		Register("getclanlist", q =>
		{
			List<Clan> clans = m_Clans.Where(c => c.Created > Now() - 86400).ToList();
			return clans.Count == 0 ? Code("-2") : Recs("1", clans.Select(c => ClanRecord(c, Named)));
		});
		Register("searchclanlist", q =>
		{
			string name = q["ClanName"];
			List<Clan> clans = m_Clans.Where(c => c.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
			return clans.Count == 0 ? Code("-2") : Recs("1", clans.Select(c => ClanRecord(c, Named)));
		});
		Register("addwantclanmember", q =>
		{
			Clan c = m_Clans.FirstOrDefault(x => x.Idx == q.I("WantClanIndex"));
			if (c == null) return "0\n";
			if (q.U.ClanIdx != -1) return Code("12");
			if (c.Want.Contains(q.U.Id)) return Code("13");
			c.Want.Add(q.U.Id);
			return Code("1", c.Name);
		});
		Register("addclanmember", q =>
		{
			Clan c = MasterClan(q);
			User u = Named(q["AddMemberID"]);
			if (c == null || u == null || !c.Want.Contains(u.Id)) return "0\n";
			if (u.ClanIdx != -1) { c.Want.Remove(u.Id); return Code("12"); }
			Join(u, c);
			return Code("1", u.Id);
		});
		Register("removewantclanmember", q =>
		{
			Clan c = MasterClan(q);
			if (c == null || !c.Want.Remove(q["RemoveWantMemberID"])) return "0\n";
			return Code("1", q["RemoveWantMemberID"]);
		});
		Register("removewantclanmemberall", q =>
		{
			Clan c = MasterClan(q);
			if (c == null) return "0\n";
			int count = c.Want.Count;
			c.Want.Clear();
			return Code("1", count);
		});
		Register("removeclanmember", q =>
		{
			Clan c = MasterClan(q);
			User u = Named(q["RemoveMemberID"]);
			if (c == null || u == null || u.Id == c.Master || !c.Members.Remove(u.Id)) return "0\n";
			u.ClanIdx = -1;
			return Code("1", u.Id);
		});
		Register("changeclanmaster", q =>
		{
			Clan c = MasterClan(q);
			User u = Named(q["NewMasterID"]);
			if (c == null || u == null || !c.Members.Contains(u.Id)) return "0\n";
			c.Master = u.Id;
			return Code("1", u.Id, u.Nick);
		});
		// One player, or the members or join requests of the requester's clan (FriendType 0 members, 1 join requests).
		Register("otheruserinfo", q =>
		{
			Clan c = ClanOf(q.U);
			IEnumerable<string> ids = q["OtherUserID"].Length > 0 ? new[] { q["OtherUserID"] } : c == null ? new string[0] : q.I("FriendType") == 1 ? c.Want : c.Members;
			return Recs("1", new[] { Rec(q.I("FriendType")) }.Concat(ids.Select(Named).Where(u => u != null).Select(PlayerRecord)));
		});

		// Chats: the normal and the server chat by channel, the clan chat by clan.
		Register("addnormalchat", q => Say(q, m_NormalChat, "addnormalchat"));
		Register("addserverchat", q => Say(q, m_ServerChat, "addserverchat"));
		// The chat windows append each answer to their list: only the lines after LastMessageTime.
		Register("getnormalchat", q => Recs("1", Visible(q, m_NormalChat.Where(l => l.Channel == q.I("Channel") && l.Time > q.L("LastMessageTime"))).Select(ChatRecord)));
		Register("getserverchat", q => Recs("1", Visible(q, m_ServerChat.Where(l => l.Channel == q.I("Channel") && l.Time > q.L("LastMessageTime"))).Select(ChatRecord)));
		Register("getnormalchat2", q => Recs("1", Visible(q, m_NormalChat.Where(l => l.Channel == q.I("Channel") && l.Time > q.L("LastMessageTime") && l.User != q.U.Id)).Select(ChatRecord)));
		Register("addclanchat", q => ClanOf(q.U) == null ? "0\n" : Say(q, Chat(q.U.ClanIdx), "addclanchat"));
		// The clan chat window appends each answer to its list: only the lines after LastMessageTime.
		Register("getclanchat", q => ClanOf(q.U) == null ? "0\n" : Recs("1", Visible(q, Chat(q.U.ClanIdx).Where(l => l.Time > q.L("LastMessageTime"))).Reverse().Select(l => Rec(0, l.Time, l.Text))));
		Register("getclanchat2", q => ClanOf(q.U) == null ? "0\n" : Recs("1", Chat(q.U.ClanIdx).Where(l => l.Time > q.L("LastMessageTime") && l.User != q.U.Id).Select(l => Rec(q.U.ClanIdx, l.Time, l.Text))));
		Register("banchat", q =>
		{
			User u = Named(q["BanUserID"]) ?? m_Users.Values.FirstOrDefault(x => x.Nick == q["BanUserID"]);
			if (u == null || u == q.U) return "0\n";
			if (!Set(m_Bans, q.U.Id).Add(u.Id)) return Code("2");
			return Code("1", u.Nick);
		});

		// Mail to another user, with a jewel present.
		Register("sendmail", q =>
		{
			User to = Named(q["FriendUserID"]) ?? m_Users.Values.FirstOrDefault(u => u.Index.ToString(Inv) == q["FriendUserID"]);
			int jewel = Math.Max(0, q.I("PresentJewelCnt"));
			if (to == null || q.U.Jewel < jewel) return "0\n";
			q.U.Jewel -= jewel;
			SendMail(to, "Mail", q["Message"], 0, jewel, q.U.Id, q.U.Nick);
			return Ok("", q.U.Jewel);
		});

		// Friends: a request waits in the asked player's requests until added; adding makes both friends.
		Register("searchfriend", q =>
		{
			string name = q["FriendName"];
			List<User> found = m_Users.Values.Where(u => u != q.U && u.Nick.Length > 0 && u.Nick.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).Take(20).ToList();
			return found.Count == 0 ? Code("-2") : Recs("1", found.Select(PlayerRecord));
		});
		Register("getrecommandfriendlist", q =>
		{
			HashSet<string> friends = Set(m_Friends, q.U.Id);
			List<User> found = m_Users.Values.Where(u => u != q.U && u.Nick.Length > 0 && !friends.Contains(u.Id)).OrderByDescending(u => u.LastSeen).Take(10).ToList();
			return found.Count == 0 ? Code("-2") : Recs("1", found.Select(PlayerRecord));
		});
		Register("getfriendlist", q => Recs("1", new[] { Rec(m_Users.Count, MaxFriends) }.Concat(Set(m_Friends, q.U.Id).Select(Named).Where(u => u != null).Select(PlayerRecord))));
		Register("getotherfriendlist", q => Recs("1", Set(m_FriendAsks, q.U.Id).Select(Named).Where(u => u != null).Select(PlayerRecord)));
		Register("requestfriend", q =>
		{
			User to = Named(q["FriendUserID"]);
			if (to == null || to == q.U) return "0\n";
			if (Set(m_Friends, q.U.Id).Contains(to.Id) || !Set(m_FriendAsks, to.Id).Add(q.U.Id)) return Code("2");
			return Code("1", to.Id);
		});
		Register("addfriend", q =>
		{
			User to = Named(q["FriendUserID"]);
			if (to == null || to == q.U) return "0\n";
			if (Set(m_Friends, q.U.Id).Contains(to.Id)) return Code("2");
			if (Set(m_Friends, q.U.Id).Count >= MaxFriends || Set(m_Friends, to.Id).Count >= MaxFriends) return Code("3");
			Set(m_FriendAsks, q.U.Id).Remove(to.Id);
			Set(m_FriendAsks, to.Id).Remove(q.U.Id);
			Set(m_Friends, q.U.Id).Add(to.Id);
			Set(m_Friends, to.Id).Add(q.U.Id);
			return "1\n" + PlayerRecord(to);
		});
		Register("removefriend", q =>
		{
			string id = q["FriendUserID"];
			if (!Set(m_Friends, q.U.Id).Remove(id)) return "0\n";
			Set(m_Friends, id).Remove(q.U.Id);
			return Code("1", id);
		});
		Register("removeallfriendrequest", q => { Set(m_FriendAsks, q.U.Id).Clear(); return Code("1"); });

		// Deck notices: posts with the writer's heroes, paged ten at a time, newest or most recommended first.
		Register("adddecknotice", q =>
		{
			string text = Clean(q["Message"]);
			if (text.Length == 0) return "0\n";
			m_Notices.Add(new Notice { Id = m_Notices.Count + 1, Time = Now(), Text = text, Writer = q.U.Nick, Rating = q.I("BattleRating"),
				Type = q.I("NoticeType"), Char = q.I("CharIndex"), Deck = Clean(q["CurSelectedChar"]), Img = Clean(q["Char4Infos"]) });
			return Ok("", m_Notices.Count);
		});
		Register("getdecknotice", q =>
		{
			// The board (NoticeType 0) and each hero's notes (NoticeType 1, CharIndex) keep their own notices.
			IEnumerable<Notice> board = m_Notices.Where(n => n.Type == q.I("NoticeType") && n.Char == q.I("CharIndex"));
			// SortType 0 (DeckNoticeWindow's like button, and the hero notes): most liked first; 1: newest first.
			IEnumerable<Notice> sorted = q.I("SortType") == 0 ? board.OrderByDescending(n => n.Recom.Count).ThenByDescending(n => n.Time) : board.OrderByDescending(n => n.Time);
			return Recs("1", sorted.Skip(Math.Max(0, q.I("LineCnt"))).Take(10)
				.Select(n => Rec(n.Id, n.Text, n.Recom.Count, n.Time, n.Writer, n.Recom.Contains(q.U.Id) ? 1 : 0, n.Rating, n.Deck, n.Img)));
		});
		Register("decknoticerecom", q =>
		{
			Notice n = m_Notices.FirstOrDefault(x => x.Id == q.I("NoticeID"));
			if (n == null || !n.Recom.Add(q.U.Id)) return "0\n";
			return Ok("", 1, n.Recom.Count);
		});
	}

	List<Line> Chat(int clan) { if (!m_ClanChat.TryGetValue(clan, out List<Line> l)) m_ClanChat[clan] = l = new List<Line>(); return l; }
}
