/// <summary>
/// Daily login reward row (DRT sheet): the day (CHAPTER), the reward type (STAGE: 0 gold, 1 ruby) and amount.
/// </summary>
public class DayRewardTable
{
	public int CHAPTER;
	public int STAGE;
	public int REWARD;

	public int Day { get { return CHAPTER; } set { CHAPTER = value; } }
	public int RewardType { get { return STAGE; } set { STAGE = value; } }
	public int Amount { get { return REWARD; } set { REWARD = value; } }
}
