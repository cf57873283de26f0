using UnityEngine;

/// <summary>
/// Skill row (SKT sheet); SKILL_NAME and SKILL_EXP hold one text per language.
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
}
