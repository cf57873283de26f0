using UnityEngine;

/// <summary>
/// Skill row (SKT sheet): SKILL_NAME and SKILL_EXP hold one text per language, BODY_COPY_COLOR and
/// BODY_CHANGE_COLOR the colour and effect colour of the skill text (alpha 0: no text), ADD_PERM_ATK_PER the
/// attack multiple, ADD_ATK_COUNT the hit count (never 0), SHOOT_EFFECT the missile effect and
/// ADD_TARGET_EFFECT the hit effect.
/// </summary>
public class SkillTable
{
	public int SKILL_INDEX;
	public string[] SKILL_NAME = new string[4];
	public string[] SKILL_EXP = new string[4];
	public Color BODY_COPY_COLOR;
	public Color BODY_CHANGE_COLOR;
	public SearchTargetType SEARCH_TYPE;
	public float RESCAN_SEC;
	public ArrowArrivePosType ARROW_ARRIVE;
	public int ARROW_NUM;
	public int ADD_HP_PER;
	public float ADD_PERM_ATK_PER;
	public int ADD_ATK_COUNT;
	public float ADD_ATK_DELAY;
	public int ADD_DURATION;
	public int ADD_CHAOS_CHANCE;
	public int ADD_DECREASE_HP;
	public int ADD_ALLY_HP;
	public string ADD_ALLY_EFFECT;
	public string ADD_TARGET_EFFECT;
	public string SHOOT_EFFECT;
	public string SUMMON_PREFAB;
	public int ADD_SPECIAL_POS;

	// knockback force of a hit, added to the runes' force
	public float HitBackForce;
	// missile speed in percent; 0 places the missile without moving it
	public int MoveSpeed;
	public int CurveMove;
	public int FollowTarget;
	public float AttackRange;
	public float m_ImpactRange;
	// added to the skill's MP cost
	public float m_AdditiveValue;
	public float m_fPlusAtk;
	public float m_fNum0;
	public string m_IconName;

	public string[] m_Name { get { return SKILL_NAME; } set { SKILL_NAME = value; } }
	public string[] m_strScriptExplainGlobal { get { return SKILL_NAME; } set { SKILL_NAME = value; } }
	public SearchTargetType m_eTargetType { get { return SEARCH_TYPE; } set { SEARCH_TYPE = value; } }
	public SearchTargetType m_SearchTargetType { get { return SEARCH_TYPE; } set { SEARCH_TYPE = value; } }
	public SearchTargetType m_TargetType { get { return SEARCH_TYPE; } set { SEARCH_TYPE = value; } }
	public int m_TargetTeam { get { return SEARCH_TYPE == SearchTargetType.WeekAlly ? 0 : 1; } }
	public ArrowArrivePosType ArrivePosType { get { return ARROW_ARRIVE; } set { ARROW_ARRIVE = value; } }
	public ArrowArrivePosType m_ArrivePosType { get { return ARROW_ARRIVE; } set { ARROW_ARRIVE = value; } }
	public int m_ArrowCount { get { return ARROW_NUM; } set { ARROW_NUM = value; } }
	public int m_iTargetNum { get { return ARROW_NUM; } set { ARROW_NUM = value; } }
	public float AttackMultiple { get { return ADD_PERM_ATK_PER; } set { ADD_PERM_ATK_PER = value; } }
	public float m_AttackValue { get { return ADD_PERM_ATK_PER; } set { ADD_PERM_ATK_PER = value; } }
	public float m_iAtkRate { get { return ADD_PERM_ATK_PER; } set { ADD_PERM_ATK_PER = value; } }
	public int AttackCount { get { return ADD_ATK_COUNT; } set { ADD_ATK_COUNT = value; } }
	public float AttackDelay { get { return ADD_ATK_DELAY; } set { ADD_ATK_DELAY = value; } }
	public int m_SkillDuration { get { return ADD_DURATION; } set { ADD_DURATION = value; } }
	public string bme { get { return ADD_TARGET_EFFECT; } set { ADD_TARGET_EFFECT = value; } }
	public string EffectIndex { get { return SHOOT_EFFECT; } set { SHOOT_EFFECT = value; } }
	public string m_strIconImageName { get { return m_IconName; } set { m_IconName = value; } }
}
