/// <summary>
/// Kind of battle the stage runs.
/// </summary>
public enum StageType
{
	Normal = 0,
	Raid,
	PVP,
	LogBridge,
	Azit,
	TestAzit,
	PrivateAzit,
	ServerBattle,
	Server5WinBattle,
	DayDungeon,
	InfinityDungeon,
	TestTower
}
