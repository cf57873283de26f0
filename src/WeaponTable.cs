/// <summary>
/// Weapon row (WPT sheet).
/// </summary>
public class WeaponTable
{
	public int INDEX;
	public string NAME;
	public int STAT_LVL;
	public int GRADE;
	public int ATK;
	public int ACTIVE;
	public string ACTIVE_DESC;
	public int LOOT_SORT;
}
