/// <summary>
/// Skill level-up cost row (SLU sheet).
/// </summary>
public class SkillLevelUpTable
{
	public int SK_LEVEL;
	public long NEED_GOLD;
}
