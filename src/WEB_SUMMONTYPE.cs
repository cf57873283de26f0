/// <summary>
/// Summon stone table rows with a special use.
/// </summary>
public enum WEB_SUMMONTYPE
{
	BLACK_FEATHER = 10	// black feathers, spent on hero level-ups
}
