/// <summary>
/// Craft recipe kind (MIX MakeType column): 1 and 3 are boxes (5-grade frame), 2 summon-stone pieces.
/// </summary>
public enum Defind_DataType
{
	MAT_EQUIP = 1,
	MAT_MAKEPIECE = 2,
	MAT_MAKINGPIECE = 3,
	MAT_MEDAL = 4,
	MAT_POTION = 5
}
