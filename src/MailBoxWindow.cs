/*
 * Shows the player's mailbox as a pooled list of slots, fetches the mail from the PHP server
 * layer, and claims rewards one at a time or all at once. OpenWindow starts REQ_GetMailList, and
 * RES_GetMailList then rebuilds m_MailList from the reply string and calls UpdateWindow.
 * UpdateWindow fills the slots and arms a short timer that Update uses for a one-off panel and
 * scroll-bar refresh. Claims go through REQ_GetMailBoxReward, and RES_GetMailBoxReward writes the
 * returned currency totals, drops the claimed entries with RemoveMail and redraws. InitGUI must
 * run before any method that touches a widget, because all widget fields are filled there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MailBoxWindow : MonoBehaviour {
    NGUI_MyPanelManager m_MyPanel;
    public bool m_isVisible = false;
    UIScrollView m_ScrollView;
    UIPanel m_Panel;
    UIGrid m_Grid;
    GameObject m_SlotPrefab;
    /// <summary>
    /// Holds the current mail entries in reply order. RES_GetMailList replaces the whole list and
    /// RemoveMail shrinks it, while UpdateWindow, the badge count and the claim-all string all read
    /// it.
    /// </summary>
    public List<MailBoxData> m_MailList = new List<MailBoxData>();

    bool m_bInitGUI = false;

    /// <summary>
    /// Pool of every slot created so far. Slots are hidden and reused rather than destroyed, and
    /// m_isActive marks the ones in use.
    /// </summary>
    List<MailBoxListSlot> m_SlotList = new List<MailBoxListSlot>();

    UILabel m_LobbyNoticeCntLabel;
    GameObject m_LobbyNoticeIconRoot;

    /// <summary>
    /// Countdown for the delayed refresh in Update. The huge value means idle, and UpdateWindow
    /// sets it to 0.1 to schedule exactly one run.
    /// </summary>
    float m_fUpdateTime = 999999999.0f;
    public void InitGUI()
    {
        // This guard makes the widget lookups and button bindings happen only once, even if
        // InitGUI is called again.
        if (m_bInitGUI == true)
            return;

        m_bInitGUI = true;

        m_MyPanel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(3200);

	    m_ScrollView = NGUI_IDManager.FindInID<UIScrollView>(3205);
        m_Panel = NGUI_IDManager.FindInID<UIPanel>(3205);
        m_Grid = NGUI_IDManager.FindInID<UIGrid>(3206);
        m_SlotPrefab = NGUI_IDManager.FindInID<Transform>(3299).gameObject;
        // The template row is hidden, so clones made from it in GetEmptySlot start inactive and
        // must be switched on.
        m_SlotPrefab.SetActive(false);

        // The handlers are passed as method-name strings, so they must keep matching the method
        // names below.
        NGUI_IDManager.SetButtonEvent(3204, this.gameObject, "CloseWindow");
        NGUI_IDManager.SetButtonEvent(3207, this.gameObject, "ClickAllGet");

        m_LobbyNoticeCntLabel = NGUI_IDManager.FindInID<UILabel>(3208);
        m_LobbyNoticeIconRoot = NGUI_IDManager.FindInID<Transform>(3209).gameObject;
    }

    public void UpdateLobbyNoticeCnt()
    {
        // The badge counts every entry, including "Mail" entries that claim-all leaves out. With
        // an empty list the badge is hidden and its label keeps its old text.
        if (m_MailList.Count <= 0)
        {
            m_LobbyNoticeIconRoot.SetActive(false);
            return;
        }

        m_LobbyNoticeCntLabel.text = string.Format("{0}", m_MailList.Count);
        m_LobbyNoticeIconRoot.SetActive(true);
    }

    /// <summary>
    /// Builds the comma list of indexes that claim-all sends, leaving out entries of type "Mail".
    /// Each included WinPvP, AzitReward or PasswordChestReward entry also adds one to its
    /// achievement counter here, before the server has answered. Every call therefore counts those
    /// entries again.
    /// </summary>
    public string GetMailUniqueIndexArrayString()
    {
        string _Value = string.Empty;
        for (int i = 0; i < m_MailList.Count; ++i)
        {
            if (m_MailList[i].MailBoxType == "Mail")
                continue;

            // A comma goes only between claimable entries, so a skipped "Mail" leaves none behind;
            // for types A, B, Mail with indexes 4, 7, 9 the result is "4,7".
            if (_Value.Length > 0)
                _Value += ",";
            _Value += m_MailList[i].MailUniqueIndex.ToString();

            if (m_MailList[i].MailBoxType == "WinPvP")
                Main.st_AchievementListWindow.AddAchievementCnt((int)AchievementType.GetPvpReward, 1);
            if (m_MailList[i].MailBoxType == "AzitReward")
                Main.st_AchievementListWindow.AddAchievementCnt((int)AchievementType.GetAzitReward, 1);
            if (m_MailList[i].MailBoxType == "PasswordChestReward")
                Main.st_AchievementListWindow.AddAchievementCnt((int)AchievementType.Get_Password_Reward, 1);
        }

        return _Value;
    }

    void ClickAllGet()
    {
        // With an empty list nothing is sent. If every entry is "Mail", the request still goes out
        // with an empty index string.
        if (m_MailList.Count <= 0)
            return;

        string _IndexArrayStr = GetMailUniqueIndexArrayString();

        StartCoroutine(REQ_GetMailBoxReward(_IndexArrayStr));
    }

    /// <summary>
    /// Claims a single entry. The achievement count for its type is added at once, as claim-all
    /// does, and the request carries only this entry's index.
    /// </summary>
    public void ClickGetRewardBtn(MailBoxData getObj)
    {
        if (getObj.MailBoxType == "WinPvP")
            Main.st_AchievementListWindow.AddAchievementCnt((int)AchievementType.GetPvpReward,1);
        if (getObj.MailBoxType == "AzitReward")
            Main.st_AchievementListWindow.AddAchievementCnt((int)AchievementType.GetAzitReward,1);
        if (getObj.MailBoxType == "PasswordChestReward")
            Main.st_AchievementListWindow.AddAchievementCnt((int)AchievementType.Get_Password_Reward, 1);

        StartCoroutine(REQ_GetMailBoxReward(getObj.MailUniqueIndex.ToString()));
    }

    /// <summary>
    /// Takes the comma list from a reward reply and removes the first entry whose MailUniqueIndex
    /// matches each key; keys not in the list are ignored. int.Parse throws on an empty or
    /// non-numeric piece, so "3,,5" removes 3 and then fails on the empty middle key.
    /// </summary>
    public void RemoveMail(string _UniqueArrayStr)
    {
        string[] uniqueKeys = _UniqueArrayStr.Split(',');

        for (int i = 0; i < uniqueKeys.Length; ++i)
        {
            int _Key = int.Parse(uniqueKeys[i]);

            MailBoxData _Obj = m_MailList.Find((MailBoxData obj) => { return obj.MailUniqueIndex == _Key; });
            if (_Obj != null)
                m_MailList.Remove(_Obj);
        }
    }

    public void OpenWindow()
        
    {
   
 // OpenWindow does not call UpdateWindow itself, so the panel opens with the slots as they were
 // last drawn.
 StartCoroutine("REQ_GetMailList");

        m_MyPanel.BringIn();
        m_isVisible = true;
    }

    public void CloseWindow()
    {
        m_MyPanel.Dismiss();
        m_isVisible = false;
    }
	
    /// <summary>
    /// Hides every active slot but keeps it in the pool, so GetEmptySlot can hand it out again.
    /// </summary>
    void ClearList()
    {
        for (int i = 0; i < m_SlotList.Count; ++i)
        {
            if (m_SlotList[i].m_isActive)
            {
                m_SlotList[i].m_isActive = false;
                m_SlotList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the first hidden pooled slot, or clones the template under the grid when all slots
    /// are in use. Any UIPanel on the clone is destroyed so its widgets fall under the scroll
    /// view's panel. A clone with no MailBoxListSlot comes back as null and is not pooled, but its
    /// GameObject stays under the grid.
    /// </summary>
    MailBoxListSlot GetEmptySlot()
    {
        for (int i = 0; i < m_SlotList.Count; ++i)
        {
            if (!m_SlotList[i].m_isActive)
            {
                m_SlotList[i].m_isActive = true;
                m_SlotList[i].gameObject.SetActive(true);
                return m_SlotList[i];
            }
        }

        GameObject _NewObj = NGUITools.AddChild(m_Grid.gameObject, m_SlotPrefab);
        UIPanel _Panel = _NewObj.GetComponent<UIPanel>();
        if (_Panel)
            GameObject.Destroy(_Panel);

        MailBoxListSlot _Slot = _NewObj.GetComponent<MailBoxListSlot>();
        if (_Slot != null)
        {
            _Slot.m_isActive = true;
            _Slot.gameObject.SetActive(true);
            m_SlotList.Add(_Slot);
        }

        return _Slot;
    }

    /// <summary>
    /// Redraws from m_MailList. It hides all slots, gives one slot to each entry in list order,
    /// asks the grid to reposition, arms the 0.1 s refresh and updates the lobby badge.
    /// </summary>
    public void UpdateWindow()
    {
        ClearList();

        for (int i = 0; i < m_MailList.Count; ++i)
        {
            MailBoxData _Obj = m_MailList[i];
            MailBoxListSlot _ListSlot = GetEmptySlot();

            if (_ListSlot != null)
            {
                _ListSlot.gameObject.SetActive(true);
                _ListSlot.SetData(_Obj);
            }
        }

        // The grid applies repositionNow on its own update, and the 0.1 s timer lets Update adjust
        // the scroll bars after that.
        m_Grid.repositionNow = true;

        m_fUpdateTime = 0.1f;

        UpdateLobbyNoticeCnt();
    }

    void Update()
    {
        // The block below runs once, 0.1 s after UpdateWindow, and then parks the timer at the
        // huge value again. It changes the panel alpha and restores it so the panel sees a change,
        // moves the scroll bar off 0 and back, lets the scroll view recompute its bars and
        // position, and ends at scroll value 0.
        m_fUpdateTime -= Time.deltaTime;

        if (m_fUpdateTime < 0)
        {
            m_fUpdateTime = 999999999.0f;

            m_Panel.alpha = 0.999f;
            m_Panel.alpha = 1f;

            if (m_ScrollView.verticalScrollBar != null)
                m_ScrollView.verticalScrollBar.scrollValue = 0.01f;
            if (m_ScrollView.verticalScrollBar != null)
                m_ScrollView.verticalScrollBar.scrollValue = 0;

            m_ScrollView.UpdateScrollbars(true);
            m_ScrollView.UpdatePosition();

            if (m_ScrollView.verticalScrollBar != null)
                m_ScrollView.verticalScrollBar.scrollValue = 0f;
        }
    }

    /// <summary>
    /// 메일 리스트 요청
    /// </summary>
    public IEnumerator REQ_GetMailList()
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> dataWrite = new Dictionary<string, string>();

        // PHPServerLayer keeps a single shared www, so this polls every 0.1 s until no other
        // request is in flight before it builds and sends its own.
        while (Main.st_PHPServerLayer.isSending() == true)
            yield return new WaitForSeconds(0.1f);

        dataWrite.Add("select", "getmaillist");
        dataWrite.Add("UserID", Main.st_UserData.m_UserInfo.USERID);
        // All fields are encrypted together into the one "data" POST field.
        form.AddField("data", AES256.GetEncryptString(dataWrite));

        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();

        yield return Main.st_PHPServerLayer.www;

        Main.st_PHPServerLayer.ReceivePacket();
        if (Main.st_PHPServerLayer.ParseDownloadData() == "1")
        { 
        }
    }

    /// <summary>
    /// Maps the reply code to a case. "0" shows an empty message, "2" does nothing and "1" loads
    /// the list; any other code matches no case.
    /// </summary>
    static Dictionary<string, int> dnRESstrings = new Dictionary<string, int>()
    {
		{"0", 0},
		{"2", 1},
		{"1", 2}
    };

    /// <summary>
    /// The reply value holds records separated by '&amp;', each with eight '`'-separated fields:
    /// id, date, text, type, custom index, custom count, unique index and value string. The loop
    /// stops at Length - 1, so the segment after the last '&amp;' is skipped and "a..&amp;b..&amp;"
    /// gives two entries. A value with no '&amp;' leaves the list empty, and int.Parse throws on a
    /// non-numeric field 4, 5 or 6.
    /// </summary>
    public string RES_GetMailList(string _Result, string _Value)
    {
        switch (dnRESstrings.ContainsKey(_Result) ? dnRESstrings[_Result] : -1)
        {
            case 0:
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                break;
            case 1:
                break;
            case 2:
                {
                    string[] _ItemValue = _Value.Split('&');
                    string[][] _ItemArray = new string[_ItemValue.Length][];

                    for (int i = 0; i < _ItemValue.Length; ++i)
                        _ItemArray[i] = _ItemValue[i].Split('`');

                    // The old list is cleared before parsing, so a record that throws leaves the
                    // list only partly filled.
                    m_MailList.Clear();
                    for (int i = 0; i < _ItemArray.Length - 1; ++i)
                    {
                        MailBoxData _mbdata = new MailBoxData();

                        _mbdata.mailID = _ItemArray[i][0];
                        _mbdata.DateTime = _ItemArray[i][1];
                        _mbdata.MailBoxText = _ItemArray[i][2];
                        _mbdata.MailBoxType = _ItemArray[i][3];
                        _mbdata.CustomIndex = int.Parse(_ItemArray[i][4]);
                        _mbdata.CustomCnt = int.Parse(_ItemArray[i][5]);
                        _mbdata.MailUniqueIndex = int.Parse(_ItemArray[i][6]);
                        _mbdata.sMailBoxValue = _ItemArray[i][7];

                        m_MailList.Add(_mbdata);
                    }

                    UpdateWindow();
                }
                break;
        }
        return _Result;
    }

    /// <summary>
    /// 메일 보상 수령 요청
    /// </summary>
    IEnumerator REQ_GetMailBoxReward(string _MailUniqueIndexArray)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> dataWrite = new Dictionary<string, string>();

        while (Main.st_PHPServerLayer.isSending() == true)
            yield return new WaitForSeconds(0.1f);

        dataWrite.Add("select", "getmailboxreward");
        dataWrite.Add("UserID", Main.st_UserData.m_UserInfo.USERID);
        dataWrite.Add("MailUniqueIndexArray", _MailUniqueIndexArray);
        form.AddField("data", AES256.GetEncryptString(dataWrite));

        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();

        yield return Main.st_PHPServerLayer.www;

        Main.st_PHPServerLayer.ReceivePacket();
        if (Main.st_PHPServerLayer.ParseDownloadData() == "1")
        {
        }
    }

    /// <summary>
    /// Uses the same code mapping as dnRESstrings; here "1" applies the rewards.
    /// </summary>
    static Dictionary<string, int> doRESstrings = new Dictionary<string, int>()
    {
		{"0", 0},
		{"2", 1},
		{"1", 2}
    };

    /// <summary>
    /// From field 1 on, each record carries the jewel, medal, gold and raid-ticket totals and then
    /// the comma list of claimed mail indexes; field 0 is not read. SetValue replaces the totals
    /// rather than adding to them. The window is redrawn after each record, and the segment after
    /// the last '&amp;' is skipped.
    /// </summary>
    public string RES_GetMailBoxReward(string _Result, string _Value)
    {
        switch (doRESstrings.ContainsKey(_Result) ? doRESstrings[_Result] : -1)
        {
            case 0:
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                break;
            case 1:
                break;
            case 2:
                {
                    string[] _ItemValue = _Value.Split('&');
                    string[][] _ItemArray = new string[_ItemValue.Length][];

                    for (int i = 0; i < _ItemValue.Length; ++i)
                        _ItemArray[i] = _ItemValue[i].Split('`');

                    for (int i = 0; i < _ItemArray.Length - 1; ++i)
                    {
                        int _Jewel = int.Parse(_ItemArray[i][1]);
                        int _Medal = int.Parse(_ItemArray[i][2]);
                        long _Gold = long.Parse(_ItemArray[i][3]);
                        // 월드보스 입장권
                        long _RaidTicket = long.Parse(_ItemArray[i][4]);                                               
                        string _RemoveMailStr = _ItemArray[i][5];
                        Main.st_UserData.m_JewelController.SetValue(_Jewel);
                        Main.st_UserData.m_GoldController.SetValue(_Gold);
                        Main.st_UserData.m_MedalController.SetValue(_Medal);
                        Main.st_UserData.m_RaidTicketController.SetValue(_RaidTicket);
                        // RemoveMail runs before UpdateWindow so that the redraw and the badge
                        // leave out the claimed entries.
                        RemoveMail(_RemoveMailStr);
                        UpdateWindow();
                    }
                }
                break;
        }
        return _Result;
    }
}
