/// <summary>
/// Private base row (PAZ sheet); the clan fields are the server's.
/// </summary>
public class PrivateAzitTable
{
	public int INDEX;
	public int STATUE_INDEX;
	public long FARM_UPGRADE_COUNT;
	public int SQ_SCENE;
	public int FARM_OPEN_SCENE;
	public int FARM_OPEN_SCENE_STAT;
	public string[] UNLOCK_MATERIAL = new string[4];

	public string m_ClanName;
	public int m_ClanLevel;
	public string m_EnterableClanName;
	public int m_BattleClanUniqueIndex;

	public int m_AzitUniqueIndex { get { return INDEX; } set { INDEX = value; } }
	public int m_iID { get { return INDEX; } set { INDEX = value; } }
}
