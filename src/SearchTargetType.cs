/// <summary>
/// How a skill picks its target (skill table column, cast from its number).
/// </summary>
public enum SearchTargetType
{
	None = 0,
	Near = 1,
	WeekEnemy = 2,
	StrongEnemy = 3,
	WeekAlly = 4
}
