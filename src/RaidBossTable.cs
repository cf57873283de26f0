/// <summary>
/// Raid boss row (RBT sheet): BOSS_INDEX is the boss's CHT index, CHAR_LEVEL its level, BOSS_NAME its
/// image and TALK its per-language name; the rewards are derived by the loader. clear_state is the user's.
/// </summary>
public class RaidBossTable
{
	public int INDEX;
	public int CHAR_LEVEL;
	public int BOSS_INDEX;
	public int IDENTITY;
	public string BOSS_NAME;
	public string[] TALK = new string[4];
	public int ADD_EXP;
	public int ADD_GOLD;
	public int ADD_PRINCESS_EXP;

	public int clear_state;
	public float Star;
	// raid tickets an entry takes (startraid takes one)
	public long Price = 1;
	// image per raid level: the row's one boss image (DefenseTownWindow reads it at UserData.m_CurRaidLevel 0)
	public string[] icon_resources { get { return new string[] { BOSS_NAME }; } }

	public int boss_index { get { return INDEX; } set { INDEX = value; } }
	public int m_cBossIndex { get { return INDEX; } set { INDEX = value; } }
	public int Boss_TID { get { return BOSS_INDEX; } set { BOSS_INDEX = value; } }
	public int m_iCharDBID { get { return BOSS_INDEX; } set { BOSS_INDEX = value; } }
	public int boos_table_index { get { return BOSS_INDEX; } set { BOSS_INDEX = value; } }
	public int Level { get { return CHAR_LEVEL; } set { CHAR_LEVEL = value; } }
	public int monsterLevel { get { return CHAR_LEVEL; } set { CHAR_LEVEL = value; } }
	public string BossImagePath { get { return BOSS_NAME; } set { BOSS_NAME = value; } }
	public string[] Name { get { return TALK; } set { TALK = value; } }
	public int RewardGold { get { return ADD_GOLD; } set { ADD_GOLD = value; } }
	public int bossState { get { return clear_state; } set { clear_state = value; } }
}
