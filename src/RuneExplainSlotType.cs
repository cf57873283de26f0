/// <summary>
/// Which list a rune explain slot belongs to.
/// </summary>
public enum RuneExplainSlotType
{
	Setting,
	SettingList,
	ExtractList,
	PetExpList
}
