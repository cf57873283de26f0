// Stand-in for the PHP game server: materials, making, runes, special weapons, pets, farm, mining,
// refining, tickets, the card game, the password chest, mail, quests and event codes.
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
	const int RuneStone = 108;   // the material that rune making takes and rune extraction gives

	sealed class Mail { public int Id; public long Time; public string Text = "", Type = "Mail", Value = ""; public int Kind, Amount; }
	sealed class Plot { public int Plant, Gold, Minutes; public long Start; }
	sealed class Extra
	{
		public readonly List<Mail> Mails = new List<Mail>();
		public readonly Dictionary<int, Plot> Farm = new Dictionary<int, Plot>();
		public readonly HashSet<string> Once = new HashSet<string>();   // event codes used, rewards taken
		public string LastSiege = "server";
		public long MinedKrypton = Now(), MinedTicket = Now();
		public int[] Secret; public int Tries, MaxTries; public bool ChestOpen;
		public Dictionary<int, int> QuestCount = new Dictionary<int, int>();
	}
	readonly Dictionary<User, Extra> m_Extra = new Dictionary<User, Extra>();
	int m_NextMail = 1;

	Extra X(User u) { if (!m_Extra.TryGetValue(u, out Extra x)) m_Extra[u] = x = new Extra(); return x; }

	/// <summary>Puts a mail in a user's box; kind: 0 jewel, 1 medal, 2 gold, 3 raid ticket.</summary>
	void SendMail(User to, string type, string text, int kind, int amount, string value = "")
	{
		X(to).Mails.Add(new Mail { Id = m_NextMail++, Time = Now(), Type = type, Text = Clean(text), Kind = kind, Amount = amount, Value = Clean(value) });
	}

	List<int> RuneIndices() { List<int> r = m_Tables.Indices("RNT"); return r.Count > 0 ? r : Enumerable.Range(0, 10).ToList(); }

	void RegisterItems()
	{
		Register("makingitem", q =>
		{
			int mix = q.I("MIXIndex"), count = Math.Max(1, q.I("MakingCnt"));
			string[] row = m_Tables.Rows("MIX").FirstOrDefault(r => Tables.Int(r, 0, -1) == mix);
			long price = (row == null ? 10000 : Tables.Int(row, 3, 10000)) * (long)count;
			if ((row == null && m_Tables.Count("MIX") > 0) || q.U.Gold < price) return Code("1");
			q.U.Gold -= price;
			q.U.Add(q.U.Made, mix, count);
			return Code("2", "", q.U.Gold, PerRow("MIX", i => q.U.Count(q.U.Made, i)));
		});
		Register("sellmaterial", q =>
		{
			int mit = q.I("MITIndex"), count = q.I("sellcnt");
			if (count <= 0 || q.U.Count(q.U.Mat, mit) < count) return Code("1");
			q.U.Add(q.U.Mat, mit, -count);
			q.U.Gold += 100L * count;
			return Code("2", "", count, q.U.Count(q.U.Mat, mit), q.U.Gold, 0);
		});
		Register("refining", q =>
		{
			// Refining turns a material into jewels, one each, for 1000 gold times the material's grade (MIT column 1).
			int mit = q.I("MITIndex"), count = q.I("UseKryptoniteCnt");
			string[] row = m_Tables.Rows("MIT").FirstOrDefault(r => Tables.Int(r, 0, -1) == mit);
			long price = 1000L * (row == null ? 1 : Math.Max(1, Tables.Int(row, 1, 1))) * count;
			if (count <= 0 || q.U.Count(q.U.Mat, mit) < count || q.U.Gold < price) return Code("2");
			q.U.Add(q.U.Mat, mit, -count);
			q.U.Gold -= price;
			q.U.Jewel += count;
			return Ok("", count, PerRow("MIT", i => 0), price, q.U.Jewel, q.U.Gold);
		});
		Register("sellsummonstone", q =>
		{
			int tier = q.I("SummonStoneIndex"), count = q.I("sellcnt");
			if (count <= 0 || q.U.Count(q.U.Stone, tier) < count) return Code("1");
			q.U.Add(q.U.Stone, tier, -count);
			q.U.Gold += 1000L * (tier + 1) * count;
			return Code("2", "", q.U.Gold, Stones(q.U), tier, count, q.U.Count(q.U.Stone, tier));
		});

		// Runes: made for 10 rune stones and 1,000,000 gold (or 50 jewel) each.
		Register("makerune", q => MakeRunes(q, 1, false));
		Register("makerunemulti", q => MakeRunes(q, q.I("MakeCnt"), false));
		Register("makepremiumrune", q => MakeRunes(q, 1, true));
		Register("makepremiumrunemulti", q => MakeRunes(q, q.I("MakeCnt"), true));
		Register("extractrune", q =>
		{
			int rune = q.I("RuneIndex"), count = q.I("extractcnt"), grade = Math.Max(1, q.I("runegrade"));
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
			int rune = q.I("RuneIndex"), count = q.I("extractcnt"), grade = Math.Max(1, q.I("runegrade"));
			if (count <= 0 || q.U.Count(q.U.Rune, rune) < count) return Code("2");
			q.U.Add(q.U.Rune, rune, -count);
			q.U.PetExp += 10f * grade * count;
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
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			int slot = q.I("RemoveSlotIndex");
			long price = 10L * Math.Max(1, q.I("RuneGrade"));
			if (h == null || slot < 0 || slot >= h.Runes.Length || h.Runes[slot] < 0 || q.U.Jewel < price) return Code("2");
			int rune = h.Runes[slot];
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
			// 10 enchant stones a try; half of the tries raise the rune to the next rune row.
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			int slot = q.I("EnchantRuneSlotIndex");
			if (h == null || slot < 0 || slot >= h.Runes.Length || h.Runes[slot] < 0 || q.U.EStone < 10) return Code("2");
			q.U.EStone -= 10;
			List<int> runes = RuneIndices();
			int next = runes.IndexOf(h.Runes[slot]) + 1;
			bool ok = next > 0 && next < runes.Count && Rand(0, 2) == 0;
			if (ok) h.Runes[slot] = runes[next];
			return Ok("", h.Uid, Csv(h.Runes), q.U.Jewel, q.U.EStone, ok ? 1 : 0, h.Runes[slot]);
		});
		Register("enchantweapon", q =>
		{
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			if (h == null || h.Weapon < 0 || q.U.EStone < 10) return "0\n";
			q.U.EStone -= 10;
			bool ok = Rand(0, 2) == 0;
			if (ok) h.WeaponLv++;
			return Ok("", h.Uid, h.WeaponLv, q.U.Jewel, q.U.EStone, ok ? 1 : 0);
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
			Hero h = q.U.Find(q.I("TargetCharUniqueIndex"));
			if (h == null || h.Weapon < 0 || q.U.Jewel < 50) return Code("2");
			q.U.Jewel -= 50;
			int weapon = h.Weapon;
			q.U.Add(q.U.Weapon, weapon, 1);
			h.Weapon = -1;
			h.WeaponLv = 0;
			return Ok("", h.Uid, q.U.Jewel, weapon);
		});
		Register("extractweapon", q =>
		{
			int weapon = q.I("SpecialWeaponIndex"), count = q.I("extractcnt");
			long price = 100000000L * count;
			if (count <= 0 || q.U.Count(q.U.Weapon, weapon) < count || q.U.Gold < price) return Code("1");
			q.U.Add(q.U.Weapon, weapon, -count);
			q.U.Gold -= price;
			q.U.EStone += 100 * count;
			return Code("2", "", weapon, q.U.Count(q.U.Weapon, weapon), q.U.Gold, 100 * count, q.U.EStone);
		});

		// Pets: the level of each category (0 locked).
		Register("unlockpet", q =>
		{
			int pet = q.I("PetCategoryIndex");
			long price = Math.Max(0, q.L("NeedRuby"));
			if (q.U.Count(q.U.PetLevel, pet) > 0 || q.U.Jewel < price) return Code("2");
			q.U.Jewel -= price;
			q.U.PetLevel[pet] = 1;
			return Ok("", pet, q.U.Jewel);
		});
		Register("enchantpet", q =>
		{
			int pet = q.I("PetCategoryIndex");
			if (q.U.Count(q.U.PetLevel, pet) <= 0 || q.U.Jewel < 100) return Code("2");
			q.U.Jewel -= 100;
			bool ok = Rand(0, 2) == 0;
			if (ok) q.U.Add(q.U.PetLevel, pet, 1);
			return Ok("", pet, q.U.Jewel, ok ? 1 : 0, q.U.Count(q.U.PetLevel, pet));
		});

		// Farm: 16 plots. A plant (FAT row: index, -, minutes to grow, seed material) takes one seed and is ripe after its minutes.
		Register("getfarminfo", q => Recs("1", X(q.U).Farm.Select(p => Rec("", p.Key, p.Value.Plant, p.Value.Gold, (double)(Now() - p.Value.Start)))));
		Register("setplant", q =>
		{
			int plot = q.I("FarmArrayIndex"), plant = q.I("SetPlantIndex");
			string[] row = m_Tables.Rows("FAT").FirstOrDefault(r => Tables.Int(r, 0, -1) == plant);
			int seed = row == null ? -1 : Tables.Int(row, 3, -1);
			if (plot < 0 || plot >= 16 || X(q.U).Farm.ContainsKey(plot) || (m_Tables.Count("FAT") > 0 && (row == null || q.U.Count(q.U.Mat, seed) <= 0))) return Code("2");
			if (row != null) q.U.Add(q.U.Mat, seed, -1);
			int minutes = row == null ? 1 : Tables.Int(row, 2, 1);
			Plot p = X(q.U).Farm[plot] = new Plot { Plant = plant, Start = Now(), Gold = 50 * Math.Max(1, minutes), Minutes = minutes };
			return Ok("", plot, p.Plant, p.Gold);
		});
		Register("cancelplant", q => X(q.U).Farm.Remove(q.I("FarmArrayIndex")) ? Ok("", q.I("FarmArrayIndex")) : Code("2"));
		Register("getcompleteplantreward", q =>
		{
			int plot = q.I("FarmArrayIndex");
			if (!X(q.U).Farm.TryGetValue(plot, out Plot p) || Now() - p.Start < p.Minutes * 60L) return Code("2");
			X(q.U).Farm.Remove(plot);
			q.U.Gold += p.Gold * 2;
			return Ok("", plot, q.U.Gold);
		});

		// Mining: krypton and tickets accumulate with time since the last collection.
		Register("getminingkriptonite", q =>
		{
			long minutes = (Now() - X(q.U).MinedKrypton) / 60;
			if (minutes <= 0) return Code("2");
			X(q.U).MinedKrypton = Now();
			q.U.Krypton += minutes;
			return Ok("", (double)Now(), q.U.Krypton, minutes);
		});
		Register("getminingTicket", q =>
		{
			long hours = (Now() - X(q.U).MinedTicket) / 3600;
			if (hours <= 0) return Code("2");
			X(q.U).MinedTicket = Now();
			q.U.Ticket += hours;
			q.U.PwChest += hours / 4;
			return Ok("", q.U.Gold, q.U.PwChest, q.U.Ticket, q.U.Jewel);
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
			// One card of three wins 1,000,000 gold; the others lose the stake.
			long stake = q.L("BattingGold");
			if (stake <= 0 || q.U.Gold < stake) return Code("2");
			bool win = Rand(0, 3) == 0;
			q.U.Gold += win ? 1000000 : -stake;
			return Ok("", win ? 1 : 0, q.U.Gold, win ? 1000000 : stake);
		});

		// Password chest: a secret of four digits; each try is marked 2 (right place), 1 (elsewhere), 0 (absent).
		Register("startpasswordchest", q =>
		{
			if (q.U.PwChest <= 0) return Code("2");
			q.U.PwChest--;
			Extra x = X(q.U);
			x.Secret = Enumerable.Range(0, 4).Select(_ => Rand(0, 10)).ToArray();
			x.Tries = 0;
			x.MaxTries = Math.Max(1, q.I("MaxTryCnt"));
			x.ChestOpen = true;
			return Ok("", q.U.PwChest, x.Tries, x.MaxTries);
		});
		Register("trypasswordchest", q =>
		{
			Extra x = X(q.U);
			List<int> guess = q.Ints("ClientPassword");
			if (!x.ChestOpen || guess.Count != 4 || x.Tries >= x.MaxTries) return Code("2");
			x.Tries++;
			int[] marks = guess.Select((g, i) => g == x.Secret[i] ? 2 : (x.Secret.Contains(g) ? 1 : 0)).ToArray();
			bool hit = marks.All(m => m == 2);
			int reward = 10 * (x.MaxTries - x.Tries + 1);
			if (hit)
			{
				x.ChestOpen = false;
				SendMail(q.U, "PasswordChestReward", "PasswordChest", 0, reward);
			}
			return Ok("", x.MaxTries - x.Tries, Csv(guess.Concat(marks)), hit ? 1 : 0, reward);
		});

		// Mail
		Register("getmaillist", q => Recs("1", X(q.U).Mails.Select(m => Rec(m.Id, m.Time, m.Text, m.Type, m.Kind, m.Amount, m.Id, m.Value))));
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

		// Day quests (DQT rows: index, category, need count, reward count): the reward is jewels.
		Register("getdayqueststate", q => Ok("", PerRow("DQT", i => X(q.U).QuestCount.TryGetValue(i, out int c) ? c : 0), PerRow("DQT", i => q.U.QuestDone.Contains(i) ? 1 : 0)));
		Register("getquestreward", q =>
		{
			int index = q.I("DayQuestIndex");
			string[] row = m_Tables.Rows("DQT").FirstOrDefault(r => Tables.Int(r, 0, -1) == index);
			if (q.U.QuestDone.Contains(index) || (row == null && m_Tables.Count("DQT") > 0)) return Code("1");
			q.U.QuestDone.Add(index);
			q.U.Jewel += row == null ? 10 : Tables.Int(row, 3, 10);
			return Code("2", "", q.U.Jewel, q.U.Medal, q.U.Gold, q.U.Ticket, q.U.EStone, PerRow("DQT", i => q.U.QuestDone.Contains(i) ? 1 : 0));
		});
		Register("geteventruby", q =>
		{
			string code = Clean(q["Code"]).Trim();
			if (code.Length == 0) return Code("0");
			if (!X(q.U).Once.Add("code:" + code)) return Code("4");
			q.U.Jewel += 100;
			return Ok("", q.U.Jewel);
		});
	}

	string MakeRunes(Req q, int count, bool premium)
	{
		if (count <= 0 || (premium ? q.U.Jewel < 50L * count : (q.U.Gold < 1000000L * count || q.U.Count(q.U.Mat, RuneStone) < 10 * count))) return Code("2");
		if (premium) q.U.Jewel -= 50L * count;
		else { q.U.Gold -= 1000000L * count; q.U.Add(q.U.Mat, RuneStone, -10 * count); }
		List<int> pool = RuneIndices();
		List<int> made = Enumerable.Range(0, count).Select(_ => pool[Rand(0, pool.Count)]).ToList();
		foreach (int r in made) q.U.Add(q.U.Rune, r, 1);
		long money = premium ? q.U.Jewel : q.U.Gold;
		if (count == 1 && q["select"].IndexOf("multi", StringComparison.OrdinalIgnoreCase) < 0) return Ok("", made[0], money);
		return Ok("", PerRow("RNT", i => q.U.Count(q.U.Rune, i)), count, money);
	}
}
