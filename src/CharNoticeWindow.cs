/*
 * Shows and edits the notes attached to one hero. OpenWindow stores the CharInvenData, empties the
 * list and the grid, and fetches notes with REQ_getdecknotice. RES_getdecknotice then rebuilds
 * m_CharNoticeDataList from the reply and redraws the grid through UpdateWindow. Posting a note
 * goes through REQ_adddecknotice and, on success, fetches the whole list again. Liking goes
 * through ClickRecom, which stores the CharNoticeLine so that RES_decknoticerecom can update that
 * line alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The notes players leave on one hero (from the hero card): the deck notice board's requests with
/// notice type 1 and the hero's CharTable index, listed as CharNoticeLines; the player can write a
/// note and like one.
/// </summary>
public class CharNoticeWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	UIReuseGrid m_Grid;
	UIInput m_WriteInput;

	/// <summary>
	/// Every request reads charIndex from this object, so OpenWindow must be given a non-null
	/// CharInvenData.
	/// </summary>
	CharInvenData m_pCharInvenData = null;
	public List<CharNoticeData> m_CharNoticeDataList = new List<CharNoticeData>();

	/// <summary>
	/// Holds the line of the latest ClickRecom. RES_decknoticerecom updates whichever line is
	/// stored here when the reply arrives.
	/// </summary>
	CharNoticeLine m_RecomLine = null;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17420);
		NGUI_IDManager.SetButtonEvent(17421, gameObject, "CloseWindow");
		m_Grid = NGUI_IDManager.FindInID<UIReuseGrid>(17423);
		m_WriteInput = NGUI_IDManager.FindInID<UIInput>(17424);
		NGUI_IDManager.SetButtonEvent(17425, gameObject, "ClickWriteBtn");
		// This widget is hidden on setup, and nothing in this class shows it again.
		NGUI_IDManager.FindInID<Transform>(17499).gameObject.SetActive(false);
	}

	public void OpenWindow(CharInvenData pCharInvenData)
	{
		m_pCharInvenData = pCharInvenData;
		// Clearing the list and redrawing before the request empties the grid, so the previous
		// hero's notes are not shown while the fetch runs.
		m_CharNoticeDataList.Clear();
		m_WriteInput.value = string.Empty;
		UpdateWindow();

		StartCoroutine(REQ_getdecknotice());

		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}

	public void UpdateWindow()
	{
		// ClearItem(true) drops the old cells before the list is added again, so the grid mirrors
		// m_CharNoticeDataList in order.
		m_Grid.ClearItem(true);
		for (int i = 0; i < m_CharNoticeDataList.Count; i++)
		{
			ItemCellData cellData = new ItemCellData();
			// Each cell uses the grid's own prefab and carries one note.
			cellData.m_goCellPrefab = m_Grid.ItemPrefab;
			cellData.m_CharNoticeData = m_CharNoticeDataList[i];
			m_Grid.AddItem(cellData, true);
		}
	}

	/// <summary>
	/// Likes the note of a line.
	/// </summary>
	public void ClickRecom(CharNoticeLine line)
	{
		m_RecomLine = line;
		StartCoroutine(REQ_decknoticerecom());
	}

	void ClickWriteBtn()
	{
		if (m_WriteInput.value == string.Empty)
			return;

		if (CommonFuctions.isContainBadMent(m_WriteInput.value))
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(129));
			return;
		}

		StartCoroutine(REQ_adddecknotice(m_WriteInput.value));
	}

	IEnumerator REQ_getdecknotice()
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "getdecknotice");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		// LineCnt 0, NoticeType 1 and SortType 0 are sent as fixed values. CharIndex is the hero's
		// index cast to int.
		postData.Add("LineCnt", "0");
		postData.Add("NoticeType", "1");
		postData.Add("CharIndex", ((int)m_pCharInvenData.charIndex).ToString());
		postData.Add("SortType", "0");
		postData.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": one note per record: [0] id [1] text [2] likes [3] time [4] writer [5] liked by the
	/// player (1) [6] the writer's battle rating [7] [8] unused here.
	/// </summary>
	public string RES_getdecknotice(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			{
				string[] records = value.Split('&');
				// The list is cleared before parsing, so a refetch after posting replaces the
				// notes instead of appending to them.
				m_CharNoticeDataList.Clear();
				// The last element of the split is the empty text after the trailing '&', so it is
				// skipped. An empty reply gives one element and therefore no notes.
				for (int i = 0; i < records.Length - 1; i++)
				{
					string[] f = records[i].Split('`');
					CharNoticeData data = new CharNoticeData();
					data.m_seqnoCharopenInfo = int.Parse(f[0]);
					data.m_usercharopenInfoDesc = f[1];
					data.m_iFavoriteCount = int.Parse(f[2]);
					data.m_strUserNickName = f[4];
					data.m_strUserID = f[4];
					// Keeps the raw int from the reply instead of converting it to a bool.
					data.m_bFavorite = int.Parse(f[5]);
					data.m_iColiseumBattle = int.Parse(f[6]);
					m_CharNoticeDataList.Add(data);
				}
				UpdateWindow();
			}
			break;
		}
		return code;
	}

	IEnumerator REQ_adddecknotice(string message)
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "adddecknotice");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		postData.Add("NoticeType", "1");
		postData.Add("CharIndex", ((int)m_pCharInvenData.charIndex).ToString());
		postData.Add("UserNickName", Main.st_UserData.m_UserInfo.m_Nick);
		postData.Add("BattleRating", Main.st_UserData.m_UserInfo.m_iBattlePower.ToString());
		postData.Add("Message", message);
		postData.Add("CurSelectedChar", string.Empty);
		postData.Add("Char4Infos", string.Empty);
		postData.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": the note is posted; the list is fetched again.
	/// </summary>
	public string RES_adddecknotice(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			// The input is cleared only after the server accepts the note, so a failed post keeps
			// the text.
			m_WriteInput.value = string.Empty;
			// The full list is fetched again instead of adding the note locally, so counts and
			// order come from the server.
			StartCoroutine(REQ_getdecknotice());
			break;
		}
		return code;
	}

	IEnumerator REQ_decknoticerecom()
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "decknoticerecom");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		// The id is the one parsed from f[0] in RES_getdecknotice for the stored line.
		postData.Add("NoticeID", m_RecomLine.m_Data.m_seqnoCharopenInfo.ToString());
		postData.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());
		postData.Add("UserIndex", Main.st_UserData.m_UserInfo.UserIndex);
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": [1] liked by the player (1) [2] the note's likes.
	/// </summary>
	public string RES_decknoticerecom(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			{
				string[] records = value.Split('&');
				for (int i = 0; i < records.Length - 1; i++)
				{
					string[] f = records[i].Split('`');
					// f[0] is not read here; f[1] sets the liked flag.
					m_RecomLine.m_Data.m_bFavorite = int.Parse(f[1]);
					// The like count changes only when the record has a third field; otherwise the
					// old count stays.
					if (f.Length > 2)
						m_RecomLine.m_Data.m_iFavoriteCount = int.Parse(f[2]);
					// Redraws just the stored line instead of the whole grid.
					m_RecomLine.UpdateWindow();
				}
			}
			break;
		}
		return code;
	}
}
