/// <summary>
/// Five-win server battle row (SFB sheet), one zone; PET_MAX_GOLD is derived by the loader and the
/// zone's state comes from the server.
/// </summary>
public class Server5WinBattleTable
{
	public int ROW;
	public int PET_MAX_GOLD;

	public int m_BattleClanUniqueIndex;
	public int m_ConquerClanIndex;
	public int m_DarkC;
	public string m_EnterableClanName;
	public int m_EnterableServerIndex;
	public int m_ServerNo;
	public int m_State;
	public string m_ZoneName;
	public string smName;
	public string zoneBUffName;
	public int zoneLevel;

	public int m_AzitIndex { get { return ROW; } set { ROW = value; } }
	public int m_MapNumber { get { return ROW; } set { ROW = value; } }
}
