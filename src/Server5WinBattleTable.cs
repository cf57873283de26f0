/// <summary>
/// Five-win server battle row (SFB sheet), one zone; PET_MAX_GOLD is derived by the loader and the
/// zone's state comes from the server.
/// </summary>
public class Server5WinBattleTable
{
	public int ROW;
	public int PET_MAX_GOLD;

	public int m_ConquerClanIndex;
	public int m_DarkC = -1;
	public int m_ServerNo;
	public int m_State = -1;
	public string m_ZoneName;
	public string smName;
	public string zoneBUffName;
	public int zoneLevel;

	public int m_AzitIndex { get { return ROW; } set { ROW = value; } }
	public int m_MapNumber { get { return ROW; } set { ROW = value; } }
	// Server5WinBattleIcon's names for what the map answer gives: the holder's server and the holder
	// (-1: nobody holds the zone), and the holder's name.
	public int m_EnterableServerIndex { get { return m_DarkC; } set { m_DarkC = value; } }
	public int m_BattleClanUniqueIndex { get { return m_State; } set { m_State = value; } }
	public string m_EnterableClanName { get { return smName; } set { smName = value; } }
}
