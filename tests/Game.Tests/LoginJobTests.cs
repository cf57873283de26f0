using Xunit;

public class LoginJobTests : GameTest
{
	[Fact]
	public void GuestLogsInNamesTheCommanderAndEntersTheFirstStage()
	{
		LogInAsGuest();
		Assert.Equal(LOBBYSTATE.INTRO, Main.st_Lobby.GetState());
		Assert.Equal(string.Empty, Main.st_UserData.m_UserInfo.m_sNickName);

		CreateCommander("Hero1");

		Assert.Equal("Hero1", Main.st_UserData.m_UserInfo.m_sNickName);
		Assert.False(Main.st_CreateNickName.m_isVisible);
		Assert.Equal(LOBBYSTATE.STAGE, Main.st_Lobby.GetState());
		Assert.Equal(10000, Main.st_Stage.m_CurSST.INDEX);
	}

	[Fact]
	public void AnEmptyNicknameIsNotSent()
	{
		CreateCommander(string.Empty);

		Assert.True(Main.st_CreateNickName.m_isVisible);
		Assert.Equal(string.Empty, Main.st_UserData.m_UserInfo.m_sNickName);
		Assert.Equal(LOBBYSTATE.CREATENICKNAME, Main.st_Lobby.GetState());
	}

	[Fact]
	public void TheFirstStageEndsInTheLobby()
	{
		EnterLobby("Hero2");

		Assert.Equal(GAMEROOMSTATE.NONE, Main.st_Stage.m_RoomState);
		Assert.NotEmpty(Main.st_CharacterManager.m_CharInven);
	}
}
