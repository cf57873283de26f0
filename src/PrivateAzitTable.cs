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

	public string m_EnterableClanName;
	public int m_BattleClanUniqueIndex;

	public int m_AzitUniqueIndex { get { return INDEX; } set { INDEX = value; } }
	public int m_iID { get { return INDEX; } set { INDEX = value; } }
	// PrivateAzitIcon's and PrivateAzitInfoWindow's names: the azit's name (in the player's language)
	// and its level (the second column).
	public string m_ClanName { get { return UNLOCK_MATERIAL[Main.st_UserData.m_LanguageIdx]; } }
	public int m_ClanLevel { get { return STATUE_INDEX; } set { STATUE_INDEX = value; } }
}
