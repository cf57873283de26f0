/// <summary>
/// Effect type of a rune or special weapon (rune and weapon table column).
/// </summary>
public enum RuneBuffArrayType
{
	AddATK = 0,
	AddHP = 1,
	CriticalPercentUp = 2,
	CriticalDamageUp = 3,
	AttackSpeed = 4,
	SkillAttackMultiple = 5,
	SkillAttackCountUp = 6,
	MpReduceValue = 7,
	SkillCoolTime = 8,
	SuckbloodPercent = 9,
	ReduceDamage = 10,
	IgnoreDamage = 11,
	SkillHitBackForce = 12,
	DamageReturnPercent = 13,
	CriticalDefence = 14,
	GetEnemeyMP = 15,
	RevivalPercent = 16,
	BossAttackSpeedSlow = 17,
	ResourceAcquisitionAmountIncrease = 18
}
