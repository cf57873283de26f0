/// <summary>
/// Character kind: a hero (kind 0) rather than a monster.
/// </summary>
public enum ENUM_ARMY_TYPE
{
	AT_HERO = 0
}
