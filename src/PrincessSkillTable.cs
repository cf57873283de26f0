/// <summary>
/// Princess skill row (PST sheet): SKILL_INDEX is the skill type, LEVEL the time it lasts, VALUE its
/// value, NEED_POINT its cool time, NEED_CHAR_NAME the icon, NEED_CHAR_LIST the per-language name and
/// NEED_POINT_LIST the per-language description.
/// </summary>
public class PrincessSkillTable
{
	public int INDEX;
	public int SKILL_INDEX;
	public float LEVEL;
	public float VALUE;
	public float NEED_POINT;
	public string NEED_CHAR_NAME;
	public string[] NEED_CHAR_LIST = new string[4];
	public string[] NEED_POINT_LIST = new string[4];

	public int m_BuffType { get { return SKILL_INDEX; } set { SKILL_INDEX = value; } }
	public int m_iType { get { return SKILL_INDEX; } set { SKILL_INDEX = value; } }
	public float m_iKeepTime { get { return LEVEL; } set { LEVEL = value; } }
	public float fEffectiveTime { get { return LEVEL; } set { LEVEL = value; } }
	public float m_BuffValue { get { return VALUE; } set { VALUE = value; } }
	public float iSkillValue { get { return VALUE; } set { VALUE = value; } }
	public float m_iCoolTimeA { get { return NEED_POINT; } set { NEED_POINT = value; } }
	public string m_SpriteName { get { return NEED_CHAR_NAME; } set { NEED_CHAR_NAME = value; } }
	public string szSkillSpriteName { get { return NEED_CHAR_NAME; } set { NEED_CHAR_NAME = value; } }
	public string[] m_szName { get { return NEED_CHAR_LIST; } set { NEED_CHAR_LIST = value; } }
	public string[] szSkillDescription { get { return NEED_POINT_LIST; } set { NEED_POINT_LIST = value; } }
}
