/// <summary>
/// Owner kind of an in-battle skill button.
/// </summary>
public enum InGameSkillType
{
	MYUNIT
}
