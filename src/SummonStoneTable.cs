/// <summary>
/// Summon stone row (SUT sheet).
/// </summary>
public class SummonStoneTable
{
	public int CHAR_INDEX;
	public string[] NEED_NAME = new string[4];
	public string[] NEED_NUM = new string[4];
	public int ACQUISITION;
}
