/*
 * Holds one combat unit's stats as anti-cheat obscured values, mostly in pairs of a starting Base
 * value and a final value, and computes them in two stages. SetDefaultState stores the unit's
 * inventory data, ally flag and party slot, picks a level from the current stage and the unit's
 * Kind, sets Base values by army, and then scales them by stage type and boss flag. It ends by
 * calling Reset, which copies the Base values into the final fields, adds army buffs, buff slots,
 * runes, special weapon, passive, the party's pet and party members' ally passives, and then
 * refills HP. Reset reads CharData, m_IsAlly and m_PartyIndex, so SetDefaultState must run first;
 * the properties at the end are alternate names over the same fields.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class CharStateValue
{
	/// <summary>
	/// Neither SetDefaultState nor Reset assigns this, so it stays 2 unless a caller writes it;
	/// Reset copies it into SkillCoolTime, which runes, the special weapon and passives then lower.
	/// </summary>
	public ObscuredFloat BaseSkillCoolTime = (ObscuredFloat)2f;

	/// <summary>
	/// CriticalDamage restarts from this value on every Reset; each CriticalDamageUp source adds
	/// value / 100, so a rune value of 50 turns 2 into 2.5.
	/// </summary>
	public ObscuredFloat BaseCriticalDamage = (ObscuredFloat)2f;

	public ObscuredFloat AttackRange;

	public ObscuredFloat BaseAttackRange;

	public ObscuredFloat AttackSpeed;

	public ObscuredFloat BaseAttackSpeed;

	public ObscuredFloat Attack;

	public ObscuredFloat BaseAttack;

	public ObscuredFloat CriticalPercent;

	public ObscuredFloat BaseCriticalPercent;

	public ObscuredFloat SkillAttackMultiple;

	public ObscuredFloat BaseSkillAttackMultiple;

	public ObscuredInt SkillAttackCount;

	/// <summary>
	/// SetDefaultState does not set this; Reset copies whatever a caller stored (0 by default) into
	/// SkillAttackCount before runes and the weapon add to it.
	/// </summary>
	public ObscuredInt BaseSkillAttackCount;

	public ObscuredFloat SkillCoolTime;

	public ObscuredFloat SkillMP;

	public ObscuredFloat BaseSkillMP;

	public ObscuredFloat SuckbloodPercent;

	/// <summary>
	/// Like BaseSkillAttackCount, this is not set by SetDefaultState; Reset starts SuckbloodPercent
	/// from it.
	/// </summary>
	public ObscuredFloat BaseSuckbloodPercent;

	public ObscuredFloat CriticalDamage;

	public ObscuredDouble MaxHP;

	public ObscuredDouble HP;

	public ObscuredDouble BaseHP;

	public ObscuredFloat MoveSpeed;

	public ObscuredFloat BaseMoveSpeed;

	public long SkillTime;

	public CharInvenData CharData;

	public bool IsBoss;

	public ObscuredInt Level;

	/// <summary>
	/// Written only by SetDefaultState; Reset uses it to pick the side for army buff lookups, the
	/// pet slot and the party list it scans.
	/// </summary>
	private ObscuredBool m_IsAlly;

	/// <summary>
	/// Reset reads the pet at slot partyIndex for allies or 4 + partyIndex for enemies, and party
	/// members at slots partyIndex * 4 to partyIndex * 4 + 3.
	/// </summary>
	private int m_PartyIndex;

	/// <summary>
	/// Rebuilds every final stat from the Base values in a fixed order: skill table, army buffs,
	/// buff slots, runes, weapon, own passive, pet, then party passives. The pet percent bonuses
	/// come after all flat additions, so moving steps changes results.
	/// </summary>
	public void Reset()
	{
		AttackRange = BaseAttackRange;
		AttackSpeed = BaseAttackSpeed;
		Attack = BaseAttack;
		CriticalPercent = BaseCriticalPercent;
		CriticalDamage = BaseCriticalDamage;
		MoveSpeed = BaseMoveSpeed;
		MaxHP = BaseHP;
		SkillTime = 0L;
		// Slot 3 of SkillIds names the skill whose table row gives the skill multiplier and MP
		// cost; if no row is found, the four skill fields keep their previous values.
		SkillTable skillTable = Main.st_GameTableManager.Find_SKT_Table(CharData.CharTable.SkillIds[3]);
		if (skillTable != null)
		{
			BaseSkillAttackMultiple = skillTable.AttackMultiple;
			// Grade raises the multiplier by 20% of the table value per grade above 1; for example
			// AttackMultiple 150 at Grade 3 gives 150 + 1.5 * 40 = 210.
			SkillAttackMultiple = (ObscuredFloat)((float)skillTable.AttackMultiple + (float)skillTable.AttackMultiple / 100f * (((int)CharData.CharTable.Grade - 1) * 20));
			BaseSkillMP = (ObscuredFloat)Main.st_BattleManager.GetSkillNeedMP((ArmyType)CharData.CharTable.Army, skillTable);
			SkillMP = BaseSkillMP;
		}
		// Enhance adds a flat 0.02 per level on top, so Enhance 5 turns 210 into 210.1.
		SkillAttackMultiple = (ObscuredFloat)((float)SkillAttackMultiple + 0.02f * (int)CharData.Enhance);
		SkillAttackCount = BaseSkillAttackCount;
		SkillCoolTime = BaseSkillCoolTime;
		SuckbloodPercent = BaseSuckbloodPercent;
		// Army-wide buffs come from the battle manager for this side and party. Princess and Pet
		// armies match no case and get none, and only Knight gets a suckblood buff.
		switch ((ArmyType)CharData.CharTable.Army)
		{
		case ArmyType.Knight:
			Attack = (ObscuredFloat)((float)Attack + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.KnightAddATK, m_IsAlly, m_PartyIndex));
			MaxHP = (ObscuredDouble)((double)MaxHP + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.KnightAddHP, m_IsAlly, m_PartyIndex));
			CriticalPercent = (ObscuredFloat)((float)CriticalPercent + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.KnightCriticalPercentUp, m_IsAlly, m_PartyIndex));
			SkillMP = (ObscuredFloat)((float)SkillMP - Main.st_BattleManager.GetBuffStateValue(BuffArrayType.KnightSkillMpReduceValue, m_IsAlly, m_PartyIndex));
			SuckbloodPercent = (ObscuredFloat)((float)SuckbloodPercent + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.KnightSuckbloodPercent, m_IsAlly, m_PartyIndex));
			break;
		case ArmyType.Archer:
			Attack = (ObscuredFloat)((float)Attack + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.ArcherAddATK, m_IsAlly, m_PartyIndex));
			MaxHP = (ObscuredDouble)((double)MaxHP + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.ArcherAddHP, m_IsAlly, m_PartyIndex));
			CriticalPercent = (ObscuredFloat)((float)CriticalPercent + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.ArcherCriticalPercentUp, m_IsAlly, m_PartyIndex));
			SkillMP = (ObscuredFloat)((float)SkillMP - Main.st_BattleManager.GetBuffStateValue(BuffArrayType.ArcherSkillMpReduceValue, m_IsAlly, m_PartyIndex));
			break;
		case ArmyType.Magician:
			Attack = (ObscuredFloat)((float)Attack + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.MagicianAddATK, m_IsAlly, m_PartyIndex));
			MaxHP = (ObscuredDouble)((double)MaxHP + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.MagicianAddHP, m_IsAlly, m_PartyIndex));
			CriticalPercent = (ObscuredFloat)((float)CriticalPercent + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.MagicianCriticalPercentUp, m_IsAlly, m_PartyIndex));
			SkillMP = (ObscuredFloat)((float)SkillMP - Main.st_BattleManager.GetBuffStateValue(BuffArrayType.MagicianSkillMpReduceValue, m_IsAlly, m_PartyIndex));
			break;
		case ArmyType.Healer:
			Attack = (ObscuredFloat)((float)Attack + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.HealerAddATK, m_IsAlly, m_PartyIndex));
			MaxHP = (ObscuredDouble)((double)MaxHP + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.HealerAddHP, m_IsAlly, m_PartyIndex));
			CriticalPercent = (ObscuredFloat)((float)CriticalPercent + Main.st_BattleManager.GetBuffStateValue(BuffArrayType.HealerCriticalPercentUp, m_IsAlly, m_PartyIndex));
			SkillMP = (ObscuredFloat)((float)SkillMP - Main.st_BattleManager.GetBuffStateValue(BuffArrayType.HealerSkillMpReduceValue, m_IsAlly, m_PartyIndex));
			break;
		}
		// Per-character buff slots are skipped entirely in TestTower stages.
		if (Main.st_Stage.m_StageType != StageType.TestTower)
		{
			for (int i = 0; i < 4; i++)
			{
				// Four buff slots; -1 marks an empty slot. The army prefix of a buff type does not
				// matter here, so any army's AddATK raises Attack.
				int num = (int)CharData.BuffTypes[i];
				if (num == -1)
				{
					continue;
				}
				switch ((BuffArrayType)num)
				{
				case BuffArrayType.KnightAddATK:
				case BuffArrayType.ArcherAddATK:
				case BuffArrayType.MagicianAddATK:
				case BuffArrayType.HealerAddATK:
					Attack = (ObscuredFloat)((float)Attack + (int)CharData.BuffValues[i]);
					break;
				case BuffArrayType.KnightAddHP:
				case BuffArrayType.ArcherAddHP:
				case BuffArrayType.MagicianAddHP:
				case BuffArrayType.HealerAddHP:
					MaxHP = (ObscuredDouble)((double)MaxHP + (int)CharData.BuffValues[i]);
					break;
				case BuffArrayType.KnightCriticalPercentUp:
				case BuffArrayType.ArcherCriticalPercentUp:
				case BuffArrayType.MagicianCriticalPercentUp:
				case BuffArrayType.HealerCriticalPercentUp:
					// Critical buff values count at half, and the value is cast to int first, so
					// 15 gives +7.5.
					CriticalPercent = (ObscuredFloat)((float)CriticalPercent + (int)CharData.BuffValues[i] / 2f);
					break;
				case BuffArrayType.KnightSkillMpReduceValue:
				case BuffArrayType.ArcherSkillMpReduceValue:
				case BuffArrayType.MagicianSkillMpReduceValue:
				case BuffArrayType.HealerSkillMpReduceValue:
					SkillMP = (ObscuredFloat)((float)SkillMP - (int)CharData.BuffValues[i]);
					break;
				case BuffArrayType.KnightSuckbloodPercent:
					SuckbloodPercent = (ObscuredFloat)((float)SuckbloodPercent + (int)CharData.BuffValues[i]);
					break;
				}
			}
		}
		// Five rune slots; ids with no table row are skipped, and ReduceDamage, IgnoreDamage and
		// SkillHitBackForce change no stat here.
		for (int j = 0; j < 5; j++)
		{
			RuneTable runeTable = Main.st_GameTableManager.Find_RNT_Table((int)CharData.RuneIds[j]);
			if (runeTable == null)
			{
				continue;
			}
			switch ((RuneBuffArrayType)runeTable.BuffType)
			{
			case RuneBuffArrayType.AddATK:
				Attack = (ObscuredFloat)((float)Attack + (float)runeTable.Value);
				break;
			case RuneBuffArrayType.AddHP:
				MaxHP = (ObscuredDouble)((double)MaxHP + (float)runeTable.Value);
				break;
			case RuneBuffArrayType.CriticalPercentUp:
				CriticalPercent = (ObscuredFloat)((float)CriticalPercent + (float)runeTable.Value);
				break;
			case RuneBuffArrayType.SkillAttackMultiple:
				SkillAttackMultiple = (ObscuredFloat)((float)SkillAttackMultiple + (float)runeTable.Value);
				break;
			case RuneBuffArrayType.SkillAttackCountUp:
				// The int cast truncates toward zero, so a rune value of 1.9 adds 1 hit.
				SkillAttackCount = (ObscuredInt)((int)SkillAttackCount + (int)(float)runeTable.Value);
				break;
			case RuneBuffArrayType.MpReduceValue:
				SkillMP = (ObscuredFloat)((float)SkillMP - (float)runeTable.Value);
				break;
			case RuneBuffArrayType.SkillCoolTime:
				SkillCoolTime = (ObscuredFloat)((float)SkillCoolTime - (float)runeTable.Value);
				break;
			case RuneBuffArrayType.SuckbloodPercent:
				SuckbloodPercent = (ObscuredFloat)((float)SuckbloodPercent + (float)runeTable.Value);
				break;
			case RuneBuffArrayType.CriticalDamageUp:
				// Rune critical damage values are percents; 50 adds 0.5 to the multiplier.
				CriticalDamage = (ObscuredFloat)((float)CriticalDamage + (float)runeTable.Value / 100f);
				break;
			case RuneBuffArrayType.ReduceDamage:
			case RuneBuffArrayType.IgnoreDamage:
			case RuneBuffArrayType.SkillHitBackForce:
				break;
			}
		}
		// One special weapon, with the same buff-type mapping as the runes.
		SpecialWeaponTable specialWeaponTable = Main.st_GameTableManager.Find_SWT_Table((int)CharData.SpecialWeaponId);
		if (specialWeaponTable != null)
		{
			switch ((RuneBuffArrayType)specialWeaponTable.BuffType)
			{
			case RuneBuffArrayType.AddATK:
				Attack = (ObscuredFloat)((float)Attack + specialWeaponTable.Value);
				break;
			case RuneBuffArrayType.AddHP:
				MaxHP = (ObscuredDouble)((double)MaxHP + specialWeaponTable.Value);
				break;
			case RuneBuffArrayType.CriticalPercentUp:
				CriticalPercent = (ObscuredFloat)((float)CriticalPercent + specialWeaponTable.Value);
				break;
			case RuneBuffArrayType.SkillAttackMultiple:
				SkillAttackMultiple = (ObscuredFloat)((float)SkillAttackMultiple + specialWeaponTable.Value);
				break;
			case RuneBuffArrayType.SkillAttackCountUp:
				SkillAttackCount = (ObscuredInt)((int)SkillAttackCount + (int)specialWeaponTable.Value);
				break;
			case RuneBuffArrayType.MpReduceValue:
				SkillMP = (ObscuredFloat)((float)SkillMP - specialWeaponTable.Value);
				break;
			case RuneBuffArrayType.SkillCoolTime:
				SkillCoolTime = (ObscuredFloat)((float)SkillCoolTime - specialWeaponTable.Value);
				break;
			case RuneBuffArrayType.SuckbloodPercent:
				SuckbloodPercent = (ObscuredFloat)((float)SuckbloodPercent + specialWeaponTable.Value);
				break;
			case RuneBuffArrayType.CriticalDamageUp:
				CriticalDamage = (ObscuredFloat)((float)CriticalDamage + specialWeaponTable.Value / 100f);
				break;
			case RuneBuffArrayType.ReduceDamage:
			case RuneBuffArrayType.IgnoreDamage:
			case RuneBuffArrayType.SkillHitBackForce:
				break;
			}
		}
		// A passive row holds two type/value pairs, read at indices 0 and 1; a missing row skips
		// both.
		PassiveTable passiveTable = Main.st_GameTableManager.Find_PSV_Table((int)CharData.PassiveId);
		for (int k = 0; k < 2; k++)
		{
			if (passiveTable == null)
			{
				continue;
			}
			switch ((PassiveArrayType)passiveTable.Types[k])
			{
			case PassiveArrayType.AddATK:
				Attack = (ObscuredFloat)((float)Attack + (float)passiveTable.Values[k]);
				break;
			case PassiveArrayType.AddHP:
				MaxHP = (ObscuredDouble)((double)MaxHP + (float)passiveTable.Values[k]);
				break;
			case PassiveArrayType.CriticalPercentUp:
				CriticalPercent = (ObscuredFloat)((float)CriticalPercent + (float)passiveTable.Values[k]);
				break;
			case PassiveArrayType.SkillAttackMultiple:
				SkillAttackMultiple = (ObscuredFloat)((float)SkillAttackMultiple + (float)passiveTable.Values[k]);
				break;
			case PassiveArrayType.ReduceSkillMP:
				SkillMP = (ObscuredFloat)((float)SkillMP - (float)passiveTable.Values[k]);
				break;
			case PassiveArrayType.IncreaseSkillMP:
				// Unlike ReduceSkillMP, this raises the skill's MP cost.
				SkillMP = (ObscuredFloat)((float)SkillMP + (float)passiveTable.Values[k]);
				break;
			case PassiveArrayType.SkillCoolTime:
				SkillCoolTime = (ObscuredFloat)((float)SkillCoolTime - (float)passiveTable.Values[k]);
				break;
			case PassiveArrayType.CriticalDamageUp:
				CriticalDamage = (ObscuredFloat)((float)CriticalDamage + (float)passiveTable.Values[k] / 100f);
				break;
			}
		}
		// Allies read pet slots 0 to 3 and enemies slots 4 to 7 of m_EnemyPetID; for example, an
		// enemy at party index 1 reads slot 5.
		int index = 0 + m_PartyIndex;
		if (!m_IsAlly)
		{
			index = 4 + m_PartyIndex;
		}
		int num2 = Main.st_BattleManager.m_EnemyPetID[index];
		PetTable petTable = Main.st_GameTableManager.Find_PET_Table(num2);
		if (petTable != null)
		{
			for (int l = 0; l < 3; l++)
			{
				switch ((PetPassiveArrayType)petTable.PassiveTypes[l])
				{
				case PetPassiveArrayType.CriticalPercentUp:
					CriticalPercent = (ObscuredFloat)((float)CriticalPercent + petTable.PassiveValues[l]);
					break;
				case PetPassiveArrayType.SuckbloodPercent:
					SuckbloodPercent = (ObscuredFloat)((float)SuckbloodPercent + petTable.PassiveValues[l]);
					break;
				case PetPassiveArrayType.AddHPPercent:
					// Percent bonuses apply to the total after all flat additions above; MaxHP
					// 1000 with a value of 10 becomes 1100.
					MaxHP = (ObscuredDouble)((double)MaxHP + (double)MaxHP / 100.0 * petTable.PassiveValues[l]);
					break;
				case PetPassiveArrayType.AttackDamagePercentUp:
					Attack = (ObscuredFloat)((float)Attack + (float)Attack / 100f * petTable.PassiveValues[l]);
					break;
				}
			}
		}
		// Scans the four slots of this unit's party block, so party index 1 covers list entries 4
		// to 7; empty slots are skipped, and only the Ally* passive types count here.
		for (int m = 0; m < 4; m++)
		{
			int index2 = m_PartyIndex * 4 + m;
			CharInvenData charInvenData = null;
			charInvenData = (m_IsAlly ? Main.st_BattleManager.m_AllyCharsList[index2] : Main.st_BattleManager.m_EnemyCharsList[index2]);
			if (charInvenData == null)
			{
				continue;
			}
			PassiveTable passiveTable2 = Main.st_GameTableManager.Find_PSV_Table((int)charInvenData.PassiveId);
			for (int n = 0; n < 2; n++)
			{
				if (passiveTable2 != null)
				{
					switch ((PassiveArrayType)passiveTable2.Types[n])
					{
					case PassiveArrayType.AllyCriticalPercentUp:
						CriticalPercent = (ObscuredFloat)((float)CriticalPercent + (float)passiveTable2.Values[n]);
						break;
					case PassiveArrayType.AllyReduceSkillMP:
						SkillMP = (ObscuredFloat)((float)SkillMP - (float)passiveTable2.Values[n]);
						break;
					}
				}
			}
		}
		// Every Reset refills HP to the new MaxHP.
		HP = MaxHP;
	}

	/// <summary>
	/// The isBoss argument only has effect for Kind 1 units whose skill slot 3 is set; Base values
	/// are recomputed from scratch on each call.
	/// </summary>
	public void SetDefaultState(CharInvenData charData, bool isAlly = true, int partyIndex = 0, bool isBoss = false)
	{
		m_IsAlly = (ObscuredBool)isAlly;
		m_PartyIndex = partyIndex;
		// Cleared first, so a unit is a boss only when the check below sets it.
		IsBoss = false;
		CharData = charData;
		// Later stage rules override earlier ones: the elite bonuses apply only to Normal stages
		// and add, while Raid, the Azit-style stages and InfinityDungeon replace the level.
		int stageLevel = Main.st_Stage.GetCurStageTable().MonsterLevel;
		if (Main.st_Stage.m_StageType == StageType.Normal)
		{
			if (Main.st_Stage.m_isEliteNormalDungeon)
			{
				stageLevel += 300;
			}
			if (Main.st_Stage.m_isEliteDungeon)
			{
				stageLevel += 5;
			}
		}
		if (Main.st_Stage.m_StageType == StageType.Raid)
		{
			stageLevel = Main.st_DefenseTownWindow.m_CurRaidBossTable.Level;
		}
		if (Main.st_Stage.m_StageType == StageType.Azit || Main.st_Stage.m_StageType == StageType.TestAzit || Main.st_Stage.m_StageType == StageType.ServerBattle || Main.st_Stage.m_StageType == StageType.PrivateAzit || Main.st_Stage.m_StageType == StageType.Server5WinBattle)
		{
			stageLevel = 250;
		}
		if (Main.st_Stage.m_StageType == StageType.InfinityDungeon)
		{
			stageLevel = (int)Main.st_InfinityDungeonWindow.m_InfinityDungeonBossData.Level;
		}
		// Kind 1 units get their level from the stage; other units derive it from their stored
		// Exp.
		if (CharData.CharTable.Kind == 1)
		{
			Level = (ObscuredInt)stageLevel;
			if (CharData.CharTable.SkillIds[3] != -1)
			{
				if (isBoss)
				{
					IsBoss = true;
				}
				// Kind 1 units with a skill get stage level + 1, or + 2 as bosses; in stage 10000
				// a boss is fixed at level 50.
				if (IsBoss)
				{
					Level = (ObscuredInt)(stageLevel + 2);
					if (Main.st_Stage.GetCurStageTable().StageId == 10000)
					{
						Level = (ObscuredInt)50;
					}
				}
				else
				{
					Level = (ObscuredInt)(stageLevel + 1);
				}
			}
			else
			{
				Level = (ObscuredInt)stageLevel;
			}
			CharLevelTable levelTable = Main.st_GameTableManager.Find_LVT_Table((int)Level);
			// Sets Exp to the total of that level row; Find_LVT_Table must return a row for Level,
			// because the result is used without a null check.
			CharData.Exp = (ObscuredInt)((int)levelTable.TotalExp + (int)levelTable.NeedExp);
		}
		else
		{
			Level = (ObscuredInt)Main.st_CharacterManager.GetLevel((int)CharData.Exp);
		}
		// Each army sets its own range, speed and multiples of the level-based attack and HP; Kind
		// 1 then overrides several of them, such as a Knight going from 0.25 to 1 attack speed and
		// having HP halved.
		switch ((ArmyType)CharData.CharTable.Army)
		{
		case ArmyType.Knight:
			BaseAttackRange = (ObscuredFloat)260f;
			BaseAttackSpeed = (ObscuredFloat)0.25f;
			BaseAttack = (ObscuredFloat)(Main.st_CharacterManager.GetLevelAttackStr(CharData) * 0.5f);
			BaseHP = (ObscuredDouble)(double)(Main.st_CharacterManager.GetLevelHP(CharData) * 3f);
			BaseMoveSpeed = (ObscuredFloat)300f;
			BaseCriticalPercent = (ObscuredFloat)10f;
			if (CharData.CharTable.Kind == 1)
			{
				BaseHP = (ObscuredDouble)((double)BaseHP * 0.5);
				BaseAttack = (ObscuredFloat)((float)BaseAttack * 0.5f);
				BaseAttackRange = (ObscuredFloat)260f;
				BaseAttackSpeed = (ObscuredFloat)1f;
				BaseMoveSpeed = (ObscuredFloat)300f;
			}
			break;
		case ArmyType.Archer:
			BaseAttackRange = (ObscuredFloat)1200f;
			BaseAttackSpeed = (ObscuredFloat)1.4f;
			BaseAttack = (ObscuredFloat)(Main.st_CharacterManager.GetLevelAttackStr(CharData) * 8f);
			BaseHP = (ObscuredDouble)(double)(Main.st_CharacterManager.GetLevelHP(CharData) * 2f);
			BaseMoveSpeed = (ObscuredFloat)300f;
			BaseCriticalPercent = (ObscuredFloat)10f;
			if (CharData.CharTable.Kind == 1)
			{
				BaseAttack = (ObscuredFloat)((float)BaseAttack * 0.5f);
				BaseAttackRange = (ObscuredFloat)450f;
				BaseAttackSpeed = (ObscuredFloat)1.2f;
				BaseMoveSpeed = (ObscuredFloat)270f;
			}
			break;
		case ArmyType.Magician:
			BaseAttackRange = (ObscuredFloat)600f;
			BaseAttackSpeed = (ObscuredFloat)2.5f;
			BaseAttack = (ObscuredFloat)(Main.st_CharacterManager.GetLevelAttackStr(CharData) * 7f);
			BaseHP = (ObscuredDouble)(double)(Main.st_CharacterManager.GetLevelHP(CharData) * 1f);
			BaseMoveSpeed = (ObscuredFloat)300f;
			BaseCriticalPercent = (ObscuredFloat)10f;
			if (CharData.CharTable.Kind == 1)
			{
				BaseAttack = (ObscuredFloat)((float)BaseAttack * 0.5f);
				BaseAttackRange = (ObscuredFloat)450f;
				BaseAttackSpeed = (ObscuredFloat)4f;
				BaseMoveSpeed = (ObscuredFloat)255f;
			}
			break;
		case ArmyType.Healer:
			BaseAttackRange = (ObscuredFloat)600f;
			BaseAttackSpeed = (ObscuredFloat)2f;
			BaseAttack = (ObscuredFloat)(Main.st_CharacterManager.GetLevelAttackStr(CharData) * 2f);
			BaseHP = (ObscuredDouble)(double)(Main.st_CharacterManager.GetLevelHP(CharData) * 1f);
			BaseMoveSpeed = (ObscuredFloat)300f;
			BaseCriticalPercent = (ObscuredFloat)10f;
			if (CharData.CharTable.Kind == 1)
			{
				BaseAttack = (ObscuredFloat)((float)BaseAttack * 0.5f);
				BaseAttackRange = (ObscuredFloat)500f;
				BaseAttackSpeed = (ObscuredFloat)2f;
				BaseMoveSpeed = (ObscuredFloat)270f;
			}
			break;
		case ArmyType.Princess:
			BaseAttackRange = (ObscuredFloat)500f;
			BaseAttackSpeed = (ObscuredFloat)2f;
			BaseAttack = (ObscuredFloat)(Main.st_CharacterManager.GetLevelAttackStr(CharData) * 2.25f);
			BaseHP = (ObscuredDouble)(double)(Main.st_CharacterManager.GetLevelHP(CharData) * 1f);
			BaseMoveSpeed = (ObscuredFloat)300f;
			BaseCriticalPercent = (ObscuredFloat)10f;
			if (CharData.CharTable.Kind == 1)
			{
				BaseAttack = (ObscuredFloat)((float)BaseAttack * 0.5f);
				BaseAttackRange = (ObscuredFloat)500f;
				BaseAttackSpeed = (ObscuredFloat)2f;
				BaseMoveSpeed = (ObscuredFloat)285f;
			}
			break;
		case ArmyType.Pet:
			BaseAttackRange = (ObscuredFloat)500f;
			BaseAttackSpeed = (ObscuredFloat)1f;
			BaseAttack = (ObscuredFloat)(Main.st_CharacterManager.GetLevelAttackStr(CharData) * 2.25f);
			BaseHP = (ObscuredDouble)(double)(Main.st_CharacterManager.GetLevelHP(CharData) * 1f);
			BaseMoveSpeed = (ObscuredFloat)300f;
			BaseCriticalPercent = (ObscuredFloat)10f;
			if (CharData.CharTable.Kind == 1)
			{
				BaseAttack = (ObscuredFloat)((float)BaseAttack * 0.5f);
				BaseAttackRange = (ObscuredFloat)500f;
				BaseAttackSpeed = (ObscuredFloat)2f;
				BaseMoveSpeed = (ObscuredFloat)285f;
			}
			break;
		}
		// Fetched before the stage branches and used only for an Azit-style boss HP below.
		ServerStageStartInfo clientStageStartInfo = Main.st_BattleManager.GetClientStageStartInfo();
		// In stage 10000 only a Kind 1 boss is scaled, by 12 for attack and 1000 for HP; all the
		// other stage multipliers in the else branch are skipped.
		if (Main.st_Stage.GetCurStageTable().StageId == 10000)
		{
			if (CharData.CharTable.Kind == 1 && IsBoss)
			{
				BaseAttack = (ObscuredFloat)((float)BaseAttack * 12f);
				BaseHP = (ObscuredDouble)((double)BaseHP * 1000.0);
			}
		}
		else
		{
			// A snapshot of attack after army scaling but before the stage multipliers. The elite,
			// Azit, InfinityDungeon, TestTower and DayDungeon rules multiply this snapshot,
			// replacing earlier attack multipliers, while HP multipliers compound; a Kind 1
			// non-boss with attack 100 goes to 600, then to 100 * 20 = 2000 in an elite normal
			// dungeon.
			float baseAttack = (float)BaseAttack;
			if (CharData.CharTable.Kind == 1)
			{
				if (Main.st_Stage.m_StageType == StageType.Raid)
				{
					if (IsBoss)
					{
						BaseAttackRange = (ObscuredFloat)((float)BaseAttackRange * 1.2f);
						BaseAttack = (ObscuredFloat)((float)BaseAttack * 44f);
						BaseHP = (ObscuredDouble)((double)BaseHP * 50.0);
					}
				}
				else if (IsBoss)
				{
					BaseAttackRange = (ObscuredFloat)((float)BaseAttackRange * 1.2f);
					BaseAttack = (ObscuredFloat)((float)BaseAttack * 8f);
					BaseHP = (ObscuredDouble)((double)BaseHP * 8.0);
				}
				else
				{
					BaseAttack = (ObscuredFloat)((float)BaseAttack * 6f);
					BaseHP = (ObscuredDouble)((double)BaseHP * 5.0);
				}
			}
			// This checks only the elite flag and Kind, not the stage type.
			if (Main.st_Stage.m_isEliteNormalDungeon && CharData.CharTable.Kind == 1)
			{
				BaseAttack = (ObscuredFloat)(baseAttack * 20f);
				BaseHP = (ObscuredDouble)((double)BaseHP * 10.0);
			}
			if (IsBoss)
			{
				if (Main.st_Stage.m_StageType == StageType.Azit || Main.st_Stage.m_StageType == StageType.TestAzit || Main.st_Stage.m_StageType == StageType.ServerBattle || Main.st_Stage.m_StageType == StageType.PrivateAzit || Main.st_Stage.m_StageType == StageType.Server5WinBattle)
				{
					BaseAttack = (ObscuredFloat)(baseAttack * Main.st_GameTableManager.AzitBossAttackMultiple);
					// Azit-style boss HP is not derived from level; it is replaced with the
					// server-provided BossHP.
					BaseHP = (ObscuredDouble)(double)clientStageStartInfo.BossHP;
				}
			}
			if (Main.st_Stage.m_StageType == StageType.InfinityDungeon && CharData.CharTable.Kind == 1)
			{
				BaseAttack = (ObscuredFloat)(baseAttack * 50f);
				BaseHP = (ObscuredDouble)((double)BaseHP * 5.0);
			}
			if (Main.st_Stage.m_StageType == StageType.TestTower && CharData.CharTable.Kind == 1)
			{
				BaseAttack = (ObscuredFloat)(baseAttack * 25f);
				BaseHP = (ObscuredDouble)((double)BaseHP * 10.0);
			}
			if (Main.st_Stage.m_StageType == StageType.DayDungeon && CharData.CharTable.Kind == 1)
			{
				if (IsBoss)
				{
					BaseAttack = (ObscuredFloat)(baseAttack * Main.st_GameTableManager.DayDungeonAttackMultiple);
					BaseHP = (ObscuredDouble)((double)BaseHP * Main.st_GameTableManager.DayDungeonHPMultiple);
				}
				else
				{
					BaseAttack = (ObscuredFloat)(baseAttack * Main.st_GameTableManager.DayDungeonAttackMultiple / 4f);
					// Non-bosses get a quarter of the attack multiple and a tenth of the HP
					// multiple; with multiples 8 and 10 that is ×2 attack and ×1 HP.
					BaseHP = (ObscuredDouble)((double)BaseHP * (Main.st_GameTableManager.DayDungeonHPMultiple * 0.1f));
				}
			}
		}
		// Outside the stage 10000 branch, so Kind 0 units in LogBridge or PVP get ×70 HP in every
		// case.
		if ((Main.st_Stage.m_StageType == StageType.LogBridge || Main.st_Stage.m_StageType == StageType.PVP) && CharData.CharTable.Kind == 0)
		{
			BaseHP = (ObscuredDouble)((double)BaseHP * 70.0);
		}
		// Turns the Base values just set into the final stats and full HP.
		Reset();
	}

	// The names the callers give the values above. SkillTime also sums the damage the unit deals (Heron
	// adds each hit to it; Reset clears it). Base* are the values before buffs, runes and passives,
	// the others the final ones.

	public ObscuredDouble m_HP { get { return HP; } set { HP = value; } }
	/// <summary>
	/// Every alias in this block reads and writes HP itself, so setting any one of them changes
	/// what all the others return.
	/// </summary>
	public ObscuredDouble m_fHP { get { return HP; } set { HP = value; } }
	public ObscuredDouble maxLimitHP { get { return HP; } set { HP = value; } }
	public ObscuredDouble CurAzitRestHp { get { return HP; } set { HP = value; } }
	public ObscuredDouble m_CurTotalHP { get { return HP; } set { HP = value; } }

	/// <summary>
	/// These aliases write MaxHP directly, but the next Reset overwrites MaxHP from BaseHP and the
	/// buffs.
	/// </summary>
	public ObscuredDouble m_MHP { get { return MaxHP; } set { MaxHP = value; } }
	public ObscuredDouble m_fMaxHP { get { return MaxHP; } set { MaxHP = value; } }
	public ObscuredDouble m_iMaxHp { get { return MaxHP; } set { MaxHP = value; } }
	public ObscuredDouble m_fSumulate_HP { get { return MaxHP; } set { MaxHP = value; } }
	public ObscuredDouble buh { get { return MaxHP; } set { MaxHP = value; } }
	public ObscuredDouble oriMaxLimitHP { get { return MaxHP; } set { MaxHP = value; } }
	public ObscuredDouble MaxAzitHp { get { return MaxHP; } set { MaxHP = value; } }
	public ObscuredDouble m_DefTotalHP { get { return MaxHP; } set { MaxHP = value; } }

	/// <summary>
	/// Writes here take effect on final HP only at the next Reset, which copies BaseHP into MaxHP.
	/// </summary>
	public ObscuredDouble m_ctDefaultHP { get { return BaseHP; } set { BaseHP = value; } }
	public ObscuredDouble m_fCur_HP { get { return BaseHP; } set { BaseHP = value; } }

	/// <summary>
	/// Both names give the final critical percent, which Reset rebuilds from BaseCriticalPercent.
	/// </summary>
	public ObscuredFloat m_iCriPower { get { return CriticalPercent; } set { CriticalPercent = value; } }
	public ObscuredFloat m_iSimulate_Cri { get { return CriticalPercent; } set { CriticalPercent = value; } }

	/// <summary>
	/// SetDefaultState sets this base value to 10 for every army.
	/// </summary>
	public ObscuredFloat m_ctDefaultCri { get { return BaseCriticalPercent; } set { BaseCriticalPercent = value; } }
	public ObscuredFloat m_iCurbasic_Cri { get { return BaseCriticalPercent; } set { BaseCriticalPercent = value; } }

	public ObscuredFloat m_iPlusAtk { get { return SkillAttackMultiple; } set { SkillAttackMultiple = value; } }

	/// <summary>
	/// The final hit count, rebuilt by Reset from BaseSkillAttackCount.
	/// </summary>
	public ObscuredInt m_ctPlusSkillAtkPower { get { return SkillAttackCount; } set { SkillAttackCount = value; } }

	/// <summary>
	/// The final MP cost after all reductions and increases; Reset recomputes it.
	/// </summary>
	public ObscuredFloat m_SkillCost { get { return SkillMP; } set { SkillMP = value; } }
	public ObscuredFloat m_fPlusMaxMp { get { return SkillMP; } set { SkillMP = value; } }

	/// <summary>
	/// Reset overwrites this from the skill table whenever the slot 3 skill row is found.
	/// </summary>
	public ObscuredFloat m_ctPlusSkillUsePower { get { return BaseSkillMP; } set { BaseSkillMP = value; } }

	public ObscuredFloat m_SkillCoolTime { get { return SkillCoolTime; } set { SkillCoolTime = value; } }

	/// <summary>
	/// The final range, copied from BaseAttackRange on each Reset.
	/// </summary>
	public ObscuredFloat m_Attack_Range { get { return AttackRange; } set { AttackRange = value; } }

	public ObscuredFloat bui { get { return MoveSpeed; } set { MoveSpeed = value; } }

	public ObscuredFloat SuckBlood { get { return SuckbloodPercent; } set { SuckbloodPercent = value; } }

	/// <summary>
	/// This alias is the long SkillTime field, which Reset sets to 0.
	/// </summary>
	public long m_fAttackDamage { get { return SkillTime; } set { SkillTime = value; } }

	/// <summary>
	/// The same flag that SetDefaultState clears and may then set for Kind 1 bosses.
	/// </summary>
	public bool m_bLastMonster { get { return IsBoss; } set { IsBoss = value; } }
}
