/// <summary>
/// State of the summon in progress.
/// </summary>
public enum SummonState
{
	None,
	Summoning,
	SummonLeftTimeEnd
}
