/// <summary>
/// State of a flying arrow.
/// </summary>
public enum ArrowState
{
	None,
	Move,
	Arrive
}
