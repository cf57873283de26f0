/// <summary>
/// Daily quest row (DQT sheet); QUEST_NAME holds one name per language.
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
}
