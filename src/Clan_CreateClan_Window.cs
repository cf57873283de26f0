/*
 * Shows the clan creation dialog, checks the typed name and asks the server to create the clan.
 * The create button runs ClickCreateClanBtn, which stops on an empty name and on names flagged by
 * CommonFuctions.isContainBadMent before starting REQ_createclan. RES_createclan handles the
 * result code. On success it stores the new clan index and gold, closes this window and opens the
 * own-clan window. InitGUI must run before opening or closing, since those methods use the object
 * it finds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class Clan_CreateClan_Window : MonoBehaviour {

	GameObject m_MainWindowObject = null;
	public bool m_isVisible = false;
	
	bool m_isInit = false;
	
	UIInput m_NameInput;
	
	bool isFirstButtonClick = true;
		
	// Use this for initialization
	public void InitGUI () 
	{
		// Later calls return here, so lookups and button bindings happen once.
		if(m_isInit)
			return;
		
		m_isInit = true;
		
		m_MainWindowObject = NGUI_IDManager.FindInID<Transform>(6300).gameObject;
		m_NameInput = NGUI_IDManager.FindInID<UIInput>(6301);
		
		NGUI_IDManager.SetButtonEvent( 6302, gameObject, "ClickCreateClanBtn");
		NGUI_IDManager.SetButtonEvent( 6303, gameObject, "CloseWindow");
	}
	
	void ClickCreateClanBtn(){
		// 유저 클랜의 이름이 전달되지 않은 경우
		if( m_NameInput.value == string.Empty )
			return;
		
		if(CommonFuctions.isContainBadMent( m_NameInput.value ))
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(129) );				
			return;
		}
		
		StartCoroutine( REQ_createclan( m_NameInput.value ) );
	}
	
	IEnumerator REQ_createclan( string clanName )
	{
		WWWForm form = new WWWForm();

		// Waits in 0.1 s steps while the shared server layer is busy with another request.
		while (Main.st_PHPServerLayer.isSending()) {
						yield return new WaitForSeconds (0.1f);
				}
		
		Dictionary<string, string> data = new Dictionary<string, string>();
		
		data.Add("select", "createclan");
		data.Add("UserID", Main.st_UserData.m_UserInfo.m_UserNumber );
		data.Add("UserNickName", Main.st_UserData.m_UserInfo.m_UserNickName);
		data.Add("ClanName", clanName);

		data.Add("VerCheck12", "check");
		
		form.AddField("data", AES256.GetEncryptString(data));		
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();  
		
		if (Main.st_PHPServerLayer.ParseDownloadData() == "1") 
		{	
		}
	}
	
	/// <summary>
	/// Result "0" and "4" only show a message. Any other code except "1" is returned untouched.
	/// </summary>
	public string RES_createclan(string result, string downloadData)
	{		
		switch(result)
		{
		case "0":
			{					
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty );
				break;
			}
		case "4":		// 이미 클랜을 생성한 닉네임입니다.
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(153) );
				break;
			}			
		case "1":
			{	
				// Records are separated by '&' and fields by '`', and the piece after the last '&'
				// is skipped. Field 0 is the clan index and field 1 the gold amount. For example,
				// "12`500&" sets index 12 and gold 500.
				string[] data = downloadData.Split('&');
				string[][] UserInfo = new string[data.Length][];
		        for (int i = 0; i < data.Length; i++)
		        {
		            UserInfo[i] = data[i].Split('`');
		        }
			
				for ( int i = 0; i < UserInfo.Length - 1; ++i )
				{
					int userClanID = int.Parse(UserInfo[i][0]);
					Main.st_UserData.m_UserInfo.m_ClanIndex = userClanID;
					
					long userMoney = long.Parse(UserInfo[i][1]);
					
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(154) );		
					Main.st_UserData.m_GoldController.SetValue(userMoney);
				

					CloseWindow();
					
					Main.st_Clan_MyClanInfo_Window.OpenWindow( );
				}
				
				// This check sits outside the loop, so clan info is still requested after a reply
				// with no records if the stored index was already not -1.
				if ( Main.st_UserData.m_UserInfo.m_ClanIndex != -1 )
				{
					StartCoroutine(Main.st_Clan_MyClanInfo_Window.REQ_myclaninfo());
				}
			
				break;
			}
		}
		
		return result;
	}


	public void OpenWindow()
	{
		m_MainWindowObject.SetActive(true);
		
		m_isVisible = true;
	}
	
	public void CloseWindow()
	{
		m_MainWindowObject.SetActive(false);

		m_isVisible = false;
	}
	
	public void UpdateWindow()
	{
		
	}
	
	void Update()
	{
		
	}

}
