/*
 * Runs a battle map window built on NGUI panels. InitGUI binds the panel, 36 icons, two labels and
 * two button handlers by numeric ID, and every other method relies on the fields it sets.
 * OpenWindow starts a table-info request and shows the panel. RES_getazittableinfo splits the raw
 * reply into battle timing and state fields plus per-table values, then redraws the icons. Update
 * refreshes a countdown label about once a second, and the reward button sends a reward request
 * unless the battle state is 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Server5WinBattleMapWindow : MonoBehaviour {

	NGUI_MyPanelManager m_PanelManager = null;

	public bool		m_isVisible;

	bool m_IsInitialized = false;

	/// <summary>
	/// Fixed at 36 slots and filled in InitGUI. UpdateWindow indexes it by table position.
	/// </summary>
	private Server5WinBattleIcon[] m_Icons = new Server5WinBattleIcon[36];
	/// <summary>
	/// Seconds left until the next label refresh. It starts at 1, so the first refresh comes about
	/// a second after Update begins running.
	/// </summary>
	private float m_UpdateTimer = 1.0f;

	private BoxCollider m_FocusCollider = null;
	
	private Server5WinBattleIcon m_FocusIcon = null;
	
	private UILabel m_LeftTimeLabel = null;

	private bool m_Option = true;

	/// <summary>
	/// Set from the first reply row. ClickServerRewardBtn refuses to send a request while this is
	/// 1.
	/// </summary>
	public int m_AzitBattleState = 0;
	public int m_AzitBattleUniqueIndex = 0;

	/// <summary>
	/// Server-time values compared with Main.m_CurrentServerTime. Both the start and end bounds are
	/// inclusive.
	/// </summary>
	public int m_NextAzitBattleTime = 0;
	public int m_NextAzitBattleEndTime = 0;

	public int m_LastWinServerIndex = 0;

	private UILabel m_RewardLabel = null;

	bool m_Reserved = false;
	
	public void InitGUI()
	{
		// Repeated calls return early, so IDs are bound and button events registered only once.
		if(m_IsInitialized)
		{
			return;
		}
		
		m_IsInitialized = true;
		
		// 내가 설치한 패널 매니져
		m_PanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>( 12600 );

		for(int i=0; i<m_Icons.Length ; i++)
		{
			// Icon i is found at ID 12611 + i, so icon 0 is at 12611 and icon 35 is at 12646.
			m_Icons[i] = NGUI_IDManager.FindInID<Server5WinBattleIcon>(12611 + i);
		}

		// 닫기
		NGUI_IDManager.SetButtonEvent( 12601, gameObject, "ClickCloseBtn");
		
		m_LeftTimeLabel = NGUI_IDManager.FindInID<UILabel>(12602);
		m_LeftTimeLabel.text = string.Empty;
		NGUI_IDManager.SetButtonEvent(12603, gameObject, "ClickServerRewardBtn");
		
		m_RewardLabel = NGUI_IDManager.FindInID<UILabel>(12605);
	}
	
	void UpdateLeftBattleTimeLabel()
	{
		// Between start and end, inclusive, a fixed text replaces the countdown on both this label
		// and the info window's label.
		if (Main.m_CurrentServerTime >= m_NextAzitBattleTime && Main.m_CurrentServerTime <= m_NextAzitBattleEndTime)
		{
			m_LeftTimeLabel.text = "점령전 진행중";
			Main.st_Server5WinBattleInfoWindow.m_AzitStateLabel.text = m_LeftTimeLabel.text;
			return;
		}

		// Counts seconds until the battle starts; a negative value is clamped to 0 and shows
		// "00:00:00". For example, 3725 s gives 62 min 5 s, then 1 h 2 min, so the label reads
		// "01:02:05".
		int totalSeconds = (int)(m_NextAzitBattleTime - Main.m_CurrentServerTime);
		if(totalSeconds < 0)
			totalSeconds = 0;
		
		int minutes = totalSeconds / 60;
		int seconds = totalSeconds % 60;
		
		int hours = minutes / 60;
		minutes = minutes % 60;
		
		m_LeftTimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}",hours,minutes,seconds);

		Main.st_Server5WinBattleInfoWindow.m_AzitStateLabel.text = m_LeftTimeLabel.text;
	}
	
	void Update()
	{
		m_UpdateTimer -= Time.deltaTime;
		
		if (m_UpdateTimer <= 0)
		{
			// The timer is reset rather than carried over, so the label refreshes at most once per
			// frame.
			m_UpdateTimer = 1.0f;
			UpdateLeftBattleTimeLabel();
		}
	}
	
	void UpdateWindow()
	{
		// Icon i takes table entry i.
		for (int i = 0; i < Main.st_GameTableManager.m_SFB.Length; i++)
		{
			m_Icons[i].SetData(Main.st_GameTableManager.m_SFB[i]);
		}

		m_RewardLabel.text = string.Format ("{0}서버 보상받기",CommonFuctions.GetServerName(m_LastWinServerIndex));
	}
	
	public void OpenWindow()
	{
		// The request is asynchronous, so UpdateWindow first shows the cached tables. The reply
		// handler calls UpdateWindow again with fresh data.
		StartCoroutine("REQ_getazittableinfo");
		UpdateWindow ();
		Main.st_googleAnalytics.LogScreen("AzitMap");
		Main.st_LobbyWindowManager.ShowGoldPanel(false);

		m_PanelManager.BringIn();
		m_isVisible = true;
	}
	
	public void SetMapFocus(Server5WinBattleIcon imsi)
	{
		m_FocusIcon = imsi;
		
		Main.st_Server5WinBattleInfoWindow.OpenWindow(m_FocusIcon.m_pAZT);
	}
	
	public void SetResetFocus()
	{
	}
	
	/// <summary>
	/// 마을 맵 창을 닫는 버튼을 눌렀을 때
	/// </summary>
	public void ClickCloseBtn()
	{
		CloseWindow();
	}
	
	public void CloseWindow()
	{
		Main.st_LobbyWindowManager.ShowGoldPanel(true);

		m_PanelManager.Dismiss();
		m_isVisible = false;
	}
	
	private IEnumerator REQ_getazittableinfo() 
	{        
		// Polls every 0.1 s while the shared sender is busy, so its www field isn't replaced
		// mid-request.
		while (Main.st_PHPServer5WinBattle.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

		WWWForm form = new WWWForm();

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("select", "getazittableinfo");
		param.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		param.Add("UserIndex", Main.st_UserData.m_UserInfo.m_UserIndex.ToString());
		param.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());
		// All parameters travel encrypted inside a single "data" form field.
		form.AddField("data", AES256.GetEncryptString(param));

		Main.st_PHPServer5WinBattle.www = new WWW(Main.st_PHPServer5WinBattle.m_ServerURL, form);
		Main.st_PHPServer5WinBattle.SentPacket();
		yield return Main.st_PHPServer5WinBattle.www;
		Main.st_PHPServer5WinBattle.ReceivePacket();
		
		if (Main.st_PHPServer5WinBattle.ParseDownloadData() == "1")
		{
			
		}
	}

	public string RES_getazittableinfo(string imsi_resError, string imsi_RawData) 
	{
		switch (imsi_resError)
		{
		case "0":
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
		}
			break;
			
		case "1":
		{
			// Rows are split on '&' and fields on '`'. Row 0 holds state, unique index, start
			// time, end time, last winning server and two clan values, in that order.
			string[] rows = imsi_RawData.Split(new char[] { '&' });
			string[][] temp_Result = new string[rows.Length][];
			for (int i = 0; i < rows.Length; i++)
			{
				temp_Result[i] = rows[i].Split(new char[] { '`' });
			}

			// The parsed status is stored on Main.st_Server5WinBattleMapWindow, which the reward button checks.
			Main.st_Server5WinBattleMapWindow.m_AzitBattleState = int.Parse(temp_Result[0][0]);
			Main.st_Server5WinBattleMapWindow.m_AzitBattleUniqueIndex = int.Parse(temp_Result[0][1]);
			Main.st_Server5WinBattleMapWindow.m_NextAzitBattleTime = CommonFuctions.strToTime(temp_Result[0][2]);
			Main.st_Server5WinBattleMapWindow.m_NextAzitBattleEndTime = CommonFuctions.strToTime (temp_Result[0][3]);
			Main.st_Server5WinBattleMapWindow.m_LastWinServerIndex = int.Parse(temp_Result[0][4]);

			Main.st_UserData.m_MyClanData.m_AzitBattleValue = int.Parse(temp_Result[0][5]);
			Main.st_UserData.m_MyClanData.m_AzitBattleSubValue = int.Parse(temp_Result[0][6]);
			
			// Rows from 1 up to, but not including, the last each carry table index, DarkC, State
			// and smName. A row whose index finds no table is passed over.
			for (int i = 1; i < temp_Result.Length - 1; i++)
			{
				int j = 0;
				int tableIndex = int.Parse(temp_Result[i][j++]);
				Server5WinBattleTable table = Main.st_GameTableManager.Find_SFB_Table(tableIndex);
				if (table != null)
				{
					table.m_DarkC = int.Parse(temp_Result[i][j++]);
					table.m_State = int.Parse(temp_Result[i][j++]);
					table.smName = temp_Result[i][j++];
				}
			}

			UpdateWindow();
		}
			break;
			
		default:
			break;
		}
		
		// The error code is returned unchanged in every branch.
		return imsi_resError;
	}

	public IEnumerator REQ_getserverbattleserverreward (int serverindex,int azitbattleuniqueindex) 
	{        
		// Waits on the general server layer, not the battle-specific sender used for table info.
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

		WWWForm form = new WWWForm();

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("select", "getserver5winbattleserverreward");
		param.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		param.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());

		param.Add("OwnerServerIndex",serverindex.ToString());
		param.Add("AzitBattleUniqueIndex",azitbattleuniqueindex.ToString());

		form.AddField("data", AES256.GetEncryptString(param));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		
		if (Main.st_PHPServerLayer.ParseDownloadData() == "1")
		{
			
		}
	}

	public string RES_getserverbattleserverreward(string imsi_resError, string imsi_RawData) 
	{
		switch (imsi_resError)
		{
		case "0":
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
		}
			break;
			
		case "1":
		{
			string[] rows = imsi_RawData.Split(new char[] { '&' });
			string[][] temp_Result = new string[rows.Length][];
			for (int i = 0; i < rows.Length; i++)
			{
				temp_Result[i] = rows[i].Split(new char[] { '`' });
			}
			
			// Every row except the last passes its second field, parsed as an integer, to the
			// jewel controller's SetValue.
			for (int i = 0; i < temp_Result.Length - 1; i++)
			{
				string type = temp_Result[i][0];
				int amt = int.Parse(temp_Result[i][1]);
				Main.st_UserData.m_JewelController.SetValue(amt);
			}
		}
			break;
			
		default:
			break;
		}
		
		return imsi_resError;
	}
	
	public void ClickServerRewardBtn()
	{
		// While the state is 1, message 319 is shown and no request is sent.
		if (Main.st_Server5WinBattleMapWindow.m_AzitBattleState == 1)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(319));
			return;
		}
		// Sends the winning server and unique index stored by the most recent table-info reply.
		StartCoroutine(REQ_getserverbattleserverreward(m_LastWinServerIndex,m_AzitBattleUniqueIndex));
	}

}
