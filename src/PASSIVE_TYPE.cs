/// <summary>
/// Passive kind; evolution passives use the higher card backgrounds.
/// </summary>
public enum PASSIVE_TYPE
{
	EVOLUTION = 1
}
