/// <summary>
/// Passive skill row (PSV sheet), found by its id (LEVEL): two PassiveArrayType/value pairs. NAME is the
/// frame grade, CLASS_TYPE 1 an evolution passive, PSV_IMAGE the per-language name, PSV_DESC the
/// per-language description (a format with both values) and ACTIVE_DESC the icon sprite.
/// </summary>
public class PassiveTable
{
	public int LEVEL;
	public int NAME;
	public int CLASS_TYPE;
	/// <summary>
	/// VALUE_1_TYPE and VALUE_1 are parallel: entry i of the type array goes with entry i of the
	/// value array.
	/// </summary>
	public int[] VALUE_1_TYPE = new int[2];
	/// <summary>
	/// The values are floats even for flat effects such as AddATK.
	/// </summary>
	public float[] VALUE_1 = new float[2];
	/// <summary>
	/// NEED_EXP_REWARD is the one column with no alias property.
	/// </summary>
	public int NEED_EXP_REWARD;
	public string[] PSV_IMAGE = new string[4];
	public string[] PSV_DESC = new string[4];
	public string ACTIVE_DESC;

	/// <summary>
	/// Types, m_iTypeArray and m_PassiveType return the VALUE_1_TYPE array itself.
	/// </summary>
	public int[] Types { get { return VALUE_1_TYPE; } set { VALUE_1_TYPE = value; } }
	public int[] m_iTypeArray { get { return VALUE_1_TYPE; } set { VALUE_1_TYPE = value; } }
	public int[] m_PassiveType { get { return VALUE_1_TYPE; } set { VALUE_1_TYPE = value; } }
	/// <summary>
	/// Five names return VALUE_1, bph among them, so writing an element through one changes it for
	/// all.
	/// </summary>
	public float[] Values { get { return VALUE_1; } set { VALUE_1 = value; } }
	public float[] bph { get { return VALUE_1; } set { VALUE_1 = value; } }
	public float[] m_iValueArray { get { return VALUE_1; } set { VALUE_1 = value; } }
	public float[] m_PassiveValue { get { return VALUE_1; } set { VALUE_1 = value; } }
	public float[] m_fPassiveSkillFirstValue { get { return VALUE_1; } set { VALUE_1 = value; } }
	/// <summary>
	/// grade, iPassiveGrade, m_iPassiveSkillGradeIndex and ntype share NAME.
	/// </summary>
	public int grade { get { return NAME; } set { NAME = value; } }
	public int iPassiveGrade { get { return NAME; } set { NAME = value; } }
	public int m_iPassiveSkillGradeIndex { get { return NAME; } set { NAME = value; } }
	public int ntype { get { return NAME; } set { NAME = value; } }
	/// <summary>
	/// Four names share CLASS_TYPE, nBGType among them.
	/// </summary>
	public int active_type { get { return CLASS_TYPE; } set { CLASS_TYPE = value; } }
	public int iPassiveType { get { return CLASS_TYPE; } set { CLASS_TYPE = value; } }
	public int m_iPassiveSkillType { get { return CLASS_TYPE; } set { CLASS_TYPE = value; } }
	public int nBGType { get { return CLASS_TYPE; } set { CLASS_TYPE = value; } }
	/// <summary>
	/// bpj and m_strScriptExplainTitle return PSV_IMAGE, and m_Desc and m_strScriptExplain return
	/// PSV_DESC, each as the whole per-language array.
	/// </summary>
	public string[] bpj { get { return PSV_IMAGE; } set { PSV_IMAGE = value; } }
	public string[] m_strScriptExplainTitle { get { return PSV_IMAGE; } set { PSV_IMAGE = value; } }
	public string[] m_Desc { get { return PSV_DESC; } set { PSV_DESC = value; } }
	public string[] m_strScriptExplain { get { return PSV_DESC; } set { PSV_DESC = value; } }
	/// <summary>
	/// icon, m_IconName, m_strIcon and szSpriteName all share ACTIVE_DESC.
	/// </summary>
	public string icon { get { return ACTIVE_DESC; } set { ACTIVE_DESC = value; } }
	public string m_IconName { get { return ACTIVE_DESC; } set { ACTIVE_DESC = value; } }
	public string m_strIcon { get { return ACTIVE_DESC; } set { ACTIVE_DESC = value; } }
	public string szSpriteName { get { return ACTIVE_DESC; } set { ACTIVE_DESC = value; } }
}
