/// <summary>
/// Kind of message box. NorMessage is a passing notice; the others ask Yes/No and run their action on Yes.
/// </summary>
public enum GameMessageType
{
	NorMessage = 0,
	ExitGame,
	ExitApp,
	UpdateApp,
	LogBridgeAttackCntReset,
	PvPAttackReset,
	ResetRaid,
	DeleteFriend,
	DeleteMember,
	DeleteFarmSlot,
	EnterStage,
	EnterRaid,
	LeaveClan,
	BanChat,
	ServerBanChat,
	EnterInfinityDungeon,
	EnterDayDungeon,
	ExpandINN,
	GoFaceBook,
	SettingRune,
	RemoveRune,
	UnlockRuneSlot,
	ChangeClanMaster,
	SettingSpecialWeapon,
	RemoveSpecialWeapon,
	BlackFeatherLevelUp,
	EnchantRune,
	EnterTestTower,
	EliteDungeonReset,
	ResetPassive,
	RubyUpGradeChar
}
