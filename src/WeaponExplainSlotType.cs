/// <summary>
/// Which list a special weapon explain slot belongs to.
/// </summary>
public enum WeaponExplainSlotType
{
	Setting,
	SettingList
}
