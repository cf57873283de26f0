/// <summary>
/// One hit on its way: who strikes whom with which skill, the base damage, the damage after the
/// critical roll (Arrow recomputes it on every hit), and the critical chance (Critical / 8 percent).
/// </summary>
public class AttackData
{
	public Heron		Attacker;
	public Heron		Target;
	public SkillTable	Skill;

	public double		Damage;
	public double		FinalDamage;
	public float		Critical;
	public bool			IsCritical;

	/// <summary>
	/// A skill hit (the fourth attack) or a normal hit.
	/// </summary>
	public AttackType	AttackType;
	public bool			IsSkill;

	public Heron m_pOwner { get { return Attacker; } set { Attacker = value; } }
	public Heron m_OriginHeron { get { return Attacker; } set { Attacker = value; } }
	public Heron m_TargetHeron { get { return Target; } set { Target = value; } }
	public SkillTable m_pSkill { get { return Skill; } set { Skill = value; } }
	public SkillTable m_SkillTable { get { return Skill; } set { Skill = value; } }
}
