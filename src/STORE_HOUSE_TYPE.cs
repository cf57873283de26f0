/// <summary>
/// Where setcharstore moves a hero: back to the inn (state 1) or into the storehouse (state 2).
/// </summary>
public enum STORE_HOUSE_TYPE
{
	INN = 1,
	WATING = 2
}
