/// <summary>
/// Normal attack or skill hit.
/// </summary>
public enum AttackType
{
	Normal,
	Skill
}
