/// <summary>
/// Achievement indexes (ACV INDEX) counted by equipment crafting.
/// </summary>
public static class Achievement_Type
{
	public const int ExtractEquipment = 12;
	public const int ExtractAccessory = 13;
}
