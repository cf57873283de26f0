/// <summary>
/// Which item table a craft result belongs to (MIX result-table column).
/// </summary>
public enum ItemTableType
{
	EQIP = 1,
	ARMOR = 2
}
