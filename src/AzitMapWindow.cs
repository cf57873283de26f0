/*
 * Shows the clan base map: seven icons bound to rows of the base table, a countdown to the next
 * base battle, and a sliding panel that repeats that countdown. OpenWindow asks the PHP server
 * layer for fresh base data and draws the icons from the current tables straight away. When the
 * response is parsed, the battle times, the clan score and each base's owner fields are written,
 * and the icons are drawn again. Update refreshes the countdown about once per second from the
 * times held on Main.st_AzitMapWindow. InitGUI must run before any other method, because every
 * widget reference is looked up there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AzitMapWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;

	public bool m_isVisible;
	bool m_isInit = false;

	BoxCollider colliderMap;

	AzitIcon m_Selected = null;
	UILabel m_TimeLabel;

	public int m_AzitBattleState;
	public int m_AzitBattleUniqueIndex;
	public int m_NextAzitBattleTime;
	public int m_NextAzitBattleEndTime;

	GameObject m_LobbyLeftTimeObj;
	UILabel m_LeftTimeLabel;
	bool m_isOpenLobbyTime;

	AzitIcon[] m_AzitIcons = new AzitIcon[7];

	public void InitGUI()
	{
		// InitGUI runs only once, so later calls do not repeat the widget lookups or bind the
		// buttons a second time.
		if (m_isInit) return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(9500);

		for (int i = 0; i < m_AzitIcons.Length; i++)
		{
			// The icons are found at consecutive IDs 9520 to 9526, one for each array slot.
			m_AzitIcons[i] = NGUI_IDManager.FindInID<AzitIcon>(9520+i);
		}

		NGUI_IDManager.SetButtonEvent(9501, gameObject, "ClickCloseBtn");

		m_TimeLabel = NGUI_IDManager.FindInID<UILabel>(9502);
		m_TimeLabel.text = string.Empty;

		NGUI_IDManager.SetButtonEvent(9510, gameObject, "ClickLobbyLeftTime");
		m_LobbyLeftTimeObj = NGUI_IDManager.FindInID<Transform>(9510).gameObject;
		m_LeftTimeLabel = NGUI_IDManager.FindInID<UILabel>(9511);

		// The panel starts closed, which matches the default false of m_isOpenLobbyTime, so the
		// first click slides it open.
		ShowLobbyLeftTimePanel(false);
	}

	public void ClickLobbyLeftTime()
	{
		m_isOpenLobbyTime = !m_isOpenLobbyTime;
		ShowLobbyLeftTimePanel(m_isOpenLobbyTime);
	}

	public void ShowLobbyLeftTimePanel(bool b)
	{
		if (b)
		{
			// Opening slides the panel to x = -105 and closing slides it to x = 33, each over 0.25
			// seconds and played once.
			LeanTween.moveLocalX(m_LobbyLeftTimeObj, -105.0f, 0.25f).setEase(LeanTweenType.easeInQuart).setLoopClamp().setRepeat(1);
		}
		else
		{
			LeanTween.moveLocalX(m_LobbyLeftTimeObj, 33, 0.25f).setEase(LeanTweenType.easeInQuart).setLoopClamp().setRepeat(1);
		}
	}

    private void UpdateLeftBattleTimeLabel()  
    {
        //점령 중
		if (Main.m_CurrentServerTime >= Main.st_AzitMapWindow.m_NextAzitBattleTime && Main.m_CurrentServerTime <= Main.st_AzitMapWindow.m_NextAzitBattleEndTime)
		{
			m_TimeLabel.text = "점령전 진행중";
			m_LeftTimeLabel.text = "진행중";
			Main.st_AzitInfoWindow.m_AzitStateLabel.text = m_TimeLabel.text;
		}
		else
		{
			// Outside the battle window this counts down to the next start. Once the end time has
			// passed, the start time is in the past, so nLeftSec would be negative and is shown as
			// zero.
			int nLeftSec = (int)(Main.st_AzitMapWindow.m_NextAzitBattleTime - Main.m_CurrentServerTime);
			if (nLeftSec < 0)
				nLeftSec = 0;

			// Example: 3725 seconds gives 62 minutes and 5 seconds, then 1 hour and 2 minutes,
			// shown as "01:02:05". Hours are not wrapped at 24.
			int nLeftMin = nLeftSec / 60;
			int nLeftSecondDigit = nLeftSec % 60;

			int nLeftHour = nLeftMin / 60;
			int nLeftMiniuteDigit = nLeftMin % 60;

			m_TimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", nLeftHour, nLeftMiniuteDigit, nLeftSecondDigit);
			m_LeftTimeLabel.text = m_TimeLabel.text;
			Main.st_AzitInfoWindow.m_AzitStateLabel.text = m_TimeLabel.text;
		}
    }

	private float timer = 1.0f;
	void Update()  
	{
		// The timer counts down one second of frame time and is then reset to a full second
		// instead of carrying the overshoot, so each refresh falls slightly after an exact second.
		timer -= Time.deltaTime;

		if (timer <= 0.0f)
		{
			timer = 1.0f;
			UpdateLeftBattleTimeLabel();
		}
	}

    private void UpdateWindow()
    {
		// Row i of the base table is drawn by icon i, so the table must have no more rows than the
		// seven icons.
		for (int i = 0; i < Main.st_GameTableManager.m_AZT.Length; i++)
		{
			m_AzitIcons[i].SetData(Main.st_GameTableManager.m_AZT[i]);
		}
    }

    public void OpenWindow()  
    {
		// The request runs as a coroutine while UpdateWindow below draws the current table at
		// once; the response handling draws it again.
		StartCoroutine("REQ_getazittableinfo");

		UpdateWindow();

		Main.st_googleAnalytics.LogScreen("AzitMap");
		Main.st_LobbyWindowManager.ShowGoldPanel(false);
		m_MyPanelManager.BringIn();
		m_isVisible = true;
		
		Main.st_OptionWindow.ShowTutorialTalk(TutorialType.AZIT, false);
    }

    public void SetMapFocus(AzitIcon sel)  
    {
        m_Selected = sel;
		Main.st_AzitInfoWindow.OpenWindow(m_Selected.m_pAZT);
    }

    public void SetResetFocus()  
    {
    }

    public void ClickCloseBtn()  
	{
		CloseWindow();
	}

    public void CloseWindow()  
    {
		Main.st_LobbyWindowManager.ShowGoldPanel(true);

		m_MyPanelManager.Dismiss();
		m_isVisible = false;
    }

	#region ==== 점령지 테이블 수신 ====
	IEnumerator REQ_getazittableinfo()
	{
		// Polls every 0.1 seconds until the shared server layer is idle, because its single www
		// field is overwritten by each new request.
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

		WWWForm form = new WWWForm();
		Dictionary<string, string> postArgs = new Dictionary<string, string>();

		postArgs.Add("select", "getazittableinfo");

		postArgs.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		postArgs.Add("ClanIndex", Main.st_UserData.m_UserInfo.m_ClanIndex.ToString());

		// All arguments travel as one AES256-encrypted string in the "data" form field.
		form.AddField("data", AES256.GetEncryptString(postArgs));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		// Waits until the download has finished before the layer reads and parses it.
		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();

		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_getazittableinfo(string ret, string data)
	{
		if (ret == "0") //실패
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
		}
		else if (ret == "1") //성공
		{
			// The payload is a list of records separated by '&', and the fields inside each record
			// are separated by '`'.
			string[] szToken = data.Split('&');
			string[][] pData = new string[szToken.Length][];

			for (int i = 0; i < szToken.Length; i++)
			{
				pData[i] = szToken[i].Split('`');
			}
			
			//기본 정보
			Main.st_AzitMapWindow.m_AzitBattleState = int.Parse(pData[0][0]);
			// Record 0 holds the battle state, the unique index, and the start and end times of
			// the next battle.
			Main.st_AzitMapWindow.m_AzitBattleUniqueIndex = int.Parse(pData[0][1]);
			Main.st_AzitMapWindow.m_NextAzitBattleTime = CommonFuctions.strToTime(pData[0][2]);
			Main.st_AzitMapWindow.m_NextAzitBattleEndTime = CommonFuctions.strToTime(pData[0][3]);

			// Fields 4 and 5 of record 0, the clan score and ranking, are read only when the user
			// is in a clan (clan index not -1).
			if (Main.st_UserData.m_UserInfo.m_ClanIndex != -1)
			{
				Main.st_UserData.m_MyClanData.m_Score = int.Parse(pData[0][4]);
				Main.st_UserData.m_MyClanData.m_RankingIndex = int.Parse(pData[0][5]);
			}

			// Records from index 1 up to the second-to-last describe bases: base index, owning
			// clan index and clan name. The last record is skipped, so if the data ends with '&',
			// its empty trailing token is never read.
			for (int i = 1; i < pData.Length-1; i++) //점령지 정보
			{
				int nIndex = 0;
				int nAztIndex = int.Parse(pData[i][nIndex++]);

				AzitTable pTable = Main.st_GameTableManager.Find_AZT_Table(nAztIndex);

				// A base index with no matching table row is ignored.
				if (pTable != null)
				{
					pTable.m_ClanIndex = int.Parse(pData[i][nIndex++]);
					pTable.m_ClanName = pData[i][nIndex++];
				}
			}
			UpdateWindow();
		}

		// The result code is returned unchanged, including codes other than "0" and "1", which
		// change nothing here.
		return ret;
	}

	#endregion
}
