/// <summary>
/// Character level row (LVT sheet): gold and experience of one level.
/// </summary>
public class CharLevelTable
{
	public int CHAR_LEVEL;
	public int NEED_GOLD;
	public int MAX_EXP;
	public int PERM_INCREASE;
	public int FARM_CMD_TIME;
	public int MINE_CMD_TIME;
	public int PET_CMD_TIME;

	/// <summary>
	/// Experience gathered before this level: the MAX_EXP of every lower level in the sheet.
	/// </summary>
	public int TotalExp
	{
		get
		{
			int total = 0;
			CharLevelTable[] table = Main.st_GameTableManager.m_LVT;
			for (int i = 0; i < table.Length; ++i)
			{
				if (table[i] != null && table[i].CHAR_LEVEL < CHAR_LEVEL)
					total += table[i].MAX_EXP;
			}
			return total;
		}
	}

	public int m_iMaxLevel { get { return CHAR_LEVEL; } set { CHAR_LEVEL = value; } }
	public int NeedExp { get { return MAX_EXP; } set { MAX_EXP = value; } }
	public int getEXP { get { return MAX_EXP; } set { MAX_EXP = value; } }
	public int dcExp { get { return MAX_EXP; } set { MAX_EXP = value; } }
	public int CtrlExp { get { return MAX_EXP; } set { MAX_EXP = value; } }
	public int m_nTotalBattleJewel { get { return MAX_EXP; } set { MAX_EXP = value; } }
	public int m_nGold { get { return NEED_GOLD; } set { NEED_GOLD = value; } }
	public int grade_gold { get { return NEED_GOLD; } set { NEED_GOLD = value; } }
	public int itemValue { get { return NEED_GOLD; } set { NEED_GOLD = value; } }
	public int m_nJoinBattleKey { get { return NEED_GOLD; } set { NEED_GOLD = value; } }
	public int m_MaxHP { get { return PERM_INCREASE; } set { PERM_INCREASE = value; } }
}
