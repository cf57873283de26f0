/*
 * Lists other players who can be added as friends, from either a name search or a recommendation
 * request. Both replies fill the same m_SearchedFriendList, so each replaces the other's results.
 * OpenWindow shows the panel and requests recommendations, while the search button posts the typed
 * name. Each reply handler parses the records, skipping the local user and existing friends, and
 * UpdateWindow draws the list into pooled grid slots. A one-shot timer in Update resets the scroll
 * position shortly after each redraw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SearchFriendListWindow : MonoBehaviour
{
	private NGUI_MyPanelManager m_NMP;
	public bool m_isVisible = false;
	private UIPanel m_WindowParentPanel;
	private UIScrollView m_WindowScrollView;
	private UIGrid m_WindowGrid;
	private GameObject m_SlotOrigin;
	private UIInput m_SearchFriendInput;

	private List<FriendListSlot> m_FriendListSlotList = new List<FriendListSlot>();
	public List<FriendData> m_SearchedFriendList = new List<FriendData>();

	/// <summary>
	/// Timer for the scroll reset; 1000000000 keeps it idle until UpdateWindow sets 0.1.
	/// </summary>
	private float m_fTermWidget = (1000000000);

	bool _isInitialized = false;
	public void InitGUI()
	{
		if (_isInitialized)
		{
			return;
		}
		_isInitialized = true;

		m_NMP = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(2400);

		m_WindowScrollView = NGUI_IDManager.FindInID<UIScrollView>(2405);
		m_WindowParentPanel = NGUI_IDManager.FindInID<UIPanel>(2405);
		m_WindowGrid = NGUI_IDManager.FindInID<UIGrid>(2406);
		m_SlotOrigin = NGUI_IDManager.FindInID<Transform>(2499).gameObject;
		m_SlotOrigin.SetActive(false);
		m_SearchFriendInput = NGUI_IDManager.FindInID<UIInput>(2402);

		NGUI_IDManager.SetButtonEvent(2403, gameObject, "CloseWindow");
		NGUI_IDManager.SetButtonEvent(2404, gameObject, "ClickSearchFriendBtn");
	}

	void ClickSearchFriendBtn()
	{
		// Empty input sends no request; any other text, including spaces alone, is posted as
		// typed.
		if(m_SearchFriendInput.value != string.Empty)
			StartCoroutine(REQ_SearchFriend(m_SearchFriendInput.value));
	}

	IEnumerator REQ_SearchFriend(string friendName)
	{
		// Waits in 0.1-second steps while the shared server layer has a request in flight, because
		// the request is held in its single www field.
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

		WWWForm form = new WWWForm();
		Dictionary<string, string> parameter = new Dictionary<string, string>();
		parameter.Add("select", "searchfriend");
		parameter.Add("UserID", Main.st_UserData.m_UserInfo.userID);
		parameter.Add("FriendName", friendName);


		// The select name, user ID and friend name are encrypted together into one "data" form
		// field.
		form.AddField("data", AES256.GetEncryptString(parameter));

		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);

		Main.st_PHPServerLayer.SentPacket();

		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();

		Main.st_PHPServerLayer.ParseDownloadData();
	}


	public void RemoveList(string userID)
	{
		
		// Removes only the first entry whose userID matches. The slots are not redrawn until
		// UpdateWindow runs.
		string tempUserID = userID;
		FriendData targetFrienData = m_SearchedFriendList.Find((FriendData obj) => { return obj.userID == tempUserID; });

		if (targetFrienData != null)
			m_SearchedFriendList.Remove(targetFrienData);
	}
	
	

	public string RES_SearchFriend(string retCode, string strMessage)
	{
		switch (retCode)
		{
		// Code 0 shows a message box with empty text and keeps the current list; code -2 clears
		// the list and redraws it empty.
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);

			break;

		case "-2":
			m_SearchedFriendList.Clear();
			UpdateWindow();

			break;

		case "1":
			// Records are split on '&' and fields on '`'. The last record is skipped, which drops
			// the empty piece after a trailing '&'.
			string[] parseData = strMessage.Split('&');
			string[][] rets = new string[parseData.Length][];

			for (int cnt = 0; cnt < parseData.Length; cnt++)
			{
				rets[cnt] = parseData[cnt].Split('`');
			}

			m_SearchedFriendList.Clear();

			for (int i = 0; i < rets.Length - 1; i++)
			{
				// Field 0 is the user ID; the local user and anyone who is already a friend are
				// left out.
				if (rets[i][0] == Main.st_UserData.m_UserInfo.userID)
					continue;
				
				if (Main.st_FriendManager.isFriend(rets[i][0]))
					continue;

				// The 21 fields are read in a fixed order through cnt, indices 0 to 20. A record
				// with fewer fields, or a non-numeric value where a number is parsed, throws and
				// stops the rest of the reply.
				int cnt = 0;
				FriendData friendData = new FriendData();
				friendData.userID = rets[i][cnt++];
				friendData.nickName = rets[i][cnt++];
				friendData.level = int.Parse(rets[i][cnt++]);
				friendData.actorID = rets[i][cnt++];
				friendData.magicForceGageCurrentTime = float.Parse(rets[i][cnt++]);

				friendData.pvpWin = int.Parse(rets[i][cnt++]);
				friendData.pvpLose = int.Parse(rets[i][cnt++]);

				friendData.matchmakingValue = long.Parse(rets[i][cnt++]);

				friendData.runeCurrentSocketCnt = int.Parse(rets[i][cnt++]);

				friendData.uniqueActorID = int.Parse(rets[i][cnt++]);

				friendData.weaponIndex = rets[i][cnt++];

				friendData.currentRefreshAPCnt = int.Parse(rets[i][cnt++]);

				friendData.currentJewelCnt = int.Parse(rets[i][cnt++]);
				friendData.currentGoldCnt = int.Parse(rets[i][cnt++]);

				friendData.cardActorIDs = rets[i][cnt++];
				friendData.uniqueCardIDs = rets[i][cnt++];

				friendData.maxMagicForceGage0 = int.Parse(rets[i][cnt++]);
				friendData.maxMagicForceGage1 = int.Parse(rets[i][cnt++]);
				friendData.totalRuneSocketLevel = float.Parse(rets[i][cnt++]);

				friendData.equipRunes = rets[i][cnt++];
				friendData.cardBuffIndexs = rets[i][cnt++];

				m_SearchedFriendList.Add(friendData);
			}

			UpdateWindow();

			break;
		}

		return retCode;
	}

	public void OpenWindow()
	{
		// The request starts as the panel is shown without clearing the list, so earlier results
		// stay visible until the reply arrives.
		StartCoroutine(REQ_getrecommandfriendlist());

		m_NMP.BringIn();
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_NMP.Dismiss();
		m_isVisible = false;
	}

	void ClearList()
	{
		for (int n = 0; n < m_FriendListSlotList.Count; n++)
		{
			if (m_FriendListSlotList[n].bInst)
			{
				m_FriendListSlotList[n].bInst = false;
				m_FriendListSlotList[n].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns the first pooled slot not in use, or clones the hidden template into the grid,
	/// strips any UIPanel from the clone and pools it. It returns null if the clone has no
	/// FriendListSlot.
	/// </summary>
	FriendListSlot GetEmptySlot()
	{
		for (int n = 0; n < m_FriendListSlotList.Count; n++)
		{
			if (!m_FriendListSlotList[n].bInst)
			{
				m_FriendListSlotList[n].bInst = true;
				m_FriendListSlotList[n].gameObject.SetActive(true);
				return m_FriendListSlotList[n];
			}
		}

		GameObject slot = NGUITools.AddChild(m_WindowGrid.gameObject, m_SlotOrigin);
		UIPanel panel = slot.GetComponent<UIPanel>();
		if (panel)
		{
			Destroy(panel);
		}
		FriendListSlot script = slot.GetComponent<FriendListSlot>();

		if (script != null)
		{
			script.bInst = true;
			script.gameObject.SetActive(true);
			m_FriendListSlotList.Add(script);
		}

		return script;
	}



	public void UpdateWindow()
	{
		ClearList();

		for (int n = 0; n < m_SearchedFriendList.Count; n++)
		{
			FriendData friendData = m_SearchedFriendList[n];
			if (friendData == null)
				continue;

			// Entries without uniqueCardIDs are skipped. Friendship is checked again here, so
			// someone added as a friend after the reply is no longer shown.
			if (friendData.uniqueCardIDs == null)
				continue;
			
			// 친구인 경우
			if (Main.st_FriendManager.isFriend(friendData.userID))
				continue;

			FriendListSlot emptySlot = GetEmptySlot();
			if (emptySlot != null)
			{
				emptySlot.gameObject.SetActive(true);
				emptySlot.SetData(friendData);
			}

		}

		m_WindowGrid.repositionNow = true;
		
		// Starts the 0.1-second countdown that lets Update reset the scroll view after the grid
		// has been told to reposition.
		m_fTermWidget = 0.1f;
	}

	// NGUI 버그때문에 문서에 적힌것처럼 UpdateScrollbars로는 힘들다, 좌표가 틀어지는 경우가 있기 때문에 강제로 패널을 움직여 준다.
	void Update()
	{
		m_fTermWidget -= Time.deltaTime;

		if (m_fTermWidget < 0f)
		{
			m_fTermWidget = (1000000000);

			// Each value is changed and then set back so the panel and scrollbar register a
			// change; the scroll view is then recomputed and pinned to the top.
			m_WindowParentPanel.alpha = 0.999f;
			m_WindowParentPanel.alpha = 1f;

			if (m_WindowScrollView.verticalScrollBar != null)
				m_WindowScrollView.verticalScrollBar.value = 0.01f;
			if (m_WindowScrollView.verticalScrollBar != null)
				m_WindowScrollView.verticalScrollBar.value = 0.0f;

			m_WindowScrollView.UpdateScrollbars(true);
			m_WindowScrollView.UpdatePosition();

			if (m_WindowScrollView.verticalScrollBar != null)
				m_WindowScrollView.verticalScrollBar.value = 0.0f;
		}
	}


	/// <summary>
	/// Same request flow as REQ_SearchFriend, posting only the select name and user ID.
	/// </summary>
	IEnumerator REQ_getrecommandfriendlist()
	{
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

		WWWForm form = new WWWForm();
		Dictionary<string, string> parameter = new Dictionary<string, string>();
		parameter.Add("select", "getrecommandfriendlist");
		parameter.Add("UserID", Main.st_UserData.m_UserInfo.userID);
		

		form.AddField("data", AES256.GetEncryptString(parameter));

		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);

		Main.st_PHPServerLayer.SentPacket();

		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();

		Main.st_PHPServerLayer.ParseDownloadData();

	}



/// <summary>
/// Uses the same codes and record layout as RES_SearchFriend and writes into the same list, so
/// recommendations replace search results and the reverse.
/// </summary>
public string RES_getrecommandfriendlist(string retCode, string strMessage)
{
	switch (retCode)
	{
	case "0":
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);

		break;
		
	case "-2":
		m_SearchedFriendList.Clear();
		UpdateWindow();

		break;
		
	case "1":


			string[] parseData = strMessage.Split('&');
			string[][] rets = new string[parseData.Length][];

			for (int cnt = 0; cnt < parseData.Length; cnt++)
			{
				rets[cnt] = parseData[cnt].Split('`');
			}

			m_SearchedFriendList.Clear();

			for (int i = 0; i < rets.Length - 1; i++)
			{
				if (rets[i][0] == Main.st_UserData.m_UserInfo.userID)
					continue;
				
				if (Main.st_FriendManager.isFriend(rets[i][0]))
					continue;

				int cnt = 0;
				FriendData friendData = new FriendData();
				friendData.userID = rets[i][cnt++];
				friendData.nickName = rets[i][cnt++];
				friendData.level = int.Parse(rets[i][cnt++]);
				friendData.actorID = rets[i][cnt++];
				friendData.magicForceGageCurrentTime = float.Parse(rets[i][cnt++]);

				friendData.pvpWin = int.Parse(rets[i][cnt++]);
				friendData.pvpLose = int.Parse(rets[i][cnt++]);

				friendData.matchmakingValue = long.Parse(rets[i][cnt++]);

				friendData.runeCurrentSocketCnt = int.Parse(rets[i][cnt++]);

				friendData.uniqueActorID = int.Parse(rets[i][cnt++]);

				friendData.weaponIndex = rets[i][cnt++];

				friendData.currentRefreshAPCnt = int.Parse(rets[i][cnt++]);

				friendData.currentJewelCnt = int.Parse(rets[i][cnt++]);
				friendData.currentGoldCnt = int.Parse(rets[i][cnt++]);

				friendData.cardActorIDs = rets[i][cnt++];
				friendData.uniqueCardIDs = rets[i][cnt++];

				friendData.maxMagicForceGage0 = int.Parse(rets[i][cnt++]);
				friendData.maxMagicForceGage1 = int.Parse(rets[i][cnt++]);
				friendData.totalRuneSocketLevel = float.Parse(rets[i][cnt++]);

				friendData.equipRunes = rets[i][cnt++];
				friendData.cardBuffIndexs = rets[i][cnt++];

				m_SearchedFriendList.Add(friendData);
			}

			UpdateWindow();

		break;
	}
	
	return retCode;
}
}
