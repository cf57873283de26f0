/*
 * Shows a server-fetched ranking list in a scrolling panel. The first OpenWindow and the refresh
 * button, limited to once per two seconds, start the request. The response handler replaces the
 * ranking list and calls UpdateWindow, which hides all slots and fills them again, reusing hidden
 * slots and cloning the template when none are free. UpdateWindow also arms a 0.1 s timer that
 * Update uses to reset the scroll view to its top, after the grid has had a frame to lay out.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SimpleRankingData
{
	public int rank;
	public string userName;
	public string clubName;
	public long score;

	/// <summary>
	/// The ranked player's account key, and a level some lists show.
	/// </summary>
	public string m_UserID;
	public string m_Level;

	/// <summary>
	/// Each pair of properties is an alias for the same field, so setting m_rank also changes
	/// m_currentRank, and likewise for the name and score pairs.
	/// </summary>
	public int m_rank { get { return rank; } set { rank = value; } }
	public int m_currentRank { get { return rank; } set { rank = value; } }
	public string m_Name { get { return userName; } set { userName = value; } }
	public string m_UserNick { get { return userName; } set { userName = value; } }
	public long m_damage { get { return score; } set { score = value; } }
	public long m_TotalDmg { get { return score; } set { score = value; } }
};

//------------
public class LogbridgeSimpleRankingWindow : MonoBehaviour
{
	//--------------------------------------------------------------------------
	private NGUI_MyPanelManager m_myPanel;

	[System.NonSerialized] public bool m_isVisible;
	private UIPanel m_ListPanel;
	private UIScrollView m_RankListScroll;
	private UIGrid m_RankListGrid;
	private GameObject m_RankListTemplete;

	private bool m_isInit = false;

	List<SimpleRankingSlot> m_RankingSlot = new List<SimpleRankingSlot> ();

	private List<SimpleRankingData> m_SimpleRankingList = new List<SimpleRankingData> ();
	/// <summary>
	/// Countdown for the deferred scroll reset; the huge value means idle, and UpdateWindow sets it
	/// to 0.1 to fire about 0.1 s later.
	/// </summary>
	private float m_SetSliderValue = 1000000000;
	/// <summary>
	/// Only the first OpenWindow fetches; later opens redraw the list already held until the
	/// refresh button is used.
	/// </summary>
	private bool m_firstOpen = true;

	//--------------------------------------------------------------------------
	public void InitGUI()
	{
		if (m_isInit)
		{
			return;
		}
		m_isInit = true;

		#region GUI Control
		m_myPanel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>((int)GUIIDList.LogbridgeRankingWindow_Panel);
		m_RankListScroll = NGUI_IDManager.FindInID<UIScrollView>((int)GUIIDList.LogbridgeRankingWindow_List1);
		m_ListPanel = NGUI_IDManager.FindInID<UIPanel>((int)GUIIDList.LogbridgeRankingWindow_List1);
		m_RankListGrid = NGUI_IDManager.FindInID<UIGrid>((int)GUIIDList.LogbridgeRankingWindow_List2);
		m_RankListTemplete = NGUI_IDManager.FindInID<Transform>((int)GUIIDList.LogbridgeRankingWindow_ListTemplete).gameObject;
		// The template stays hidden so only its clones appear in the grid.
		m_RankListTemplete.SetActive(false);
		NGUI_IDManager.SetButtonEvent((int)GUIIDList.LogbridgeRankingWindow_ReflashButton, gameObject, "ClickListReflash");

		#endregion
	}


	float refreshDelay = 0f;
	void ClickListReflash()
	{
		// Game time since the last accepted click must exceed 2 s, e.g. with a click accepted at
		// 10.0 a click at 11.5 is ignored and one at 12.1 is sent. Since the field starts at 0,
		// clicks in the first 2 s of play are ignored too.
		if(Time.time - refreshDelay > 2.0f) // 2초 쿨타임..
		{
			refreshDelay = Time.time;
			StartCoroutine ("Req_Ranking");
		}
	}

	IEnumerator Req_Ranking()
	{
		yield return StartCoroutine("REQ_logbridgeranking");
	}

	//--------------------------------------------------------------------------
	public void OpenWindow()
	{
		if (m_firstOpen) // 첫 실행
		{
			m_firstOpen = false;
			// check 랭킹리스트 불러오기
			StartCoroutine ("Req_Ranking");
		}

		// Draws the list held now; on the first open it is still empty and is redrawn when the
		// response arrives.
		UpdateWindow();
		m_myPanel.BringIn();
		m_isVisible = true;
	}

	//--------------------------------------------------------------------------
	public void CloseWindow()
	{
		m_myPanel.Dismiss();
		m_isVisible = false;
	}

	/// <summary>
	/// Slots are only hidden and marked free, never destroyed, so GetEmptySlot can reuse them.
	/// </summary>
	void ClearList()
	{
		for (int i = 0; i < m_RankingSlot.Count; i++)
		{
			if (m_RankingSlot[i].m_isAct == true)
			{
				m_RankingSlot[i].m_isAct = false;
				m_RankingSlot[i].gameObject.SetActive(false);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// 빈 슬롯 가져오기
	SimpleRankingSlot GetEmptySlot()
	{
		// Takes the first free slot; only when all are in use is a new clone added to the grid and
		// the pool.
		for (int i = 0; i < m_RankingSlot.Count; i++)
		{
			if (m_RankingSlot[i].m_isAct == false)
			{
				m_RankingSlot[i].m_isAct = true;
				m_RankingSlot[i].gameObject.SetActive(true);

				return m_RankingSlot[i];
			}
		}
		GameObject temp;
		temp = NGUITools.AddChild(m_RankListGrid.gameObject, m_RankListTemplete);

		// Any UIPanel copied from the template is removed, so the clone has no panel of its own.
		UIPanel tmpPanel = temp.GetComponent<UIPanel>();
		if ((bool)tmpPanel)
			Destroy(tmpPanel);

		SimpleRankingSlot mySlot = temp.GetComponent<SimpleRankingSlot>();
		// If the clone lacks a SimpleRankingSlot, it is not pooled and null is returned, which
		// UpdateWindow skips.
		if (mySlot != null)
		{
			mySlot.m_isAct = true;
			mySlot.gameObject.SetActive(true);
			m_RankingSlot.Add(mySlot);
		}
		return mySlot;
	}

	//-----------------------------------------------------------------------------
	public void UpdateWindow()
	{
		ClearList();
		for (int i = 0; i < m_SimpleRankingList.Count; i++)
		{
			SimpleRankingData myData = m_SimpleRankingList[i];
			if (myData == null)
				continue;

			SimpleRankingSlot mySlot = GetEmptySlot();

			if (mySlot != null)
			{
				mySlot.gameObject.SetActive(true);
				mySlot.SetData(myData);
			}

		}
		// The grid lays out its children again and the scroll reset is armed.
		m_RankListGrid.repositionNow = true;
		m_SetSliderValue = 0.1f;
	}
	//--------------------------------------------------------------------------
	void Update()
	{
		// When the countdown passes zero it is set back to idle first, so the reset runs once per
		// UpdateWindow.
		m_SetSliderValue -= Time.deltaTime;
		if (m_SetSliderValue < 0)
		{
			m_SetSliderValue = 1000000000;

			// Setting a different alpha and then 1 makes the panel register a change while ending
			// fully opaque.
			m_ListPanel.alpha = 0.999f;
			m_ListPanel.alpha = 1f;

			// Moving the bar to 0.01 first makes the later 0 a real change; after the scrollbars
			// and position are recomputed, it is set to 0 again to keep the view at the top.
			if (m_RankListScroll.verticalScrollBar != null)
				m_RankListScroll.verticalScrollBar.value = 0.01f;
			if (m_RankListScroll.verticalScrollBar != null)
				m_RankListScroll.verticalScrollBar.value = 0.0f;

			m_RankListScroll.UpdateScrollbars(true);
			m_RankListScroll.UpdatePosition();

			if (m_RankListScroll.verticalScrollBar != null)
				m_RankListScroll.verticalScrollBar.value = 0.0f;
		}
	}

	//-----------------------------------------------------------------------------
	IEnumerator REQ_logbridgeranking()
	{
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

		WWWForm wwwForm = new WWWForm();
		Dictionary<string, string> kVal = new Dictionary<string, string>();
		kVal.Add("select", "logbridgeranking");
		kVal.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
		wwwForm.AddField("data", AES256.GetEncryptString(kVal));

		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, wwwForm);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	//-----------------------------------------------------------------------------
	public string RES_logbridgeranking(string errorcode, string receiveData)
	{
		switch (errorcode)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "2":
			break;
		case "1":
			string[] rowtranzaDataArray = receiveData.Split('&');
			string[][] tranzaDataArray = new string[rowtranzaDataArray.Length][];
			for (int i = 0; i < rowtranzaDataArray.Length; i++)
			{
				tranzaDataArray[i] = rowtranzaDataArray[i].Split('`');
			}

			// The old list is dropped only on success; codes "0" and "2" keep it as it was.
			m_SimpleRankingList.Clear();
			int index = 0;

			for (int i = 0; i < tranzaDataArray.Length - 1; i++)
			{
				SimpleRankingData myData = new SimpleRankingData();
				index = 0;

				// Rank comes from row order, not from the server: the first row is rank 1. Fields
				// 0 to 2 are name, club and score, and the score is parsed as an int, so it must
				// fit in 32 bits.
				myData.rank = i+1;
				myData.userName = tranzaDataArray[i][index++];
				myData.clubName = tranzaDataArray[i][index++];
				myData.score = int.Parse(tranzaDataArray[i][index++]);
				m_SimpleRankingList.Add(myData);
			}

			UpdateWindow(); // 랭킹 리스트를 가져왔으니 창 업로드
			break;
		}
		return errorcode;
	}
}
