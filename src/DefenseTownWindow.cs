/*
 * Drives the raid boss list window: it binds NGUI widgets by numeric ID, fills a pooled list of
 * boss slots from the raid boss table, and exchanges encrypted requests with the PHP server layer
 * to load, start, end and reset raids. Each REQ_ coroutine waits until the shared server layer is
 * idle, posts its form and parses the reply. The matching RES_ method maps the result code to an
 * action and, on success, splits msgCode into records that update user data, the friend list
 * window and the battle manager. The chosen boss in m_CurRaidBossTable must be set before a raid
 * is started or ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class DefenseTownWindow : MonoBehaviour
{
    /// <summary>
    /// Set in InitGUI and used to show and hide the window; OpenWindow and CloseWindow need InitGUI
    /// to have run first.
    /// </summary>
    private NGUI_MyPanelManager m_ScriptPanelManager;
    public bool m_isVisible;
    private UIPanel m_ScrollViewPanel;
    private UIScrollView m_ScrollView;
    private UIGrid m_ScrollGrid;
    /// <summary>
    /// Hidden template object that GetEmptySlot clones for each new list slot.
    /// </summary>
    private GameObject m_Slot;
    private bool isInitGUI;
    private StageStateTable m_StageState;
    public RaidBossTable m_CurRaidBossTable;
    /// <summary>
    /// The four result maps are static and built lazily on first use, so every instance shares one
    /// map per response type.
    /// </summary>
    private static Dictionary<string, int> m_RaidInfoResultMap;
    private static Dictionary<string, int> m_StartRaidResultMap;
    private static Dictionary<string, int> m_EndRaidResultMap;
    private static Dictionary<string, int> m_ResetRaidResultMap;
    /// <summary>
    /// Pool of slot instances; m_isUsed marks which ones are currently bound to a boss entry.
    /// </summary>
    private List<RaidListSlot> m_Slots = new List<RaidListSlot>();
    /// <summary>
    /// A huge value acts as "disarmed": Update only does the scroll refresh once this countdown
    /// drops below zero, and UpdateBossList arms it with 0.1 seconds.
    /// </summary>
    private float m_ScrollDelayTime = 1000000000;
    /// <summary>
    /// One object reused for every raid result; RES_EndRaid overwrites its fields and passes it to
    /// the result window.
    /// </summary>
    private DefenseTowerBossData m_DefenseTowerBossData = new DefenseTowerBossData();
    public List<FriendData> m_CurPartyFriendList = new List<FriendData>();
    /// <summary>
    /// Holds the two-digit day of month from the last raid info request; "-1" never matches a "dd"
    /// string, so the first OpenWindow always asks the server.
    /// </summary>
    private string m_CurTodayStr = "-1";

    public DefenseTownWindow()
    {
    }

    public void InitGUI()
    {
        // Guards against binding button events and looking up widgets twice.
        if (isInitGUI)
        {
            return;
        }

        isInitGUI = true;
        m_ScriptPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(7600);
        NGUI_IDManager.SetButtonEvent(7603, gameObject, "CloseWindow");
        m_ScrollView = NGUI_IDManager.FindInID<UIScrollView>(7605);
        m_ScrollViewPanel = NGUI_IDManager.FindInID<UIPanel>(7605);
        m_ScrollGrid = NGUI_IDManager.FindInID<UIGrid>(7606);
        NGUI_IDManager.SetButtonEvent(7607, gameObject, "ClickResetRaid");
        // The slot template is a child of the scroll grid and is only used as a clone source.
        m_Slot = NGUI_IDManager.FindInID<Transform>(7699).gameObject;
        // Slot 떼어내기
        m_Slot.SetActive(false);
    }

    private void ClickResetRaid()
    {
        // Only queues a confirmation box of type ResetRaid, with the number formatted into error
        // text 315; no server request is sent here.
        var errortext = string.Format(ErrorList.GetErrorText(315), 1000);
        Main.st_MessageBoxManager.Add_Message(GameMessageType.ResetRaid, errortext);
    }

    public void ClickOpenFriendListWindow(RaidBossTable a)
    {
        // Remembers the boss for OpenRaidStage, REQ_StartRaid and REQ_EndRaid, which all read
        // m_CurRaidBossTable.
        m_CurRaidBossTable = a;
        Main.st_RaidFriendListWindow.OpenWindow();
    }

    private void OpenRaidStage()
    {
        Main.st_Stage.m_StageType = StageType.Raid;
        var stageStateTable = new StageStateTable();
        stageStateTable.stage_index1 = 999;
        stageStateTable.stage_index2 = 999;
        stageStateTable.m_TowerKind = m_CurRaidBossTable.boos_table_index;
        // The boss image is chosen by using the user's current raid level as an index into
        // icon_resources, so that level must be within the array's range.
        stageStateTable.stage_boss_img = m_CurRaidBossTable.icon_resources[Main.st_UserData.m_CurRaidLevel];
        Main.st_Stage.OpenStage(stageStateTable);
    }

    public void ClickEnterBattle()
    {
        // Runs the request on the shared Main.st_DefenseTownWindow instance, so m_CurRaidBossTable
        // is read from that instance.
        StartCoroutine(Main.st_DefenseTownWindow.REQ_StartRaid());
    }

    public void OpenWindow()
    {
        // Only the day of month is compared, so the raid info is fetched at most once per distinct
        // day string while the window is reopened.
        var txt = DateTime.Now.ToString("dd");
        if (m_CurTodayStr != txt)
        {
            m_CurTodayStr = txt;
            StartCoroutine(REQ_RaidInfo());
        }

        // The list is rebuilt from local data straight away; the reply to REQ_RaidInfo refreshes
        // it again later through RES_RaidInfo.
        UpdateWindow();
        Main.st_googleAnalytics.LogScreen("RaidWindow");
        m_ScriptPanelManager.BringIn();
        m_isVisible = true;
        Main.st_OptionWindow.ShowTutorialTalk(TutorialType.RAID, false);
    }

    public void CloseWindow()
    {
        m_ScriptPanelManager.Dismiss();
        m_isVisible = false;
    }

    /// <summary>
    /// Hides every pooled slot without destroying it, so GetEmptySlot can reuse them in order.
    /// </summary>
    private void ClearList()
    {
        for (var i = 0; i < m_Slots.Count; i++)
        {
            m_Slots[i].m_isUsed = false;
            m_Slots[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first unused pooled slot, marking it used and active; when all are in use it
    /// clones the template into the grid and adds the clone to the pool.
    /// </summary>
    private RaidListSlot GetEmptySlot()
    {
        for (var i = 0; i < m_Slots.Count; i++)
        {
            if (!m_Slots[i].m_isUsed)
            {
                m_Slots[i].m_isUsed = true;
                m_Slots[i].gameObject.SetActive(true);
                return m_Slots[i];
            }
        }

        // 없으면 새로 만든다.
        var obj = NGUITools.AddChild(m_ScrollGrid.gameObject, m_Slot);
        var panCom = obj.GetComponent<UIPanel>();
        if (panCom)
        {
            // The clone does not keep the template's own UIPanel component.
            Destroy(panCom);
        }

        var slotCom = obj.GetComponent<RaidListSlot>();
        if (slotCom != null)
        {
            slotCom.m_isUsed = true;
            slotCom.gameObject.SetActive(true);
            m_Slots.Add(slotCom);
        }

        // Returns null if the clone has no RaidListSlot, which is why callers check for null.
        return slotCom;
    }

    /// <summary>
    /// Rebuilds the list in raid boss table order with one slot per non-null entry, then asks the
    /// grid to reposition and arms the delayed scroll refresh in Update.
    /// </summary>
    public void UpdateBossList()
    {
        ClearList();
        for (var i = 0; i < Main.st_GameTableManager.m_RBT.Length; i++)
        {
            var rai_tem = Main.st_GameTableManager.m_RBT[i];
            if (rai_tem == null)
            {
                continue;
            }

            var slot = GetEmptySlot();
            if (slot != null)
            {
                slot.gameObject.SetActive(true);
                slot.SetData(rai_tem);
            }
        }

        m_ScrollGrid.repositionNow = true;
        m_ScrollDelayTime = 0.1f;
    }

    public void UpdateWindow()
    {
        UpdateBossList();
    }

    private void Update()
    {
        // Counts down every frame; with the disarmed value it stays far above zero.
        m_ScrollDelayTime -= Time.deltaTime;
        if (m_ScrollDelayTime < 0f)
        {
            // Disarms again at once so the refresh below runs once per UpdateBossList.
            m_ScrollDelayTime = 1000000000;
            // 스크롤 뷰
            m_ScrollViewPanel.alpha = 0.999f;
            m_ScrollViewPanel.alpha = 1.0f;
            if (m_ScrollView.verticalScrollBar != null)
            {
                // Moving the bar to 0.01 before 0 makes the value actually change, even when it
                // was already 0.
                m_ScrollView.verticalScrollBar.value = 0.01f;
            }

            if (m_ScrollView.verticalScrollBar != null)
            {
                m_ScrollView.verticalScrollBar.value = 0f;
            }

            m_ScrollView.UpdateScrollbars(true);
            m_ScrollView.UpdatePosition();
            if (m_ScrollView.verticalScrollBar != null)
            {
                // Sets the bar to 0 again after the scroll view recalculates, leaving the list
                // scrolled to its start.
                m_ScrollView.verticalScrollBar.value = 0f;
            }
        }
    }

    /// <summary>
    /// Takes a comma-separated list whose position i matches raid boss table index i; entries for
    /// null table rows are still consumed, and empty entries keep the old clear_state. For example,
    /// "1,,2" sets index 0 to 1, leaves index 1 unchanged and sets index 2 to 2. The list must have
    /// at least as many entries as the table, otherwise sp[i] throws.
    /// </summary>
    public void UpdateRaidCurClearState(string value)
    {
        var sp = value.Split(',');
        for (var i = 0; i < Main.st_GameTableManager.m_RBT.Length; i++)
        {
            var rai_tem = Main.st_GameTableManager.m_RBT[i];
            if (rai_tem == null)
            {
                continue;
            }

            if (sp[i].Length < 1)
            {
                continue;
            }

            rai_tem.clear_state = int.Parse(sp[i]);
        }
    }

    /// <summary>
    /// Sets clear_state to 0 for every non-null boss entry; RES_resetraid calls it before redrawing
    /// the list.
    /// </summary>
    public void ResetRaidCurClearState()
    {
        for (var i = 0; i < Main.st_GameTableManager.m_RBT.Length; i++)
        {
            var rai_tem = Main.st_GameTableManager.m_RBT[i];
            if (rai_tem == null)
            {
                continue;
            }

            rai_tem.clear_state = 0;
        }
    }

    #region /////////////////////////////////////////// DB

    private IEnumerator REQ_RaidInfo()
    {
        // The server layer has a single www field, so each request polls every 0.1 seconds until
        // any earlier request has finished.
        while (Main.st_PHPServerLayer.isSending())
        {
            yield return new WaitForSeconds(0.1f);
        }

        var form = new WWWForm();
        var item = new Dictionary<string, string>();
        item.Add("select", "raidinfo");
        item.Add("UserID", Main.st_UserData.m_UserInfo.user_id);
        // The request fields are packed into one dictionary and sent encrypted as the single
        // "data" form field.
        form.AddField("data", AES256.GetEncryptString(item));
        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        Main.st_PHPServerLayer.ReceivePacket();
        var resultCode = Main.st_PHPServerLayer.ParseDownloadData();
        if (resultCode == "1")
        {
        }
    }

    /// <summary>
    /// Result code "0" shows an empty normal message, "2" does nothing, "1" parses msgCode, and
    /// unknown or null codes are ignored; the code is always returned unchanged.
    /// </summary>
    public string RES_RaidInfo(string resultCode, string msgCode)
    {
        if (resultCode != null)
        {
            if (m_RaidInfoResultMap == null)
            {
                var dictionary = new Dictionary<string, int>(3);
                dictionary.Add("0", 0);
                dictionary.Add("2", 1);
                dictionary.Add("1", 2);
                m_RaidInfoResultMap = dictionary;
            }

            int num;
            if (m_RaidInfoResultMap.TryGetValue(resultCode, out num))
            {
                switch (num)
                {
                    case 0:
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                        break;
                    case 1:
                        break;
                    case 2:
                        // 파티 멤버 
                        var st = msgCode.Split('&');
                        var array = new string[st.Length][];
                        for (var j = 0; j < st.Length; j++)
                        {
                            array[j] = st[j].Split('`');
                        }

                        // The last split element is skipped, so msgCode is expected to end with
                        // '&'. For example, "x`A`1,0&" splits into ["x`A`1,0", ""] and only the
                        // first record is processed.
                        for (var i = 0; i < array.Length - 1; i++)
                        {
                            Main.st_RaidFriendListWindow.UpdateRaidUsedFriendList(array[i][1]);
                            Main.st_DefenseTownWindow.UpdateRaidCurClearState(array[i][2]);
                        }

                        // Redraws the boss slots so they show the clear states just received.
                        Main.st_DefenseTownWindow.UpdateWindow();
                        break;
                }
            }
        }

        return resultCode;
    }

    public IEnumerator REQ_StartRaid()
    {
        while (Main.st_PHPServerLayer.isSending())
        {
            yield return new WaitForSeconds(0.1f);
        }

        var form = new WWWForm();
        var item = new Dictionary<string, string>();
        item.Add("select", "startraid");
        item.Add("UserID", Main.st_UserData.m_UserInfo.user_id);
        // The start count is sent along with the boss index and the selected friends, and the
        // server reply carries back the new start count.
        item.Add("StageStartCnt", Main.st_UserData.m_UserInfo.stage_start_cnt.ToString());
        item.Add("RaidBossIndex", m_CurRaidBossTable.boss_index.ToString());
        item.Add("UsedFriendList", Main.st_RaidFriendListWindow.GetCurUsedFriendListString());
        form.AddField("data", AES256.GetEncryptString(item));
        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        Main.st_PHPServerLayer.ReceivePacket();
        if (Main.st_PHPServerLayer.ParseDownloadData() == "1")
        {
        }
    }

    /// <summary>
    /// Uses the same result-code mapping as RES_RaidInfo; on "1" it applies the server's start
    /// data, rebuilds the battle groups from the selected friends, then opens the raid stage and
    /// closes this window.
    /// </summary>
    public string RES_StartRaid(string resultCode, string msgCode)
    {
        if (resultCode != null)
        {
            if (m_StartRaidResultMap == null)
            {
                var dictionary = new Dictionary<string, int>(3);
                dictionary.Add("0", 0);
                dictionary.Add("2", 1);
                dictionary.Add("1", 2);
                m_StartRaidResultMap = dictionary;
            }

            int num;
            if (m_StartRaidResultMap.TryGetValue(resultCode, out num))
            {
                switch (num)
                {
                    case 0:
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                        break;
                    case 1:
                        break;
                    case 2:
                        var st = msgCode.Split('&');
                        var array = new string[st.Length][];
                        for (var j = 0; j < st.Length; j++)
                        {
                            array[j] = st[j].Split('`');
                        }

                        for (var i = 0; i < array.Length - 1; i++)
                        {
                            Main.st_Stage.m_StageType = StageType.Raid;
                            // Record fields: 1 is the new stage start count, 2 the used friend
                            // list, 3 the raid ticket count.
                            Main.st_UserData.m_UserInfo.stage_start_cnt = int.Parse(array[i][1]);
                            Main.st_RaidFriendListWindow.UpdateRaidUsedFriendList(array[i][2]);
                            var raidTicket = int.Parse(array[i][3]);
                            Main.st_UserData.m_RaidTicketController.SetValue(raidTicket);
                            // 대전 초기화 데이터
                            var serverStageStartInfo = new ServerStageStartInfo();
                            serverStageStartInfo.m_PrisonNum = 0;
                            serverStageStartInfo.m_PrisonNumTownBoss[0] = -1;
                            serverStageStartInfo.m_PrisonNumTownBoss[1] = -1;
                            serverStageStartInfo.m_PrisonNumTownBoss[2] = -1;
                            serverStageStartInfo.isBossDungeon = 0;
                            serverStageStartInfo.isAutoInactive = 0;
                            Main.st_BattleManager.SetServerStageStartInfo(serverStageStartInfo);
                        }

                        // Groups are cleared first so that only the currently selected friends end
                        // up as battle groups.
                        Main.st_BattleManager.ResetGroupInfo();
                        // 파티
                        for (var k = 0; k < Main.st_RaidFriendListWindow.m_SelectedFriendList.Count; k++)
                        {
                            var fd = Main.st_RaidFriendListWindow.m_SelectedFriendList[k];
                            var fd_UserName = fd.user_name;
                            var fd_PlayerLv = (int)fd.player_lv;
                            var fd_TeamLv = fd.party_point;
                            var fd_GuildName = fd.guild_name;
                            var fd_PvpTier = fd.tier_lv;
                            var fd_BestUnit = fd.representation_unit_no;
                            var unit_inven_array = new CharInvenData[4];
                            // The party list holds one character per '|' part; parts of length 0
                            // or 1 are skipped.
                            var st2 = fd.party_char_index_list.Split('|');
                            for (var j = 0; j < st2.Length; j++)
                            {
                                if (st2[j].Length > 1)
                                {
                                    var st3 = st2[j].Split(',');
                                    var tChar = new CharInvenData();
                                    tChar.char_index = int.Parse(st3[0]);
                                    tChar.char_id = int.Parse(st3[1]);
                                    tChar.count = int.Parse(st3[2]);
                                    tChar.char_lv = int.Parse(st3[3]);
                                    // Optional fields come in blocks: more than 4 fields needs
                                    // indices 4 to 11 for items and runes, more than 12 needs 12
                                    // to 16 for skill levels, and 17, 18 and 19 are single extras.
                                    // For example, "5,1001,1,30" sets only index, id, count and
                                    // level.
                                    if (st3.Length > 4)
                                    {
                                        tChar.eq_items[0] = int.Parse(st3[4]);
                                        tChar.eq_items[1] = int.Parse(st3[5]);
                                        tChar.eq_items[2] = int.Parse(st3[6]);
                                        tChar.eq_items[3] = int.Parse(st3[7]);
                                        tChar.eq_runes[0] = int.Parse(st3[8]);
                                        tChar.eq_runes[1] = int.Parse(st3[9]);
                                        tChar.eq_runes[2] = int.Parse(st3[10]);
                                        tChar.eq_runes[3] = int.Parse(st3[11]);
                                    }

                                    if (st3.Length > 12)
                                    {
                                        tChar.skils_lv[0] = int.Parse(st3[12]);
                                        tChar.skils_lv[1] = int.Parse(st3[13]);
                                        tChar.skils_lv[2] = int.Parse(st3[14]);
                                        tChar.skils_lv[3] = int.Parse(st3[15]);
                                        tChar.skils_lv[4] = int.Parse(st3[16]);
                                    }

                                    if (st3.Length > 17)
                                    {
                                        tChar.m_evolution = int.Parse(st3[17]);
                                    }

                                    if (st3.Length > 18)
                                    {
                                        tChar.m_ExtraIndex = int.Parse(st3[18]);
                                    }

                                    if (st3.Length > 19)
                                    {
                                        tChar.m_CurRuneSlotCnt = int.Parse(st3[19]);
                                    }

                                    tChar.m_ChT = Main.st_GameTableManager.Find_CHT_Table((int)tChar.char_id);
                                    // The battle manager decides the character's position from its
                                    // index and the friend's unique number array; results outside
                                    // 0 to 3 are dropped, and positions not filled stay null.
                                    var npcx = Main.st_BattleManager.GetSelectCurCharSortIndex((int)tChar.char_index,
                                        fd.m_CharUniqueNumberArray);
                                    if (npcx >= 0 && npcx < 4)
                                    {
                                        unit_inven_array[npcx] = tChar;
                                    }
                                }
                            }

                            // Group numbers start at 1, because k starts at 0.
                            Main.st_BattleManager.SetGroupInfo(true, k + 1, unit_inven_array, fd_TeamLv, fd_UserName,
                                fd_PlayerLv, fd_GuildName, fd_PvpTier, fd_BestUnit);
                        }

                        // The stage is opened before the window closes; OpenRaidStage relies on
                        // m_CurRaidBossTable still being set.
                        OpenRaidStage();
                        CloseWindow();
                        break;
                }
            }
        }

        return resultCode;
    }

    public IEnumerator REQ_EndRaid()
    {
        while (Main.st_PHPServerLayer.isSending())
        {
            yield return new WaitForSeconds(0.1f);
        }

        var form = new WWWForm();
        var item = new Dictionary<string, string>();
        item.Add("select", "endraid");
        item.Add("UserID", Main.st_UserData.m_UserInfo.user_id);
        item.Add("StageStartCnt", Main.st_UserData.m_UserInfo.stage_start_cnt.ToString());
        item.Add("RaidBossIndex", m_CurRaidBossTable.boss_index.ToString());
        var serverStageStartInfo = Main.st_BattleManager.GetClientStageStartInfo();
        item.Add("isWin", serverStageStartInfo.m_IsWin.ToString());
        // Achievement counters are raised while the request is being built, before any server
        // reply; a win adds the second counter as well.
        Main.st_AchievementListWindow.AddAchievementCnt(AchievementType.DEFENSE_BUY, 1);
        if ((int)serverStageStartInfo.m_IsWin == 1)
        {
            Main.st_AchievementListWindow.AddAchievementCnt(AchievementType.DEFENSE_BOSS_GETGOLD, 1);
        }

        form.AddField("data", AES256.GetEncryptString(item));
        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        Main.st_PHPServerLayer.ReceivePacket();
        if (Main.st_PHPServerLayer.ParseDownloadData() == "1")
        {
        }
    }

    /// <summary>
    /// Same result-code mapping as the other handlers; on "1" it applies the raid rewards and opens
    /// the result window once per record.
    /// </summary>
    public string RES_EndRaid(string resultCode, string msgCode)
    {
        if (resultCode != null)
        {
            if (m_EndRaidResultMap == null)
            {
                var dictionary = new Dictionary<string, int>(3);
                dictionary.Add("0", 0);
                dictionary.Add("2", 1);
                dictionary.Add("1", 2);
                m_EndRaidResultMap = dictionary;
            }

            int num;
            if (m_EndRaidResultMap.TryGetValue(resultCode, out num))
            {
                switch (num)
                {
                    case 0:
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                        break;
                    case 1:
                        break;
                    case 2:
                        var st = msgCode.Split('&');
                        var array = new string[st.Length][];
                        for (var j = 0; j < st.Length; j++)
                        {
                            array[j] = st[j].Split('`');
                        }

                        for (var i = 0; i < array.Length - 1; i++)
                        {
                            // Record fields: 1 stage start count, 2 total gold, 3 clear state
                            // list, 4 jewels gained, 5 special item index.
                            Main.st_UserData.m_UserInfo.stage_start_cnt = int.Parse(array[i][1]);
                            var lastTreasureCount = long.Parse(array[i][2]);
                            Main.st_DefenseTownWindow.UpdateRaidCurClearState(array[i][3]);
                            m_DefenseTowerBossData.m_GetJewel = int.Parse(array[i][4]);
                            m_DefenseTowerBossData.m_SpeListIndex = int.Parse(array[i][5]);
                            // An index of -1 means no special item; otherwise the found table
                            // entry's count goes up by one locally.
                            if (m_DefenseTowerBossData.m_SpeListIndex != -1)
                            {
                                var spe = Main.st_GameTableManager.Find_SWT_Table(m_DefenseTowerBossData.m_SpeListIndex);
                                if (spe != null)
                                {
                                    spe.count = (int)spe.count + 1;
                                }
                            }

                            // Gold is set to the server's total, not increased by an amount.
                            Main.st_UserData.m_GoldController.SetValue(lastTreasureCount);
                            Main.st_RaidResultWindow.OpenWindow(m_DefenseTowerBossData);
                        }

                        break;
                }
            }
        }

        return resultCode;
    }

    /// <summary>
    /// Sends only the user ID; the reply is handled by RES_resetraid.
    /// </summary>
    public IEnumerator REQ_resetraid()
    {
        while (Main.st_PHPServerLayer.isSending())
        {
            yield return new WaitForSeconds(0.1f);
        }

        var form = new WWWForm();
        var item = new Dictionary<string, string>();
        item.Add("select", "resetraid");
        item.Add("UserID", Main.st_UserData.m_UserInfo.user_id);
        form.AddField("data", AES256.GetEncryptString(item));
        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        Main.st_PHPServerLayer.ReceivePacket();
        if (Main.st_PHPServerLayer.ParseDownloadData() == "1")
        {
        }
    }

    /// <summary>
    /// Only two codes are mapped here: "0" shows an empty normal message and "1" applies the reset.
    /// </summary>
    public string RES_resetraid(string resultCode, string msgCode)
    {
        if (resultCode != null)
        {
            if (m_ResetRaidResultMap == null)
            {
                var dictionary = new Dictionary<string, int>(2);
                dictionary.Add("0", 0);
                dictionary.Add("1", 1);
                m_ResetRaidResultMap = dictionary;
            }

            int num;
            if (m_ResetRaidResultMap.TryGetValue(resultCode, out num))
            {
                switch (num)
                {
                    case 0:
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                        break;
                    case 1:
                        var st = msgCode.Split('&');
                        var array = new string[st.Length][];
                        for (var j = 0; j < st.Length; j++)
                        {
                            array[j] = st[j].Split('`');
                        }

                        for (var i = 0; i < array.Length - 1; i++)
                        {
                            // Field 1 is the user's jewel total after the reset.
                            var jewel = long.Parse(array[i][1]);
                            // Clears the used friends and clear states and redraws the list before
                            // the new jewel total is set and message 189 is queued.
                            Main.st_RaidFriendListWindow.RaidUsedFriendListReset();
                            ResetRaidCurClearState();
                            UpdateWindow();
                            Main.st_UserData.m_JewelController.SetValue(jewel);
                            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(189));
                        }

                        break;
                }
            }
        }

        return resultCode;
    }

    #endregion
}
