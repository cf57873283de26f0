/// <summary>
/// Achievement row (ACV sheet): one mission of an achievement group.
/// </summary>
public class AchievementTable
{
	public int INDEX;
	public int ACV_GROUP_INDEX;
	public int MISSION_SORT;
	public string[] MISSION_CONTENTS = new string[4];
}
