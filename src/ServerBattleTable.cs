/// <summary>
/// Server battle row (SBT sheet), one castle: MAX_LEVEL is its level and UPGRADE_MATERIAL its per-language
/// name; gold, town reward and farm stat are derived by the loader, the owner fields come from the server.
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

	public int AzitWin;
	public int ServerRewardState;
	public string RewardJewel;
	public int ServerIndex;
	public int m_EntryClanCount;
	public long m_InvestMoney;
	public int m_nMarkID;
	public int m_nOccupyPoint;
	public int m_nOwnerGuildIndex;
	public int m_nOwnerServer = -1;
	public string m_szOwnerGuildName;
	public string m_szRank;

	public int m_nAzitIndex { get { return ROW; } set { ROW = value; } }
	public int m_iID { get { return ROW; } set { ROW = value; } }
	public int AzitIndex { get { return ROW; } set { ROW = value; } }
	public int m_nCastleLevel { get { return MAX_LEVEL; } set { MAX_LEVEL = value; } }
	public string[] m_szCastleName { get { return UPGRADE_MATERIAL; } set { UPGRADE_MATERIAL = value; } }
	// ServerBattleIcon's names: the castle's name (in the player's language) and level, and its owner.
	public string m_ClanName { get { return UPGRADE_MATERIAL[Main.st_UserData.m_LanguageIdx]; } }
	public int m_ClanLevel { get { return MAX_LEVEL; } set { MAX_LEVEL = value; } }
	public string m_EnterableClanName { get { return m_szOwnerGuildName; } set { m_szOwnerGuildName = value; } }
	public int m_EnterableServerIndex { get { return m_nOwnerServer; } set { m_nOwnerServer = value; } }
}
