/*
 * Lets the player post a deck notice with a message and their current characters. InitGUI binds
 * the widgets once, and OpenWindow fills four character slots from characters 0 to 3. ClickSendBtn
 * checks the message and starts REQ_adddecknotice, which waits until the shared server layer is
 * free, sends an encrypted form and passes the reply to ParseDownloadData. RES_adddecknotice
 * handles the result and closes the window on "1".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeckMessageWindow : MonoBehaviour
{
	public bool m_isVisible;
	
	GameObject m_objMain;
	
	private bool m_isInit;

	UIInput m_inputMessage;
	public InnCharListSlot[] m_CharSlot = new InnCharListSlot[4];
		
	public void InitGUI()
	{
		if (m_isInit)
			return;
		
		m_isInit = true;
		
		m_objMain = NGUI_IDManager.FindInID<Transform>(13800).gameObject;
		
		// The slots use ids 13801 to 13804, and the input field follows at 13805.
		for (int i = 0; i < m_CharSlot.Length; i++)		
			m_CharSlot[i] = NGUI_IDManager.FindInID<InnCharListSlot>(13801 + i);
		
		m_inputMessage = NGUI_IDManager.FindInID<UIInput>(13805);
		
		NGUI_IDManager.SetButtonEvent(13806,this.gameObject, "ClickSendBtn");
		NGUI_IDManager.SetButtonEvent(13807,this.gameObject, "CloseWindow");
	}
	
	void ClickSendBtn()
	{
		// An empty message is ignored without feedback; the text is sent only if it passes the
		// word filter and TotalExp is at least 500000, and the input is cleared only after the
		// request starts.
		if(m_inputMessage.value != string.Empty)
		{	
			if ( CommonFuctions.isContainBadMent(m_inputMessage.value) )
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(129));
				return;
			} 
			else if(Main.st_UserData.m_UserInfo.TotalExp < 500000f)
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "100렙만 가능");
				return;
			}
			else
			{	
				DeckNoticeData DeckInfo = new DeckNoticeData();
				DeckInfo.Message		= m_inputMessage.value;
				DeckInfo.CurSelectedChar	= Main.st_CharacterManager.GetCurSelectedCharString();
				DeckInfo.Char4Infos	= Main.st_CharacterManager.GetChar4Infos();
						
				StartCoroutine(REQ_adddecknotice(DeckInfo));											
				m_inputMessage.value = string.Empty;
			}				
		}
	}
	
	public void OpenWindow()
	{
		UpdateWindow();
		m_objMain.SetActive(true);
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_objMain.SetActive(false);
		m_isVisible = false;
	}
		
	public void UpdateWindow()
	{
		for(int i = 0; i < 4; i++)
			m_CharSlot[i].SetData (Main.st_CharacterManager.GetCharacter(i));		
	}
	
	void Update()
	{
	}
	
	IEnumerator REQ_adddecknotice(DeckNoticeData pData)
	{
		// Polls every 0.1 seconds while another request is sending, so the shared www field is not
		// replaced mid-request.
		while( Main.st_PHPServerLayer.isSending() )
			yield return new WaitForSeconds(0.1f);
		
		WWWForm form = new WWWForm();
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("select","adddecknotice");
		dic.Add("UserID",Main.st_UserData.m_UserInfo.UserID);
		dic.Add("NoticeType","0");
		dic.Add("UserNickName",Main.st_UserData.m_UserInfo.NickName);
		dic.Add("BattleRating",Main.st_UserData.m_UserInfo.BattleRating.ToString());
		dic.Add("Message",pData.Message);		
		
		dic.Add("CurSelectedChar",pData.CurSelectedChar);
		dic.Add("Char4Infos",pData.Char4Infos);
		
		dic.Add("ServerIndex",Main.st_UserData.m_ServerIndex.ToString());
		
		// All fields go into one dictionary, which is encrypted into the single "data" form field.
		form.AddField("data",AES256.GetEncryptString(dic));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;			
				
		Main.st_PHPServerLayer.ReceivePacket();

		Main.st_PHPServerLayer.ParseDownloadData();	
	}
	
	/// <summary>
	/// "0" shows an empty message and "1" shows a confirmation and closes the window; other codes
	/// do nothing, and szResult is returned unchanged.
	/// </summary>
	public string RES_adddecknotice(string szResult, string szData)
	{
		switch(szResult) 
		{
			case "0":
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
				break;
			case "1":
				string[] words1 = szData.Split('&');
				string[][] words2 = new string[words1.Length][];
				
				for(int i = 0; i < words1.Length; i++)
				{
					words2[i] = words1[i].Split('`');
				}
			
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "올렸습니다.");
				
				CloseWindow();
				break;
		}
		return szResult;
	}
}
