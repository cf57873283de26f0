/*
 * Runs a window that lists the special weapons the player owns and lets one be equipped on, or
 * taken off, a single character, with a server round trip for each change. InitGUI binds the
 * widgets once, and OpenWindow must come after it: it stores the target character, rebuilds the
 * list and the current-weapon panel, then shows the panel. A click stores the chosen table row in
 * a field and starts a coroutine that posts an encrypted form through the shared server layer. The
 * matching RES_ method, given the result code and payload, updates counts, currency and character
 * state, then calls OpenWindow again to redraw. List slots are pooled across rebuilds, and Update
 * runs a one-shot scroll refresh when a timer armed by the rebuild runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialWeaponSettingWindow : MonoBehaviour
{
    /// <summary>
    /// Guards InitGUI so the widget lookups and the close-button binding happen only once.
    /// </summary>
    private bool bInited = false;
    private NGUI_MyPanelManager myPanelManager;
    /// <summary>
    /// Set by OpenWindow and cleared by CloseWindow; UpdateSpecialWeaponList reads it to decide
    /// whether to arm the refresh timer.
    /// </summary>
    public bool bOpenWindow = false;
    private UIPanel scrollPanel;
    private UIScrollView dragScrollView;
    private UIGrid rootGrid;
    private GameObject WeaponSlot;
    private WeaponExplainSlot WeaponExplainSlot_Before;
    private BeforeChar BeforeChar;
    /// <summary>
    /// ParticipatingInSubject on this character holds the equipped weapon's key, the same kind of
    /// value list slots get from Unique, and -1 when nothing is equipped.
    /// </summary>
    public CharInvenData m_TargetCharInvenData;
    /// <summary>
    /// Each holds the clicked row so the coroutine and the response handler can read it after the
    /// round trip; a second click before the reply replaces it.
    /// </summary>
    private SpecialWeaponTable ST_Setting;
    private SpecialWeaponTable ST_Remove;
    public Sprite[] WeaponSprites;
    /// <summary>
    /// Pool of cloned list slots; isUse marks the ones showing data, and hidden ones are reused
    /// before any new clone is made.
    /// </summary>
    private List<WeaponExplainSlot> SWList = new List<WeaponExplainSlot>();
    private List<SpecialWeaponTable> ListData = new List<SpecialWeaponTable>();
    /// <summary>
    /// Countdown read by Update; a huge value keeps the refresh idle, and UpdateSpecialWeaponList
    /// drops it to 0.1 seconds.
    /// </summary>
    private float fTime = 1000000000; // Long-Time

    void Start()
    {
    }

    public void InitGUI()
    {
        if (bInited == true)
            return;
        bInited = true;

        myPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>((int)NGUI_IDManager.enUIID.SpecialSetting);
        NGUI_IDManager.SetButtonEvent((int)NGUI_IDManager.enUIID.SpecialSetting_CloseBtn, this.gameObject, "CloseWindow");
        dragScrollView = NGUI_IDManager.FindInID<UIScrollView>((int)NGUI_IDManager.enUIID.SpecialSetting_ScollView);
        scrollPanel = NGUI_IDManager.FindInID<UIPanel>((int)NGUI_IDManager.enUIID.SpecialSetting_ScollView);
        rootGrid = NGUI_IDManager.FindInID<UIGrid>((int)NGUI_IDManager.enUIID.SpecialSetting_Grid);
        // Template for list slots, hidden so only its clones appear in the grid.
        WeaponSlot = NGUI_IDManager.FindInID<Transform>((int)NGUI_IDManager.enUIID.SpecialSetting_WeaponSlot).gameObject;
        WeaponSlot.SetActive(false);

        BeforeChar = NGUI_IDManager.FindInID<BeforeChar>((int)NGUI_IDManager.enUIID.SpecialSetting_Before_Char);
        WeaponExplainSlot_Before = NGUI_IDManager.FindInID<WeaponExplainSlot>((int)NGUI_IDManager.enUIID.SpecialSetting_Before_WeaponSlot);
        // The current-weapon slot uses the Setting type, while pooled list slots get SettingList.
        WeaponExplainSlot_Before.m_Type = WeaponExplainSlotType.Setting;
    }
    public void ShowChar(bool bValue)
    {
        BeforeChar.gameObject.SetActive(bValue);
    }
    public void ClickSpecialWeaponSettingBtn(SpecialWeaponTable _Table)
    {
        // Equipping is allowed only when the character has no weapon; otherwise the click is
        // ignored with no message.
        if (m_TargetCharInvenData.ParticipatingInSubject == -1)
        {
            ST_Setting = _Table;
            StartCoroutine("REQ_SettingSpecialWeapon");
        }
    }
    public void ClickSpecialWeaponRemoveBtn(SpecialWeaponTable _Table)
    {
        // Unlike equipping, removal sends the request whatever the character's current state.
        ST_Remove = _Table;
        StartCoroutine("REQ_RemoveSpecialWeapon");
    }
    public void OpenWindow(CharInvenData _TargetCharInvenData)
    {
        m_TargetCharInvenData = _TargetCharInvenData;

        // The list and the current-weapon panel are rebuilt before BringIn, and bOpenWindow is
        // still false on the first open, which arms the refresh timer.
        UpdateSpecialWeaponList();
        UpdateCurSpecialWeaponSettingWindow();
        myPanelManager.BringIn();
        bOpenWindow = true;

        Main.st_LobbyBGWindow.CloseWindow();
    }
    private void UpdateCurSpecialWeaponSettingWindow()
    {
        BeforeChar.SetData(m_TargetCharInvenData);
        WeaponExplainSlot_Before.SetData(m_TargetCharInvenData.ParticipatingInSubject);
    }
    public void CloseWindow()
    {
        Main.st_LobbyBGWindow.CloseWindow();

        myPanelManager.Dismiss();
        bOpenWindow = false;
    }

    IEnumerator REQ_SettingSpecialWeapon()
    {
        // If the server layer is already sending, the coroutine ends at once and the click is
        // dropped without retry.
        if (Main.st_PHPServerLayer.isSending() == false)
        {
            //////////////////////////////////////////////////
            WWWForm form = new WWWForm();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("select", "settingspecialweapon");
            dic.Add("UserID", Main.st_UserData.m_UserInfo.ForceGamekey);
            dic.Add("TargetCharUniqueIndex", m_TargetCharInvenData.UniqueIndex.ToString());
            dic.Add("SelectedWeaponIndex", ST_Setting.Unique.ToString());

            // The whole dictionary is encrypted into one string and posted as the single field
            // "data".
            form.AddField("data", AES256.GetEncryptString(dic));

            // The request is stored on the shared layer, marked sent, awaited, then received and
            // parsed there.
            Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
            Main.st_PHPServerLayer.SentPacket();
            yield return Main.st_PHPServerLayer.www;
            //////////////////////////////////////////////////
            Main.st_PHPServerLayer.ReceivePacket();
            Main.st_PHPServerLayer.ParseDownloadData();
        }
    }

    public string RES_SettingSpecialWeapon(string ResultCode, string strValues)
    {
        switch (ResultCode)
        {
            case "0":       // 파라메터 오류
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                }
                break;
            case "2":       // DB 오류
                {

                }
                break;
            case "1":       // 성공
                {
                    // Records are split on '&' and fields on a backtick, and the loop stops one
                    // short of the record count. For example "x`y`7&" gives two records, the
                    // second empty, so the loop runs once and sets ParticipatingInSubject to 7.
                    string[] data0 = strValues.Split('&');
                    string[][] data1 = new string[data0.Length][];
                    for (int i = 0; i < data0.Length; ++i)
                        data1[i] = data0[i].Split('`');

                    for (int i = 0; i < data1.Length - 1; ++i)
                    {
                        m_TargetCharInvenData.ParticipatingInSubject = int.Parse(data1[i][2]);
                        // One owned copy of the chosen weapon is used per record.
                        ST_Setting.Have--;

                        string Text = string.Format(ErrorList.GetErrorText(256), ST_Setting.themeCodeName[Main.st_UserData.m_LanguageIdx]);
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, Text);
                        Main.st_INNWindowManager.UpdateCharInfo();
                        // Calling OpenWindow again redraws the list, so the weapon's lowered Have
                        // count can drop it from the list.
                        OpenWindow(m_TargetCharInvenData);
                    }
                }
                break;
        }
        // Every result code, listed or not, is returned unchanged; code 2 shows nothing and
        // changes no state.
        return ResultCode;
    }

    IEnumerator REQ_RemoveSpecialWeapon()
    {
        if (Main.st_PHPServerLayer.isSending() == false)
        {
            //////////////////////////////////////////////////
            WWWForm form = new WWWForm();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("select", "removespecialweapon");
            dic.Add("UserID", Main.st_UserData.m_UserInfo.ForceGamekey);
            dic.Add("TargetCharUniqueIndex", m_TargetCharInvenData.UniqueIndex.ToString());

            form.AddField("data", AES256.GetEncryptString(dic));

            Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
            Main.st_PHPServerLayer.SentPacket();
            yield return Main.st_PHPServerLayer.www;
            //////////////////////////////////////////////////
            Main.st_PHPServerLayer.ReceivePacket();
            Main.st_PHPServerLayer.ParseDownloadData();
        }
    }
    public string RES_RemoveSpecialWeapon(string ResultCode, string strValues)
    {
        switch (ResultCode)
        {
            case "0":       // 파라메터 오류
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                }
                break;
            case "2":       // DB 오류
                {

                }
                break;
            case "1":       // 성공
                {
                    string[] data0 = strValues.Split('&');
                    string[][] data1 = new string[data0.Length][];
                    for (int i = 0; i < data0.Length; ++i)
                        data1[i] = data0[i].Split('`');

                    for (int i = 0; i < data1.Length - 1; ++i)
                    {
                        // Field 1 is the character key, field 2 the new jewel total set as an
                        // absolute value, and field 3 the key of the weapon whose owned count goes
                        // back up.
                        int CharGamekey = int.Parse(data1[i][1]);
                        CharInvenData CID = Main.st_CharacterManager.FindInvenChar(CharGamekey);
                        CID.ParticipatingInSubject = -1;

                        int value = int.Parse(data1[i][2]);
                        int SWTGarmekey = int.Parse(data1[i][3]);
                        SpecialWeaponTable SWT = Main.st_GameTableManager.Find_SWT_Table(SWTGarmekey);
                        if (SWT != null)
                        {
                            SWT.Have++;
                        }
                        Main.st_UserData.m_JewelController.SetValue(value);

                        // The message names the clicked row ST_Remove, not the row found from
                        // field 3.
                        string Text = string.Format(ErrorList.GetErrorText(257), ST_Remove.themeCodeName[Main.st_UserData.m_LanguageIdx]);
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, Text);
                        Main.st_INNWindowManager.UpdateCharInfo();
                        OpenWindow(m_TargetCharInvenData);
                    }
                }
                break;
        }
        return ResultCode;
    }
    public string RES_SpecialWeaponSlotUnLock(string ResultCode, string strValues)
    {
        switch (ResultCode)
        {
            case "0":       // 파라메터 오류
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                }
                break;
            case "2":       // DB 오류
                {

                }
                break;
            case "1":       // 성공
                {
                    string[] data0 = strValues.Split('&');
                    string[][] data1 = new string[data0.Length][];
                    for (int i = 0; i < data0.Length; ++i)
                        data1[i] = data0[i].Split('`');

                    for (int i = 0; i < data1.Length - 1; ++i)
                    {
                        // For an unlock, field 3 is the new gold total and field 2 the character's
                        // new ParticipatingInSubject value.
                        long gold = long.Parse(data1[i][3]);
                        Main.st_UserData.m_GoldController.SetValue(gold);
                        m_TargetCharInvenData.ParticipatingInSubject = int.Parse(data1[i][2]);

                        string Text = string.Format(ErrorList.GetErrorText(258));
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, Text);

                        OpenWindow(m_TargetCharInvenData);
                    }
                }
                break;
        }

        return ResultCode;
    }

    /// <summary>
    /// Hides slots but keeps them in SWList so the next rebuild reuses them rather than cloning
    /// again.
    /// </summary>
    private void ClearList()
    {
        // In List
        for (int i = 0; i < SWList.Count; ++i)
        {
            if (SWList[i].isUse == true)
            {
                SWList[i].isUse = false;
                SWList[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Hands out the first free pooled slot, marking it used and active; if every slot is busy, it
    /// clones the template under the grid.
    /// </summary>
    private WeaponExplainSlot GetEmptySlot()
    {
        // In List
        for (int i = 0; i < SWList.Count; ++i)
        {
            if (SWList[i].isUse == false)
            {
                SWList[i].isUse = true;
                SWList[i].gameObject.SetActive(true);
                return SWList[i];
            }
        }

        // Added New Slot
        GameObject Obj = NGUITools.AddChild(rootGrid.gameObject, WeaponSlot);
        UIPanel UP = Obj.GetComponent<UIPanel>();
        if (UP)
        {
            // Removes any UIPanel copied from the template, so the clone carries no panel of its
            // own.
            Destroy(UP);
        }
        WeaponExplainSlot GISC = Obj.GetComponent<WeaponExplainSlot>();
        if (GISC != null)
        {
            GISC.isUse = true;
            GISC.gameObject.SetActive(true);
            GISC.m_Type = WeaponExplainSlotType.SettingList;
            SWList.Add(GISC);
        }
        // Is null if the clone has no WeaponExplainSlot; the caller checks for this.
        return GISC;
    }

    /// <summary>
    /// Lists weapons in two passes, those matching the target's ClassKind first and then the rest,
    /// each only when Have is above 0. For example, with ClassKind 2 and rows A (kind 1, Have 1), B
    /// (kind 2, Have 3) and C (kind 2, Have 0), the order is B then A.
    /// </summary>
    public void UpdateSpecialWeaponList()
    {
        ClearList();
        ListData.Clear();

        //////////////////////////////////////////////////
        // CurWeapon
        for (int i = 0; i < Main.st_GameTableManager.m_SWT.Length; ++i)
        {
            SpecialWeaponTable SWT = Main.st_GameTableManager.m_SWT[i];

            // TargetMatchClassKind
            if (SWT.targetJobClassKind != m_TargetCharInvenData.Data.ClassKind)
                continue;

            if (SWT.Have > 0)
            {
                ListData.Add(SWT);
            }
        }
        // OtherClassWeapon
        for (int i = 0; i < Main.st_GameTableManager.m_SWT.Length; ++i)
        {
            SpecialWeaponTable SWT = Main.st_GameTableManager.m_SWT[i];

            // TargetMatchClassKind
            if (SWT.targetJobClassKind == m_TargetCharInvenData.Data.ClassKind)
                continue;

            if (SWT.Have > 0)
            {
                ListData.Add(SWT);
            }
        }

        //////////////////////////////////////////////////
        for (int i = 0; i < ListData.Count; ++i)
        {
            SpecialWeaponTable SWT = ListData[i];
            WeaponExplainSlot WES = GetEmptySlot();
            if (WES != null)
            {
                WES.gameObject.SetActive(true);
                WES.SetData(SWT.Unique);
            }
        }
        // Tells the grid to lay out its children again, since slots were shown or hidden.
        rootGrid.repositionNow = true;
        // Redraws made while the window is open, such as from the RES_ handlers, do not arm the
        // timer.
        if (bOpenWindow == false)
            fTime = 0.1f;
    }

    void Update()
    {
        // Refresh
        fTime -= Time.deltaTime;
        // After the countdown the timer goes back to idle. Alpha is stepped away from 1 and back,
        // and the scroll bar is moved off 0 and back around UpdateScrollbars and UpdatePosition,
        // leaving the list at the top.
        if (fTime < 0)
        {
            fTime = 1000000000;
            scrollPanel.alpha = 0.999f;
            scrollPanel.alpha = 1.0f;

            if(dragScrollView.verticalScrollBar != null)
            dragScrollView.verticalScrollBar.scrollValue = 0.01f;

            if (dragScrollView.verticalScrollBar != null)
                dragScrollView.verticalScrollBar.scrollValue = 0.0f;
            dragScrollView.UpdateScrollbars(true);
            dragScrollView.UpdatePosition();

            if (dragScrollView.verticalScrollBar != null)
                dragScrollView.verticalScrollBar.scrollValue = 0.0f;
        }
    }

    /// <summary>
    /// Value i goes to table row i, so the string needs at least as many '|'-separated values as
    /// m_SWT has rows. For example "0.5|1.2" gives row 0 the value 0.5 and row 1 the value 1.2.
    /// </summary>
    public void LoadWeaponValueServerData(string ValueString) // Server
    {
        if (ValueString == string.Empty)
            return;

        string[] data0 = ValueString.Split('|');
        for (int i = 0; i < Main.st_GameTableManager.m_SWT.Length; ++i)
        {
            SpecialWeaponTable SWT = Main.st_GameTableManager.m_SWT[i];
            if (SWT != null)
            {
                SWT.refreshPercent = float.Parse(data0[i]);
            }
        }
    }
    public void LoadSpecialWeaponStateString(string ValueString) // Server
    {
        if (ValueString == string.Empty)
            return;

        string[] data0 = ValueString.Split(',');
        for (int i = 0; i < Main.st_GameTableManager.m_SWT.Length; ++i)
        {
            SpecialWeaponTable SWT = Main.st_GameTableManager.m_SWT[i];
            if (SWT != null)
            {
                // Empty comma-separated entries leave Have unchanged. For example "3,,1" sets row
                // 0 to 3, keeps row 1 as it was, and sets row 2 to 1.
                if (data0[i] != string.Empty)
                {
                    SWT.Have = int.Parse(data0[i]);
                }
            }
        }
    }
}
