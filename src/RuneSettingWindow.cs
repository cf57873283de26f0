/*
 * Lets the player equip runes from the rune inventory onto one character's five rune slots, remove
 * them, and unlock slots, each through an encrypted server request. InitGUI binds the UI by
 * numeric ID once. OpenWindow stores the target character, rebuilds the inventory list, refreshes
 * the five equip slots and shows the panel. Each click handler stores the chosen rune or slot in a
 * field and then starts a REQ_ coroutine that reads that field. The matching RES_ handler takes
 * the result code and payload, updates m_RuneInfo, rune counts and currency, and calls OpenWindow
 * again to redraw.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System;
public class RuneSettingWindow : MonoBehaviour
{
    #region SettingValues
    //판넬이 초기화가 되었는지를 체크하는 변수
    private bool isInit = false;
    //이 스크립트가 붙은 판넬 핸들러
    NGUI_MyPanelManager m_myPanelManager;
    //이 판넬이 오픈이 되었는지를 체크하는 변수.
    public bool isOpen = false;
    //스크롤뷰 안에 내용물을 그리는 판넬
    UIPanel m_contentsPanel;
    //위의 스크롤 뷰
    UIScrollView m_scrollView;
    //그리드
    UIGrid m_uiGrid;
    //목록 내에 표시될 오브젝트
    GameObject m_RuneSlot;
    //현재 장착된 룬 정보를 보여줄 캐릭터.
    BeforeChar m_beforeChar;
    //적용하고자 하는 캐릭터의 고유 인덱스
    public CharInvenData m_TargetCharInvenData = null;
    /// <summary>
    /// Pool of cloned list slots; isOpen marks a slot in use. Slots are only hidden by ClearList
    /// and reused by GetEmptySlot, never removed from the list.
    /// </summary>
    private List<RuneExplainSlot> rslist = new List<RuneExplainSlot>();
    //RuneInven RNT Live List
    private List<RuneTable> RNTList = new List<RuneTable>();
    //Equip Slot Explain Slot Array (5Slot)
    RuneExplainSlot[] m_RuneSlots = new RuneExplainSlot[5];
    /// <summary>
    /// Set by ClickRuneSettingBtn and read by both REQ_SettingRune and RES_SettingRune, so it must
    /// not change while a setting request is pending.
    /// </summary>
    RuneTable selectRuneTable = null;
    /// <summary>
    /// Set by both the enchant and remove clicks; its G_Index is sent as RuneGrade and its name is
    /// used in the removal message.
    /// </summary>
    RuneTable LastRemoveRuneTable = null;
    /// <summary>
    /// Slot position sent as RemoveSlotIndex by REQ_RemoveRune.
    /// </summary>
    public int m_LastRemoveRuneSettingSlotArrayIndex = 0;
    //opent the 5 slot rune set
    int runeSlotIndex = 0;
    //set sorting type - HighGrade,LowGrade
    RuneSortingType m_SortingType = RuneSortingType.HighLevel;
    #region Create a Rune NGScroll
    //rune create wait time
    float RuneCreateWaitTime = 999999999f;

    #endregion Create a Rune NGScroll
    #endregion SettingValues
    #region InitFunction
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Runs only once because of isInit. OpenWindow, UpdateRuneList and Update use the references
    /// it fills, so it must run before them.
    /// </summary>
    public void InitGUI()
    {
        if (true == isInit)
            return;

        isInit = true;

        m_myPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(10600);

        // The handler is given as a method name string, so it must keep matching the method
        // declared below.
        NGUI_IDManager.SetButtonEvent(10602, gameObject, "CloseWindow");

        m_scrollView = NGUI_IDManager.FindInID<UIScrollView>(10605);
        // Same ID as the scroll view, so both components are read from one object.
        m_contentsPanel = NGUI_IDManager.FindInID<UIPanel>(10605);
        m_uiGrid = NGUI_IDManager.FindInID<UIGrid>(10606);
        m_RuneSlot = NGUI_IDManager.FindInID<Transform>(10699).gameObject; ;
        // The template stays hidden; GetEmptySlot clones it for each list row.
        m_RuneSlot.SetActive(false);

        // sorting button evt set
        NGUI_IDManager.SetButtonEvent(10607, gameObject, "ClickSortHighLevel");
        NGUI_IDManager.SetButtonEvent(10608, gameObject, "ClickSortLowLevel");
        
        //Current Equip Info Char Model View with equip 5 slot explain
        m_beforeChar = NGUI_IDManager.FindInID<BeforeChar>(10630);
        
        //5 equip slot init
       for (int i = 0; i < 5; i++)
        {
            // IDs 10631 to 10635 map to slots 0 to 4. Each slot is tagged as a Setting slot and
            // given its own index.
            m_RuneSlots[i] = NGUI_IDManager.FindInID<RuneExplainSlot>(10631 + i);
            m_RuneSlots[i].setRuneSlotType = RuneExplainSlotType.Setting;
            m_RuneSlots[i].RuneSlotIndex = i;
        }
    }
    #endregion InitFunction
    #region ClickEvent
    //Receive and Show RuneList with RuneTable Setting
    #region ClickSlotRuneSetting
    public void ClickRuneSettingBtn(RuneTable Rtb)
    {
        // Looks for any slot whose m_RuneInfo entry is -1, meaning empty. For example,
        // {7,-1,-1,3,5} stops at n=1 and sends one request; the slot index itself is not sent.
        // With no -1 entry, error text 206 is shown instead.
        bool isfirst = false;
        for (int n = 0; n < 5; n++)
        {
            if (m_TargetCharInvenData.m_RuneInfo[n] == -1)
            {
                selectRuneTable = Rtb;
                //Send Request
                StartCoroutine("REQ_SettingRune");
                isfirst = true;
                break;
            }
        }
        if (isfirst == false)
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(206));
    }
    #endregion
    /// <summary>
    /// Behaves exactly like ClickRuneRemoveBtn: it sets the same two fields and starts the removal
    /// request.
    /// </summary>
    public void ClickRuneEnchantBtn(RuneTable Rtb, int _SlotArrayIndex)
    {
        LastRemoveRuneTable = Rtb;
        m_LastRemoveRuneSettingSlotArrayIndex = _SlotArrayIndex;
        StartCoroutine("REQ_RemoveRune");
    }
    #region ClickSlotRuneRemove
    public void ClickRuneRemoveBtn(RuneTable Rtb, int _SlotArrayIndex)
    {
        LastRemoveRuneTable = Rtb;
        m_LastRemoveRuneSettingSlotArrayIndex = _SlotArrayIndex;
        StartCoroutine("REQ_RemoveRune");
    }
    #endregion
    #region ClickSlotUnlock
    public void ClickRuneSlotUnLockBtn(int _UnlockSlotIndex)
    {
        // Read by REQ_RuneSlotUnLock and sent as UnlockSlotIndex.
        runeSlotIndex = _UnlockSlotIndex;
        StartCoroutine("REQ_RuneSlotUnLock");
    }
    #endregion

    /// <summary>
    /// Changing the sort mode rebuilds the visible list at once.
    /// </summary>
    void ClickSortHighLevel()
    {
        m_SortingType = RuneSortingType.HighLevel;
        UpdateRuneList();
    }

    void ClickSortLowLevel()
    {
        m_SortingType = RuneSortingType.LowLevel;
        UpdateRuneList();
    }
    #endregion ClickEvent
    #region OpenFunction
    /// <summary>
    /// Also used as the redraw after every successful server response, so it runs BringIn again
    /// each time. The list is rebuilt before isOpen is set; this lets the first open arm the
    /// delayed refresh in Update.
    /// </summary>
    public void OpenWindow(CharInvenData _charData)
    {
        m_TargetCharInvenData = _charData;

        UpdateRuneList();

        UpdateCurRuneSettingWindow();

        m_myPanelManager.BringIn();
        this.isOpen = true;
        //cam off
        Main.st_LobbyBGWindow.CloseWindow();
    }
    #endregion OpenFunction
    #region LocFuctions
    /// <summary>
    /// Needs m_TargetCharInvenData with at least five m_RuneInfo entries.
    /// </summary>
    private void UpdateCurRuneSettingWindow()
    {
        //Show Current Equip CharacterModeilView with 5Slot RuneExplainSlot Scripts
        m_beforeChar.SetData(m_TargetCharInvenData);

        for (int i = 0; i < 5; i++)
        {
            m_RuneSlots[i].SetData(m_TargetCharInvenData.m_RuneInfo[i]);
        }
    }
    //window close
    public void CloseWindow()
    {
        Main.st_LobbyBGWindow.CloseWindow();
        m_myPanelManager.Dismiss();
        {
            this.isOpen = false;
        }
    }
    #endregion LocFuctions
    #region ServerCommunication
    #region RuneSetting

    /// <summary>
    /// Returns without sending if the server layer is already busy, so a click during another
    /// request is dropped. Otherwise the request fields are encrypted into one "data" form field
    /// and posted. The coroutine then waits for the response and hands it to ReceivePacket.
    /// </summary>
    IEnumerator REQ_SettingRune()
    {
        if (Main.st_PHPServerLayer.isSending())
        {
            yield break;
        }
        //Web 통신 준비
        WWWForm form = new WWWForm();
        //Web Field 준비
        Dictionary<string, string> WWWSendData = new Dictionary<string, string>();
        //UserData in Send
        WWWSendData.Add("select", "settingrune");
        WWWSendData.Add("UserID", Main.st_UserData.m_UserInfo.UserIndex);
        //SendData : Char Info
        WWWSendData.Add("TargetCharUniqueIndex",m_TargetCharInvenData.UniqueIndex.ToString());//sel_uid
        //PackageData : Rune Info
        WWWSendData.Add("SelectedRuneIndex", selectRuneTable.ObscuredInfoIndex.ToString());

        form.AddField("data", AES256.GetEncryptString(WWWSendData));
        // The request object lives on the shared server layer, which is why every REQ_ coroutine
        // checks isSending first.
        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        Main.st_PHPServerLayer.ReceivePacket();
        if (Main.st_PHPServerLayer.ParseDownloadData() == "1")
        {

        }
    }

    /// <summary>
    /// receivedData is the result code. "0" shows a message with empty text, "2" does nothing, and
    /// "1" applies the payload. The code is returned unchanged in every case.
    /// </summary>
    public string RES_SettingRune(string receivedData, string _data)
    {
        string package = receivedData;

        switch (package)
        {
            #region application_error
            case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                break;
            #endregion application_error
            #region invalid_access
            case "2":
                break;
            #endregion invalid_access
            #region success
            case "1":
                // Records are separated by '&' and fields by '`'. The loop stops at Length-1, so
                // the last piece is skipped. For example, "a`b`c&" gives ["a`b`c", ""] and only
                // the first record is applied. Field 2 holds the new rune slot data.
                string[] SplitText = _data.Split('&');

                string[][] SplitSplit = new string[SplitText.Length][];
                for (int n = 0; n < SplitText.Length; ++n)
                {
                    SplitSplit[n] = SplitText[n].Split('`');
                }

                for (int i = 0; i < SplitSplit.Length - 1; i++)
                {
                    //Rune Slot Info Update
                    Main.st_GameTableManager.DotSplit2(ref m_TargetCharInvenData.m_RuneInfo, SplitSplit[i][2]);
                    //Rune Remove In RuneInven
                    selectRuneTable.Remain = (ObscuredInt)((int)selectRuneTable.Remain - 1);
                    //show rune set login message
                    string MSG_Temp = string.Format(ErrorList.GetErrorText(256), CommonFuctions.GetRuneFullName(selectRuneTable));
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, MSG_Temp);
                    Main.st_INNWindowManager.UpdateCharInfo();
                    // Redraws the window for each record, using the already updated m_RuneInfo and
                    // rune counts.
                    OpenWindow(m_TargetCharInvenData);
                }
                break;
                #endregion success
        }
        return receivedData;
    }
    #endregion RuneSetting
    #region RuneRemove

    /// <summary>
    /// Same send pattern as REQ_SettingRune, carrying the slot index and the grade of
    /// LastRemoveRuneTable.
    /// </summary>
    IEnumerator REQ_RemoveRune()
    {
        if (Main.st_PHPServerLayer.isSending())
        {
            yield break;
        }
        //Web 통신 준비
        WWWForm form = new WWWForm();
        //Web Field 준비
        Dictionary<string, string> WWWSendData = new Dictionary<string, string>();
        //UserData in Send
        WWWSendData.Add("select", "removerune");
        WWWSendData.Add("UserID", Main.st_UserData.m_UserInfo.UserIndex);
        //SendData : Char Info
        WWWSendData.Add("TargetCharUniqueIndex", m_TargetCharInvenData.UniqueIndex.ToString());//sel_uid
        //PackageData : Rune Info
        WWWSendData.Add("RemoveSlotIndex", m_LastRemoveRuneSettingSlotArrayIndex.ToString());//del_idx
        WWWSendData.Add("RuneGrade", LastRemoveRuneTable.G_Index.ToString());

        form.AddField("data", AES256.GetEncryptString(WWWSendData));
        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        Main.st_PHPServerLayer.ReceivePacket();
        if (Main.st_PHPServerLayer.ParseDownloadData() == "1")
        {

        }
    }

    /// <summary>
    /// Same result codes and record format as RES_SettingRune. Each record also carries a jewel
    /// value in field 3 and a rune index in field 4.
    /// </summary>
    public string RES_RemoveRune(string receivedData, string _data)
    {
        string package = receivedData;

        switch (package)
        {
            #region application_error
            case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                break;
            #endregion application_error
            #region invalid_access
            case "2":

                break;
            #endregion invalid_access
            #region success
            case "1":
                string[] SplitText = _data.Split('&');

                string[][] SplitSplit = new string[SplitText.Length][];
                for (int n = 0; n < SplitText.Length; ++n)
                {
                    SplitSplit[n] = SplitText[n].Split('`');
                }
                for (int i = 0; i < SplitSplit.Length - 1; i++)
                {
                    Main.st_GameTableManager.DotSplit2(ref m_TargetCharInvenData.m_RuneInfo, SplitSplit[i][2]);

                    #region rune remove element setting
                    // int.Parse throws FormatException if either field is not numeric.
                    int removeCost = int.Parse(SplitSplit[i][3]);//jewel_change
                    int removeRuneIndex = int.Parse(SplitSplit[i][4]);//stone_index
                    //rune remove add runeinvenlist Add remain
                    RuneTable Setting_RNT = Main.st_GameTableManager.Find_RNT_Table(removeRuneIndex);
                    // If the rune index is not in the table, the inventory count is left as is,
                    // but the jewel update and redraw still run.
                    if(Setting_RNT !=null)
                        Setting_RNT.Remain = (ObscuredInt)((int)Setting_RNT.Remain + 1);

                    //contorl jewel
                    Main.st_UserData.m_JewelController.SetValue(removeCost);
                    #endregion rune remove element setting
                    // The message names LastRemoveRuneTable, not the rune looked up from the
                    // payload.
                    string MSG_Temp = string.Format(ErrorList.GetErrorText(257), CommonFuctions.GetRuneFullName(LastRemoveRuneTable));
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, MSG_Temp);
                    Main.st_INNWindowManager.UpdateCharInfo();

                    OpenWindow(m_TargetCharInvenData);
                }
                break;
                #endregion success
        }
        return receivedData;
    }
#endregion RuneRemove
#region RuneOutSlotUnlock
    /// <summary>
    /// Same send pattern as the other requests, carrying the slot to unlock.
    /// </summary>
    IEnumerator REQ_RuneSlotUnLock()
    {
        if (Main.st_PHPServerLayer.isSending())
        {
            yield break;
        }
        //Web 통신 준비
        WWWForm form = new WWWForm();
        //Web Field 준비
        Dictionary<string, string> WWWSendData = new Dictionary<string, string>();
        //UserData in Send
        WWWSendData.Add("select", "runeslotunlock");
        WWWSendData.Add("UserID", Main.st_UserData.m_UserInfo.UserIndex);
        //SendData : Char Info
        WWWSendData.Add("TargetCharUniqueIndex", m_TargetCharInvenData.UniqueIndex.ToString());//sel_uid
        //PackageData : Which Slot Unlock(a Slot Open Cost Increasment)
        WWWSendData.Add("UnlockSlotIndex", runeSlotIndex.ToString());//rune_idx
        
        form.AddField("data", AES256.GetEncryptString(WWWSendData));
        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        
        Main.st_PHPServerLayer.ReceivePacket();
        if (Main.st_PHPServerLayer.ParseDownloadData() == "1")
        {

        }
    }

    /// <summary>
    /// Same result codes and record format as the other handlers; field 3 holds the gold fee.
    /// </summary>
    public string RES_RuneSlotUnLock(string receivedData, string _data)
    {
        string package = receivedData;

        switch (package)
        {
            #region application_error
            case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                break;
            #endregion application_error
            #region invalid_access
            case "2":

                break;
            #endregion invalid_access
            #region success
            case "1":
                string[] SplitText = _data.Split('&');

                string[][] SplitSplit = new string[SplitText.Length][];
                for (int n = 0; n < SplitText.Length; ++n)
                {
                    SplitSplit[n] = SplitText[n].Split('`');
                }
                for (int i = 0; i < SplitSplit.Length - 1; i++)
                {
                    #region gold slot open gold control
                    // Parsed as long because it goes to the gold controller.
                    long resultfee = long.Parse(SplitSplit[i][3]); //fee

                    Main.st_UserData.m_GoldController.SetValue(resultfee);
                    #endregion gold slot open gold control
                    //result set  and refresh window
                    Main.st_GameTableManager.DotSplit2(ref m_TargetCharInvenData.m_RuneInfo, SplitSplit[i][2]);
                    // string.Format with no arguments: the text must hold no {0}-style
                    // placeholder, or it throws FormatException.
                    string MSG_Temp = string.Format(ErrorList.GetErrorText(258));
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, MSG_Temp);
                    // Unlike the setting and removal handlers, this one does not call
                    // UpdateCharInfo before redrawing.
                    OpenWindow(m_TargetCharInvenData);
                }
                break;
                #endregion success
        }
        return receivedData;
    }
    #endregion RuneOutSlotUnlock
    #endregion ServerCommunication
    #region UpdateWindowFunction
    #region UpdateRuneList
    /// <summary>
    /// Hides every in-use slot and marks it free; the objects stay in rslist for reuse.
    /// </summary>
    void ClearList()
    {
        for (int i = 0; i < rslist.Count; i++)
        {
            if (rslist[i].isOpen == true)
            {
                rslist[i].isOpen = false;

                rslist[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the first free pooled slot, marked in use and shown. With none free, it clones the
    /// hidden template under the grid.
    /// </summary>
    RuneExplainSlot GetEmptySlot()
    {
        for (int i = 0; i < rslist.Count; i++)
        {
            if (rslist[i].isOpen == false)
            {
                rslist[i].isOpen = true;//setting empty item open = true
                rslist[i].gameObject.SetActive(true);

                return rslist[i];
            }
        }
        //When No Result Item Pop Localgenerate )
        //Clone 
        GameObject SlotObject = NGUITools.AddChild(m_uiGrid.gameObject, m_RuneSlot);
        //Remove Panel In Clone UIObject
        UIPanel RemovePanel = SlotObject.GetComponent<UIPanel>();

        // The cloned template's own UIPanel is removed, so the row is drawn and clipped by the
        // scroll view's panel.
        if (RemovePanel)
            UnityEngine.Object.Destroy(RemovePanel);

        RuneExplainSlot RESSettingWindowSlot = SlotObject.GetComponent<RuneExplainSlot>();

        // If the clone has no RuneExplainSlot, null is returned and UpdateRuneList skips that row.
        if (RESSettingWindowSlot != null)
        {
            RESSettingWindowSlot.isOpen = true;//setting empty item open = true
            RESSettingWindowSlot.gameObject.SetActive(true);
            RESSettingWindowSlot.setRuneSlotType = RuneExplainSlotType.SettingList;
            rslist.Add(RESSettingWindowSlot);
        }
        return RESSettingWindowSlot;
    }

    //Only Comparison UI SortingMethods
    public int HighLevel(RuneTable _a, RuneTable _b)
    {
        // Descending by G_Index. For a=3 and b=5 it returns 1, so b comes first. Equal grades
        // return 0, and List.Sort is unstable, so their order may vary.
        if (_a.G_Index < _b.G_Index)
            return 1;
        else if (_a.G_Index > _b.G_Index)
            return -1;
        return 0;
    }

    public int LowLevel(RuneTable _a, RuneTable _b)
    {
        // Ascending by G_Index, the exact reverse of HighLevel.
        if (_a.G_Index < _b.G_Index)
            return -1;
        else if (_a.G_Index > _b.G_Index)
            return 1;
        return 0;
    }
    //End Comparison UI SortingMethods
    //RuneList UpdateMethods
    public void UpdateRuneList()
    {
        // Hides the old rows, collects runes, sorts them by the current mode, then fills pooled
        // slots in sorted order.
        ClearList();// 목록 모두 지움
        {
            RNTList.Clear();
            for (int n = 0; n < Main.st_GameTableManager.m_RNT.Length; n++)
            {
                RuneTable tempRuneTable = Main.st_GameTableManager.m_RNT[n];
                // Only runes the player still holds appear. Because these are the table's own
                // objects, the Remain changes made in the RES_ handlers show up on the next
                // rebuild.
                if (tempRuneTable.Remain > 0)
                {
                    RNTList.Add(tempRuneTable);
                }
            }
        }
        //Sorting Method
        switch (m_SortingType)
        {
            case RuneSortingType.HighLevel:
                RNTList.Sort(new Comparison<RuneTable>(HighLevel)); //ShowHighLevel
                break;

            case RuneSortingType.LowLevel:
                RNTList.Sort(new Comparison<RuneTable>(LowLevel)); //ShowLowLevel
                break;
        }
        //1 create
        for (int n = 0; n < RNTList.Count; n++)
        {
            RuneTable RNT = RNTList[n];
            RuneExplainSlot runeSlot = GetEmptySlot();
            if (runeSlot != null)
            {
                runeSlot.gameObject.SetActive(true);
                runeSlot.SetData(RNT.ObscuredInfoIndex);
            }
        }
        // Asks the grid to lay out the rows again after the active set changed.
        m_uiGrid.repositionNow = true;
        // Arms the delayed refresh only while closed. Rebuilds after server responses run with
        // isOpen already true.
        if (!isOpen)
            RuneCreateWaitTime = 0.1f;
    }
    #endregion UpdateRuneList
    #endregion UpdateWindowFunction
    #region UpdateFunction
    private void Update()
    {
        //Slot Create WaitTime
        RuneCreateWaitTime -= Time.deltaTime;
        // Fires once, 0.1 s after arming, then disarms by restoring the huge value.
        if (RuneCreateWaitTime < 0)
        {
            RuneCreateWaitTime = 999999999f;
            //slot iamge no hidden clipping
            m_contentsPanel.alpha = 0.999f;
            m_contentsPanel.alpha = 1f;

            // Each barSize write is null-checked because the scroll view may have no vertical bar.
            if (m_scrollView.verticalScrollBar != null)
                m_scrollView.verticalScrollBar.barSize = 0.01f;
            if (m_scrollView.verticalScrollBar != null)
                m_scrollView.verticalScrollBar.barSize = 0.0f;
            // After the scrollbars and content position are recalculated, barSize is forced back
            // to 0, since UpdateScrollbars can set it.
            m_scrollView.UpdateScrollbars(true);
            m_scrollView.UpdatePosition();

            if (m_scrollView.verticalScrollBar != null)
                m_scrollView.verticalScrollBar.barSize = 0.0f;
        }
    }
    #endregion UpdateFunction
}
