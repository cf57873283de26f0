/*
 * OpenWindow draws at once from the friends already held. Req_Info then fetches the friend list
 * from the server and redraws if the window is still open. Each redraw frees every pooled
 * ScoreSlot and refills the pool from the sorted list, cloning the hidden template only when no
 * free slot is left. InitGUI must run before the first open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The ranking of the player and their friends by the highest stage cleared, one ScoreSlot per
/// player.
/// </summary>
public class ScoreWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	UIGrid m_Grid;
	GameObject m_SlotTemplate;
	List<ScoreSlot> m_Slots = new List<ScoreSlot>();

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17340);
		NGUI_IDManager.SetButtonEvent(17341, gameObject, "CloseWindow");
		m_Grid = NGUI_IDManager.FindInID<UIGrid>(17343);
		m_SlotTemplate = NGUI_IDManager.FindInID<Transform>(17349).gameObject;
		m_SlotTemplate.SetActive(false);
	}

	/// <summary>
	/// Draws the friends held so far, then again once the friend list has been fetched.
	/// </summary>
	public void OpenWindow()
	{
		// Unity runs the coroutine up to its first yield here, so the UpdateWindow call below
		// draws the cached list before the fetch ends.
		StartCoroutine(Req_Info());

		UpdateWindow();

		Main.st_googleAnalytics.LogScreen("Ranking");
		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}

	IEnumerator Req_Info()
	{
		yield return StartCoroutine(Main.st_FriendManager.GetFriendServerInfo());

		if (m_isVisible)
			UpdateWindow();
	}

	int StageSort(FriendData a, FriendData b)
	{
		// Compares b with a so that higher stages come first: stages 12, 30 and 5 sort to 30, 12,
		// 5. List.Sort is not stable, so players with equal stages may come out in any order.
		return b.m_nMapStage.CompareTo(a.m_nMapStage);
	}

	void ClearList()
	{
		for (int i = 0; i < m_Slots.Count; i++)
		{
			m_Slots[i].m_isUse = false;
			m_Slots[i].gameObject.SetActive(false);
		}
	}

	ScoreSlot GetEmptySlot()
	{
		for (int i = 0; i < m_Slots.Count; i++)
		{
			if (!m_Slots[i].m_isUse)
			{
				m_Slots[i].m_isUse = true;
				m_Slots[i].gameObject.SetActive(true);
				return m_Slots[i];
			}
		}

		// No free slot is left, so a copy of the template is made under the grid. If that copy has
		// no ScoreSlot, null is returned and the caller skips the entry.
		GameObject obj = NGUITools.AddChild(m_Grid.gameObject, m_SlotTemplate);
		ScoreSlot slot = obj.GetComponent<ScoreSlot>();
		if (slot != null)
		{
			slot.m_isUse = true;
			slot.gameObject.SetActive(true);
			m_Slots.Add(slot);
		}
		return slot;
	}

	void UpdateWindow()
	{
		ClearList();

		List<FriendData> players = new List<FriendData>();

		FriendData me = new FriendData();
		me.UserID = Main.st_UserData.m_UserInfo.m_UserID;
		me.NickName = Main.st_UserData.m_UserInfo.m_Nick;
		me.ClanName = Main.st_UserData.m_UserInfo.m_ClanName;
		me.MasterCharID = Main.st_UserData.m_UserInfo.recentlyLeaderCharID;
		me.m_nMapStage = Main.st_UserData.m_UserInfo.m_ClearStepNum;
		players.Add(me);

		for (int i = 0; i < Main.st_FriendManager.m_FriendList.Count; i++)
		{
			if (Main.st_FriendManager.m_FriendList[i] != null)
				players.Add(Main.st_FriendManager.m_FriendList[i]);
		}

		players.Sort(StageSort);

		for (int i = 0; i < players.Count; i++)
		{
			ScoreSlot slot = GetEmptySlot();
			if (slot == null)
				continue;

			FriendData data = players[i];
			bool isMe = data.UserID == me.UserID;

			// The rank is the position in the sorted list plus one, so players with tied stages
			// still get different ranks.
			slot.m_RankNumLabel.text = string.Format("{0}", i + 1);
			slot.m_TitleLabel.text = string.Format("{0}", data.ClanName);
			slot.m_UserIDLabel.text = string.Format("{0}", data.NickName);
			slot.m_FloorNumLabel.text = string.Format("{0}", data.m_nMapStage);
			slot.m_PlayTimeLabel.text = isMe ? string.Empty : Main.st_FriendManager.GetLastConnectTimeString(data.LastConnectTime);

			CharTable face = Main.st_GameTableManager.Find_CHT_Table(data.MasterCharID);
			// A character ID with no table row leaves the face sprite name empty.
			slot.m_FaceIcon.spriteName = face != null ? face.SpriteName : string.Empty;
			slot.m_FriendFaceObj.SetActive(false);
		}

		// Asks the grid to lay out its children again, because slots were shown or hidden above.
		m_Grid.repositionNow = true;
	}
}
