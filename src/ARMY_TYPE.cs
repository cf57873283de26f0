/// <summary>
/// Hero class as the lobby slot switches on it (same numbers as ArmyType).
/// </summary>
public enum ARMY_TYPE
{
	knight = 0,
	archer = 1,
	wizard = 2,
	healer = 3
}
