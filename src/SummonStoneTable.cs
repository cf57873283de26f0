/// <summary>
/// Summon stone row (SUT sheet), one stone level (CHAR_INDEX 0-4): NEED_NAME is the per-language name,
/// NEED_NUM the per-language description, ACQUISITION the summon cost ratio and SUMMON_SECOND
/// (m_SummonSecond) the seconds a summon takes. m_iCount is the user's count (from the server).
/// </summary>
public class SummonStoneTable
{
	public int CHAR_INDEX;
	public string[] NEED_NAME = new string[4];
	public string[] NEED_NUM = new string[4];
	public int ACQUISITION;

	public int m_iCount;
	// seconds a summon with this stone takes
	public int m_SummonSecond;

	public int iBusyRate { get { return CHAR_INDEX; } set { CHAR_INDEX = value; } }
	public int m_Grade { get { return CHAR_INDEX; } set { CHAR_INDEX = value; } }
	public int ms_SummonLevel { get { return CHAR_INDEX; } set { CHAR_INDEX = value; } }
	public string[] m_szName { get { return NEED_NAME; } set { NEED_NAME = value; } }
	public string[] szName { get { return NEED_NAME; } set { NEED_NAME = value; } }
	public string[] TextDesc { get { return NEED_NAME; } set { NEED_NAME = value; } }
	public string[] m_Explain { get { return NEED_NUM; } set { NEED_NUM = value; } }
	public int ms_Ratio { get { return ACQUISITION; } set { ACQUISITION = value; } }
	public int CurHaveCnt { get { return m_iCount; } set { m_iCount = value; } }
	public int iStoneCNT { get { return m_iCount; } set { m_iCount = value; } }
	public int m_ConsumeItemHave { get { return m_iCount; } set { m_iCount = value; } }
	public int m_SummonStoneCnt { get { return m_iCount; } set { m_iCount = value; } }
	public int ms_StoneCnt { get { return m_iCount; } set { m_iCount = value; } }
}
