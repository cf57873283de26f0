using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The channel to the game server (the home server; PHPServerBattle and PHPServer5WinBattle are
/// the battle servers' channels). One request at a time: a sender waits on isSending(), assigns
/// www, calls SentPacket(), yields www, calls ReceivePacket() and ParseDownloadData().
/// The answer text is the result code, a line break, then the value (records ended by '&amp;',
/// fields split by '`'). ParseDownloadData hands code and value to RES_&lt;select&gt; (case does
/// not matter) on the object that sent the request, and returns what the handler returns.
/// </summary>
public class PHPServerLayer : MonoBehaviour
{
	/// <summary>The address requests go to; LoginWindow sets it to one of Server1..Server5.</summary>
	public string m_ServerURL = string.Empty;
	public string Server1 = string.Empty;
	public string Server2 = string.Empty;
	public string Server3 = string.Empty;
	public string Server4 = string.Empty;
	public string Server5 = string.Empty;

	public bool m_isSending;

	private WWW m_www;
	private string m_Select;
	private Type m_Sender;
	private WWW m_ParsedWWW;
	private string m_ParsedCode;

	/// <summary>
	/// Handlers whose name is not RES_ + select.
	/// </summary>
	private static readonly Dictionary<string, string> s_HandlerNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
	{
		{ "getserver5winbattlereward", "getserverbattlereward" },
		{ "comsumeserver5winbattleregruby", "comsumeserverbattleregruby" },
		{ "getserver5winbattleserverreward", "getserverbattleserverreward" },
		{ "createnickname", "CreateName" },
	};

	/// <summary>
	/// The request in flight. Assigning it takes over the select that AES256 encoded last and
	/// the class whose coroutine made the request, so the answer goes back to that class.
	/// </summary>
	public WWW www
	{
		get { return m_www; }
		set
		{
			m_www = value;
			m_Select = AES256.m_LastSelect;
			m_Sender = FindSender();
		}
	}

	public bool isSending()
	{
		return m_isSending;
	}

	public void SentPacket()
	{
		m_isSending = true;
	}

	public void ReceivePacket()
	{
		m_isSending = false;
	}

	/// <summary>
	/// Dispatches the answer in www once; a repeated call on the same www returns the code of the
	/// first. Returns null while www is missing or not done, and when it failed.
	/// </summary>
	public string ParseDownloadData()
	{
		WWW answer = m_www;
		if (answer == null || !answer.isDone)
			return null;
		if (answer == m_ParsedWWW)
			return m_ParsedCode;

		// The handler may start the next request on this layer, which replaces www and the
		// select, so everything is read before it runs.
		string select = m_Select;
		Type sender = m_Sender;
		m_ParsedWWW = answer;
		m_ParsedCode = null;
		if (answer.error != null)
			return null;

		string text = answer.text ?? string.Empty;
		int lineEnd = text.IndexOf('\n');
		string code = (lineEnd < 0 ? text : text.Substring(0, lineEnd)).Trim();
		string value = lineEnd < 0 ? string.Empty : text.Substring(lineEnd + 1);
		m_ParsedCode = code;

		string result = Dispatch(select, sender, code, value);
		if (m_ParsedWWW == answer)
			m_ParsedCode = result;
		return result;
	}

	private string Dispatch(string select, Type sender, string code, string value)
	{
		if (string.IsNullOrEmpty(select))
			return code;
		string name;
		if (!s_HandlerNames.TryGetValue(select, out name))
			name = select;
		name = "RES_" + name;

		MethodInfo handler = sender != null ? FindHandler(sender, name) : null;
		object target = null;
		if (handler != null)
			target = sender.IsInstanceOfType(this) ? this : FindHandle(sender);
		else
		{
			// The answer goes to another class than the sender (a result window, the window of
			// a request the layer sends for it): the first handle of Main that declares it.
			foreach (FieldInfo field in typeof(Main).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				if (!typeof(MonoBehaviour).IsAssignableFrom(field.FieldType))
					continue;
				handler = FindHandler(field.FieldType, name);
				if (handler != null)
				{
					target = field.GetValue(null);
					break;
				}
			}
		}
		if (handler == null || target == null)
		{
			print("no handler " + name + " for answer " + code);
			return code;
		}
		return (string)handler.Invoke(target, new object[] { code, value });
	}

	private static MethodInfo FindHandler(Type type, string name)
	{
		foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
		{
			if (string.Equals(method.Name, name, StringComparison.OrdinalIgnoreCase) && method.GetParameters().Length == 2)
				return method;
		}
		return null;
	}

	/// <summary>
	/// The scene's object of a class: Main's handle of that type, else any object of it.
	/// </summary>
	private static object FindHandle(Type type)
	{
		foreach (FieldInfo field in typeof(Main).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			if (field.FieldType == type && field.GetValue(null) != null)
				return field.GetValue(null);
		}
		return UnityEngine.Object.FindObjectOfType(type);
	}

	/// <summary>
	/// The class whose coroutine is assigning www: the first frame on the stack that runs in a
	/// MonoBehaviour class, or in a coroutine body nested in one, other than this layer's own
	/// methods.
	/// </summary>
	private static Type FindSender()
	{
		foreach (StackFrame frame in new StackTrace(false).GetFrames())
		{
			MethodBase method = frame.GetMethod();
			if (method == null || method.DeclaringType == null || typeof(PHPServerLayer).IsAssignableFrom(method.DeclaringType))
				continue;
			Type type = method.DeclaringType;
			while (type != null && !typeof(MonoBehaviour).IsAssignableFrom(type))
				type = type.DeclaringType;
			if (type != null)
				return type;
		}
		return null;
	}

	//--------------------------------------------------------------------------------
	// Requests of the layer itself

	/// <summary>
	/// Sends a request the usual way and hands its answer to sender's RES_ handler.
	/// </summary>
	public IEnumerator Send(MonoBehaviour sender, Dictionary<string, string> postData)
	{
		while (isSending())
			yield return new WaitForSeconds(0.1f);

		WWWForm form = new WWWForm();
		form.AddField("data", AES256.GetEncryptString(postData));
		www = new WWW(m_ServerURL, form);
		m_Sender = sender.GetType();
		SentPacket();
		yield return www;
		ReceivePacket();
		ParseDownloadData();
	}

	/// <summary>
	/// Logs in with the identity the login window holds (platform id, device id or the id typed
	/// in the UDID window); RES_login fills UserData. Lobby then reads the code again.
	/// </summary>
	public IEnumerator REQ_Login()
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "login");
		postData.Add("UserID", Main.LoginWindow.m_GoogleID);
		postData.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());
		postData.Add("LanguageIndex", Main.st_UserData.m_LanguageIdx.ToString());
		yield return StartCoroutine(Send(this, postData));
	}

	/// <summary>
	/// Login answer, code 1, record 0: user id, nickname (empty for a new user), clan index
	/// (-1 none), clan name, language index, maintenance flag, version, gold, jewel, medal,
	/// krypton, raid ticket, password chest, enchant stone, stage start count, clear step, elite
	/// clear step, user index, bought hero slots, representative hero (its table index), pet exp, selected pet, server time,
	/// summon grade (-1 none), summon start time, then the state strings UserData.InitServerData
	/// hands on: achievements, achievement rewards, hero album, selected heroes, summon stones,
	/// materials, artifacts, runes, special weapons, elite entries, elite resets, hero cards,
	/// pets, the recommend code; then the leader hero's unique index, user level and
	/// exp, the day dungeon's weekday (0..6), the battle rating, the material drop percent of each
	/// grade (MaterialItemManager, comma list), the material inventory level, and the seconds mined since the
	/// last krypton and ticket collections (the mining managers count on from them), the auto play settings (AutoWindow's
	/// state string, empty before the first save), the ruby gift box toggle (1 on), the day of the daily login run on the
	/// day's first login (1 to the last DRT day; 0 on a later login), which the lobby shows once. Record 1: the maintenance text
	/// per language.
	/// </summary>
	public string RES_login(string code, string value)
	{
		if (code != "1")
			return code;
		string[] records = value.Split('&');
		string[] r = records[0].Split('`');
		UserData user = Main.st_UserData;
		CultureInfo inv = CultureInfo.InvariantCulture;
		int c = 0;
		user.m_UserInfo.m_UserID = r[c++];
		user.m_UserInfo.m_sNickName = r[c++];
		user.m_UserInfo.m_iClanIdx = int.Parse(r[c++]);
		user.m_UserInfo.m_sClanName = r[c++];
		user.m_LanguageIdx = int.Parse(r[c++]);
		user.m_MaintenanceStruct.mnMaintenance = int.Parse(r[c++]);
		user.m_MaintenanceStruct.mnVersion = r[c++];
		user.m_GoldController.SetValue(long.Parse(r[c++]));
		user.m_JewelController.SetValue(long.Parse(r[c++]));
		user.m_MedalController.SetValue(long.Parse(r[c++]));
		user.m_KryptonController.SetValue(long.Parse(r[c++]));
		user.m_RaidTicketController.SetValue(long.Parse(r[c++]));
		user.m_PasswordChestController.SetValue(long.Parse(r[c++]));
		user.m_EnchantStoneController.SetValue(long.Parse(r[c++]));
		user.m_UserInfo.m_iStageStartCnt = int.Parse(r[c++]);
		user.m_UserInfo.m_ClearStepNum = int.Parse(r[c++]);
		user.m_UserInfo.eliteNormalHighStep = int.Parse(r[c++]);
		user.m_UserInfo.m_iUserIdx = int.Parse(r[c++]);
		user.bySlotCount = int.Parse(r[c++]);
		user.m_UserInfo.m_nMasterCardIndex = int.Parse(r[c++]);
		user.m_PetExp = float.Parse(r[c++], inv);
		user.m_selectedPetIndex = int.Parse(r[c++]);
		user.m_ServerTime = r[c++];
		Main.m_CurrentServerTime = double.Parse(user.m_ServerTime, inv);
		user.m_StageIdx = int.Parse(r[c++]);
		user.m_LobbyUnitIdx = int.Parse(r[c++]);
		user.m_AchievementServerString = r[c++];
		user.m_AchievementGetRewardServerString = r[c++];
		user.m_CharAlbumString = r[c++];
		user.m_FirstDownloadServerString = r[c++];
		user.m_SummonStoneString = r[c++];
		user.m_MaterialItemString = r[c++];
		user.m_ArtifactString = r[c++];
		user.m_RuneString = r[c++];
		user.m_SpecialWeaponString = r[c++];
		user.m_EliteDungeonEnterString = r[c++];
		user.m_EliteDungeonResetEnterString = r[c++];
		user.m_CharCardString = r[c++];
		user.mPetString = r[c++];
		user.m_UserInfo.m_sRecommendCode = r[c++];
		user.m_UserInfo.SelectedCharInven_UID = int.Parse(r[c++]);
		user.m_UserInfo.m_iUserLevel = int.Parse(r[c++]);
		user.m_UserInfo.m_ExpCurCnt = long.Parse(r[c++]);
		user.curWeekIndex = int.Parse(r[c++]);
		user.m_UserInfo.m_iBattlePower = long.Parse(r[c++]);
		Main.st_MaterialItemManager.SetServerDropPercentString(r[c++]);
		Main.st_MaterialItemManager.SetMaterialInvenLevel(int.Parse(r[c++]));
		Main.st_KriptoniteMiningManager.m_MiningTime = double.Parse(r[c++], inv);
		Main.st_KriptoniteMiningManager.m_LastCheckTime = DateTime.Now;
		Main.st_TicketMiningManager.m_MiningTime = double.Parse(r[c++], inv);
		Main.st_TicketMiningManager.m_LastCheckTime = DateTime.Now;
		// The auto play settings the user last saved (AutoWindow); empty until the first save: the window's defaults.
		string autoState = r[c++];
		Main.st_AutoWindow.LoadServerSetting(autoState.Length > 0 ? autoState : Main.st_AutoWindow.GetCurStateString());
		Main.st_LobbyWindowManager.m_GiftGaugeOnOffToggle.value = r[c++] == "1";
		user.m_LoginRewardDay = int.Parse(r[c++]);
		user.m_UserInfo.userChapter = user.m_UserInfo.m_ClearStepNum;
		user.m_MaintenanceStruct.bsb = records[1].Split('`');
		return code;
	}

	/// <summary>
	/// Sends the first nickname; CreateNickName.RES_CreateName takes the answer.
	/// </summary>
	public IEnumerator REQ_CreateNickName(string nickName, string second)
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "createnickname");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		postData.Add("NickName", nickName);
		postData.Add("Simjeong", second);
		yield return StartCoroutine(Send(this, postData));
	}

	/// <summary>
	/// Reports the end of a normal stage; StageResultWindow.RES_StageClear takes the answer.
	/// </summary>
	public IEnumerator REQ_StageClear()
	{
		ServerStageStartInfo clientInfo = Main.st_BattleManager.GetClientStageStartInfo();
		ServerStageStartInfo serverInfo = Main.st_BattleManager.m_ServerStageStartInfo;
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "stageclear");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		postData.Add("StageIndex", clientInfo.iStageIndex.ToString());
		postData.Add("StageStartCnt", Main.st_UserData.m_UserInfo.m_iStageStartCnt.ToString());
		postData.Add("CurBattleRating", Main.st_UserData.m_UserInfo.m_iBattlePower.ToString());
		postData.Add("ItemDropCnt", clientInfo.CreateItemDropCntStr());
		postData.Add("DropCoinCnt", (clientInfo.isClear == 1 ? serverInfo.iCoin : clientInfo.iCoin).ToString());
		postData.Add("ExpValue", (clientInfo.isClear == 1 ? serverInfo.iExpValue : clientInfo.iExpValue).ToString());
		postData.Add("isClear", clientInfo.isClear.ToString());
		postData.Add("isEliteDungeon", Main.st_Stage.m_isEliteDungeon ? "1" : "0");
		postData.Add("isEliteNormalDungeon", Main.st_Stage.m_isEliteNormalDungeon ? "1" : "0");
		yield return StartCoroutine(Send(this, postData));
	}

	/// <summary>
	/// Stores the language chosen; SelectLanguage.RES_ChangeLanguage takes the answer.
	/// </summary>
	public IEnumerator co_REQ_ChangeLanguage()
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "changelanguage");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		postData.Add("LanguageIndex", Main.st_UserData.m_LanguageIdx.ToString());
		yield return StartCoroutine(Send(this, postData));
	}
}
