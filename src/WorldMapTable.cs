/// <summary>
/// World map row (WMT sheet): MAP_DESC is the per-language name, ELITE_START_STAGE the map's level,
/// MIN_ATK..MAX_ATK the recommended levels and CLEAR_REWARD the CHT index its elite dungeon drops.
/// MAX_STAGE is derived by the loader; the elite dungeon counts come from the server.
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

	public int m_iIndex { get { return Index; } set { Index = value; } }
	public int m_Map { get { return Index; } set { Index = value; } }
	public int m_WorldMapID { get { return Index; } set { Index = value; } }
	public string[] m_name { get { return MAP_DESC; } set { MAP_DESC = value; } }
	public string[] m_StageName { get { return MAP_DESC; } set { MAP_DESC = value; } }
	public int m_PowerLevel { get { return ELITE_START_STAGE; } set { ELITE_START_STAGE = value; } }
	public int RecomandMin { get { return MIN_ATK; } set { MIN_ATK = value; } }
	public int RecomandMax { get { return MAX_ATK; } set { MAX_ATK = value; } }
	public int m_iItemIndex { get { return CLEAR_REWARD; } set { CLEAR_REWARD = value; } }
	public int m_iCurPlayCnt { get { return ELD_ENTER_CNT; } set { ELD_ENTER_CNT = value; } }
	public int dayAccCount { get { return ELD_ENTER_CNT; } set { ELD_ENTER_CNT = value; } }
	public int m_iTodayResetCnt { get { return ELD_RESET_CNT; } set { ELD_RESET_CNT = value; } }
}
