/*
 * Drives the window that shows one server-battle stronghold, its state and the clans registered
 * against it, and runs that battle's server traffic. OpenWindow clears the labels, then
 * REQ_getazitinfo posts an encrypted request; RES_getazitinfo parses the reply into the stronghold
 * table and m_ClanList and calls UpdateWindow, which refreshes labels and rebuilds the pooled slot
 * list. Registering, starting, reporting damage, ending and reward calls all follow one pattern: a
 * REQ_ coroutine waits until its channel is idle, posts, and the matching RES_ method takes the
 * result code and the raw reply text. Replies are split on '&' into records and on '`' into
 * fields. InitGUI must run before any other method, since it binds every widget reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ServerBattleInfoWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyNGUIPanelManager;

	/// <summary>
	/// Set true by OpenWindow and false by CloseWindow, so other code can ask whether the window is
	/// showing.
	/// </summary>
	public bool m_isVisible = false;

	UIPanel m_ListPanel;
	UIScrollView m_ListScrollView;
	UIGrid m_ListGrid;
	GameObject m_ListSlot;

    /// <summary>
    /// The stronghold shown now; OpenWindow sets it, and the refresh, register and reward requests
    /// take their stronghold index from it.
    /// </summary>
    public ServerBattleTable m_pCurAZT;

    UISprite m_MarkSprite;
    UILabel m_ServerName;
    UILabel m_CastleName;
    UILabel m_OccupyGuildName;
    UILabel m_EntryGuildCnt;

    UIButton m_AttackBtn;
    UIButton m_RegBtn;
    UILabel m_RegGoldLabel;
    UILabel m_AttackGoldLabel;

    public UILabel m_AzitStateLabel;
    UILabel m_CooperationPoint;
    UILabel m_PlayEquipmentLabel;

    /// <summary>
    /// Filled by UpdateWindow from the level table, separately from the text shown on the cost
    /// labels.
    /// </summary>
    int m_RegGold = 0;
    int m_AttackGold = 0;
    bool m_isInit = false;

    /// <summary>
    /// Set by UpdateWindow from the battle state and ownership; see the rules traced there.
    /// </summary>
    bool m_isAbleReg = false;
    bool m_isAbleAttack = false;

    long m_nLastReportAttackPointTime = 0;

    int m_nSelectIndex = 0;

    /// <summary>
    /// Clans registered for the current stronghold, rebuilt from each getazitinfo reply and sorted
    /// by remaining siege HP in UpdateList.
    /// </summary>
    public List<ClanData> m_ClanList = new List<ClanData>();

    /// <summary>
    /// One result object, refilled by RES_endazit on every outcome and handed to the result window.
    /// </summary>
    AzitResultInfo m_AzitBattleResult = new AzitResultInfo();

	/// <summary>
	/// Binds widgets by numeric ID and wires button callbacks by method name, so renaming
	/// ClickAttackBtn, ClickRegBtn, CloseWindow or ClickUpdateConquerState breaks the buttons
	/// without a compile error.
	/// </summary>
	public void InitGUI()
	{
		// The guard makes repeated calls harmless; without it the button events would be
		// registered again.
		if(m_isInit)
			return;

		m_isInit = true;

		m_MyNGUIPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(11400);
		m_ListScrollView = NGUI_IDManager.FindInID<UIScrollView>(11420);
		m_ListPanel = NGUI_IDManager.FindInID<UIPanel>(11420);
		m_ListGrid = NGUI_IDManager.FindInID<UIGrid>(11421);
		// The slot is only a template for GetEmptySlot to copy, so it is hidden and never shown
		// itself.
		m_ListSlot = NGUI_IDManager.FindInID<Transform>(11499).gameObject;
		m_ListSlot.SetActive(false);
		
		NGUI_IDManager.SetButtonEvent(11402, gameObject , "CloseWindow");

		m_MarkSprite = NGUI_IDManager.FindInID<UISprite>(11403);
		m_ServerName = NGUI_IDManager.FindInID<UILabel>(11404);
		m_CastleName = NGUI_IDManager.FindInID<UILabel>(11410);
        m_OccupyGuildName = NGUI_IDManager.FindInID<UILabel>(11411);
		m_EntryGuildCnt = NGUI_IDManager.FindInID<UILabel>(11412);
		m_CooperationPoint = NGUI_IDManager.FindInID<UILabel>(11413);
		
		NGUI_IDManager.SetButtonEvent(11414, gameObject , "ClickAttackBtn");
        #region TEST_ATTACK_BUTTON
        NGUI_IDManager.SetButtonEvent(11426, gameObject, "ClickTestAttackBtn");
        #endregion
		NGUI_IDManager.SetButtonEvent(11416, gameObject , "ClickRegBtn");

		m_AttackBtn = NGUI_IDManager.FindInID<UIButton>(11414);
		m_RegBtn = NGUI_IDManager.FindInID<UIButton>(11416);
		m_RegGoldLabel = NGUI_IDManager.FindInID<UILabel>(11417);
		m_AttackGoldLabel = NGUI_IDManager.FindInID<UILabel>(11415);

		m_AzitStateLabel = NGUI_IDManager.FindInID<UILabel>(11418);
        m_PlayEquipmentLabel = NGUI_IDManager.FindInID<UILabel>(11419);

        NGUI_IDManager.SetButtonEvent(11422, gameObject, "ClickUpdateConquerState");
	}

	void ClickUpdateConquerState()
	{
		// Refresh button: asks the server again for the shown stronghold; the reply redraws the
		// window through RES_getazitinfo.
		StartCoroutine(REQ_getazitinfo(m_pCurAZT.m_nAzitIndex));
	}

	/// <summary>
	/// Registration is allowed only for the clan manager with at least 300 jewels; each failed
	/// check shows its own message and sends nothing.
	/// </summary>
	void ClickRegBtn()
	{
        // The user counts as manager only when the clan's manager key equals the user's own key.
        if (Main.st_UserData.m_MyClanData.m_szManagerUserKey != Main.st_UserData.m_UserInfo.m_szUserKey)
        {
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(168));
            return;
        }

        if(Main.st_UserData.m_JewelController.isEnoughValue(300) == false)
        {
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(123));
            return;
        }

        // Registers the user's guild against the shown stronghold; on success RES_regazitattack
        // charges the fee and refreshes the list.
        StartCoroutine(REQ_regazitattack(m_pCurAZT.m_nAzitIndex, Main.st_UserData.m_UserInfo.m_nGuildIndex));
	}

    /// <summary>
    /// Returns true only when a listed clan matches both the user's guild index and the user's
    /// server index; a match on guild index alone is not enough, and null entries are skipped.
    /// </summary>
    public bool isExistReg()
    {
        for (int i = 0; i < m_ClanList.Count; i++)
        {
            ClanData cd = m_ClanList[i];
            if (cd == null)
                continue;

            if(cd.m_nGuildIndex == Main.st_UserData.m_UserInfo.m_nGuildIndex)
            {
                if(cd.m_nServerIndex == Main.st_UserData.m_ServerIndex)
                {
                    return true;
                }
            }
        }

        return false;        
    }

	/// <summary>
	/// Builds a fixed stage description and opens the deck window for a server-battle stage; the
	/// star count is set here but not in OpenAzitStage.
	/// </summary>
	void ClickAttackBtn()
	{
		StageStateTable sst = new StageStateTable();
		sst.m_nContinentsIndex = 23;
		sst.m_nMapIndex = 1010;
		sst.m_StarCount = 250;
		
		Main.st_DeckWindowManager.OpenWindow(sst, "서버점령전",StageType.ServerBattle, 0);
	}	


	

	/// <summary>
	/// Call after InitGUI. The old data is cleared before the request goes out, so the previous
	/// stronghold's labels are not shown while the reply is pending.
	/// </summary>
	public void OpenWindow(ServerBattleTable pout)
	{
        m_pCurAZT = pout;
        
		ClearWindow();
        
		StartCoroutine(REQ_getazitinfo(m_pCurAZT.m_nAzitIndex));

        // The gold panel stays shown while this window is open; CloseWindow hides it again.
        Main.st_LobbyWindowManager.ShowGoldPanel(true);

		m_MyNGUIPanelManager.BringIn();
		m_isVisible = true;
	}

	void ClearWindow()
	{
        // Clearing the list and calling UpdateList hides every pooled slot at once.
        m_ClanList.Clear();
        UpdateList();

		m_ServerName.text = string.Empty;
		m_CastleName.text = string.Empty;
		m_OccupyGuildName.text = string.Empty;
		m_EntryGuildCnt.text = string.Empty;
		m_CooperationPoint.text = string.Empty;
		m_RegGoldLabel.text = string.Empty;
		m_AttackGoldLabel.text = string.Empty;
        m_PlayEquipmentLabel.text = string.Empty;
	}

	/// <summary>
	/// Runs after a successful getazitinfo reply. State 0 allows registration but not attack; any
	/// other state blocks registration and allows attack only while the stronghold has no owner,
	/// where owner index -1 means none.
	/// </summary>
	void UpdateWindow()
	{
        if (Main.st_ServerBattleMapWindow.m_AzitBattleState == 0)
        {
            m_isAbleReg = true;
            m_isAbleAttack = false;

            m_AzitStateLabel.text = "등록가능";
        }
        else
        {
            m_isAbleReg = false;

            if (m_pCurAZT.m_nOwnerGuildIndex != -1)
            {
                m_AzitStateLabel.text = "점령됨";
                m_isAbleAttack = false;
            }
            else
            {
                m_AzitStateLabel.text = "점령전진행중";
                m_isAbleAttack = true;
            }
        }

        // Override for the user's own clan: when the battle's unique index is the user's clan and
        // this stronghold is the clan's current one, attack is allowed during state 0 as well.
        if (Main.st_ServerBattleMapWindow.m_AzitBattleUniqueIndex == Main.st_UserData.m_MyClanData.m_nUniqueIndex)
        {
            if (m_pCurAZT.m_nAzitIndex == Main.st_UserData.m_MyClanData.m_nCurAzitIndex)
            {
                if (Main.st_ServerBattleMapWindow.m_AzitBattleState == 0)
                {
                    m_isAbleAttack = true;
                }
            }
        }

		m_MarkSprite.spriteName = string.Format("{0}", m_pCurAZT.m_nMarkID);
        // Castle names are stored per language, so the current language index picks the entry.
        m_ServerName.text = string.Format("Lv.{0} {1}", m_pCurAZT.m_nCastleLevel, m_pCurAZT.m_szCastleName[Main.st_UserData.m_LanguageIdx]);
        m_CastleName.text = string.Format("({0}) {1}", CommonFuctions.GetServerName(m_pCurAZT.m_nOwnerServer), m_pCurAZT.m_szOwnerGuildName);
             
		CharLevelTable pTable = Main.st_GameTableManager.Find_LVT_Table(m_pCurAZT.m_nCastleLevel);
        
        // N0 adds group separators and no decimals, so 1234567 is shown as 1,234,567 in a culture
        // that uses commas.
        m_OccupyGuildName.text = string.Format("{0:N0}", m_pCurAZT.m_nOccupyPoint);
        m_EntryGuildCnt.text = string.Format("{0}", m_pCurAZT.m_EntryClanCount);
        m_CooperationPoint.text = string.Format("{0}", m_pCurAZT.m_szRank);

        m_RegGoldLabel.text = string.Format("{0:N0}", 300);
        // The attack cost is ten times the level table's battle jewel value; for a value of 25 the
        // label shows 250.
        m_AttackGoldLabel.text = string.Format("{0:N0}", (int)pTable.m_nTotalBattleJewel * 10);

        m_PlayEquipmentLabel.text = string.Format("{0:N0}", this.m_pCurAZT.m_InvestMoney);

		m_RegGold = (int)pTable.m_nJoinBattleKey;
		m_AttackGold = (int)pTable.m_nTotalBattleJewel * 10;
        
        // Rebuilds the clan rows from the m_ClanList filled by the reply just parsed.
        UpdateList();
	}

    /// <summary>
    /// Switches the stage type to server battle before opening the stage, then closes the map
    /// window; it uses the same continent and map values as ClickAttackBtn.
    /// </summary>
    void OpenAzitStage()
    {
        Main.st_Stage.m_StageType = StageType.ServerBattle;
        
        StageStateTable sst = new StageStateTable();
        sst.m_nContinentsIndex = 23;
        sst.m_nMapIndex = 1010;

        Main.st_Stage.m_CurSST = sst;

        Main.st_Stage.OpenStage(Main.st_Stage.m_CurSST);
        Main.st_ServerBattleMapWindow.CloseWindow();
    }

	/// <summary>
	/// Undoes what OpenWindow set up: hides the gold panel and gives focus back to the battle map.
	/// </summary>
	public void CloseWindow()
	{
		Main.st_LobbyWindowManager.ShowGoldPanel(false);
        Main.st_ServerBattleMapWindow.SetResetFocus();
        
		m_MyNGUIPanelManager.Dismiss();
		m_isVisible = false;
	}

    /////////////////////////////////////////////////////////////////
    void ClearList()
    {
        // Here m_bIsEmpty true marks a slot already handed out; each such slot is reset and hidden
        // so GetEmptySlot can hand it out again.
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_bIsEmpty == true)
            {
                m_List[i].m_bIsEmpty = false;
                m_List[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hands out the first pooled slot whose flag is false, marking it taken and showing it; when
    /// all are taken it copies the hidden template under the grid and adds the copy to the pool.
    /// </summary>
    ServerBattleRegClanListSlot GetEmptySlot()
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_bIsEmpty == false)
            {
                m_List[i].m_bIsEmpty = true;
                m_List[i].gameObject.SetActive(true);
                return m_List[i];
            }
        }

        // The copy comes from the hidden template, so it starts inactive and is switched on below.
        GameObject obj = NGUITools.AddChild(m_ListGrid.gameObject, m_ListSlot);

        // A UIPanel copied from the template is removed, so the new row is drawn by the list's
        // panel instead of its own.
        UIPanel panel = obj.GetComponent<UIPanel>();
        if (panel)
            Destroy(panel);

        // If the copy lacks the slot component, it is neither pooled nor activated and null is
        // returned; UpdateList skips a null slot.
        ServerBattleRegClanListSlot eplSlot = obj.GetComponent<ServerBattleRegClanListSlot>();
        if (eplSlot != null)
        {
            eplSlot.m_bIsEmpty = true;
            eplSlot.gameObject.SetActive(true);

            m_List.Add(eplSlot);
        }

        return eplSlot;
    }
    /// <summary>
    /// Pool of row objects; the objects are reused and never destroyed.
    /// </summary>
    List<ServerBattleRegClanListSlot> m_List = new List<ServerBattleRegClanListSlot>();

    //이전 리스트 정렬 이펙트의 쿨타임을 받는다.
    float m_fResortFirstDelay = 1000000000.0f;

    /// <summary>
    /// Comparer for List.Sort that puts more remaining siege HP first: left HP 500 and 200 sort as
    /// 500 then 200, and equal values compare as 0.
    /// </summary>
    public int LeftHPSort(ClanData a, ClanData b)
    {
        if (a.m_LeftCastleSiegeHP < b.m_LeftCastleSiegeHP)
            return 1;
        else if (a.m_LeftCastleSiegeHP > b.m_LeftCastleSiegeHP)
            return -1;

        return 0;
    }

    /// <summary>
    /// Frees all rows, sorts the clans, fills one row per non-null clan in sorted order, then asks
    /// the grid to reposition and schedules the refresh in Update.
    /// </summary>
    public void UpdateList()
    {
        ClearList();

        m_ClanList.Sort(LeftHPSort);

        for (int i = 0; i < m_ClanList.Count; i++)
        {
            ClanData cd = m_ClanList[i];
            if (cd == null)
                continue;
            
            ServerBattleRegClanListSlot slot = GetEmptySlot();
            
            if (slot != null)
            {
                // The row receives its position in the sorted list along with the clan data.
                slot.SetData(cd, i);

                // The user's own guild gets the name "00000", which string comparison places
                // before every other row name produced here.
                if (cd.m_nGuildIndex == Main.st_UserData.m_UserInfo.m_nGuildIndex)
                {
                    slot.name = string.Format("00000");
                }
                else
                {
                    // fPercent is the share of siege HP lost. For left 250 of max 1000 it is 0.75,
                    // giving 10000 - 75 = 9925, named "09925"; an undamaged clan gives "10000".
                    // The padding to five digits keeps string order equal to numeric order.
                    float fPercent = 1.0f - (float)cd.m_LeftCastleSiegeHP / (float)cd.m_MaxCastleSiegeHP;
                    slot.name = string.Format("{0:00000}", (10000.0f - fPercent * 100.0f));
                }
            }
        }

        // The grid lays out its children again; the refresh in Update runs about 0.1 seconds
        // later.
        m_ListGrid.repositionNow = true;

        //이전 OnGUI 정렬로 리스트 순서를 재배치를 처리하기 위함
        m_fResortFirstDelay = 0.1f;
    }

    //점령전 등록 클랜 목록 리스트 재정렬
    void Update()
    {
        // Counts the delay down; it reaches zero only after UpdateList has set a short delay, so
        // this block runs once per list rebuild.
        m_fResortFirstDelay -= Time.deltaTime;
        if (m_fResortFirstDelay < 0)
        {
            // Reset to the off value first, so the refresh runs only once.
            m_fResortFirstDelay = 1000000000.0f;

            // The alpha is set to a different value and then back, so the panel registers a change
            // and redraws the rows.
            m_ListPanel.alpha = 0.999f;
            m_ListPanel.alpha = 1.0f;

            if (m_ListScrollView.verticalScrollBar != null)
            {
                // The scroll bar is moved away from zero and then back so the change is registered
                // and the list ends at the top; each access checks for a missing vertical bar.
                m_ListScrollView.verticalScrollBar.scrollValue = 0.01f;
            }

            if (m_ListScrollView.verticalScrollBar != null)
            {
                m_ListScrollView.verticalScrollBar.scrollValue = 0.0f;
            }

            // Recomputes the scroll bars and content position; the top is set once more afterwards
            // in case this recomputation moved it.
            m_ListScrollView.UpdateScrollbars(true);
            m_ListScrollView.UpdatePosition();

            if (m_ListScrollView.verticalScrollBar != null)
            {
                m_ListScrollView.verticalScrollBar.scrollValue = 0.0f;
            }
        }
    }

    //GET_AZIT_INFO
    IEnumerator REQ_getazitinfo(int nIndex)
    {
        //req
        while (Main.st_PHPServerBattle.isSending())
            yield return new WaitForSeconds(0.1f);

        // The wait above keeps requests on the battle channel from overlapping, since all of them
        // share one www field.
        WWWForm postData = new WWWForm();

        Dictionary<string, string> postRequest = new Dictionary<string, string>();
        postRequest.Add("select", "getazitinfo");

        postRequest.Add("UserID", Main.st_UserData.m_UserInfo.m_szUserKey);
        postRequest.Add("AzitIndex", nIndex.ToString());

        postRequest.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());

        // The request fields go in as one encrypted value under the form field "data".
        postData.AddField("data", AES256.GetEncryptString(postRequest));

        Main.st_PHPServerBattle.www = new WWW(Main.st_PHPServerBattle.m_ServerURL, postData);
        Main.st_PHPServerBattle.SentPacket();
        // The coroutine resumes only after the download finishes; then the channel is marked as
        // received and the reply is parsed.
        yield return Main.st_PHPServerBattle.www;

        //res
        Main.st_PHPServerBattle.ReceivePacket();
        Main.st_PHPServerBattle.ParseDownloadData();
    }

    /// <summary>
    /// Result "0" shows an empty message; "1" carries a header record and one record per registered
    /// clan. Any other code is returned without action.
    /// </summary>
    public string RES_getazitinfo(string resultCode, string recvData)
    {
        switch (resultCode)
        {
            case "0": 		
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                break;

            case "1": //success
                // A reply "h1`h2`...&c1`...&c2`...&" splits into four records; record 0 is the
                // header and the last piece is not read by the clan loop.
                string[] spRecvData = recvData.Split(new char[] { '&' });
                string[][] a_spData = new string[spRecvData.Length][];
                for (int i = 0; i < spRecvData.Length; i++)
                {
                    a_spData[i] = spRecvData[i].Split(new char[] { '`' });
                }

                int nArrayNum = 0;

                // The header fields are read in a fixed order: stronghold index, battle state,
                // next start time, next end time, owner guild index, owner server, owner guild
                // name, entry count and rank. A missing field throws IndexOutOfRangeException, and
                // a non-numeric one throws FormatException.
                int nAzitIndex = int.Parse(a_spData[0][nArrayNum++]);

                // The parsed owner and entry values go into the table entry found for the
                // stronghold index in the reply, and UpdateWindow then reads m_pCurAZT.
                ServerBattleTable pSBT = Main.st_GameTableManager.Find_SBT_Table(nAzitIndex);

                Main.st_ServerBattleMapWindow.m_AzitBattleState = int.Parse(a_spData[0][nArrayNum++]);
                Main.st_ServerBattleMapWindow.m_NextAzitBattleTime = CommonFuctions.strToTime(a_spData[0][nArrayNum++]);
                Main.st_ServerBattleMapWindow.m_NextAzitBattleEndTime = CommonFuctions.strToTime(a_spData[0][nArrayNum++]);

                pSBT.m_nOwnerGuildIndex = int.Parse(a_spData[0][nArrayNum++]);
                pSBT.m_nOwnerServer = int.Parse(a_spData[0][nArrayNum++]);
                pSBT.m_szOwnerGuildName = a_spData[0][nArrayNum++];
                pSBT.m_EntryClanCount = int.Parse(a_spData[0][nArrayNum++]);
                pSBT.m_szRank = a_spData[0][nArrayNum++];
                // The old list is cleared only after the header has parsed, so a reply that fails
                // in the header leaves the previous clans in place.
                m_ClanList.Clear();

                // Each clan record holds eleven fields in fixed order; siege HP values are parsed
                // as long.
                for (int i = 1; i < a_spData.Length-1; i++)
                {
                    nArrayNum = 0;

                    ClanData cd = new ClanData();

                    cd.m_nIndex = int.Parse(a_spData[i][nArrayNum++]);
                    cd.m_nGuildIndex = int.Parse(a_spData[i][nArrayNum++]);
                    cd.m_szGuildName = a_spData[i][nArrayNum++];
                    cd.m_szManagerName = a_spData[i][nArrayNum++];
                    cd.m_nMarkType = int.Parse(a_spData[i][nArrayNum++]);
                    cd.m_nMarkColor = int.Parse(a_spData[i][nArrayNum++]);
                    cd.m_nCurMemberCount = int.Parse(a_spData[i][nArrayNum++]);
                    cd.m_LeftCastleSiegeHP = long.Parse(a_spData[i][nArrayNum++]);
                    cd.m_MaxCastleSiegeHP = long.Parse(a_spData[i][nArrayNum++]);
                    cd.m_nServerNumber = int.Parse(a_spData[i][nArrayNum++]);
                    cd.m_nServerIndex = int.Parse(a_spData[i][nArrayNum++]);

                    m_ClanList.Add(cd);
                }

                // Labels and rows are redrawn only on success.
                UpdateWindow();
                break;
        }

        return resultCode;
    }


    /// <summary>
    /// Starts an attack on a stronghold; StageStartCnt goes with the request, and RES_startazit
    /// opens the stage on success.
    /// </summary>
    public IEnumerator REQ_startazit(int nAzitIndex, int nClanIndex)
    {
        //req
        while (Main.st_PHPServerBattle.isSending())
            yield return new WaitForSeconds(0.1f);

        WWWForm postData = new WWWForm();

        Dictionary<string, string> postRequest = new Dictionary<string, string>();
        postRequest.Add("select", "startazit");

        postRequest.Add("UserID", Main.st_UserData.m_UserInfo.m_szUserKey);
        postRequest.Add("StageStartCnt", Main.st_UserData.m_UserInfo.m_nStageStartCnt.ToString());

        postRequest.Add("AttackAzitIndex", nAzitIndex.ToString());
        postRequest.Add("ClanIndex", nClanIndex.ToString());

        postRequest.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());

        postData.AddField("data", AES256.GetEncryptString(postRequest));

        Main.st_PHPServerBattle.www = new WWW(Main.st_PHPServerBattle.m_ServerURL, postData);
        Main.st_PHPServerBattle.SentPacket();
        yield return Main.st_PHPServerBattle.www;

        //res
        Main.st_PHPServerBattle.ReceivePacket();
        Main.st_PHPServerBattle.ParseDownloadData();
    }

    /// <summary>
    /// Codes 2 to 7 each map to a fixed error text; "1" sets up and opens the battle stage. No
    /// state changes on any code other than 1.
    /// </summary>
    public string RES_startazit(string resultCode, string recvData)
    {
        switch (resultCode)
        {
            case "0": 		
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                break;

            case "2":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(170));	
				break;
				
			case "3":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(171));	
				break;
				
			case "4":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(172));	
				break;
				
			case "5":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(173));	
				break;
				
			case "6":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));	
				break;
				
			case "7":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(174));
                break;

            case "1": //success
                string[] spRecvData = recvData.Split(new char[] { '&' });
                string[][] a_spData = new string[spRecvData.Length][];
                for (int i = 0; i < spRecvData.Length; i++)
                {
                    a_spData[i] = spRecvData[i].Split(new char[] { '`' });
                }

                // For each record except the last piece, field 1 is the stronghold monster HP;
                // each record builds a fresh start info with empty pass-item slots and hands it to
                // the battle manager.
                for (int i = 0; i < a_spData.Length-1; i++)
                {
                    Main.st_Stage.m_StageType = StageType.ServerBattle;
                    
                    long numAzitMonsterHP = long.Parse(a_spData[i][1]);

                    ServerStageStartInfo ssi = new ServerStageStartInfo();
                    ssi.PassItemSlot = 0;
                    ssi.PassItemIndex[0] = -1;
                    ssi.PassItemIndex[1] = -1;
                    ssi.PassItemIndex[2] = -1;
                    ssi.m_nAzitStartStatus = 0;
                    ssi.m_bAzitHasLevelUpColiseumItem = 0;
                    ssi.m_nAzitMonsterHP = numAzitMonsterHP;

                    Main.st_BattleManager.SetServerStageStartInfo(ssi);
                }

                // Order matters: both windows close and the group info resets before OpenAzitStage
                // opens the stage.
                Main.st_ServerBattleMapWindow.CloseWindow();

                CloseWindow();
                
				Main.st_BattleManager.ResetGroupInfo();

                OpenAzitStage();
                break;
		}
	
		return resultCode;
	}


    //REG_AZIT_ATTACK
    public IEnumerator REQ_regazitattack(int nAttackAzitIndex, int nClanIndex)
    {
        //req
        while (Main.st_PHPServerBattle.isSending())
            yield return new WaitForSeconds(0.1f);

        // Registration request; along with the indexes it carries the clan's security code, member
        // count, the user's nickname and the clan name.
        WWWForm postData = new WWWForm();

        Dictionary<string, string> postRequest = new Dictionary<string, string>();
        postRequest.Add("select", "regazitattack");

        postRequest.Add("UserID", Main.st_UserData.m_UserInfo.m_szUserKey);

        postRequest.Add("AttackAzitIndex", nAttackAzitIndex.ToString());
        postRequest.Add("ClanIndex", nClanIndex.ToString());
        postRequest.Add("ClanSecurityCode", Main.st_UserData.m_MyClanData.m_nSecurityCode.ToString());
                
        postRequest.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());

        postRequest.Add("MemberCnt", Main.st_UserData.m_MyClanData.m_nCurMemberCount.ToString());
        postRequest.Add("UserNickName", Main.st_UserData.m_UserInfo.m_szNickName.ToString());
        postRequest.Add("ClanName", Main.st_UserData.m_MyClanData.m_szGuildName.ToString());

        postData.AddField("data", AES256.GetEncryptString(postRequest));

        Main.st_PHPServerBattle.www = new WWW(Main.st_PHPServerBattle.m_ServerURL, postData);
        Main.st_PHPServerBattle.SentPacket();
        yield return Main.st_PHPServerBattle.www;

        //res
        Main.st_PHPServerBattle.ReceivePacket();
        Main.st_PHPServerBattle.ParseDownloadData();
    }

    /// <summary>
    /// Codes 2 to 4 show fixed error texts. On "1" the fee request and a list refresh start
    /// together; they use different server channels, so neither waits on the other.
    /// </summary>
    public string RES_regazitattack(string resultCode, string recvData)
    {
        switch (resultCode)
        {
            case "0": 		
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                break;

            case "2":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(175));	
                break;
				
			case "3":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(176));	
                break;

            case "4":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));	
				break;

            case "1": //success
                StartCoroutine(REQ_comsumeserverbattleregruby());

                StartCoroutine(REQ_getazitinfo(this.m_pCurAZT.m_nAzitIndex));
                
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(207));	
				break;
				
		}	
	
		return resultCode;
	}


    /// <summary>
    /// Reports the end of the user's battle with the summed attack points and the boss HP held
    /// locally.
    /// </summary>
    public IEnumerator REQ_endazit()
    {
        //req
        while (Main.st_PHPServerBattle.isSending())
            yield return new WaitForSeconds(0.1f);

        WWWForm postData = new WWWForm();

        Dictionary<string, string> postRequest = new Dictionary<string, string>();
        postRequest.Add("select", "endazit");

        postRequest.Add("UserID", Main.st_UserData.m_UserInfo.m_szUserKey);
        postRequest.Add("StageStartCnt", Main.st_UserData.m_UserInfo.m_nStageStartCnt.ToString());

        postRequest.Add("ClanIndex", Main.st_UserData.m_UserInfo.m_nGuildIndex.ToString());

        postRequest.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());

        ServerStageStartInfo ssi = Main.st_BattleManager.GetClientStageStartInfo();
        postRequest.Add("AttackPoint", ssi.m_nAttackPointSum.ToString());
        postRequest.Add("CurBossHP", Main.st_BattleManager.m_ServerBattleBoss.m_AzitInfo.CurAzitRestHp.ToString());

        postData.AddField("data", AES256.GetEncryptString(postRequest));

        Main.st_PHPServerBattle.www = new WWW(Main.st_PHPServerBattle.m_ServerURL, postData);
        Main.st_PHPServerBattle.SentPacket();
        yield return Main.st_PHPServerBattle.www;

        //res
        Main.st_PHPServerBattle.ReceivePacket();
        Main.st_PHPServerBattle.ParseDownloadData();
    }

    /// <summary>
    /// On "1" each record gives the monster key, remaining HP, attack points, result, defense flag
    /// and experience. On any other code the result window is filled from local battle data
    /// instead.
    /// </summary>
    public string RES_endazit(string resultCode, string recvData)
    {
        switch (resultCode)
        {
            case "0": 		
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                break;

            case "2":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(170));	
				break;
				
			case "3":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(173));	
				break;
				
			case "4":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(172));	
				break;
				
			case "5":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(171));	
				break;
				
			case "1": //success
				string[] spRecvData = recvData.Split(new char[] { '&' });
                string[][] a_spData = new string[spRecvData.Length][];
                for (int i = 0; i < spRecvData.Length; i++)
                {
                    a_spData[i] = spRecvData[i].Split(new char[] { '`' });
                }

                for (int i = 0; i < a_spData.Length-1; i++)
                {
                    int nArrayNum = 0;

                    string szMonKey = a_spData[i][nArrayNum++];
                    // HP is parsed as double and then cast, so a value such as "1234.0" is
                    // accepted; the other numeric fields must be integers.
                    m_AzitBattleResult.m_nMonsterHP = (long)double.Parse(a_spData[i][nArrayNum++]);
                    m_AzitBattleResult.m_nAttackPoint = long.Parse(a_spData[i][nArrayNum++]);
                    m_AzitBattleResult.m_nResult = int.Parse(a_spData[i][nArrayNum++]);
                    m_AzitBattleResult.m_isDefense = int.Parse(a_spData[i][nArrayNum++]);
                    m_AzitBattleResult.m_nAddExperience = long.Parse(a_spData[i][nArrayNum++]);

                    // Defense flag 1 triggers the reward request and its message; otherwise the
                    // message text is formatted with the remaining monster HP.
                    if (m_AzitBattleResult.m_isDefense == 1)
                    {
                        //collect reward
                        StartCoroutine(REQ_getserverbattlereward(this.m_pCurAZT.m_nAzitIndex, Main.st_UserData.m_UserInfo.m_nGuildIndex));

                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(177));	
                    }
                    else
                    {
                        string szMessage = string.Format(ErrorList.GetErrorText(178), m_AzitBattleResult.m_nMonsterHP);
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, szMessage);	
                    }

                    // Each success record also sends endserverbattle and opens the result window.
                    StartCoroutine(REQ_endserverbattle());
                    
                    Main.st_ServerBattleResultWindow.OpenWindow(m_AzitBattleResult);
                }
				break;
		}

        // The failure path covers every code except "1", including codes with no case, so the
        // result window opens after any error message.
        if (resultCode != "1")
        {
            // Here m_nAttackPoint is taken from the boss's maximum HP and the experience from the
            // local attack point sum; the defense flag is forced to 0.
            m_AzitBattleResult.m_nMonsterHP = (long)(double)Main.st_BattleManager.m_ServerBattleBoss.m_AzitInfo.CurAzitRestHp;
            m_AzitBattleResult.m_nAttackPoint = (long)(double)Main.st_BattleManager.m_ServerBattleBoss.m_AzitInfo.MaxAzitHp;

            ServerStageStartInfo ssi = Main.st_BattleManager.GetClientStageStartInfo();
            m_AzitBattleResult.m_isDefense = 0;
            m_AzitBattleResult.m_nAddExperience = (long)ssi.m_nAttackPointSum;

            Main.st_ServerBattleResultWindow.OpenWindow(m_AzitBattleResult);
        }

        return resultCode;
	}


    /// <summary>
    /// Sends the damage dealt since the last report. The local counter is reset before the send, so
    /// damage dealt while the request is pending counts toward the next report.
    /// </summary>
    public IEnumerator REQ_reportreducehp()
    {
        //req
        while (Main.st_PHPServerBattle.isSending())
            yield return new WaitForSeconds(0.1f);

        WWWForm postData = new WWWForm();

        Dictionary<string, string> postRequest = new Dictionary<string, string>();
        postRequest.Add("select", "reportreducehp");

        postRequest.Add("UserID", Main.st_UserData.m_UserInfo.m_szUserKey);
        postRequest.Add("ClanIndex", Main.st_UserData.m_MyClanData.m_nGuildIndex.ToString());

        postRequest.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());
        
        postRequest.Add("LastMessageTime", m_nLastReportAttackPointTime.ToString());

        ServerStageStartInfo ssi = Main.st_BattleManager.GetClientStageStartInfo();

        postRequest.Add("reportAttackPoint", ssi.m_nAttackPointTotalTemp.ToString());

        ssi.m_nAttackPointTotalTemp = 0;
        ssi.m_nAttackPointTotalTempLastFrameCount = int.MaxValue;
        ssi.m_fLastUpdateTotalAttackPointTempTime = Time.time;

        postData.AddField("data", AES256.GetEncryptString(postRequest));

        Main.st_PHPServerBattle.www = new WWW(Main.st_PHPServerBattle.m_ServerURL, postData);
        // This request sets the sending flag directly instead of calling SentPacket and
        // ReceivePacket, but the flag still blocks other requests on the battle channel while it
        // is set.
        Main.st_PHPServerBattle.m_isSending = true;
        yield return Main.st_PHPServerBattle.www;

        //res
        Main.st_PHPServerBattle.m_isSending = false;

        Main.st_PHPServerBattle.ParseDownloadData();
    }

    /// <summary>
    /// Counts flagged replies before the exhaust text is shown again.
    /// </summary>
    float m_fExhaustDuration = 3.0f;
    /// <summary>
    /// Each record's field 1 is the boss's remaining HP on the server and field 2 is a flag; every
    /// other code except "0" is ignored.
    /// </summary>
    public string RES_reportreducehp(string resultCode, string recvData)
    {
        switch (resultCode)
        {
            case "0": 		
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
            break;

            case "1": //success
				string[] spRecvData = recvData.Split(new char[] { '&' });
                string[][] a_spData = new string[spRecvData.Length][];
                for (int i = 0; i < spRecvData.Length; i++)
                {
                    a_spData[i] = spRecvData[i].Split(new char[] { '`' });
                }

                for (int i = 0; i < a_spData.Length-1; i++)
                {
                    long fBossLeftHP = long.Parse(a_spData[i][1]);
                    long nIsExhaust = long.Parse(a_spData[i][2]);

                    // Each flagged reply takes 1 off the counter, and the text appears when it
                    // drops below 0: from 3 the values run 2, 1, 0, -1, so the text shows on every
                    // fourth flagged reply, after which the counter resets to 3.
                    if (nIsExhaust == 1)
                    {
                        m_fExhaustDuration -= 1.0f;
                        if (m_fExhaustDuration < 0.0f)
                        {
                            m_fExhaustDuration = 3.0f;
                            Main.st_RewardTextManager.AddRewardText(ErrorList.GetErrorText(171));
                        }
                    }

                    // The server HP is applied only when it is not above the local value, so a
                    // report never raises the boss HP bar; a missing boss skips the update.
                    if (Main.st_BattleManager.m_ServerBattleBoss != null && Main.st_BattleManager.m_ServerBattleBoss.m_AzitInfo.CurAzitRestHp >= fBossLeftHP)
                    {
                        Main.st_BattleManager.m_ServerBattleBoss.m_AzitInfo.CurAzitRestHp = (double)fBossLeftHP;
                        Main.st_BattleManager.m_ServerBattleBoss.UpdateHPBarHeight();
                    }
                }

                break;
		}
	
		return resultCode;
	}
	

    /// <summary>
    /// Reward and the requests after it use the separate layer channel, so they wait only on that
    /// channel's traffic.
    /// </summary>
    public IEnumerator REQ_getserverbattlereward(int nAttackAzitIndex, int nEntryClanIndex)
    {
        //req
        while (Main.st_PHPServerLayer.isSending())
            yield return new WaitForSeconds(0.1f);

        WWWForm postData = new WWWForm();

        Dictionary<string, string> postRequest = new Dictionary<string, string>();
        postRequest.Add("select", "getserverbattlereward");

        postRequest.Add("UserID", Main.st_UserData.m_UserInfo.m_szUserKey);

        postRequest.Add("AttackAzitIndex", nAttackAzitIndex.ToString());
        postRequest.Add("ClanIndex", nEntryClanIndex.ToString());

        postRequest.Add("ServerIndex", Main.st_UserData.m_ServerIndex.ToString());

        postData.AddField("data", AES256.GetEncryptString(postRequest));

        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, postData);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;

        //res
        Main.st_PHPServerLayer.ReceivePacket();
        Main.st_PHPServerLayer.ParseDownloadData();
    }

    /// <summary>
    /// Success needs no handling here; only "0" shows a message.
    /// </summary>
    public string RES_getserverbattlereward(string resultCode, string recvData)
    {
        switch (resultCode)
        {
            case "0": 		
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
            break;

            case "1": //success
            break;
		}
	
		return resultCode;
	}

    public IEnumerator REQ_endserverbattle()
    {
        //req
        while (Main.st_PHPServerLayer.isSending())
            yield return new WaitForSeconds(0.1f);

        // The attack point sum is read after the wait, so it reflects the latest local total when
        // the request is built.
        ServerStageStartInfo ssi = Main.st_BattleManager.GetClientStageStartInfo();

        WWWForm postData = new WWWForm();

        Dictionary<string, string> postRequest = new Dictionary<string, string>();
        postRequest.Add("select", "endserverbattle");

        postRequest.Add("UserID", Main.st_UserData.m_UserInfo.m_szUserKey);

        postRequest.Add("AttackPoint", ssi.m_nAttackPointSum.ToString());

        postData.AddField("data", AES256.GetEncryptString(postRequest));

        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, postData);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;

        //res
        Main.st_PHPServerLayer.ReceivePacket();
        Main.st_PHPServerLayer.ParseDownloadData();
    }

    /// <summary>
    /// As with the reward reply, only "0" has a visible effect.
    /// </summary>
    public string RES_endserverbattle(string resultCode, string recvData)
    {
        switch (resultCode)
        {
            case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
            break;

            case "1": //success
            break;
		}
	
		return resultCode;
	}

    /// <summary>
    /// Charges the registration fee; it is started only by a successful registration reply.
    /// </summary>
    public IEnumerator REQ_comsumeserverbattleregruby()
    {
        //req
        while (Main.st_PHPServerLayer.isSending())
            yield return new WaitForSeconds(0.1f);

        WWWForm postData = new WWWForm();

        Dictionary<string, string> postRequest = new Dictionary<string, string>();
        postRequest.Add("select", "comsumeserverbattleregruby");

        postRequest.Add("UserID", Main.st_UserData.m_UserInfo.m_szUserKey);

        postData.AddField("data", AES256.GetEncryptString(postRequest));

        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, postData);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;

        //res
        Main.st_PHPServerLayer.ReceivePacket();
        Main.st_PHPServerLayer.ParseDownloadData();
    }

    /// <summary>
    /// On "1" each record's field 1 is the new jewel total, set directly instead of subtracted; if
    /// several records arrive, the last one wins.
    /// </summary>
    public string RES_comsumeserverbattleregruby(string resultCode, string recvData)
    {
        switch (resultCode)
        {
            case "0": 		
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
            break;

            case "1": //success
				string[] spRecvData = recvData.Split(new char[] { '&' });
                string[][] a_spData = new string[spRecvData.Length][];
                for (int i = 0; i < spRecvData.Length; i++)
                {
                    a_spData[i] = spRecvData[i].Split(new char[] { '`' });
                }

                for (int i = 0; i < a_spData.Length-1; i++)
                {
                    int nDia = int.Parse(a_spData[i][1]);
                    Main.st_UserData.m_JewelController.SetValue(nDia);
                }
            break;
		}
	
		return resultCode;
	}
}
