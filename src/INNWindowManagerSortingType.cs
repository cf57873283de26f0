/// <summary>
/// Hero list sort order.
/// </summary>
public enum INNWindowManagerSortingType
{
	Level,
	Grade
}
