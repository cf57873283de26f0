/// <summary>
/// Time spans in seconds, as server times are counted.
/// </summary>
public static class TimeUnit
{
	public const int ONE_DAY = 86400;
}
