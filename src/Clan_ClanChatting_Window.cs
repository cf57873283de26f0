/*
 * Runs the clan chat panel: it sends new lines and polls for recent ones over the shared PHP
 * server layer, then shows them in a reusable scroll grid. OpenWindow starts the first fetch, and
 * Update repeats it every ten seconds while the window is visible. Each poll sends
 * mLastMessageTime, the newest timestamp seen so far, and RES_getclanchat raises it as rows
 * arrive. After new rows are added, a one-shot delay timer scrolls the list to the bottom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Clan_ClanChatting_Window : MonoBehaviour
{
    GameObject	m_Window;
    public bool m_isVisible = false;		
    
    // ChatList
    UIPanel			m_sv_bottompanel;
    UIReuseScrollView m_sv_bottom;
    UIReuseGrid		m_grid_bottom;
    GameObject		m_ClanChatCellPrf;
    
    UIInput			m_chatinput;
    

    List<ClanChatLine> m_BottomLines = new List<ClanChatLine>();

    public List< ChatData > m_ChatList = new List< ChatData > ();

    long mLastMessageTime;

    bool m_First = true;
    float m_UpdateTimer = 10f;
    float m_UpdateInterval = 10f;

    /// <summary>
    /// Sentinel for "no scroll pending"; at about a billion seconds it never runs out in practice,
    /// and setting it to 1f arms a scroll one second later.
    /// </summary>
    float mAutoScrollDelay = 1000000000.0f;

    // Use this for initialization
    bool m_UIInitFinished;		
    public void InitGUI()
    {
        if (m_UIInitFinished)
            return;
        m_UIInitFinished = true;		
        m_Window	 				= NGUI_IDManager.FindInID<Transform>(	5800 ).gameObject;
        
        m_sv_bottom = NGUI_IDManager.FindInID<UIReuseScrollView>( 5801 );			
        m_sv_bottompanel = NGUI_IDManager.FindInID<UIPanel>( 5801 );			
        m_grid_bottom = NGUI_IDManager.FindInID<UIReuseGrid>( 5802 );			

        m_ClanChatCellPrf = NGUI_IDManager.FindInID<Transform>( 5899 ).gameObject;		
        m_ClanChatCellPrf.SetActive( false );
        m_chatinput = NGUI_IDManager.FindInID<UIInput>( 5811 );

        NGUI_IDManager.SetButtonEvent ( 5812, gameObject, "ClickSendMessageBtn");
        NGUI_IDManager.SetButtonEvent ( 5813, gameObject, "ClickDeleteExistChat");
        
        EventDelegate.Add(m_chatinput.onSubmit,new EventDelegate.Callback( OnSummit ));
    }

    void ClickDeleteExistChat()
    {
        // Empties only the visible grid; m_ChatList is rebuilt on the next reply anyway. The panel
        // offset and clip range are reset so the empty list starts from the top.
        m_grid_bottom.ClearItem(true);
        mAutoScrollDelay = 1f;
        m_sv_bottompanel.transform.localPosition = Vector3.zero;
        m_sv_bottompanel.clipRange = new Vector2(-117, 82);

    }
    public void OnSummit()
    {
        ClickSendMessageBtn();
    }

    void ClickSendMessageBtn()
    {
		// A ClanIndex of -1 is treated as having no clan, so nothing is sent and the input text is
		// kept.
		if( Main.st_UserData.m_UserInfo.ClanIndex == -1 )return;

        if(m_chatinput.text != string.Empty)
        {
            // If the text fails the word filter, an error message is shown and the input is left
            // as typed.
            if ( CommonFuctions.isContainBadMent( m_chatinput.text ) ) { Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, ErrorList.GetErrorText( 129 ) ); return; }

            StartCoroutine(REQ_addclanchat(m_chatinput.text));
            m_chatinput.text = string.Empty;
        }
    }
    IEnumerator REQ_addclanchat(string ChatText)
    {
        // All requests share the single www slot on Main.st_PHPServerLayer, so the coroutine polls
        // every 0.1s until the previous request has finished.
        while (Main.st_PHPServerLayer.isSending())
            yield return new WaitForSeconds(.1f);
        
        WWWForm postData = new WWWForm();
        Dictionary<string, string> DataDic = new Dictionary<string, string>();
        
        DataDic.Add("select", "addclanchat");
        DataDic.Add("UserID", Main.st_UserData.m_UserInfo.UserID);

        // The text stored on the server is built from the format string for error text 268, with
        // the nick and the typed message as its arguments.
        string clanchatText = string.Format(ErrorList.GetErrorText( 268 ), Main.st_UserData.m_UserInfo.Nick, ChatText);

        DataDic.Add("Message", clanchatText);
        DataDic.Add("ClanIndex", Main.st_UserData.m_UserInfo.ClanIndex.ToString());
        
        // All fields travel together as one encrypted string in the form field "data".
        postData.AddField("data", AES256.GetEncryptString(DataDic));
        
        Main.st_PHPServerLayer.www = new WWW( Main.st_PHPServerLayer.m_ServerURL, postData);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        
        Main.st_PHPServerLayer.ReceivePacket();
        Main.st_PHPServerLayer.ParseDownloadData();
    }

    public string RES_addclanchat(string resultCode, string pResult)
    {
        switch (resultCode)
        {
            case "0": // !!실패
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");                
                break;
            case "1": // 성공

                string[] subt = pResult.Split('&');
                string[][] Param = new string[subt.Length][];

                for (int i = 0; i < subt.Length; i++)
                {
                    Param[i] = subt[i].Split('`');
                }
                
               // The split result is not read; a successful send only triggers a fresh fetch so
               // the new line shows up.
               StartCoroutine("REQ_getclanchat");
                break;
        }
        return resultCode;
    }

    IEnumerator REQ_getclanchat()
    {
        while (Main.st_PHPServerLayer.isSending())
            yield return new WaitForSeconds(.1f);
        
        WWWForm postData = new WWWForm();
        Dictionary<string, string> DataDic = new Dictionary<string, string>();
        
        DataDic.Add("select", "getclanchat");
        DataDic.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
        DataDic.Add("ClanIndex", Main.st_UserData.m_UserInfo.ClanIndex.ToString());
        DataDic.Add("LastMessageTime", mLastMessageTime.ToString());
        postData.AddField("data", AES256.GetEncryptString(DataDic));
        
        Main.st_PHPServerLayer.www = new WWW( Main.st_PHPServerLayer.m_ServerURL, postData);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        
        Main.st_PHPServerLayer.ReceivePacket();
        Main.st_PHPServerLayer.ParseDownloadData();
    }


    public string RES_getclanchat(string resultCode, string pResult)
    {
        switch (resultCode)
        {
            case "0": // !!실패
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");                
                break;
            case "1": // 성공

                string[] subt = pResult.Split('&');
                string[][] Param = new string[subt.Length][];

                for (int i = 0; i < subt.Length; i++)
                {
                    Param[i] = subt[i].Split('`');
                }

                m_ChatList.Clear();

                // The loop stops one short of the piece count, so the piece after the last '&' is
                // never read as a row. For example, "1`100`hi&2`200`yo&" splits into three pieces
                // and yields two rows. Each row is type`unixtime`message, in that order.
                for (int i = 0; i < Param.Length - 1; i++)
                {
                    ChatData Data = new ChatData();
                    Data.mType = int.Parse( Param[i][0] );
                    Data.mUnixTime = long.Parse( Param[i][1] );
                    Data.mChatMsg = Param[i][2];
                    
                    m_ChatList.Add( Data );

                    // Keeps the highest timestamp seen and passes it to the realtime chat window
                    // so both windows share the same watermark.
                    if ( Data.mUnixTime > mLastMessageTime )
                    {
                        mLastMessageTime = Data.mUnixTime;
                        Main.st_RealtimeChatting_Window.m_LastClanMessageTime = mLastMessageTime;
                    }
                }
                
                UpdateWindow();                
                break;
        }
        return resultCode;
    }
    
    // Actions ///////////////////
    public void OpenWindow()
    {
        // With the timer at zero, the first visible Update goes below zero and starts a poll
        // straight away.
        m_UpdateTimer = 0f;
        if ( m_First )
        {
            m_First = false;
            // On the first open, the watermark starts one day before the current server time.
            mLastMessageTime = (int)(Main.m_CurrentServerTime - TimeUnit.ONE_DAY);
            StartCoroutine("REQ_getclanchat");
        }

        m_Window.SetActive(true);
        m_isVisible = true;
    }

    public void CloseWindow()
    {
        m_Window.SetActive(false);
        m_isVisible = false;        
    }	

    /// <summary>
    /// Appends rows to the grid without clearing it, so each reply adds its rows below those
    /// already shown.
    /// </summary>
    public void UpdateWindow()
    {
        for ( int i = 0; i < m_ChatList.Count; ++i )
        {
            ChatData data = m_ChatList[ i ];
            if ( null == data ) continue;

            ItemCellData cellData =  new ItemCellData();
            cellData.m_goCellPrefab = m_grid_bottom.ItemPrefab;
            cellData.m_UserData = data;

            m_grid_bottom.AddItem( cellData, true );
        }

        {
            // Arms the scroll-to-bottom only while the chat window's auto-scroll toggle is on.
            if( Main.st_ChatWindow.m_AutoScrollToggle.m_isEnable ) mAutoScrollDelay = 1f;
        }
    }

    void Update()
    {
        if (!m_isVisible)
            return;

        m_UpdateTimer -= Time.deltaTime;
        if (m_UpdateTimer<0.0f)
        {
            m_UpdateTimer = m_UpdateInterval;			
            StartCoroutine("REQ_getclanchat");			
        }

        mAutoScrollDelay -= Time.deltaTime;
        if ( mAutoScrollDelay < 0.0f )
        {
            // Disarms the timer again before acting, so the scroll happens once per arming.
            mAutoScrollDelay = 1000000000.0f;
            // Sets the panel alpha slightly off 1 and back before the scroll bar is moved.
            m_sv_bottompanel.alpha = 0.999f;
            m_sv_bottompanel.alpha = 1f;
            // A scrollValue of 1 is the bottom end of the bar, where the newest rows appended by
            // UpdateWindow are.
            if( m_sv_bottom.verticalScrollBar != null ) m_sv_bottom.verticalScrollBar.scrollValue = 1f;
            if( m_sv_bottom.verticalScrollBar != null ) m_sv_bottom.verticalScrollBar.scrollValue = 1f;
        }
        
    }
}
