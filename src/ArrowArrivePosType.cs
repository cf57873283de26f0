/// <summary>
/// Where a skill's projectile lands (skill table column, cast from its number).
/// </summary>
public enum ArrowArrivePosType
{
	TargetPos = 0,
	EnemyCenter = 1,
	EnemyEnd = 2,
	AllyCenter = 3,
	Fixed = 4
}
