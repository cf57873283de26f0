/*
 * Collects a nickname and a second text field, checks the nickname with a banned-word test, and
 * sends both through the server layer's REQ_CreateNickName. m_isNickname blocks a second send
 * until that coroutine ends. RES_CreateName shows an error message for codes 0, 2 and 6. On code 1
 * it stores the returned nickname, closes the window and sets m_isOK, which courtnCreateNickName
 * polls in order to finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreateNickName : MonoBehaviour
{
	bool					m_isInit;
	NGUI_MyPanelManager		m_Panel;
	
	UIInput					m_NickName;
	UIInput					m_Simject;

	/// <summary>
	/// Set once a nickname is accepted; nothing in this class clears it.
	/// </summary>
	bool					m_isOK;
	bool					m_isNickname;
	
	public bool				m_isVisible;

	void	Start()
	{
	}
	
	void	Update()
	{
	}
	
	public void InitGUI()
	{
		if( m_isInit )
			return;
		
		m_isInit	= true;
		
		m_Panel		= NGUI_IDManager.FindInID<NGUI_MyPanelManager>( ( int ) install_window_id.WD_SET_USER_NICKNAME );
		
		m_NickName	= NGUI_IDManager.FindInID<UIInput>( ( int ) install_window_id.IP_NICKNAME );
		m_Simject	= NGUI_IDManager.FindInID<UIInput>((int ) install_window_id.IP_NICKNAME_SIM);
		
		NGUI_IDManager.SetButtonEvent((int ) install_window_id.BT_SETTING_NICKNAME_OK , this.gameObject , "ClickOK" );
	}
	


	public void OpenWindow()
	{
		m_Panel.BringIn();
		m_isVisible	= true;
	}
	
	public void CloseWindow()
	{
		m_Panel.Dismiss();
		m_isVisible	= false;
	}

	void ClickOK()
	{
		// Ignores clicks while a request is pending.
		if( m_isNickname ) return;

		// An empty nickname does nothing, and no message is shown.
		if( m_NickName.text != string.Empty )
		{
			if (CommonFuctions.isContainBadMentID(m_NickName.text))
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(129));
				return;
			}

			m_isNickname	= true;
			StartCoroutine( SendCreateNickName( m_NickName.text , m_Simject.text ) );
		}
	}

	public IEnumerator	SendCreateNickName( string nickname , string simjeong )
	{
		// Waits for the server coroutine to finish before allowing another send, whatever the
		// result.
		yield return StartCoroutine( Main.st_PHPServerLayer.REQ_CreateNickName( nickname , simjeong ) );

		m_isNickname	= false;
	}

	/// <summary>
	/// Polls m_isOK every 0.1 s; once it is set, waits a further 0.5 s and ends.
	/// </summary>
	public IEnumerator courtnCreateNickName()
	{
		//로비유아이만 한수행하기..
		while( true )
		{
			if( m_isOK )
			{
				yield return new WaitForSeconds( 0.5f );
				break;
			}
			yield return new WaitForSeconds( 0.1f );
		}
		
		yield return null;
	}


	public string RES_CreateName( string resultCode , string strResponse )
	{
		switch( resultCode )
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage , "fail" );
			break;
		case "2":
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage , ErrorList.GetErrorText( 131 ) );
			break;
		case "6":
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage , ErrorList.GetErrorText( 132 ) );
			break;
		case "1":
			string[] split = strResponse.Split('&');
			
			string[][]	sendStrData = new string[ split.Length ][];
			
			for( int i = 0 ; i < split.Length ; i++ )
				sendStrData[ i ] = split[ i ].Split('`');
			
			// Each '&'-separated record except the last piece holds the nickname in field 1; with
			// several records, the last one wins.
			for( int i = 0 ; i < sendStrData.Length - 1 ; i++ )
			{
				string aa	= sendStrData[i][0];
				string nickname= sendStrData[i][1];
				Main.st_UserData.SetUserNickName( nickname );
			}

			CloseWindow();
			m_isOK	= true;
			break;
		}
		return resultCode;
	}
}
