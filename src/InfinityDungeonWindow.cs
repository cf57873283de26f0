/*
 * Runs the infinity dungeon lobby: a ranking list with the current boss summary, plus the server
 * exchanges that fetch the ranking, start a run and end it. Each REQ_ coroutine waits while the
 * shared PHP server layer is sending, posts an AES-encrypted form whose "select" key names the
 * request, waits for the reply and hands it to the server layer to receive and parse. The RES_
 * methods take a return code and a payload delimited by '&' and '`'. The ranking reply refills the
 * boss data and rows and redraws the window; the start reply resets run state, opens the stage and
 * closes the window; the end reply stores the result and opens the result window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Plain holder for one boss record. The ranking reply fills stage id, total damage, clear time and
/// boss HP, and the end reply refreshes clear time and total damage.
/// </summary>
public class InfinityDungeonBossData
{
	public ObscuredInt m_ClearTime;
	public ObscuredInt m_StageStartCnt;
	public long m_TotalDmg;
	public int m_StageId;
	public int m_BossHp;

	/// <summary>
	/// Bosses beaten in the current run, and the gold the run earned.
	/// </summary>
	public int iBossCount;
	public long total_gold;

	/// <summary>
	/// m_iDBID and boss_kill_counter are aliases that read and write m_StageId and iBossCount
	/// directly.
	/// </summary>
	public int m_iDBID { get { return m_StageId; } set { m_StageId = value; } }
	// the bosses' level: RES_StartInfinityDungeon sets it (120, the level the team window shows) as a run starts
	public int Level { get { return m_StageStartCnt; } set { m_StageStartCnt = value; } }
	public int boss_kill_counter { get { return iBossCount; } set { iBossCount = value; } }
}

#region InfinityDungeonWindow

public class InfinityDungeonWindow : MonoBehaviour
{
	#region var
	private NGUI_MyPanelManager m_panelManager;
	public bool m_isVisible = false;

	private UIPanel 					m_ListPanel;
	private UIScrollView 				m_ListScrollView;

	private UIGrid						m_ListTable;
	private GameObject					m_listSlotOriginal;

	private bool						m_isGUIinit = false;

	private UILabel					m_titleMonsterScreenshotNum;
	private UILabel					m_titleDamageNum;
	private UILabel					m_titleTotalDamageNum;

	private List<SimpleRankingSlot> 	m_slotList = new List<SimpleRankingSlot>();

	/// <summary>
	/// Ranking rows from the last successful ranking reply, which clears and refills this list;
	/// UpdateWindow draws one slot per non-null row.
	/// </summary>
	private List<SimpleRankingData> 	m_ListData = new List<SimpleRankingData>();

	/// <summary>
	/// One instance lives as long as the window and is passed by reference to the result window, so
	/// values set by the start reply are still present when the end reply opens the result window.
	/// </summary>
	public InfinityDungeonBossData		m_InfinityDungeonBossData = new InfinityDungeonBossData();

	/// <summary>
	/// Idle sentinel for the delayed panel refresh; UpdateWindow arms it with one second.
	/// </summary>
	private float						m_panelResetDelay = 999999999f;                
	private bool						m_isNeedRefresh = true;

	private float 						m_listReflashTimer = 0;
	#endregion
	/// <summary>
	/// Runs once, and must precede OpenWindow, UpdateWindow and Update, which use the widgets
	/// looked up here.
	/// </summary>
	public void InitGUI()
	{
		if( m_isGUIinit )
			return;
		
		m_isGUIinit = true;
		
		m_panelManager		= NGUI_IDManager.FindInID<NGUI_MyPanelManager>( 8350 );

		m_ListScrollView	= NGUI_IDManager.FindInID<UIScrollView>( 8351 );
		m_ListPanel			= NGUI_IDManager.FindInID<UIPanel>( 8351 );
		m_ListTable			= NGUI_IDManager.FindInID<UIGrid>( 8352 );

		m_listSlotOriginal = NGUI_IDManager.FindInID<Transform>( 8398 ).gameObject;
		m_listSlotOriginal.SetActive( false );

		NGUI_IDManager.SetButtonEvent( 8353, this.gameObject, "ClickListReflash" );

		m_titleMonsterScreenshotNum = NGUI_IDManager.FindInID<UILabel>( 8354 );
		m_titleDamageNum = NGUI_IDManager.FindInID<UILabel>( 8355 );
		m_titleTotalDamageNum = NGUI_IDManager.FindInID<UILabel>( 8356 );
		NGUI_IDManager.SetButtonEvent( 8357, this.gameObject, "ClickStartInfinityDungeon" );//START
		NGUI_IDManager.SetButtonEvent( 8358, this.gameObject, "CloseWindow" );
	}

	/// <summary>
	/// Does not contact the server. It only opens the deck window for an infinity dungeon battle
	/// with chapter 0, difficulty 101 and recommended level 120.
	/// </summary>
	void ClickStartInfinityDungeon()
	{
		StageStateTable tNewBattleData = new StageStateTable();		
		tNewBattleData.m_StageChapter = 0;		
		tNewBattleData.m_StageDifficult = 101;		
		tNewBattleData.m_RecommandedLevel = 120;		
		Main.st_DeckWindowManager.OpenWindow( tNewBattleData,"무한던전", StageType.InfinityDungeon,0);		
	}

	/// <summary>
	/// Called from RES_StartInfinityDungeon after the server accepts a start. The stage type is set
	/// before OpenStage, and this table uses chapter 999 and level 90 rather than the deck window's
	/// values.
	/// </summary>
	void OpenInfinityDungeonStage()
	{
		Main.st_Stage.m_StageType = StageType.InfinityDungeon;

		StageStateTable tNewBattleData = new StageStateTable();
		
		tNewBattleData.m_StageChapter = 999;
		
		tNewBattleData.m_StageDifficult = 101;
		
		tNewBattleData.m_RecommandedLevel = 90;
		
		tNewBattleData.m_stageName = "InfinityDungeon";
		
		Main.st_Stage.OpenStage(tNewBattleData);
	}

	void ClickListReflash()
	{
		// Allows one ranking request per two seconds; the initial 0 lets the first click through
		// after two seconds of play.
		if( Time.time - m_listReflashTimer > 2f )
		{
			m_listReflashTimer = Time.time;
			StartCoroutine( "Req_Ranking" );
		}
	}

	IEnumerator Req_Ranking()
	{
		yield return StartCoroutine( "REQ_infinitydungeonranking" );
	}

	/// <summary>
	/// UpdateWindow first draws whatever data is already held; RES_infinitydungeonranking redraws
	/// the window when it handles a successful reply.
	/// </summary>
	public void OpenWindow()
	{	
		StartCoroutine( "Req_Ranking" );
		
		UpdateWindow();
		
		m_panelManager.BringIn();
		
		m_isVisible = true;
	}
	
	public void CloseWindow()
	{
		m_panelManager.Dismiss();
		
		m_isVisible = false;
	}
	
	
	
	
	void ClearList()
	{
		for( int i=0; i<m_slotList.Count; ++i )
		{
			if( m_slotList[i].m_isOpen )
			{
				m_slotList[i].m_isOpen = false;
				
				m_slotList[i].gameObject.SetActive(false);
			}
		}	
	}
	
	
	SimpleRankingSlot GetEmptySlot()
	{
		for( int i=0; i<m_slotList.Count; ++i )
		{
			if( !m_slotList[i].m_isOpen )
			{
				m_slotList[i].m_isOpen = true;
				
				m_slotList[i].gameObject.SetActive(true);
				
				return m_slotList[i];
			}
		}
		
		
		GameObject obj = NGUITools.AddChild( m_ListTable.gameObject, m_listSlotOriginal );	
		
		UIPanel tUIPanel = obj.GetComponent<UIPanel>();
		if( tUIPanel != null )
			UnityEngine.Object.Destroy(tUIPanel);
		
		SimpleRankingSlot slot = obj.GetComponent<SimpleRankingSlot>();
		
		if( slot != null )
		{
			slot.m_isOpen = true;
			
			slot.gameObject.SetActive(true);
			
			m_slotList.Add( slot );
		}
		return slot;
	}
	
	
	/// <summary>
	/// Both damage labels reset to "-" first, so any value not set below still shows "-".
	/// </summary>
	public void UpdateWindow()
	{	
		m_titleDamageNum.text = "-";
		m_titleTotalDamageNum.text = "-";
		m_titleMonsterScreenshotNum.text = string.Format("{0}",m_InfinityDungeonBossData.m_StageId);

		// Clear times above 16 pick a message by rate, computed as ClearTime / BossHp * 100 + 1
		// and truncated. For example, 50 over 200 gives 26 and message 288, and 30 over 1000 gives
		// 4 and message 287. A rate above 100 or below 0 matches no band and leaves "-".
		if( m_InfinityDungeonBossData.m_ClearTime > 16 )
		{
			int rate = (int)( (float)((int)m_InfinityDungeonBossData.m_ClearTime/(float)m_InfinityDungeonBossData.m_BossHp) *100f + 1f);
			if(rate>=0 && rate <= 20)
			{
				m_titleDamageNum.text = string.Format(ErrorList.GetErrorText(287),m_InfinityDungeonBossData.m_ClearTime,rate);
			}
			if(rate>=21 && rate <= 60)
			{
				m_titleDamageNum.text = string.Format(ErrorList.GetErrorText(288),m_InfinityDungeonBossData.m_ClearTime,rate);
			}
			if(rate>=61 && rate <= 100)
			{
				m_titleDamageNum.text = string.Format(ErrorList.GetErrorText(289),m_InfinityDungeonBossData.m_ClearTime,rate);
			}
		}
		else
		{
			// At 16 or below, the message takes only the clear time.
			m_titleDamageNum.text = string.Format(ErrorList.GetErrorText(290),m_InfinityDungeonBossData.m_ClearTime);
		}

		// N0 adds group separators for the current culture, for example 1234567 as "1,234,567"
		// under en-US.
		m_titleTotalDamageNum.text = string.Format("{0:N0}",m_InfinityDungeonBossData.m_TotalDmg);

		
		//clear list
		ClearList();
		
		//add slot
		for(int i=0; i<m_ListData.Count; ++i )
		{
			SimpleRankingData data = m_ListData[i];
			
			if( data == null )
				continue;						
			
			SimpleRankingSlot slot = GetEmptySlot();
			
			if( slot != null )
			{					
				slot.gameObject.SetActive(true);
				
				slot.SetData( data );				
			}			
		}
		
		//rebuild ui panel
		m_ListTable.repositionNow = true;
		
		
		m_panelResetDelay = 1f;
	}
	
	
	
	void Update()
	{
		m_panelResetDelay -= Time.deltaTime;
		if( m_panelResetDelay < 0 )
		{
			m_panelResetDelay = 999999999f;
			
			
			
			
			//ui 강제 갱신
			m_ListPanel.alpha = 0.999f;
			m_ListPanel.alpha = 1f;
			
			
			
			if( m_ListScrollView.verticalScrollBar != null )
				m_ListScrollView.verticalScrollBar.value = 0.01f;
			if( m_ListScrollView.verticalScrollBar != null )
				m_ListScrollView.verticalScrollBar.value = 0f;
			m_ListScrollView.UpdateScrollbars(true);			
			m_ListScrollView.UpdatePosition();
			
			if( m_ListScrollView.verticalScrollBar != null )
				m_ListScrollView.verticalScrollBar.value = 0f;
		}
	}


	#region 서버 통신
	//무한던전 랭킹리스트  
	IEnumerator REQ_infinitydungeonranking()
	{
		// Sends only the select key and the user id.
		WWWForm dic;
		
		Dictionary<string, string> DataList;
		
		// All requests share Main.st_PHPServerLayer.www. Each one polls every 0.1 s until the previous
		// request is done, so only one is in flight at a time.
		while( Main.st_PHPServerLayer.isSending() )
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		dic = new WWWForm();
		
		DataList = new Dictionary<string, string>();
		DataList.Add( "select", "infinitydungeonranking" );
		
		DataList.Add( "UserID", Main.st_UserData.m_UserInfo.m_UserId );
		
		// The whole dictionary travels as one AES256-encrypted "data" form field.
		dic.AddField("data",  AES256.GetEncryptString( DataList ) );
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, dic);
		
		Main.st_PHPServerLayer.SentPacket();
		
		//대기
		yield return Main.st_PHPServerLayer.www;
		
		// Runs only after the download has finished, since yielding a WWW suspends the coroutine
		// until it completes.
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	/// <summary>
	/// Code "0" queues an empty normal message, "1" does nothing, "2" parses the ranking, and any
	/// other code is ignored. The code is returned unchanged.
	/// </summary>
	public string RES_infinitydungeonranking( string ReturnCode, string Receive_Data )
	{
		switch (ReturnCode) 
		{		
		case "0": //처리되지않은 예외발생
			
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty); 
			break;
		case "1": //로그인 실패. ID 또는 pw 오류 

			break;
		case "2": //정상적으로 유저정보 조회가 완료됨
			string[] strSeparator = { "&" };
			// Records are separated by '&' and fields by '`'. The loop stops before the last
			// record, so "3`900`40`200&u1`Ann`500&" yields the boss record and one ranking row,
			// and the empty tail is skipped.
			string[] strArr = Receive_Data.Split(strSeparator,StringSplitOptions.None);
			
			string[][] d = new string[strArr.Length][];
			for( int i=0; i<strArr.Length; ++i )
			{
				d[i] = strArr[i].Split('`');
			}
			m_ListData.Clear();
			// WithBoss is reset for each row and advanced after each read, so fields 0, 1 and 2
			// are read in turn.
			int WithBoss = 0;
			for( int i=0; i<d.Length-1; ++i )
			{				
				// Record 0 holds stage id, total damage, clear time and boss HP. Each later record
				// holds user id, nickname and damage, with its record index as rank, so the first
				// row is rank 1.
				if(i==0)
				{
					// A non-numeric field makes int.Parse or long.Parse throw FormatException,
					// leaving m_ListData partly filled and skipping UpdateWindow.
					m_InfinityDungeonBossData.m_StageId = int.Parse(d[i][0]);
					m_InfinityDungeonBossData.m_TotalDmg = long.Parse(d[i][1]);
					m_InfinityDungeonBossData.m_ClearTime = (ObscuredInt)( int.Parse(d[i][2]));
					m_InfinityDungeonBossData.m_BossHp = int.Parse(d[i][3]);
				}
				else
				{
					SimpleRankingData data = new SimpleRankingData();
					WithBoss = 0;
					
					data.m_currentRank = i;
					data.m_UserID = d[i][WithBoss++];
					data.m_UserNick = d[i][WithBoss++];
					data.m_TotalDmg = long.Parse(d[i][WithBoss++]);
					m_ListData.Add( data );
				}
			}
			UpdateWindow();
			break;
		}
		
		return ReturnCode;
	}

	#region 입장 
	//무한던전 입장
	public IEnumerator REQ_StartInfinityDungeon()
	{
		WWWForm dic;
		
		Dictionary<string, string> DataList;
		
		while( Main.st_PHPServerLayer.isSending() )
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		dic = new WWWForm();
		
		DataList = new Dictionary<string, string>();
		DataList.Add( "select", "startinfinitydungeon" );
		
		DataList.Add( "UserID", Main.st_UserData.m_UserInfo.m_UserId );

		DataList.Add( "StageStartCnt", Main.st_UserData.m_UserInfo.m_StageStartCnt.ToString());

		DataList.Add( "VerCheck12", "check" );
		
		dic.AddField("data",  AES256.GetEncryptString( DataList ) );
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, dic);
		
		Main.st_PHPServerLayer.SentPacket();
		
		//대기
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	/// <summary>
	/// On "2", each record but the last sets StageStartCnt from field 1, the raid ticket value from
	/// field 2, the boss data's StageStartCnt to 120 and its boss count to 0. Afterwards the stage
	/// opens and the window closes even if no record was parsed.
	/// </summary>
	public string RES_StartInfinityDungeon( string ReturnCode, string Receive_Data )
	{
		switch (ReturnCode) 
		{		
		case "0": //처리되지않은 예외발생
			
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty); 
			break;
		case "1": //로그인 실패. ID 또는 pw 오류 
			
			break;
		case "2": //정상적으로 오픈ㄴ
			
			
			string[] strSeparator = { "&" };			
			string[] strArr = Receive_Data.Split(strSeparator,StringSplitOptions.None);
			
			string[][] d = new string[strArr.Length][];
			for( int i=0; i<strArr.Length; ++i )
			{
				d[i] = strArr[i].Split('`');
			}
			  
			for( int i=0; i<d.Length-1; ++i )
			{
				
				Main.st_Stage.m_StageType = StageType.InfinityDungeon;
				
				Main.st_UserData.m_UserInfo.m_StageStartCnt = int.Parse(d[i][1]);

				//스카이 갯수 반영
				int sky = int.Parse( d[i][2] );

				Main.st_UserData.m_RaidTicketController.SetValue(sky);

				// For each record, a fresh start info with three character ids of -1 and zero
				// stage count, attack point and play time is handed to the battle manager.
				ServerStageStartInfo info = new ServerStageStartInfo();
				info.m_StageStartCnt = 0;
				info.m_iBattleCharID[0] = -1;
				info.m_iBattleCharID[1] = -1;
				info.m_iBattleCharID[2] = -1;
				info.m_AttackPoint = 0;
				info.m_PlayTime = 0;
				
				m_InfinityDungeonBossData.m_StageStartCnt = 120;
				// the result window shows the bosses of this run only
				m_InfinityDungeonBossData.iBossCount = 0;
				
				Main.st_BattleManager.SetServerStageStartInfo(info);
				
			}
			
			// Group info is reset before the stage opens, and the window is closed only after
			// OpenInfinityDungeonStage has run.
			Main.st_BattleManager.ResetGroupInfo();
			
			OpenInfinityDungeonStage(); 

			CloseWindow();
			break;
		}
		
		return ReturnCode;
	}
	#endregion

	#region 종료
	//무한던전 종료 처리
	public IEnumerator REQ_EndInfinityDungeon()
	{
		WWWForm dic;
		
		Dictionary<string, string> DataList;
		
		while( Main.st_PHPServerLayer.isSending() )
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		dic = new WWWForm();
		
		DataList = new Dictionary<string, string>();
		DataList.Add( "select", "endinfinitydungeon" );
		
		DataList.Add( "UserID", Main.st_UserData.m_UserInfo.m_UserId );

		DataList.Add( "StageStartCnt", Main.st_UserData.m_UserInfo.m_StageStartCnt.ToString());

		ServerStageStartInfo info2 = Main.st_BattleManager.GetClientStageStartInfo();
		DataList.Add( "AttackPoint", info2.m_AttackPoint.ToString() );

		// The elapsed time is truncated toward zero: a start at 100.4 and an end at 175.9 give
		// 75.5, which is sent as "75".
		int dealtime = (int)(Time.time - info2.m_PlayTime);

		DataList.Add( "PlayTime", dealtime.ToString() );
		
		dic.AddField("data",  AES256.GetEncryptString( DataList ) );
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, dic);
		
		Main.st_PHPServerLayer.SentPacket();
		
		//대기
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	/// <summary>
	/// On "2", fields 1, 2 and 3 of each record but the last update StageStartCnt, clear time and
	/// total damage. The result window then opens once per record with the same shared boss data
	/// object.
	/// </summary>
	public string RES_EndInfinityDungeon( string ReturnCode, string Receive_Data )
	{
		switch (ReturnCode) 
		{		
		case "0": //처리되지않은 예외발생
			
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty); 
			break;
		case "1": //로그인 실패. ID 또는 pw 오류 

			break;
		case "2": //보스 스테이지 정보 요청 성공
			string[] strSeparator = { "&" };
			string[] strArr = Receive_Data.Split(strSeparator,StringSplitOptions.None);
			
			string[][] d = new string[strArr.Length][];
			for( int i=0; i<strArr.Length; ++i )
			{
				d[i] = strArr[i].Split('`');
			}
			
			for( int i=0; i<d.Length-1; ++i )
			{						
				Main.st_UserData.m_UserInfo.m_StageStartCnt = int.Parse(d[i][1]);
				m_InfinityDungeonBossData.m_ClearTime = (ObscuredInt)( int.Parse(d[i][2]));
				m_InfinityDungeonBossData.m_TotalDmg = long.Parse(d[i][3]);
				
				Main.st_InfinityDungeonResultWindow.OpenWindow(m_InfinityDungeonBossData);
			}
			break;
		}
		
		return ReturnCode; 
	}
	#endregion

	#endregion
}

#endregion
