using System;
using UnityEngine.StandIn;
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

	/// <summary>The game starts again with a new stand-in server, made while one setting of the start is set.</summary>
	void StartServerWith(string setting, string value)
	{
		Environment.SetEnvironmentVariable(setting, value);
		try { Host.Start(); }
		finally { Environment.SetEnvironmentVariable(setting, null); }
	}

	[Fact]
	public void TheServersMaintenanceTextClosesTheGameAndANewerVersionAsksForAnUpdate()
	{
		StartServerWith("GAME_SERVER_MAINTENANCE", "Closed until noon.");
		LogInAsGuest();
		Assert.Contains("message: Closed until noon.", Seen);
		Host.Click(ID.BTN_YES_ONLY_OK);
		Assert.True(Player.QuitRequested);

		StartServerWith("GAME_SERVER_VERSION", "8");
		Seen.Clear();
		LogInAsGuest();
		Assert.Contains("message: " + ErrorList.GetErrorText(203), Seen);
		Assert.DoesNotContain("message: Closed until noon.", Seen);
		// Its OK opens the store page and closes the game.
		Host.Click(ID.BTN_YES_ONLY_OK);
		Assert.Contains(Seen, line => line.StartsWith("url: https://play.google.com/store/apps/details?id="));
		Assert.True(Player.QuitRequested);
	}

	[Fact]
	public void ThePlayServicesLoginIsRefusedAndTheDeviceLoginStaysOffered()
	{
		// The start asks for a sign-in; refused, it offers the device login, not the servers.
		Assert.Equal(1, Player.SignInsAsked);
		Assert.True(Shown(1040));
		Assert.False(Shown(1004));

		int mark = Seen.Count;
		Host.Click(1041);
		Assert.Equal(2, Player.SignInsAsked);
		Assert.True(ToldSince(mark, "GooglePlayService Fail"));
		Assert.False(Shown(1004));

		// Never signed in, there is nothing to sign out of.
		mark = Seen.Count;
		Host.Click(1020);
		Assert.False(ToldSince(mark, "Logout"));
		Assert.Equal(LOBBYSTATE.LOGIN, Main.st_Lobby.GetState());
	}

	[Fact]
	public void ATypedDeviceIdIsKeptAndLogsBackInAfterARestart()
	{
		LogInWithDeviceId("old-phone");
		NameCommander("Keeper");

		// The next start offers the id typed last, beside this device's own.
		Restart(false);
		Host.Click(1043);
		Assert.Equal("old-phone", NGUI_IDManager.FindInID<UIInput>((int)UI_OBJ_LIST.UDID_INPUT).value);
		Assert.Equal("UDID : " + OpenUDID.GetUDID(), NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.UDID_LABEL).text);
		Host.Click((int)UI_OBJ_LIST.UDID_OK_BUTTON);
		Host.Click(1021);
		Assert.Equal("Keeper", Main.st_UserData.m_UserInfo.m_sNickName);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
	}

	[Fact]
	public void TheChosenLanguageIsTheLanguageOfTheMessages()
	{
		EnterLobby("Linguist");
		// No button of the game opens the language window: the scene did.
		Host.Command("press SelectLanguage OpenWindow");
		Host.Click(8102);
		Host.Click(8104);
		Assert.False(Shown(8100));

		int mark = Seen.Count;
		Host.Command("key escape");
		Assert.True(ToldSince(mark, "Do you want to quit the game?"));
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
