/*
 * Lets the player edit their clan's notice. InitGUI looks up the window, the input field and two
 * buttons once. The edit button checks the text, then starts a coroutine that sends an encrypted
 * request through the shared server layer. RES_changeclannotice reads the reply, puts the returned
 * notice on the clan info window's label and hides this window. InitGUI must run before OpenWindow
 * or CloseWindow, which use the stored window object.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class ChangeClanNoticeWindow : MonoBehaviour
{
	GameObject ChangeClanNoticeWindow_object;

	public bool m_isVisible;
	private bool isLoaded = false;

	private UIInput m_ClanNoticeInput;

	public void InitGUI()
	{
		// Later calls return here, so the button events are bound only once.
		if (isLoaded == true)
			return;
		
		isLoaded = true;

		ChangeClanNoticeWindow_object = NGUI_IDManager.FindInID<Transform>(5560).gameObject;

		m_ClanNoticeInput = NGUI_IDManager.FindInID<UIInput>(5561);

		NGUI_IDManager.SetButtonEvent(5562, gameObject, "ClickEditBtn");
		NGUI_IDManager.SetButtonEvent(5563, gameObject, "CloseWindow");
	}

	void ClickEditBtn()
	{
		// Empty input sends no request.
		if(m_ClanNoticeInput.value == string.Empty)
			return;
		
		// Text that fails the word check shows an error and sends nothing.
		if(CommonFuctions.isContainBadMent(m_ClanNoticeInput.value))
		{
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(129));
			return;
		}

		StartCoroutine(REQ_changeclannotice(m_ClanNoticeInput.value));
	}

	// 클랜 공지사항 수정
	IEnumerator REQ_changeclannotice(string _message)
	{
		WWWForm form = new WWWForm();
		// Waits for any request already in flight, since the shared Main.st_PHPServerLayer.www field holds one
		// request at a time and a new one would replace it.
		while (Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);

		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("select", "changeclannotice");
		post.Add("UserID", Main.st_UserData.m_UserInfo.userId);
		post.Add("ClanIndex", Main.st_UserData.m_UserInfo.myClanIdx.ToString());
		post.Add("Message", _message);
		post.Add("ClanSecurityCode", Main.st_UserData.m_MyClanData.ClanIndex_security.ToString());
		
		// All five fields are encrypted together into one "data" field.
		form.AddField("data", AES256.GetEncryptString(post));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_changeclannotice ( string _code , string _bundle )
	{
		string _result = _code;

		switch (_result)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
			break;
		case "1": 
			// Records are split on '&' and fields on '`'; the loop skips the last record, so
			// "Hello`&" gives one pass with the message "Hello".
			string[] users2 = _bundle.Split('&');
			string[][] _user2 = new string[users2.Length][];
			for (int i = 0; i < users2.Length; i++) _user2[i] = users2[i].Split('`');
			
			for (int i = 0; i < _user2.Length - 1; i ++)
			{
				string _message = _user2[i][0];
				
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(145));
				Main.st_Clan_MyClanInfo_Window.m_ClanNoticeLabel.text = _message;
				
				CloseWindow();				
			}
			
			break;
		}
		
		// The code is returned unchanged; codes other than "0" and "1" show nothing.
		return _result;
	}

	public void OpenWindow()
	{
		ChangeClanNoticeWindow_object.SetActive(true);
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		ChangeClanNoticeWindow_object.SetActive(false);
		m_isVisible = false;
	}

	public void UpdateWindow()
	{

	}

	void Update ()
	{
		
	}
}
