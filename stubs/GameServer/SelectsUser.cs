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
		public int[] Runes = { -1, -1, -2, -2, -2 };   // rune index, -1 free socket, -2 locked socket
		public string Buffs = "-1,-1,-1,-1", BuffValues = "0,0,0,0";
		public long Created = Now();
	}

	sealed class User
	{
		public string Id, Nick = "", Recommend;
		public int Index, Lang, Server, ClanIdx = -1;
		public long Gold = 3000000, Jewel = 1000, Medal, Krypton, Ticket = 10, PwChest = 3, EStone = 20;
		public int StartCnt, ClearStep = -1, EliteStep = -1, Slots, MasterCard = -1, Pet = -1, Costume, GiftToggle, GiftGauge, NextUid = 1, DayDungeonCnt, DeckIndex, PvpWin, PvpLose;
		public long BattleRating;
		public float PetExp;
		public int SummonGrade = -1; public long SummonTime;
		public string SelectedChars = "", PetDeck = "", AutoState = "", AchvState = "", Message = "";
		public readonly Dictionary<int, string> Decks = new Dictionary<int, string>();
		public readonly List<Hero> Heroes = new List<Hero>();
		public readonly HashSet<int> Album = new HashSet<int>(), LevelBonus = new HashSet<int>(), QuestDone = new HashSet<int>();
		public readonly Dictionary<int, int> Mat = new Dictionary<int, int>(), Rune = new Dictionary<int, int>(), Weapon = new Dictionary<int, int>(),
			Stone = new Dictionary<int, int>(), Made = new Dictionary<int, int>(), AchvReward = new Dictionary<int, int>(),
			CardPoint = new Dictionary<int, int>(), PetLevel = new Dictionary<int, int>(), EliteEnter = new Dictionary<int, int>(), EliteReset = new Dictionary<int, int>();
		public long LastSeen = Now();
		public long LoginDay = -1; public int LoginRun;   // the clock's day of the last login, the day of the daily login run
		public Hero Find(int uid) { return Heroes.FirstOrDefault(h => h.Uid == uid); }
		/// <summary>The heroes of the line-up (SelectedChars), in their order.</summary>
		public List<Hero> Selected() { return SelectedChars.Split(',').Select(x => int.TryParse(x, out int v) ? Find(v) : null).Where(h => h != null).ToList(); }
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
		List<int> heroes = m_Tables.Rows("CHT").Where(r => r.Int("BODY_INDEX") == 0 && r.Key >= 0).Select(r => r.Key).ToList();
		return heroes.Count > 0 ? heroes : new List<int> { 0, 1, 2, 3, 4 };
	}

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
		int n = Math.Max(BlackFeather + 1, m_Tables.Keys("SUT").DefaultIfEmpty(0).Max() + 1);
		return Csv(Enumerable.Range(0, n).Select(i => u.Count(u.Stone, i)));
	}

	/// <summary>A positional state string: one count per table row, by the row's first-column index; empty without the table.</summary>
	string PerRow(string table, Func<int, int> count)
	{
		return Csv(m_Tables.Rows(table).Select(r => count(r.Key)));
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
				u.Costume = m_Tables.Keys("MIX").DefaultIfEmpty(0).First();
				Hero first = AddHero(u, HeroPool()[0], 1);
				u.SelectedChars = first.Uid + ",-1,-1,-1";
				u.MasterCard = first.Char;   // the representative hero (lobby portrait, ranking row) until setmasterchar
				u.Decks[0] = u.SelectedChars;
				u.Stone[0] = 1;
				GiveStarterMaterials(u);
				m_Users[id] = u;
			}
			u.Server = q.I("ServerIndex");
			q.U = u;
			// A day's first login (by the clock PassTime moves) is the next day of the daily login run, 1 to the last DRT day and
			// again from 1, and adds that DRT row's reward (STAGE 0 gold, 1 rubies) to what the login sends; a later login sends 0.
			int runDay = 0;
			if (u.LoginDay != Clock() / 86400)
			{
				u.LoginDay = Clock() / 86400;
				runDay = u.LoginRun = u.LoginRun % Math.Max(1, m_Tables.Keys("DRT").DefaultIfEmpty(0).Max()) + 1;
				Row reward = m_Tables.Find("DRT", runDay);
				if (reward != null && reward.Int("STAGE") == 1) u.Jewel += reward.Int("REWARD", 0);
				else if (reward != null) u.Gold += reward.Int("REWARD", 0);
			}
			Hero leader = Leader(u);
			string user = Rec(u.Id, u.Nick, u.ClanIdx, ClanName(u), u.Lang, m_Maintenance.Length > 0 ? 1 : 0, m_Version, u.Gold, u.Jewel, u.Medal, u.Krypton, u.Ticket, u.PwChest, u.EStone,
				u.StartCnt, u.ClearStep, u.EliteStep, u.Index, u.Slots, u.MasterCard, u.PetExp, u.Pet, Now(), u.SummonGrade, u.SummonTime,
				u.AchvState, PerRow("ACV", i => u.Count(u.AchvReward, i)), Csv(u.Album), u.SelectedChars, Stones(u),
				PerRow("MIT", i => u.Count(u.Mat, i)), PerRow("MIX", i => u.Count(u.Made, i)), PerRow("RNT", i => u.Count(u.Rune, i)),
				PerRow("SWT", i => u.Count(u.Weapon, i)), PerRow("WMT", i => u.Count(u.EliteEnter, i)), PerRow("WMT", i => u.Count(u.EliteReset, i)),
				PerRow("CHT", i => u.Count(u.CardPoint, i)), PetString(u), u.Recommend,
				leader == null ? -1 : leader.Uid, 1 + u.ClearStep / 10, leader == null ? 0 : leader.Exp,
				(int)DateTime.UtcNow.DayOfWeek, u.BattleRating,
				Csv(GradeDropPercents), MaterialInvenLevel, MiningSeconds(X(u).MinedKrypton), MiningSeconds(X(u).MinedTicket), u.AutoState, u.GiftToggle, runDay);
			// The maintenance text in each of the game's three languages.
			return "1\n" + user + Rec(Clean(m_Maintenance), Clean(m_Maintenance), Clean(m_Maintenance));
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
			// The fee ChangeNickName.ClickOK checks the jewels for. A name over 12 characters is refused as the first one is
			// (createnickname's 6); the rename's handler has no code for it but the plain failure.
			const int price = 1000;
			string nick = q["NickName"].Trim();
			if (nick.Length > 12) return "0\n";
			if (nick.Length == 0 || nick != Clean(nick) || m_Users.Values.Any(x => x.Nick == nick)) return Code("2");
			if (q.U.Jewel < price) return "0\n";
			q.U.Jewel -= price;
			q.U.Nick = nick;
			return Ok("", nick, q.U.Jewel);
		});
		Register("changelanguage", q => { q.U.Lang = q.I("LanguageIndex"); return Ok("", q.U.Lang); });
		Register("getservertime", q => Ok("", Now()));
		Register("changegiftboxtoggle", q => { q.U.GiftToggle = q.I("GiftBoxToggle"); return Ok("", q.U.GiftToggle); });
		Register("changefriendmessage", q => { q.U.Message = Clean(q["Message"]); return Code("1", q.U.Message); });
		Register("changeautostate", q => { q.U.AutoState = Clean(q["AutoState"]); return Ok("", q.U.AutoState); });
		Register("summitAchive", q => { q.U.AchvState = Clean(q["NewAchievementState"]); return Ok("1"); });
		Register("getachievementreward", q =>
		{
			int index = q.I("ACVIndex");
			if (m_Tables.Unknown("ACV", index)) return "0\n";
			// A step is claimable once the count summitted for the row (AchvState, one count per ACV row) reaches
			// the next multiple of the row's goal (ACV_GROUP_INDEX); "2" otherwise.
			int pos = m_Tables.Rows("ACV").FindIndex(r => r.Key == index);
			string[] counts = q.U.AchvState.Split(',');
			int done = pos >= 0 && pos < counts.Length && int.TryParse(counts[pos], out int c) ? c : 0;
			Row acv = m_Tables.Find("ACV", index);
			if (acv != null && done < (q.U.Count(q.U.AchvReward, index) + 1) * Math.Max(1, acv.Int("ACV_GROUP_INDEX", 1))) return Code("2");
			q.U.Add(q.U.AchvReward, index, 1);
			q.U.Gold += 1000L * q.U.Count(q.U.AchvReward, index);
			return Ok("", q.U.Gold, 1);
		});
		Register("changeprincesscostum", q =>
		{
			// Only a princess costume (MIX category 5) the user owns can be worn.
			Row row = m_Tables.Find("MIX", q.I("PrincessCostumIndex"));
			if (row == null || row.Int("MIX_CATEGORY_ID") != 5 || !OwnsMix(q.U, row)) return Code("2");
			q.U.Costume = row.Key;
			return Ok("", q.U.Costume);
		});
		Register("setmasterchar", q =>
		{
			// The master card is a hero of the user's album.
			if (!q.U.Album.Contains(q.I("CharIndex"))) return "0\n";
			q.U.MasterCard = q.I("CharIndex");
			return Ok("", q.U.MasterCard);
		});
		Register("changeselectedchar", q =>
		{
			q.U.SelectedChars = Clean(q["ChangeSelectedCharString"]);
			if (q.Has("CurSelectedDeckIndex")) q.U.DeckIndex = q.I("CurSelectedDeckIndex");
			if (q.Has("Deck")) q.U.Decks[q.U.DeckIndex] = Clean(q["Deck"]);
			if (q.Has("PetDeck")) q.U.PetDeck = Clean(q["PetDeck"]);
			if (q.Has("iSelectedPetIndex")) q.U.Pet = q.I("iSelectedPetIndex");
			return Ok("", q.U.SelectedChars);
		});
		Register("setselectedchar", m_Selects["changeselectedchar"]);

		// Heroes
		Register("getcharinven", q => Recs("1", new[] { Rec(q.U.DeckIndex, string.Concat(q.U.Decks.Select(d => d.Key + "," + d.Value + "|")), q.U.Costume) }
			.Concat(q.U.Heroes.Select(h => Rec(h.Uid, h.Char, h.Exp, h.Grade, h.Buffs, h.BuffValues, Csv(h.Runes), h.Weapon, h.Passive, -1, h.WeaponLv, h.State, h.SkillPt)))));
		Register("sellchar", q =>
		{
			// A hero sells for (NEED_GOLD of its grade's LVT row + exp / 4) ^ 1.5, as SellCharWindow prices it. A locked
			// hero is sold too: the summon's auto-sell lists heroes it also locks, and the game drops every listed hero.
			List<Hero> sold = Resources(q.U, q["ResourceCharUniqueIndex"], 1);
			if (sold == null || sold.Count == 0) return Code("2");
			long gain = sold.Sum(h => (long)(float)Math.Pow((float)LevelRow(ResourceRow(h.Grade), "NEED_GOLD") + h.Exp * 0.25f, 1.5f));
			foreach (Hero h in sold) q.U.Heroes.Remove(h);
			q.U.Gold += gain;
			return Ok("", q.U.Gold, gain);
		});
		Register("enchantchar", q =>
		{
			// As CharEnchantWindow previews it: each resource gives the MAX_EXP of its grade's LVT row plus half its exp, the
			// price is the exp given (ten times from grade 9), and the hero stops at its grade's top level.
			Hero target = q.U.Find(q.I("TargetCharUniqueIndex"));
			List<Hero> res = Resources(q.U, q["ResourceCharUniqueIndex"]);
			if (target == null || res == null || res.Count == 0 || res.Contains(target) || IsMaxLevel(target)) return Code("2");
			float gain = 0f;
			foreach (Hero h in res) gain += LevelRow(ResourceRow(h.Grade), "MAX_EXP") + h.Exp * 0.5f;
			long price = (int)gain * (target.Grade >= 9 ? 10L : 1L);
			if (q.U.Gold < price) return Code("2");
			q.U.Gold -= price;
			foreach (Hero h in res) q.U.Heroes.Remove(h);
			target.Exp = Math.Min(target.Exp + (int)gain, GradeMaxExp(target.Grade));
			return Ok("", target.Uid, target.Exp, q.U.Gold, 1.0f, FreeSlots(q.U), HeroSlots(q.U), 0);
		});
		Register("enchantcharblackfeather", q =>
		{
			// One black feather (summon stone tier 10) gives 300 exp for 3,000 gold (ten times from grade 9), as
			// CharCardInfoSlot.ClickEnchantBlackFeatherBtn prices it; the hero stops at its grade's top level.
			Hero target = q.U.Find(q.I("TargetCharUniqueIndex"));
			int count = q.I("NeedBlackFeatherCnt");
			if (target == null || count <= 0 || IsMaxLevel(target)) return Code("2");
			long price = count * 3000L * (target.Grade >= 9 ? 10 : 1);
			if (q.U.Count(q.U.Stone, BlackFeather) < count || q.U.Gold < price) return Code("2");
			q.U.Add(q.U.Stone, BlackFeather, -count);
			q.U.Gold -= price;
			target.Exp = Math.Min(target.Exp + 300 * count, GradeMaxExp(target.Grade));
			return Ok("", target.Uid, target.Exp, q.U.Gold, FreeSlots(q.U), Stones(q.U));
		});
		Register("upgradechar", q =>
		{
			// As CharUpGradeWindow offers it: a hero at its grade's top level takes one resource hero of the same grade, also at
			// its top level, for the NEED_GOLD of LVT row grade * 10 (ten times from grade 8); grade 10 is the last.
			Hero target = q.U.Find(q.I("TargetCharUniqueIndex"));
			List<Hero> res = Resources(q.U, q["ResourceCharUniqueIndex"]);
			if (target == null || target.Grade >= 10 || !IsMaxLevel(target) || res == null || res.Count != 1 || res[0] == target
				|| res[0].Grade != target.Grade || !IsMaxLevel(res[0])) return Code("2");
			long price = LevelRow(target.Grade * 10, "NEED_GOLD") * (target.Grade >= 8 ? 10L : 1L);
			if (q.U.Gold < price) return Code("2");
			q.U.Gold -= price;
			q.U.Heroes.Remove(res[0]);
			target.Grade++;
			return Ok("", target.Uid, target.Grade, q.U.Gold);
		});
		Register("rubyupgradechar", q =>
		{
			// The jewel price of the grade reached, as CharUpGradeWindow shows it; only a hero at its grade's top level.
			long[] price = { 0, 0, 50, 100, 200, 600, 1200, 2400, 5000, 9000, 18000 };
			Hero target = q.U.Find(q.I("TargetCharUniqueIndex"));
			if (target == null || target.Grade >= 10 || !IsMaxLevel(target) || q.U.Jewel < price[target.Grade + 1]) return Code("2");
			q.U.Jewel -= price[target.Grade + 1];
			target.Grade++;
			return Ok("", target.Uid, target.Grade, q.U.Jewel);
		});
		Register("chardefaultgradeup", q =>
		{
			Hero target = q.U.Find(q.I("TargetCharUniqueIndex"));
			List<Hero> res = Resources(q.U, q["ResourceCharUniqueIndex"]);
			if (target == null || res == null || res.Count != 1 || res.Contains(target)) return Code("2");
			// The hero of the same base character (CHT IDENTITY) with the next default grade (RARITY).
			Row row = m_Tables.Find("CHT", target.Char);
			Row next = row == null ? null : m_Tables.Rows("CHT").FirstOrDefault(r => r.Int("IDENTITY") == row.Int("IDENTITY") && r.Int("RARITY") == row.Int("RARITY") + 1);
			long price = 100000000;   // CharDefaultGradeUpWindow's price
			if (next == null || q.U.Gold < price) return Code("2");
			q.U.Gold -= price;
			foreach (Hero h in res) q.U.Heroes.Remove(h);
			target.Char = next.Key;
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
		// Lock (isLock 1 locked, 0 free) and storehouse (isLock 2 in, 1 back to the inn, locked) share the hero's state, as the
		// client keeps it in CharInvenData.byState.
		Register("setcharlock", q => HeroState(q, 0, 1));
		Register("setcharstore", q => HeroState(q, 1, 2));
		Register("skilllevelup", q =>
		{
			// LevelUpValue skill levels for the NEED_GOLD of their SLU rows (SK_LEVEL from the hero's skill level up), as
			// SkillLevelUpSlot prices them; none past the sheet's last level.
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			int n = q.I("LevelUpValue");
			if (h == null || n <= 0 || h.SkillPt + n > m_Tables.Keys("SLU").DefaultIfEmpty(-1).Max() + 1) return "0\n";
			long price = m_Tables.Rows("SLU").Where(r => r.Key >= h.SkillPt && r.Key < h.SkillPt + n).Sum(r => (long)r.Int("NEED_GOLD", 0));
			if (q.U.Gold < price) return "0\n";
			q.U.Gold -= price;
			h.SkillPt += n;
			return Ok("", h.Uid, h.SkillPt, q.U.Gold);
		});
		Register("passiveopen", q =>
		{
			Hero h = q.U.Find(q.I("UniqueIndex"));
			const int price = 100;
			if (h == null || h.Passive != -1 || q.U.Jewel < price) return "0\n";
			q.U.Jewel -= price;
			List<int> passives = m_Tables.Keys("PSV");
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
			// 80 card pieces of a hero give that hero (of its table grade, CHT RARITY); [2] is the new unique index.
			int card = q.I("CardIndex");
			Row row = m_Tables.Find("CHT", card);
			if (m_Tables.Unknown("CHT", card) || q.U.Count(q.U.CardPoint, card) < 80 || RosterFull(q.U, 1)) return Ok("", -1, -1, 0, q.U.Jewel);
			q.U.Add(q.U.CardPoint, card, -80);
			Hero h = AddHero(q.U, card, row == null ? q.I("CardGrade") : row.Int("RARITY", 1));
			return Ok("", h.Char, h.Uid, h.Grade, q.U.Jewel);
		});
		Register("enchantoptionchar", q => EnchantOption(q, false));
		Register("rubyenchantoptionchar", q => EnchantOption(q, true));

		// Summons. A summon stone tier (an SUT row other than the black feather: tiers 0-4) gives a hero of grade tier + 1. A
		// normal summon arrives after the stone's SUMMON_SECOND (skipping costs half the seconds left plus one, in gold, as
		// SummonManager.GetNeedGoldCnt); an instant one costs ACQUISITION / 2 + 1 gold, ten times that each in a summon-all,
		// as SummonWindowManager prices them. The special summon (SpecialSummonWindow, grade 5) takes no stone: 100 jewels
		// for a hero of grade 4 to 6, one grade 6 in four a grade 7 (the summon card's secret effect, CharCardWindow). The hero
		// roster holds HeroSlots heroes.
		Register("startsummon", q =>
		{
			int tier = q.I("SummonGrade");
			if (!IsStone(tier) || q.U.SummonGrade != -1 || RosterFull(q.U, 1) || q.U.Count(q.U.Stone, tier) <= 0) return Code("2");
			q.U.Add(q.U.Stone, tier, -1);
			q.U.SummonGrade = tier;
			q.U.SummonTime = Clock();
			return Ok("", q.U.SummonTime, tier, Stones(q.U));
		});
		Register("skipsummon", q =>
		{
			long price = SummonLeft(q.U) / 2 + 1;
			if (q.U.SummonGrade == -1 || q.U.Gold < price) return Code("2");
			q.U.Gold -= price;
			q.U.SummonTime = 0;
			return Ok("", "", q.U.Gold);
		});
		Register("summon", q =>
		{
			if (q.U.SummonGrade == -1 || SummonLeft(q.U) > 0) return Code("2");
			Hero h = SummonHero(q.U, q.U.SummonGrade + 1);
			q.U.SummonGrade = -1;
			q.U.SummonTime = 0;
			return Ok("", h.Char, h.Uid, h.Grade);
		});
		Register("instantsummon", q =>
		{
			int tier = q.I("SummonGrade");
			Hero h;
			if (IsStone(tier))
			{
				if (RosterFull(q.U, 1) || q.U.Count(q.U.Stone, tier) <= 0 || q.U.Gold < InstantPrice(tier)) return Code("2");
				q.U.Add(q.U.Stone, tier, -1);
				q.U.Gold -= InstantPrice(tier);
				h = SummonHero(q.U, tier + 1);
			}
			else
			{
				if (tier != SpecialSummon || RosterFull(q.U, 1) || q.U.Jewel < SpecialSummonPrice) return Code("2");
				q.U.Jewel -= SpecialSummonPrice;
				int grade = Rand(4, 7);
				h = SummonHero(q.U, grade == 6 && m_Rand.NextDouble() < 0.25 ? 7 : grade);
			}
			return Ok("", h.Char, h.Uid, h.Grade, q.U.Gold, Stones(q.U), q.U.Jewel);
		});
		Register("instantsummonall", q =>
		{
			int tier = q.I("SummonGrade"), count = q.I("SummonCnt");
			long price = InstantPrice(tier) * 10L * count;
			if (!IsStone(tier) || count <= 0 || RosterFull(q.U, count) || q.U.Count(q.U.Stone, tier) < count || q.U.Gold < price) return Code("2");
			q.U.Add(q.U.Stone, tier, -count);
			q.U.Gold -= price;
			List<Hero> got = Enumerable.Range(0, count).Select(_ => SummonHero(q.U, tier + 1)).ToList();
			return Recs("1", new[] { Rec("", q.U.Jewel, q.U.Gold, Stones(q.U)) }.Concat(got.Select(h => Rec(h.Char, h.Uid, h.Grade))));
		});
		Register("getlevelbonus", q =>
		{
			// LVB rows by level: MODE_INDEX 0 gives GOLD rubies, 1-3 a ticket bundle, here a hero of that grade. The
			// player's level is the leader's, as the login sends it (LevelRewardSlot reads it from that exp).
			int level = q.I("LVBIndex");
			Row row = m_Tables.Find("LVB", level);
			Hero leader = Leader(q.U);
			if (q.U.LevelBonus.Contains(level) || m_Tables.Unknown("LVB", level) || LevelOf(leader == null ? 0 : leader.Exp) < level) return Code("2");
			q.U.LevelBonus.Add(level);
			int type = row == null ? 0 : row.Int("MODE_INDEX", 0);
			Hero h = type == 0 ? null : SummonHero(q.U, type - 1);
			if (type == 0) q.U.Jewel += row == null ? 10 : row.Int("GOLD", 10);
			return Ok("", h == null ? -1 : h.Char, 0, 0, q.U.Jewel, PerRow("LVB", i => q.U.LevelBonus.Contains(i) ? 1 : 0));
		});
	}

	string HeroState(Req q, int min, int max)
	{
		Hero h = q.U.Find(q.I("UniqueIndex"));
		int state = q.I("isLock");
		if (h == null || state < min || state > max) return "0\n";
		h.State = state;
		return Ok("", h.Uid, h.State);
	}

	string EnchantOption(Req q, bool ruby)
	{
		// As EnchantOptionWindow prices it: one resource hero and 1,000,000 gold, or 5,000 jewels without a resource.
		Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
		List<Hero> res = ruby ? new List<Hero>() : Resources(q.U, q["ResourceCharUniqueIndex"]);
		long price = ruby ? 5000 : 1000000;
		if (h == null || res == null || res.Contains(h) || (!ruby && res.Count != 1) || (ruby ? q.U.Jewel : q.U.Gold) < price) return "0\n";
		if (ruby) q.U.Jewel -= price; else q.U.Gold -= price;
		foreach (Hero r in res) q.U.Heroes.Remove(r);
		// Up to four buffs: the BUF rows (other than row 0) of the hero's class (REASON_INDEX = CHT GROUP), the options the
		// window lists, each with a value of 1 to the row's EFFECT_VALUE (the top the hero cards rate a value against).
		Row hero = m_Tables.Find("CHT", h.Char);
		List<int> buffs = m_Tables.Rows("BUF").Where(r => r.Key > 0 && (hero == null || r.Int("REASON_INDEX") == hero.Int("GROUP"))).Select(r => r.Key).ToList();
		int n = Rand(1, 5);
		int[] picked = Enumerable.Range(0, 4).Select(i => i >= n ? -1 : buffs.Count > 0 ? buffs[Rand(0, buffs.Count)] : Rand(0, 10)).ToArray();
		h.Buffs = Csv(picked);
		h.BuffValues = Csv(picked.Select(b => b < 0 ? 0 : Rand(1, Math.Max(1, BuffTop(b)) + 1)));
		return Ok("", h.Uid, h.Buffs, h.BuffValues, ruby ? q.U.Jewel : q.U.Gold);
	}

	int BuffTop(int buff) { Row row = m_Tables.Find("BUF", buff); return row == null ? 10 : row.Int("EFFECT_VALUE", 10); }

	/// <summary>The heroes of a ','-list of unique indices; null if one is not the user's, locked (unless maxState is 1), in the storehouse or selected for battle.</summary>
	static List<Hero> Resources(User u, string list, int maxState = 0)
	{
		List<Hero> heroes = new List<Hero>();
		foreach (string s in list.Split(',').Where(s => s.Length > 0))
		{
			Hero h = int.TryParse(s, out int uid) ? u.Find(uid) : null;
			if (h == null || h.State > maxState || heroes.Contains(h) || u.SelectedChars.Split(',').Contains(s)) return null;
			heroes.Add(h);
		}
		return heroes;
	}

	static int HeroSlots(User u) { return 200 + u.Slots; }
	static int FreeSlots(User u) { return HeroSlots(u) - u.Heroes.Count; }
	const int BlackFeather = 10;
	const int SpecialSummon = 5, SpecialSummonPrice = 100;
	bool IsStone(int tier) { return tier >= 0 && tier != BlackFeather && (m_Tables.Count("SUT") == 0 ? tier < 5 : m_Tables.Find("SUT", tier) != null); }
	int StoneValue(int tier, string column) { Row r = m_Tables.Find("SUT", tier); return r == null ? 0 : r.Int(column, 0); }
	long InstantPrice(int tier) { return StoneValue(tier, "ACQUISITION") / 2 + 1; }
	long SummonLeft(User u) { return u.SummonGrade == -1 ? 0 : Math.Max(0, StoneValue(u.SummonGrade, "SUMMON_SECOND") - (Clock() - u.SummonTime)); }
	static bool RosterFull(User u, int adding) { return u.Heroes.Count + adding > HeroSlots(u); }

	/// <summary>A new hero of the grade: one of the heroes (CHT kind 0 of the four classes) whose default grade is no higher.</summary>
	Hero SummonHero(User u, int grade)
	{
		List<int> pool = m_Tables.Rows("CHT").Where(r => r.Int("BODY_INDEX") == 0 && r.Int("GROUP") <= 3 && r.Int("RARITY") <= grade).Select(r => r.Key).ToList();
		if (pool.Count == 0) pool = HeroPool();
		return AddHero(u, pool[Rand(0, pool.Count)], grade);
	}

	// Hero levels as CharacterManager reads the LVT sheet: a level starts once the MAX_EXP of every lower row is reached,
	// and a grade's top level is grade * 10.
	int LevelOf(int exp)
	{
		int level = 1, start = 0;
		foreach (Row r in m_Tables.Rows("LVT"))
		{
			if (exp < start) break;
			level = r.Key;
			start += r.Int("MAX_EXP", 0);
		}
		return level;
	}

	/// <summary>The exp at which the grade's top level starts (CharacterManager.GetThisGardeMaxExp).</summary>
	int GradeMaxExp(int grade)
	{
		int start = 0, result = 0;
		foreach (Row r in m_Tables.Rows("LVT"))
		{
			result = start;
			if (r.Key >= grade * 10) break;
			start += r.Int("MAX_EXP", 0);
		}
		return result;
	}

	/// <summary>A test's own call in place of a long play: the user's hero stands at the top level of the grade (the game reads it at its next login).</summary>
	public void RaiseHero(string userId, int uid, int grade)
	{
		lock (m_Lock) { Hero h = m_Users[userId].Find(uid); h.Grade = grade; h.Exp = GradeMaxExp(grade); }
	}

	/// <summary>
	/// A test's own call in place of a long play: the user has cleared the normal stages up to that one, the elite stages
	/// up to eliteStage, and has played the elite boss of eliteStage's region bossPlays times (read at the next login).
	/// </summary>
	public void ClearStages(string userId, int stage, int eliteStage = -1, int bossPlays = 0)
	{
		lock (m_Lock)
		{
			User u = m_Users[userId];
			u.ClearStep = stage;
			u.EliteStep = eliteStage;
			if (bossPlays > 0) u.EliteEnter[eliteStage / 10] = bossPlays;
		}
	}

	bool IsMaxLevel(Hero h) { return LevelOf(h.Exp) >= h.Grade * 10; }
	int LevelRow(int level, string column) { Row r = m_Tables.Find("LVT", level); return r == null ? 0 : r.Int(column, 0); }
	/// <summary>The LVT row a resource hero of the grade is valued by (CharEnchantWindow, SellCharWindow): (grade - 1) * 10 + 1, row 5 for grade 1.</summary>
	static int ResourceRow(int grade) { int row = (grade - 1) * 10 + 1; return row == 1 ? 5 : row; }

	/// <summary>Pet levels, one per pet category (0 = locked).</summary>
	static string PetString(User u) { return Csv(Enumerable.Range(0, 14).Select(i => u.Count(u.PetLevel, i))); }

	/// <summary>A hero as other players see it (friends, deck notices): CharacterManager.GetChar4Infos's layout.</summary>
	static string HeroInfo(Hero h)
	{
		return h.Uid + "," + h.Char + "," + h.Exp + "," + h.Grade + "," + h.Buffs + "," + h.BuffValues + "," + Csv(h.Runes) + "," + h.Weapon + ",-1," + h.Passive + "|";
	}
}
