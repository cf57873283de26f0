/// <summary>
/// Rune row (RNT sheet); RUNE_VALUE may be replaced by the server's values.
/// </summary>
public class RuneTable
{
	public int INDEX;
	public int RUNE_TYPE;
	public int PROB_GRP;
	public int LEVEL;
	public int RUNE_EFFECT_INDEX;
	public int RUNE_EFFECT_NAME;
	public float RUNE_VALUE;
	public string[] RUNE_NEED = new string[4];
	public string[] MONSTER_CHANNEL = new string[4];
}
