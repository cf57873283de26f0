/// <summary>
/// Rune list sort order.
/// </summary>
public enum RuneSortingType
{
	HighLevel,
	LowLevel
}
