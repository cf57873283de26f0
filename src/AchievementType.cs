/// <summary>
/// Achievement indexes (the ACV table's INDEX column) for AchievementListWindow.AddAchievementCnt(int, int).
/// Indexes 3, 4, 5, 9, 23 and 25 are passed as literals elsewhere, so these avoid them.
/// </summary>
public static class AchievementType
{
	public const int Play_Count = 1;	// day dungeon played
	public const int Clear_Stage_Count = 2;	// day dungeon cleared
	public const int Failure_Count = 6;	// day dungeon failed
	public const int ACH_ENCHANT = 8;	// heroes sold
	public const int MaterialSell = 10;
	public const int at_EnchantOption = 11;
	public const int CONQUER = 15;	// azit battle played
	public const int DEFENSE_BUY = 16;	// raid played
	public const int DEFENSE_BOSS_GETGOLD = 17;	// raid won
	public const int GetPvpReward = 18;
	public const int GetAzitReward = 19;
	public const int Get_Password_Reward = 20;
}
