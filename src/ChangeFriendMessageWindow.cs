/*
 * A small NGUI window for setting the player's friend-list message. It rejects empty or filtered
 * text locally and posts the rest to Main.st_PHPServerLayer. InitGUI must run once before
 * OpenWindow, because it binds the panel, the input and the two buttons that the other methods
 * use. The server's answer arrives in RES_changefriendmessage, which closes the window only on
 * code "1".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Edits the message other players see on the player's row of their friend lists.
/// </summary>
public class ChangeFriendMessageWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	UIInput m_MessageInput;

	public void InitGUI()
	{
		// Repeated calls return here, so the button events are bound only once.
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17440);
		NGUI_IDManager.SetButtonEvent(17441, gameObject, "CloseWindow");
		m_MessageInput = NGUI_IDManager.FindInID<UIInput>(17442);
		NGUI_IDManager.SetButtonEvent(17443, gameObject, "ClickEditBtn");
	}

	public void OpenWindow()
	{
		// The input is cleared on every open, so text from an earlier visit is not resent.
		m_MessageInput.value = string.Empty;

		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}

	void ClickEditBtn()
	{
		// An empty input sends nothing and leaves the window open.
		if (m_MessageInput.value == string.Empty)
			return;

		if (CommonFuctions.isContainBadMent(m_MessageInput.value))
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(129));
			return;
		}

		// The filter check above runs first, so filtered text never reaches the request.
		StartCoroutine(REQ_changefriendmessage(m_MessageInput.value));
	}

	IEnumerator REQ_changefriendmessage(string message)
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "changefriendmessage");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		postData.Add("Message", message);
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": [0] the message now shown.
	/// </summary>
	public string RES_changefriendmessage(string code, string value)
	{
		// Any code other than "0" or "1" changes nothing here and is just returned to the caller.
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			CloseWindow();
			break;
		}
		return code;
	}
}
