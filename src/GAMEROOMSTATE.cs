/// <summary>
/// Stage state machine (Stage.m_RoomState; 0 is idle).
/// </summary>
public enum GAMEROOMSTATE
{
	NONE = 0,
	READY,
	INTRO,
	PLAYING,
	INTROBATTLEEND,
	GAMEOVER,
	STAGECLEAR,
	SHOWLEVELUP,
	SENDADDEXPPACKET,
	EDITMODE
}
