/// <summary>
/// One buff of a crafting recipe: a BUF row index and its value.
/// </summary>
public class MaterialMixTable_BuffInfo
{
	public int BUFF_INDEX;
	public float BUFF_VALUE;

	public int BuffIndex { get { return BUFF_INDEX; } set { BUFF_INDEX = value; } }
	public int BuffID { get { return BUFF_INDEX; } set { BUFF_INDEX = value; } }
	public int buffindex { get { return BUFF_INDEX; } set { BUFF_INDEX = value; } }
	public float BuffValue { get { return BUFF_VALUE; } set { BUFF_VALUE = value; } }
	public float val { get { return BUFF_VALUE; } set { BUFF_VALUE = value; } }
	public float Value { get { return BUFF_VALUE; } set { BUFF_VALUE = value; } }
}
