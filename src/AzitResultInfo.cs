/// <summary>
/// Plain record of base-result rewards; it holds data only and has no behaviour.
/// </summary>
public class AzitResultInfo
{
	public long Diamond;

	public long Coin;

	public int WarningCount;

	public int IncreaseGuildExp;

	public long BabyFever;
}
