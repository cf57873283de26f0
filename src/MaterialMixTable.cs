/*
 * Holds one crafting recipe row as public fields and exposes them again under many alias
 * properties, each reading and writing the same field. Arrays and the BUFF_EFFECT list are handed
 * out as the same instances, so an edit through one alias is seen through all of them. The loader
 * fills the upper-case columns. PART_LIST is the user's own state and starts as eight false flags.
 */
using System.Collections.Generic;

/// <summary>
/// Crafting recipe row (MIX sheet): equipment, costumes and pieces. MIX_RESULT is the image/prefab,
/// OPTION_UP the per-language name, MIX_BODY_PARTS the per-language level text and PART_INDEX_LIST the
/// princess skills it needs (-1 for none). PART_LIST holds the user's opened flags per party slot
/// (0-3 own, 4-7 the other side).
/// </summary>
public class MaterialMixTable
{
	public int INDEX;
	public int MIX_CATEGORY_ID;
	public int BODY_ACTION;
	/// <summary>
	/// NEED_MATERIAL_INDEX, NEED_MATERIAL_COUNT and PART_INDEX_LIST have no initializer, so they
	/// and their aliases return null until they are assigned.
	/// </summary>
	public int[] NEED_MATERIAL_INDEX;
	public int[] NEED_MATERIAL_COUNT;
	/// <summary>
	/// The price is a long, exposed as m_Price.
	/// </summary>
	public long MIX_PRICE;
	public int ARMOR_POS;
	public int MIX_SORT_INDEX;
	public int[] PART_INDEX_LIST;
	/// <summary>
	/// Starts as an empty list, so it is never null. abilityBuffList, BuffList and Buffs return
	/// this same list.
	/// </summary>
	public List<MaterialMixTable_BuffInfo> BUFF_EFFECT = new List<MaterialMixTable_BuffInfo>();
	public int OPTION_UP_UPDATE_STAT;
	/// <summary>
	/// OPTION_UP and MIX_BODY_PARTS each have four per-language slots.
	/// </summary>
	public string[] OPTION_UP = new string[4];
	public string MIX_RESULT;
	public string[] MIX_BODY_PARTS = new string[4];

	/// <summary>
	/// All eight flags start false. Opened, IsOpen, m_bAccquired and m_IsRealInsert return this
	/// same array, so marking a slot through one is seen by the others.
	/// </summary>
	public bool[] PART_LIST = new bool[8];

	/// <summary>
	/// m_Grade here shares INDEX, so setting it changes the recipe's index.
	/// </summary>
	public int MIXIndex { get { return INDEX; } set { INDEX = value; } }
	public int prin_costum_index { get { return INDEX; } set { INDEX = value; } }
	public int m_Grade { get { return INDEX; } set { INDEX = value; } }
	/// <summary>
	/// chtNum, m_DressID and MakeResourceIndex share BODY_ACTION.
	/// </summary>
	public int chtNum { get { return BODY_ACTION; } set { BODY_ACTION = value; } }
	public int m_DressID { get { return BODY_ACTION; } set { BODY_ACTION = value; } }
	public int MakeResourceIndex { get { return BODY_ACTION; } set { BODY_ACTION = value; } }
	/// <summary>
	/// MakeType, m_MakeType and m_ResultTable share MIX_CATEGORY_ID.
	/// </summary>
	public int MakeType { get { return MIX_CATEGORY_ID; } set { MIX_CATEGORY_ID = value; } }
	public int m_MakeType { get { return MIX_CATEGORY_ID; } set { MIX_CATEGORY_ID = value; } }
	public int m_ResultTable { get { return MIX_CATEGORY_ID; } set { MIX_CATEGORY_ID = value; } }
	/// <summary>
	/// eqip_part, iType and MaterialType share ARMOR_POS.
	/// </summary>
	public int eqip_part { get { return ARMOR_POS; } set { ARMOR_POS = value; } }
	public int iType { get { return ARMOR_POS; } set { ARMOR_POS = value; } }
	public int MaterialType { get { return ARMOR_POS; } set { ARMOR_POS = value; } }
	/// <summary>
	/// el_array_index, Grade and iLevel share MIX_SORT_INDEX, so Grade here is a different field
	/// from m_Grade above.
	/// </summary>
	public int el_array_index { get { return MIX_SORT_INDEX; } set { MIX_SORT_INDEX = value; } }
	public int Grade { get { return MIX_SORT_INDEX; } set { MIX_SORT_INDEX = value; } }
	public int iLevel { get { return MIX_SORT_INDEX; } set { MIX_SORT_INDEX = value; } }
	/// <summary>
	/// Four names return NEED_MATERIAL_INDEX and four return NEED_MATERIAL_COUNT. Assigning a new
	/// array through one swaps it for every alias of that field.
	/// </summary>
	public int[] m_ItemIndex { get { return NEED_MATERIAL_INDEX; } set { NEED_MATERIAL_INDEX = value; } }
	public int[] m_MinusArray { get { return NEED_MATERIAL_INDEX; } set { NEED_MATERIAL_INDEX = value; } }
	public int[] MixNeedItemArray { get { return NEED_MATERIAL_INDEX; } set { NEED_MATERIAL_INDEX = value; } }
	public int[] need_material_index { get { return NEED_MATERIAL_INDEX; } set { NEED_MATERIAL_INDEX = value; } }
	public int[] m_MinusCntArray { get { return NEED_MATERIAL_COUNT; } set { NEED_MATERIAL_COUNT = value; } }
	public int[] MixNeedItemCntArray { get { return NEED_MATERIAL_COUNT; } set { NEED_MATERIAL_COUNT = value; } }
	public int[] m_UseCount { get { return NEED_MATERIAL_COUNT; } set { NEED_MATERIAL_COUNT = value; } }
	public int[] need_material_value { get { return NEED_MATERIAL_COUNT; } set { NEED_MATERIAL_COUNT = value; } }
	/// <summary>
	/// needs_ability and MakeResourceArray return PART_INDEX_LIST.
	/// </summary>
	public int[] needs_ability { get { return PART_INDEX_LIST; } set { PART_INDEX_LIST = value; } }
	public int[] MakeResourceArray { get { return PART_INDEX_LIST; } set { PART_INDEX_LIST = value; } }
	public List<MaterialMixTable_BuffInfo> abilityBuffList { get { return BUFF_EFFECT; } set { BUFF_EFFECT = value; } }
	public List<MaterialMixTable_BuffInfo> BuffList { get { return BUFF_EFFECT; } set { BUFF_EFFECT = value; } }
	public List<MaterialMixTable_BuffInfo> Buffs { get { return BUFF_EFFECT; } set { BUFF_EFFECT = value; } }
	public long m_Price { get { return MIX_PRICE; } set { MIX_PRICE = value; } }
	/// <summary>
	/// Three names share MIX_RESULT.
	/// </summary>
	public string asset_path { get { return MIX_RESULT; } set { MIX_RESULT = value; } }
	public string m_PrefabName { get { return MIX_RESULT; } set { MIX_RESULT = value; } }
	public string ImageName { get { return MIX_RESULT; } set { MIX_RESULT = value; } }
	/// <summary>
	/// Four names return the OPTION_UP array, and return_lv returns MIX_BODY_PARTS.
	/// </summary>
	public string[] m_Name { get { return OPTION_UP; } set { OPTION_UP = value; } }
	public string[] MakeName { get { return OPTION_UP; } set { OPTION_UP = value; } }
	public string[] name { get { return OPTION_UP; } set { OPTION_UP = value; } }
	public string[] Name { get { return OPTION_UP; } set { OPTION_UP = value; } }
	public string[] return_lv { get { return MIX_BODY_PARTS; } set { MIX_BODY_PARTS = value; } }
	public bool[] Opened { get { return PART_LIST; } set { PART_LIST = value; } }
	public bool[] IsOpen { get { return PART_LIST; } set { PART_LIST = value; } }
	public bool[] m_bAccquired { get { return PART_LIST; } set { PART_LIST = value; } }
	public bool[] m_IsRealInsert { get { return PART_LIST; } set { PART_LIST = value; } }
}
