using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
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
	// The data folder the test started with: the device whose guest is the test's first player.
	readonly string m_FirstDevice = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_FirstDevice);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		Host = new GameHost(Seen.Add);
		Host.Start();
	}

	/// <summary>Dice for the stand-in server that always roll their lowest: the first card of the card game wins, every chance comes up.</summary>
	protected sealed class LowestRolls : System.Random
	{
		public override int Next(int minValue, int maxValue) { return minValue; }
		public override int Next(int maxValue) { return 0; }
		public override double NextDouble() { return 0.0; }
	}

	/// <summary>Dice that always roll their highest: a summon gives the table's last hero of the grade it rolls.</summary>
	protected class HighestRolls : System.Random
	{
		public override int Next(int minValue, int maxValue) { return System.Math.Max(minValue, maxValue - 1); }
		public override int Next(int maxValue) { return System.Math.Max(0, maxValue - 1); }
		public override double NextDouble() { return 0.999; }
	}

	/// <summary>Logs in as a guest on server 1: LoginWindow's guest button, then the server button.</summary>
	protected void LogInAsGuest()
	{
		Host.Click(1042);
		Host.Click(1021);
	}

	/// <summary>Logs in on server 1 with a typed device id (the login window's UDID login): another player.</summary>
	protected void LogInWithDeviceId(string udid)
	{
		Host.Click(1043);
		Host.Type((int)UI_OBJ_LIST.UDID_INPUT, udid);
		Host.Click((int)UI_OBJ_LIST.UDID_OK_BUTTON);
		Host.Click(1021);
	}

	/// <summary>A new user after logging in: taps through the intro talk, names the commander and enters the first stage.</summary>
	protected void NameCommander(string nickname)
	{
		for (int i = 0; i < 20 && !Main.st_CreateNickName.m_isVisible; ++i)
			Host.Command("tap");
		Host.Type((int)install_window_id.IP_NICKNAME, nickname);
		Host.Click((int)install_window_id.BT_SETTING_NICKNAME_OK);
	}

	/// <summary>A new guest user: the intro, the commander's name and the first stage.</summary>
	protected void CreateCommander(string nickname)
	{
		LogInAsGuest();
		NameCommander(nickname);
	}

	/// <summary>Plays on (a stage, talks) until the lobby stands open, its talk read and the daily login reward (a day's first login) closed.</summary>
	protected void WaitForLobby()
	{
		for (int i = 0; i < 100 && Main.st_Lobby.GetState() != LOBBYSTATE.LOBBY; ++i)
		{
			Host.Frames(60);
			Host.Command("tap");
		}
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
		for (int i = 0; i < 5; ++i)
			Host.Command("tap");
		if (Main.st_DayRawardWindow.m_isVisible)
			Host.Click(4101);
	}

	/// <summary>A new commander who has played the first stage and stands in the lobby, its first talk read.</summary>
	protected void EnterLobby(string nickname)
	{
		CreateCommander(nickname);
		WaitForLobby();
	}

	/// <summary>
	/// Starts the game again against this test's stand-in server: on the same device, or on a new one (a data
	/// folder of its own). The player still has to log in.
	/// </summary>
	protected void Restart(bool newDevice)
	{
		if (newDevice)
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Host.ServerUrl);
		Host.Start();
	}

	/// <summary>The first player comes back: the game starts again on the first device, its guest logs in and plays into the lobby.</summary>
	protected void ComeBackAsGuest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_FirstDevice);
		Restart(false);
		LogInAsGuest();
		WaitForLobby();
	}

	/// <summary>
	/// Level 100 takes a long play: the store is given the hero at the top of grade 10, which the game reads as the
	/// first player comes back; the inn shows its card. Returns the hero as the game now holds it.
	/// </summary>
	protected CharInvenData RaiseToLevelHundred(CharInvenData hero)
	{
		Host.Server.RaiseHero(Main.st_UserData.m_UserInfo.m_UserID, (int)hero.uniqueIndex, 10);
		ComeBackAsGuest();
		hero = Main.st_CharacterManager.FindInvenChar((int)hero.uniqueIndex);
		Host.Click(6103);
		Press(NGUI_IDManager.FindInID<UIGrid>(9806).GetComponentsInChildren<InnCharListSlot>().Single(s => s.m_charInvenData == hero), "ClickChar");
		return hero;
	}

	/// <summary>Opens a 10,000,000 gold password chest with a key and guesses 0000: with LowestRolls on the server, the password.</summary>
	protected void OpenTheLowestPasswordChest()
	{
		Host.Click(6118);
		Host.Click(ID.PasswordChest_T_3_Btn);
		Host.Click(ID.PasswordChest_Start_Btn);
		// The digits start at 0123: each turns on to 0.
		for (int digit = 1; digit < 4; ++digit)
			for (int turn = digit; turn < 10; ++turn)
				Host.Command("press " + (4304 + digit) + " OnClick");
		Host.Click(4312);
	}

	/// <summary>
	/// A hundred million gold as a player finds it: seven hours of the ticket mine give seven more chest keys, and each
	/// of the ten chests (loaded dice: its password is 0000) mails ten million, taken from the mailbox.
	/// </summary>
	protected void FindAHundredMillionGold()
	{
		Host.Server.Random = new LowestRolls();
		Host.Server.PassTime(TimeSpan.FromHours(7));
		Host.Click(15345);
		Host.Click(15346);
		for (int i = 0; i < 10; ++i)
		{
			OpenTheLowestPasswordChest();
			Host.Click(4314);
		}
		Host.Click(6114);
		Host.Click(3207);
		Host.Click(3204);
	}

	/// <summary>
	/// What a prefab's own button sends (list rows, cards, plots), or a scene's button that opened a window:
	/// the start's press command on the object, named as the player names it (widget id, row, window type);
	/// with the object whose value the scene's button passed along, named the same way.
	/// </summary>
	protected void Press(Component target, string message, Component argument = null)
	{
		string where = Host.Where(target.gameObject);
		Assert.NotNull(where);
		int mark = Seen.Count;
		Host.Command("press " + where + " " + message + (argument != null ? " " + Host.Where(argument.gameObject) : ""));
		Assert.False(ToldSince(mark, "press: "), string.Join("\n", Seen.Skip(mark)));
	}

	/// <summary>Whether the object with widget id N is shown (active).</summary>
	protected static bool Shown(int id)
	{
		return NGUI_IDManager.FindInID<Transform>(id).gameObject.activeSelf;
	}

	/// <summary>Whether the player was shown the text since Seen held mark lines.</summary>
	protected bool ToldSince(int mark, string text)
	{
		return Seen.Skip(mark).Any(line => line.Contains(text));
	}

	public void Dispose()
	{
		Host.Dispose();
	}
}
