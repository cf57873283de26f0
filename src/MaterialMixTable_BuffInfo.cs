/// <summary>
/// One buff of a crafting recipe: a BUF index and its value.
/// </summary>
public class MaterialMixTable_BuffInfo
{
	public int BUFF_INDEX;
	public float BUFF_VALUE;
}
