/// <summary>
/// Material item row (MIT sheet): SORT is the item kind, NAME the per-language name and CHANNEL the
/// icon sprite. m_iCount is the user's held count (from the server); m_cMaterialCnt the last refine result.
/// </summary>
public class MaterialItemTable
{
	public int INDEX;
	public int SORT;
	public int GRADE;
	/// <summary>
	/// m_Name indexes this array with Main.st_UserData.m_LanguageIdx, which must be 0-3, or it
	/// throws IndexOutOfRangeException.
	/// </summary>
	public string[] NAME = new string[4];
	public string CHANNEL;

	/// <summary>
	/// Reached through ten int aliases, from blb to unit, plus the long invenCnt. All of them read
	/// and write this same field.
	/// </summary>
	public int m_iCount;
	public int m_cMaterialCnt;

	public int index { get { return INDEX; } set { INDEX = value; } }
	public int m_iIndex { get { return INDEX; } set { INDEX = value; } }
	public int m_TableIndex { get { return INDEX; } set { INDEX = value; } }
	public int MakingTableIndex { get { return INDEX; } set { INDEX = value; } }
	public int material_uniq_id { get { return INDEX; } set { INDEX = value; } }
	public int nMIT_Index { get { return INDEX; } set { INDEX = value; } }
	/// <summary>
	/// Four names share GRADE, needGold among them, so a write through any of them is seen by all.
	/// </summary>
	public int grade { get { return GRADE; } set { GRADE = value; } }
	public int m_Grade { get { return GRADE; } set { GRADE = value; } }
	public int m_iGrade { get { return GRADE; } set { GRADE = value; } }
	public int needGold { get { return GRADE; } set { GRADE = value; } }
	/// <summary>
	/// m_iType and m_Kind both share SORT.
	/// </summary>
	public int m_iType { get { return SORT; } set { SORT = value; } }
	public int m_Kind { get { return SORT; } set { SORT = value; } }
	public string[] materilal_name { get { return NAME; } set { NAME = value; } }
	public string[] m_Desc { get { return NAME; } set { NAME = value; } }
	public string m_Name { get { return NAME[Main.st_UserData.m_LanguageIdx]; } set { NAME[Main.st_UserData.m_LanguageIdx] = value; } }
	/// <summary>
	/// Both names share CHANNEL, the icon sprite.
	/// </summary>
	public string m_c6MaterialIconName { get { return CHANNEL; } set { CHANNEL = value; } }
	public string m_IconName { get { return CHANNEL; } set { CHANNEL = value; } }
	public int blb { get { return m_iCount; } set { m_iCount = value; } }
	public int cnt { get { return m_iCount; } set { m_iCount = value; } }
	public int CurHaveCnt { get { return m_iCount; } set { m_iCount = value; } }
	public int have_cnt { get { return m_iCount; } set { m_iCount = value; } }
	public int iCnt { get { return m_iCount; } set { m_iCount = value; } }
	public int m_Cnt { get { return m_iCount; } set { m_iCount = value; } }
	public int m_iCnt { get { return m_iCount; } set { m_iCount = value; } }
	/// <summary>
	/// The only alias of m_cMaterialCnt; it never touches m_iCount.
	/// </summary>
	public int m_iRefineCnt { get { return m_cMaterialCnt; } set { m_cMaterialCnt = value; } }
	public int m_Value { get { return m_iCount; } set { m_iCount = value; } }
	public int Table_Cnt { get { return m_iCount; } set { m_iCount = value; } }
	public int unit { get { return m_iCount; } set { m_iCount = value; } }
	/// <summary>
	/// Reading widens m_iCount to long. Writing casts back to int, and in the default unchecked
	/// context a value above int.MaxValue wraps, so 2147483648 is stored as -2147483648.
	/// </summary>
	public long invenCnt { get { return m_iCount; } set { m_iCount = (int)value; } }
}
