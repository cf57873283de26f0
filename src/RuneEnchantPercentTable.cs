/// <summary>
/// Rune enchant row (REP sheet): the stones (GOLD_PER), rubies (ORI_RUNE_PER) and success percent
/// (FAILRURE_PER) of one enchant level.
/// </summary>
public class RuneEnchantPercentTable
{
	public int SHEET_ID;
	public int TYPE;
	public int LEVEL;
	public int GOLD_PER;
	public int ORI_RUNE_PER;
	public int FAILRURE_PER;

	public int iMakeGold { get { return GOLD_PER; } set { GOLD_PER = value; } }
	public int iNeedJewel { get { return ORI_RUNE_PER; } set { ORI_RUNE_PER = value; } }
	public int iSuccessPercent { get { return FAILRURE_PER; } set { FAILRURE_PER = value; } }
}
