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
	// RewardTextManager's label: the short lines shown over the screen.
	const int RewardTextId = 16500;
	UILabel m_RewardText;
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
			if (m_Server != null)
				m_Server.Dispose();
			m_Server = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources", "GameTable"));
			m_Server.Start();
			ServerUrl = m_Server.Url;
			m_Print("server: " + ServerUrl + " (a second start joins it with GAME_SERVER_URL)");
		}

		GameObject uiRoot = Player.CreatePlaceholder("UI Root (2D)");
		Transform[] widgets = new Transform[WidgetIdCount];
		for (int id = 0; id < WidgetIdCount; ++id)
		{
			GameObject widget = Player.CreatePlaceholder("Widget");
			widget.transform.parent = uiRoot.transform;
			widget.AddComponent<NGUI_ID>().m_ID = id;
			widgets[id] = widget.transform;
		}
		// Inspector values of the scene: each count slider sits in its window (ticket maker, material and summon stone
		// sale, refining, making, pet exp rune, rune and weapon extraction, rune making), which starts hidden: the
		// slider so starts, running its onChange once, when the window first opens, as the windows count on.
		int[,] sliders = { { 6605, 6600 }, { 3605, 3600 }, { 1705, 1700 }, { 3505, 3500 }, { 2713, 2710 }, { 12105, 12100 },
			{ 15123, 15161 }, { 15143, 15162 }, { 15514, 15500 } };
		for (int i = 0; i < sliders.GetLength(0); ++i)
		{
			widgets[sliders[i, 0]].parent = widgets[sliders[i, 1]];
			widgets[sliders[i, 1]].gameObject.SetActive(false);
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
		ShareBunch.onShare = delegate(string text) { m_Print("share: " + text); };
		Player.onOpenURL = delegate(string url) { m_Print("url: " + url); };
		mainObject.SetActive(true);
		m_RewardText = NGUI_IDManager.FindInID<UILabel>(RewardTextId);
		// Inspector values of the scene: each card of the card game turns itself over (its m_Root is its own object, the
		// one CardGameCard.Reset turns back), not a prefab.
		for (int i = 0; i < 3; ++i)
		{
			CardGameCard card = NGUI_IDManager.FindInID<CardGameCard>(10310 + i);
			card.m_Root = card.gameObject;
		}
		// Inspector values of the scene: the daily login reward's day stamps start hidden (DayRewardSlot only shows them).
		for (int i = 0; i < 10; ++i)
			NGUI_IDManager.FindInID<DayRewardSlot>(4110 + i).m_GetImageSprite.gameObject.SetActive(false);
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
		case "press":
			words = line.Trim().Split(new char[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length < 3)
				goto default;
			Press(words[1], words[2], words.Length > 3 ? words[3] : null);
			break;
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
			m_Print("commands: click N | press <N | N/row | WindowType> Method [argument] | type N text | key escape | tap | wait N | quit");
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

	/// <summary>Types text into the input field with widget id N, or sets the slider with widget id N to a value from 0 to 1.</summary>
	public void Type(int id, string text)
	{
		UISlider[] sliders = Widget(id).GetComponents<UISlider>();
		if (sliders.Length > 0)
			sliders[0].value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
		else
		{
			UIInput input = NGUI_IDManager.FindInID<UIInput>(id);
			input.value = text;
			input.Submit();
		}
		Settle();
	}

	/// <summary>
	/// What a button with no widget id does in Unity (a prefab's row, card, plot, socket, seat or icon, or a
	/// button of the scene that opened a window): sends the method, with its one argument where it takes one, to
	/// the first scripts that have it on the object named, or below it. The object: a widget id N, the i-th
	/// shown row "N/i" of the list with widget id N, or a window's type name (the scene's instance). Where the
	/// method takes an object of the game (a hero, a weapon), the argument names an object too (see Argument).
	/// </summary>
	public void Press(string where, string method, string argument)
	{
		GameObject target = Find(where, true);
		Queue<GameObject> queue = new Queue<GameObject>();
		if (target != null)
			queue.Enqueue(target);
		while (queue.Count > 0)
		{
			GameObject go = queue.Dequeue();
			foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo found = Method(script.GetType(), method, argument != null);
				if (found == null)
					continue;
				ParameterInfo[] parameters = found.GetParameters();
				object value = null;
				if (parameters.Length > 0 && !Argument(parameters[0].ParameterType, argument, out value))
				{
					m_Print("press: " + method + " takes " + parameters[0].ParameterType.Name + (argument != null ? "; " + argument + " gives none" : ""));
					return;
				}
				go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
				Settle();
				return;
			}
			for (int i = 0; i < go.transform.childCount; ++i)
				if (go.transform.GetChild(i).gameObject.activeInHierarchy)
					queue.Enqueue(go.transform.GetChild(i).gameObject);
		}
		m_Print("press: " + (target == null ? "nothing is at " + where : where + " has no " + method));
	}

	/// <summary>
	/// The typed argument as the method's parameter. For a class of the game it names a place (as for press), and the
	/// value is the first field of that type on the scripts there: what the scene's button passed. False if none.
	/// </summary>
	bool Argument(Type type, string argument, out object value)
	{
		value = null;
		if (type.IsClass && type.Assembly == typeof(Main).Assembly)
		{
			if (argument == null)
				return false;
			GameObject at = Find(argument, false);
			foreach (MonoBehaviour script in at != null ? at.GetComponents<MonoBehaviour>() : new MonoBehaviour[0])
				foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (type.IsAssignableFrom(field.FieldType))
						return (value = field.GetValue(script)) != null;
			return false;
		}
		if (argument == null)
			return true;
		try
		{
			value = type.IsEnum ? Enum.Parse(type, argument, true) : Convert.ChangeType(argument, type, System.Globalization.CultureInfo.InvariantCulture);
			return true;
		}
		catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
		{
			return false;
		}
	}

	/// <summary>The script's method of that name with at most one parameter; of two, the one that takes an argument as given (SendMessage's choice).</summary>
	static MethodInfo Method(Type type, string name, bool withArgument)
	{
		MethodInfo found = null;
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || found.GetParameters().Length == 1 != withArgument))
					found = m;
		return found;
	}

	static GameObject Widget(int id)
	{
		NGUI_ID found = NGUI_IDManager.items.Find(delegate(NGUI_ID entry) { return entry.m_ID == id; });
		return found != null ? found.gameObject : null;
	}

	GameObject Find(string where, bool make)
	{
		string[] path = where.Split('/');
		int id;
		if (int.TryParse(path[0], out id))
		{
			// After the widget: a number is its i-th shown row, a name the object of that name below.
			GameObject at = Widget(id);
			for (int i = 1; i < path.Length && at != null; ++i)
			{
				int row;
				if (int.TryParse(path[i], out row))
				{
					List<GameObject> rows = Rows(at);
					at = row >= 0 && row < rows.Count ? rows[row] : null;
				}
				else
					at = Named(at, path[i]);
			}
			return at;
		}
		// A window the scene held: Main's handle of that type, a live one, or else the scene's object for it.
		Type type = typeof(Main).Assembly.GetType(where);
		if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
			return null;
		foreach (FieldInfo field in typeof(Main).GetFields(BindingFlags.Public | BindingFlags.Static))
			if (field.FieldType == type && field.GetValue(null) != null)
				return ((Component)field.GetValue(null)).gameObject;
		UnityEngine.Object[] live = UnityEngine.Object.FindObjectsOfType(type);
		if (live.Length > 0 || !make)
			return live.Length > 0 ? ((Component)live[0]).gameObject : null;
		GameObject window = Player.CreatePlaceholder(where).AddComponent(type).gameObject;
		// Main's start gave every object of the scene its InitGUI.
		window.SendMessage("InitGUI", null, SendMessageOptions.DontRequireReceiver);
		return window;
	}

	/// <summary>The first active object of that name below (breadth first).</summary>
	static GameObject Named(GameObject parent, string name)
	{
		Queue<Transform> queue = new Queue<Transform>();
		queue.Enqueue(parent.transform);
		while (queue.Count > 0)
		{
			Transform t = queue.Dequeue();
			for (int i = 0; i < t.childCount; ++i)
			{
				Transform child = t.GetChild(i);
				if (!child.gameObject.activeSelf)
					continue;
				if (child.name == name)
					return child.gameObject;
				queue.Enqueue(child);
			}
		}
		return null;
	}

	/// <summary>The shown rows below a list's widget, in order: the first active objects that carry a game script.</summary>
	static List<GameObject> Rows(GameObject widget)
	{
		List<GameObject> rows = new List<GameObject>();
		CollectRows(widget.transform, rows);
		return rows;
	}

	static void CollectRows(Transform parent, List<GameObject> rows)
	{
		for (int i = 0; i < parent.childCount; ++i)
		{
			GameObject child = parent.GetChild(i).gameObject;
			if (!child.activeSelf)
				continue;
			if (Array.Exists(child.GetComponents<MonoBehaviour>(), delegate(MonoBehaviour m) { return m.GetType().Assembly == typeof(Main).Assembly; }))
				rows.Add(child);
			else
				CollectRows(child.transform, rows);
		}
	}

	/// <summary>
	/// How a player names an object: its widget id or its row "N/i", with "/name" for an object of that name
	/// below them; or its window's type name. Null if none of these names it.
	/// </summary>
	public string Where(GameObject go)
	{
		string place = Place(go);
		for (Transform up = go.transform.parent; place == null && up != null; up = up.parent)
		{
			int id = WidgetId(up.gameObject);
			if (id >= 0)
				place = id.ToString();
		}
		if (place != null && Find(place, false) != go)
			place += "/" + go.name;
		if (place != null && Find(place, false) == go)
			return place;
		foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
			if (Find(script.GetType().Name, false) == go)
				return script.GetType().Name;
		return null;
	}

	/// <summary>An object's widget id, or its row "N/i" when it is in a row of a list; null if neither.</summary>
	static string Place(GameObject go)
	{
		int id = WidgetId(go);
		if (id >= 0)
			return id.ToString();
		for (Transform up = go.transform.parent; up != null; up = up.parent)
		{
			id = WidgetId(up.gameObject);
			if (id < 0)
				continue;
			List<GameObject> rows = Rows(up.gameObject);
			for (Transform t = go.transform; t != up; t = t.parent)
				if (rows.Contains(t.gameObject))
					return id + "/" + rows.IndexOf(t.gameObject);
			break;
		}
		return null;
	}

	/// <summary>The widget id the scene gave the object, or -1 (a row copied from a widget keeps its NGUI_ID, not its place).</summary>
	static int WidgetId(GameObject go)
	{
		foreach (NGUI_ID id in go.GetComponents<NGUI_ID>())
			if (Widget(id.m_ID) == go)
				return id.m_ID;
		return -1;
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
			if (label == null)
				continue;
			string where = Place(label.gameObject);
			if (where == null || where.Contains("/"))
				where = (where != null ? where + " " : "") + label.gameObject.name;
			m_Print("label " + where + ": " + label.text);
		}
		m_Changed.Clear();
	}

	void OnLabelChanged(UILabel label)
	{
		// The reward text may come and fade within one command: it is printed as it changes.
		if (label == m_RewardText)
		{
			Show();
			m_Print("label " + RewardTextId + ": " + label.text);
			return;
		}
		if (!m_Changed.Contains(label))
			m_Changed.Add(label);
	}

	public void Dispose()
	{
		UILabel.onTextChanged = null;
		ShareBunch.onShare = null;
		if (m_Server != null)
			m_Server.Dispose();
	}
}
