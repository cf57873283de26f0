// Stand-in for the PHP game server: the user store, login and the hero selects (summon, enchant,
// grade up, sell, inn, skills, passives, options, deck strings).
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
	/// <summary>A hero in a user's inventory.</summary>
	sealed class Hero
	{
		public int Uid, Char, Grade = 1, Exp, SkillPt, State, Passive = -1, Weapon = -1, WeaponLv;   // State: 0, 1 locked, 2 storehouse
		public int[] Runes = { -1, -1, -1, -1, -1 };   // rune index, -1 free slot
		public string Buffs = "-1,-1,-1,-1", BuffValues = "0,0,0,0";
		public long Created = Now();
	}

	sealed class User
	{
		public string Id, Nick = "", Recommend;
		public int Index, Lang, Server, ClanIdx = -1;
		public long Gold = 3000000, Jewel = 1000, Medal, Krypton, Ticket = 10, PwChest = 3, EStone = 20;
		public int StartCnt, ClearStep, EliteStep, Slots, MasterCard = -1, Pet = -1, Costume, GiftToggle, NextUid = 1, DayDungeonCnt, DeckIndex, PvpWin, PvpLose;
		public long BattleRating;
		public float PetExp;
		public int SummonGrade = -1; public long SummonTime;
		public string SelectedChars = "", PetDeck = "", AutoState = "", AchvState = "";
		public readonly Dictionary<int, string> Decks = new Dictionary<int, string>();
		public readonly List<Hero> Heroes = new List<Hero>();
		public readonly HashSet<int> Album = new HashSet<int>(), LevelBonus = new HashSet<int>(), QuestDone = new HashSet<int>();
		public readonly Dictionary<int, int> Mat = new Dictionary<int, int>(), Rune = new Dictionary<int, int>(), Weapon = new Dictionary<int, int>(),
			Stone = new Dictionary<int, int>(), Made = new Dictionary<int, int>(), AchvReward = new Dictionary<int, int>(),
			CardPoint = new Dictionary<int, int>(), PetLevel = new Dictionary<int, int>(), EliteEnter = new Dictionary<int, int>(), EliteReset = new Dictionary<int, int>();
		public long LastSeen = Now();
		public Hero Find(int uid) { return Heroes.FirstOrDefault(h => h.Uid == uid); }
		public int Count(Dictionary<int, int> d, int key) { return d.TryGetValue(key, out int v) ? v : 0; }
		public void Add(Dictionary<int, int> d, int key, int n) { d[key] = Count(d, key) + n; }
	}

	readonly Dictionary<string, User> m_Users = new Dictionary<string, User>();

	bool FindUser(Req q)
	{
		// The 5-win end report names its user by UserIndex only.
		q.U = m_Users.TryGetValue(q["UserID"], out User u) ? u : m_Users.Values.FirstOrDefault(x => x.Index.ToString(Inv) == q["UserIndex"] && !q.Has("UserID"));
		if (q.U != null) q.U.LastSeen = Now();
		return q.U != null;
	}

	User UserByIndex(int index) { return m_Users.Values.FirstOrDefault(u => u.Index == index); }

	/// <summary>Hero table indices a summon can give: CHT rows of kind 0 (heroes); a small list without tables.</summary>
	List<int> HeroPool()
	{
		List<int> heroes = m_Tables.Rows("CHT").Where(r => Tables.Int(r, HeroKindColumn, 0) == 0).Select(r => Tables.Int(r, 0, -1)).Where(i => i >= 0).ToList();
		return heroes.Count > 0 ? heroes : new List<int> { 0, 1, 2, 3, 4 };
	}
	const int HeroKindColumn = 2;   // CHT BODY_INDEX: 0 hero, 1 monster

	Hero AddHero(User u, int charIndex, int grade)
	{
		if (u.Heroes.Any(h => h.Char == charIndex)) u.Add(u.CardPoint, charIndex, 10);
		Hero hero = new Hero { Uid = u.NextUid++, Char = charIndex, Grade = Math.Max(1, grade) };
		u.Heroes.Add(hero);
		u.Album.Add(charIndex);
		return hero;
	}

	/// <summary>Summon stones, one count per stone tier (SUT index).</summary>
	string Stones(User u)
	{
		int n = Math.Max(BlackFeather + 1, m_Tables.Indices("SUT").DefaultIfEmpty(0).Max() + 1);
		return Csv(Enumerable.Range(0, n).Select(i => u.Count(u.Stone, i)));
	}

	/// <summary>A positional state string: one count per table row, by the row's first-column index; empty without the table.</summary>
	string PerRow(string table, Func<int, int> count)
	{
		return Csv(m_Tables.Rows(table).Select(r => count(Tables.Int(r, 0, -1))));
	}

	void RegisterUser()
	{
		Register("login", q =>
		{
			string id = Clean(q["UserID"]);
			if (id.Length == 0) return "0\n";
			if (!m_Users.TryGetValue(id, out User u))
			{
				u = new User { Id = id, Index = m_Users.Count + 1, Lang = Math.Max(0, q.I("LanguageIndex")) };
				u.Recommend = "R" + u.Index.ToString("D6", Inv);
				u.Costume = m_Tables.Indices("MIX").DefaultIfEmpty(0).First();
				Hero first = AddHero(u, HeroPool()[0], 1);
				u.SelectedChars = first.Uid + ",-1,-1,-1";
				u.Decks[0] = u.SelectedChars;
				u.Stone[0] = 1;
				m_Users[id] = u;
			}
			u.Server = q.I("ServerIndex");
			q.U = u;
			Hero leader = u.Find(u.SelectedChars.Split(',').Select(x => int.TryParse(x, out int v) ? v : -1).FirstOrDefault()) ?? u.Heroes.FirstOrDefault();
			string user = Rec(u.Id, u.Nick, u.ClanIdx, ClanName(u), u.Lang, 0, "1.0", u.Gold, u.Jewel, u.Medal, u.Krypton, u.Ticket, u.PwChest, u.EStone,
				u.StartCnt, u.ClearStep, u.EliteStep, u.Index, u.Slots, u.MasterCard, u.PetExp, u.Pet, Now(), u.SummonGrade, u.SummonTime,
				u.AchvState, PerRow("ACV", i => u.Count(u.AchvReward, i)), Csv(u.Album), u.SelectedChars, Stones(u),
				PerRow("MIT", i => u.Count(u.Mat, i)), PerRow("MIX", i => u.Count(u.Made, i)), PerRow("RNT", i => u.Count(u.Rune, i)),
				PerRow("SWT", i => u.Count(u.Weapon, i)), PerRow("WMT", i => u.Count(u.EliteEnter, i)), PerRow("WMT", i => u.Count(u.EliteReset, i)),
				PerRow("CHT", i => u.Count(u.CardPoint, i)), PetString(u), u.Recommend,
				leader == null ? -1 : leader.Uid, leader == null ? -1 : leader.Char, 1 + u.ClearStep / 10, leader == null ? 0 : leader.Exp,
				(int)DateTime.UtcNow.DayOfWeek, u.BattleRating);
			return "1\n" + user + Rec("", "", "");
		});
		Register("createnickname", q =>
		{
			string nick = q["NickName"].Trim();
			if (nick.Length == 0 || nick.Length > 12 || nick != Clean(nick)) return Code("6");
			if (m_Users.Values.Any(x => x.Nick == nick)) return Code("2");
			if (q.U.Nick.Length > 0) return "0\n";
			q.U.Nick = nick;
			return Ok("", nick);
		});
		Register("changenickname", q =>
		{
			const int price = 100;
			string nick = q["NickName"].Trim();
			if (nick.Length == 0 || nick != Clean(nick) || m_Users.Values.Any(x => x.Nick == nick)) return Code("2");
			if (q.U.Jewel < price) return "0\n";
			q.U.Jewel -= price;
			q.U.Nick = nick;
			return Ok("", nick, q.U.Jewel);
		});
		Register("changelanguage", q => { q.U.Lang = q.I("LanguageIndex"); return Ok("", q.U.Lang); });
		Register("getservertime", q => Ok("", Now()));
		Register("changegiftboxtoggle", q => { q.U.GiftToggle = q.I("GiftBoxToggle"); return Ok("", q.U.GiftToggle); });
		Register("changeautostate", q => { q.U.AutoState = Clean(q["AutoState"]); return Ok("", q.U.AutoState); });
		Register("summitAchive", q => { q.U.AchvState = Clean(q["NewAchievementState"]); return Ok("1"); });
		Register("getachievementreward", q =>
		{
			int index = q.I("ACVIndex");
			if (m_Tables.Count("ACV") > 0 && m_Tables.Pos("ACV", index) < 0) return "0\n";
			q.U.Add(q.U.AchvReward, index, 1);
			q.U.Gold += 1000L * q.U.Count(q.U.AchvReward, index);
			return Ok("", q.U.Gold, 1);
		});
		Register("changeprincesscostum", q => { q.U.Costume = q.I("PrincessCostumIndex"); return Ok("", q.U.Costume); });
		Register("setmasterchar", q => { q.U.MasterCard = q.I("CharIndex"); return Ok("", q.U.MasterCard); });
		Register("changeselectedchar", q =>
		{
			q.U.SelectedChars = Clean(q["ChangeSelectedCharString"]);
			if (q.Has("CurSelectedDeckIndex")) q.U.DeckIndex = q.I("CurSelectedDeckIndex");
			if (q.Has("Deck")) q.U.Decks[q.U.DeckIndex] = Clean(q["Deck"]);
			if (q.Has("PetDeck")) q.U.PetDeck = Clean(q["PetDeck"]);
			if (q.Has("iSelectedPetIndex")) q.U.Pet = q.I("iSelectedPetIndex");
			if (q.Has("CurBattleRating")) q.U.BattleRating = q.L("CurBattleRating");
			return Ok("", q.U.SelectedChars);
		});
		Register("setselectedchar", m_Selects["changeselectedchar"]);

		// Heroes
		Register("getcharinven", q => Recs("1", new[] { Rec(q.U.DeckIndex, string.Concat(q.U.Decks.Select(d => d.Key + "," + d.Value + "|")), q.U.Costume) }
			.Concat(q.U.Heroes.Select(h => Rec(h.Uid, h.Char, h.Exp, h.Grade, h.Buffs, h.BuffValues, Csv(h.Runes), h.Weapon, h.Passive, -1, h.WeaponLv, h.State, h.SkillPt)))));
		Register("sellchar", q =>
		{
			List<Hero> sold = Resources(q.U, q["ResourceCharUniqueIndex"]);
			if (sold == null || sold.Count == 0) return Code("2");
			foreach (Hero h in sold) q.U.Heroes.Remove(h);
			q.U.Gold += Math.Max(0, q.L("GoldValue"));
			return Ok("", q.U.Gold, sold.Count);
		});
		Register("enchantchar", q =>
		{
			Hero target = q.U.Find(q.I("TargetCharUniqueIndex"));
			List<Hero> res = Resources(q.U, q["ResourceCharUniqueIndex"]);
			if (target == null || res == null || res.Count == 0 || res.Contains(target)) return Code("2");
			// Each resource gives 100 per grade plus half its own exp; the price is the exp gained (ten times from grade 9).
			int gain = res.Sum(h => 100 * h.Grade + h.Exp / 2);
			long price = target.Grade >= 9 ? gain * 10L : gain;
			if (q.U.Gold < price) return Code("2");
			q.U.Gold -= price;
			foreach (Hero h in res) q.U.Heroes.Remove(h);
			target.Exp += gain;
			return Ok("", target.Uid, target.Exp, q.U.Gold, 1.0f, FreeSlots(q.U), HeroSlots(q.U), 0);
		});
		Register("enchantcharblackfeather", q =>
		{
			Hero target = q.U.Find(q.I("TargetCharUniqueIndex"));
			int count = q.I("NeedBlackFeatherCnt");
			// One black feather (summon stone tier 10) per level up: 300 exp, 3000 gold (ten times from grade 9).
			long price = count * 3000L * (target != null && target.Grade >= 9 ? 10 : 1);
			if (target == null || count <= 0 || q.U.Count(q.U.Stone, BlackFeather) < count || q.U.Gold < price) return Code("2");
			q.U.Add(q.U.Stone, BlackFeather, -count);
			q.U.Gold -= price;
			target.Exp += 300 * count;
			return Ok("", target.Uid, target.Exp, q.U.Gold, FreeSlots(q.U), Stones(q.U));
		});
		Register("upgradechar", q =>
		{
			Hero target = q.U.Find(q.I("TargetCharUniqueIndex"));
			List<Hero> res = Resources(q.U, q["ResourceCharUniqueIndex"]);
			long price = 10000L * (target == null ? 0 : target.Grade);
			// A grade up takes as many resource heroes of the same grade as the grade.
			if (target == null || res == null || res.Contains(target) || res.Count < target.Grade || res.Any(h => h.Grade != target.Grade) || q.U.Gold < price) return Code("2");
			q.U.Gold -= price;
			foreach (Hero h in res) q.U.Heroes.Remove(h);
			target.Grade++;
			return Ok("", target.Uid, target.Grade, q.U.Gold);
		});
		Register("rubyupgradechar", q =>
		{
			Hero target = q.U.Find(q.I("TargetCharUniqueIndex"));
			long price = 100L * (target == null ? 0 : target.Grade);
			if (target == null || q.U.Jewel < price) return Code("2");
			q.U.Jewel -= price;
			target.Grade++;
			return Ok("", target.Uid, target.Grade, q.U.Jewel);
		});
		Register("chardefaultgradeup", q =>
		{
			Hero target = q.U.Find(q.I("TargetCharUniqueIndex"));
			List<Hero> res = Resources(q.U, q["ResourceCharUniqueIndex"]);
			if (target == null || res == null || res.Contains(target)) return Code("2");
			// The hero of the same base character (CHT IDENTITY, column 4) with the next default grade (RARITY, column 5).
			string[] row = m_Tables.Rows("CHT").FirstOrDefault(r => Tables.Int(r, 0) == target.Char);
			string[] next = row == null ? null : m_Tables.Rows("CHT").FirstOrDefault(r => Tables.Int(r, 4) == Tables.Int(row, 4) && Tables.Int(r, 5) == Tables.Int(row, 5) + 1);
			long price = 50000;
			if (next == null || q.U.Gold < price) return Code("2");
			q.U.Gold -= price;
			foreach (Hero h in res) q.U.Heroes.Remove(h);
			target.Char = Tables.Int(next, 0);
			q.U.Album.Add(target.Char);
			return Ok("", target.Uid, target.Char, q.U.Gold, target.Grade);
		});
		Register("expandinn", q =>
		{
			long[] price = { 100, 1000, 10000, 100000, 100000, 1000000, 10000000, 100000000, 200000000, 300000000, 400000000, 500000000, 600000000,
				700000000, 800000000, 900000000, 1000000000, 1100000000, 1200000000, 1300000000, 1400000000 };
			if (q.U.Slots >= 20 || q.U.Gold < price[q.U.Slots]) return Code("2");
			q.U.Gold -= price[q.U.Slots];
			q.U.Slots++;
			return Ok("", q.U.Gold, q.U.Slots);
		});
		// Lock (isLock 1 locked, 0 free) and storehouse (isLock 2 in, 1 back to the inn) share the hero's state.
		Register("setcharlock", q => HeroState(q, q.I("isLock")));
		Register("setcharstore", q => HeroState(q, q.I("isLock") == 2 ? 2 : 0));
		Register("skilllevelup", q =>
		{
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			long price = Math.Max(0, q.L("NeedPrice"));
			if (h == null || q.U.Gold < price) return "0\n";
			q.U.Gold -= price;
			h.SkillPt += Math.Max(1, q.I("LevelUpValue"));
			return Ok("", h.Uid, h.SkillPt, q.U.Gold);
		});
		Register("passiveopen", q =>
		{
			Hero h = q.U.Find(q.I("UniqueIndex"));
			const int price = 100;
			if (h == null || h.Passive != -1 || q.U.Jewel < price) return "0\n";
			q.U.Jewel -= price;
			List<int> passives = m_Tables.Indices("PSV");
			h.Passive = passives.Count > 0 ? passives[Rand(0, passives.Count)] : 0;
			return Ok("", h.Uid, h.Passive, q.U.Jewel);
		});
		Register("passivereset", q =>
		{
			Hero h = q.U.Find(q.I("UniqueIndex"));
			int card = q.I("iCharCardIndex"), pieces = Math.Max(0, q.I("iNeedPieceCnt"));
			if (h == null || q.U.Count(q.U.CardPoint, card) < pieces) return "0\n";
			q.U.Add(q.U.CardPoint, card, -pieces);
			h.Passive = -1;
			return Ok("", h.Uid, card, pieces);
		});
		Register("getcardchar", q =>
		{
			int card = q.I("CardIndex");
			if (q.U.Count(q.U.CardPoint, card) < 80) return Ok("", -1, -1, 0, q.U.Jewel);
			q.U.Add(q.U.CardPoint, card, -80);
			Hero h = AddHero(q.U, card, q.I("CardGrade"));
			return Ok("", h.Char, h.Char, h.Grade, q.U.Jewel);
		});
		Register("enchantoptionchar", q => EnchantOption(q, false));
		Register("rubyenchantoptionchar", q => EnchantOption(q, true));

		// Summons: a running summon (grade, start time) ends in a random hero of that grade.
		Register("startsummon", q =>
		{
			int grade = q.I("SummonGrade");
			if (q.U.SummonGrade != -1 || q.U.Count(q.U.Stone, grade) <= 0) return Code("2");
			q.U.Add(q.U.Stone, grade, -1);
			q.U.SummonGrade = grade;
			q.U.SummonTime = Now();
			return Ok("", q.U.SummonTime, grade, Stones(q.U));
		});
		Register("skipsummon", q =>
		{
			long left = Math.Max(0, SummonSeconds(q.U.SummonGrade) - (Now() - q.U.SummonTime));
			long price = left / 2 + 1;
			if (q.U.SummonGrade == -1 || q.U.Gold < price) return Code("2");
			q.U.Gold -= price;
			q.U.SummonTime = 0;
			return Ok("", "", q.U.Gold);
		});
		Register("summon", q =>
		{
			// The summon time is the stone's (SUT) and the game counts it down; the server only needs a summon running.
			if (q.U.SummonGrade == -1) return Code("2");
			Hero h = SummonHero(q.U, q.U.SummonGrade);
			q.U.SummonGrade = -1;
			return Ok("", h.Char, h.Uid, h.Grade);
		});
		Register("instantsummon", q =>
		{
			int grade = q.I("SummonGrade");
			long price = 10L * (grade + 1);
			if (q.U.Count(q.U.Stone, grade) <= 0 || q.U.Jewel < price) return Code("2");
			q.U.Add(q.U.Stone, grade, -1);
			q.U.Jewel -= price;
			Hero h = SummonHero(q.U, grade);
			return Ok("", h.Char, h.Uid, h.Grade, q.U.Gold, Stones(q.U), q.U.Jewel);
		});
		Register("instantsummonall", q =>
		{
			int grade = q.I("SummonGrade"), count = q.I("SummonCnt");
			long price = 10L * (grade + 1) * count;
			if (count <= 0 || q.U.Count(q.U.Stone, grade) < count || q.U.Jewel < price) return Code("2");
			q.U.Add(q.U.Stone, grade, -count);
			q.U.Jewel -= price;
			List<Hero> got = Enumerable.Range(0, count).Select(_ => SummonHero(q.U, grade)).ToList();
			return Recs("1", new[] { Rec("", q.U.Jewel, q.U.Gold, Stones(q.U)) }.Concat(got.Select(h => Rec(h.Char, h.Uid, h.Grade))));
		});
		Register("getlevelbonus", q =>
		{
			int index = q.I("LVBIndex");
			int pos = m_Tables.Pos("LVB", index);
			if (q.U.LevelBonus.Contains(index) || (m_Tables.Count("LVB") > 0 && pos < 0)) return Code("2");
			q.U.LevelBonus.Add(index);
			q.U.Jewel += 10 * (pos + 2);
			return Ok("", -1, 0, 0, q.U.Jewel, PerRow("LVB", i => q.U.LevelBonus.Contains(i) ? 1 : 0));
		});
	}

	string HeroState(Req q, int state)
	{
		Hero h = q.U.Find(q.I("UniqueIndex"));
		if (h == null) return "0\n";
		h.State = state;
		return Ok("", h.Uid, q["isLock"]);
	}

	string EnchantOption(Req q, bool ruby)
	{
		Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
		List<Hero> res = ruby ? new List<Hero>() : Resources(q.U, q["ResourceCharUniqueIndex"]);
		long price = ruby ? 50 : 20000;
		if (h == null || res == null || res.Contains(h) || (ruby ? q.U.Jewel : q.U.Gold) < price) return "0\n";
		if (ruby) q.U.Jewel -= price; else q.U.Gold -= price;
		foreach (Hero r in res) q.U.Heroes.Remove(r);
		// Up to four buffs (BUF rows), each with a value of 1 to 10 percent.
		List<int> buffs = m_Tables.Indices("BUF");
		int n = Rand(1, 5);
		h.Buffs = Csv(Enumerable.Range(0, 4).Select(i => i >= n ? -1 : buffs.Count > 0 ? buffs[Rand(0, buffs.Count)] : Rand(0, 10)));
		h.BuffValues = Csv(Enumerable.Range(0, 4).Select(i => i >= n ? 0 : Rand(1, 11)));
		return Ok("", h.Uid, h.Buffs, h.BuffValues, ruby ? q.U.Jewel : q.U.Gold);
	}

	/// <summary>The heroes of a ','-list of unique indices; null if one is not the user's or locked.</summary>
	static List<Hero> Resources(User u, string list)
	{
		List<Hero> heroes = new List<Hero>();
		foreach (string s in list.Split(',').Where(s => s.Length > 0))
		{
			Hero h = int.TryParse(s, out int uid) ? u.Find(uid) : null;
			if (h == null || h.State == 1 || heroes.Contains(h)) return null;
			heroes.Add(h);
		}
		return heroes;
	}

	static int HeroSlots(User u) { return 200 + u.Slots; }
	static int FreeSlots(User u) { return HeroSlots(u) - u.Heroes.Count; }
	const int BlackFeather = 10;
	static long SummonSeconds(int grade) { return 60L * (grade + 1); }

	Hero SummonHero(User u, int grade)
	{
		List<int> pool = HeroPool();
		return AddHero(u, pool[Rand(0, pool.Count)], grade + 1);
	}

	/// <summary>Pet levels, one per pet category (0 = locked).</summary>
	static string PetString(User u) { return Csv(Enumerable.Range(0, 14).Select(i => u.Count(u.PetLevel, i))); }

	/// <summary>A hero as other players see it (friends, deck notices): CharacterManager.GetChar4Infos's layout.</summary>
	static string HeroInfo(Hero h)
	{
		return h.Uid + "," + h.Char + "," + h.Exp + "," + h.Grade + "," + h.Buffs + "," + h.BuffValues + "," + Csv(h.Runes) + "," + h.Weapon + "," + h.Passive + ",-1|";
	}
}
