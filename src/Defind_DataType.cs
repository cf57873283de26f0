/// <summary>
/// Craft recipe kind (MIX MakeType column): 1 and 3 are boxes (5-grade frame), 2 summon-stone pieces. 4 (equipment) and
/// 5 (princess costumes) are the categories GameTableManager.Find_PartMaxMIX_Table reads, so medals and potions come after.
/// </summary>
public enum Defind_DataType
{
	MAT_EQUIP = 1,
	MAT_MAKEPIECE = 2,
	MAT_MAKINGPIECE = 3,
	MAT_MEDAL = 6,
	MAT_POTION = 7
}
