/*
 * Drives the window for one five-win server battle zone. OpenWindow clears the labels and requests
 * the zone's state from the server. The reply refreshes the zone table entry, the map window's
 * battle state and the list of registered clans, and UpdateWindow then redraws them. Register and
 * attack buttons start their own requests. Each reply is turned into messages, stage start data,
 * boss HP updates or a result window. All requests share one connection object (or the general
 * server layer): each waits until that connection is idle, posts an encrypted form and passes the
 * reply to ParseDownloadData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

public class Server5WinBattleInfoWindow : MonoBehaviour
{
/// <summary>
/// Panel controller used to slide the window in (OpenWindow) and out (CloseWindow).
/// </summary>
NGUI_MyPanelManager m_Dll;

/// <summary>
/// True between OpenWindow and CloseWindow; other code can read it to know the window is showing.
/// </summary>
public bool			m_isVisible;

UIPanel		m_pScrollViewPanel;
UIScrollView m_ListScrollView;
UIGrid		m_Grid;
GameObject	m_pClanInfoGroup;

/// <summary>
/// Zone table entry the window shows; set by OpenWindow and dereferenced by every button handler,
/// so buttons assume OpenWindow has run first.
/// </summary>
public Server5WinBattleTable m_pCurAZT = null;

UISprite	m_EmblemSprite;

UILabel		m_AzitNameLabel;
UILabel		m_ServerNameLabel;

UILabel		m_AzitTypeLabel;
UILabel		m_AzitLevelLabel;
UILabel		m_AzitPointLabel;

UIButton	m_DeckBtn;
UIButton	m_RegBtn;
UILabel		m_RegNeedRubyLabel;

UILabel		m_LeftTimeLabel;

public UILabel			m_AzitStateLabel;

UILabel		m_ResultLabel;


/// <summary>
/// Computed by UpdateWindow from the battle state; nothing shown here applies them to the buttons.
/// </summary>
bool		m_AttackBtnVis;
bool		m_RegBtnVis;
bool		m_isGUI=false;

long		m_NextBattleTimeA1;
/// <summary>
/// Fixed stage settings built in OpenWindow and passed to both the deck window and the stage
/// opener, so both see the same stage.
/// </summary>
StageStateTable		m_AzitStageState;

//--------------------------------

List<Server5WinBattleRegClanListSlot>			m_SlotList = new List<Server5WinBattleRegClanListSlot>();
/// <summary>
/// Clans registered for the current zone, filled from the getazitinfo reply; sorted in place by
/// UpdateList.
/// </summary>
public List<ClanData>			m_ClanList = new List<ClanData>();

/// <summary>
/// Countdown in seconds before Update refreshes the scroll view; the huge value keeps it idle until
/// UpdateList sets it to 0.1.
/// </summary>
float       m_fUpdateTime=1000000000f;

/// <summary>
/// Reused result object, filled by RES_endazit and passed to the result window.
/// </summary>
AzitResultInfo	m_AzitResultInfo = new AzitResultInfo();

/// <summary>
/// Counts down once per reportreducehp reply that reports a lost clan; the reward text appears each
/// time it drops below zero.
/// </summary>
float			m_fRewardTextTime = 3f;

/// <summary>
/// Looks up the window's widgets by their fixed NGUI ids and binds the button handlers; m_isGUI
/// makes repeat calls do nothing, so this must run before any method that touches the labels.
/// </summary>
public void InitGUI()
{
	if(m_isGUI)
		return;
	m_isGUI = true;

	m_Dll = NGUI_IDManager.FindInID< NGUI_MyPanelManager>(12800);

	m_pScrollViewPanel = NGUI_IDManager.FindInID<UIPanel>(12820);

	m_ListScrollView = NGUI_IDManager.FindInID<UIScrollView>(12820);
	m_Grid = NGUI_IDManager.FindInID<UIGrid>(12821);

	// The slot template stays hidden; GetEmptySlot clones it into the grid for each visible clan
	// row.
	m_pClanInfoGroup = NGUI_IDManager.FindInID<Transform>(12899).gameObject;

	m_pClanInfoGroup.SetActive(false);

	NGUI_IDManager.SetButtonEvent(12802, gameObject, "CloseWindow");

	m_EmblemSprite = NGUI_IDManager.FindInID<UISprite>(12803);

	m_AzitNameLabel = NGUI_IDManager.FindInID<UILabel>(12804);

	m_AzitTypeLabel = NGUI_IDManager.FindInID<UILabel>(12813);
	m_AzitLevelLabel = NGUI_IDManager.FindInID<UILabel>(12812);
	m_AzitPointLabel = NGUI_IDManager.FindInID<UILabel>(12811);

	m_ServerNameLabel = NGUI_IDManager.FindInID<UILabel>(12810);

	NGUI_IDManager.SetButtonEvent(12814, gameObject, "OpenDeckWindow"); 
	NGUI_IDManager.SetButtonEvent(12826, gameObject, "ClickTestAttackBtn"); 

	NGUI_IDManager.SetButtonEvent(12816, gameObject, "ClickRegBtn"); 

	m_DeckBtn = NGUI_IDManager.FindInID<UIButton>(12814);
	m_RegBtn  = NGUI_IDManager.FindInID<UIButton>(12816);

	m_RegNeedRubyLabel = NGUI_IDManager.FindInID<UILabel>(12817);
	m_LeftTimeLabel = NGUI_IDManager.FindInID<UILabel>(12815);

	m_AzitStateLabel = NGUI_IDManager.FindInID<UILabel>(12818);

	m_ResultLabel = NGUI_IDManager.FindInID<UILabel>(12819);

	NGUI_IDManager.SetButtonEvent(12822, gameObject, "ClickUpdateConquerState");
}
void ClickUpdateConquerState()
{
	// Re-reads the zone state for the zone that is open now; the reply redraws the window.
	StartCoroutine(REQ_getazitinfo(m_pCurAZT.m_AzitIndex));
}
void ClickRegBtn()
{
	// Checks locally that the user has at least 10 jewels, the same amount UpdateWindow shows as
	// the registration cost; the real deduction happens only after the server accepts the
	// registration.
	if(!Main.st_UserData.m_JewelController.isEnoughValue(10))
	{
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(123));
		
		return;
	}

    StartCoroutine(REQ_regazitattack(m_pCurAZT.m_AzitIndex));
}
/// <summary>
/// Reports whether the user's clan is in m_ClanList; both clan index and server number must match,
/// since clan indexes alone may repeat across servers.
/// </summary>
bool isExistReg()
{
	for(int i=0;i<m_ClanList.Count;i++)
	{
		ClanData	pData = m_ClanList[i];

		if(pData==null)
			continue;

		if(pData.m_ClanIndex==Main.st_UserData.myClanIndex && pData.m_ServerNo==Main.st_UserData.m_ServerIndex)
		{
			return true;
		}
	}

	return false;
}
/// <summary>
/// Public entry for attacking; only a clan that is already in the registration list can start the
/// battle request.
/// </summary>
public void ClickAttackBtn()
{
	// 등록된 클랜이 없다면 등록후 시작하게..
	if(!isExistReg())
	{
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "등록되지 않았습니다.");
		return;
	}

	StartCoroutine(REQ_startazit(m_pCurAZT.m_AzitIndex));
}
void OpenDeckWindow()
{
	Main.st_DeckWindowManager.OpenWindow(m_AzitStageState, "빙고점령전",
							StageType.Server5WinBattle, 0);
}
/// <summary>
/// Builds the fixed stage settings, remembers the zone and clears old data before requesting fresh
/// data, so stale rows are never shown while the reply is pending.
/// </summary>
public void OpenWindow( Server5WinBattleTable pZAT)
{
	StageStateTable		sst = new StageStateTable();
	sst.m_Difficulty = 23;
	sst.m_StageIndex = 1009;
	sst.m_StageLevel = 250;
	m_AzitStageState = sst;

	m_pCurAZT = pZAT;
	ClearWindow();
	// 리턴을 받으면 정보 업데이트하기.
	StartCoroutine(REQ_getazitinfo(m_pCurAZT.m_AzitIndex));

	Main.st_LobbyWindowManager.ShowGoldPanel(true);

	m_Dll.BringIn();

	m_isVisible = true;
}
/// <summary>
/// Empties the clan list and blanks every text label; UpdateList is called so pooled slots are
/// hidden as well.
/// </summary>
void ClearWindow()
{
	m_ClanList.Clear();
	UpdateList();

	m_AzitNameLabel.text = string.Empty;
	m_ServerNameLabel.text = string.Empty;
	m_AzitTypeLabel.text = string.Empty;
	m_AzitLevelLabel.text = string.Empty;
	m_RegNeedRubyLabel.text = string.Empty;
	m_LeftTimeLabel.text = string.Empty;

	m_ResultLabel.text = string.Empty;
}
/// <summary>
/// Sets the state text and decides button visibility from the map window's battle state, then fills
/// the zone labels and emblem and rebuilds the list.
/// </summary>
void UpdateWindow()
{	
	m_AttackBtnVis = false;
	m_RegBtnVis = false;

	// State 0 means registration is open; any other state shows either conquered (a conquer clan
	// index other than -1) or the battle in progress.
	if(Main.st_Server5WinBattleMapWindow.m_AzitBattleState==0)
	{
		m_RegBtnVis = true;

		m_AzitStateLabel.text = "등록가능";
	}
	else
	{
		m_AttackBtnVis = false;

		if(m_pCurAZT.m_ConquerClanIndex!=-1)
		{
			m_AzitStateLabel.text = "점령됨";
		}
		else
		{
			m_AzitStateLabel.text = "점령전진행중";

			m_AttackBtnVis = true;
		}
	}
	
	// The user's own clan, when it is the battle's registered clan and sits in this zone, also
	// gets the attack flag while registration is open.
	if(Main.st_Server5WinBattleMapWindow.m_AzitBattleUniqueIndex==Main.st_UserData.m_MyClanData.m_ClanUniqueIndex && 
		m_pCurAZT.m_AzitIndex==Main.st_UserData.m_MyClanData.m_ClanZoneIndex)
	{
		if(Main.st_Server5WinBattleMapWindow.m_AzitBattleState==0)
		{
			m_AttackBtnVis = true;
		}
	}

	m_ServerNameLabel.text = string.Format("({0}) {1}", CommonFuctions.GetServerName(m_pCurAZT.m_ServerNo), m_pCurAZT.m_ZoneName);
	m_AzitTypeLabel.text   = string.Format("{0}", m_pCurAZT.zoneBUffName);
	m_AzitLevelLabel.text  = string.Format("{0}", m_pCurAZT.zoneLevel);
	
	// N0 format gives group separators, so 10 shows as "10" and 1000 would show as "1,000".
	m_RegNeedRubyLabel.text = string.Format("{0:N0}", 10);
	
	// 서버번호에 따른 엠블럼 설정하기.
	if(m_pCurAZT.m_ServerNo==-1)
	{
		// Server number -1 selects the empty emblem; otherwise the name is built from the number,
		// e.g. server 3 gives "server3".
		m_EmblemSprite.spriteName = "serverempty";
	}
	else
	{
		m_EmblemSprite.spriteName = string.Format("server{0}", m_pCurAZT.m_ServerNo);
	}
	UpdateList();
}

/// <summary>
/// Sets the stage type and stage settings on the shared stage object before opening it, because
/// OpenStage reads them; the map window is closed afterwards.
/// </summary>
void OpenAzitStage()
{
	Main.st_Stage.m_StageType = StageType.Server5WinBattle;
	Main.st_Stage.m_CurSST = m_AzitStageState;

	Main.st_Stage.OpenStage(Main.st_Stage.m_CurSST);

	Main.st_Server5WinBattleMapWindow.CloseWindow();
}
/// <summary>
/// Hides the gold panel and tells the map window to reset its focus before the panel is dismissed.
/// </summary>
public void CloseWindow()
{
	Main.st_LobbyWindowManager.ShowGoldPanel(false);
	Main.st_Server5WinBattleMapWindow.SetResetFocus();

	m_Dll.Dismiss();

	m_isVisible = false;
}
/// <summary>
/// Hides every active pooled slot without destroying it, so GetEmptySlot can reuse it.
/// </summary>
void ClearList()
{
	for(int i=0;i<m_SlotList.Count;i++)
	{
		if(m_SlotList[i].m_bActive)
		{
			m_SlotList[i].m_bActive = false;
			m_SlotList[i].gameObject.SetActive(false);
		}
	}
}
/// <summary>
/// Returns the first inactive pooled slot, switched on; when none is free it clones the hidden
/// template into the grid and adds the clone to the pool. It can return null when the clone lacks
/// the slot component, and such a clone is never pooled.
/// </summary>
Server5WinBattleRegClanListSlot GetEmptySlot()
{
	for(int i=0;i<m_SlotList.Count;i++)
	{
		if(!m_SlotList[i].m_bActive)
		{
			m_SlotList[i].m_bActive = true;
			m_SlotList[i].gameObject.SetActive(true);

			return m_SlotList[i];
		}
	}

	GameObject pClanInfoSlot = NGUITools.AddChild(m_Grid.gameObject, m_pClanInfoGroup);

	// The cloned template carries its own UIPanel, which is removed so the row is drawn by the
	// scroll view's panel.
	UIPanel		pPanel = pClanInfoSlot.GetComponent<UIPanel>();
	if(pPanel)
		Component.Destroy(pPanel);

	Server5WinBattleRegClanListSlot		pClanSlot = pClanInfoSlot.GetComponent<Server5WinBattleRegClanListSlot>();
	if(pClanSlot!=null)
	{
		pClanSlot.m_bActive = true;
		pClanSlot.gameObject.SetActive(true);

		m_SlotList.Add(pClanSlot);
	}
	return pClanSlot;
}
/// <summary>
/// Comparison for List.Sort that orders clans by current HP, highest first: a clan with 800 HP
/// sorts before one with 300.
/// </summary>
public int LeftHPSort(ClanData a, ClanData b)	
{
    if (a.m_CurHP < b.m_CurHP)
    {
         return 1;
    }
    else if (a.m_CurHP > b.m_CurHP)
    {
          return -1;
    }
    return 0;
}
/// <summary>
/// Hides old rows, sorts by HP and gives each non-null clan a slot, naming each slot as a sort key,
/// then asks the grid to reposition and arms the delayed scroll refresh in Update.
/// </summary>
public void UpdateList()
{
	ClearList();
	m_ClanList.Sort(LeftHPSort);


	for (int i = 0; i < m_ClanList.Count; i++)
    {
        ClanData pData = m_ClanList[i];

        if(pData==null)
        	continue;

		Server5WinBattleRegClanListSlot slot = GetEmptySlot();

		if(slot!=null)
		{
			slot.SetData(pData, i);


			// 자신의 클랜이라면 정렬순서를 맨위로.
			if(pData.m_UserIndex==Main.st_UserData.m_UserIndex)
			{
				// "00000" is the smallest possible key, so the user's own row sorts before every
				// other name.
				slot.name = string.Format("00000");
			}
			else
			{
				// Key is 10000 minus the percent of HP lost: 750 of 1000 HP loses 25 percent and
				// gives "09975", full HP gives "10000" and zero HP gives "09900".
				float		fPercent = 1f - ((float)(long)pData.m_CurHP/(float)(long)pData.m_MaxHP);
				slot.name = string.Format("{0:00000}", 10000f - (fPercent*100f));
			}
		}
    }
	
	// 리스트 위치를 세팅하기.
	m_Grid.repositionNow = true;
	
	// 꽤 초기에 실행해줘야 보정값이 먹힌다.	
	m_fUpdateTime = 0.1f;
}

/// <summary>
/// Counts m_fUpdateTime down each frame; when it passes zero it returns to the idle value and
/// refreshes the scroll view once.
/// </summary>
void Update()
{
	// m_fUpdateTime : 몇초후에 리포지션 펑션을 실행할 건지를 나타내는 값.
	m_fUpdateTime-=Time.deltaTime;

	if(m_fUpdateTime<0)
	{
		m_fUpdateTime = 1000000000f;

		// Moving alpha off 1 and back makes the panel register a change, so it redraws with the
		// repositioned rows.
		m_pScrollViewPanel.alpha = 0.999f;
		m_pScrollViewPanel.alpha = 1f;


		// Setting 0.01 and then 0 makes the scrollbar value really change, so the view snaps to
		// the top even if the value was already 0.
		if(m_ListScrollView.verticalScrollBar!=null)
			m_ListScrollView.verticalScrollBar.value = 0.01f;

		if(m_ListScrollView.verticalScrollBar!=null)
			m_ListScrollView.verticalScrollBar.value = 0f;

        m_ListScrollView.UpdateScrollbars(true);
        m_ListScrollView.UpdatePosition();
	
		if(m_ListScrollView.verticalScrollBar!=null)
			m_ListScrollView.verticalScrollBar.value = 0;


	}
}

//*****************************************************
// 클라이언트 정보를 요청한다.
//*****************************************************
IEnumerator REQ_getazitinfo(int iAzitIndex)
{
	while(Main.st_PHPServer5WinBattle.isSending())
		yield return new WaitForSeconds(0.1f);

   WWWForm form = new WWWForm();
   Dictionary<string, string> wwwData = new Dictionary<string, string>();


    wwwData.Add("select", "getazitinfo");
    wwwData.Add("UserID", Main.st_UserData.m_UserID);
    wwwData.Add("AzitIndex", iAzitIndex.ToString());
    wwwData.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());

    // All fields go to the server as one AES256-encrypted string under the single form field
    // "data".
    form.AddField("data", AES256.GetEncryptString(wwwData));

    Main.st_PHPServer5WinBattle.www = new WWW(Main.st_PHPServer5WinBattle.m_ServerURL, form);

    // SentPacket and ReceivePacket wrap the transfer; other requests' waiting loops check
    // isSending.
    Main.st_PHPServer5WinBattle.SentPacket();

	yield return Main.st_PHPServer5WinBattle.www;

    Main.st_PHPServer5WinBattle.ReceivePacket();

    Main.st_PHPServer5WinBattle.ParseDownloadData();
}

/// <summary>
/// Result "1" parses the reply; other codes change nothing here, and "0" shows an empty message.
/// </summary>
public string RES_getazitinfo(string szResult, string szMessage)
{
	switch( szResult )
	{
	case "0":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
		break;
	case "1":
		{
			// Reply rows are split on '&' and fields on '`'. Row 0 is the zone header; rows from 1
			// up to, but not including, the last row each hold one clan. With four rows, row 0 is
			// the header, rows 1 and 2 are clans and row 3 is never read.
			string[] pData = szMessage.Split('&');
			string[][] pParseData = new string[pData.Length][];
			for(int i=0;i<pData.Length;i++)
			{
				pParseData[i] = pData[i].Split('`');
			}


			int		iIndex = 0;
			int		AzitIndex = int.Parse(pParseData[0][iIndex++]);
			// The header updates the shared zone table entry and the map window's state and times;
			// this throws if the zone index is not in the table.
			Server5WinBattleTable		pZAT = Main.st_GameTableManager.Find_SFB_Table(AzitIndex);

			Main.st_Server5WinBattleMapWindow.m_AzitBattleState = int.Parse(pParseData[0][iIndex++]);
			Main.st_Server5WinBattleMapWindow.m_NextAzitBattleTime = CommonFuctions.strToTime(pParseData[0][iIndex++]);
			Main.st_Server5WinBattleMapWindow.m_NextAzitBattleEndTime = CommonFuctions.strToTime(pParseData[0][iIndex++]);
			pZAT.m_ConquerClanIndex = int.Parse(pParseData[0][iIndex++]);
			pZAT.m_ServerNo = int.Parse(pParseData[0][iIndex++]);
			pZAT.m_ZoneName = pParseData[0][iIndex++];
			pZAT.zoneLevel = int.Parse(pParseData[0][iIndex++]);
			pZAT.zoneBUffName = pParseData[0][iIndex++];

			m_ClanList.Clear();
			// Clan fields are user index, clan index, name, current HP, max HP and server number,
			// in that order.
			for(int i=1;i<(pParseData.Length-1);i++)
			{
				iIndex = 0;

				ClanData		pClanData = new ClanData();
				pClanData.m_UserIndex = int.Parse(pParseData[i][iIndex++]);
				pClanData.m_ClanIndex = int.Parse(pParseData[i][iIndex++]);
				pClanData.m_ClanName =pParseData[i][iIndex++];
				pClanData.m_CurHP = long.Parse(pParseData[i][iIndex++]);
				pClanData.m_MaxHP = long.Parse(pParseData[i][iIndex++]);
				pClanData.m_ServerNo = int.Parse(pParseData[i][iIndex++]);

				m_ClanList.Add(pClanData);
			}


			// UpdateWindow reads the values written above, so it must run after parsing.
			UpdateWindow();	
		}
		break;
	}

	return szResult;
}
//*****************************************************
// 점령전을 시작한다.
//*****************************************************
public IEnumerator REQ_startazit(int iAzitIndex)
{
	while(Main.st_PHPServer5WinBattle.isSending())
		yield return new WaitForSeconds(0.1f);

   WWWForm form = new WWWForm();
   Dictionary<string, string> wwwData = new Dictionary<string, string>();


    wwwData.Add("select", "startazit");
    wwwData.Add("UserID", Main.st_UserData.m_UserID);
	wwwData.Add("StageStartCnt", Main.st_UserData.StageStartCounter.ToString());

    wwwData.Add("AttackAzitIndex", iAzitIndex.ToString());
    wwwData.Add("UserIndex", Main.st_UserData.m_UserIndex.ToString());
    wwwData.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());


    form.AddField("data", AES256.GetEncryptString(wwwData));

    Main.st_PHPServer5WinBattle.www = new WWW(Main.st_PHPServer5WinBattle.m_ServerURL, form);

	Main.st_PHPServer5WinBattle.SentPacket();

	yield return Main.st_PHPServer5WinBattle.www;
    
   	Main.st_PHPServer5WinBattle.ReceivePacket();

    Main.st_PHPServer5WinBattle.ParseDownloadData();
}
/// <summary>
/// Codes 2 to 7 show their error texts; "1" builds the stage start data and switches to the battle
/// stage.
/// </summary>
public string RES_startazit(string szResult, string szMessage)
{
	switch( szResult )
	{
	case "0":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
		break;
	case "2":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(170));
		break;
	case "3":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(171));
		break;
	case "4":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(172));
		break;
	case "5":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(173));
		break;
	case "6":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
		break;
	case "7":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(174));
		break;
	case "1":
		{
			// 게임을 시작한다. 

			string[] pData = szMessage.Split('&');
			string[][] pParseData = new string[pData.Length][];
			for(int i=0;i<pData.Length;i++)
			{
				pParseData[i] = pData[i].Split('`');
			}

			// Every row except the last sets a start info; field 1 of each row is the start time,
			// and a later row replaces an earlier one.
			for(int i=0;i<(pParseData.Length-1);i++)
			{

				Main.st_Stage.m_StageType = StageType.Server5WinBattle;

				// ServerStageStartInfo 정보 세팅해주기.
				long		time = long.Parse(pParseData[i][1]);

				ServerStageStartInfo		pInfo = new ServerStageStartInfo();
				pInfo.m_StageStartCounter = 0;
				pInfo.m_EquipItemID[0] = -1;
				pInfo.m_EquipItemID[1] = -1;
				pInfo.m_EquipItemID[2] = -1;
				pInfo.m_Reserved1 = 0;
				pInfo.m_Reserved2 = 0;
				pInfo.m_StartTime = time;

				Main.st_BattleManager.SetServerStageStartInfo(pInfo);
			}

			// Both windows are closed and group info is reset before OpenAzitStage opens the
			// battle.
			Main.st_Server5WinBattleMapWindow.CloseWindow();
			CloseWindow();
			Main.st_BattleManager.ResetGroupInfo();
			OpenAzitStage();
		}
		break;
	}

	return szResult;
}
//*****************************************************
// 어택 등록한다.
//*****************************************************
public IEnumerator REQ_regazitattack(int iAttackAzitIndex)
{
	while(Main.st_PHPServer5WinBattle.isSending())
		yield return new WaitForSeconds(0.1f);

   WWWForm form = new WWWForm();
   Dictionary<string, string> wwwData = new Dictionary<string, string>();


    wwwData.Add("select", "regazitattack");
    wwwData.Add("UserID", Main.st_UserData.m_UserID);
    wwwData.Add("AttackAzitIndex", iAttackAzitIndex.ToString());
    wwwData.Add("UserIndex", Main.st_UserData.m_UserIndex.ToString());
    wwwData.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());
    wwwData.Add("UserNickName", Main.st_UserData.m_NickName.ToString());

    form.AddField("data", AES256.GetEncryptString(wwwData));

    Main.st_PHPServer5WinBattle.www = new WWW(Main.st_PHPServer5WinBattle.m_ServerURL, form);

	Main.st_PHPServer5WinBattle.SentPacket();

	yield return Main.st_PHPServer5WinBattle.www;
    
   	Main.st_PHPServer5WinBattle.ReceivePacket();

    Main.st_PHPServer5WinBattle.ParseDownloadData();
}
/// <summary>
/// On success, two requests follow: one spends the registration jewels, the other re-reads the zone
/// so the new registration shows in the list.
/// </summary>
public string RES_regazitattack(string szResult, string szMessage)
{
	switch( szResult )
	{
	case "0":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
		break;
	case "2":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(175));
		break;
	case "3":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(176));
		break;
	case "4":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
		break;
	case "1":
		{
			// The reply rows are split but none of their fields are read.
			string[] pData = szMessage.Split('&');
			string[][] pParseData = new string[pData.Length][];
			for(int i=0;i<pData.Length;i++)
			{
				pParseData[i] = pData[i].Split('`');
			}

			StartCoroutine(REQ_comsumeserver5winbattleregruby());
			StartCoroutine(REQ_getazitinfo(m_pCurAZT.m_AzitIndex));


			// 등록 완료메시지 보내기.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(207));
		}
		break;
	}

	return szResult;
}

//*****************************************************
// 점령전을 종료한다.
//*****************************************************
public IEnumerator REQ_endazit()
{
	while(Main.st_PHPServer5WinBattle.isSending())
		yield return new WaitForSeconds(0.1f);

    WWWForm form = new WWWForm();
    Dictionary<string, string> wwwData = new Dictionary<string, string>();



    wwwData.Add("select", "endazit");
	wwwData.Add("StageStartCnt", Main.st_UserData.StageStartCounter.ToString());

    wwwData.Add("UserIndex", Main.st_UserData.m_UserIndex.ToString());
    wwwData.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());

	ServerStageStartInfo pInfo = Main.st_BattleManager.GetClientStageStartInfo();
    wwwData.Add("AttackPoint", pInfo.m_AcquireAttackPoint.ToString());
	wwwData.Add("CurBossHP", Main.st_BattleManager.m_Server5WinBattleBoss.m_BossInfo.m_CurTotalHP.ToString());

    form.AddField("data", AES256.GetEncryptString(wwwData));

    Main.st_PHPServer5WinBattle.www = new WWW(Main.st_PHPServer5WinBattle.m_ServerURL, form);

	Main.st_PHPServer5WinBattle.SentPacket();

	yield return Main.st_PHPServer5WinBattle.www;
    
   	Main.st_PHPServer5WinBattle.ReceivePacket();

    Main.st_PHPServer5WinBattle.ParseDownloadData();
}
/// <summary>
/// Success fills m_AzitResultInfo from each reply row and opens the result window; every other
/// result, including codes with no case, falls through to the block after the switch.
/// </summary>
public string RES_endazit(string szResult, string szMessage)
{
	switch( szResult )
	{
	case "0":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
		break;
	case "2":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(170));
		break;
	case "3":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(173));
		break;
	case "4":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(172));
		break;
	case "5":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(171));
		break;
	case "1":
		{

			string[] pData = szMessage.Split('&');
			string[][] pParseData = new string[pData.Length][];
			for(int i=0;i<pData.Length;i++)
			{
				pParseData[i] = pData[i].Split('`');
			}


			int		index = 0;

			for(int i=0;i<(pParseData.Length-1);i++)
			{
				index = 0;

				string		strInfoType = pParseData[i][index++];
				
				// Acquired points arrive as a decimal and are truncated: "1234.9" becomes 1234.
				m_AzitResultInfo.m_AcquireAttackPoint = (long)((double.Parse(pParseData[i][index++])));
				m_AzitResultInfo.m_TotalAttackPoint = long.Parse(pParseData[i][index++]);
				m_AzitResultInfo.m_OpenDay = int.Parse(pParseData[i][index++]);
				m_AzitResultInfo.m_MagoCnt = int.Parse(pParseData[i][index++]);
				m_AzitResultInfo.m_AttackReward = long.Parse(pParseData[i][index++]);


				// A count of exactly 1 requests the reward and shows one message; any other value
				// shows the points gained instead.
				if(m_AzitResultInfo.m_MagoCnt==1)
				{
					StartCoroutine(REQ_getserver5winbattlereward(m_pCurAZT.m_AzitIndex, Main.st_UserData.m_UserIndex));

					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(177));
				}
				else
				{
					string		str = string.Format(ErrorList.GetErrorText(178),m_AzitResultInfo.m_AcquireAttackPoint);
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, str);

				}

				Main.st_Server5WinBattleResultWindow.OpenWindow(m_AzitResultInfo);

			}
		}
		break;
	}

	// 서버코드인 "1"번을 제외한, 서버에러 코드가 돌아왔다면 클라이언트스테이지 스타트라인 값을 가져와서, 보고한다.
	if(szResult!="1")
	{
		// 서버에러도, 보고해주기.
		m_AzitResultInfo.m_AcquireAttackPoint = (long)((double)Main.st_BattleManager.m_Server5WinBattleBoss.m_BossInfo.m_CurTotalHP);
		m_AzitResultInfo.m_TotalAttackPoint = (long)((double)Main.st_BattleManager.m_Server5WinBattleBoss.m_BossInfo.m_DefTotalHP);

		ServerStageStartInfo pInfo = Main.st_BattleManager.GetClientStageStartInfo();
		m_AzitResultInfo.m_MagoCnt = 0;
		m_AzitResultInfo.m_AttackReward = (long)pInfo.m_AcquireAttackPoint;

		Main.st_Server5WinBattleResultWindow.OpenWindow(m_AzitResultInfo);
	}

	return szResult;
}
//*****************************************************
// 보스 체력 줄이기
//*****************************************************

public IEnumerator REQ_reportreducehp()
{
	while(Main.st_PHPServer5WinBattle.isSending())
		yield return new WaitForSeconds(0.1f);

    WWWForm form = new WWWForm();
    Dictionary<string, string> wwwData = new Dictionary<string, string>();


    wwwData.Add("select", "reportreducehp");
    wwwData.Add("UserID", Main.st_UserData.m_UserID);
    wwwData.Add("UserIndex", Main.st_UserData.m_UserIndex.ToString());
    wwwData.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());

    wwwData.Add("LastMessageTime", this.m_NextBattleTimeA1.ToString());

	ServerStageStartInfo pInfo = Main.st_BattleManager.GetClientStageStartInfo();

    wwwData.Add("reportAttackPoint", pInfo.m_ReportAttackPoint.ToString());
	pInfo.m_ReportAttackPoint = 0;

	// Resets the client's check markers right after the report; Time.time records when it was
	// sent.
	pInfo.m_YourAttackOfAcquireAttackPoint = int.MaxValue;
	pInfo.m_lastMessageCheckPoint = Time.time;


    form.AddField("data", AES256.GetEncryptString(wwwData));

    Main.st_PHPServer5WinBattle.www = new WWW(Main.st_PHPServer5WinBattle.m_ServerURL, form);
	// Marks the connection busy directly instead of calling SentPacket and ReceivePacket, so other
	// requests still wait for this one.
	Main.st_PHPServer5WinBattle.m_isSending = true;

	yield return Main.st_PHPServer5WinBattle.www;
    
   	Main.st_PHPServer5WinBattle.m_isSending = false;

    Main.st_PHPServer5WinBattle.ParseDownloadData();
}
/// <summary>
/// On success each reply row updates the boss HP shown; other codes change nothing, and "0" shows
/// an empty message.
/// </summary>
public string RES_reportreducehp(string szResult, string szMessage)
{
	switch( szResult )
	{
	case "0":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
		break;
	case "1":
		{
			string[] pData = szMessage.Split('&');
			string[][] pParseData = new string[pData.Length][];
			for(int i=0;i<pData.Length;i++)
			{
				pParseData[i] = pData[i].Split('`');
			}


			int		index = 0;

			for(int i=0;i<(pParseData.Length-1);i++)
			{
				// Field 0 of each row is skipped; reading starts at field 1, the HP value.
				index = 1;


				long	iLiveMinHP = long.Parse(pParseData[i][index++]);	// 현재 클랜이 가지고 있는 HP(보스의 현재 체력과 일치하길 바라는거임.)
				long	iLoseClanNum = long.Parse(pParseData[i][index++]);	// 현재 진 클랜숫자.

				// With the counter starting at 3, the text shows on the fourth reply that reports
				// one lost clan (3, 2, 1, 0, then -1), and the counter then returns to 3.
				if(iLoseClanNum==1)
				{
					m_fRewardTextTime--;

					if(m_fRewardTextTime<0f)
					{
						m_fRewardTextTime = 3f;
						Main.st_RewardTextManager.AddRewardText(ErrorList.GetErrorText(171));
					}
				}


				// 체력 높이를 보여준다.
				if(Main.st_BattleManager.m_Server5WinBattleBoss!=null)
				{
					// Boss HP only goes down: the server value is applied when it is at or below
					// the local one, so a higher server value is ignored.
					if((double)Main.st_BattleManager.m_Server5WinBattleBoss.m_BossInfo.m_CurTotalHP >= (double)iLiveMinHP)
					{
						// 데미지가 적용됬다.
						Main.st_BattleManager.m_Server5WinBattleBoss.m_BossInfo.m_CurTotalHP = (double)iLiveMinHP;

						Main.st_BattleManager.m_Server5WinBattleBoss.UpdateHPBarHeight();
					}
				}

			}
		}
		break;
	}

	return szResult;
}

//*****************************************************
// 점령전 보상을 요청한다.
//*****************************************************
public IEnumerator REQ_getserver5winbattlereward(int iAttackAzitIndex, int iUserIndex)
{
	while(Main.st_PHPServerLayer.isSending())
		yield return new WaitForSeconds(0.1f);

    WWWForm form = new WWWForm();
    Dictionary<string, string> wwwData = new Dictionary<string, string>();


    wwwData.Add("select", "getserver5winbattlereward");
    wwwData.Add("UserID", Main.st_UserData.m_UserID);
    wwwData.Add("AttackAzitIndex", iAttackAzitIndex.ToString());
    wwwData.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());

    form.AddField("data", AES256.GetEncryptString(wwwData));

    Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
	Main.st_PHPServerLayer.SentPacket();

	yield return Main.st_PHPServerLayer.www;
    
   	Main.st_PHPServerLayer.ReceivePacket();

    Main.st_PHPServerLayer.ParseDownloadData();
}
/// <summary>
/// Success splits the reply rows but reads no fields from them.
/// </summary>
public string RES_getserverbattlereward(string szResult, string szMessage)
{
	switch( szResult )
	{
	case "0":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
		break;
	case "1":
		{
			string[] pData = szMessage.Split('&');
			string[][] pParseData = new string[pData.Length][];
			for(int i=0;i<pData.Length;i++)
			{
				pParseData[i] = pData[i].Split('`');
			}
		}
		break;
	}

	return szResult;
}


//*****************************************************
// 등록 루비를 소모한다.
//*****************************************************
public IEnumerator REQ_comsumeserver5winbattleregruby()
{
	while(Main.st_PHPServerLayer.isSending())
		yield return new WaitForSeconds(0.1f);

    WWWForm form = new WWWForm();
    Dictionary<string, string> wwwData = new Dictionary<string, string>();


    wwwData.Add("select", "comsumeserver5winbattleregruby");
    wwwData.Add("UserID", Main.st_UserData.m_UserID);

    form.AddField("data", AES256.GetEncryptString(wwwData));

    Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
	Main.st_PHPServerLayer.SentPacket();

	yield return Main.st_PHPServerLayer.www;
    
   	Main.st_PHPServerLayer.ReceivePacket();

    Main.st_PHPServerLayer.ParseDownloadData();
}
/// <summary>
/// Each reply row's field 1 becomes the user's jewel total; with several rows the last one wins.
/// </summary>
public string RES_comsumeserverbattleregruby(string szResult, string szMessage)
{
	switch( szResult )
	{
	case "0":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
		break;
	case "1":
		{
			string[] pData = szMessage.Split('&');
			string[][] pParseData = new string[pData.Length][];
			for(int i=0;i<pData.Length;i++)
			{
				pParseData[i] = pData[i].Split('`');
			}

			int		index = 0;

			for(int i=0;i<(pParseData.Length-1);i++)
			{
				index = 1;

				int		iReward = int.Parse(pParseData[i][index++]);

				Main.st_UserData.m_JewelController.SetValue(iReward);
			}
		}
		break;
	}

	return szResult;
}



}
