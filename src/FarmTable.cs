/// <summary>
/// Farm crop row (FAT sheet).
/// </summary>
public class FarmTable
{
	public int INDEX;
	public int GROUP_NAME;
	public int CATEGORY;
	public int RESULT_ITEM_INDEX;
	public string[] REQUEST_MATERIAL_INDEX = new string[4];
	public string[] COST = new string[4];
}
