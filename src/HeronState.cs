/// <summary>
/// State of a unit in battle.
/// </summary>
public enum HeronState
{
	None,
	Idle,
	Battle,
	Die
}
