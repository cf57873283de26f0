// Stand-in for the PHP game server: materials, making, runes, special weapons, pets, farm, mining,
// refining, tickets, the card game, the password chest, mail, quests and event codes.
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
	const int RuneStone = 108;   // the material that rune making takes and rune extraction gives
	const int ForestStone = 88;  // the first stone stages drop

	sealed class Mail { public int Id; public long Time; public string Text = "", Type = "Mail", Value = "", From = "Admin"; public int Kind, Amount; }
	sealed class Plot { public int Plant, Gold, Minutes; public long Start; }
	sealed class Extra
	{
		public readonly List<Mail> Mails = new List<Mail>();
		public readonly Dictionary<int, Plot> Farm = new Dictionary<int, Plot>();
		public readonly HashSet<string> Once = new HashSet<string>();   // event codes used, rewards taken
		public string LastSiege = "server";
		public long MinedKrypton = Now(), MinedTicket = Now();
		public int[] Secret; public int Tries, MaxTries; public bool ChestOpen;
		public bool CardGame;   // the card game the last stage clear offered, not played yet
		public Dictionary<int, int> QuestCount = new Dictionary<int, int>();
		public string QuestDay = "";   // the UTC day QuestCount and User.QuestDone belong to
	}
	readonly Dictionary<User, Extra> m_Extra = new Dictionary<User, Extra>();
	int m_NextMail = 1;

	/// <summary>The user's day quest state, started afresh on a new (UTC) day.</summary>
	Extra DayQuests(User u)
	{
		Extra x = X(u);
		string today = DateTime.UtcNow.ToString("yyyyMMdd", Inv);
		if (x.QuestDay != today) { x.QuestDay = today; x.QuestCount.Clear(); u.QuestDone.Clear(); }
		return x;
	}

	/// <summary>A stage cleared: one more for every day quest.</summary>
	void CountDayQuests(User u)
	{
		Extra x = DayQuests(u);
		foreach (int i in m_Tables.Keys("DQT")) x.QuestCount[i] = (x.QuestCount.TryGetValue(i, out int c) ? c : 0) + 1;
	}

	Extra X(User u) { if (!m_Extra.TryGetValue(u, out Extra x)) { m_Extra[u] = x = new Extra(); x.MinedKrypton = x.MinedTicket = Clock(); } return x; }

	/// <summary>Puts a mail in a user's box; kind: 0 jewel, 1 medal, 2 gold, 3 raid ticket; from: the sender's nickname ("Admin": the game).</summary>
	void SendMail(User to, string type, string text, int kind, int amount, string value = "", string from = "Admin")
	{
		X(to).Mails.Add(new Mail { Id = m_NextMail++, Time = Now(), Type = type, Text = Clean(text), Kind = kind, Amount = amount, Value = Clean(value), From = Clean(from) });
	}

	List<int> RuneIndices() { List<int> r = m_Tables.Keys("RNT"); return r.Count > 0 ? r : Enumerable.Range(0, 10).ToList(); }
	/// <summary>The runes making gives: the RNT rows of level 0.</summary>
	List<int> NewRunes() { List<int> r = m_Tables.Rows("RNT").Where(x => x.Int("LEVEL", 0) == 0).Select(x => x.Key).ToList(); return r.Count > 0 ? r : RuneIndices(); }
	/// <summary>A rune's class 1-3 (RNT RUNE_TYPE; the game reads 4 as 2 and 10 as 3).</summary>
	static int RuneType(Row rune) { int t = rune == null ? 1 : rune.Int("RUNE_TYPE", 1); return t == 4 ? 2 : t == 10 ? 3 : t; }
	static List<int> Numbers(string list) { return list.Split(',').Where(x => int.TryParse(x, out _)).Select(int.Parse).ToList(); }

	// The clock of what grows with time (the farm, the mines, a summon's wait): real time plus what PassTime added.
	long m_ClockOffset;
	long Clock() { return Now() + m_ClockOffset; }
	/// <summary>Moves the clock of the farm, the mines and the summons forward, as if that much time had passed.</summary>
	public void PassTime(TimeSpan span) { lock (m_Lock) m_ClockOffset += (long)span.TotalSeconds; }
	// A krypton is mined every KryptonMinutes, a ticket mining round takes TicketMinutes (the mining managers'
	// m_DefaultMiningTimeMin in the scene).
	const int KryptonMinutes = 10, TicketMinutes = 60;
	/// <summary>Seconds mined since a collection, as the mining managers count them (never 0, which stops their count).</summary>
	double MiningSeconds(long since) { return Math.Max(0.01, Clock() - since); }

	// The drop percent of each material grade (1-11) and the material inventory level, sent at login
	// (MaterialItemManager); a material sells for 100 / percent * 10 gold (SellMaterialWindow's base price).
	static readonly int[] GradeDropPercents = { 50, 30, 20, 10, 5, 4, 3, 2, 1, 1, 1 };
	const int MaterialInvenLevel = 3;
	int MaterialGrade(int mit) { Row row = m_Tables.Find("MIT", mit); return row == null ? 1 : Math.Min(11, Math.Max(1, row.Int("GRADE", 1))); }
	int SellPrice(int mit) { return (int)(100f / GradeDropPercents[MaterialGrade(mit) - 1] * 10); }

	/// <summary>What a new user starts with besides gold and jewels: three of each seed, ten forest stones and thirty rune stones.</summary>
	void GiveStarterMaterials(User u)
	{
		foreach (Row plant in m_Tables.Rows("FAT")) u.Mat[plant.Int("RESULT_ITEM_INDEX")] = 3;
		u.Mat[ForestStone] = 10;
		u.Mat[RuneStone] = 30;
	}

	// The gold of a password chest by its tries (PasswordChestWindowManager sends 6 down to 2).
	static readonly Dictionary<int, int> PasswordChestGold = new Dictionary<int, int> { { 6, 50000 }, { 5, 100000 }, { 4, 1500000 }, { 3, 5000000 }, { 2, 10000000 } };

	void RegisterItems()
	{
		Register("makingitem", q =>
		{
			// A MIX row takes its materials (NEED_MATERIAL_INDEX/COUNT) and MIX_PRICE gold per piece; a summon stone piece
			// (MIX_CATEGORY_ID 2) adds to the stone of BODY_ACTION, a medal (6) to the medals, the rest to the made items.
			// Equipment (4) and princess costumes (5) are made once each, tier by tier (MIX_SORT_INDEX) of their ARMOR_POS,
			// as EquipMakingWindow and DressMakingWindow offer them.
			int mix = q.I("MIXIndex"), count = Math.Max(1, q.I("MakingCnt"));
			Row row = m_Tables.Find("MIX", mix);
			int category = row == null ? 0 : row.Int("MIX_CATEGORY_ID", 0);
			if (category == 4 || category == 5) count = 1;
			long price = (row == null ? 10000 : row.Int("MIX_PRICE", 10000)) * (long)count;
			List<int> needs = row == null ? new List<int>() : Numbers(row.Str("NEED_MATERIAL_INDEX")), needCnts = row == null ? new List<int>() : Numbers(row.Str("NEED_MATERIAL_COUNT"));
			if (m_Tables.Unknown("MIX", mix) || q.U.Gold < price || needs.Where((m, i) => i >= needCnts.Count || q.U.Count(q.U.Mat, m) < needCnts[i] * count).Any()) return Code("1");
			if ((category == 4 || category == 5) && (q.U.Count(q.U.Made, mix) > 0 || !HasTierBelow(q.U, row))) return Code("1");
			q.U.Gold -= price;
			for (int i = 0; i < needs.Count; i++) q.U.Add(q.U.Mat, needs[i], -needCnts[i] * count);
			if (category == 2) q.U.Add(q.U.Stone, row.Int("BODY_ACTION", 0), count);
			else if (category == 6) q.U.Medal += count;
			else q.U.Add(q.U.Made, mix, count);
			return Code("2", "", q.U.Gold, PerRow("MIX", i => q.U.Count(q.U.Made, i)));
		});
		Register("sellmaterial", q =>
		{
			int mit = q.I("MITIndex"), count = q.I("sellcnt"), before = q.U.Count(q.U.Mat, mit);
			if (count <= 0 || before < count) return Code("1");
			q.U.Add(q.U.Mat, mit, -count);
			q.U.Gold += (long)SellPrice(mit) * count;
			return Code("2", "", q.U.Count(q.U.Mat, mit), before, q.U.Gold, 0);
		});
		Register("refining", q =>
		{
			// Refining turns a material into jewels, one each, for 1000 gold times the material's grade (MIT GRADE), and into
			// the next grade of its kind (the MIT row of the same SORT and the next GRADE up): as many pieces as keep the worth
			// the grades' drop percents give them (the sale price), e.g. ten of grade 1 (50%) make one of grade 5 (5%).
			int mit = q.I("MITIndex"), count = q.I("UseKryptoniteCnt");
			long price = 1000L * MaterialGrade(mit) * count;
			if (count <= 0 || q.U.Count(q.U.Mat, mit) < count || q.U.Gold < price) return Code("2");
			Row row = m_Tables.Find("MIT", mit);
			Row next = row == null ? null : m_Tables.Rows("MIT").Where(r => r.Int("SORT") == row.Int("SORT") && MaterialGrade(r.Key) > MaterialGrade(mit))
				.OrderBy(r => MaterialGrade(r.Key)).FirstOrDefault();
			int made = next == null ? 0 : count * GradeDropPercents[MaterialGrade(next.Key) - 1] / GradeDropPercents[MaterialGrade(mit) - 1];
			q.U.Add(q.U.Mat, mit, -count);
			q.U.Gold -= price;
			q.U.Jewel += count;
			if (made > 0) q.U.Add(q.U.Mat, next.Key, made);
			return Ok("", count, PerRow("MIT", i => made > 0 && i == next.Key ? made : 0), count, q.U.Jewel, q.U.Gold);
		});
		Register("sellsummonstone", q =>
		{
			// A stone sells for what SellSummonStoneWindow shows: 5, 10, 20, 30 or 40 gold by tier 0-4, 5 for the others.
			int tier = q.I("SummonStoneIndex"), count = q.I("sellcnt");
			if (count <= 0 || q.U.Count(q.U.Stone, tier) < count) return Code("1");
			q.U.Add(q.U.Stone, tier, -count);
			q.U.Gold += (tier >= 0 && tier < 5 ? new[] { 5, 10, 20, 30, 40 }[tier] : 5) * (long)count;
			return Code("2", "", q.U.Gold, Stones(q.U), tier, count, q.U.Count(q.U.Stone, tier));
		});

		// Runes: made for 10 rune stones and 1,000,000 gold (or 50 jewel) each.
		Register("makerune", q => MakeRunes(q, 1, false));
		Register("makerunemulti", q => MakeRunes(q, q.I("MakeCnt"), false));
		Register("makepremiumrune", q => MakeRunes(q, 1, true));
		Register("makepremiumrunemulti", q => MakeRunes(q, q.I("MakeCnt"), true));
		Register("extractrune", q =>
		{
			// grade^2 * 1,000,000 gold a rune for grade^4 rune stones, as ExtractRuneWindow shows it: the grade of the rune's
			// RNT row (PROB_GRP), not the one the request names.
			int rune = q.I("RuneIndex"), count = q.I("extractcnt");
			Row row = m_Tables.Find("RNT", rune);
			int grade = row == null ? 1 : row.Int("PROB_GRP", 1);
			long price = (long)grade * grade * 1000000L * count;
			if (count <= 0 || q.U.Count(q.U.Rune, rune) < count || q.U.Gold < price) return Code("1");
			q.U.Add(q.U.Rune, rune, -count);
			q.U.Gold -= price;
			int got = grade * grade * grade * grade * count;
			q.U.Add(q.U.Mat, RuneStone, got);
			return Code("2", "", rune, q.U.Count(q.U.Rune, rune), q.U.Gold, got, q.U.Count(q.U.Mat, RuneStone));
		});
		Register("addpetexp", q =>
		{
			// Feeding runes to the pets costs grade^2 * 1,000,000 gold a rune and gives 0.1, 10 or 100 pet exp a rune of
			// grade 1, 2 or 3 (RNT PROB_GRP), as PetExpRuneWindow shows.
			int rune = q.I("RuneIndex"), count = q.I("extractcnt");
			Row row = m_Tables.Find("RNT", rune);
			int grade = row == null ? 1 : row.Int("PROB_GRP", 1);
			long price = (long)grade * grade * 1000000L * count;
			if (count <= 0 || q.U.Count(q.U.Rune, rune) < count || q.U.Gold < price) return Code("2");
			q.U.Add(q.U.Rune, rune, -count);
			q.U.Gold -= price;
			q.U.PetExp += (grade == 1 ? 0.1f : grade == 2 ? 10f : grade == 3 ? 100f : 0f) * count;
			return Ok("", rune, q.U.Count(q.U.Rune, rune), q.U.Gold, q.U.PetExp);
		});
		Register("settingrune", q =>
		{
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			int rune = q.I("SelectedRuneIndex");
			int slot = h == null ? -1 : Array.IndexOf(h.Runes, -1);
			if (slot < 0 || q.U.Count(q.U.Rune, rune) <= 0) return Code("2");
			q.U.Add(q.U.Rune, rune, -1);
			h.Runes[slot] = rune;
			return Ok("", h.Uid, Csv(h.Runes));
		});
		Register("removerune", q =>
		{
			// Taking a rune out costs 50, 500 or 1500 jewels by its class (RNT RUNE_TYPE 1-3), as MessageBoxManager asks.
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			int slot = q.I("RemoveSlotIndex");
			if (h == null || slot < 0 || slot >= h.Runes.Length || h.Runes[slot] < 0) return Code("2");
			int rune = h.Runes[slot], type = RuneType(m_Tables.Find("RNT", rune));
			long price = type == 1 ? 50 : type == 2 ? 500 : type == 3 ? 1500 : 0;
			if (q.U.Jewel < price) return Code("2");
			q.U.Jewel -= price;
			q.U.Add(q.U.Rune, rune, 1);
			h.Runes[slot] = -1;
			return Ok("", h.Uid, Csv(h.Runes), q.U.Jewel, rune);
		});
		Register("runeslotunlock", q =>
		{
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			int slot = q.I("UnlockSlotIndex");
			long price = 100000L * slot;
			if (h == null || slot < 0 || slot >= h.Runes.Length || h.Runes[slot] != -2 || q.U.Gold < price) return Code("2");
			q.U.Gold -= price;
			h.Runes[slot] = -1;
			return Ok("", h.Uid, Csv(h.Runes), q.U.Gold);
		});
		Register("enchantrune", q =>
		{
			// The REP row of the rune's class (TYPE = RUNE_TYPE - 1) and next LEVEL costs GOLD_PER enchant stones and
			// ORI_RUNE_PER jewels; FAILRURE_PER percent of the tries turn the rune into the RNT row of the same effect and
			// class one level up.
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			int slot = q.I("EnchantRuneSlotIndex");
			Row rune = h == null || slot < 0 || slot >= h.Runes.Length || h.Runes[slot] < 0 ? null : m_Tables.Find("RNT", h.Runes[slot]);
			if (rune == null) return Code("2");
			int type = RuneType(rune), level = rune.Int("LEVEL", 0);
			Row rep = m_Tables.Rows("REP").FirstOrDefault(r => r.Int("TYPE") == type - 1 && r.Int("LEVEL") == level + 1);
			Row next = m_Tables.Rows("RNT").FirstOrDefault(r => r.Int("RUNE_EFFECT_INDEX") == rune.Int("RUNE_EFFECT_INDEX") && RuneType(r) == type && r.Int("LEVEL") == level + 1);
			if (rep == null || next == null || q.U.EStone < rep.Int("GOLD_PER", 0) || q.U.Jewel < rep.Int("ORI_RUNE_PER", 0)) return Code("2");
			q.U.EStone -= rep.Int("GOLD_PER", 0);
			q.U.Jewel -= rep.Int("ORI_RUNE_PER", 0);
			bool ok = Rand(0, 100) < rep.Int("FAILRURE_PER", 0);
			if (ok) h.Runes[slot] = next.Key;
			return Ok("", h.Uid, Csv(h.Runes), q.U.Jewel, q.U.EStone, ok ? 1 : 0, h.Runes[slot]);
		});
		Register("enchantweapon", q =>
		{
			// A hero holds its special weapon as the SWT row of the weapon's level. The WEP row of the next level costs
			// WS_GOLD enchant stones and NEED_COUNT jewels; WS_PROB percent of the tries move to the SWT row of the same
			// TYPE one level up.
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			Row weapon = h == null || h.Weapon < 0 ? null : m_Tables.Find("SWT", h.Weapon);
			int level = weapon == null ? 0 : weapon.Int("LEVEL", 0);
			Row wep = m_Tables.Rows("WEP").FirstOrDefault(r => r.Int("WS_CLASS") == 0 && r.Int("LEVEL") == level + 1);
			Row next = weapon == null ? null : m_Tables.Rows("SWT").FirstOrDefault(r => r.Int("TYPE") == weapon.Int("TYPE") && r.Int("LEVEL") == level + 1);
			if (wep == null || next == null || q.U.EStone < wep.Int("WS_GOLD", 0) || q.U.Jewel < wep.Int("NEED_COUNT", 0)) return Code("2");
			q.U.EStone -= wep.Int("WS_GOLD", 0);
			q.U.Jewel -= wep.Int("NEED_COUNT", 0);
			bool ok = Rand(0, 100) < wep.Int("WS_PROB", 0);
			if (ok) h.Weapon = next.Key;
			return Ok("", h.Uid, h.Weapon, q.U.Jewel, q.U.EStone, ok ? 1 : 0);
		});
		Register("settingspecialweapon", q =>
		{
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			int weapon = q.I("SelectedWeaponIndex");
			if (h == null || h.Weapon >= 0 || q.U.Count(q.U.Weapon, weapon) <= 0) return Code("2");
			q.U.Add(q.U.Weapon, weapon, -1);
			h.Weapon = weapon;
			return Ok("", h.Uid, h.Weapon);
		});
		Register("removespecialweapon", q =>
		{
			// 1500 jewels, as MessageBoxManager asks.
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			if (h == null || h.Weapon < 0 || q.U.Jewel < 1500) return Code("2");
			q.U.Jewel -= 1500;
			int weapon = h.Weapon;
			q.U.Add(q.U.Weapon, weapon, 1);
			h.Weapon = -1;
			h.WeaponLv = 0;
			return Ok("", h.Uid, q.U.Jewel, weapon);
		});
		Register("extractweapon", q =>
		{
			// 100,000,000 gold a weapon, which gives 1 to 100 enchant stones.
			int weapon = q.I("SpecialWeaponIndex"), count = q.I("extractcnt");
			long price = 100000000L * count;
			if (count <= 0 || q.U.Count(q.U.Weapon, weapon) < count || q.U.Gold < price) return Code("1");
			q.U.Add(q.U.Weapon, weapon, -count);
			q.U.Gold -= price;
			int got = Enumerable.Range(0, count).Sum(_ => Rand(1, 101));
			q.U.EStone += got;
			return Code("2", "", weapon, q.U.Count(q.U.Weapon, weapon), q.U.Gold, got, q.U.EStone);
		});

		// Pets: the level of each category (0 locked).
		Register("unlockpet", q =>
		{
			// A pet category (PET PET_TYPE) is bought at level 1 for that row's NEED_DIA jewels once the pets' level
			// (the PLT row the pet exp reached) is at its SKILL_CHANCE.
			int pet = q.I("PetCategoryIndex");
			Row row = PetRow(pet, 1);
			if (row == null || q.U.Count(q.U.PetLevel, pet) > 0 || PetLevel(q.U.PetExp) < row.Int("SKILL_CHANCE", 0) || q.U.Jewel < row.Int("NEED_DIA", 0)) return Code("2");
			q.U.Jewel -= row.Int("NEED_DIA", 0);
			q.U.PetLevel[pet] = 1;
			return Ok("", pet, q.U.Jewel);
		});
		Register("enchantpet", q =>
		{
			// Strengthening a bought pet costs the 1,000 jewels that PetWindow shows and succeeds one time in two, up to
			// the last level the table has (PetWindow shows 10).
			const int price = 1000;
			int pet = q.I("PetCategoryIndex"), level = q.U.Count(q.U.PetLevel, pet);
			if (level <= 0 || PetRow(pet, level + 1) == null || q.U.Jewel < price) return Code("2");
			q.U.Jewel -= price;
			bool ok = Rand(0, 2) == 0;
			if (ok) q.U.Add(q.U.PetLevel, pet, 1);
			return Ok("", pet, q.U.Jewel, ok ? 1 : 0, q.U.Count(q.U.PetLevel, pet));
		});

		// Farm: 16 plots. A plant (FAT row: CATEGORY minutes to grow, RESULT_ITEM_INDEX its seed) takes one seed and is ripe
		// after its minutes on the server's clock.
		Register("getfarminfo", q => Recs("1", X(q.U).Farm.Select(p => Rec("", p.Key, p.Value.Plant, p.Value.Gold, (double)(Clock() - p.Value.Start)))));
		Register("setplant", q =>
		{
			// The plot's gold is half what the seed list shows (grade * minutes * 100 + the seed's sale price * 10): the plot
			// shows twice its gold, and the harvest gives twice.
			int plot = q.I("FarmArrayIndex"), plant = q.I("SetPlantIndex");
			Row row = m_Tables.Find("FAT", plant);
			int seed = row == null ? -1 : row.Int("RESULT_ITEM_INDEX");
			if (plot < 0 || plot >= 16 || X(q.U).Farm.ContainsKey(plot) || m_Tables.Unknown("FAT", plant) || (row != null && q.U.Count(q.U.Mat, seed) <= 0)) return Code("2");
			if (row != null) q.U.Add(q.U.Mat, seed, -1);
			int minutes = row == null ? 1 : row.Int("CATEGORY", 1);
			int gold = (MaterialGrade(seed) * minutes * 100 + SellPrice(seed) * 10) / 2;
			Plot p = X(q.U).Farm[plot] = new Plot { Plant = plant, Start = Clock(), Gold = gold, Minutes = minutes };
			return Ok("", plot, p.Plant, p.Gold);
		});
		Register("cancelplant", q => X(q.U).Farm.Remove(q.I("FarmArrayIndex")) ? Ok("", q.I("FarmArrayIndex")) : Code("2"));
		Register("getcompleteplantreward", q =>
		{
			int plot = q.I("FarmArrayIndex");
			if (!X(q.U).Farm.TryGetValue(plot, out Plot p) || Clock() - p.Start < p.Minutes * 60L) return Code("2");
			X(q.U).Farm.Remove(plot);
			q.U.Gold += p.Gold * 2;
			return Ok("", plot, q.U.Gold);
		});

		// Mining: krypton and tickets accumulate with time since the last collection, on the server's clock.
		Register("getminingkriptonite", q =>
		{
			// The mined krypton (one per KryptonMinutes, 48 at most) is collected; the time toward the next one stays.
			Extra x = X(q.U);
			long mined = Math.Min(48, (Clock() - x.MinedKrypton) / (KryptonMinutes * 60));
			if (mined <= 0) return Code("2");
			x.MinedKrypton = Math.Max(x.MinedKrypton + mined * KryptonMinutes * 60, Clock() - KryptonMinutes * 60 + 1);
			q.U.Krypton += mined;
			return Ok("", MiningSeconds(x.MinedKrypton), q.U.Krypton, mined);
		});
		Register("getminingTicket", q =>
		{
			// Each full TicketMinutes since the last collection gives a raid ticket and a password chest key; the
			// first field counts what this collection gave, in the order of the totals that follow.
			Extra x = X(q.U);
			long rounds = (Clock() - x.MinedTicket) / (TicketMinutes * 60);
			if (rounds <= 0) return Code("2");
			x.MinedTicket = Clock();
			q.U.Ticket += rounds;
			q.U.PwChest += rounds;
			return Ok(Csv(new[] { 0, rounds, rounds, 0 }), q.U.Gold, q.U.PwChest, q.U.Ticket, q.U.Jewel);
		});
		Register("goldtoticket", q =>
		{
			int count = q.I("BuyTicketCnt");
			if (count <= 0 || q.U.Gold < 5000L * count) return Code("2");
			q.U.Gold -= 5000L * count;
			q.U.Ticket += count;
			return Ok("", q.U.Gold, q.U.Ticket, count);
		});
		Register("trycardgame", q =>
		{
			// One card of three (BattingNum 0-2 picks one) wins 1,000,000 gold; the others lose the stake. Only the game
			// the last stage clear offered, once.
			long stake = q.L("BattingGold");
			int card = q.I("BattingNum");
			if (!X(q.U).CardGame || stake <= 0 || q.U.Gold < stake || card < 0 || card > 2) return Code("2");
			X(q.U).CardGame = false;
			bool win = Rand(0, 3) == card;
			q.U.Gold += win ? 1000000 : -stake;
			return Ok("", win ? 1 : 0, q.U.Gold, win ? 1000000 : stake);
		});

		// Password chest: a secret of four digits; each try is marked 2 (right place), 1 (elsewhere), 0 (absent).
		Register("startpasswordchest", q =>
		{
			int tries = q.I("MaxTryCnt");
			if (q.U.PwChest <= 0 || !PasswordChestGold.ContainsKey(tries)) return Code("2");
			q.U.PwChest--;
			Extra x = X(q.U);
			x.Secret = Enumerable.Range(0, 4).Select(_ => Rand(0, 10)).ToArray();
			x.Tries = 0;
			x.MaxTries = tries;
			x.ChestOpen = true;
			return Ok("", q.U.PwChest, x.MaxTries - x.Tries, x.MaxTries);
		});
		Register("trypasswordchest", q =>
		{
			// The gold of the chest (by its tries, as PasswordChestWindowManager shows) is sent by mail when the password is found.
			Extra x = X(q.U);
			List<int> guess = q.Ints("ClientPassword");
			if (!x.ChestOpen || guess.Count != 4 || x.Tries >= x.MaxTries) return Code("2");
			x.Tries++;
			int[] marks = guess.Select((g, i) => g == x.Secret[i] ? 2 : (x.Secret.Contains(g) ? 1 : 0)).ToArray();
			bool hit = marks.All(m => m == 2);
			int reward = PasswordChestGold[x.MaxTries];
			if (hit || x.Tries >= x.MaxTries) x.ChestOpen = false;
			if (hit) SendMail(q.U, "PasswordChestReward", "PasswordChest", 2, reward, Fmt(reward));
			return Ok("", hit ? 0 : x.MaxTries - x.Tries, Csv(guess.Concat(marks)), hit ? 1 : 0, reward);
		});

		// Mail
		// [0] the sender's nickname, [1] the date the mail box shows.
		Register("getmaillist", q => Recs("1", X(q.U).Mails.Select(m => Rec(m.From, DateTimeOffset.FromUnixTimeSeconds(m.Time).ToLocalTime().ToString("yyyy-MM-dd HH:mm", Inv), m.Text, m.Type, m.Kind, m.Amount, m.Id, m.Value))));
		Register("getmailboxreward", q =>
		{
			List<int> ids = q["MailUniqueIndexArray"].Split(',').Where(s => int.TryParse(s, out _)).Select(int.Parse).ToList();
			List<Mail> mails = X(q.U).Mails.Where(m => ids.Contains(m.Id)).ToList();
			if (mails.Count == 0) return Code("2");
			foreach (Mail m in mails)
			{
				if (m.Kind == 0) q.U.Jewel += m.Amount;
				else if (m.Kind == 1) q.U.Medal += m.Amount;
				else if (m.Kind == 2) q.U.Gold += m.Amount;
				else q.U.Ticket += m.Amount;
				X(q.U).Mails.Remove(m);
			}
			return Ok("", q.U.Jewel, q.U.Medal, q.U.Gold, q.U.Ticket, Csv(mails.Select(m => m.Id)));
		});

		// Day quests (DQT rows): each counts the stages the user cleared today (CountDayQuests) up to NEED_COUNT; the
		// reward is REWARD_CNT of RESULT_ITEM_INDEX (0 gold, 1 jewels, 2 enchant stones), once a day. "1": not claimable.
		Register("getdayqueststate", q => Ok("", PerRow("DQT", i => DayQuests(q.U).QuestCount.TryGetValue(i, out int c) ? c : 0), PerRow("DQT", i => q.U.QuestDone.Contains(i) ? 1 : 0)));
		Register("getquestreward", q =>
		{
			int index = q.I("DayQuestIndex");
			Row row = m_Tables.Find("DQT", index);
			if (q.U.QuestDone.Contains(index) || m_Tables.Unknown("DQT", index)) return Code("1");
			int count = DayQuests(q.U).QuestCount.TryGetValue(index, out int c) ? c : 0;
			if (row != null && count < row.Int("NEED_COUNT", 1)) return Code("1");
			q.U.QuestDone.Add(index);
			int amount = row == null ? 10 : row.Int("REWARD_CNT", 10);
			switch (row == null ? 1 : row.Int("RESULT_ITEM_INDEX", 1))
			{
			case 0: q.U.Gold += amount; break;
			case 2: q.U.EStone += amount; break;
			default: q.U.Jewel += amount; break;
			}
			return Code("2", "", q.U.Jewel, q.U.Medal, q.U.Gold, q.U.Ticket, q.U.EStone, PerRow("DQT", i => q.U.QuestDone.Contains(i) ? 1 : 0));
		});
		Register("geteventruby", q =>
		{
			// The event's code (the one EventCodeWindow lets through) gives 100 jewels, once a user.
			string code = Clean(q["Code"]).Trim();
			if (!EventCodes.Contains(code)) return Code("0");
			if (!X(q.U).Once.Add("code:" + code)) return Code("4");
			q.U.Jewel += 100;
			return Ok("", q.U.Jewel);
		});
	}

	/// <summary>The equipment or costume row one tier below (same category and ARMOR_POS); null for tier 0.</summary>
	Row TierBelow(Row row)
	{
		return m_Tables.Rows("MIX").FirstOrDefault(r => r.Int("MIX_CATEGORY_ID") == row.Int("MIX_CATEGORY_ID") && r.Int("ARMOR_POS") == row.Int("ARMOR_POS")
			&& r.Int("MIX_SORT_INDEX") == row.Int("MIX_SORT_INDEX") - 1);
	}

	/// <summary>Whether the user owns an equipment or costume row: made, or the first princess costume, which every princess wears.</summary>
	bool OwnsMix(User u, Row row)
	{
		return u.Count(u.Made, row.Key) > 0 || (row.Int("MIX_CATEGORY_ID") == 5 && row.Int("MIX_SORT_INDEX") == 0);
	}

	/// <summary>Tier 0 can always be made; a higher tier only when the tier below is owned.</summary>
	bool HasTierBelow(User u, Row row)
	{
		Row below = TierBelow(row);
		return row.Int("MIX_SORT_INDEX") == 0 || (below != null && OwnsMix(u, below));
	}

	static readonly HashSet<string> EventCodes = new HashSet<string> { "lanvotix" };

	Row PetRow(int category, int level) { return m_Tables.Rows("PET").FirstOrDefault(r => r.Int("PET_TYPE") == category && r.Int("PET_SUBTYPE") == level); }

	/// <summary>The pets' level: the last PLT row whose NEED_EXP the pet exp reached (0 below the first).</summary>
	int PetLevel(float exp) { return m_Tables.Rows("PLT").Where(r => exp >= r.Int("NEED_EXP")).Select(r => r.Key).DefaultIfEmpty(0).Last(); }

	string MakeRunes(Req q, int count, bool premium)
	{
		if (count <= 0 || (premium ? q.U.Jewel < 50L * count : (q.U.Gold < 1000000L * count || q.U.Count(q.U.Mat, RuneStone) < 10 * count))) return Code("2");
		if (premium) q.U.Jewel -= 50L * count;
		else { q.U.Gold -= 1000000L * count; q.U.Add(q.U.Mat, RuneStone, -10 * count); }
		List<int> pool = NewRunes();
		List<int> made = Enumerable.Range(0, count).Select(_ => pool[Rand(0, pool.Count)]).ToList();
		foreach (int r in made) q.U.Add(q.U.Rune, r, 1);
		long money = premium ? q.U.Jewel : q.U.Gold;
		if (count == 1 && q["select"].IndexOf("multi", StringComparison.OrdinalIgnoreCase) < 0) return Ok("", made[0], money);
		return Ok("", PerRow("RNT", i => q.U.Count(q.U.Rune, i)), count, money);
	}
}
