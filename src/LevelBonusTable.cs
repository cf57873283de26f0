/// <summary>
/// Level bonus row (LVB sheet).
/// </summary>
public class LevelBonusTable
{
	public int MODE_INDEX;
	public int STAGE_INDEX;
	public int GOLD;
	public int EXP;
}
