/// <summary>
/// Buff row (BUF sheet); ICON holds one sprite name per language.
/// </summary>
public class BuffTable
{
	public int INDEX;
	public int REASON_INDEX;
	public int EFFECT_INDEX;
	public int EFFECT_VALUE;
	public int EFFECT_TYPE;
	public string STAT_DESC;
	public string BUFF_DESC;
	public string EFFECT_SPRITE;
	public string[] ICON = new string[4];
}
