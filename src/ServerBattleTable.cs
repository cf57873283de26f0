/// <summary>
/// Server battle row (SBT sheet); gold, town reward and farm stat are derived by the loader.
/// </summary>
public class ServerBattleTable
{
	public int ROW;
	public int MAX_LEVEL;
	public int PET_MAX_GOLD;
	public int TOWN_REWARD;
	public int FARM_STAT;
	public string[] UPGRADE_MATERIAL = new string[4];
	public string NEW_REWARD_LV;
}
