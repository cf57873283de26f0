/// <summary>
/// Level bonus row (LVB sheet): reward type (MODE_INDEX), level (STAGE_INDEX) and count (GOLD).
/// The claimed and gettable flags are the user's.
/// </summary>
public class LevelBonusTable
{
	public int MODE_INDEX;
	public int STAGE_INDEX;
	public int GOLD;
	public int EXP;

	public bool m_isGetReward;
	public bool m_isGettable;

	public int type { get { return MODE_INDEX; } set { MODE_INDEX = value; } }
	public int level { get { return STAGE_INDEX; } set { STAGE_INDEX = value; } }
	public int m_iCnt { get { return GOLD; } set { GOLD = value; } }
	public bool m_isReceived { get { return m_isGetReward; } set { m_isGetReward = value; } }
	public bool m_isZero { get { return m_isGettable; } set { m_isGettable = value; } }
}
