/// <summary>
/// State of a princess skill button in battle.
/// </summary>
public enum PrincessSkillSlotState
{
	None,
	Enable,
	UseSkill,
	CoolTime
}
