/*
 * Lists the player's own entry followed by friend entries in a scrollable grid whose rows are
 * pooled slots cloned from a hidden template. InitGUI binds widgets and buttons once. OpenWindow
 * then starts a friend fetch without waiting for it and draws the list from the friend data
 * already held. UpdateWindow frees every slot, takes one per entry through GetEmptySlot, and arms
 * a short countdown. Update uses that countdown to force the panel and scroll view to refresh
 * after the grid repositions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


#region friendlistwindow

public class FriendListWindow : MonoBehaviour
{
	#region var
	private NGUI_MyPanelManager m_panelManager;
	public bool m_isVisible = false;

	private UIPanel 					m_ListPanel;
	private UIScrollView 				m_ListScrollView;

	private UIGrid						m_ListTable;
	private GameObject					m_listSlotOriginal;

	private bool						m_isGUIinit = false;

	private UILabel						m_titleFriendNum;

	private List<FriendListSlot> 		m_slotList = new List<FriendListSlot>();

	/// <summary>
	/// Seconds until Update forces a panel refresh. The huge value means nothing is pending, and
	/// UpdateWindow arms it with 0.1.
	/// </summary>
	private float						m_panelResetDelay = 999999999f;                
	private bool						m_isNeedRefresh = true;

	/// <summary>
	/// Time.time of the last accepted manual refresh. Starting at 0 lets the first click through
	/// once the game has run over two seconds.
	/// </summary>
	private float 						m_listReflashTimer = 0;
	#endregion

	/// <summary>
	/// Runs only once because of m_isGUIinit. It must run before OpenWindow, UpdateWindow or
	/// Update, which use the widgets looked up here.
	/// </summary>
	public void InitGUI()
	{
		if( m_isGUIinit )
			return;
		
		m_isGUIinit = true;
		
		m_panelManager		= NGUI_IDManager.FindInID<NGUI_MyPanelManager>( 2200 );

		m_ListScrollView	= NGUI_IDManager.FindInID<UIScrollView>(2205);
		m_ListPanel			= NGUI_IDManager.FindInID<UIPanel>(2205);
		m_ListTable			= NGUI_IDManager.FindInID<UIGrid>(2206);

		m_listSlotOriginal = NGUI_IDManager.FindInID<Transform>(2299).gameObject;
		m_listSlotOriginal.SetActive( false );

		// Handlers are bound by method name, so renaming any of these methods unbinds its button.
		NGUI_IDManager.SetButtonEvent(2202, this.gameObject, "ClickSearchFriendBtn" );
		NGUI_IDManager.SetButtonEvent(2203, this.gameObject, "ClickOtherFriendBtn" );
		NGUI_IDManager.SetButtonEvent(2204, this.gameObject, "CloseWindow" );//창닫기
		NGUI_IDManager.SetButtonEvent(2209, this.gameObject, "ClickSendInviteBtn");
		NGUI_IDManager.SetButtonEvent( 2210, this.gameObject, "ClickFriendListReflash" );//리스트갱신

		m_titleFriendNum = NGUI_IDManager.FindInID<UILabel>(2211);
	}

	void ClickFriendListReflash()
	{
		// Allows one refresh per two seconds: with the last one at 10.0, a click at 11.5 is
		// ignored and one at 12.1 starts Req_Info.
		if( Time.time - m_listReflashTimer > 2f )
		{
			m_listReflashTimer = Time.time;
			StartCoroutine( "Req_Info" );
		}
	}

	void ClickSendInviteBtn()
	{
		string str = string.Format( ErrorList.GetErrorText(286), Main.st_UserData.m_UserInfo.m_Nick );
		ShareBunch.GetInstance().ShareText( str );
	}

	
	
	void ClickSearchFriendBtn()
	{		
		Main.st_SearchFriendListWindow.OpenWindow();
	}

	
	
	void ClickOtherFriendBtn()
	{		
		Main.st_OtherFriendListWindow.OpenWindow();
	}

	#region 서버와 통신
	/// <summary>
	/// Only waits on the friend manager's fetch; nothing in this coroutine rebuilds the list from
	/// the new data.
	/// </summary>
	IEnumerator Req_Info()
	{	
		

		yield return StartCoroutine( Main.st_FriendManager.GetFriendServerInfo() );
	}
	
	#endregion

	public void OpenWindow()
	{
		// The fetch is not awaited, so UpdateWindow below draws from the friend list as it is
		// currently held.
		StartCoroutine( "Req_Info" );

		UpdateWindow();

		Vars.ins.AdBunch.LogScreen("Friend");
		
		m_panelManager.BringIn();
		
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_panelManager.Dismiss();
		
		m_isVisible = false;
	}

	
	#region friend List

	
	/// <summary>
	/// Slots are only hidden and marked free, never destroyed, so GetEmptySlot can reuse them.
	/// </summary>
	void ClearList()
	{
		for( int i=0; i<m_slotList.Count; ++i )
		{
			if( m_slotList[i].m_isOpen )
			{
				m_slotList[i].m_isOpen = false;
				
				m_slotList[i].gameObject.SetActive(false);
			}
		}	
	}
	
	
	/// <summary>
	/// Reuses the first free slot in pool order. When none is free, it clones the template under
	/// the grid and adds the clone to the pool.
	/// </summary>
	FriendListSlot GetEmptySlot()
	{
		for( int i=0; i<m_slotList.Count; ++i )
		{
			if( !m_slotList[i].m_isOpen )
			{
				m_slotList[i].m_isOpen = true;
				
				m_slotList[i].gameObject.SetActive(true);
				
				return m_slotList[i];
			}
		}
		
		
		GameObject obj = NGUITools.AddChild( m_ListTable.gameObject, m_listSlotOriginal );	
		
		UIPanel tUIPanel = obj.GetComponent<UIPanel>();
		// Removing the clone's own UIPanel lets the row be drawn by the list panel.
		if( tUIPanel != null )
			UnityEngine.Object.Destroy(tUIPanel);
		
		FriendListSlot slot = obj.GetComponent<FriendListSlot>();
		
		if( slot != null )
		{
			slot.m_isOpen = true;
			
			slot.gameObject.SetActive(true);
			
			m_slotList.Add( slot );
		}
		// If the clone has no FriendListSlot, null is returned and the clone stays in the grid
		// without joining the pool.
		return slot;
	}
	
	
	
	/// <summary>
	/// The first row is always the player's own entry, built from user data. Friend rows follow in
	/// m_FriendList order, skipping null entries and entries with null m_Chars.
	/// </summary>
	public void UpdateWindow()
	{		
		ClearList();
		
		#region 나의 정보
		FriendData myInfo = new FriendData();
		
		myInfo.m_UserId = Main.st_UserData.m_UserInfo.m_UserId;

		myInfo.m_UserLevel = Main.st_UserData.m_UserInfo.m_iUserLevel;
		
		myInfo.m_Nick = Main.st_UserData.m_UserInfo.m_Nick;
		
		myInfo.m_Chars = Main.st_CharacterManager.GetChar4Infos();
		myInfo.deck_sort_no = Main.st_CharacterManager.GetCurSelectedCharString();
		myInfo.BattleRating = Main.st_UserData.m_UserInfo.m_iBattlePower;
		
		myInfo.m_TitleID = Main.st_UserData.m_UserInfo.m_TitleID;
		
		myInfo.m_AccessoryItemID = Main.st_UserData.m_UserInfo.m_AccessoryItemID;
		
		
		
		myInfo.m_UserCnt = Main.st_FriendManager.m_TotalPlayerCnt;
		
		myInfo.m_PlayerWinCnt = Main.st_UserData.m_UserInfo.m_PlayerWinCnt;
		
		myInfo.m_PlayerLoseCnt = Main.st_UserData.m_UserInfo.m_PlayerLoseCnt;
		
		myInfo.m_laststage = Main.st_UserData.m_UserInfo.m_iLastStage;
		myInfo.m_Guildname = Main.st_UserData.m_UserInfo.m_guildname;
		myInfo.m_Union = Main.st_UserData.m_UserInfo.m_GuildUnion;

		
		FriendListSlot slot = GetEmptySlot();
		
		if( slot != null )
		{					
			slot.gameObject.SetActive(true);
			
			slot.SetData( myInfo );
			
		}
		
		#endregion

		#region 친구들	
		for(int i=0; i<Main.st_FriendManager.m_FriendList.Count; ++i )
		{
			FriendData data = Main.st_FriendManager.m_FriendList[i];
			
			if( data == null )
				continue;
			
			if( data.m_Chars == null )
				continue;
			
			
			FriendListSlot slot2 = GetEmptySlot();
			
			if( slot2 != null )
			{					
				slot2.gameObject.SetActive(true);
				
				slot2.SetData( data );		
				
			}			
			
		}
	
		#endregion	

		//rebuild ui panel
		m_ListTable.repositionNow = true;
		
		// Gives the grid time to reposition before Update forces the panel refresh.
		m_panelResetDelay = 0.1f;
		
		// The count comes from m_FriendList itself, so skipped entries still count: five friends
		// with one null m_Chars shows "5 / max" over four friend rows.
		m_titleFriendNum.text = string.Format( "{0} / {1}", Main.st_FriendManager.m_FriendList.Count, Main.st_FriendManager.m_ServerFriendMaxCnt );
	}
	
	
	
	/// <summary>
	/// Fires once per arming, because the countdown is reset to the idle value after it passes
	/// zero. Changing the panel alpha and the scroll bar value, then restoring them, makes the
	/// panel and scroll view update, and leaves the list scrolled to the top.
	/// </summary>
	void Update()
	{
		m_panelResetDelay -= Time.deltaTime;
		if( m_panelResetDelay < 0 )
		{
			m_panelResetDelay = 999999999f;
			
			
			
			
			//ui 강제 갱신
			m_ListPanel.alpha = 0.999f;
			m_ListPanel.alpha = 1f;
			
			
			
			if( m_ListScrollView.verticalScrollBar != null )
				m_ListScrollView.verticalScrollBar.value = 0.01f;
			if( m_ListScrollView.verticalScrollBar != null )
				m_ListScrollView.verticalScrollBar.value = 0f;
			m_ListScrollView.UpdateScrollbars(true);			
			m_ListScrollView.UpdatePosition();
			
			if( m_ListScrollView.verticalScrollBar != null )
				m_ListScrollView.verticalScrollBar.value = 0f;
		}
	}

	#endregion

}

#endregion
