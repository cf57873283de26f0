/// <summary>
/// Clan base level row (AZT sheet); PET_MAX_GOLD and TOWN_REWARD are derived by the loader.
/// </summary>
public class AzitTable
{
	public int LEVEL;
	public int NEED_PRINCESS_LEVEL;
	public int PARTY_MAX;
	public int MINE_PICKAXE;
	public int FARM_STAT;
	public int PET_MAX_GOLD;
	public int TOWN_REWARD;
	public string[] UPGRDE_MATERIAL = new string[4];
}
