/// <summary>
/// NGUI widget ids of the level bonus window (and its lobby button) and the log bridge ranking window.
/// LevelBonusWindow_NewMission1_Button is the first of the 15 reward slots (+0..+14).
/// </summary>
public enum GUIIDList
{
	LevelBonusWindow_Panel = 15550,
	LevelBonusWindow_CloseButton = 15551,
	Lobby_LevelBonus_NewCount = 15552,
	Lobby_LevelBonus_Icon = 15553,
	Lobby_LevelBonus_Button = 15554,
	LevelBonusWindow_NewMission1_Button = 15560,	// 15560..15574
	LogbridgeRankingWindow_Panel = 15580,
	LogbridgeRankingWindow_List1 = 15581,
	LogbridgeRankingWindow_List2 = 15582,
	LogbridgeRankingWindow_ListTemplete = 15583,
	LogbridgeRankingWindow_ReflashButton = 15584
}
