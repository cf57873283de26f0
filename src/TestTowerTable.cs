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
}
