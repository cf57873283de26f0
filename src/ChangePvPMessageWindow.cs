/*
 * An NGUI window for editing the message on one PvP seat. OpenWindow records the seat index,
 * ClickEditBtn screens the text, and REQ_changepvpmessage posts the seat and the message together.
 * On success, RES_changepvpmessage writes each returned seat/message pair into Main.st_PvPWindow
 * and then closes. InitGUI must run before OpenWindow, because it binds the widgets both of them
 * use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Edits the message the player shows on the PvP seat they hold.
/// </summary>
public class ChangePvPMessageWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	UIInput m_MessageInput;
	/// <summary>
	/// Holds the seat chosen in OpenWindow and is sent as SeatIndex. It starts at -1 and is not
	/// reset on close.
	/// </summary>
	int m_SeatIndex = -1;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17460);
		NGUI_IDManager.SetButtonEvent(17461, gameObject, "CloseWindow");
		m_MessageInput = NGUI_IDManager.FindInID<UIInput>(17462);
		NGUI_IDManager.SetButtonEvent(17463, gameObject, "ClickEditBtn");
	}

	public void OpenWindow(int slotIndex)
	{
		m_SeatIndex = slotIndex;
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
		if (m_MessageInput.value == string.Empty)
			return;

		if (CommonFuctions.isContainBadMent(m_MessageInput.value))
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(129));
			return;
		}

		StartCoroutine(REQ_changepvpmessage(m_MessageInput.value));
	}

	IEnumerator REQ_changepvpmessage(string message)
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "changepvpmessage");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		postData.Add("SeatIndex", m_SeatIndex.ToString());
		postData.Add("Message", message);
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": [0] the seat index [1] its message. "2": the player does not hold that seat.
	/// </summary>
	public string RES_changepvpmessage(string code, string value)
	{
		switch (code)
		{
		case "0":
		// Codes "0" and "2" show the same message box and leave the window open.
		case "2":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			{
				// Records end with '&', so the last element of the split is the empty tail, and
				// the loop stops before it. For example, "3`hi&" splits into ["3`hi", ""], and
				// only seat 3 with "hi" is applied.
				string[] records = value.Split('&');
				for (int i = 0; i < records.Length - 1; i++)
				{
					string[] f = records[i].Split('`');
					// int.Parse throws on a non-numeric seat field, and a record without '`' has
					// no f[1].
					Main.st_PvPWindow.SetSeatMessage(int.Parse(f[0]), f[1]);
				}
				CloseWindow();
			}
			break;
		}
		return code;
	}
}
