using System.Collections.Generic;

/// <summary>
/// Crafting recipe row (MIX sheet).
/// </summary>
public class MaterialMixTable
{
	public int INDEX;
	public int MIX_CATEGORY_ID;
	public int BODY_ACTION;
	public int[] NEED_MATERIAL_INDEX;
	public int[] NEED_MATERIAL_COUNT;
	public long MIX_PRICE;
	public int ARMOR_POS;
	public int MIX_SORT_INDEX;
	public int[] PART_INDEX_LIST;
	public List<MaterialMixTable_BuffInfo> BUFF_EFFECT = new List<MaterialMixTable_BuffInfo>();
	public int OPTION_UP_UPDATE_STAT;
	public string[] OPTION_UP = new string[4];
	public string MIX_RESULT;
	public string[] MIX_BODY_PARTS = new string[4];
}
