/// <summary>
/// Rune enchant chance row (REP sheet).
/// </summary>
public class RuneEnchantPercentTable
{
	public int SHEET_ID;
	public int TYPE;
	public int LEVEL;
	public int GOLD_PER;
	public int ORI_RUNE_PER;
	public int FAILRURE_PER;
}
