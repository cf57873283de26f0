/// <summary>
/// Buff row (BUF sheet). ICON holds the per-language effect text (a format with the value as {0});
/// EFFECT_VALUE is the buff's maximum, the divisor of a rolled value.
/// </summary>
public class BuffTable
{
	public int INDEX;
	public int REASON_INDEX;
	public int EFFECT_INDEX;
	public int EFFECT_VALUE;
	public int EFFECT_TYPE;
	public string STAT_DESC;
	public string BUFF_DESC;
	public string EFFECT_SPRITE;
	/// <summary>
	/// Sized for four languages and indexed by Main.st_UserData.m_LanguageIdx, which must be 0-3,
	/// or the language accessors throw IndexOutOfRangeException.
	/// </summary>
	public string[] ICON = new string[4];

	public int m_ID { get { return INDEX; } set { INDEX = value; } }
	/// <summary>
	/// Casts REASON_INDEX without a range check, so a number outside the enum still comes back as
	/// an unnamed ARMY_TYPE.
	/// </summary>
	public ARMY_TYPE m_ArmyType { get { return (ARMY_TYPE)REASON_INDEX; } set { REASON_INDEX = (int)value; } }
	public int m_Value { get { return EFFECT_VALUE; } set { EFFECT_VALUE = value; } }
	/// <summary>
	/// m_Value, iBuffDivisionValue, m_GradeValue, m_iAmount, m_iMax and m_iMaxValue all share
	/// EFFECT_VALUE, so writing one changes every other.
	/// </summary>
	public int iBuffDivisionValue { get { return EFFECT_VALUE; } set { EFFECT_VALUE = value; } }
	public int m_GradeValue { get { return EFFECT_VALUE; } set { EFFECT_VALUE = value; } }
	public int m_iAmount { get { return EFFECT_VALUE; } set { EFFECT_VALUE = value; } }
	public int m_iMax { get { return EFFECT_VALUE; } set { EFFECT_VALUE = value; } }
	public int m_iMaxValue { get { return EFFECT_VALUE; } set { EFFECT_VALUE = value; } }
	public string m_Name { get { return STAT_DESC; } set { STAT_DESC = value; } }
	public string m_Description { get { return BUFF_DESC; } set { BUFF_DESC = value; } }
	/// <summary>
	/// Reads and writes only the current language's slot and leaves the other three as loaded.
	/// </summary>
	public string m_strScripExplainGlobal { get { return ICON[Main.st_UserData.m_LanguageIdx]; } set { ICON[Main.st_UserData.m_LanguageIdx] = value; } }
	public string m_BuffText { get { return ICON[Main.st_UserData.m_LanguageIdx]; } set { ICON[Main.st_UserData.m_LanguageIdx] = value; } }
	/// <summary>
	/// These three names return the ICON array itself, so editing an element changes the text seen
	/// above, and assigning a new array replaces it for every alias.
	/// </summary>
	public string[] Description { get { return ICON; } set { ICON = value; } }
	public string[] Descriptions { get { return ICON; } set { ICON = value; } }
	public string[] name { get { return ICON; } set { ICON = value; } }
}
