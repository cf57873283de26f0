// Stand-in for the PHP game server: stages, day dungeon, raid, test tower, infinity dungeon, log
// bridge, and the azit sieges (guild azit, server battle, five-win battle).
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
	/// <summary>A fight in progress: what startstage/start... gave, checked at its end.</summary>
	sealed class Fight { public int Stage, Coin, Exp; public string Kind = ""; }

	/// <summary>One attacker registered on an azit: a clan (guild azit, server battle) or a user (five-win battle).</summary>
	sealed class Entry { public int Who, Server, Clan = -1, Members = 1; public string Name, Leader; public long Hp, MaxHp; }
	sealed class Siege { public int Owner = -1, OwnerServer = -1; public long Taken; public string OwnerName = "", OwnerLeader = ""; public readonly List<Entry> Entries = new List<Entry>(); }

	sealed class Record { public int Floor; public long TotalDamage; }
	sealed class Bridge { public List<string> Rivals = new List<string>(); public int[] Dead = new int[5]; public int Attacks = BridgeAttacks, Gold; public long Start; public bool Paid; }

	readonly Dictionary<User, Fight> m_Fights = new Dictionary<User, Fight>();
	readonly Dictionary<string, Siege> m_Sieges = new Dictionary<string, Siege>();   // "kind:azit"
	long m_Takings;
	readonly Dictionary<int, long> m_AzitScores = new Dictionary<int, long>();   // clan -> the damage of its guild azit attacks
	readonly Dictionary<User, Record> m_Tower = new Dictionary<User, Record>(), m_Infinity = new Dictionary<User, Record>();
	readonly Dictionary<User, Bridge> m_Bridges = new Dictionary<User, Bridge>();
	sealed class RaidDay { public long Day; public readonly Dictionary<int, int> State = new Dictionary<int, int>(); public readonly List<string> Friends = new List<string>(); }
	readonly Dictionary<User, RaidDay> m_Raids = new Dictionary<User, RaidDay>();
	sealed class Seat { public string Holder, Message = ""; public long Since; }
	readonly Seat[] m_Seats = Enumerable.Range(0, 5).Select(_ => new Seat()).ToArray();
	readonly Dictionary<User, long> m_NextAttack = new Dictionary<User, long>();

	/// <summary>Starts a fight: a new stage start count the end request must bring back (count: false for the
	/// fights of the battle servers, which do not keep the user's start count).</summary>
	Fight StartFight(User u, string kind, int stage, bool count = true)
	{
		if (count) u.StartCnt++;
		return m_Fights[u] = new Fight { Kind = kind, Stage = stage, Coin = 100 + 10 * Math.Max(0, stage % 1000), Exp = 50 + 5 * Math.Max(0, stage % 1000) };
	}

	/// <summary>Ends the fight of that kind when the request brings the right start count; null otherwise.</summary>
	/// <summary>
	/// A run's coin to the player and its exp to the selected heroes, up to their grade's top; a lost run books
	/// what was won before the loss.
	/// </summary>
	void BookRun(Req q, Fight f, bool clear)
	{
		q.U.Gold += clear ? f.Coin : Math.Min(f.Coin, Math.Max(0, q.I("DropCoinCnt")));
		int exp = clear ? f.Exp : Math.Min(f.Exp, Math.Max(0, q.I("ExpValue")));
		foreach (Hero h in q.U.Selected())
			h.Exp = Math.Min(h.Exp + exp, GradeMaxExp(h.Grade));
	}

	Fight EndFight(Req q, string kind)
	{
		if (!m_Fights.TryGetValue(q.U, out Fight f) || f.Kind != kind || q.I("StageStartCnt") != q.U.StartCnt) return null;
		m_Fights.Remove(q.U);
		return f;
	}

	static string Time(long unix) { return DateTimeOffset.FromUnixTimeSeconds(unix).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss", Inv); }

	Siege SiegeOf(string kind, int azit) { string key = kind + ":" + azit; if (!m_Sieges.TryGetValue(key, out Siege s)) m_Sieges[key] = s = new Siege(); return s; }
	IEnumerable<KeyValuePair<int, Siege>> Sieges(string kind) { return m_Sieges.Where(p => p.Key.StartsWith(kind + ":")).Select(p => new KeyValuePair<int, Siege>(int.Parse(p.Key.Substring(kind.Length + 1)), p.Value)); }

	/// <summary>
	/// The siege kind of an azit request: guild azit (no ServerIndex), five-win battle (UserIndex, no clan) or server
	/// battle (ClanIndex); the azit info of both server battles carries neither, so it follows the user's last map.
	/// </summary>
	string SiegeKind(Req q)
	{
		string kind = !q.Has("ServerIndex") ? "guild" : q.Has("UserIndex") && !q.Has("ClanIndex") ? "5win" : q.Has("ClanIndex") ? "server" : X(q.U).LastSiege;
		return X(q.U).LastSiege = kind;
	}
	int Attacker(Req q, string kind) { return kind == "5win" ? q.U.Index : q.U.ClanIdx; }

	void RegisterBattle()
	{
		Register("startstage", q =>
		{
			if (q.I("StageStartCnt") != q.U.StartCnt) return Code("2");
			Fight f = StartFight(q.U, "stage", q.I("StageIndex"));
			// The stage, the item drops of the four drop slots, the coin and exp a clear gives, and the gift box gauge:
			// the stages and day dungeons the player started.
			string drops = Csv(Enumerable.Range(0, 4).Select(_ => Rand(0, 3)));
			return Ok("", q.U.StartCnt, f.Stage, drops, f.Coin, f.Exp, q.U.Ticket, ++q.U.GiftGauge);
		});
		Register("stageclear", q =>
		{
			Fight f = EndFight(q, "stage");
			if (f == null || q.I("StageIndex") != f.Stage) return Code("2");
			int before = q.U.ClearStep;
			bool clear = q.I("isClear") == 1, elite = q.I("isEliteDungeon") == 1, eliteNormal = q.I("isEliteNormalDungeon") == 1;
			BookRun(q, f, clear);
			// The drop slots' materials as the result window books them: the stage's item codes (its SST row's ITEM_DROP
			// columns, 0 without them), 88+stage/10 (at most 97) and the rune stone (stages 560-699).
			List<int> drops = q.Ints("ItemDropCnt");
			Row stage = m_Tables.Find("SST", f.Stage);
			int[] codes = { stage == null ? 0 : stage.Int("ITEM_DROP_0", 0), stage == null ? 0 : stage.Int("ITEM_DROP_1", 0),
				Math.Min(97, f.Stage / 10 + 88), f.Stage >= 560 && f.Stage <= 699 ? RuneStone : -1 };
			for (int i = 0; i < drops.Count && i < 4; i++) if (codes[i] >= 0) q.U.Add(q.U.Mat, codes[i], Math.Min(drops[i], 5));
			if (clear && Rand(0, 3) == 0) q.U.Add(q.U.Stone, 0, 1);
			if (clear && eliteNormal) q.U.EliteStep = Math.Max(q.U.EliteStep, f.Stage);
			else if (clear) q.U.ClearStep = Math.Max(q.U.ClearStep, f.Stage);
			if (clear) CountDayQuests(q.U);
			if (clear && elite) q.U.Add(q.U.EliteEnter, f.Stage / 10, 1);
			// One clear in five finds a card piece of a hero ([11], its CHT index; the result window shows its card), one
			// in ten offers the card game ([10] = 5).
			bool cardGame = X(q.U).CardGame = clear && Rand(0, 10) == 0;
			int piece = clear && Rand(0, 5) == 0 ? HeroPool()[Rand(0, HeroPool().Count)] : -1;
			if (piece >= 0) q.U.Add(q.U.CardPoint, piece, 1);
			return Ok("", q.U.Gold, before, eliteNormal ? q.U.EliteStep : q.U.ClearStep, Stones(q.U), 0, -1, 0, 0, 0, cardGame ? 5 : 0, piece, clear && elite ? 1 : 0);
		});
		Register("resetelitedungeon", q =>
		{
			// As DeckWindowManager and MessageBoxManager ask: 1,000 rubies, five resets of a map.
			int wmt = q.I("WMTIndex");
			if (q.U.Jewel < 1000 || q.U.Count(q.U.EliteReset, wmt) >= 5) return Code("2");
			q.U.Jewel -= 1000;
			q.U.EliteEnter[wmt] = 0;
			q.U.Add(q.U.EliteReset, wmt, 1);
			return Ok("", wmt);
		});

		// Day dungeon: 100 raid tickets an entry (DeckWindowManager's price). Its boss grows with the clears:
		// [8] is the boss attack multiple.
		Register("startdaydungeon", q =>
		{
			if (q.U.Ticket < DayDungeonTickets || q.I("StageStartCnt") != q.U.StartCnt) return Code("2");
			q.U.Ticket -= DayDungeonTickets;
			Fight f = StartFight(q.U, "day", q.I("StageIndex"));
			return Ok("", q.U.StartCnt, f.Stage, Csv(Enumerable.Range(0, 4).Select(_ => Rand(0, 3))), f.Coin, f.Exp, q.U.Ticket, q.U.DayDungeonCnt, 1f + q.U.DayDungeonCnt / 2f, ++q.U.GiftGauge);
		});
		Register("daydungeonclear", q =>
		{
			Fight f = EndFight(q, "day");
			if (f == null) return Code("2");
			bool clear = q.I("isClear") == 1;
			// As a stage: the coin and exp, and the drop slots' materials as DayDungeonResultWindow books them (the
			// stage's item codes, 0 in the table, and the top stone 97).
			BookRun(q, f, clear);
			List<int> drops = q.Ints("ItemDropCnt");
			int[] codes = { 0, 0, 97 };
			for (int i = 0; i < drops.Count && i < codes.Length; i++) q.U.Add(q.U.Mat, codes[i], Math.Min(drops[i], 5));
			// A clear counts and gives the summon stone the result window shows (tier 4).
			if (clear) { q.U.DayDungeonCnt++; q.U.Add(q.U.Stone, 4, 1); }
			return Ok("", q.U.Gold, q.U.DayDungeonCnt, "", Stones(q.U), 0);
		});

		// Raid: each boss (RBT row) may be fought once a day with up to three friends' teams, each friend once a day; a
		// fight takes a raid ticket. The day's state per boss: 0 not fought, 1 beaten, 2 lost. A win gives the gold the
		// raid list shows (twice the row's ADD_GOLD of (INDEX + 1) * 2), 50 rubies and a special weapon: the raid's tables
		// give no drop rate, so every win drops one new weapon (an SWT row of LEVEL 0). 1,000 rubies start the day afresh.
		Register("raidinfo", q => Ok("", Csv(RaidOf(q.U).Friends), RaidState(q.U)));
		Register("startraid", q =>
		{
			RaidDay day = RaidOf(q.U);
			int boss = q.I("RaidBossIndex");
			List<string> friends = q["UsedFriendList"].Split(',').Where(s => s.Length > 1).ToList();
			if (q.U.Ticket < 1 || q.I("StageStartCnt") != q.U.StartCnt || m_Tables.Unknown("RBT", boss) || day.State.ContainsKey(boss)
				|| friends.Count > 3 || friends.Any(f => day.Friends.Contains(f) || !Set(m_Friends, q.U.Id).Contains(f))) return Code("2");
			q.U.Ticket--;
			StartFight(q.U, "raid", boss);
			day.Friends.AddRange(friends);
			return Ok("", q.U.StartCnt, Csv(day.Friends), q.U.Ticket);
		});
		Register("endraid", q =>
		{
			Fight f = EndFight(q, "raid");
			if (f == null) return Code("2");
			bool win = q.I("isWin") == 1;
			int jewel = win ? 50 : 0;
			RaidOf(q.U).State[f.Stage] = win ? 1 : 2;
			if (win) { q.U.Gold += (f.Stage + 1) * 4; q.U.Jewel += jewel; }
			List<int> weapons = m_Tables.Rows("SWT").Where(r => r.Int("LEVEL") == 0).Select(r => r.Key).ToList();
			int weapon = win && weapons.Count > 0 ? weapons[Rand(0, weapons.Count)] : -1;
			if (weapon >= 0) q.U.Add(q.U.Weapon, weapon, 1);
			return Ok("", q.U.StartCnt, q.U.Gold, RaidState(q.U), jewel, weapon);
		});
		Register("resetraid", q =>
		{
			if (q.U.Jewel < 1000) return "0\n";
			q.U.Jewel -= 1000;
			m_Raids[q.U] = new RaidDay { Day = Clock() / 86400 };
			return Ok("", q.U.Jewel);
		});

		// Test tower: 100 jewels an entry for each floor of the best run (TestTowerWindow's price). A run climbs the TST
		// floors; it ends when the player gives up (the revival window) or the last floor falls. Its score is the floors
		// cleared; the floor it ends on (Code, a TST row) gives its rewards: rune fragments (CHALLENGE_ITEM_COUNT) and
		// rubies (CLEAR_REWARD), and an enchant stone a floor cleared; the premium end costs 1,000 rubies and doubles them.
		Register("starttesttower", q =>
		{
			int price = 100 * (Best(m_Tower, q.U).Floor + 1);
			if (q.U.Jewel < price || q.I("StageStartCnt") != q.U.StartCnt) return Code("2");
			q.U.Jewel -= price;
			StartFight(q.U, "tower", 0);
			return Ok("", q.U.StartCnt, q.U.Jewel);
		});
		Register("endtesttower", q =>
		{
			bool premium = q.I("PremiumRevival") == 1;
			if ((premium && q.U.Jewel < 1000) || EndFight(q, "tower") == null) return Code("2");
			int floor = Math.Max(0, Math.Min(q.I("AttackPoint"), Math.Max(1, m_Tables.Count("TST"))));
			Record r = Best(m_Tower, q.U);
			r.Floor = Math.Max(r.Floor, floor);
			r.TotalDamage += floor;
			Row row = m_Tables.Find("TST", q.I("Code"));
			int times = premium ? 2 : 1;
			int stones = times * (row == null ? 0 : Math.Max(0, row.Int("CHALLENGE_ITEM_COUNT", 0)));
			int jewels = times * (row == null ? 0 : Math.Max(0, row.Int("CLEAR_REWARD", 0)));
			int estones = times * floor;
			if (premium) q.U.Jewel -= 1000;
			q.U.Add(q.U.Mat, RuneStone, stones);
			q.U.Jewel += jewels;
			q.U.EStone += estones;
			return Ok("", q.U.StartCnt, RankOf(m_Tower, q.U, x => x.Floor), r.TotalDamage, q.U.Jewel, q.U.EStone, q.U.Gold, stones, jewels, estones);
		});
		// [0] best floor [1] floors climbed in all runs [2] the user's rank (0 unranked) [3] ranked players; then the
		// players by best floor: name, level, best floor.
		Register("testtowerranking", q =>
		{
			Record mine = Best(m_Tower, q.U);
			List<KeyValuePair<User, Record>> ranked = Ranked(m_Tower, x => x.Floor);
			return Recs("1", new[] { Rec(mine.Floor, mine.TotalDamage, RankOf(m_Tower, q.U, x => x.Floor), ranked.Count) }
				.Concat(ranked.Take(20).Select(p => Rec(p.Key.Nick, 1 + p.Key.ClearStep / 10, p.Value.Floor))));
		});

		// Infinity dungeon: 100 raid tickets an entry for each boss step (DeckWindowManager's price; the step is the
		// ranking's stage id, 0 here); the damage of all runs ranks.
		Register("startinfinitydungeon", q =>
		{
			if (q.U.Ticket < InfinityTickets || q.I("StageStartCnt") != q.U.StartCnt) return Code("1");
			q.U.Ticket -= InfinityTickets;
			StartFight(q.U, "infinity", 0);
			return Code("2", "", q.U.StartCnt, q.U.Ticket);
		});
		Register("endinfinitydungeon", q =>
		{
			if (EndFight(q, "infinity") == null) return Code("1");
			Record r = Best(m_Infinity, q.U);
			r.TotalDamage += Math.Max(0, q.L("AttackPoint"));
			return Code("2", "", q.U.StartCnt, RankOf(m_Infinity, q.U, x => x.TotalDamage), r.TotalDamage);
		});
		// [0] boss step [1] the user's damage [2] its rank (0 unranked) [3] ranked players; then the players by damage.
		Register("infinitydungeonranking", q =>
		{
			Record mine = Best(m_Infinity, q.U);
			List<KeyValuePair<User, Record>> ranked = Ranked(m_Infinity, x => x.TotalDamage);
			return Recs("2", new[] { Rec(0, mine.TotalDamage, RankOf(m_Infinity, q.U, x => x.TotalDamage), ranked.Count) }
				.Concat(ranked.Take(20).Select(p => Rec(p.Key.Id, p.Key.Nick, p.Value.TotalDamage))));
		});

		// Log bridge: a challenge of an hour against five rivals (other players' leaders; stand-in rivals when there are
		// fewer), seven attacks; each won attack downs a rival and adds 5,000 gold to the reward, which is paid once all
		// five are down. No first-come rewards ([5] [6] 0).
		Register("getlogbridgeinfo", q =>
		{
			Bridge b = BridgeOf(q.U);
			List<User> rivals = b.Rivals.Select(Named).ToList();
			return Recs("2", new[] { Rec((float)(Clock() - b.Start), Csv(b.Rivals), Csv(b.Dead), b.Attacks, b.Gold, 0, 0) }
				.Concat(rivals.Where(u => u != null).Select(u =>
				{
					Hero h = Leader(u);
					return Rec(u.Id, u.Nick, ClanOf(u) == null ? 0 : ClanOf(u).LegacyLevel, ClanName(u), 0, h == null ? -1 : h.Uid, h == null ? -1 : h.Char, u.Heroes.Count);
				})));
		});
		// 100 rubies (LogbridgeWindow's price) give the seven attacks back once none is left (the window offers it then).
		Register("resetlogbridgeattackcnt", q =>
		{
			if (q.U.Jewel < 100 || BridgeOf(q.U).Attacks > 0) return Code("1");
			q.U.Jewel -= 100;
			BridgeOf(q.U).Attacks = BridgeAttacks;
			return Code("2", "", q.U.Jewel, BridgeAttacks);
		});
		Register("getlogbridgereward", q =>
		{
			Bridge b = BridgeOf(q.U);
			if (b.Dead.Any(d => d == 0) || b.Paid) return Code("1");
			q.U.Gold += b.Gold;
			b.Paid = true;
			return Code("2", "", q.U.Gold, 0, 0);
		});
		Register("startlogbridge", q =>
		{
			Bridge b = BridgeOf(q.U);
			int slot = q.I("EnemySlotIndex");
			User rival = slot >= 0 && slot < b.Rivals.Count && b.Rivals[slot] == q["EnemyUserID"] ? Named(q["EnemyUserID"]) : null;
			if (rival == null || b.Dead[slot] == 1 || b.Attacks <= 0 || q.I("StageStartCnt") != q.U.StartCnt) return Code("1");
			b.Attacks--;
			StartFight(q.U, "bridge", slot);
			return "2\n" + Rec("", q.U.StartCnt, b.Attacks).TrimEnd('&') + "`" + PlayerRecord(rival);
		});
		Register("endlogbridge", q =>
		{
			Fight f = EndFight(q, "bridge");
			if (f == null) return Code("1");
			Bridge b = BridgeOf(q.U);
			bool win = q.I("isWin") == 1;
			if (win) { b.Dead[f.Stage] = 1; b.Gold += 5000; }
			return Code("2", "", q.U.StartCnt, win ? 1 : 0, q.I("MyDistance"), 0, Csv(b.Dead), b.Attacks, b.Gold);
		});
		Register("logbridgeranking", q => Recs("1", m_Bridges.OrderByDescending(p => p.Value.Dead.Sum()).Take(20).Select(p => Rec(p.Key.Nick, ClanName(p.Key), p.Value.Dead.Sum()))));

		// PvP: five seats, first held by stand-in guards; beating a seat's holder takes the seat. An attack waits five minutes after the last.
		Register("getpvpinfo", q => Recs("1", new[] { Rec(NextAttack(q.U)) }.Concat(Seats().Select((seat, i) => new { seat, i, u = seat.Holder == null ? null : Named(seat.Holder) })
			.Where(x => x.u != null).Select(x => Rec(x.i, x.seat.Since, x.seat.Message).TrimEnd('&') + "`" + PlayerRecord(x.u)))));
		Register("startpvp", q =>
		{
			int seat = q.I("SeatIndex");
			if (seat < 0 || seat >= m_Seats.Length || q.I("StageStartCnt") != q.U.StartCnt) return "0\n";
			if (NextAttack(q.U) > Now()) return Code("2");
			if ((m_Seats[seat].Holder ?? "") != q["TargetUserID"]) return Code("3");
			StartFight(q.U, "pvp", seat);
			m_NextAttack[q.U] = Now() + 300;
			return Ok("", q.U.StartCnt, NextAttack(q.U));
		});
		Register("endpvp", q =>
		{
			Fight f = EndFight(q, "pvp");
			if (f == null) return "0\n";
			bool win = q.I("isWin") == 1;
			long gold = win ? 1000 : Math.Min(500, q.U.Gold);
			q.U.Gold += win ? gold : -gold;
			if (win) { q.U.PvpWin++; m_Seats[f.Stage].Holder = q.U.Id; m_Seats[f.Stage].Since = Now(); m_Seats[f.Stage].Message = ""; }
			else q.U.PvpLose++;
			return Ok("", q.U.StartCnt, win ? 1 : 0, gold, q.U.Gold);
		});
		Register("resetpvpattacktime", q =>
		{
			// Only a wait can be ended (PvPWindow offers it while one runs).
			if (NextAttack(q.U) <= Now()) return "0\n";
			if (q.U.Jewel < 100) return Code("2");
			q.U.Jewel -= 100;
			m_NextAttack[q.U] = 0;
			return Ok("", q.U.Jewel, 0);
		});
		Register("changepvpmessage", q =>
		{
			int seat = q.I("SeatIndex");
			if (seat < 0 || seat >= m_Seats.Length) return "0\n";
			if (m_Seats[seat].Holder != q.U.Id) return Code("2");
			m_Seats[seat].Message = Clean(q["Message"]);
			return Code("1", seat, m_Seats[seat].Message);
		});

		// Private azit: a clan attacks a private azit (PAZ index) until its keeper's HP is gone.
		Register("startprivateazit", q =>
		{
			if (q.U.ClanIdx == -1) return Code("2");
			if (q.I("ClanIndex") != q.U.ClanIdx && q.I("ClanIndex") != -1) return Code("4");
			int azit = q.I("AttackAzitIndex");
			if (azit < 0 || m_Tables.Unknown("PAZ", azit)) return Code("3");
			Entry e = PrivateAzit(q.U, azit);
			if (e.Hp == 0) return Code("3");
			if (q.I("StageStartCnt") != q.U.StartCnt) return Code("5");
			if (q.U.Gold < 1000) return Code("6");
			q.U.Gold -= 1000;
			StartFight(q.U, "private", azit);
			return Ok("", q.U.StartCnt, q.U.Gold, e.Hp);
		});
		Register("reportprivateazitreducehp", q =>
		{
			if (!m_Fights.TryGetValue(q.U, out Fight f) || f.Kind != "private" || q.U.ClanIdx == -1) return "0\n";
			Entry e = PrivateAzit(q.U, f.Stage);
			e.Hp = Math.Max(0, e.Hp - Math.Max(0, q.L("reportAttackPoint")));
			return Ok("", e.Hp, e.Hp == 0 ? 1 : 0, Now());
		});
		Register("endprivateazit", q =>
		{
			if (!m_Fights.TryGetValue(q.U, out Fight f) || f.Kind != "private") return Code("2");
			if (q.U.ClanIdx == -1 || q.I("ClanIndex") != q.U.ClanIdx) return Code("4");
			if (EndFight(q, "private") == null) return Code("3");
			Entry e = PrivateAzit(q.U, f.Stage);
			e.Hp = Math.Max(0, Math.Min(e.Hp - Math.Max(0, q.L("AttackPoint")), q.Has("CurBossHP") ? (long)Math.Ceiling(q.F("CurBossHP")) : e.Hp));
			if (e.Hp == 0) SiegeOf("private:" + q.U.ClanIdx, f.Stage).Owner = q.U.ClanIdx;
			return Ok("", q.U.StartCnt, (double)e.Hp, e.Hp == 0 ? 1 : 0);
		});

		// Azit sieges. Registration costs gold (guild) or is paid in jewels afterwards (server battles);
		// a registered attacker fights the azit's keeper until its HP is gone, then holds the azit.
		Register("getazittableinfo", q =>
		{
			string kind = SiegeKind(q);
			long now = Now();
			// Head: state 0 (registration and attacks open), the battle's number (always 1 here), its start and end;
			// guild: the clan's points (the damage of its attacks) and its place among the clans that attacked (0
			// none); five-win: the server that took a zone last (-1 none), and the battle and zone the user is
			// registered for (-1 -1 none).
			KeyValuePair<int, Siege> mine = Sieges(kind).FirstOrDefault(p => p.Value.Entries.Any(e => e.Who == Attacker(q, kind)));
			int lastWin = Sieges("5win").Where(p => p.Value.Owner != -1).Select(p => p.Value.OwnerServer).DefaultIfEmpty(-1).Last();
			long score = m_AzitScores.TryGetValue(q.U.ClanIdx, out long v) ? v : 0;
			string head = kind == "guild" ? Rec(0, 1, Time(now), Time(now + 3600), (int)Math.Min(score, int.MaxValue), score > 0 ? 1 + m_AzitScores.Values.Count(x => x > score) : 0)
				: kind == "server" ? Rec(0, 1, Time(now), Time(now + 3600))
				: Rec(0, 1, Time(now), Time(now + 3600), lastWin, mine.Value == null ? -1 : 1, mine.Value == null ? -1 : mine.Key);
			// Per azit: guild the owner clan and its name; server whether the user's clan holds it, reward state and
			// jewels; five-win the owner's server (-1 none), the owner (-1 none) and its name.
			return Recs("1", new[] { head }.Concat(Sieges(kind).Select(p => kind == "guild" ? Rec(p.Key, p.Value.Owner, p.Value.OwnerName)
				: kind == "server" ? Rec(p.Key, p.Value.Owner == q.U.ClanIdx && q.U.ClanIdx != -1 && p.Value.OwnerServer == q.U.Server ? 1 : 0, 0, "0")
				: Rec(p.Key, p.Value.OwnerServer, p.Value.Owner, p.Value.OwnerName))));
		});
		Register("getazitinfo", q =>
		{
			string kind = SiegeKind(q);
			int azit = q.I("AzitIndex");
			Siege s = SiegeOf(kind, azit);
			long now = Now();
			string head = kind == "guild" ? Rec(azit, 0, Time(now), Time(now + 3600), s.Owner, s.OwnerName, s.Entries.Count, s.OwnerLeader)
				: kind == "server" ? Rec(azit, 0, Time(now), Time(now + 3600), s.Owner, s.OwnerServer, s.OwnerName, s.Entries.Count, "")
				: Rec(azit, 0, Time(now), Time(now + 3600), s.Owner, s.OwnerServer, m_Tables.Find("SFB", azit) == null ? "" : m_Tables.Find("SFB", azit).Str("ZONE_NAME"), 1, "");
			return Recs("1", new[] { head }.Concat(s.Entries.Select((e, i) => kind == "guild" ? Rec(e.Who, e.Name, e.Leader, i, azit, 1, e.Hp, e.MaxHp, 1)
				: kind == "server" ? Rec(i, e.Who, e.Name, e.Leader, 0, 0, e.Members, e.Hp, e.MaxHp, e.Server + 1, e.Server)
				: Rec(e.Who, e.Clan, e.Name, e.Hp, e.MaxHp, e.Server))));
		});
		Register("regazitattack", q =>
		{
			string kind = SiegeKind(q);
			int who = Attacker(q, kind);
			if (who == -1) return Code("2");
			if (Sieges(kind).Any(p => p.Value.Entries.Any(e => e.Who == who))) return Code("3");
			int azit = q.I("AttackAzitIndex");
			if (kind == "guild") { long price = AzitLevel(azit).Int("NEED_GOLD", 10000); if (q.U.Gold < price) return Code("4"); q.U.Gold -= price; }
			Clan clan = ClanOf(q.U);
			SiegeOf(kind, azit).Entries.Add(new Entry { Who = who, Name = kind == "5win" ? q.U.Nick : ClanName(q.U), Leader = q.U.Nick, Hp = 1000000L * (azit + 1), MaxHp = 1000000L * (azit + 1),
				Server = q.U.Server, Clan = q.U.ClanIdx, Members = clan == null ? 1 : clan.Members.Count });
			return Ok("", q.U.Gold);
		});
		Register("startazit", q =>
		{
			string kind = SiegeKind(q);
			int azit = q.I("AttackAzitIndex");
			if (kind != "5win" && q.I("ClanIndex") != q.U.ClanIdx) return Code("4");
			Entry e = SiegeOf(kind, azit).Entries.FirstOrDefault(x => x.Who == Attacker(q, kind));
			if (e == null) return Code(SiegeOf(kind, azit).Owner != -1 ? "3" : "2");
			if (q.I("StageStartCnt") != q.U.StartCnt) return Code("5");
			if (kind == "guild") { long price = AzitLevel(azit).Int("MAX_EXP", 100) * 10L; if (q.U.Gold < price) return Code("6"); q.U.Gold -= price; }
			StartFight(q.U, "azit:" + kind + ":" + azit, azit, kind == "guild");
			return kind == "guild" ? Ok("", q.U.StartCnt, q.U.Gold, e.Hp) : Ok("", e.Hp);
		});
		Register("reportreducehp", q =>
		{
			Fight f = m_Fights.TryGetValue(q.U, out Fight x) && x.Kind.StartsWith("azit:" + SiegeKind(q) + ":") ? x : null;
			Entry e = f == null ? null : SiegeOf(SiegeKind(q), f.Stage).Entries.FirstOrDefault(y => y.Who == Attacker(q, SiegeKind(q)));
			if (e == null) return "0\n";
			e.Hp = Math.Max(0, e.Hp - Math.Max(0, q.L("reportAttackPoint")));
			return Ok("", e.Hp, e.Hp == 0 ? 1 : 0);
		});
		Register("endazit", q =>
		{
			string kind = SiegeKind(q);
			// On a refusal the guild azit window counts its stage start on, as a finished fight does.
			if (kind == "guild") q.U.StartCnt++;
			Fight f = m_Fights.TryGetValue(q.U, out Fight x) && x.Kind.StartsWith("azit:" + kind + ":") ? x : null;
			if (f == null) return Code("2");
			if (q.I("StageStartCnt") != q.U.StartCnt - (kind == "guild" ? 1 : 0)) return Code("3");
			m_Fights.Remove(q.U);
			Siege s = SiegeOf(kind, f.Stage);
			Entry e = s.Entries.FirstOrDefault(y => y.Who == Attacker(q, kind));
			if (e == null) return Code("5");
			// The damage of the whole fight; the boss HP the game saw at its end (what the reports left
			// of it, less the last hits) may only lower what is left.
			long point = Math.Max(0, q.L("AttackPoint"));
			e.Hp = Math.Max(0, Math.Min(e.Hp - point, q.Has("CurBossHP") ? (long)Math.Ceiling(q.F("CurBossHP")) : e.Hp));
			bool won = e.Hp == 0;
			if (kind == "guild") m_AzitScores[e.Who] = (m_AzitScores.TryGetValue(e.Who, out long score) ? score : 0) + point;
			if (won) Conquer(kind, f.Stage, s, e);
			// The result: the keeper's HP left and at full, whether the azit was taken, the damage done.
			return kind == "guild" ? Ok(f.Stage, q.U.StartCnt, (double)e.Hp, e.MaxHp, s.Owner, won ? 1 : 0, point)
				: kind == "server" ? Ok("", (double)e.Hp, e.MaxHp, won ? 1 : 0, won ? 1 : 0, point)
				: Ok("", (double)e.Hp, e.MaxHp, 1, won ? 1 : 0, point);
		});
		// The server battles' second channel: registration fee, rewards, end.
		// The registration fee the windows ask for: 300 jewels (server battle), 10 (five-win battle).
		Register("comsumeserverbattleregruby", q => Fee(q, 300));
		Register("comsumeserver5winbattleregruby", q => Fee(q, 10));
		// The reward for taking an azit, once: a gold mail (the windows read nothing but the code).
		Register("getserverbattlereward", q => TakerReward(q, "server", q.I("AttackAzitIndex"), q.U.ClanIdx));
		Register("getserver5winbattlereward", q => TakerReward(q, "5win", q.I("AttackAzitIndex"), q.U.Index));
		Register("endserverbattle", q => Ok("", q.L("AttackPoint")));
		Register("getserverbattleserverreward", q => ServerReward(q, "server"));
		Register("getserver5winbattleserverreward", q => ServerReward(q, "5win"));
	}

	const int DayDungeonTickets = 100, InfinityTickets = 100, BridgeAttacks = 7;

	/// <summary>The LVT row of a guild azit's level (its prices: registration NEED_GOLD, an attack MAX_EXP x 10).</summary>
	Row AzitLevel(int azit)
	{
		Row row = m_Tables.Find("AZT", azit);
		return m_Tables.Find("LVT", row == null ? 1 : row.Int("NEED_PRINCESS_LEVEL", 1)) ?? new Row(new string[0], new string[0]);
	}

	/// <summary>
	/// The attacker whose keeper fell takes the azit: the other attackers' registrations end. A clan that takes a
	/// guild azit holds it (and no other) and each member gets the azit's reward (MAX_EXP x 3 gold) by mail.
	/// </summary>
	void Conquer(string kind, int azit, Siege s, Entry e)
	{
		s.Owner = e.Who; s.OwnerName = e.Name; s.OwnerLeader = e.Leader; s.OwnerServer = e.Server; s.Taken = ++m_Takings;
		s.Entries.Clear();
		if (kind != "guild") return;
		Clan clan = m_Clans.FirstOrDefault(c => c.Idx == e.Who);
		if (clan == null) return;
		foreach (Clan other in m_Clans.Where(c => c.AzitIdx == azit)) other.AzitIdx = -1;
		foreach (KeyValuePair<int, Siege> held in Sieges("guild").Where(p => p.Key != azit && p.Value.Owner == clan.Idx)) { held.Value.Owner = -1; held.Value.OwnerName = held.Value.OwnerLeader = ""; }
		clan.AzitIdx = azit;
		foreach (User member in clan.Members.Select(Named).Where(u => u != null))
			SendMail(member, "AzitReward", "AzitReward", 2, AzitLevel(azit).Int("MAX_EXP", 100) * 3);
	}

	long NextAttack(User u) { return m_NextAttack.TryGetValue(u, out long t) ? t : 0; }

	Entry PrivateAzit(User u, int azit)
	{
		Siege s = SiegeOf("private:" + u.ClanIdx, azit);
		// The keeper's HP: the PAZ row's third column.
		long hp = m_Tables.Find("PAZ", azit) == null ? 1000000L * (azit + 1) : m_Tables.Find("PAZ", azit).Int("FARM_UPGRADE_COUNT", 1000000);
		if (s.Entries.Count == 0) s.Entries.Add(new Entry { Who = u.ClanIdx, Hp = hp, MaxHp = hp });
		return s.Entries[0];
	}

	/// <summary>The PvP seats; an empty seat gets a stand-in guard (a user of this server with one hero) to beat.</summary>
	Seat[] Seats()
	{
		for (int i = 0; i < m_Seats.Length; i++)
		{
			if (m_Seats[i].Holder != null) continue;
			User guard = new User { Id = "seat-guard-" + i, Nick = "Guard" + (i + 1), Index = m_Users.Count + 1 };
			Hero hero = AddHero(guard, HeroPool()[i % HeroPool().Count], 1 + i);
			guard.SelectedChars = hero.Uid + ",-1,-1,-1";
			m_Users[guard.Id] = guard;
			m_Seats[i].Holder = guard.Id;
			m_Seats[i].Since = Now();
		}
		return m_Seats;
	}

	string Fee(Req q, int price)
	{
		if (q.U.Jewel < price) return "0\n";
		q.U.Jewel -= price;
		return Ok("", q.U.Jewel);
	}

	/// <summary>The taker of an azit (who: the clan or, five-win, the user) gets 10000 gold by mail, once per taking.</summary>
	string TakerReward(Req q, string kind, int azit, int who)
	{
		Siege s = SiegeOf(kind, azit);
		if (who == -1 || s.Owner != who || s.OwnerServer != q.U.Server || !X(q.U).Once.Add(kind + "-taken:" + azit + ":" + s.Taken)) return "0\n";
		SendMail(q.U, "AzitReward", "AzitReward", 2, 10000);
		return Code("1");
	}

	/// <summary>
	/// The jewels (100) for the players of a server that holds an azit, once per taking: the server battle names the
	/// azit in OwnerServerIndex (ServerBattleMapWindow.ClickServerRewardBtn), the five-win battle the server that
	/// won last, any zone it holds.
	/// </summary>
	string ServerReward(Req q, string kind)
	{
		KeyValuePair<int, Siege> held = kind == "server"
			? Sieges(kind).FirstOrDefault(p => p.Key == q.I("OwnerServerIndex"))
			: Sieges(kind).LastOrDefault(p => p.Value.Owner != -1 && p.Value.OwnerServer == q.I("OwnerServerIndex"));
		Siege s = held.Value;
		if (s == null || s.Owner == -1 || s.OwnerServer != q.U.Server || !X(q.U).Once.Add(kind + "-server:" + held.Key + ":" + s.Taken)) return "0\n";
		q.U.Jewel += 100;
		return Code("1", "jewel", q.U.Jewel);
	}

	/// <summary>The user's raid day (a new one each day of the server's clock).</summary>
	RaidDay RaidOf(User u)
	{
		if (!m_Raids.TryGetValue(u, out RaidDay r) || r.Day != Clock() / 86400) m_Raids[u] = r = new RaidDay { Day = Clock() / 86400 };
		return r;
	}
	string RaidState(User u) { RaidDay r = RaidOf(u); return PerRow("RBT", i => r.State.TryGetValue(i, out int s) ? s : 0); }
	Record Best(Dictionary<User, Record> d, User u) { if (!d.TryGetValue(u, out Record r)) d[u] = r = new Record(); return r; }
	/// <summary>The players with a score, best first.</summary>
	static List<KeyValuePair<User, Record>> Ranked(Dictionary<User, Record> d, Func<Record, long> score)
	{
		return d.Where(p => score(p.Value) > 0).OrderByDescending(p => score(p.Value)).ToList();
	}
	static int RankOf(Dictionary<User, Record> d, User u, Func<Record, long> score) { return Ranked(d, score).FindIndex(p => p.Key == u) + 1; }

	Bridge BridgeOf(User u)
	{
		if (!m_Bridges.TryGetValue(u, out Bridge b) || Clock() - b.Start >= 3600)
		{
			m_Bridges[u] = b = new Bridge { Start = Clock() };
			b.Rivals = m_Users.Values.Where(o => o != u && o.Heroes.Count > 0 && !o.Id.StartsWith("bridge-rival-")).OrderBy(_ => Rand(0, 1000)).Take(5).Select(o => o.Id).ToList();
			for (int i = 0; b.Rivals.Count < 5; i++) b.Rivals.Add(BridgeRival(i).Id);
		}
		return b;
	}

	/// <summary>A stand-in rival of the log bridge: a user of this server with one hero.</summary>
	User BridgeRival(int i)
	{
		User rival = Named("bridge-rival-" + i);
		if (rival != null) return rival;
		rival = new User { Id = "bridge-rival-" + i, Nick = "Rival" + (i + 1), Index = m_Users.Count + 1 };
		Hero hero = AddHero(rival, HeroPool()[i % HeroPool().Count], 1);
		rival.SelectedChars = hero.Uid + ",-1,-1,-1";
		m_Users[rival.Id] = rival;
		return rival;
	}

	static Hero Leader(User u) { return u.Selected().FirstOrDefault() ?? u.Heroes.FirstOrDefault(); }
}
