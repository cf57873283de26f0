/// <summary>
/// Daily quest row (DQT sheet). CATEGORY 1 marks a quest in use; RESULT_ITEM_INDEX is the reward type
/// (0 gold, 1 ruby, 2 enchant stone) and RESULT_ITEM_NAME the quest icon. cnt and m_cRecv come from the server.
/// </summary>
public class DayQuestTable
{
	public int DQT_INDEX;
	public int CATEGORY;
	public int NEED_COUNT;
	public int REWARD_CNT;
	public int RESULT_ITEM_INDEX;
	public string RESULT_ITEM_NAME;
	public string[] QUEST_NAME = new string[4];

	public int cnt;
	public int m_cRecv;

	public int index { get { return DQT_INDEX; } set { DQT_INDEX = value; } }
	public int m_cUse { get { return CATEGORY; } set { CATEGORY = value; } }
	public int goal { get { return NEED_COUNT; } set { NEED_COUNT = value; } }
	public int QuestCompleteCnt { get { return NEED_COUNT; } set { NEED_COUNT = value; } }
	public int rewardValue { get { return REWARD_CNT; } set { REWARD_CNT = value; } }
	public int rewardType { get { return RESULT_ITEM_INDEX; } set { RESULT_ITEM_INDEX = value; } }
	public string QuestTypeIcon { get { return RESULT_ITEM_NAME; } set { RESULT_ITEM_NAME = value; } }
	public string[] ConditionDetail { get { return QUEST_NAME; } set { QUEST_NAME = value; } }
	public int QuestCurCnt { get { return cnt; } set { cnt = value; } }
	public int RewardState { get { return m_cRecv; } set { m_cRecv = value; } }
}
