/// <summary>
/// Index into the buff table and the artifact buff arrays (ArtifactState.ArrBuff, 100 entries).
/// 2..5 are the four classes' attack speed (BattleManager reads ArrBuff[2..5]); the princess Time skill raises 10..13.
/// </summary>
public enum BuffArrayType
{
	MPCapacity = 0,
	MPRecover = 1,
	KnightNormalAttackSpeed = 2,
	ArcherNormalAttackSpeed = 3,
	MagicianNormalAttackSpeed = 4,
	HealerNormalAttackSpeed = 5,
	KnightAddATK = 6,
	ArcherAddATK = 7,
	MagicianAddATK = 8,
	HealerAddATK = 9,
	KnightSkillMpReduceValue = 10,
	ArcherSkillMpReduceValue = 11,
	MagicianSkillMpReduceValue = 12,
	HealerSkillMpReduceValue = 13,
	KnightAddHP = 14,
	ArcherAddHP = 15,
	MagicianAddHP = 16,
	HealerAddHP = 17,
	KnightCriticalPercentUp = 18,
	ArcherCriticalPercentUp = 19,
	MagicianCriticalPercentUp = 20,
	HealerCriticalPercentUp = 21,
	KnightSuckbloodPercent = 22
}
