/// <summary>
/// World map row (WMT sheet); MAX_STAGE is derived by the loader, the elite dungeon counts come from the server.
/// </summary>
public class WorldMapTable
{
	public int Index;
	public string[] MAP_DESC = new string[4];
	public int ELITE_START_STAGE;
	public int OPEN_SCENE;
	public int CLEAR_REWARD;
	public int BOSS_ATK;
	public int MIN_ATK;
	public int MAX_ATK;
	public int MAX_STAGE;
	public int ELD_ENTER_CNT;
	public int ELD_RESET_CNT;
}
