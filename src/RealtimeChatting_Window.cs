/*
 * Shows a small popup with the latest general or clan chat message while the full chat windows are
 * closed. ShowStart enables it once and sets both last-message times to the current server time.
 * Update is idle unless the RealTimeChat option is on; when it is, polls switch between
 * getnormalchat2 and getclanchat2 every 30 seconds. A poll is skipped while the matching full
 * window is visible, and general chat is used when the user has no clan (iClan of -1). Each reply
 * row is pushed into the single ClanChatLine, which reopens the popup and keeps it shown for 3
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RealtimeChatting_Window : MonoBehaviour
{
	private GameObject mObject;
	public bool m_isVisible;
	private ClanChatLine m_MessageContent;
	/// <summary>
	/// NormalChatting_Window also writes this when it sees newer messages, so the next
	/// getnormalchat2 request starts from that later time.
	/// </summary>
	public long m_LastNorMessageTime;
	public long m_LastClanMessageTime;
	private bool m_bInit;
	public bool m_bUpdateEnable;
	private float DelayTime = 1000000000f;
	/// <summary>
	/// Seconds left before Update closes the popup; SetMessage sets it to 3.
	/// </summary>
	private float m_Delay = 2f;
	private bool m_bStartTime = true;
	private float m_ReqDelay = 30f;
	/// <summary>
	/// Countdown to the next poll, reset to m_ReqDelay; the first poll comes 30 seconds after
	/// enabling.
	/// </summary>
	private float m_fReqNextTime = 30f;
	/// <summary>
	/// Flips on each poll; true selects general chat.
	/// </summary>
	private bool m_bChannel;

	public void InitGUI()
	{
		if (this.m_bInit)
		{
			return;
		}
		this.m_bInit = true;
		this.mObject = NGUI_IDManager.FindInID<Transform>(8850).gameObject;
		this.m_MessageContent = NGUI_IDManager.FindInID<ClanChatLine>(8851);
	}

	public void ShowStart()
	{
		if (this.m_bStartTime)
		{
			this.m_bStartTime = false;
			this.m_bUpdateEnable = true;
			this.m_LastNorMessageTime = (long)Main.m_CurrentServerTime;
			this.m_LastClanMessageTime = (long)Main.m_CurrentServerTime;
		}
	}

	private IEnumerator REQ_addnormalchat(string message)
	{
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}
		WWWForm wForm = new WWWForm();
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("select", "addnormalchat");
		dic.Add("UserID", Main.st_UserData.m_UserInfo.strUserID);
		// Unlike the NormalChatting_Window request, this one sends no Channel field and uses text
		// 273.
		string barNameText = string.Format(ErrorList.GetErrorText(273), Main.st_UserData.m_UserInfo.strNickName, message);
		dic.Add("Message", barNameText);
		wForm.AddField("data", AES256.GetEncryptString(dic));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, wForm);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	private void SetMessage(ChatData addchat)
	{
		this.m_Delay = 3f;
		this.m_MessageContent.SetData(addchat);
	}

	private IEnumerator REQ_getnormalchat2()
	{
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}
		WWWForm wForm = new WWWForm();
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("select", "getnormalchat2");
		dic.Add("UserID", Main.st_UserData.m_UserInfo.strUserID);
		dic.Add("LastMessageTime", this.m_LastNorMessageTime.ToString());
		dic.Add("Channel", Main.st_NormalChatting_Window.m_iCurrentChannel.ToString());
		wForm.AddField("data", AES256.GetEncryptString(dic));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, wForm);
		// Marks the shared layer busy during the download and clears the flag before parsing.
		Main.st_PHPServerLayer.m_isSending = true;
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.m_isSending = false;
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_getnormalchat2(string req, string res)
	{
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
			// Works from the second-to-last split element back to the first, and each row
			// overwrites the single line. For rows at times 200 then 210, row 0 ends up shown and
			// m_LastNorMessageTime becomes 210.
			for (int j = array2.Length - 2; j >= 0; j--)
			{
				ChatData chatData = new ChatData();
				chatData.strUserName = array2[j][0];
				chatData.lusTime = long.Parse(array2[j][1]);
				chatData.Message = array2[j][2];
				this.SetMessage(chatData);
				this.OpenWindow();
				if (chatData.lusTime > this.m_LastNorMessageTime)
				{
					this.m_LastNorMessageTime = chatData.lusTime;
				}
			}
			// Only a successful general reply pushes the next poll a full interval away; the clan
			// reply leaves the countdown alone.
			this.m_fReqNextTime = this.m_ReqDelay;
			break;
		}
		}
		return req;
	}

	private IEnumerator REQ_getclanchat2()
	{
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}
		WWWForm wForm = new WWWForm();
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("select", "getclanchat2");
		dic.Add("UserID", Main.st_UserData.m_UserInfo.strUserID);
		dic.Add("ClanIndex", Main.st_UserData.m_UserInfo.iClan.ToString());
		dic.Add("LastMessageTime", this.m_LastClanMessageTime.ToString());
		wForm.AddField("data", AES256.GetEncryptString(dic));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, wForm);
		Main.st_PHPServerLayer.m_isSending = true;
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.m_isSending = false;
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_getclanchat2(string req, string res)
	{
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
			// Clan rows are walked forward, skipping the last split element, and the first field
			// is parsed as a clan index rather than a user name. The popup ends on the
			// second-to-last element.
			for (int j = 0; j < array2.Length - 1; j++)
			{
				ChatData chatData = new ChatData();
				chatData.iClanIndex = int.Parse(array2[j][0]);
				chatData.lusTime = long.Parse(array2[j][1]);
				chatData.Message = array2[j][2];
				this.SetMessage(chatData);
				this.OpenWindow();
				if (chatData.lusTime > this.m_LastClanMessageTime)
				{
					this.m_LastClanMessageTime = chatData.lusTime;
				}
			}
			break;
		}
		}
		return req;
	}

	public void OpenWindow()
	{
		this.mObject.SetActive(true);
		this.m_isVisible = true;
	}

	public void CloseWindow()
	{
		this.mObject.SetActive(false);
		this.m_isVisible = false;
	}

	private void Update()
	{
		if (!this.m_bUpdateEnable)
		{
			return;
		}
		if (!Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.RealTimeChat))
		{
			return;
		}
		// The countdown runs while the popup is open; once it drops below zero, the popup closes.
		this.m_Delay -= Time.deltaTime;
		if (this.m_isVisible && this.m_Delay < 0f)
		{
			this.CloseWindow();
		}
		this.m_fReqNextTime -= Time.deltaTime;
		if (this.m_fReqNextTime < 0f)
		{
			this.m_fReqNextTime = this.m_ReqDelay;
			// Starting from false, the first poll is general. The next one is clan if the user has
			// a clan, and general otherwise.
			this.m_bChannel = !this.m_bChannel;
			if (this.m_bChannel)
			{
				if (!Main.st_NormalChatting_Window.m_isVisible)
				{
					base.StartCoroutine("REQ_getnormalchat2");
				}
			}
			else if (Main.st_UserData.m_UserInfo.iClan != -1)
			{
				if (!Main.st_Clan_ClanChatting_Window.m_isVisible)
				{
					base.StartCoroutine("REQ_getclanchat2");
				}
			}
			else if (!Main.st_NormalChatting_Window.m_isVisible)
			{
				base.StartCoroutine("REQ_getnormalchat2");
			}
		}
	}
}
