/*
 * Shows the player's own clan panel and sends its clan requests: looking up the clan, leaving it,
 * claiming a clan reward and donating gold. InitGUI finds the widgets by numeric ID and binds the
 * button handlers. OpenWindow, CloseWindow and UpdateWindow use those references, so InitGUI must
 * run first. Each REQ_ coroutine posts an encrypted form through the shared
 * Main.st_PHPServerLayer. Each RES_ method reads an error code and a reply body whose rows are
 * split on '&' and whose fields are split on '`', writes the values into Main.st_UserData, and
 * then redraws through UpdateWindow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Clan_MyClanInfo_Window : MonoBehaviour
{
	GameObject m_MainObject;
	public bool m_isVisible = false;
	bool m_isInit = false;

	const int DG_Clan_My_Info_Main = 5500;
	
	const int DG_Clan_My_Clan_Name = 5501;
	const int DG_Clan_My_Clan_HighLevel = 5502;
	const int DG_Clan_My_Clan_LeaderName = 5503;
	const int DG_Clan_My_Clan_AzitName = 5504;
	const int DG_Clan_My_Clan_Rank = 5505;
	UILabel m_MyClanNameLabel;
	UILabel m_MyClanLevelLabel;
	UILabel m_MyClanLeaderNameLabel;
	UILabel m_MyClanAzitNameLabel;
	UILabel m_MyClanRankLabel;

	const int DG_Clan_My_Clan_MemberCount = 5506;
	UILabel m_MyClanMemberCountLabel;
	const int DG_Clan_My_Clan_UpgradeGauge = 5510;
	const int DG_Clan_My_Clan_UpgradeGauge_Label = 5511;
	const int DG_Clan_My_Clan_UpgradeGauge_MaxLabel = 5512;
	UILabel m_MyClanUpgradeGaugeLabel;
	UILabel m_MyClanUpgradeLabel;
	UILabel m_MyClanUpgradeMaxLabel;

	const int DG_Clan_My_Clan_ClaninfoObj_True = 5520;
	const int DG_Clan_My_Clan_ClaninfoObj_False = 5521;
	/// <summary>
	/// Index 0 is the panel shown when the user has a clan and index 1 is the panel shown when
	/// m_ClanIndex is -1; UpdateWindow keeps exactly one of them active.
	/// </summary>
	GameObject[] m_MyClanInfoObj = new GameObject[2];

	const int DG_Clan_My_Clan_AzitInfo_True = 5530;
	const int DG_Clan_My_Clan_AzitInfo_False = 5531;
	/// <summary>
	/// Same pairing as m_MyClanInfoObj, but chosen by whether m_AzitTableIndex is -1 instead of by
	/// clan membership.
	/// </summary>
	GameObject[] m_MyClanAzitInfoObj = new GameObject[2];

	const int DG_Clan_My_Clan_CreateValue = 5540;
	const int DG_Clan_My_Clan_CreateBtn = 5541;
	UILabel m_MyClanCreateValueLabel;

	const int DG_Clan_My_Clan_LeaveBtn = 5542;
	const int DG_Clan_My_Clan_RewardBtn = 5543;
	UIButton m_MyClanLeaveBtn;
	UIButton m_MyClanRewardBtn;

	const int DG_Clan_My_Clan_ContributionValue = 5544;
	const int DG_Clan_My_Clan_ContributionLabel = 5545;
	const int DG_Clan_My_Clan_RequireContributionLabel = 5546;
	UISlider m_MyClanContributionSlider;
	UILabel m_MyClanContributionLabel;
	UILabel m_MyClanRequireContributionLabel;

	/// <summary>
	/// Only the value 1 makes UpdateWindow show m_ExistDayClanRewardObj; any other value hides it,
	/// and a successful reward claim resets it to 0.
	/// </summary>
	public int m_isExistClanReward = 0;
	const int DG_Clan_My_Clan_ExistReward = 5547;
	public GameObject m_ExistDayClanRewardObj;

	const int DG_Clan_My_Clan_GetGibuBtn = 5548;

	const int DG_Clan_My_Clan_EditNoticeBtn = 5549;
	public UILabel m_ClanNoticeLabel;
	
	/// <summary>
	/// Only the leader may edit the notice, checked by comparing user IDs; anyone else gets a
	/// message and the notice window stays closed.
	/// </summary>
	void ClickEditClanNotice()
	{
		if( Main.st_UserData.m_MyClanData.m_LeaderUserID != Main.st_UserData.m_UserInfo.m_UserID )
		{
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, ErrorList.GetErrorText(156) );
			return;
		}
		Main.st_ChangeClanNoticeWindow.OpenWindow();
	}

	/// <summary>
	/// The 10000-gold check runs on the client before the donation request starts, so a player
	/// holding 9999 gold gets a message and nothing is sent.
	/// </summary>
	void ClickGetClanGibuBtn()
	{
		if(Main.st_UserData.m_GoldController.isEnoughValue((long)10000) == false)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125) );
			return;
		}
		StartCoroutine("REQ_clangibu");
	}

	void ClickGetClanRewardBtn()
	{
		StartCoroutine("REQ_getclanreward");
	}

	void ClickLeaveClanBtn()
	{
		// Leaving is not requested here; this only queues a LeaveClan-type message, so any
		// confirmation and request come from the message box handling that type.
		Main.st_MessageBoxManager.Add_Message(GameMessageType.LeaveClan, ErrorList.GetErrorText(157) );
	}

	public void ClickOpenCreateClanWindowBtn()
	{
		Main.st_Clan_CreateClan_Window.OpenWindow();
	}

	public void InitGUI()
	{
		// The guard makes repeated calls harmless, so widgets are looked up and button events are
		// bound only once.
		if( m_isInit == true )
			return;

		m_isInit = true;

		m_MainObject = NGUI_IDManager.FindInID<Transform>(DG_Clan_My_Info_Main).gameObject;

		m_MyClanNameLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_Name);
		m_MyClanLevelLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_HighLevel);
		m_MyClanLeaderNameLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_LeaderName);
		m_MyClanAzitNameLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_AzitName);
		m_MyClanRankLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_Rank);
		m_MyClanMemberCountLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_MemberCount);
		m_MyClanUpgradeGaugeLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_UpgradeGauge);
		m_MyClanUpgradeLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_UpgradeGauge_Label);
		m_MyClanUpgradeMaxLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_UpgradeGauge_MaxLabel);

		m_MyClanInfoObj[0] = NGUI_IDManager.FindInID<Transform>(DG_Clan_My_Clan_ClaninfoObj_True).gameObject;
		m_MyClanInfoObj[1] = NGUI_IDManager.FindInID<Transform>(DG_Clan_My_Clan_ClaninfoObj_False).gameObject;
		// Both panels start hidden until UpdateWindow picks the one that fits the current clan
		// data.
		m_MyClanInfoObj[0].SetActive(false);
		m_MyClanInfoObj[1].SetActive(false);

		m_MyClanAzitInfoObj[0] = NGUI_IDManager.FindInID<Transform>(DG_Clan_My_Clan_AzitInfo_True).gameObject;
		m_MyClanAzitInfoObj[1] = NGUI_IDManager.FindInID<Transform>(DG_Clan_My_Clan_AzitInfo_False).gameObject;
		m_MyClanAzitInfoObj[0].SetActive(false);
		m_MyClanAzitInfoObj[1].SetActive(false);

		m_MyClanCreateValueLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_CreateValue);
		
		NGUI_IDManager.SetButtonEvent( DG_Clan_My_Clan_CreateBtn, gameObject, "ClickOpenCreateClanWindowBtn" );
		m_MyClanLeaveBtn = NGUI_IDManager.FindInID<UIButton>(DG_Clan_My_Clan_LeaveBtn);
		NGUI_IDManager.SetButtonEvent( DG_Clan_My_Clan_LeaveBtn, gameObject, "ClickLeaveClanBtn" );
		m_MyClanRewardBtn = NGUI_IDManager.FindInID<UIButton>(DG_Clan_My_Clan_RewardBtn);
		NGUI_IDManager.SetButtonEvent( DG_Clan_My_Clan_RewardBtn, gameObject, "ClickGetClanRewardBtn" );

		m_MyClanContributionSlider = NGUI_IDManager.FindInID<UISlider>(DG_Clan_My_Clan_ContributionValue);
		m_MyClanContributionLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_ContributionLabel);
		m_MyClanRequireContributionLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_RequireContributionLabel);
		m_ExistDayClanRewardObj = NGUI_IDManager.FindInID<Transform>(DG_Clan_My_Clan_ExistReward).gameObject;

		NGUI_IDManager.SetButtonEvent( DG_Clan_My_Clan_GetGibuBtn, gameObject, "ClickGetClanGibuBtn" );

		NGUI_IDManager.SetButtonEvent( DG_Clan_My_Clan_EditNoticeBtn, gameObject, "ClickEditClanNotice" );

		// The notice label has no named constant and uses the ID right after the edit button's ID,
		// 5549 + 1 = 5550.
		m_ClanNoticeLabel = NGUI_IDManager.FindInID<UILabel>(DG_Clan_My_Clan_EditNoticeBtn + 1);
	}

	public IEnumerator REQ_myclaninfo()
	{
		// The coroutine waits in 0.1 s steps until the shared network object is idle, because all
		// requests share Main.st_PHPServerLayer.www and would overwrite each other.
		while(Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		// The select entry names the server action, and UserID and ClanIndex identify the caller;
		// the whole dictionary is encrypted into a single "data" field.
		WWWForm form = new WWWForm();
		Dictionary<string, string> m_SendData = new Dictionary<string, string>();
		m_SendData.Add("select","myclaninfo");
		m_SendData.Add("UserID",Main.st_UserData.m_UserInfo.m_UserID);
		m_SendData.Add("ClanIndex",Main.st_UserData.m_UserInfo.m_ClanIndex.ToString());
		form.AddField("data",AES256.GetEncryptString(m_SendData));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		// Yielding the WWW suspends the coroutine until the download finishes; ReceivePacket and
		// ParseDownloadData then run on the finished response.
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_myclaninfo(string errorcode, string str)
	{
		switch( errorcode )
		{
		case( "0" ):
			// Error code "0" queues a message with empty text, while "2" is accepted silently and
			// changes nothing.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,string.Empty  );
			break;
		case( "2" ):
			break;
		case( "4" ):
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,ErrorList.GetErrorText(158) );
			// Code "4" clears the user's clan information and redraws the window right away.
			Main.st_UserData.m_UserInfo.ResetClanInfo();
			UpdateWindow();
			break;
		case( "-2" ):
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,ErrorList.GetErrorText(159) );
			break;
		case( "1" ):
		{
			// The reply body is split into rows on '&' and each row into fields on '`', giving a
			// jagged array whose row lengths can differ.
			string[] sRow = str.Split('&');
			string[][] sCol = new string[sRow.Length][];
			
			for(int i=0;i<sRow.Length;i++)
			{
				sCol[i] = sRow[i].Split('`');
			}
			
			// The last piece from the '&' split is never parsed, so a body such as "row&" yields
			// one parsed row and skips the empty tail.
			for(int i=0;i<(sCol.Length-1);i++)
			{
				int j=0;
				ClanData data = new ClanData();
				
				// The fields are read strictly by position through the running index j, so the
				// server's field order must match these 15 reads exactly. A missing field throws
				// an index error, and a non-numeric value throws a FormatException from int.Parse
				// or long.Parse.
				data.m_ClanIndex = int.Parse(sCol[i][j++]);
				data.m_ClanName = sCol[i][j++];
				data.m_ClanRequireGoldMedal = int.Parse(sCol[i][j++]);
				data.m_AzitName = sCol[i][j++];
				data.m_ClanLegacyLevel = int.Parse(sCol[i][j++]);
				data.m_ClanLegacyValue = int.Parse(sCol[i][j++]);
				data.m_ClanMemberCountValue = int.Parse(sCol[i][j++]);
				data.m_LeaderUserID = sCol[i][j++];
				data.m_LeaderName = sCol[i][j++];
				data.m_ClanPoint = int.Parse(sCol[i][j++]);
				data.m_ClanDayMemberCountValue = int.Parse(sCol[i][j++]);
				// The gold amount is parsed as a long and converted to the obscured long type that
				// m_ClanGold holds.
				data.m_ClanGold = (CodeStage.AntiCheat.ObscuredTypes.ObscuredLong)long.Parse(sCol[i][j++]);
				data.m_Medal = int.Parse(sCol[i][j++]);
				data.m_AzitTableIndex = int.Parse(sCol[i][j++]);
				data.m_ClanNotice = sCol[i][j++];
				// The clan's place is not in this reply; the azit map's reply brings it.
				data.m_ClanRank = Main.st_UserData.m_MyClanData.m_ClanRank;

				// The new ClanData replaces the stored one as a whole, so only m_ClanRank is kept
				// from the earlier data.
				Main.st_UserData.m_MyClanData = data;

				// The join message depends on the old m_ClanIndex, so this check must stay before
				// the assignment below overwrites it. It fires only when the user had no clan (-1)
				// and the reply now names one.
				if( (Main.st_UserData.m_UserInfo.m_ClanIndex == -1) && (data.m_ClanIndex != -1) )
				{
					string msg = string.Format( ErrorList.GetErrorText(202), data.m_ClanName );
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, msg);
				}

				Main.st_UserData.m_UserInfo.m_ClanIndex = data.m_ClanIndex;
				Main.st_UserData.m_UserInfo.m_ClanName = data.m_ClanName;
			}

			UpdateWindow();
			break;
		}
		}
		return errorcode;
	}

	public IEnumerator REQ_leaveclan()
	{
		while(Main.st_PHPServerLayer.isSending() == true )
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		WWWForm form = new WWWForm();
		Dictionary<string, string> m_SendData = new Dictionary<string, string>();
		m_SendData.Add("select","leaveclan");
		m_SendData.Add("UserID",Main.st_UserData.m_UserInfo.m_UserID);
		m_SendData.Add("ClanIndex",Main.st_UserData.m_UserInfo.m_ClanIndex.ToString());
		form.AddField("data",AES256.GetEncryptString(m_SendData));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	public string RES_leaveclan(string errorcode, string str)
	{
		switch( errorcode )
		{
		case( "0" ):
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,string.Empty  );
			break;
		case( "4" ):
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,ErrorList.GetErrorText(160) );
			break;
		case( "1" ):
		{
			// On success, the clan info is reset before the lobby refresh and the reopening of the
			// clan window, so both of those read the cleared state.
			Main.st_UserData.m_UserInfo.ResetClanInfo();
			
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(161) );
			
			Main.st_LobbyWindowManager.UpdateUserInfo();
			
			Main.st_ClanWindow.OpenWindow();
			break;
		}
		}
		return errorcode;
	}

	public IEnumerator REQ_getclanreward()
	{
		while(Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		WWWForm form = new WWWForm();
		Dictionary<string, string> m_SendData = new Dictionary<string, string>();
		m_SendData.Add("select","getclanreward");
		m_SendData.Add("UserID",Main.st_UserData.m_UserInfo.m_UserID);
		m_SendData.Add("ClanIndex",Main.st_UserData.m_UserInfo.m_ClanIndex.ToString());
		form.AddField("data",AES256.GetEncryptString(m_SendData));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	public string RES_getclanreward(string errorcode, string str)
	{
		switch( errorcode )
		{
		case( "0" ):
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,string.Empty  );
			break;
		case( "4" ):
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,ErrorList.GetErrorText(115) );
			break;
		case( "1" ):
			{
				string[] sRow = str.Split('&');
				
				string[][] sCol = new string[sRow.Length][];
				for(int i=0;i<sRow.Length;i++)
				{
					sCol[i] = sRow[i].Split('`');
				}

				for(int i=0;i<(sCol.Length-1);i++)
				{
					// Only field 1 of each row is read; the result is handed to SetValue on the
					// gold controller as the server's gold value.
					long outGoldValue = long.Parse( sCol[i][1] );
					Main.st_UserData.m_GoldController.SetValue( outGoldValue );
				}

				// Clearing the flag before the redraw hides the reward marker once the claim
				// succeeds.
				m_isExistClanReward = 0;

				UpdateWindow();

				break;
			}
		}
		return errorcode;
	}

	/// <summary>
	/// UpdateWindow runs right after the request starts, so the panel first shows the cached
	/// m_MyClanData. The reply's handler redraws it again once the lookup finishes.
	/// </summary>
	public void OpenWindow()
	{
		StartCoroutine( "REQ_myclaninfo" );
		UpdateWindow();
		m_MainObject.SetActive(true);
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_MainObject.SetActive(false);
		m_isVisible = false;
	}

	public void UpdateWindow()
	{
		// The lobby's user info is refreshed on every redraw, so every RES_ path that calls
		// UpdateWindow also refreshes the lobby.
		Main.st_LobbyWindowManager.UpdateUserInfo();

		ClanData data = Main.st_UserData.m_MyClanData;

		// A clan index of -1 means the user has no clan; the panel then shows the creation cost
		// and skips every clan label.
		if( data.m_ClanIndex == -1 )
		{
			// N0 adds group separators for the current culture, so 500000000 shows as
			// "500,000,000" where commas group digits.
			m_MyClanCreateValueLabel.text = string.Format( "{0:N0}", 500000000 );
			m_MyClanInfoObj[0].SetActive( false );
			m_MyClanInfoObj[1].SetActive( true );
		}
		else
		{
			m_MyClanNameLabel.text = string.Format( "{0}", data.m_ClanName );
			m_MyClanLevelLabel.text = string.Format( "Lv.{0}", data.m_ClanLegacyLevel );
			m_MyClanLeaderNameLabel.text = string.Format( "{0}", data.m_LeaderName );

			// Contribution wraps every 100 points. The integer remainder is taken before the float
			// divide, so 250 gives 50, a slider value of 0.5 and the label "50/100".
			m_MyClanContributionSlider.sliderValue = data.m_ClanLegacyValue % 100 / 100f;
			m_MyClanContributionLabel.text = string.Format( "{0}/100", data.m_ClanLegacyValue % 100 );
			// The amount shown grows with level: level 3 shows 30000.
			m_MyClanRequireContributionLabel.text = string.Format( "{0}", data.m_ClanLegacyLevel * 10000 );

			// Leader highlighting compares display names, while ClickEditClanNotice compares user
			// IDs; a matching name turns the leader label yellow and any other name leaves it
			// white.
			if( data.m_LeaderName == Main.st_UserData.m_UserInfo.m_UserName )
			{
				m_MyClanLeaderNameLabel.color = new Color32( 255, 255, 0, 255 );
			}
			else
			{
				m_MyClanLeaderNameLabel.color = new Color32( 255, 255, 255, 255 );
			}

			if( data.m_AzitTableIndex == -1 )
			{
				// An azit index of -1 puts fixed text in the label instead of a table lookup.
				m_MyClanAzitNameLabel.text = "없음";
			}
			else
			{
				AzitTable azittable = Main.st_GameTableManager.Find_AZT_Table( data.m_AzitTableIndex );
				// When no table entry is found, the label keeps whatever text it showed before.
				if( azittable != null )
				{
					// Azit names are stored per language and are indexed by the user's
					// m_LanguageIdx.
					m_MyClanAzitNameLabel.text = string.Format( "{0}", azittable.m_AzitName[ Main.st_UserData.m_LanguageIdx ] );
				}
			}

			m_MyClanRankLabel.text = string.Format( "{0}위", data.m_ClanRank );
			// The member cap is five per clan level, so 12 members at level 3 shows "12 / 15".
			m_MyClanMemberCountLabel.text = string.Format( "{0} / {1}", data.m_ClanMemberCountValue, data.m_ClanLegacyLevel * 5 );

			m_MyClanInfoObj[0].SetActive(true);
			m_MyClanInfoObj[1].SetActive(false);

			m_ClanNoticeLabel.text = string.Format( "{0}", data.m_ClanNotice );
		}

		// This azit check runs outside the clan branch, so the azit panels are chosen by
		// m_AzitTableIndex even when the user has no clan.
		if( data.m_AzitTableIndex == -1 )
		{
			m_MyClanAzitInfoObj[0].SetActive( false );
			m_MyClanAzitInfoObj[1].SetActive( true );
		}
		else
		{
			AzitTable azittable = Main.st_GameTableManager.Find_AZT_Table( data.m_AzitTableIndex );
			m_MyClanUpgradeGaugeLabel.text = string.Format( "{0}", azittable.m_AzitName[ Main.st_UserData.m_LanguageIdx ] );
			m_MyClanUpgradeLabel.text = string.Format( "Lv. {0}", azittable.m_Level );

			// The level table is looked up by the azit's level, and the max label shows three
			// times that level's MaxHP, truncated to int: 1200 gives 3600.
			CharLevelTable leveltable = Main.st_GameTableManager.Find_LVT_Table( azittable.m_Level );
			m_MyClanUpgradeMaxLabel.text = string.Format( "{0}", (int)(leveltable.m_MaxHP * 3f) );

			m_MyClanAzitInfoObj[0].SetActive( true );
			m_MyClanAzitInfoObj[1].SetActive( false );
		}

		// The daily reward marker follows m_isExistClanReward on every redraw, whatever the clan
		// state.
		if( m_isExistClanReward == 1 )
		{
			m_ExistDayClanRewardObj.SetActive( true );
		}
		else
		{
			m_ExistDayClanRewardObj.SetActive( false );
		}
	}

	void Update () 
	{
	
	}

	public IEnumerator REQ_clangibu()
	{
		while(Main.st_PHPServerLayer.isSending() == true )
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		WWWForm form = new WWWForm();
		Dictionary<string, string> m_SendData = new Dictionary<string, string>();
		m_SendData.Add("select","clangibu");
		m_SendData.Add("UserID",Main.st_UserData.m_UserInfo.m_UserID);
		m_SendData.Add("ClanIndex",Main.st_UserData.m_UserInfo.m_ClanIndex.ToString());
		form.AddField("data",AES256.GetEncryptString(m_SendData));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	public string RES_clangibu(string errorcode, string str)
	{
		switch( errorcode )
		{
		case( "0" ):
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,string.Empty  );
			break;
		case( "5" ):
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,ErrorList.GetErrorText(162) );
			break;
		case( "1" ):
			{
				string[] sRow = str.Split('&');
				
				string[][] sCol = new string[sRow.Length][];
				for(int i=0;i<sRow.Length;i++)
				{
					sCol[i] = sRow[i].Split('`');
				}
				
				for(int i=0;i<(sCol.Length-1);i++)
				{
					// Each row carries gold in field 1, the new contribution value in field 2 and
					// the clan level in field 3.
					long outGoldValue = long.Parse( sCol[i][1] );

					int clancontributionvalue = int.Parse( sCol[i][2] );
					int clanlevel = int.Parse( sCol[i][3] );

					// The contribution and level are written into the stored clan data before
					// UpdateWindow, so the slider, the required amount and the member cap are
					// redrawn from the server's new values.
					Main.st_UserData.m_MyClanData.m_ClanLegacyValue = clancontributionvalue;
					Main.st_UserData.m_MyClanData.m_ClanLegacyLevel = clanlevel;

					Main.st_UserData.m_GoldController.SetValue( outGoldValue );
				}
				
				UpdateWindow();
				
				break;
			}
		}
		// Every handler returns the error code it received unchanged, whichever case ran,
		// including codes that match no case.
		return errorcode;
	}
}
