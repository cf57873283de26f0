// The start: does the Unity player's part. It starts the stand-in game server (unless GAME_SERVER_URL is
// set), builds the scene from placeholders (Main with every Inspector field filled, a "UI Root (2D)" with one
// NGUI_ID per widget id), runs frames, takes typed commands and prints what a player would see.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public sealed class GameHost : IDisposable
{
	public const int WidgetIdCount = 20000;

	readonly Action<string> m_Print;
	// What changed on screen since the last print, in order: each label once, with its latest text.
	readonly List<UILabel> m_Changed = new List<UILabel>();
	GameServer m_Server;
	bool m_MessageShown;

	public Main Main { get; private set; }
	public string ServerUrl { get; private set; }
	/// <summary>The in-process stand-in server (null when GAME_SERVER_URL names another).</summary>
	public GameServer Server { get { return m_Server; } }

	public GameHost(Action<string> print)
	{
		m_Print = print;
	}

	public void Start()
	{
		Player.Reset();
		SetUnitClips();
		typeof(NGUI_IDManager).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		NGUI_IDManager.items.Clear();

		ServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(ServerUrl))
		{
			m_Server = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources", "GameTable"));
			m_Server.Start();
			ServerUrl = m_Server.Url;
		}

		GameObject uiRoot = Player.CreatePlaceholder("UI Root (2D)");
		for (int id = 0; id < WidgetIdCount; ++id)
		{
			GameObject widget = Player.CreatePlaceholder("Widget");
			widget.transform.parent = uiRoot.transform;
			widget.AddComponent<NGUI_ID>().m_ID = id;
		}

		GameObject mainObject = Player.CreatePlaceholder("Main");
		mainObject.SetActive(false);
		Main = mainObject.AddComponent<Main>();
		Main.MainCamera.gameObject.tag = "MainCamera";
		PHPServerLayer layer = Main.temp_PHPServerLayer;
		layer.Server1 = layer.Server2 = layer.Server3 = layer.Server4 = layer.Server5 = ServerUrl;
		layer.m_ServerURL = ServerUrl;
		Main.temp_PHPServerBattle.m_ServerURL = ServerUrl;
		Main.temp_PHPServer5WinBattle.m_ServerURL = ServerUrl;
		// Inspector values of the scene: the minutes a krypton and a ticket mining round take (the stand-in server's pace).
		Main.temp_KriptoniteMiningManager.m_DefaultMiningTimeMin = 10;
		Main.temp_TicketMiningManager.m_DefaultMiningTimeMin = 60;

		// The battle's units are made at run time: the scene holds none, so no unit placeholder stays.
		foreach (FieldInfo field in typeof(BattleManager).GetFields())
		{
			if (field.FieldType == typeof(Heron) && field.GetValue(Main.temp_BattleManager) != null)
			{
				UnityEngine.Object.Destroy(((Heron)field.GetValue(Main.temp_BattleManager)).gameObject);
				field.SetValue(Main.temp_BattleManager, null);
			}
		}
		UILabel.onTextChanged = OnLabelChanged;
		mainObject.SetActive(true);
		// Inspector values of the scene: each card of the card game turns itself over (its m_Root is its own object, the
		// one CardGameCard.Reset turns back), not a prefab.
		for (int i = 0; i < 3; ++i)
		{
			CardGameCard card = NGUI_IDManager.FindInID<CardGameCard>(10310 + i);
			card.m_Root = card.gameObject;
		}
		Settle();
	}

	/// <summary>
	/// The battle units' models are placeholders, so their clips are given here: idle and run loop; an attack
	/// (attack1-3, skill) hits halfway (AttackEvent) and ends with its clip (AttackEndEvent), which is what
	/// Heron waits for; die stays on its last frame.
	/// </summary>
	static void SetUnitClips()
	{
		Player.PlaceholderClips.Clear();
		Player.PlaceholderClips["idle"] = new Clip { Length = 1f, Loop = true };
		Player.PlaceholderClips["run"] = new Clip { Length = 0.5f, Loop = true };
		foreach (string attack in new[] { "attack1", "attack2", "attack3", "skill" })
		{
			float length = attack == "skill" ? 1f : 0.5f;
			Player.PlaceholderClips[attack] = new Clip
			{
				Length = length,
				Events = new[]
				{
					new AnimationEvent { time = length / 2f, functionName = "AttackEvent" },
					new AnimationEvent { time = length, functionName = "AttackEndEvent" },
				},
			};
		}
		Player.PlaceholderClips["die"] = new Clip { Length = 1f };
	}

	/// <summary>One typed command; false when the player quits.</summary>
	public bool Command(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		switch (words[0])
		{
		case "click":
			Click(int.Parse(words[1]));
			break;
		case "type":
			Type(int.Parse(words[1]), words.Length > 2 ? words[2] : string.Empty);
			break;
		case "key":
			Player.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
			Settle();
			break;
		case "tap":
			Player.PressKey(KeyCode.Mouse0);
			Settle();
			break;
		case "wait":
			Frames(int.Parse(words[1]));
			break;
		case "quit":
			return false;
		default:
			m_Print("commands: click N | type N text | key escape | tap | wait N | quit");
			break;
		}
		return !Player.QuitRequested;
	}

	/// <summary>A click on the button with widget id N: its UIButtonMessages send their message.</summary>
	public void Click(int id)
	{
		UIButton button = NGUI_IDManager.FindInID<UIButton>(id);
		button.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Settle();
	}

	/// <summary>Types text into the input field with widget id N.</summary>
	public void Type(int id, string text)
	{
		UIInput input = NGUI_IDManager.FindInID<UIInput>(id);
		input.value = text;
		input.Submit();
		Settle();
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count; ++i)
			Frame();
		Show();
	}

	/// <summary>Runs frames until no answer is awaited and a second of game time has passed quietly.</summary>
	public void Settle()
	{
		int quiet = 0;
		for (int i = 0; i < 3000 && quiet < 30; ++i)
		{
			Frame();
			quiet = Player.PendingDownloads == 0 ? quiet + 1 : 0;
			if (Player.PendingDownloads > 0)
				System.Threading.Thread.Sleep(1);
		}
		Show();
	}

	void Frame()
	{
		Player.RunFrame();
		foreach (Exception e in Player.Exceptions)
			Console.Error.WriteLine("script error: " + e);
		Player.Exceptions.Clear();
		bool shown = Main.st_MessageBoxManager != null && Main.st_MessageBoxManager.isShow;
		if (shown && !m_MessageShown)
		{
			Show();
			m_Print("message: " + NGUI_IDManager.FindInID<UILabel>(ID.LABEL_YES_NO_MSG).text);
		}
		m_MessageShown = shown;
	}

	void Show()
	{
		foreach (UILabel label in m_Changed)
		{
			NGUI_ID[] ids = label.GetComponents<NGUI_ID>();
			string where = ids.Length > 0 ? ids[0].m_ID.ToString() : label.gameObject.name;
			m_Print("label " + where + ": " + label.text);
		}
		m_Changed.Clear();
	}

	void OnLabelChanged(UILabel label)
	{
		if (!m_Changed.Contains(label))
			m_Changed.Add(label);
	}

	public void Dispose()
	{
		UILabel.onTextChanged = null;
		if (m_Server != null)
			m_Server.Dispose();
	}
}
