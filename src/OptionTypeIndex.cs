/// <summary>
/// Option line index: OptionWindow gives line i type i and saves the lines in this order (12 lines).
/// Line 4 mirrors the sign-in state; lines 8 and 10 default to off.
/// </summary>
public enum OptionTypeIndex
{
	BGM = 0,
	SoundFx = 1,
	BattleEffect = 2,
	ShowNormalDamage = 3,
	GoogleLogin = 4,
	ShowCriDamage = 5,
	ChatColor = 6,
	RealTimeChat = 7,
	NOReplayTalk = 8,
	AutoLock5Grade = 9,
	LowCPU = 10,
	HideHomeBtn = 11
}
