/// <summary>
/// State of an in-battle skill button.
/// </summary>
public enum InGameSkillBtnState
{
	NONE,
	RESTORE,
	RESTORECOMPLETE,
	ENABLE
}
