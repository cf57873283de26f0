/*
 * Shows the server battle map: three icons bound to the server battle table rows, a label counting
 * down to the next battle, and a close button. InitGUI wires these by ID and must run before the
 * window opens. OpenWindow requests the battle table on the shared server-battle connection, and
 * RES_getazittableinfo parses the reply into battle state, times and table rows, then redraws the
 * icons. Picking an icon opens the info window with that icon's data. The reward button sends its
 * own request on the server-layer connection, and each reward value in the reply is passed to the
 * jewel controller.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ServerBattleMapWindow : MonoBehaviour 
{
	NGUI_MyPanelManager 	m_MyPanel;
	public bool				m_isVisible		= false;

	bool 					m_isInitGUI 	= false;
	BoxCollider 			m_BlockCollider	= null;
	ServerBattleIcon[] 		m_ServerIcon	= new ServerBattleIcon[3];
	ServerBattleIcon 		m_FocusServerIcon;
	UILabel 				m_tLeftBattleTime;
	public int				m_AzitBattleState;
	public int				m_AzitBattleUniqueIndex;
	/// <summary>
	/// Start and end of the next battle as returned by CommonFuctions.strToTime, compared directly
	/// with Main.m_CurrentServerTime.
	/// </summary>
	public int				m_NextAzitBattleTime;
	public int				m_NextAzitBattleEndTime;
	bool					m_bFlag			= false;
	bool					m_bEnable		= true;

	/// <summary>
	/// Seconds left until the next label refresh. It starts at 1, so the first refresh comes one
	/// second after updates begin, and the label stays empty until then.
	/// </summary>
	float m_fUpdateLeftBattleTimeDeltaTime = 1.0f;

	public void InitGUI()
	{
		// Repeat calls return at once, so lookups and button wiring happen once.
		if( m_isInitGUI == true )
			return;
		m_isInitGUI 			 = true;

		m_MyPanel 					= NGUI_IDManager.FindInID<NGUI_MyPanelManager>(11500);
		
		for( int i = 0; i < m_ServerIcon.Length; i += 1 )
		{
				m_ServerIcon[i]			= NGUI_IDManager.FindInID<ServerBattleIcon>(11520 + i);
		}
		
		NGUI_IDManager.SetButtonEvent(11501, gameObject, "ClickCloseBtn"); 
		m_tLeftBattleTime = NGUI_IDManager.FindInID<UILabel>(11502);
		m_tLeftBattleTime.text = string.Empty;
	}

	void UpdateLeftBattleTimeLabel()
	{
		// Both ends are inclusive: at exactly the start or the end time the in-progress text is
		// shown.
		if(Main.m_CurrentServerTime >= m_NextAzitBattleTime && Main.m_CurrentServerTime <= m_NextAzitBattleEndTime)
		{
			m_tLeftBattleTime.text = "점령전 진행중";
			
			// The info window's state label is written on every refresh, so that window must
			// already be set up.
			Main.st_ServerBattleInfoWindow.m_AzitStateLabel.text = m_tLeftBattleTime.text;
		}else
		{
			// Outside the window this counts down to the next start, e.g. 3725 seconds gives
			// 01:02:05. Once the end time has passed and the next start is not yet updated, the
			// difference is negative and is shown as zero.
			int iTimeSec 		= (int)((m_NextAzitBattleTime) - Main.m_CurrentServerTime);
			if(iTimeSec < 0)
				iTimeSec = 0;
			
			int tMinTimeCalc 	= iTimeSec / 60;
			int tHourCalc		= tMinTimeCalc / 60;
			tMinTimeCalc 		= tMinTimeCalc % 60;

			m_tLeftBattleTime.text = string.Format("{0:00}:{1:00}:{2:00}", tHourCalc, tMinTimeCalc, (iTimeSec % 60));
			Main.st_ServerBattleInfoWindow.m_AzitStateLabel.text = m_tLeftBattleTime.text;
		}
	}
		
	void Update()
	{
		// Subtracts frame time and refreshes once the timer reaches zero. Any overshoot below zero
		// is dropped when the timer is reset to 1.
		m_fUpdateLeftBattleTimeDeltaTime -= Time.deltaTime;
		
		if(m_fUpdateLeftBattleTimeDeltaTime <= 0.0f)
		{
			m_fUpdateLeftBattleTimeDeltaTime = 1.0f;
			UpdateLeftBattleTimeLabel();
		}
		
	}
	
	void UpdateWindow()
	{
		
		// Icon i shows table row i, so icons and table rows are matched by position.
		for(int i = 0 ; i < Main.st_GameTableManager.m_SBT.Length; i++)
		{
			m_ServerIcon[i].SetData(Main.st_GameTableManager.m_SBT[i]);
		}
			
	}		
	
	public void OpenWindow()
	{	
		// The request runs asynchronously, so the UpdateWindow call below draws the rows as they
		// stand now. The response handler redraws them after parsing new data.
		StartCoroutine("REQ_getazittableinfo");
			
		UpdateWindow();
		Main.st_googleAnalytics.LogScreen("AzitMap");
		Main.st_LobbyWindowManager.ShowGoldPanel(false);
		
		m_MyPanel.BringIn();
		
		m_isVisible = true;
	}
	
	public void SetMapFocus(ServerBattleIcon tSBI)
	{
		// Remembers the chosen icon and passes its data to the info window.
		m_FocusServerIcon = tSBI;
		Main.st_ServerBattleInfoWindow.OpenWindow(m_FocusServerIcon.m_pAZT);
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
		// Shows the gold panel again, which OpenWindow hid.
		Main.st_LobbyWindowManager.ShowGoldPanel(true);
		
		m_MyPanel.Dismiss();
		m_isVisible = false;
	}	
	IEnumerator REQ_getazittableinfo()
	{
		// Polls every 0.1 s until the shared server-battle connection is idle, because this
		// request replaces that connection's www field.
		while(Main.st_PHPServerBattle.isSending())
			yield return new WaitForSeconds(0.1f);
			
		WWWForm postForm = new WWWForm();
		var dicData = new Dictionary<string, string>();
		dicData.Add("select",				"getazittableinfo");
		dicData.Add("UserID",				Main.st_UserData.m_UserInfo.UserID);
		dicData.Add("ClanIndex",			Main.st_UserData.m_UserInfo.ClanIndex.ToString());
		dicData.Add("ServerIndex",			Main.st_UserData.m_ServerIndex.ToString());
		// All parameters travel as one encrypted 'data' field.
		postForm.AddField("data", AES256.GetEncryptString(dicData) ) ;
		Main.st_PHPServerBattle.www = new WWW(Main.st_PHPServerBattle.m_ServerURL, postForm);
		// The order matters: the connection is marked sent, the coroutine waits for the download
		// to finish, and only then is the reply received and parsed.
		Main.st_PHPServerBattle.SentPacket();
		
		yield return Main.st_PHPServerBattle.www;
		
		Main.st_PHPServerBattle.ReceivePacket();
		
		Main.st_PHPServerBattle.ParseDownloadData();
	}
	
	public string RES_getazittableinfo(string tResult, string tStrBuffer)
	{
		// A "0" result queues an empty normal message. Any result other than "0" or "1" changes
		// nothing. The result code is returned unchanged in every case.
		switch(tResult)
		{
			case "0":
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
				break;
			case "1":
				// Records are split by '&' and fields by '`'. Record 0 holds the battle state,
				// unique index, start time and end time. Each later record updates one battle
				// table row.
				string[] temp 	= tStrBuffer.Split('&');
				string[][] temp2 = new string[temp.Length][];
		
				for(int i = 0; i < temp.Length; i += 1)
				{
					temp2[i] = temp[i].Split('`');
				}
		
				// These values are written to the window registered on Main, not necessarily to
				// this instance.
				Main.st_ServerBattleMapWindow.m_AzitBattleState 				= int.Parse(temp2[0][0]);
				Main.st_ServerBattleMapWindow.m_AzitBattleUniqueIndex 			= int.Parse(temp2[0][1]);
				Main.st_ServerBattleMapWindow.m_NextAzitBattleTime				= CommonFuctions.strToTime(temp2[0][2]);
				Main.st_ServerBattleMapWindow.m_NextAzitBattleEndTime			= CommonFuctions.strToTime(temp2[0][3]);

				// The final '&' segment is not parsed. For example, record "4`1`0`100" sets table
				// 4's AzitWin to 1, ServerRewardState to 0 and RewardJewel to "100". An index with
				// no table is skipped, and a non-numeric field makes int.Parse throw.
				for(int i = 1; i < temp2.Length - 1; i += 1)
				{
					int j = 0;
		
					int 			sbtIndex 			= int.Parse(temp2[i][j++]); 		
					ServerBattleTable pServerBattleTable = Main.st_GameTableManager.Find_SBT_Table(sbtIndex);
					if(pServerBattleTable != null)
					{
						pServerBattleTable.AzitWin 				= int.Parse(temp2[i][j++]);
						pServerBattleTable.ServerRewardState	= int.Parse(temp2[i][j++]);
						pServerBattleTable.RewardJewel			= temp2[i][j++];
					}
				}		
				
				UpdateWindow();
				
				break;
		}
		
		return tResult;
	}
	
	public IEnumerator REQ_getserverbattleserverreward(int AttackAzitIndex,int ClanIndex, int OwnerServerIndex, int AzitBattleUniqueIndex)
	{
		// Waits on the server-layer connection, not the server-battle connection used by the table
		// request.
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);
			
		WWWForm postForm 						= new WWWForm();
		var dicData 							= new Dictionary<string, string>();
	

		dicData.Add("select",							"getserverbattleserverreward");
		dicData.Add("UserID",							Main.st_UserData.m_UserInfo.UserID);
		dicData.Add("AttackAzitIndex",					AttackAzitIndex.ToString());
		dicData.Add("ClanIndex",						ClanIndex.ToString());
		dicData.Add("ServerIndex",						Main.st_UserData.m_ServerIndex.ToString());
		dicData.Add("OwnerServerIndex",					OwnerServerIndex.ToString());
		dicData.Add("AzitBattleUniqueIndex",			AzitBattleUniqueIndex.ToString());
		
		postForm.AddField("data", AES256.GetEncryptString(dicData) ) ;
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, postForm);
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	public string RES_getserverbattleserverreward(string tResult, string tStrBuffer)
	{
		switch(tResult)
		{
			case "0":
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
				break;
			case "1":
				string[] temp 	= tStrBuffer.Split('&');
				string[][] temp2 = new string[temp.Length][];
		
				for(int i = 0; i < temp.Length; i += 1)
				{
					temp2[i] = temp[i].Split('`');
				}
		
				// Every segment except the final '&' one holds a code and an integer. Each integer
				// is passed to the jewel controller's SetValue in turn.
				for(int i = 0; i < temp2.Length - 1; i += 1)
				{
					string rewardCode 	= temp2[i][0];
					int rewardValue		= int.Parse(temp2[i][1]);
					
					Main.st_UserData.m_JewelController.SetValue(rewardValue);
				}
				break;
		}
		
		return tResult;
	}
	
	public void ClickServerRewardBtn(ServerBattleIcon tServerBattleIcon)
	{
		// Uses the battle unique index from the latest table reply; it stays 0 until set.
		StartCoroutine(REQ_getserverbattleserverreward(
									tServerBattleIcon.m_pAZT.ServerIndex, 
									Main.st_UserData.m_UserInfo.ClanIndex, 
									tServerBattleIcon.m_pAZT.AzitIndex,
									m_AzitBattleUniqueIndex));
	}
}
