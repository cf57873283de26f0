/// <summary>
/// Lobby state machine (starts at NONE, which moves to LOGIN).
/// </summary>
public enum LOBBYSTATE
{
	NONE = 0,
	LOGIN,
	INTRO,
	CREATENICKNAME,
	LOBBY,
	STAGE
}
