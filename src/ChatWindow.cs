/*
 * Drives a chat panel with three channel tabs. Each tab opens one of three chat windows held on
 * Main and closes the other two. InitGUI must run first to look up the panel, the auto-scroll
 * option and the tab widgets by numeric ID, and to bind the close and tab buttons; OpenWindow and
 * CloseWindow use the fields it fills. A ban request goes out as a coroutine through the shared
 * PHP server layer, and RES_banchat turns its result code into messages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatWindow : MonoBehaviour
{
	private NGUI_MyPanelManager m_ChatWindow;
	public bool		m_isVisible;
	
	public OptionLine m_AutoScrollToggle;
	
	private UIInput m_input;
	
	private bool m_UIInit = false;
	
	private UIToggle[] m_ChannelTab = new UIToggle[3];
	private UIButton[] m_ChannelTabButton = new UIButton[3];
	
	public void InitGUI()
	{
		// After the first call this returns at once, so the button events are bound only once.
		if(m_UIInit == true) return;
		m_UIInit = true;
		
		m_ChatWindow 	= NGUI_IDManager.FindInID<NGUI_MyPanelManager>(8400);

		NGUI_IDManager.SetButtonEvent(8401,	this.gameObject, "CloseWindow");

		m_AutoScrollToggle = NGUI_IDManager.FindInID<OptionLine>(8402);
		// Auto-scroll starts switched on when the GUI is set up.
		m_AutoScrollToggle.SetIntValue(1);
		
		NGUI_IDManager.SetButtonEvent(8410,	this.gameObject, "ClickNormalChat");
		NGUI_IDManager.SetButtonEvent(8411,	this.gameObject, "ClickClanChat");
		NGUI_IDManager.SetButtonEvent(8412,	this.gameObject, "ClickServerChat");
		
		for(int i = 0 ; i < m_ChannelTab.Length ; i++)
		{
			// Tab i has the same ID as a button bound above, so indexes 0, 1 and 2 are the normal,
			// clan and server tabs.
			m_ChannelTab[i] = NGUI_IDManager.FindInID<UIToggle>(8410 + i);
			m_ChannelTabButton[i] = NGUI_IDManager.FindInID<UIButton>(8410 + i);
		}
	}

	void ClickNormalChat()
	{
		Main.st_NormalChatting_Window.OpenWindow();
		Main.st_Clan_ClanChatting_Window.CloseWindow();
		Main.st_ServerChatting_Window.CloseWindow();
	}
	
	void ClickClanChat()
	{
		Main.st_NormalChatting_Window.CloseWindow();
		Main.st_Clan_ClanChatting_Window.OpenWindow();
		Main.st_ServerChatting_Window.CloseWindow();
	}

	void ClickServerChat()
	{
		Main.st_NormalChatting_Window.CloseWindow();
		Main.st_Clan_ClanChatting_Window.CloseWindow();
		Main.st_ServerChatting_Window.OpenWindow();
	}
	
	public void OpenWindow()
	{
		Main.st_NormalChatting_Window.OpenWindow();
		Main.st_Clan_ClanChatting_Window.CloseWindow();
		Main.st_ServerChatting_Window.CloseWindow();
		
		// Only the first tab is checked, to match the normal chat window opened above.
		for(int i = 0 ; i < m_ChannelTabButton.Length ; i++)
		{
			if(i == 0)
				m_ChannelTab[i].Set(true);
			else
				m_ChannelTab[i].Set(false);
		}
		m_ChatWindow.BringIn();
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		Main.st_NormalChatting_Window.CloseWindow();
		Main.st_Clan_ClanChatting_Window.CloseWindow();
		Main.st_ServerChatting_Window.CloseWindow();
		m_ChatWindow.Dismiss();
		m_isVisible = false;
	}
	
	public IEnumerator REQ_banchat(string _BanAccount)
	{
		while(true)
		{
			// Checks again every 0.1 seconds until the shared layer is not sending, because this
			// request replaces the layer's single www field.
			if(Main.st_PHPServerLayer.isSending() == false)
			{
				WWWForm form = new WWWForm();
				Dictionary<string, string> dicParam = new Dictionary<string, string>();
				
				dicParam.Add("select", 				"banchat");
				dicParam.Add("UserID", 				Main.st_UserData.m_UserInfo.GUID);
				dicParam.Add("BanUserID",			_BanAccount);
				
				// The parameters are encrypted together and sent in one field named data.
				form.AddField("data", AES256.GetEncryptString(dicParam));
				
				Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
				Main.st_PHPServerLayer.SentPacket();
				yield return Main.st_PHPServerLayer.www;
				break;
			}
			yield return new WaitForSeconds(0.1f);
		}

		// Runs only after the response has finished downloading.
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	public string RES_banchat(string ErrorCode, string data)
	{
		switch (ErrorCode)
		{
			case "0":
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
				break;
			case "2":
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(115));
				break;
			case "1":
				string[] Split = data.Split('&');
				string[][] resultData = new string[Split.Length][];
				
				for (int j = 0; j < Split.Length; j++)
				{
					resultData[j] = Split[j].Split('`');
				}
				
				// Stops before the last piece. For example, data "a`x&b`y&" splits into three
				// pieces and gives messages for a and b only. The account is the text before the
				// first backtick.
				for (int i = 0; i < resultData.Length - 1; i++)
				{
					string account = resultData[i][0];
					string str = string.Format(ErrorList.GetErrorText(267), account);
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, str);
					
					CloseWindow();
				}
				break;
		}
		
		// Returns the code unchanged whichever case ran, including codes no case handles.
		return ErrorCode;
	}
}
