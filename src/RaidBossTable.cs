/// <summary>
/// Raid boss row (RBT sheet); the rewards are derived by the loader.
/// </summary>
public class RaidBossTable
{
	public int INDEX;
	public int CHAR_LEVEL;
	public int BOSS_INDEX;
	public int IDENTITY;
	public string BOSS_NAME;
	public string[] TALK = new string[4];
	public int ADD_EXP;
	public int ADD_GOLD;
	public int ADD_PRINCESS_EXP;
}
