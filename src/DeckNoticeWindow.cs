/*
 * Shows a paged list of deck notices from the server, with sorting by likes or by latest and a
 * recommend action on each line. Opening the window or changing the sort clears the list and
 * fetches the first page. "Load more" fetches again, passing the count already held so the server
 * can continue from there. Replies are merged into m_DeckNoticeDataList without duplicate notice
 * IDs, and the grid is rebuilt from the whole list. A one-shot timer armed by Clear refreshes the
 * scroll bar shortly after a reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeckNoticeWindow : MonoBehaviour
{
    GameObject	m_Window;
    public bool m_isVisible = false;		
    
    // ChatList
    UIPanel			m_panel_helpdeck;
    UIReuseScrollView m_sv_helpdeck;
    UIReuseGrid		m_grid_helpdeck;
    GameObject		m_HelpDeckCellPrf;
    
    UIInput			m_createinput;
    
    
    bool m_UIInitFinished;
    /// <summary>
    /// 0 is sent for the like order and 1 for latest; the value is read when a request is built.
    /// </summary>
    int sortType;
    List<DeckNoticeLine> m_DeckNoticeLines = new List<DeckNoticeLine>();
    public List< DeckNoticeData > m_DeckNoticeDataList = new List< DeckNoticeData > ();
    /// <summary>
    /// Sentinel for "no refresh pending"; Clear arms it at 0.25s.
    /// </summary>
    float m_UpdateTimer = 1000000000.0f;
    
    float m_UpdateInterval = 10f;
    float m_LocalTimer = 10f;

    public void InitGUI()
    {
        if (m_UIInitFinished)
            return;
        m_UIInitFinished = true;		
        m_Window					 = NGUI_IDManager.FindInID<Transform>( 13700 ).gameObject;
        
        m_sv_helpdeck = NGUI_IDManager.FindInID<UIReuseScrollView>( 13701 );			
        m_panel_helpdeck = NGUI_IDManager.FindInID<UIPanel>( 13701 );			
        m_grid_helpdeck = NGUI_IDManager.FindInID<UIReuseGrid>( 13702 );			
        
        m_HelpDeckCellPrf = NGUI_IDManager.FindInID<Transform>( 13799 ).gameObject;		
        m_HelpDeckCellPrf.SetActive( false );
        m_createinput		= NGUI_IDManager.FindInID<UIInput>( 13703 );
        
        NGUI_IDManager.SetButtonEvent ( 13704, gameObject, "CloseWindow");
        NGUI_IDManager.SetButtonEvent ( 13720, gameObject, "ClickSortTypeLike");		
        NGUI_IDManager.SetButtonEvent ( 13721, gameObject, "ClickSortTypeLatest");
        NGUI_IDManager.SetButtonEvent ( 13716, gameObject, "ClickLoadMoreBtn");
    }

    /// <summary>
    /// The clicked line is kept in mRecomLine for the coroutine and its reply. A second click
    /// before the reply arrives replaces it, so the reply is applied to the latest line.
    /// </summary>
    public void ClickRecom( DeckNoticeLine _Line )
    {
        mRecomLine = _Line;
        StartCoroutine("REQ_decknoticerecom"  );
    }
    
    public void ClickLoadMoreBtn()
    {
        StartCoroutine("REQ_getdecknotice"  );
    }
    
    private void ClickSortTypeLike()
    {
        // 허접한 방식;
        Clear();
        // Clear runs first so the new request sends LineCnt 0 along with the new sort type.
        sortType = 0;
        StartCoroutine("REQ_getdecknotice"  );
    }

    void Clear()
    {
        m_DeckNoticeDataList.Clear();
        m_grid_helpdeck.ClearItem(true);
        // Deactivates the grid's cached cell objects as well as clearing items, so no stale cells
        // stay visible after the reset.
        if ( null != m_grid_helpdeck.CacheObjList )
        {
            for ( int i = 0; i < m_grid_helpdeck.CacheObjList.Length; ++i )
            {
                m_grid_helpdeck.CacheObjList[ i ].gameObject.SetActive( false );
            }
        }
        m_UpdateTimer = 0.25f;

    }
    
    private void ClickSortTypeLatest()
    {
        // 허접한 방식;
        Clear();
        sortType = 1;
        StartCoroutine("REQ_getdecknotice"  );
    }
    
    
    IEnumerator REQ_getdecknotice()
    {
        while (Main.st_PHPServerLayer.isSending())
            yield return new WaitForSeconds(.1f);
        
        WWWForm postData = new WWWForm();
        Dictionary<string, string> DataDic = new Dictionary<string, string>();
        
        DataDic.Add("select", "getdecknotice");
        DataDic.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
        // Sends the number of notices already held, which is 0 after Clear and grows with each
        // "load more".
        DataDic.Add("LineCnt", m_DeckNoticeDataList.Count.ToString());
        DataDic.Add("NoticeType", "0");
        DataDic.Add("CharIndex", "0");
        DataDic.Add("SortType",  sortType.ToString());
        DataDic.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());
        postData.AddField("data", AES256.GetEncryptString(DataDic));
        
        Main.st_PHPServerLayer.www = new WWW( Main.st_PHPServerLayer.m_ServerURL, postData);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        
        Main.st_PHPServerLayer.ReceivePacket();
        Main.st_PHPServerLayer.ParseDownloadData();
    }
    
    
    public string RES_getdecknotice(string resultCode, string pResult)
    {
        switch (resultCode)
        {
            case "0": // !!실패
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");                
                break;
            case "1":
                
                string[] subt = pResult.Split('&');
                string[][] Param = new string[subt.Length][];
                
                for (int i = 0; i < subt.Length; i++)
                {
                    Param[i] = subt[i].Split('`');
                }

                // The piece after the last '&' is skipped, the same as in other replies. Fields
                // are read in a fixed order through the j++ index: id, main text, recommend count,
                // write time, writer, recommend flag, level, char id, char image. A row with fewer
                // than nine fields throws.
                for (int i = 0; i < Param.Length - 1; i++)
                {
                    DeckNoticeData Data = new DeckNoticeData();
                    int j = 0;
                    Data.mNoticeID = int.Parse( Param[i][ j++ ] );
                    Data.mNoticeMain = Param[i][ j++ ];
                    Data.mRecomValue = int.Parse( Param[i][ j++ ] );
                    Data.mWriteTime = long.Parse( Param[i][ j++ ] );
                    Data.mWriter = Param[i][ j++ ];
                    Data.mRecomFlag = int.Parse( Param[i][ j++ ] );
                    Data.mLevelValue = int.Parse( Param[i][ j++ ] );
                    Data.mCharID = Param[i][ j++ ];
                    Data.mCharImg = Param[i][ j++ ];                    
                    
                    // A notice whose ID is already in the list is dropped, so overlapping pages do
                    // not add the same notice twice.
                    DeckNoticeData d = m_DeckNoticeDataList.Find( delegate (DeckNoticeData z) { return z.mNoticeID == Data.mNoticeID; } );
                    if ( d == null )
                    	m_DeckNoticeDataList.Add( Data );
                }                

                m_UpdateInterval = m_LocalTimer;
                UpdateWindow();
                break; 
        }
        return resultCode;
    }
    
    DeckNoticeLine mRecomLine;
    IEnumerator REQ_decknoticerecom()
    {
        while (Main.st_PHPServerLayer.isSending())
            yield return new WaitForSeconds(.1f);
        
        WWWForm postData = new WWWForm();
        Dictionary<string, string> DataDic = new Dictionary<string, string>();
        
        DataDic.Add("select", "decknoticerecom");
        DataDic.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
        // Uses the notice stored by ClickRecom, so this must run after mRecomLine is set.
        DataDic.Add("NoticeID", mRecomLine.mData.mNoticeID.ToString());
        DataDic.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());
        DataDic.Add("UserIndex", Main.st_UserData.m_UserInfo.UserIndex.ToString());
        postData.AddField("data", AES256.GetEncryptString(DataDic));
        
        Main.st_PHPServerLayer.www = new WWW( Main.st_PHPServerLayer.m_ServerURL, postData);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        
        Main.st_PHPServerLayer.ReceivePacket();
        Main.st_PHPServerLayer.ParseDownloadData();
    }
    
    public string RES_decknoticerecom(string resultCode, string pResult)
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
                
                for (int i = 0; i < Param.Length - 1; i++)
                {
                    // Takes the second field of each row as the new recommend flag for the stored
                    // line and redraws that line.
                    mRecomLine.mData.mRecomFlag = int.Parse( Param[i][1] );
                    mRecomLine.UpdateWindow();
                }
                break;
        }
        return resultCode;
    }
    
    
    // Actions ///////////////////
    public void OpenWindow()
    {
        // Clearing first empties the list and arms the scroll-bar refresh, so the request asks for
        // the first page.
        Clear();

        // LIST가 초기에 null이 뜨는 문제가 있어서, 코루틴은 실행순서가 중요해서 CHAIN으로 고치면 좋은데, 세이브 드레일 모션땜에 해놓지는 않았음.
        StartCoroutine("REQ_getdecknotice"  );
        m_Window.SetActive(true);
        m_isVisible = true;
    }
    
    public void CloseWindow()
    {
        m_Window.SetActive(false);
        m_isVisible = false;        
    }	
    
    public void UpdateWindow()
    {
        // Unlike the clan chat window, this clears the grid and rebuilds it from the full merged
        // list on every reply, so paging adds rows without duplicating the ones already shown.
        m_grid_helpdeck.ClearItem(true);
        for ( int i = 0; i < m_DeckNoticeDataList.Count; ++i )
        {
            DeckNoticeData data = m_DeckNoticeDataList[ i ];
            if ( null == data ) continue;
            
            ItemCellData cellData =  new ItemCellData();
            cellData.m_goCellPrefab = m_grid_helpdeck.ItemPrefab;
            cellData.m_pData = data;
            
            m_grid_helpdeck.AddItem( cellData, true );
        }
    }

    void Update()
    {
        if (!m_isVisible)
            return;

        m_UpdateTimer -= Time.deltaTime;
        if (m_UpdateTimer < 0.0f)
        {
            // Disarms the timer so the refresh runs once per Clear.
            m_UpdateTimer = 1000000000.0f;

            // Writes the scroll bar's current value back to itself.
            if( m_sv_helpdeck.verticalScrollBar != null ) m_sv_helpdeck.verticalScrollBar.scrollValue = m_sv_helpdeck.verticalScrollBar.scrollValue;
            if( m_sv_helpdeck.verticalScrollBar != null ) m_sv_helpdeck.verticalScrollBar.scrollValue = m_sv_helpdeck.verticalScrollBar.scrollValue;
        }        
    }	
}
