/// <summary>
/// Achievement index (ACV INDEX) counted by hero enchanting.
/// </summary>
public static class GetCharAchievementType
{
	public const int EnchantCnt = 7;	// heroes used as enchant material
}
