/*
 * Drives a general chat window and keeps it in step with the server. InitGUI must run first: it
 * binds the NGUI widgets by ID and hooks up the send, clear and channel controls. Sending checks
 * the text for banned words and for at least 10000 gold, then posts an encrypted addnormalchat
 * request through the shared Main.st_PHPServerLayer. A reply code of "1" in RES_addnormalchat
 * starts a getnormalchat fetch. RES_getnormalchat rebuilds m_ChatList, advances m_LastMessageTime,
 * mirrors it into the realtime window and appends the rows to the grid. While the window is
 * visible, Update polls every m_EndTime seconds and scrolls to the bottom once a set delay has
 * passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormalChatting_Window : MonoBehaviour
{
	private GameObject mObject;
	public bool m_isVisible;
	private UIPanel m_scrollViewpanel;
	private UIReuseScrollView m_ScrollView;
	private UIReuseGrid m_Grid;
	private GameObject m_noneBlock;
	private UIInput m_leftInput;
	private UIInput m_bottomInput;
	/// <summary>
	/// Newest message time seen so far. It is sent as LastMessageTime with each fetch and stamped
	/// on local notice rows.
	/// </summary>
	private long m_LastMessageTime;
	private bool m_bInit;
	private List<ClanChatLine> m_Content_Lines = new List<ClanChatLine>();
	public List<ChatData> m_ChatList = new List<ChatData>();
	/// <summary>
	/// Countdown to the next scroll to the bottom. 1e9 seconds works as "not scheduled", and
	/// setting it to 1 schedules a scroll about one second later.
	/// </summary>
	private float m_fScrollDelayTime = 1000000000f;
	/// <summary>
	/// 0 means the all-channel; any other number comes from the bottom input. It is sent with every
	/// send and fetch, and RealtimeChatting_Window reads it too.
	/// </summary>
	public int m_iCurrentChannel;
	/// <summary>
	/// True until the first OpenWindow, which seeds m_LastMessageTime and starts the first fetch.
	/// </summary>
	private bool m_bStartTime = true;
	/// <summary>
	/// Countdown to the next automatic fetch while visible; m_EndTime is the interval it is reset
	/// to (10 seconds).
	/// </summary>
	private float m_StartTime = 10f;
	private float m_EndTime = 10f;
	private float m_fTimeDelay = 0.5f;

	public void InitGUI()
	{
		// Later calls return at once, so the widget lookups and event bindings happen only once.
		if (m_bInit)
		{
			return;
		}
		m_bInit = true;
		mObject = NGUI_IDManager.FindInID<Transform>(8800).gameObject;
		m_ScrollView = NGUI_IDManager.FindInID<UIReuseScrollView>(8801);
		m_scrollViewpanel = NGUI_IDManager.FindInID<UIPanel>(8801);
		m_Grid = NGUI_IDManager.FindInID<UIReuseGrid>(8802);
		m_noneBlock = NGUI_IDManager.FindInID<Transform>(8899).gameObject;
		m_noneBlock.SetActive(false);
		m_leftInput = NGUI_IDManager.FindInID<UIInput>(8811);
		NGUI_IDManager.SetButtonEvent(8812, base.gameObject, "ClickSendMessageBtn");
		NGUI_IDManager.SetButtonEvent(8813, base.gameObject, "ClickDeleteExistChat");
		NGUI_IDManager.SetButtonEvent(8814, base.gameObject, "ClickBanChat");
		EventDelegate.Add(this.m_leftInput.onSubmit, new EventDelegate.Callback(this.OnSummit));
		this.m_bottomInput = NGUI_IDManager.FindInID<UIInput>(8815);
		EventDelegate.Add(this.m_bottomInput.onSubmit, new EventDelegate.Callback(this.OnSummitChannel));
		NGUI_IDManager.SetButtonEvent(8816, base.gameObject, "ClickAllChannel");
	}

	public void ClickAllChannel()
	{
		this.m_iCurrentChannel = 0;
		ChatData chatData = new ChatData();
		// Builds a single local notice row with user name "-1". Because the list then holds only
		// this row, UpdateWindow appends just this row to the grid.
		chatData.strUserName = "-1";
		chatData.lusTime = this.m_LastMessageTime;
		chatData.Message = string.Format(ErrorList.GetErrorText(269));
		this.m_ChatList.Clear();
		this.m_ChatList.Add(chatData);
		this.UpdateWindow();
	}

	public void OnSummitChannel()
	{
		int channel;
		// Non-numeric input is ignored and the channel stays as it was. Any integer, including a
		// negative one, is accepted.
		if (!int.TryParse(this.m_bottomInput.value, out channel))
		{
			return;
		}
		this.m_iCurrentChannel = channel;
		ChatData chatData = new ChatData();
		chatData.strUserName = "-1";
		chatData.lusTime = this.m_LastMessageTime;
		chatData.Message = string.Format(ErrorList.GetErrorText(270), (object)this.m_iCurrentChannel);
		this.m_ChatList.Clear();
		this.m_ChatList.Add(chatData);
		this.UpdateWindow();
	}

	private void ClickDeleteExistChat()
	{
		// Empties the grid and resets the panel position and clip offset. m_ChatList is left as it
		// is, and a scroll is scheduled for about one second later.
		this.m_Grid.ClearItem(true);
		this.m_fScrollDelayTime = 1f;
		this.m_scrollViewpanel.transform.localPosition = Vector3.zero;
		this.m_scrollViewpanel.clipOffset = new Vector2(-117f, 82f);
	}

	public void OnSummit()
	{
		this.ClickSendMessageBtn();
	}

	private void ClickSendMessageBtn()
	{
		// Empty text does nothing. The banned-word check runs before the gold check, so text 129
		// is shown when both fail. The input is cleared only after the request has started.
		if (this.m_leftInput.value != string.Empty)
		{
			if (CommonFuctions.isContainBadMent(this.m_leftInput.value))
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(129));
				return;
			}
			if (Main.st_UserData.m_UserInfo.iGold < 10000f)
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(130));
				return;
			}
			base.StartCoroutine(this.REQ_addnormalchat(this.m_leftInput.value));
			this.m_leftInput.value = string.Empty;
		}
	}

	private IEnumerator REQ_addnormalchat(string message)
	{
		// Waits while the shared webHttp sender is busy, because the request is stored in the
		// single Main.st_PHPServerLayer.www slot.
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}
		WWWForm wForm = new WWWForm();
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("select", "addnormalchat");
		dic.Add("UserID", Main.st_UserData.m_UserInfo.strUserID);
		dic.Add("Channel", this.m_iCurrentChannel.ToString());
		string barNameText = string.Empty;
		// Channel 0 uses text 271 with nickname and message; any other channel uses text 272 with
		// the channel number placed first.
		if (this.m_iCurrentChannel == 0)
		{
			barNameText = string.Format(ErrorList.GetErrorText(271), Main.st_UserData.m_UserInfo.strNickName, message);
		}
		else
		{
			barNameText = string.Format(ErrorList.GetErrorText(272), this.m_iCurrentChannel, Main.st_UserData.m_UserInfo.strNickName, message);
		}
		dic.Add("Message", barNameText);
		// All fields are encrypted together into the single "data" form field.
		wForm.AddField("data", AES256.GetEncryptString(dic));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, wForm);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_addnormalchat(string req, string res)
	{
		// "0" shows an empty message box, and "1" starts a fetch so the list picks up the new
		// message. Other codes do nothing, and req is returned unchanged.
		switch (req)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
		{
			string[] array = res.Split(new char[]
			{
				'&'
			});
			string[][] array2 = new string[array.Length][];
			for (int i = 0; i < array.Length; i++)
			{
				array2[i] = array[i].Split(new char[]
				{
					'`'
				});
			}
			base.StartCoroutine("REQ_getnormalchat");
			break;
		}
		}
		return req;
	}

	private IEnumerator REQ_getnormalchat()
	{
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}
		WWWForm wForm = new WWWForm();
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("select", "getnormalchat");
		dic.Add("UserID", Main.st_UserData.m_UserInfo.strUserID);
		dic.Add("LastMessageTime", this.m_LastMessageTime.ToString());
		dic.Add("Channel", this.m_iCurrentChannel.ToString());
		wForm.AddField("data", AES256.GetEncryptString(dic));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, wForm);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_getnormalchat(string req, string res)
	{
		switch (req)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
		{
			// Rows are split on '&' and fields on '`'. The loop below skips the last element and
			// walks backwards. For "A`100`hi&B`105`yo&" this gives three parts: j runs 1 then 0,
			// the list becomes [B, A] and m_LastMessageTime becomes 105.
			string[] array = res.Split(new char[]
			{
				'&'
			});
			string[][] array2 = new string[array.Length][];
			for (int i = 0; i < array.Length; i++)
			{
				array2[i] = array[i].Split(new char[]
				{
					'`'
				});
			}
			this.m_ChatList.Clear();
			for (int j = array2.Length - 2; j >= 0; j--)
			{
				ChatData chatData = new ChatData();
				chatData.strUserName = array2[j][0];
				// long.Parse throws if the time field is not numeric.
				chatData.lusTime = long.Parse(array2[j][1]);
				chatData.Message = array2[j][2];
				this.m_ChatList.Add(chatData);
				if (chatData.lusTime > this.m_LastMessageTime)
				{
					this.m_LastMessageTime = chatData.lusTime;
					Main.st_RealtimeChatting_Window.m_LastNorMessageTime = this.m_LastMessageTime;
				}
			}
			// Restarts the poll countdown, so the next automatic fetch comes a full interval after
			// this reply.
			this.m_StartTime = this.m_EndTime;
			this.UpdateWindow();
			break;
		}
		}
		return req;
	}

	public void OpenWindow()
	{
		// A zero countdown makes the next visible Update start a fetch right away.
		this.m_StartTime = 0f;
		if (this.m_bStartTime)
		{
			this.m_bStartTime = false;
			// The first open fetches from one day (86400 seconds) before the current server time,
			// passed through an int cast.
			this.m_LastMessageTime = (int)(Main.m_CurrentServerTime - 86400d);
			base.StartCoroutine("REQ_getnormalchat");
		}
		this.mObject.SetActive(true);
		this.m_isVisible = true;
	}

	public void CloseWindow()
	{
		this.mObject.SetActive(false);
		this.m_isVisible = false;
	}

	public void UpdateWindow()
	{
		// Appends each non-null row to the grid without clearing it first, so rows pile up until
		// ClickDeleteExistChat runs.
		for (int i = 0; i < this.m_ChatList.Count; i++)
		{
			ChatData data = this.m_ChatList[i];
			if (data == null)
			{
				continue;
			}
			ItemCellData itemCellData = new ItemCellData();
			itemCellData.m_goCellPrefab = this.m_Grid.ItemPrefab;
			itemCellData.BField = data;
			this.m_Grid.AddItem(itemCellData, true);
		}
		// Schedules the scroll only when the chat window's auto-scroll toggle is on.
		if (Main.st_ChatWindow.m_AutoScrollToggle.m_isEnable)
		{
			this.m_fScrollDelayTime = 1f;
		}
	}

	private void Update()
	{
		// While the window is hidden, both polling and scrolling are paused.
		if (!this.m_isVisible)
		{
			return;
		}
		this.m_StartTime -= Time.deltaTime;
		if (this.m_StartTime < 0f)
		{
			this.m_StartTime = this.m_EndTime;
			base.StartCoroutine("REQ_getnormalchat");
		}
		this.m_fScrollDelayTime -= Time.deltaTime;
		if (this.m_fScrollDelayTime < 0f)
		{
			// Sets the countdown back to 1e9 so each scheduled scroll runs once.
			this.m_fScrollDelayTime = 1E+09f;
			if (this.m_ScrollView.verticalScrollBar != null)
			{
				this.m_ScrollView.verticalScrollBar.value = 1f;
			}
			if (this.m_ScrollView.verticalScrollBar != null)
			{
				this.m_ScrollView.verticalScrollBar.value = 1f;
			}
		}
	}
}
