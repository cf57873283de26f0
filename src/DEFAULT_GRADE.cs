/// <summary>
/// Hero grades the hero card treats specially.
/// </summary>
public enum DEFAULT_GRADE
{
	SIX = 6,
	SEVEN = 7,
	EIGHT = 8
}
