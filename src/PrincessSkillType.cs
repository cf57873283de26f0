/// <summary>
/// Princess skill effect (princess skill table buff type).
/// </summary>
public enum PrincessSkillType
{
	Heist = 0,
	Guard = 1,
	TwoAttack = 2,
	RubyCrystal = 3,
	Time = 4
}
