/// <summary>
/// Farm crop row (FAT sheet): CATEGORY is the growing time in minutes, REQUEST_MATERIAL_INDEX the
/// per-language name and COST the sprite of each of the four growth steps.
/// </summary>
public class FarmTable
{
	public int INDEX;
	public int GROUP_NAME;
	public int CATEGORY;
	public int RESULT_ITEM_INDEX;
	public string[] REQUEST_MATERIAL_INDEX = new string[4];
	public string[] COST = new string[4];

	public int MT_Index { get { return INDEX; } set { INDEX = value; } }
	public int nItemBuffIndex { get { return RESULT_ITEM_INDEX; } set { RESULT_ITEM_INDEX = value; } }
	public int plant_time { get { return CATEGORY; } set { CATEGORY = value; } }
	public int m_iNeedMin { get { return CATEGORY; } set { CATEGORY = value; } }
	public string[] plant_name { get { return REQUEST_MATERIAL_INDEX; } set { REQUEST_MATERIAL_INDEX = value; } }
	public string[] plant_step { get { return COST; } set { COST = value; } }
}
