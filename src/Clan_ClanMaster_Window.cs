/*
 * Runs the clan join-request window. It keeps a list of users asking to join, shows that list in
 * pooled row slots, and sends accept, reject and reject-all requests through the shared PHP server
 * layer. OpenWindow empties the list and starts a fetch through the friend manager, which feeds
 * entries back through AddWantJoinUserInfo. UpdateWindow then rebuilds the rows. Each REQ_
 * coroutine waits until the server layer is idle and posts one encrypted form. On result "1", the
 * matching RES_ method edits the list from the reply text and redraws it. InitGUI must run before
 * the other methods, because they use the references it looks up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Clan_ClanMaster_Window : MonoBehaviour {
	
	GameObject m_MainWindowObject = null;
	public bool m_isVisible = false;
	
	UIScrollView m_UserListScrollView;
	UIPanel m_UserListPanel;
	UIGrid m_ListRoot;
	GameObject m_CloneListObject;
	
	bool m_isInit = false;
	
	/// <summary>
	/// Pool of row slots. Rows are reused by flipping isUsable rather than destroyed, so the pool
	/// only grows.
	/// </summary>
	List<ClanWantMemberListSlot> m_pClanListSlotItems = new List<ClanWantMemberListSlot>();
	
	public List<FriendData> m_WantJoinUserList = new List<FriendData>();
	
	/// <summary>
	/// Countdown in seconds to the one-off layout refresh in Update. The huge start value keeps it
	/// idle until UpdateWindow sets it to 0.1.
	/// </summary>
	float m_fWaitResetTime = 1000000000.0f;
	
	// Use this for initialization
	public void InitGUI () 
	{
		// Later calls return here, so lookups and the button handler are set up only once.
		if(m_isInit)
			return;
		
		m_isInit = true;
		
		m_MainWindowObject = NGUI_IDManager.FindInID<Transform>(6200).gameObject;
		m_UserListScrollView = NGUI_IDManager.FindInID<UIScrollView>(6210);
		m_UserListPanel = NGUI_IDManager.FindInID<UIPanel>(6210);
		m_ListRoot = NGUI_IDManager.FindInID<UIGrid>(6211);
		
		m_CloneListObject = NGUI_IDManager.FindInID<Transform>(6299).gameObject;
		// The template row stays hidden. It is only the source for the clones made in
		// GetEmptySlot.
		m_CloneListObject.SetActive(false);
		
		// The handler is bound by method name, so renaming ClickRemoveAll would silently break the
		// button.
		NGUI_IDManager.SetButtonEvent(6202, gameObject, "ClickRemoveAll");
	}
	
	void ClickRemoveAll()
	{
		StartCoroutine( REQ_removewantclanmemberall() );
	}
	
	public void AddWantJoinUserInfo( FriendData pFriendData )
	{
		// Entries are matched by m_UserNumber, so each user appears once. Adding user "7" again
		// replaces the older entry and moves it to the end of the list.
		FriendData data = this.m_WantJoinUserList.Find(delegate(FriendData arg0) { return arg0.m_UserNumber == pFriendData.m_UserNumber; } );
		
		if ( data != null )
		{
			this.m_WantJoinUserList.Remove(data);
		}
		
		this.m_WantJoinUserList.Add(pFriendData);
	}
	
	public void OpenWindow()
	{
		// Old entries are dropped before the fetch. The list refills asynchronously, so it may
		// still be empty when the window first shows.
		m_WantJoinUserList.Clear();
		
		// 전체 요청 목록을 가져온다.
		StartCoroutine( Main.st_FriendManager.REQ_OtherUserInfo( string.Empty, FriendType.ClanWantJoinUser ) );	// 클랜원 요청 목록 정보
	
		m_MainWindowObject.SetActive(true);
		
		m_isVisible = true;
	}
	
	public void CloseWindow()
	{
		m_MainWindowObject.SetActive(false);
		
		m_isVisible = false;
	}
	
	void ClearList()
	{
		// Only slots in use are hidden and marked free. Their GameObjects stay in the pool for
		// GetEmptySlot.
		for(int i=0;i<m_pClanListSlotItems.Count;i++)
		{	
			if(m_pClanListSlotItems[i].isUsable)
			{
				m_pClanListSlotItems[i].isUsable = false;
				m_pClanListSlotItems[i].gameObject.SetActive(false);
			}
		}	
	}

	/// <summary>
	/// Returns the first free pooled slot. When all slots are taken, it clones the template under
	/// the grid. If the clone lacks ClanWantMemberListSlot, it returns null and the clone is not
	/// pooled.
	/// </summary>
	ClanWantMemberListSlot GetEmptySlot() {
		for(int i=0;i<m_pClanListSlotItems.Count;i++)
		{	
			if(m_pClanListSlotItems[i].isUsable == false)
			{
				m_pClanListSlotItems[i].isUsable = true;
				m_pClanListSlotItems[i].gameObject.SetActive(true);
				return m_pClanListSlotItems[i];
			}
		}
		
		// 하나 생성한다.
		GameObject pNewObj = NGUITools.AddChild(m_ListRoot.gameObject, m_CloneListObject);
		
		// A UIPanel copied from the template is removed, so the clone does not act as its own
		// panel inside the scroll list.
		UIPanel p = pNewObj.GetComponent<UIPanel>();
		if( p )
			Destroy( p );
		
		ClanWantMemberListSlot pSlotItem = pNewObj.GetComponent<ClanWantMemberListSlot>();
		if(pSlotItem != null)
		{
			pSlotItem.isUsable = true;
			pSlotItem.gameObject.SetActive(true);
			
			m_pClanListSlotItems.Add(pSlotItem);
		}
		
		return pSlotItem;
	}

	public void UpdateWindow()
	{
		ClearList();

		// Entries that are null or have a null m_pSimpleInfo are skipped, so there can be fewer
		// rows than list entries.
		for( int i=0;i<m_WantJoinUserList.Count;++i ) 
		{
			FriendData pFriendData = m_WantJoinUserList[i];
			
			if( pFriendData == null )
				continue;
		
			
			if( pFriendData.m_pSimpleInfo == null )
				continue;
			
			ClanWantMemberListSlot pSlot = GetEmptySlot();
			if(pSlot != null)
			{
				pSlot.gameObject.SetActive(true);
				pSlot.SetData( pFriendData );
			}
		}
		
		// The grid is repositioned, and a 0.1 second countdown is armed so Update refreshes the
		// panel and scroll bar after the new layout.
		m_ListRoot.repositionNow = true;
		m_fWaitResetTime = 0.1f;
	}
		
	void Update()
	{
		m_fWaitResetTime -= Time.deltaTime;
		// The countdown is reset to the huge value, so this block runs once per UpdateWindow call.
		if( m_fWaitResetTime < 0.0f )
		{
			m_fWaitResetTime = 1000000000.0f;

			// Changing the alpha and restoring it marks the panel as changed, so it redraws with
			// the new rows.
			m_UserListPanel.alpha = 0.999f;
			m_UserListPanel.alpha = 1.0f;

			if( m_UserListScrollView.verticalScrollBar != null )
			{
				// Force the scroll bar to recalculate its size,
				m_UserListScrollView.verticalScrollBar.value = 0.01f;
			}

			if(m_UserListScrollView.verticalScrollBar != null )
			{
				// Set it back to the front
				m_UserListScrollView.verticalScrollBar.value = 0;
			}

			// Scroll bars and content position are recomputed, then the bar is pinned to 0 again
			// so the list shows from the top.
			m_UserListScrollView.UpdateScrollbars(true);
			m_UserListScrollView.UpdatePosition();

			if( m_UserListScrollView.verticalScrollBar != null )
			{
				// Set it back to the front
				m_UserListScrollView.verticalScrollBar.value = 0;
			}
		}		
	}

	public void RemoveWantJoinUserList( string strUserID )
	{
		string UserID = strUserID;
		// Removes the first entry whose m_UserNumber equals the given ID. An unknown ID leaves the
		// list unchanged.
		FriendData data = this.m_WantJoinUserList.Find(delegate(FriendData arg0) { return arg0.m_UserNumber == UserID; } );
		
		if ( data != null )
		{
			this.m_WantJoinUserList.Remove(data);
		}
	}
	
	/// <summary>
	/// Polls every 0.1 s until the shared server layer is not sending, because it holds a single
	/// www at a time. It then posts this user's number, clan index and security code, plus the
	/// accepted user's ID.
	/// </summary>
	public IEnumerator REQ_addclanmember( string userID )
	{
		WWWForm form = new WWWForm();

		while (Main.st_PHPServerLayer.isSending()) {
						yield return new WaitForSeconds (0.1f);
				}
		
		Dictionary<string, string> data = new Dictionary<string, string>();
		
		data.Add("select", "addclanmember");
		data.Add("UserID", Main.st_UserData.m_UserInfo.m_UserNumber );
		data.Add("ClanIndex", Main.st_UserData.m_UserInfo.m_ClanIndex.ToString() );
		data.Add("ClanSecurityCode", Main.st_UserData.m_MyClanData.m_ClanSecurityCode.ToString() );
		data.Add("AddMemberID", userID);
		
		// The whole dictionary goes out encrypted as one "data" form field.
		form.AddField("data", AES256.GetEncryptString(data));		
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		// Yielding the WWW waits for the download to finish before the reply is received and
		// parsed.
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();  
		
		if (Main.st_PHPServerLayer.ParseDownloadData() == "1") 
		{	
		}
	}
	
	/// <summary>
	/// Results "0" and "12" only show a message. Any other code except "1" does nothing and is
	/// returned unchanged.
	/// </summary>
	public string RES_addclanmember(string result, string downloadData)
	{		
		switch(result)
		{
		case "0":
			{					
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty );
				break;
			}	
		case "12":
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(149) );
				break;
			}
		case "1":
			{	
				// The reply holds records separated by '&', with fields separated by '`'; field 0
				// is a user ID.
				string[] data = downloadData.Split('&');
				string[][] inventoryInfo = new string[data.Length][];
		        for (int i = 0; i < data.Length; i++)
		        {
		            inventoryInfo[i] = data[i].Split('`');
		        }
			
				// The last piece after the final '&' is skipped. For example, "5`&9`&" splits into
				// three pieces, and only users "5" and "9" are processed. Each is dropped from the
				// requests, has its member info fetched, and gets a message.
				for(int i=0; i<inventoryInfo.Length-1;++i)
				{	
					string strUserID = inventoryInfo[i][0];	
					RemoveWantJoinUserList( strUserID );
					StartCoroutine( Main.st_FriendManager.REQ_OtherUserInfo( strUserID, FriendType.ClanMember ) );	// 클랜원 정보
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(151) );
				}
					
				UpdateWindow();
				break;
			}
		}
		
		return result;
	}
	
	public IEnumerator REQ_removewantclanmember( string userID )
	{
		WWWForm form = new WWWForm();

		while (Main.st_PHPServerLayer.isSending()) {
						yield return new WaitForSeconds (0.1f);
				}
		
		Dictionary<string, string> data = new Dictionary<string, string>();
		
		data.Add("select", "removewantclanmember");
		data.Add("UserID", Main.st_UserData.m_UserInfo.m_UserNumber );
		data.Add("ClanIndex", Main.st_UserData.m_UserInfo.m_ClanIndex.ToString() );
		data.Add("ClanSecurityCode", Main.st_UserData.m_MyClanData.m_ClanSecurityCode.ToString() );
		data.Add("RemoveWantMemberID", userID);
		
		form.AddField("data", AES256.GetEncryptString(data));		
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
			
		if (Main.st_PHPServerLayer.ParseDownloadData() == "1") 
		{	
		}
	}
	
	/// <summary>
	/// Uses the same reply format as RES_addclanmember. It removes each listed ID from the requests
	/// without showing a message, then redraws.
	/// </summary>
	public string RES_removewantclanmember(string result, string downloadData)
	{		
		switch(result)
		{
		case "0":
			{					
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty );
				break;
			}			
		case "1":
			{	
				string[] data = downloadData.Split('&');
				string[][] inventoryInfo = new string[data.Length][];
		        for (int i = 0; i < data.Length; i++)
		        {
		            inventoryInfo[i] = data[i].Split('`');
		        }
			
				for(int i=0; i<inventoryInfo.Length-1;++i)
				{	
					string strUserID = inventoryInfo[i][0];
					RemoveWantJoinUserList( strUserID );
				}
					
				UpdateWindow();
				break;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Same request as the single-user reject, but with no target ID, so the request covers every
	/// pending join request.
	/// </summary>
	public IEnumerator REQ_removewantclanmemberall()
	{
		WWWForm form = new WWWForm();

		while (Main.st_PHPServerLayer.isSending()) {
						yield return new WaitForSeconds (0.1f);
				}
		
		Dictionary<string, string> data = new Dictionary<string, string>();
		
		data.Add("select", "removewantclanmemberall");
		data.Add("UserID", Main.st_UserData.m_UserInfo.m_UserNumber );
		data.Add("ClanIndex", Main.st_UserData.m_UserInfo.m_ClanIndex.ToString() );
		data.Add("ClanSecurityCode", Main.st_UserData.m_MyClanData.m_ClanSecurityCode.ToString() );
		
		form.AddField("data", AES256.GetEncryptString(data));		
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();  
		
		if (Main.st_PHPServerLayer.ParseDownloadData() == "1") 
		{	
		}
	}
	
	public string RES_removewantclanmemberall(string result, string downloadData)
	{		
		switch(result)
		{
		case "0":
			{					
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty );
				break;
			}			
		case "1":
			{	
				string[] data = downloadData.Split('&');
				string[][] inventoryInfo = new string[data.Length][];
		        for (int i = 0; i < data.Length; i++)
		        {
		            inventoryInfo[i] = data[i].Split('`');
		        }
			
				// Clearing happens inside the loop, so a reply with no records keeps the list,
				// although UpdateWindow still redraws it. int.Parse throws if the first field is
				// not numeric.
				for(int i=0; i<inventoryInfo.Length-1;++i)
				{	
					m_WantJoinUserList.Clear();
					int userID = int.Parse( inventoryInfo[i][0] );
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(152) );
				}
					
				UpdateWindow();
				break;
			}
		}
		
		return result;
	}
}
