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
	public string m_ClanName;
	public int m_ClanLevel;
	public string m_EnterableClanName;
	public int m_EnterableServerIndex;
	public int m_EntryClanCount;
	public long m_InvestMoney;
	public int m_nMarkID;
	public int m_nOccupyPoint;
	public int m_nOwnerGuildIndex;
	public int m_nOwnerServer;
	public string m_szOwnerGuildName;
	public string m_szRank;

	public int m_nAzitIndex { get { return ROW; } set { ROW = value; } }
	public int m_iID { get { return ROW; } set { ROW = value; } }
	public int AzitIndex { get { return ROW; } set { ROW = value; } }
	public int m_nCastleLevel { get { return MAX_LEVEL; } set { MAX_LEVEL = value; } }
	public string[] m_szCastleName { get { return UPGRADE_MATERIAL; } set { UPGRADE_MATERIAL = value; } }
}
