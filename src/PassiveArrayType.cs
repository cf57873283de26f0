/// <summary>
/// Effect type of a hero passive (passive table VALUE_1_TYPE column).
/// </summary>
public enum PassiveArrayType
{
	/// <summary>
	/// The numbers are the stored column values, 0-25 with no gaps, so renumbering a member changes
	/// which effect an existing row refers to.
	/// </summary>
	AddATK = 0,
	AddHP = 1,
	AddATKPercent = 2,
	AttackSpeed = 3,
	CriticalPercentUp = 4,
	CriticalDamageUp = 5,
	ReduceDamage = 6,
	DamageReturnPercent = 7,
	ReduceSkillMP = 8,
	IncreaseSkillMP = 9,
	SkillCoolTime = 10,
	SkillAttackMultiple = 11,
	Skill1 = 12,
	Skill2 = 13,
	Skill3 = 14,
	SkillCriAddMP = 15,
	SkillCriGetEnemyMP = 16,
	SkillCriStunPercent = 17,
	SkillUseAllAllyHealPercent = 18,
	nCountSkillNoMP = 19,
	AllyCriticalPercentUp = 20,
	AllyReduceSkillMP = 21,
	ReduceAllyDamage = 22,
	IncreaseAllyHealPercent = 23,
	RedeceATKPercent = 24,
	BossAttackSpeedSlow = 25
}
