/*
 * Lists entries from Main.st_OtherFriendManager in a pooled, scrolling slot list and skips anyone
 * who is already a friend. InitGUI must run first to look up widgets by ID and bind the close,
 * delete-all and refresh buttons by method name. Opening the window starts a server fetch through
 * Req_Info and at once draws whatever the manager already holds. The refresh button repeats that
 * fetch at most once per two seconds. UpdateWindow arms a 0.1-second timer, after which Update
 * redraws the panel and scrolls back to the start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OtherFriendListWindow : MonoBehaviour
{
	NGUI_MyPanelManager	m_PanelManager	= null;

	public	bool			m_isVisible		= false;

	private UIPanel				m_PanelObj;
	private UIScrollView			m_ScrollView;
	private UIGrid					m_Grid;
	private GameObject				m_Blank;

	private bool						m_InitGUI       = false;
	private List<FriendListSlot>		m_SlotList		= new List<FriendListSlot>();
	float								m_fSetDataWaitTime		= 1000000000.0f;

	public UILabel						m_CurCntLabel;

	bool								m_bFirst		= true;
	/// <summary>
	/// Time.time of the last accepted refresh click.
	/// </summary>
	float								m_fRefreshTime	= 0.0f;

	public	void InitGUI()
	{
		if (m_InitGUI) return;

		m_InitGUI = true;

		m_PanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(2300);
		m_ScrollView = NGUI_IDManager.FindInID<UIScrollView>(2301);
		m_PanelObj = NGUI_IDManager.FindInID<UIPanel>(2301);
		m_Grid = NGUI_IDManager.FindInID<UIGrid>(2302);
		m_Blank = NGUI_IDManager.FindInID<Transform>(2399).gameObject;
		m_Blank.SetActive(false);

		NGUI_IDManager.SetButtonEvent(2303,	gameObject,	"CloseWindow");

		m_CurCntLabel = NGUI_IDManager.FindInID<UILabel>(2304);
		NGUI_IDManager.SetButtonEvent(2305, gameObject, "ClickDeleteAllBtn");

		//갱신 버튼 이벤트
		NGUI_IDManager.SetButtonEvent(2306, gameObject, "ClickFriendListReflash");
	}

	void ClickFriendListReflash()
	{
		// Clicks within two seconds of the last accepted one are ignored. For example, a last
		// click at 10.0 and a new click at 11.5 give 1.5, so no request is sent.
		if (Time.time - m_fRefreshTime > 2.0f)
		{
			m_fRefreshTime = Time.time;
			StartCoroutine("Req_Info");
		}
	}

	public void ClickDeleteAllBtn()
	{
		// With an empty list, a message is shown instead of sending the delete-all request.
		if(Main.st_OtherFriendManager.m_OtherFriendList.Count <= 0)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(187));
			return;
		}

		StartCoroutine( Main.st_OtherFriendManager.REQ_removeallfriendrequest() );
	}

	IEnumerator Req_Info()
	{
		yield return StartCoroutine(Main.st_OtherFriendManager.GetOtherFriendServerInfo());
	}
	
	public void OpenWindow()
	{
		// The coroutine is not awaited, so UpdateWindow draws the list the manager already holds.
		StartCoroutine("Req_Info");
		UpdateWindow();
		m_PanelManager.BringIn();

		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_PanelManager.Dismiss();
		m_isVisible = false;
	}

	void ClearList()
	{
		for(int i = 0; i < m_SlotList.Count; ++i )
		{
			if( m_SlotList[i].m_bUse == true )
			{
				m_SlotList[i].m_bUse = false;
				m_SlotList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Reuses the first free pooled slot or clones the hidden template under the grid. It returns
	/// null, without pooling the clone, if the template has no FriendListSlot.
	/// </summary>
	FriendListSlot GetEmptySlot()
	{
		for(int i = 0; i < m_SlotList.Count; ++i )
		{
			if( m_SlotList[i].m_bUse == false )
			{
				m_SlotList[i].m_bUse = true;
				m_SlotList[i].gameObject.SetActive(true);
				return m_SlotList[i];
			}
		}

		GameObject newObj = NGUITools.AddChild(m_Grid.gameObject, m_Blank);

		UIPanel uiPanel = newObj.GetComponent<UIPanel>();
		if(uiPanel) Destroy(uiPanel);
		
		FriendListSlot emptySlot = newObj.GetComponent<FriendListSlot>();

		if( emptySlot != null )
		{
			emptySlot.m_bUse = true;
			emptySlot.gameObject.SetActive(true);
			m_SlotList.Add(emptySlot);
		}
		return emptySlot;
	}

	public void UpdateWindow()
	{
		ClearList();

		int tcnt = 0;
		
		for(int i = 0; i < Main.st_OtherFriendManager.m_OtherFriendList.Count; ++i)
		{
			FriendData tItem = Main.st_OtherFriendManager.m_OtherFriendList[i];
			if(tItem == null) continue;
			if(tItem.Userinfo == null) continue;
			// Entries for players already on the friend list get no slot and are not counted.
			if( Main.st_FriendManager.isFriend(tItem.publish_id) == true ) continue;

			FriendListSlot emptySlot = GetEmptySlot();

			if(emptySlot != null)
			{
				emptySlot.gameObject.SetActive(true);
				emptySlot.SetData(tItem);
				tcnt++;
			}
		}

		// Shows the number of drawn entries against a fixed 50. For example, 5 entries with 2
		// already friends reads "3 / 50".
		m_CurCntLabel.text = string.Format("{0} / {1}",tcnt , 50);

		m_Grid.hideInactive = true;//gird 재배열

		m_fSetDataWaitTime = 0.1f;
	}


	void Update()
	{
		m_fSetDataWaitTime -= Time.deltaTime;

		if(m_fSetDataWaitTime < 0)
		{
			m_fSetDataWaitTime = 1000000000.0f;
			
			// Changing alpha away from 1 and back makes the panel refresh its widgets.
			m_PanelObj.alpha = 0.999f;
			m_PanelObj.alpha = 1f;
			
			// The 0.01 step makes the bar value change even if it already read 0, so the view
			// moves to the start. It is set to 0 again after the recalculation below.
			if(m_ScrollView.verticalScrollBar != null)
				m_ScrollView.verticalScrollBar.value = 0.01f;
			
			if(m_ScrollView.verticalScrollBar != null)
				m_ScrollView.verticalScrollBar.value = 0.0f;
			
			m_ScrollView.UpdateScrollbars(true);
			m_ScrollView.UpdatePosition();
			
			if(m_ScrollView.verticalScrollBar != null)
				m_ScrollView.verticalScrollBar.value = 0.0f;
		}
	}
}
