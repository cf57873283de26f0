/// <summary>
/// Where a hero stat card is shown: on the battle HUD or in a result window.
/// </summary>
public enum InGameCharStatOpenType
{
	StageType,
	ResultWindow
}
