/// <summary>
/// Daily login reward row (DRT sheet).
/// </summary>
public class DayRewardTable
{
	public int CHAPTER;
	public int STAGE;
	public int REWARD;
}
