/// <summary>
/// Five-win server battle row (SFB sheet); PET_MAX_GOLD is derived by the loader.
/// </summary>
public class Server5WinBattleTable
{
	public int ROW;
	public int PET_MAX_GOLD;
}
