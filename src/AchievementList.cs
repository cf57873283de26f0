/// <summary>
/// Achievement index (ACV INDEX) counted by the password chest.
/// </summary>
public static class AchievementList
{
	public const int StuffProduction_PasswordChest = 14;
}
