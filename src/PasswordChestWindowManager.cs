/*
 * Lets the player pick how many tries a password chest round gets, shows the cost of that pick,
 * then asks the server to start the round and hands the reply to the play window. InitGUI wires
 * the buttons and selects the first option. ClickStart checks the chest controller before running
 * REQ_StartPasswordChest, and RES_StartPasswordChest applies the reply. m_MaxTryCnt is the only
 * state shared between the option buttons and the request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PasswordChestWindowManager : MonoBehaviour {
	
	NGUI_MyPanelManager	m_panelManager;
	
	public bool			m_isVisible	= false;
	bool				m_bInited	= false;
	
	UILabel				m_Tuto_CostLabel;
	UILabel				m_Input_Value_Label;
	
	/// <summary>
	/// Try count sent as MaxTryCnt with the start request; each ClickTry handler overwrites it.
	/// </summary>
	int					m_MaxTryCnt	= 7;
	
	
	// Use this for initialization
	public void InitGUI () 
	{
		m_panelManager		= NGUI_IDManager.FindInID<NGUI_MyPanelManager>( (int)ID.PasswordChest_Panel );
		
		m_Tuto_CostLabel		= NGUI_IDManager.FindInID<UILabel>( (int)ID.PasswordChest_Tuto_CostLabel );
		m_Input_Value_Label		= NGUI_IDManager.FindInID<UILabel>( (int)ID.PasswordChest_Input_Value_Label );
		
		NGUI_IDManager.SetButtonEvent( (int)ID.PasswordChest_CloseBtn,	gameObject, "CloseWindow" );
		NGUI_IDManager.SetButtonEvent( (int)ID.PasswordChest_Start_Btn,	gameObject, "ClickStart" );
		
		NGUI_IDManager.SetButtonEvent( (int)ID.PasswordChest_T_7_Btn,	gameObject, "ClickTry7" );
		NGUI_IDManager.SetButtonEvent( (int)ID.PasswordChest_T_6_Btn,	gameObject, "ClickTry6" );
		NGUI_IDManager.SetButtonEvent( (int)ID.PasswordChest_T_5_Btn,	gameObject, "ClickTry5" );
		NGUI_IDManager.SetButtonEvent( (int)ID.PasswordChest_T_4_Btn,	gameObject, "ClickTry4" );
		NGUI_IDManager.SetButtonEvent( (int)ID.PasswordChest_T_3_Btn,	gameObject, "ClickTry3" );
		
		// Selects the first option so the cost label and m_MaxTryCnt agree before any button is
		// pressed.
		ClickTry7 ();
	}
	
	/// <summary>
	/// Sets the try count and shows the cost with the current culture's group separators, e.g.
	/// 50000 appears as 50,000 under an English culture; the other handlers follow the same
	/// pattern.
	/// </summary>
	void ClickTry7 ()
	{
		m_MaxTryCnt	= 6;
		m_Input_Value_Label.text	= string.Format( "{0:N0}", 50000 );
	}
	
	void ClickTry6 ()
	{
		m_MaxTryCnt	= 5;
		m_Input_Value_Label.text	= string.Format( "{0:N0}", 100000 );
	}
	
	void ClickTry5 ()
	{
		m_MaxTryCnt	= 4;
		m_Input_Value_Label.text	= string.Format( "{0:N0}", 1500000 );
	}
	
	void ClickTry4 ()
	{
		m_MaxTryCnt	= 3;
		m_Input_Value_Label.text	= string.Format( "{0:N0}", 5000000 );
	}
	
	void ClickTry3 ()
	{
		m_MaxTryCnt	= 2;
		m_Input_Value_Label.text	= string.Format( "{0:N0}", 10000000 );
	}
	
	
	void ClickStart ()
	{
		// Asks the chest controller whether a value of 1 is available; if not, error text 139 is
		// shown and no request is sent.
		if( !Main.st_UserData.m_PasswordChestController.isEnoughValue( 1 ) )
		{
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, ErrorList.GetErrorText(139) );
			return;
		}
		
		StartCoroutine( "REQ_StartPasswordChest" );
	}
	
	
	public void OpenWindow ()
	{
		// While the play window still has tries left, it opens in place of this panel and nothing
		// here is refreshed.
		if( Main.st_PWChestPlayWindow.m_LeftTryCnt > 0 )
		{
			Main.st_PWChestPlayWindow.OpenWindow();
			return;
		}
		
		UpdateWindow();
		
		m_isVisible	= true;
		m_panelManager.BringIn();
		
		Main.st_OptionWindow.ShowTutorialTalk( TutorialType.PWCHAST, false );
	}
	
	public void CloseWindow ()
	{
		m_isVisible	= false;
		m_panelManager.Dismiss();
	}
	
	void UpdateWindow ()
	{
		m_Tuto_CostLabel.text	= string.Format( "{0}", Main.st_UserData.m_PasswordChestController.GetValue() );
	}
	
	
	//=============================================
	// Password Chest
	
	IEnumerator REQ_StartPasswordChest()
	{
		// Waits for any request in flight, since all requests share the single Main.st_PHPServerLayer.www slot.
		while( Main.st_PHPServerLayer.isSending() )
			yield return new WaitForSeconds( 0.1f );
		
		WWWForm form = new WWWForm();
		Dictionary<string, string>	send_data_list = new Dictionary<string, string>();
		
		send_data_list.Add( "select", "startpasswordchest" );
		send_data_list.Add( "UserID", Main.st_UserData.m_UserInfo.m_UserID );
		send_data_list.Add( "MaxTryCnt", m_MaxTryCnt.ToString() );
		
		// The achievement count rises when the request is built, before any reply arrives.
		Main.st_AchievementListWindow.AddAchievementCnt( (int)AchievementList.StuffProduction_PasswordChest, 1 ); 
		
		form.AddField( "data", AES256.GetEncryptString(send_data_list) );
		
		Main.st_PHPServerLayer.www			= new WWW( Main.st_PHPServerLayer.m_ServerURL, form );
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	/// <summary>
	/// "0" shows an empty message, "2" does nothing, "1" parses data; the response string is
	/// returned unchanged in every case.
	/// </summary>
	public string RES_StartPasswordChest( string response, string data )
	{
		switch( response )
		{
		case "0" : // fail
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, string.Empty );
			break;
		
		case "2" :
			break;
			
		case "1" : // success
			// Records are split on '&' and fields on '`', and the loop skips the last piece. For
			// example, "a`5`1`6&" yields one record with value 5, try count 1 and maximum 6; field
			// 0 is never read.
			string[] parse_result = data.Split('&');
			
			string[][] temp = new string[parse_result.Length][];
			
			for( int i = 0; i < parse_result.Length; i ++ )
			{
				temp[i]	= parse_result[i].Split('`');
			}
			
			for( int i = 0; i < temp.Length - 1; i ++ )
			{
				int minus		= int.Parse(temp[i][1]);
				int try_cnt		= int.Parse(temp[i][2]);
				int max_try_cnt = int.Parse(temp[i][3]);
				
				// Stores the replied value, primes the play window with both try counts, opens it
				// and closes this panel.
				Main.st_UserData.m_PasswordChestController.SetValue( minus );
				
				Main.st_PWChestPlayWindow.init( try_cnt, max_try_cnt, string.Empty );
				Main.st_PWChestPlayWindow.OpenWindow();
				CloseWindow();
			}
			break;
		}
		
		return response;
	}
}
