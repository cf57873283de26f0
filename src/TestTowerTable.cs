/// <summary>
/// Test tower floor row (TST sheet).
/// </summary>
public class TestTowerTable
{
	public int TEST_INDEX;
	public int GROUP_INDEX;
	public int NEED_ENTER_COUNT;
	public int USE_DIAMOND;
	public int CHALLENGE_ITEM_COUNT;
	public int CLEAR_REWARD;
	public int TEST_TIME;
	public int TALK_ID;

	/// <summary>
	/// Each property reads and writes the field it returns, so Code, m_iStageCode and SelfIndex are
	/// one value: setting SelfIndex to 3 makes Code return 3.
	/// </summary>
	public int Code { get { return TEST_INDEX; } set { TEST_INDEX = value; } }
	public int m_iStageCode { get { return TEST_INDEX; } set { TEST_INDEX = value; } }
	public int SelfIndex { get { return TEST_INDEX; } set { TEST_INDEX = value; } }
	public int m_iGroupNum { get { return GROUP_INDEX; } set { GROUP_INDEX = value; } }
	// the floor's monster level
	public int m_AttackPoint { get { return NEED_ENTER_COUNT; } set { NEED_ENTER_COUNT = value; } }
	/// <summary>
	/// The three Revival_ properties stand for USE_DIAMOND, CHALLENGE_ITEM_COUNT and CLEAR_REWARD,
	/// in that order.
	/// </summary>
	public int Revival_Required_Jewel { get { return USE_DIAMOND; } set { USE_DIAMOND = value; } }
	public int Revival_User_Gold { get { return CHALLENGE_ITEM_COUNT; } set { CHALLENGE_ITEM_COUNT = value; } }
	public int Revival_User_Jewel { get { return CLEAR_REWARD; } set { CLEAR_REWARD = value; } }
}
