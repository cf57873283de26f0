/*
 * Lists friends from Main.st_FriendManager.m_FriendList who can join a raid. Friends whose IDs are
 * in UsedFriendIDList are left out, the rest are sorted by map stage, and the player can check up
 * to three. OpenWindow clears the selection, starts at most one friend fetch and rebuilds from the
 * friend list as it is at that moment. The start button opens the deck window for the current raid
 * boss. Slots are pooled, and a delayed one-shot scroll reset follows each rebuild.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RaidFriendListWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	UIPanel mScrollPanel;
	UIScrollView mScrollView;
	UIGrid mGrid;
	GameObject ItemSlot;

	List<RaidFriendListSlot> pList = new List<RaidFriendListSlot>();
	float oneTimeUpdateDelay = 1000000000;
	bool isInit = false;

	/// <summary>
	/// IDs are compared by exact string match with FriendData.m_nUserTableNum.
	/// </summary>
	List<string> UsedFriendIDList = new List<string>();	// 이미 다른 보스에 붙어있는 친구
	public List<FriendData> m_SelectedFriendList = new List<FriendData>();  // 선택된 친구 목록
	/// <summary>
	/// While false, GetFriendList starts no new fetch; it is cleared when a fetch starts.
	/// </summary>
	bool isReqDone = true;
	public void InitGUI()
	{
		if(isInit == true)
			return;
		isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>((int)ENUM_NGUI_ID.RAID_FRIEND_LIST_WINDOW);
		mScrollView = NGUI_IDManager.FindInID<UIScrollView>((int)ENUM_NGUI_ID.RAID_FRIEND_LIST_BG_SCROLLVIEWL);
		mScrollPanel = NGUI_IDManager.FindInID<UIPanel>((int)ENUM_NGUI_ID.RAID_FRIEND_LIST_BG_SCROLLVIEWL);
		mGrid = NGUI_IDManager.FindInID<UIGrid>((int)ENUM_NGUI_ID.RAID_FRIEND_LIST_SCROLLVIEW_GRID);
		ItemSlot = NGUI_IDManager.FindInID<Transform>((int)ENUM_NGUI_ID.RAID_FRIEND_LIST_PREFAB).gameObject;
		ItemSlot.SetActive(false);

		NGUI_IDManager.SetButtonEvent((int)ENUM_NGUI_ID.RAID_START_BTN, gameObject, "ClickStartRaidBtn");
		NGUI_IDManager.SetButtonEvent((int)ENUM_NGUI_ID.RAID_FRIEND_CLOSE_BTN, gameObject, "CloseWindow");
	}

	public string GetCurUsedFriendListString()
	{
		// Each selected friend's m_nUserTableNum is followed by a comma, e.g. "12,34,"; the result
		// is empty when nothing is selected.
		string NickNames = string.Empty;
		for (var i = 0; i < m_SelectedFriendList.Count; ++i)
		{
			NickNames = NickNames + m_SelectedFriendList[i].m_nUserTableNum + ",";
		}
		
		return NickNames;
	}

	void ClickStartRaidBtn()
	{
		// The 999 values and the raid boss index describe the raid stage to the deck window; the
		// selection stays in m_SelectedFriendList after this window closes.
		StageStateTable ssData = new StageStateTable();
		ssData.m_nStageType = 999;
		ssData.m_nOpenRateB = 999;
		ssData.m_cStageIndex = Main.st_DeckWindowManager.m_pRaidBossTable.m_cBossIndex;
		Main.st_DeckWindowManager.OpenWindow(ssData, "레이드", StageType.Raid, 0);

		CloseWindow();
	}

	/// <summary>
	/// The limit is three friends; a fourth check is undone and an error message is shown. The
	/// count is read from Main.st_RaidFriendListWindow, which is expected to be this same window.
	/// </summary>
	public void ClickCheckbtn (RaidFriendListSlot pItem)
	{
		if(pItem.m_CheckBox.isChecked)
		{
			if(Main.st_RaidFriendListWindow.m_SelectedFriendList.Count >= 3)
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(192));
				pItem.m_CheckBox.isChecked = false;
			}
			else
			{
				m_SelectedFriendList.Add(pItem.m_pFriendData);
			}
		}
		else
		{
			// Removal is by reference and does nothing if the friend was not in the list.
			m_SelectedFriendList.Remove(pItem.m_pFriendData);
		}
	}

	// 이미 사용된 친구인지 업데이트
	public void UpdateRaidUsedFriendList(string sTagMg)
	{
		// Replaces the set instead of adding to it. Pieces of length 1 or less are dropped, so
		// "12,34," gives 12 and 34, while "7,12" loses 7.
		UsedFriendIDList.Clear();

		string[] strTemp = sTagMg.Split(',');
		for(int i=0;i<strTemp.Length;++i)
		{
			if(strTemp[i].Length<=1)
				continue;

			UsedFriendIDList.Add(strTemp[i]);
		}
	} 
	// 이미 사용된 친구인지 업데이트
	public void RaidUsedFriendListReset()
	{
		UsedFriendIDList.Clear();
	}
	// 이미 사용된 친구인지
	public bool isUsedFriendID(string sUserID)
	{
		string p = sUserID;

		// Linear search; Find returns null when nothing matches, which maps to false.
		string findItem = UsedFriendIDList.Find (delegate(string pt) {
			if (pt == p)
				return true;
			else
				return false;
		});

		if (findItem != null)
		{
			return true;
		}
		
		return false;
	}

	public bool isSelectedFriend(string UserID)
	{
		FriendData friend = m_SelectedFriendList.Find(ft => {
			if (ft.m_nUserTableNum == UserID)
				return true;
			else
				return false;
		});
		
		if (friend != null)
		{
			return true;
		}
		
		return false;
	}

	IEnumerator Req_Info()
	{
		while( Main.st_PHPServerLayer.isSending() )
			yield return new WaitForSeconds(0.1f);
		// Runs the friend manager's fetch to completion inside this coroutine, after the shared
		// server layer is idle.
		yield return StartCoroutine( Main.st_FriendManager.GetFriendServerInfo() );
	}

	public void GetFriendList()
	{
		if (isReqDone)
		{
			isReqDone = false;
			// Started by name, so the string must match the Req_Info method.
			StartCoroutine("Req_Info");
		}
	}

	public void OpenWindow()
	{
		m_SelectedFriendList.Clear();

		GetFriendList();
		
		UpdateWindow();

		#region Firebase Logging
		Main.st_googleAnalytics.LogScreen("Friend");
		#endregion
		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}

	void ClearList()
	{
		for(int i=0;i<pList.Count;++i)
		{
			// Hides in-use slots and marks them free for reuse in pool order.
			if(pList[i].m_useFlag)
			{
				pList[i].m_useFlag = false;
				pList[i].gameObject.SetActive(false);
			}
		}
	}

	RaidFriendListSlot GetEmptySlot()
	{
		// Reuses the first free slot, or clones the template under the grid and adds it to the
		// pool; returns null if the clone lacks RaidFriendListSlot.
		for(int i=0;i<pList.Count;++i)
		{
			if(pList[i].m_useFlag == false)
			{
				pList[i].m_useFlag = true;
				pList[i].gameObject.SetActive(true);
				
				return pList[i];
			}
			
		}
		GameObject pItem = NGUITools.AddChild(mGrid.gameObject,ItemSlot) as GameObject;
		
		UIPanel originalPanel;
		originalPanel = pItem.GetComponent<UIPanel>();
		if (originalPanel)
			Destroy(originalPanel);
		
		RaidFriendListSlot pListSlot = pItem.GetComponent<RaidFriendListSlot>();
		if (pListSlot != null)
		{
			pListSlot.m_useFlag = true;
			pListSlot.gameObject.SetActive(true);
			pList.Add(pListSlot);
		}

		return pListSlot;
	}

	public int ListNumSort(FriendData l, FriendData r)
	{
		// Orders by descending m_nMapStage: l at 3 and r at 5 gives 1, so l goes after r. Equal
		// stages give 0, and List.Sort does not keep their order.
		int flag = 0;

		if(l.m_nMapStage < r.m_nMapStage)
		{
			++flag;
		}			
		if(l.m_nMapStage > r.m_nMapStage)
		{
			--flag;
		}

		return flag;
	}

	// 리스트 리프레시
	public void UpdateWindow()
	{
		ClearList();

		List<FriendData> pFriend = new List<FriendData>();

		// 내 친구 리스트 
		for(int i=0; i<Main.st_FriendManager.m_FriendList.Count; ++i)
		{
			// Skips null entries, entries with no m_FriendUser and friends already used for
			// another boss.
			FriendData Friend = Main.st_FriendManager.m_FriendList[i];
			if(Friend == null)
				continue;				
			if(Friend.m_FriendUser == null)
				continue;
			// 이미 다른 보스에 추가됬었으면
			if(isUsedFriendID(Friend.m_nUserTableNum) == true)
				continue;

			pFriend.Add(Friend);

		}

		pFriend.Sort(ListNumSort);

		for(int i=0;i<pFriend.Count;++i)
		{
			FriendData Friend = pFriend[i];
			if(Friend == null)
				continue;				
			if(Friend.m_FriendUser == null)
				continue;
			// 이미 다른 보스에 추가됬었으면
			if(isUsedFriendID(Friend.m_nUserTableNum) == true)
				continue;

			RaidFriendListSlot pListSlot = GetEmptySlot();
			if (pListSlot != null)
			{
				pListSlot.gameObject.SetActive(true);
				pListSlot.SetData(Friend);	// 슬롯 데이터 셋팅
			}
		}

		// 정렬 
		mGrid.repositionNow = true;
		// Arms the one-shot scroll reset in Update about 0.1 s later.
		oneTimeUpdateDelay = 0.1f;
	}

	void Update()
	{
		// Fires once per rebuild, then parks the countdown at the huge value.
		oneTimeUpdateDelay -= Time.deltaTime;
		if(oneTimeUpdateDelay < 0)
		{
			oneTimeUpdateDelay = 1000000000;
			// 스크롤 위치 초기화
			mScrollPanel.alpha = 0.999f;
			mScrollPanel.alpha = 1.0f;
			if(mScrollView.verticalScrollBar != null)
			{
				mScrollView.verticalScrollBar.scrollValue = 0.01f;
			}
			if(mScrollView.verticalScrollBar != null)
			{
				mScrollView.verticalScrollBar.scrollValue = 0.0f;
			}	
			mScrollView.UpdateScrollbars(true);	// UpdatePosition 를 하기 위한준비
			mScrollView.UpdatePosition();
			if(mScrollView.verticalScrollBar != null)
			{
				mScrollView.verticalScrollBar.scrollValue = 0.0f;
			}	
		}
	}
}
