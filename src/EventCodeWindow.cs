/*
 * Shows an event-code popup: the typed code is checked against one fixed code string, and only a
 * match is sent to the server for a ruby reward. isSend blocks a second send until the request
 * coroutine ends. A success reply sets the new jewel total, marks the Facebook ruby event as done
 * and refreshes the lobby. Closing the window while that state is still 0 shows a prompt that
 * points the player to Facebook.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventCodeWindow : MonoBehaviour 
{
	private bool m_bDoneInit = false;
	private NGUI_MyPanelManager m_MyPanelManager;
	private UIInput m_inputer;
	private bool isSend;
	public bool m_isVisible = false;
	private static Dictionary<string, int> menuSwitch1;
	void Start () 
	{

	}
	
	void Update () 
	{
	
	}	

	public void InitGUI()
	{	
		if( m_bDoneInit ) { return; }
		m_bDoneInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(8270);
		m_inputer=  NGUI_IDManager.FindInID<UIInput>(8271);
		
		// OK 버튼.
		NGUI_IDManager.SetButtonEvent(8272, gameObject, "ClickOK" );
		
		//닫기.
		NGUI_IDManager.SetButtonEvent( 8273, gameObject, "CloseWindow" );	

		// This ID's button opens the popup itself.
		NGUI_IDManager.SetButtonEvent( 8274, gameObject, "OpenWindow" );	
	}
	
	public void OpenWindow()
	{	
		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}
	
	public void CloseWindow()
	{	
		// Every close while the state is still 0 queues the Facebook prompt. The success path sets
		// the state to 1 before closing, so a successful claim skips it.
		if(Main.st_UserData.m_nFaceBookRubyState == 0){
			string strError = string.Format( ErrorList.GetErrorText(252) );
			Main.st_MessageBoxManager.Add_Message( GameMessageType.GoFaceBook, strError );
		}
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}
	/// <summary>
	/// 코드 체크.
	/// </summary>
	void ClickOK() {
			
		if(isSend)
		{
			return;
		}

		// Only an exact match with the fixed code is sent. Any other input shows error text 133
		// and sends nothing.
		if(m_inputer.text == "lanvotix")
		{
			isSend = true;
			StartCoroutine(SendCode(m_inputer.text));
		}else{
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, ErrorList.GetErrorText( 133) );
		}
	}

	public IEnumerator SendCode(string a_strName){
		// Waits for the whole request coroutine to finish before clearing isSend, which allows a
		// new attempt.
		yield return StartCoroutine( REQ_geteventruby( a_strName ) );
		isSend = false;
	}

	public IEnumerator REQ_geteventruby( string a_strName ) {
		// Unlike the enchant requests, this waits in 0.1 s steps for the shared server layer to be
		// free, instead of giving up.
		while( Main.st_PHPServerLayer.isSending() ) {
			yield return new WaitForSeconds(0.1f);
		}
		
		WWWForm kPostData = new WWWForm();			
		Dictionary<string,string> dicData = new Dictionary<string,string>();	
		
		dicData.Add( "select", "geteventruby" );
		dicData.Add( "UserID", Main.st_UserData.m_UserInfo.m_AccessToken );
		dicData.Add( "Code", a_strName);
		kPostData.AddField( "data", AES256.GetEncryptString( dicData ) );
		
		Main.st_PHPServerLayer.www = new WWW( Main.st_PHPServerLayer.m_ServerURL, kPostData );
		Main.st_PHPServerLayer.SentPacket();			
		
		yield return Main.st_PHPServerLayer.www;			
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		if( Main.st_PHPServerLayer.ParseDownloadData() == "1" ) {
		}

	}

	public string RES_geteventruby( string _strErrorCode, string _strData )
	{
		if( _strErrorCode == null )	{ return null; }
		
		if (menuSwitch1 == null) {
			// "0" shows "fail", "4" shows error text 113 (already used), and "1" is success. Any
			// other code is only returned.
			menuSwitch1 = new Dictionary<string, int>(3){
				{"0",0},
				{"4",1},
				{"1",2},
			};
		} 
		int someValue;
		if (menuSwitch1.TryGetValue(_strErrorCode, out someValue)) {
			switch(someValue) {
			case 0: // 서버 에러.
				Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, "fail" );
				break;
			case 1: // 클라 에러(이미 등록한 코드 입니다.).
				Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, ErrorList.GetErrorText( 113) );
				break;
			case 2: // 성공.
			string[] strRows = _strData.Split( '&' );		
			int iRowLength = strRows.Length;
			
			string[][] strValue = new string[iRowLength][];
			
			for( int i = 0; i < iRowLength; ++i )
			{
				strValue[i] = strRows[i].Split( '`' );
			}
			
			// The last part after the final '&' is skipped. Field 1 is parsed as an int and
			// replaces the jewel balance; field 0 is read but not used.
			for( int i = 0; i < strValue.Length - 1; ++i )
			{			
				string strMiuser = strValue[i][0];
				int iMyUser = int.Parse( strValue[i][1] );
				Main.st_UserData.m_JewelController.SetValue( iMyUser );	
				// 이벤트 참여 설정.
				Main.st_UserData.m_nFaceBookRubyState = 1;
				// 버튼 상태 갱신.
				Main.st_LobbyWindowManager.ShowFaceBookRubyEventBtn(Main.st_UserData.m_nFaceBookRubyState);
				// 유저 정보 갱신.
				Main.st_LobbyWindowManager.UpdateUserInfo();
			}
				// The success message and the close run once, after all rows are processed.
				Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, ErrorList.GetErrorText( 137) );
				CloseWindow();
				break;
			}
		}
		return _strErrorCode;

	}
}
