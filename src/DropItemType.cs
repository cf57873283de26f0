/// <summary>
/// What a drop is: a battle item or a farm harvest.
/// </summary>
public enum DropItemType
{
	ITEM,
	FARM
}
