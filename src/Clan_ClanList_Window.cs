/*
 * Lists the clans a player can join and lets them search by name. OpenWindow shows the panel and
 * requests the clan list. That reply, or the reply to a search, is parsed into m_ClanList with
 * clans older than a day dropped, and UpdateWindow draws it into pooled slot objects under a grid.
 * UpdateWindow also arms a short timer, which Update uses to refresh the panel and scroll view
 * once. Each request waits until the shared server layer is idle; REQ_addwantclanmember sends a
 * join request, and its reply shows messages and redraws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 클랜 가입 하기 리스트 정보 보여줌
///////////////////////////////////////////////////
public class Clan_ClanList_Window : MonoBehaviour 
{
	// UI Base Panel
	GameObject m_Base;				// Member Window Base Panel

	public bool m_isVisible;		// window Open?

	bool m_Loaded;

	UIScrollView US_ScrollView;

	UIPanel US_Panel;
	UIGrid US_Grid;
    /// <summary>
    /// Template row: hidden in InitGUI and cloned whenever the pool has no free slot.
    /// </summary>
    GameObject m_ClanListCopy;		// Slot Pootool

    UIInput US_SearchClanName;

	/// <summary>
	/// Pool of row objects. m_Active marks the slots in use, and inactive slots are reused before
	/// any new clone is made.
	/// </summary>
	List<ClanListSlot> m_ClanListSlots = new List<ClanListSlot>();

	// Clan Data
	public List<ClanData> m_ClanList = new List<ClanData> ();		// Clan List Data

	/// <summary>
	/// Seconds left until Update refreshes the scroll view; this huge value means no refresh is
	/// pending.
	/// </summary>
	float m_DelayUpdate = 1000000000.0f;


	// InGame GUI Init 
	//-------------------------------------------------
	public void InitGUI ()
	{
		// Guard so the lookups and button binding run only once.
		if ( m_Loaded ) return;
		m_Loaded = true;

		m_Base = NGUI_IDManager.FindInID<Transform>(5700).gameObject;

		// Scollder
		US_ScrollView = NGUI_IDManager.FindInID<UIScrollView>(5703);
		// US_Panel and US_ScrollView are read from the same ID, 5703, so both sit on one object.
		US_Panel = NGUI_IDManager.FindInID<UIPanel>(5703);
		US_Grid = NGUI_IDManager.FindInID<UIGrid>(5704);

		// SlotCopy
        m_ClanListCopy = NGUI_IDManager.FindInID<Transform>(5799).gameObject;
        // Hidden so the template never shows up as a list row.
        m_ClanListCopy.SetActive(false);

		US_SearchClanName = NGUI_IDManager.FindInID<UIInput>(5701);
        // Search Btn
        NGUI_IDManager.SetButtonEvent( 5702, this.gameObject, "ClickSearchClanBtn");
	}

	void ClickSearchClanBtn ()
    {
        // An empty search box sends nothing. Otherwise RES_searchclanlist later replaces
        // m_ClanList with the search results.
        if (US_SearchClanName.value != string.Empty)
        {
            StartCoroutine(REQ_searchclanlist(US_SearchClanName.value));
        }
    }

    //-------------------------------------------------
    IEnumerator REQ_getclanlist()
    {
        WaitForSeconds WaitDotTime = new WaitForSeconds(0.1f);

        // Polls every 0.1 s until the shared layer is not sending, since it keeps a single www; it
        // then posts, waits for the reply, has it parsed and ends.
        while (true)
        {
            if (Main.st_PHPServerLayer.isSending() == false)
            {
                WWWForm form = new WWWForm();
                Dictionary<string, string> p = new Dictionary<string, string>();
                p.Add("select", "getclanlist");
                p.Add("UserID", Main.st_UserData.m_UserInfo.m_nUserID);
                form.AddField("data", AES256.GetEncryptString(p));

                Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
                Main.st_PHPServerLayer.SentPacket();
                yield return Main.st_PHPServerLayer.www;
                Main.st_PHPServerLayer.ReceivePacket();
                Main.st_PHPServerLayer.ParseDownloadData();
                yield break;
            }
            yield return WaitDotTime;
        }

    }

    public string RES_getclanlist(string result, string strData)
    {
        switch (result)
        {
            case "0":               // 실패
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                }
                break;
            // -2 means there are no clans to show, so the list is emptied and redrawn and old rows
            // disappear.
            case "-2":              // 가입 대기중인 클랜이 없음을 알림
                {
                    m_ClanList.Clear();
                    UpdateWindow();
                }
                break;
            case "1":								// 1	처리완료
                {
                    // Records are split on '&' and fields on '`', and the piece after the last '&'
                    // is skipped. Each record must have nine fields in the order read below, or
                    // the indexing throws.
                    string[] dataLine = strData.Split('&');
                    string[][] data = new string[dataLine.Length][];
                    for (int i = 0; i < dataLine.Length; ++i)
                        data[i] = dataLine[i].Split('`');

                    // Cleared before parsing so the reply replaces the old list instead of adding
                    // to it.
                    m_ClanList.Clear();

                    for (int i = 0; i < data.Length - 1; ++i)
                    {
                        int p = 0;
                        ClanData clan = new ClanData();
                        clan.m_nClanID = int.Parse(data[i][p++]);
                        clan.m_strClanName = data[i][p++];
                        clan.m_strIMGName = data[i][p++];
                        clan.m_nClanType = int.Parse(data[i][p++]);
                        clan.memberCnt = int.Parse(data[i][p++]);
                        clan.needRubyCnt = int.Parse(data[i][p++]);
                        clan.m_nCreateDate = int.Parse(data[i][p++]);
                        clan.m_strCreateUserName = data[i][p++];
                        clan.m_nCreateUserId = int.Parse(data[i][p++]);

                        // set temp for applied time, about  a day
                        // 클랜 가입 시간이 하루가 지난 건 보여주지 않는다 
                        // 클랜 생성시 하루 동안 리스트에 표시되며 하루 후 알아서 사라진다
                        int tempTime = (int)(Main.m_CurrentServerTime - clan.m_nCreateDate);
                        // Clans created more than 86400 s (one day) before the server time are
                        // left out. With a server time of 200000, a clan created at 150000 (age
                        // 50000) is shown, and one created at 100000 (age 100000) is skipped. An
                        // age of exactly 86400 is still shown.
                        if (tempTime > 86400)
                        {
                            continue;
                        }

                        m_ClanList.Add(clan);
                    }
                    UpdateWindow();
                }
                break;
        }

        return result;
    }

    //-------------------------------------------------
    IEnumerator REQ_searchclanlist(string clanName)
    {
        WaitForSeconds WaitDotTime = new WaitForSeconds(0.1f);

        while (true)
        {
            if (Main.st_PHPServerLayer.isSending() == false)
            {
                WWWForm form = new WWWForm();
                Dictionary<string, string> p = new Dictionary<string, string>();
                p.Add("select", "searchclanlist");
                p.Add("UserID", Main.st_UserData.m_UserInfo.m_nUserID);
                p.Add("ClanName", clanName);
                form.AddField("data", AES256.GetEncryptString(p));

                Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
                Main.st_PHPServerLayer.SentPacket();
                yield return Main.st_PHPServerLayer.www;
                Main.st_PHPServerLayer.ReceivePacket();
                Main.st_PHPServerLayer.ParseDownloadData();
                yield break;
            }
            yield return WaitDotTime;
        }

    }

    public string RES_searchclanlist(string result, string strData)
    {
        switch (result)
        {
            case "0":               // 실패
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                }
                break;
            case "-2":              // 가입 대기중인 클랜이 없음을 알림
                {
                    m_ClanList.Clear();
                    UpdateWindow();
                }
                break;
            case "1":								// 1	처리완료
                {
                    string[] dataLine = strData.Split('&');
                    string[][] data = new string[dataLine.Length][];
                    for (int i = 0; i < dataLine.Length; ++i)
                        data[i] = dataLine[i].Split('`');

                    m_ClanList.Clear();

                    // Uses the same record format, age filter and clearing as RES_getclanlist, so
                    // the search results take the place of the full list.
                    for (int i = 0; i < data.Length - 1; ++i)
                    {
                        int p = 0;
                        ClanData clan = new ClanData();
                        clan.m_nClanID = int.Parse(data[i][p++]);
                        clan.m_strClanName = data[i][p++];
                        clan.m_strIMGName = data[i][p++];
                        clan.m_nClanType = int.Parse(data[i][p++]);
                        clan.memberCnt = int.Parse(data[i][p++]);
                        clan.needRubyCnt = int.Parse(data[i][p++]);
                        clan.m_nCreateDate = int.Parse(data[i][p++]);
                        clan.m_strCreateUserName = data[i][p++];
                        clan.m_nCreateUserId = int.Parse(data[i][p++]);

                        // set temp for applied time, about  a day
                        // 클랜 가입 시간이 하루가 지난 건 보여주지 않는다 
                        // 클랜 생성시 하루 동안 리스트에 표시되며 하루 후 알아서 사라진다
                        int tempTime = (int)(Main.m_CurrentServerTime - clan.m_nCreateDate);
                        if (tempTime > 86400)
                        {
                            continue;
                        }

                        m_ClanList.Add(clan);
                    }
                    UpdateWindow();
                }
                break;

        }

        return result;
    }

    // InGame SubUI Command
    //-------------------------------------------------
    public void OpenWindow ()
	{
        // The coroutine is started by name. The panel shows at once with its previous rows until
        // the reply arrives and UpdateWindow redraws it.
        StartCoroutine("REQ_getclanlist");
        m_Base.SetActive(true);
        m_isVisible = true;
    }

	public void CloseWindow ()
	{
        m_Base.SetActive (false);
		m_isVisible = false;
	}

	//-------------------------------------------------
	void ClearList()
	{
		// Only deactivates slots and never destroys them, so GetEmptySlot can reuse them.
		for ( int i = 0; i < m_ClanListSlots.Count; i++ )
		{
			if ( m_ClanListSlots[i].m_Active )
			{
				m_ClanListSlots[i].m_Active = false;
				m_ClanListSlots[i].gameObject.SetActive( false );
			}
		}
	}
	
	ClanListSlot GetEmptySlot()
	{
		// The first inactive slot, in pool order, is marked active and reused.
		for ( int i = 0; i < m_ClanListSlots.Count; i++ )
		{
			if ( !m_ClanListSlots[i].m_Active )
			{
				m_ClanListSlots[i].m_Active = true;
				m_ClanListSlots[i].gameObject.SetActive( true );
				return m_ClanListSlots[i];
			}
		}
		
		GameObject tmpObj;
		// When no slot is free, the template is cloned under the grid. Any UIPanel copied from the
		// template is removed so the row is drawn by the list's own panel.
		tmpObj = NGUITools.AddChild( US_Grid.gameObject, m_ClanListCopy );
		UIPanel panel = tmpObj.GetComponent<UIPanel> ();
		if ( panel ) Destroy(panel);
		
		ClanListSlot tmpFS = tmpObj.GetComponent<ClanListSlot>();
		// If the clone has no ClanListSlot, null is returned and the clone is not pooled;
		// UpdateWindow skips null.
		if ( tmpFS != null )
		{
			tmpFS.m_Active = true;
			tmpFS.gameObject.SetActive ( true );
			m_ClanListSlots.Add( tmpFS as ClanListSlot );
		}
		return tmpFS;
	}
	
	public void UpdateWindow ()
	{
		ClearList();

		for ( int i = 0; i < m_ClanList.Count; i++ )
		{
			ClanData clan = (ClanData)m_ClanList[i];
			
			// Null entries are skipped, but i still counts them, so the index passed to SetData is
			// the position in m_ClanList.
			if ( clan == null )
				continue;
            
            ClanListSlot tmpSlot = GetEmptySlot();

            if (tmpSlot != null)
            {
                tmpSlot.gameObject.SetActive(true);
                tmpSlot.SetData(clan, i);
            }
        }
		
		// The grid lays its rows out again, and the 0.1 s timer schedules one scroll-view refresh
		// in Update.
		US_Grid.repositionNow = true;
		m_DelayUpdate = 0.1f;
	}
	
	void Update ()
    {
		// Update Lippon System
		m_DelayUpdate -= Time.deltaTime;
		// Fires once per arming because the timer is set back to the idle value first. Panel alpha
		// and the scrollbar value are changed and set back, the scrollbars and position are
		// updated, and the vertical bar is left at 0.
		if ( m_DelayUpdate < 0.0f )
		{
			m_DelayUpdate = 1000000000.0f;
			US_Panel.alpha = 0.999f;
			US_Panel.alpha = 1.0f;
			if ( US_ScrollView.verticalScrollBar != null ) US_ScrollView.verticalScrollBar.value = 0.01f;
			if ( US_ScrollView.verticalScrollBar != null ) US_ScrollView.verticalScrollBar.value = 0.0f;
			US_ScrollView.UpdateScrollbars(true);
			US_ScrollView.UpdatePosition();
			if ( US_ScrollView.verticalScrollBar != null ) US_ScrollView.verticalScrollBar.value = 0.0f;
		}
	}

    //-------------------------------------------------

    public IEnumerator REQ_addwantclanmember(int clanIndex)
    {
        WaitForSeconds WaitDotTime = new WaitForSeconds(0.1f);

        while (true)
        {
            if (Main.st_PHPServerLayer.isSending() == false)
            {
                WWWForm form = new WWWForm();
                Dictionary<string, string> p = new Dictionary<string, string>();
                p.Add("select", "addwantclanmember");
                p.Add("UserID", Main.st_UserData.m_UserInfo.m_nUserID);
                // clanIndex is sent to the server unchanged as WantClanIndex.
                p.Add("WantClanIndex", clanIndex.ToString());
                form.AddField("data", AES256.GetEncryptString(p));

                Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
                Main.st_PHPServerLayer.SentPacket();
                yield return Main.st_PHPServerLayer.www;
                Main.st_PHPServerLayer.ReceivePacket();
                Main.st_PHPServerLayer.ParseDownloadData();
                yield break;
            }
            yield return WaitDotTime;
        }

    }

    public string RES_addwantclanmember(string result, string strData)
    {
        switch (result)
        {
            case "0":               // 실패
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                }
                break;
            // Codes 12 and 13 each show their own error text (149 and 150) and leave the list as
            // it is.
            case "12":
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(149));
                }
                break;
            case "13":
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(150));
                }
                break;
            case "1":
                {
                    string[] dataLine = strData.Split('&');
                    string[][] data = new string[dataLine.Length][];
                    for (int i = 0; i < dataLine.Length; ++i)
                        data[i] = dataLine[i].Split('`');

                    // The first field of each record fills the placeholder in text 274, giving one
                    // message per record; the list is then redrawn.
                    for (int i = 0; i < data.Length - 1; ++i)
                    {
                        string str = string.Format(ErrorList.GetErrorText(274), data[i][0]);
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, str);
                    }

                    UpdateWindow();

                }
                break;
        }

        return result;
    }

}
