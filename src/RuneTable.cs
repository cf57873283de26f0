/// <summary>
/// Rune row (RNT sheet): RUNE_EFFECT_INDEX is the RuneBuffArrayType, RUNE_VALUE its value (the server may
/// replace it), PROB_GRP the grade, LEVEL the enchant level and RUNE_NEED the per-language name.
/// m_iHoldCount is the user's count (from the server); invenCnt the count the last result added.
/// </summary>
public class RuneTable
{
	public int INDEX;
	public int RUNE_TYPE;
	public int PROB_GRP;
	public int LEVEL;
	public int RUNE_EFFECT_INDEX;
	public int RUNE_EFFECT_NAME;
	public float RUNE_VALUE;
	/// <summary>
	/// Both arrays start with four null entries. szName returns and replaces this same array
	/// object, so writing szName[i] changes RUNE_NEED[i] too.
	/// </summary>
	public string[] RUNE_NEED = new string[4];
	public string[] MONSTER_CHANNEL = new string[4];

	/// <summary>
	/// HaveCount, IR_Cnt, Remain, m_iRuneLevel and prevInvenCnt all read and write this field, so
	/// setting Remain to 5 makes HaveCount and the others return 5. invenCnt has no alias.
	/// </summary>
	public int m_iHoldCount;
	public int invenCnt;

	/// <summary>
	/// Index, _Key, IR_Index, m_iIndex, m_nIndex and ObscuredInfoIndex are six names for INDEX:
	/// after IR_Index = 7, m_nIndex also returns 7.
	/// </summary>
	public int Index { get { return INDEX; } set { INDEX = value; } }
	public int _Key { get { return INDEX; } set { INDEX = value; } }
	public int IR_Index { get { return INDEX; } set { INDEX = value; } }
	public int m_iIndex { get { return INDEX; } set { INDEX = value; } }
	public int m_nIndex { get { return INDEX; } set { INDEX = value; } }
	public int ObscuredInfoIndex { get { return INDEX; } set { INDEX = value; } }
	/// <summary>
	/// iIndex belongs with rune_type to RUNE_TYPE, not to INDEX.
	/// </summary>
	public int iIndex { get { return RUNE_TYPE; } set { RUNE_TYPE = value; } }
	public int rune_type { get { return RUNE_TYPE; } set { RUNE_TYPE = value; } }
	/// <summary>
	/// iEnchant is LEVEL under another name.
	/// </summary>
	public int iEnchant { get { return LEVEL; } set { LEVEL = value; } }
	/// <summary>
	/// Five names share RUNE_EFFECT_INDEX, so iGroupIndex, BuffType, bob, m_nBuffType and
	/// m_RuneType always agree.
	/// </summary>
	public int iGroupIndex { get { return RUNE_EFFECT_INDEX; } set { RUNE_EFFECT_INDEX = value; } }
	public int BuffType { get { return RUNE_EFFECT_INDEX; } set { RUNE_EFFECT_INDEX = value; } }
	public int bob { get { return RUNE_EFFECT_INDEX; } set { RUNE_EFFECT_INDEX = value; } }
	public int m_nBuffType { get { return RUNE_EFFECT_INDEX; } set { RUNE_EFFECT_INDEX = value; } }
	public int m_RuneType { get { return RUNE_EFFECT_INDEX; } set { RUNE_EFFECT_INDEX = value; } }
	/// <summary>
	/// Five float names share RUNE_VALUE, so a value written through BuffValue is what fValue and
	/// Value read back.
	/// </summary>
	public float Value { get { return RUNE_VALUE; } set { RUNE_VALUE = value; } }
	public float BuffValue { get { return RUNE_VALUE; } set { RUNE_VALUE = value; } }
	public float fValue { get { return RUNE_VALUE; } set { RUNE_VALUE = value; } }
	public float m_fBuffValue { get { return RUNE_VALUE; } set { RUNE_VALUE = value; } }
	public float m_Value { get { return RUNE_VALUE; } set { RUNE_VALUE = value; } }
	/// <summary>
	/// Six names share PROB_GRP, so Grade, star and m_PetExp, among the others, always give the
	/// same number.
	/// </summary>
	public int Grade { get { return PROB_GRP; } set { PROB_GRP = value; } }
	public int G_Index { get { return PROB_GRP; } set { PROB_GRP = value; } }
	public int IR_Grade { get { return PROB_GRP; } set { PROB_GRP = value; } }
	public int m_Grade { get { return PROB_GRP; } set { PROB_GRP = value; } }
	public int star { get { return PROB_GRP; } set { PROB_GRP = value; } }
	public int m_PetExp { get { return PROB_GRP; } set { PROB_GRP = value; } }
	public string[] szName { get { return RUNE_NEED; } set { RUNE_NEED = value; } }
	public int HaveCount { get { return m_iHoldCount; } set { m_iHoldCount = value; } }
	public int IR_Cnt { get { return m_iHoldCount; } set { m_iHoldCount = value; } }
	public int Remain { get { return m_iHoldCount; } set { m_iHoldCount = value; } }
	public int m_iRuneLevel { get { return m_iHoldCount; } set { m_iHoldCount = value; } }
	public int prevInvenCnt { get { return m_iHoldCount; } set { m_iHoldCount = value; } }
}
