/*
 * Shows the daily quest list in a scroll view built from the shared quest table
 * Main.st_GameTableManager.m_DQT. OpenWindow shows the panel and starts a server request for quest
 * state. RES_GetDayQuestState takes the result code and payload, writes progress counts and
 * receive flags into the table, and rebuilds the list. Reward claims run through
 * REQ_GetQuestReward and RES_GetQuestReward, which pass reward values to the user's currency
 * controllers, reload receive flags and rebuild. InitGUI must run first because it fills every UI
 * reference the other methods use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class QuestWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	UIPanel mScrollPanel;
	UIScrollView mScrollView;
	UIGrid mGrid;
	GameObject ItemSlot;

	/// <summary>
	/// Pool of slot instances cloned under the grid; m_isFlag marks a slot as in use, and slots are
	/// only hidden, never destroyed, so the pool only grows.
	/// </summary>
	List<QuestListSlot> pList = new List<QuestListSlot>();

	/// <summary>
	/// Countdown in seconds for the one-shot scroll reset in Update; the huge value keeps it from
	/// firing, and UpdateWindow sets it to 0.1 so the reset runs once about 0.1 s after a rebuild.
	/// </summary>
	float oneTimeUpdateDelay = 1000000000;
	bool isInit = false;

	public void InitGUI()
	{
		// Guard makes repeated InitGUI calls harmless, so lookups and button hookups happen once.
		if(isInit == true)
			return;
		isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>((int)ENUM_NGUI_ID.QUEST_WINDOW);
		mScrollView = NGUI_IDManager.FindInID<UIScrollView>((int)ENUM_NGUI_ID.QUESTLIST_BG_SCROLLVIEW);
		mScrollPanel = NGUI_IDManager.FindInID<UIPanel>((int)ENUM_NGUI_ID.QUESTLIST_BG_SCROLLVIEW);
		mGrid = NGUI_IDManager.FindInID<UIGrid>((int)ENUM_NGUI_ID.QUESTLIST_SCROLLVIEW_GRID);
		ItemSlot = NGUI_IDManager.FindInID<Transform>((int)ENUM_NGUI_ID.QUEST_LIST_SLOT_PREFAB).gameObject;
		// The template is hidden so that only clones made by GetEmptySlot appear in the grid.
		ItemSlot.SetActive(false);

		// The close button calls the method by its name string, so renaming CloseWindow breaks the
		// button.
		NGUI_IDManager.SetButtonEvent((int)ENUM_NGUI_ID.QUEST_WINDOW_CLOSE, gameObject, "CloseWindow");
	}

	public void ClickGetRewardBtn(DayQuestTable pItem)
	{
		StartCoroutine(REQ_GetQuestReward(pItem));
	}

	public void OpenWindow()
	{
		// The request runs asynchronously, so the panel first shows whatever list was last built
		// until the response triggers UpdateWindow.
		StartCoroutine(REQ_GetDayQuestState());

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
		// Hides every in-use slot and marks it free so the next rebuild reuses the same objects in
		// pool order.
		for(int i=0;i<pList.Count;++i)
		{
			if(pList[i].m_isFlag == true)
			{
				pList[i].m_isFlag = false;
				pList[i].gameObject.SetActive(false);
			}
		}
	}

	QuestListSlot GetEmptySlot()
	{
		// Returns the first free pooled slot, marking it used; only when all are used is a new
		// clone added. Callers must handle null, which comes back when the clone has no
		// QuestListSlot.
		for(int i=0;i<pList.Count;++i)
		{
			if(pList[i].m_isFlag == false)
			{
				pList[i].m_isFlag = true;
				pList[i].gameObject.SetActive(true);

				return pList[i];
			}
		}

		GameObject pItem = NGUITools.AddChild(mGrid.gameObject,ItemSlot) as GameObject;
		
		UIPanel originalPanel;
		// Strips any UIPanel component the clone carries over from the template.
		originalPanel = pItem.GetComponent<UIPanel>();
		if (originalPanel)
			Destroy(originalPanel);
		
		QuestListSlot pListSlot = pItem.GetComponent<QuestListSlot>();
		if (pListSlot != null)
		{
			pListSlot.m_isFlag = true;
			pListSlot.gameObject.SetActive(true);
			pList.Add(pListSlot);
		}

		return pListSlot;
	}

	// 리스트 리프레시
	public void UpdateWindow()
	{
		// Slots are filled in pool order, so the order of the four passes below decides which slot
		// each quest gets; a quest with m_cUse other than 1 is never shown.
		ClearList();

		// receive
		for(int i=0;i<Main.st_GameTableManager.m_DQT.Length;++i)
		{
			DayQuestTable pDQ = Main.st_GameTableManager.m_DQT[i];
			// Receivable pass: finished (cnt >= goal) and not yet received. For example, cnt 5,
			// goal 5, m_cRecv 0 lands here; with m_cRecv 1 it is skipped and appears in the last
			// pass.
			if(pDQ.m_cUse == 1
			   && pDQ.cnt >= pDQ.goal)
			{
				if(pDQ.m_cRecv == 0)
				{
				}
				else
				{
					continue;
				}
			}
			else
			{
				continue;
			}

			QuestListSlot pListSlot = GetEmptySlot();
			if (pListSlot != null)
			{
				pListSlot.gameObject.SetActive(true);
				pListSlot.SetData(pDQ);	// 슬롯 데이터 셋팅
			}
		}
		// doing
		for(int i=0;i<Main.st_GameTableManager.m_DQT.Length;++i)
		{
			DayQuestTable pDQ = Main.st_GameTableManager.m_DQT[i];
			// In-progress pass: started but unfinished, e.g. cnt 3 and goal 5.
			if(pDQ.m_cUse == 1
			   && pDQ.cnt < pDQ.goal
			   && pDQ.m_cRecv == 0
			   && pDQ.cnt != 0)
			{
			}
			else
			{
				continue;
			}

			QuestListSlot pListSlot = GetEmptySlot();
			if (pListSlot != null)
			{
				pListSlot.gameObject.SetActive(true);
				pListSlot.SetData(pDQ);	// 슬롯 데이터 셋팅
			}
		}
		// keep
		for(int i=0;i<Main.st_GameTableManager.m_DQT.Length;++i)
		{
			DayQuestTable pDQ = Main.st_GameTableManager.m_DQT[i];
			// Not-started pass: cnt is 0 and below the goal.
			if(pDQ.m_cUse == 1
			   && pDQ.cnt < pDQ.goal
			   && pDQ.m_cRecv == 0
			   && pDQ.cnt == 0)
			{
			}
			else
			{
				continue;
			}

			QuestListSlot pListSlot = GetEmptySlot();
			if (pListSlot != null)
			{
				pListSlot.gameObject.SetActive(true);
				pListSlot.SetData(pDQ);	// 슬롯 데이터 셋팅
			}
		}
		// done
		for(int i=0;i<Main.st_GameTableManager.m_DQT.Length;++i)
		{
			DayQuestTable pDQ = Main.st_GameTableManager.m_DQT[i];
			// Received pass: any used quest with m_cRecv 1, whatever its count.
			if(pDQ.m_cUse == 1
			   && pDQ.m_cRecv == 1)
			{
			}
			else
			{
				continue;
			}

			QuestListSlot pListSlot = GetEmptySlot();
			if (pListSlot != null)
			{
				pListSlot.gameObject.SetActive(true);
				pListSlot.SetData(pDQ);	// 슬롯 데이터 셋팅
			}
		}

		// 정렬 
		mGrid.repositionNow = true;
		oneTimeUpdateDelay = 0.1f;
	}

	void Update()
	{
		// Runs the reset only once per UpdateWindow, because the countdown is pushed back to the
		// huge value as soon as it fires.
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

	// 일일퀘스트 데이터요청
	public IEnumerator REQ_GetDayQuestState()
	{

        // The server layer holds a single shared www, so this waits in 0.1 s steps until any other
        // request has finished.
        while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

        WWWForm form = new WWWForm();
        Dictionary<string, string> dicData = new Dictionary<string, string>();
        dicData.Add("select", "getdayqueststate");
        dicData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);

        // The request fields are encrypted together into one "data" form field.
        form.AddField("data", AES256.GetEncryptString(dicData));
        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;

        Main.st_PHPServerLayer.ReceivePacket();
        Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_GetDayQuestState(string sRes, string sData)
	{
		// Code "0" shows a "fail" message and "1" loads quest state; any other code changes
		// nothing. The code is returned unchanged either way.
		switch (sRes)
		{
		    case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "fail");
                break;
            case "1":
			    {	// 쿼스트상태 읽기
				    // Records are split on '&' and fields on '`'; the loop stops at Length-1,
				    // skipping the final piece that a trailing '&' leaves. For example,
				    // "i`3,0`0,1&" yields one record: field 0 is not read, field 1 holds the
				    // counts and field 2 the receive flags.
				    string[] itemdata = sData.Split('&');
				    string[][] Data = new string[itemdata.Length][];
				    for(int i=0;i<itemdata.Length;++i)
				    {
					    Data[i] = itemdata[i].Split('`');
				    }
				    for(int i=0;i<Data.Length-1;++i)
				    {
					    string sDayQuestIndex = Data[i][0];
					    string sDayQuestCnt = Data[i][1];
					    string sDayQuestRecv = Data[i][2];

					    // 옮기기
					    LoadDayQuestState(sDayQuestCnt);
					    LoadDayQuestGetState(sDayQuestRecv);
	
					    // The list is rebuilt once per record processed.
					    UpdateWindow();
				    }
				    break;
			    }
		}
		return sRes;
	}
	// 퀘스트 진행상태 읽기
	public void LoadDayQuestState(string sQuest)
	{
		// An empty string leaves the table untouched.
		if(sQuest == string.Empty)
			return;

		// Entry i of the comma list goes to m_DQT[i].cnt, so the list needs at least one entry per
		// table row. For example, "3,,5" sets row 0 to 3, keeps row 1 and sets row 2 to 5;
		// int.Parse throws on non-numeric text.
		string[] strTemp = sQuest.Split(',');
		for(int i=0;i<Main.st_GameTableManager.m_DQT.Length;++i)
		{
			DayQuestTable pItem = Main.st_GameTableManager.m_DQT[i];
			if(pItem != null)
			{
				if(strTemp[i] == string.Empty)
				{
				}
				else
				{
					pItem.cnt = int.Parse(strTemp[i]);
				}

			}
		}
	}

	// 퀘스트 받기상태 읽기
	public void LoadDayQuestGetState(string sQuest)
	{
		if(sQuest == string.Empty)
			return;

		// Same layout as LoadDayQuestState, but it writes m_cRecv; empty entries keep the old
		// flag.
		string[] strTemp = sQuest.Split(',');
		for(int i=0;i<Main.st_GameTableManager.m_DQT.Length;++i)
		{
			DayQuestTable pItem = Main.st_GameTableManager.m_DQT[i];
			if(pItem != null)
			{
				if(strTemp[i] == string.Empty)
				{
				}
				else
				{
					pItem.m_cRecv = int.Parse(strTemp[i]);
				}
			}
		}
	}

	// 일일퀘스트 보상받기
	IEnumerator REQ_GetQuestReward(DayQuestTable pItem)
	{
        while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

        WWWForm form = new WWWForm();
        Dictionary<string, string> dicData = new Dictionary<string, string>();
        dicData.Add("select", "getquestreward");
        dicData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
        // The server identifies the quest to reward by its table index.
        dicData.Add("DayQuestIndex", pItem.index.ToString());

        form.AddField("data", AES256.GetEncryptString(dicData));
        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;

        Main.st_PHPServerLayer.ReceivePacket();
        Main.st_PHPServerLayer.ParseDownloadData();
	}
	public string RES_GetQuestReward(string sRes, string sData)
	{
		// Code "0" shows an empty message and "1" does nothing; only "2" carries reward data.
		switch (sRes)
		{
		    case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                break;
            case "1":
                break;
            case "2":
			    {
				    string[] itemdata = sData.Split('&');
				    string[][] Data = new string[itemdata.Length][];
				    for(int i=0;i<itemdata.Length;++i)
				    {
					    Data[i] = itemdata[i].Split('`');
				    }
				    for(int i=0;i<Data.Length-1;++i)
				    {
					    // Field 0 is not read. Fields 1 to 6 map by position to the jewel, gold,
					    // medal, raid ticket and enchant stone controllers, then the receive-flag
					    // list.
					    int nIndex = int.Parse(Data[i][1]);
					    int nCnt = int.Parse(Data[i][2]);
					    long aGold = long.Parse(Data[i][3]);	// 보상으로 얻은돈
					    long bGold = long.Parse(Data[i][4]);
					    long nEnchantStone = long.Parse(Data[i][5]);	// 보상으로 얻은인챈스톤
					    string sRecv = Data[i][6];

					    // 옮기기
					    Main.st_UserData.m_JewelController.SetValue((int)nIndex);
					    Main.st_UserData.m_GoldController.SetValue(aGold);
					    Main.st_UserData.m_MedalController.SetValue((int)nCnt);
					    Main.st_UserData.m_RaidTicketController.SetValue(bGold);
					    Main.st_UserData.m_EnchantStoneController.SetValue(nEnchantStone);
	

					    // Reloads only the receive flags, so progress counts keep their last
					    // loaded values.
					    LoadDayQuestGetState(sRecv);
	
					    UpdateWindow();
				    }

				    break;
			    }
		}

		return sRes;
	}
}
