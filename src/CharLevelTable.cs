/// <summary>
/// Character level row (LVT sheet).
/// </summary>
public class CharLevelTable
{
	public int CHAR_LEVEL;
	public int NEED_GOLD;
	public int MAX_EXP;
	public int PERM_INCREASE;
	public int FARM_CMD_TIME;
	public int MINE_CMD_TIME;
	public int PET_CMD_TIME;
}
