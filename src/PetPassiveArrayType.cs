/// <summary>
/// Effect type of a pet (pet table EFFECT_TYPE column).
/// </summary>
public enum PetPassiveArrayType
{
	AddHPPercent = 0,
	AddMPPercent = 1,
	AttackDamagePercentUp = 2,
	CriticalPercentUp = 3,
	CriticalDefence = 4,
	DamageReturnPercent = 5,
	SuckbloodPercent = 6
}
