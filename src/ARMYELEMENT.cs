/// <summary>
/// Element numbers of the character table, named by icon colour: element n shows ui_attribute_(n+1),
/// as the lobby slot maps them.
/// </summary>
public enum ARMYELEMENT
{
	BLUE = 0,
	GREEN = 1,
	RED = 2,
	YELLOW = 3,
	PURPLE = 4
}
