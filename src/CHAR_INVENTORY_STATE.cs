/// <summary>
/// Hero store state (CharInvenData byState as set by setcharstore): 2 is in the storehouse.
/// </summary>
public enum CHAR_INVENTORY_STATE
{
	STORAGE = 2
}
