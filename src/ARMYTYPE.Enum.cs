/// <summary>
/// Hero class numbers as CharCardInfoSlot switches on them (same numbers as ArmyType).
/// </summary>
public enum ARMYTYPE
{
	KNIGHT = 0,
	ARCHER = 1,
	MAGICIAN = 2,
	HEALER = 3
}
