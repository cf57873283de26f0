/*
 * Runs a server-wide chat window where players send lines to a channel and the window polls the
 * battle server for new lines, appending them to a reusable grid. Sending and polling are
 * coroutines that wait until the shared battle connection is idle, post an encrypted form, then
 * receive and parse the reply. The RES_ methods take a result code and an '&'/'`'-separated
 * payload. LastMessageTime and m_ChannelNumber go with each request. InitGUI must run before the
 * open, send and update methods, since they use the widgets it looks up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ServerChatting_Window : MonoBehaviour
{
    GameObject gMain = null;
    /// <summary>
    /// Gates Update, so polling and the delayed scroll run only while this is true; OpenWindow and
    /// CloseWindow set it together with gMain's active state.
    /// </summary>
    public bool m_isVisible = false;

    UIPanel uipanel = null;
    UIReuseScrollView uiresv = null;
    UIReuseGrid uireGrid = null;

    GameObject channeliptbox = null;
    UIInput pInput;
    UIInput channelinputbox;
    /// <summary>
    /// Newest message time seen so far; it is sent with every poll, raised by RES_getserverchat,
    /// and stamped on local notice lines.
    /// </summary>
    long LastMessageTime = 0;
    /// <summary>
    /// Makes InitGUI run once, so repeated calls don't add the submit handlers a second time.
    /// </summary>
    bool init = false;

    /// <summary>
    /// Countdown to scrolling the list to its end; the huge value means "off", and setting it to 1
    /// schedules the scroll one second later.
    /// </summary>
    float fResetScrollTimer = 1000000000.0f;

    List<ClanChatLine> arrChatMessage = new List<ClanChatLine>();
    /// <summary>
    /// Holds only the latest batch to render, because every fetch or channel change clears it
    /// before filling it; UpdateWindow appends it to the grid without clearing the grid.
    /// </summary>
    public List<ChatData> m_ChatList = new List<ChatData>();
    bool first = true;
    /// <summary>
    /// _CheckTimer counts down to the next poll and is refilled from CheckTimer, giving one poll
    /// every 10 seconds while the window is visible.
    /// </summary>
    float _CheckTimer = 10.0f;
    float CheckTimer = 10.0f;
    /// <summary>
    /// 0 is the all-channel view; any other number is a specific channel and selects the other
    /// message template when sending.
    /// </summary>
    public int m_ChannelNumber = 0;
    float fWaitTimer = 0.5f;
    /// <summary>
    /// Looks widgets up by fixed numeric IDs, binds the send, clear, ban and channel buttons by
    /// method name, and hooks Enter on both inputs.
    /// </summary>
    public void InitGUI()
    {
        if (init) return;
        init = true;
        gMain = NGUI_IDManager.FindInID<Transform>(13300).gameObject;
        uiresv = NGUI_IDManager.FindInID<UIReuseScrollView>(13301);
        uipanel = NGUI_IDManager.FindInID<UIPanel>(13301);
        uireGrid = NGUI_IDManager.FindInID<UIReuseGrid>(13302);

        channeliptbox = NGUI_IDManager.FindInID<Transform>(13399).gameObject;
        channeliptbox.SetActive(false);

        pInput = NGUI_IDManager.FindInID<UIInput>(13311);
        NGUI_IDManager.SetButtonEvent(13312, gameObject, "ClickSendMessageBtn");
        NGUI_IDManager.SetButtonEvent(13313, gameObject, "ClickDeleteExistChat");
        NGUI_IDManager.SetButtonEvent(13314, gameObject, "ClickBanChat");
        EventDelegate.Add(pInput.onSubmit, OnSummit);

        channelinputbox = NGUI_IDManager.FindInID<UIInput>(13315);
        EventDelegate.Add(channelinputbox.onSubmit, OnSummitChannel);
        NGUI_IDManager.SetButtonEvent(13316, gameObject, "ClickAllChannel");

    }
    /// <summary>
    /// Returns to channel 0 and shows a single local notice line with UserID "-1" in place of a
    /// player ID; because the list is swapped, only this line is appended to the grid.
    /// </summary>
    public void ClickAllChannel()
    {
        m_ChannelNumber = 0;
        ChatData newData = new ChatData();
        newData.UserID = "-1";
        newData.Time = LastMessageTime;
        string message = string.Format(ErrorList.GetErrorText(269));
        newData.Message = message;
        m_ChatList.Clear();
        m_ChatList.Add(newData);
        UpdateWindow();
    }

    public void OnSummitChannel()
    {
        int channel;
        // Non-numeric input leaves the channel unchanged, while "12" selects channel 12 and the
        // notice shows that number.
        if (!int.TryParse(channelinputbox.value, out channel)) return;
        m_ChannelNumber = channel;
        ChatData newData = new ChatData();
        newData.UserID = "-1";
        newData.Time = LastMessageTime;
        string message = string.Format(ErrorList.GetErrorText(270),m_ChannelNumber);
        newData.Message = message;
        m_ChatList.Clear();
        m_ChatList.Add(newData);
        UpdateWindow();
    }
    /// <summary>
    /// Empties the grid, puts the panel back at its origin with a fixed clip offset, and schedules
    /// the scroll reset one second later.
    /// </summary>
    void ClickDeleteExistChat()
    {
        uireGrid.ClearItem(true);
        fResetScrollTimer = 1.0f;
        uipanel.transform.localPosition = Vector3.zero;
        uipanel.clipOffset = new Vector2(-117, 82);
    }

    public void OnSummit()
    {
        ClickSendMessageBtn();
    }
    void ClickSendMessageBtn()
    {
        // Empty input is ignored; text with banned words, or from a user whose UserPower is below
        // 10000, gets an error box instead of being sent.
        if (pInput.value != string.Empty)
        {
            if (CommonFuctions.isContainBadMent(pInput.value))
            {
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(129));
                return;
            }
            if (Main.st_UserData.m_UserInfo.UserPower < 10000)
            {
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(130));
                return;
            }
            StartCoroutine(REQ_addserverchat(pInput.value));
            // Clearing right away is fine because the coroutine already holds the text as its
            // parameter.
            pInput.value = string.Empty;
        }
    }
    IEnumerator REQ_addserverchat(string Message)
    {
        // Waits in 0.1 s steps while the shared connection is busy, since it keeps a single www
        // field that this request overwrites.
        while (Main.st_PHPServerBattle.isSending())
        {
            yield return new WaitForSeconds(.1f);
        }
        WWWForm form = new WWWForm();
        Dictionary<string, string> temp = new Dictionary<string, string>();
        temp.Add("select", "addserverchat");
        temp.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
        temp.Add("Channel", m_ChannelNumber.ToString());
        string m = string.Empty;
        // Channel 0 uses template 320 (server, name, text); other channels use template 321, which
        // also takes the channel number.
        if (m_ChannelNumber == 0)
        {
            m = string.Format(ErrorList.GetErrorText(320), CommonFuctions.GetServerName(Main.st_UserData.m_ServerIndex), Main.st_UserData.m_UserInfo.m_Name, Message);//Message
        }
        else
        {
            m = string.Format(ErrorList.GetErrorText(321), CommonFuctions.GetServerName(Main.st_UserData.m_ServerIndex), m_ChannelNumber, Main.st_UserData.m_UserInfo.m_Name, Message);//Message
        }
        temp.Add("Message",m);
        // The whole dictionary is encrypted into one "data" form field rather than posted as
        // separate fields.
        form.AddField("data", AES256.GetEncryptString(temp));
        Main.st_PHPServerBattle.www = new WWW(Main.st_PHPServerBattle.m_ServerURL, form);
        Main.st_PHPServerBattle.SentPacket();

        yield return Main.st_PHPServerBattle.www;

        Main.st_PHPServerBattle.ReceivePacket();
        Main.st_PHPServerBattle.ParseDownloadData();
    }

    public string RES_addserverchat(string aResults, string aMsg)
    {
        switch (aResults)
        {
            case "0":
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                    break;
                }
            case "1":
                {
                    // The payload is split but not used; success just starts a fetch so the sent
                    // line shows up.
                    string[] arrPName = aMsg.Split('&');
                    string[][] otherItems = new string[arrPName.Length][];
                    for (int i = 0; i < arrPName.Length; i++)
                    {
                        otherItems[i] = arrPName[i].Split('`');
                    }
                    StartCoroutine("REQ_getserverchat");
                    break;
                }
        }
        return aResults;
    }

    IEnumerator REQ_getserverchat()
    {
        while (Main.st_PHPServerBattle.isSending())
        {
            yield return new WaitForSeconds(.1f);
        }
        WWWForm form = new WWWForm();
        Dictionary<string, string> temp = new Dictionary<string, string>();
        temp.Add("select", "getserverchat");
        temp.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
        temp.Add("LastMessageTime", LastMessageTime.ToString());
        temp.Add("Channel", m_ChannelNumber.ToString());
        form.AddField("data", AES256.GetEncryptString(temp));
        Main.st_PHPServerBattle.www = new WWW(Main.st_PHPServerBattle.m_ServerURL, form);
        Main.st_PHPServerBattle.SentPacket();

        yield return Main.st_PHPServerBattle.www;

        Main.st_PHPServerBattle.ReceivePacket();
        Main.st_PHPServerBattle.ParseDownloadData();
    }

    public string RES_getserverchat(string aResults, string aMsg)
    {
        switch (aResults)
        {
            case "0":
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                    break;
                }
            case "1":
                {
                    // Records are separated by '&' and fields by '`', in the order UserID, Time,
                    // Message.
                    string[] arrPName = aMsg.Split('&');
                    string[][] otherItems = new string[arrPName.Length][];
                    for (int i = 0; i < arrPName.Length; i++)
                    {
                        otherItems[i] = arrPName[i].Split('`');
                    }
                    m_ChatList.Clear();
                    // Starts at Length - 2, which skips the last piece (empty when the reply ends
                    // with '&'), and walks backwards. For example, "a`5`hi&b`7`yo&" splits into
                    // three pieces, so i runs 1 then 0, adding b then a and leaving
                    // LastMessageTime at 7. A reply with no '&' adds nothing but still clears the
                    // list.
                    for (int i = otherItems.Length - 2; i >= 0; i--)
                    {
                        ChatData newdata = new ChatData();
                        newdata.UserID = otherItems[i][0];
                        // A non-numeric time makes long.Parse throw, and a record with fewer than
                        // three fields throws on indexing.
                        newdata.Time = long.Parse(otherItems[i][1]);
                        newdata.Message = otherItems[i][2];
                        m_ChatList.Add(newdata);
                        if (newdata.Time > LastMessageTime)
                        {
                            LastMessageTime = newdata.Time;
                            Main.st_RealtimeChatting_Window.m_LastNorMessageTime = LastMessageTime;
                        }
                    }
                    // Restarting the countdown puts the next automatic poll a full 10 s after this
                    // reply.
                    _CheckTimer = CheckTimer;
                    UpdateWindow();
                    break;
                }
        }
        return aResults;
    }

    public IEnumerator REQ_banchat(string ABan)
    {
        // Ban requests use the layer connection instead of the battle one, so they wait only on
        // that connection.
        while (Main.st_PHPServerLayer.isSending())
        {
            yield return new WaitForSeconds(.1f);
        }
        WWWForm form = new WWWForm();
        Dictionary<string, string> temp = new Dictionary<string, string>();
        temp.Add("select", "banchat");
        temp.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
        temp.Add("BanUserID", ABan);

        form.AddField("data", AES256.GetEncryptString(temp));
        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();

        yield return Main.st_PHPServerLayer.www;

        Main.st_PHPServerLayer.ReceivePacket();
        Main.st_PHPServerLayer.ParseDownloadData();
    }
    
    public string RES_banchat(string aResults, string aMsg)
    {
        switch (aResults)
        {
            case "0":
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                    break;
                }
            case "2":
                {
                    // Result "2" shows a fixed notice and leaves the window open.
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "한번만 가능합니다.");
                    break;
                }
            case "1":
                {
                    string[] arrPName = aMsg.Split('&');
                    string[][] InvitedList = new string[arrPName.Length][];
                    for (int i = 0; i < arrPName.Length; i++)
                    {
                        InvitedList[i] = arrPName[i].Split('`');
                    }
                    // Each record except the last piece shows text 267 and closes the window.
                    for (int i = 0; i < InvitedList.Length - 1; i++)
                    {
                        string message = string.Format(ErrorList.GetErrorText(267));
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, message);
                        CloseWindow();
                    }
                    break;
                }
        }
        return aResults;
    }

    public void OpenWindow()
    {
        // Zero makes the first visible Update poll at once. On the first open a fetch also starts
        // directly, from 86,400 back (one day if the server time counts seconds).
        _CheckTimer = 0.0f;
        if (first)
        {
            first = false;
            // The int cast truncates the value before it is stored in the long field.
            LastMessageTime = (int)(Main.m_CurrentServerTime - 24 * 60 * 60);
            StartCoroutine("REQ_getserverchat");
        }        
        gMain.SetActive(true);
        m_isVisible = true;
    }
    public void CloseWindow()
    {
        gMain.SetActive(false);
        m_isVisible = false;
    }

    /// <summary>
    /// Adds one grid cell per non-null entry, carrying the ChatData as the cell's object. If the
    /// chat window's auto-scroll toggle is on, it also schedules scroll-to-end in 1 s.
    /// </summary>
    public void UpdateWindow()
    {
        for (int i = 0; i < m_ChatList.Count; ++i)
        {
            ChatData cd = m_ChatList[i];
            if (cd == null) continue;
            ItemCellData temp = new ItemCellData();
            temp.m_goCellPrefab = uireGrid.ItemPrefab;
            temp.aObj = cd;
            uireGrid.AddItem(temp, true);
        }
        if (Main.st_ChatWindow.m_AutoScrollToggle.m_isEnable)
        {
            fResetScrollTimer = 1.0f;
        }
    }
    private void Update()
    {
        if (m_isVisible == false) return;
        _CheckTimer -= Time.deltaTime;
        if (_CheckTimer < 0)
        {
            _CheckTimer = CheckTimer;
            StartCoroutine("REQ_getserverchat");
        }
        fResetScrollTimer -= Time.deltaTime;
        if (fResetScrollTimer < 0.0f)
        {
            // Fires once, then parks the timer at the huge value; value 1 moves the vertical bar
            // to its end.
            fResetScrollTimer = 1000000000.0f;
            if (uiresv.verticalScrollBar != null)
            {
                uiresv.verticalScrollBar.value = 1;
            }
            if (uiresv.verticalScrollBar != null)
            {
                uiresv.verticalScrollBar.value = 1;
            }
        }
    }
}
