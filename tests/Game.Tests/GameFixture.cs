using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the game for one test: the host's scene, an in-process stand-in server with a new
/// store, and a data folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> Seen = new List<string>();
	protected readonly GameHost Host;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		Host = new GameHost(Seen.Add);
		Host.Start();
	}

	/// <summary>Logs in as a guest on server 1: LoginWindow's guest button, then the server button.</summary>
	protected void LogInAsGuest()
	{
		Host.Click(1042);
		Host.Click(1021);
	}

	/// <summary>A new user: taps through the intro talk, names the commander and enters the first stage.</summary>
	protected void CreateCommander(string nickname)
	{
		LogInAsGuest();
		for (int i = 0; i < 20 && !Main.st_CreateNickName.m_isVisible; ++i)
			Host.Command("tap");
		Host.Type((int)install_window_id.IP_NICKNAME, nickname);
		Host.Click((int)install_window_id.BT_SETTING_NICKNAME_OK);
	}

	/// <summary>A new commander who has played the first stage and stands in the lobby, its first talk read.</summary>
	protected void EnterLobby(string nickname)
	{
		CreateCommander(nickname);
		for (int i = 0; i < 100 && Main.st_Lobby.GetState() != LOBBYSTATE.LOBBY; ++i)
		{
			Host.Frames(60);
			Host.Command("tap");
		}
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
		for (int i = 0; i < 5; ++i)
			Host.Command("tap");
	}

	public void Dispose()
	{
		Host.Dispose();
	}
}
