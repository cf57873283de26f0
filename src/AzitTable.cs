/// <summary>
/// Clan base row (AZT sheet), found by its index (LEVEL); NEED_PRINCESS_LEVEL is the base's level.
/// PET_MAX_GOLD and TOWN_REWARD are derived by the loader; the owner fields come from the server.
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

	public string ClanName;
	public int m_ClanIndex;
	public int nMasterUID;
	public int UniqNo;
	public string OwnerName;
	public int State;
	public int nAttackTime;
	public int iHp;
	public int iAp;
	public int iHPRCVPT;

	public int cidx { get { return LEVEL; } set { LEVEL = value; } }
	public int Index { get { return LEVEL; } set { LEVEL = value; } }
	public int m_iID { get { return LEVEL; } set { LEVEL = value; } }
	public int level { get { return NEED_PRINCESS_LEVEL; } set { NEED_PRINCESS_LEVEL = value; } }
	public int Level { get { return NEED_PRINCESS_LEVEL; } set { NEED_PRINCESS_LEVEL = value; } }
	public int m_Level { get { return NEED_PRINCESS_LEVEL; } set { NEED_PRINCESS_LEVEL = value; } }
	public string[] cName { get { return UPGRDE_MATERIAL; } set { UPGRDE_MATERIAL = value; } }
	public string[] Name { get { return UPGRDE_MATERIAL; } set { UPGRDE_MATERIAL = value; } }
	public string[] m_AzitName { get { return UPGRDE_MATERIAL; } set { UPGRDE_MATERIAL = value; } }
	public string m_ClanName { get { return ClanName; } set { ClanName = value; } }
	public string OwnerClanName { get { return ClanName; } set { ClanName = value; } }
}
