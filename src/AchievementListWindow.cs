/*
 * Shows the player's achievement list and keeps each achievement's progress and reward counts in
 * step with the PHP server. The counts live in the shared table Main.st_GameTableManager.m_ACV;
 * the Load methods fill it from comma-separated strings, and CreateAchievementString writes it
 * back out in the same index order. UpdateList fills a pooled set of slot objects from the table,
 * and Update later nudges the scroll view once. The reward and submit requests are coroutines that
 * wait for the shared server layer to be free, send an encrypted form, and then hand the reply to
 * the server layer for parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AchievementListWindow : MonoBehaviour
{
    //--------------------------------------------------------------------------------
    private NGUI_MyPanelManager m_Win;
    public bool m_isVisible = false;
    private UIPanel m_Panel;
    private UIScrollView m_ScrollView;
    private UIGrid m_Grid;
    private GameObject m_Prefeb;
    private AchievementListSlot m_Reward;
    private bool m_off;
    public int m_NoticeCnt;
    private GameObject m_CountBack;
    private UILabel m_CountText;
    private List<AchievementListSlot> m_ItemList = new List<AchievementListSlot>();
    /// <summary>
    /// Starts very large so Update does nothing until UpdateList arms it; after each refresh it is
    /// pushed back to the same value, so the refresh runs once per arming.
    /// </summary>
    private float Timer = 1000000000.0f;
    //--------------------------------------------------------------------------------
    public void InitGUI()
    {
        // Guards against running the ID lookups and the button binding a second time.
        if (m_off)
            return;
        m_off = true;

        m_Win = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(7400);
        m_ScrollView = NGUI_IDManager.FindInID<UIScrollView>(7401);
        m_Panel = NGUI_IDManager.FindInID<UIPanel>(7401);
        m_Grid = NGUI_IDManager.FindInID<UIGrid>(7402);
        m_Prefeb = NGUI_IDManager.FindInID<Transform>(7499).gameObject;
        // The template is hidden; visible rows are clones made in GetEmptySlot.
        m_Prefeb.SetActive(false);

        NGUI_IDManager.SetButtonEvent(7403, gameObject, "CloseWindow");

        m_CountText = NGUI_IDManager.FindInID<UILabel>(7404);
        m_CountBack = NGUI_IDManager.FindInID<Transform>(7405).gameObject;
    }
    
    public void AddAchievementCnt(int index, int cnt)
    {
        AchievementTable tab = Main.st_GameTableManager.Find_ACV_Table(index);
        // An index with no table entry is ignored.
        if (tab != null)
        {
            tab.CurCnt += cnt;
        }
    }

    public void ClickRewardBtn(AchievementListSlot tem)
    {
        // The slot is kept in a field because the coroutine and RES_GetAchievementReward read it
        // later. A second click before the request is built replaces the target.
        m_Reward = tem;
        StartCoroutine("REQ_GetAchievementReward");
    }

    public void LoadDBAchievementState(string text)
    {
        // Position i in the string belongs to m_ACV[i]. Reading stops at whichever is shorter, so
        // table entries past the string's end keep their counts.
        if (text == string.Empty)
            return;

        string[] textsplit = text.Split(',');

        for (int i = 0; i < Main.st_GameTableManager.m_ACV.Length; i++)
        {
            if (i >= textsplit.Length)
                break;

            AchievementTable tab = Main.st_GameTableManager.m_ACV[i];
            if (tab != null)
            {
                // An empty field leaves the count unchanged: "3,,5" sets entries 0 and 2 to 3 and
                // 5 and keeps entry 1. A non-numeric field makes int.Parse throw.
                if (textsplit[i] == string.Empty)
                    continue;

                tab.CurCnt = int.Parse(textsplit[i]);
            }
        }
    }
    public void LoadDBAchievementGetRewardState(string text)
    {
        if (text == string.Empty)
            return;

        string[] textsplit = text.Split(',');

        for (int i = 0; i < Main.st_GameTableManager.m_ACV.Length; i++)
        {
            if (i >= textsplit.Length)
                break;

            AchievementTable tab = Main.st_GameTableManager.m_ACV[i];
            if (tab != null)
            {
                // Empty fields are not skipped here, so "1,,0" makes int.Parse throw a
                // FormatException.
                tab.RewardCnt = int.Parse(textsplit[i]);
            }
        }
    }

    public bool GetExistCompleteAchievement()
    {
        return false;
    }

    public void OpenWindow()
    {
        UpdateList();

        // Sends the counts as they are now in the table.
        SummitAchievement();

        Main.st_googleAnalytics.LogScreen("Achievement");

        m_Win.BringIn();
        m_isVisible = true;
    }

    public void CloseWindow()
    {
        UpdateList();
        m_Win.Dismiss();
        m_isVisible = false;
    }

    /// <summary>
    /// Slots are only hidden and flagged, not destroyed, so GetEmptySlot can reuse them.
    /// </summary>
    private void ClearList()
    {
        for (int index = 0; index < m_ItemList.Count; index++)
        {
            if (m_ItemList[index].is_Visible)
            {
                m_ItemList[index].is_Visible = false;
                m_ItemList[index].gameObject.SetActive(false);
            }
        }
    }

    private AchievementListSlot GetEmptySlot()
    {
        for (int index = 0; index < m_ItemList.Count; index++)
        {
            if (m_ItemList[index].is_Visible == false)
            {
                m_ItemList[index].is_Visible = true;
                m_ItemList[index].gameObject.SetActive(true);
                return m_ItemList[index];
            }
        }

        // When no hidden slot is free, a clone of the template is made under the grid. If the
        // clone has no AchievementListSlot, null is returned and nothing is added to the pool.
        GameObject go = NGUITools.AddChild(m_Grid.gameObject, m_Prefeb);
        UIPanel cp = go.GetComponent<UIPanel>();
        if (cp)
        {
            // The clone's own UIPanel is removed.
            Destroy(cp);
        }

        AchievementListSlot item = go.GetComponent<AchievementListSlot>();

        if (item != null)
        {
            item.is_Visible = true;
            item.gameObject.SetActive(true);
            m_ItemList.Add(item);
        }
        return item;
    }
    public void UpdateLobbyNoticeCnt()
    {
        if (m_NoticeCnt <= 0)
        {
            m_CountBack.SetActive(false);
        }
        else
        {
            m_CountText.text = string.Format("{0}", m_NoticeCnt);
            m_CountBack.SetActive(true);
        }
    }
    public void UpdateList()
    {
        // The count is reset to zero here and is not incremented anywhere else in this method.
        m_NoticeCnt = 0;
        ClearList();
        for (int i = 0; i < Main.st_GameTableManager.m_ACV.Length; i++)
        {
            AchievementTable pACV = Main.st_GameTableManager.m_ACV[i];
            if (pACV == null)
                continue;

            // Slots are taken in table order and null table entries are skipped, so row order
            // follows m_ACV.
            AchievementListSlot item = GetEmptySlot();


            if (item != null)
            {
                item.SetData(pACV);
            }
        }
        m_Grid.repositionNow = true;
        // Arms the one-shot scroll refresh in Update about 0.1 seconds later, after the grid has
        // been repositioned.
        Timer = 0.1f;
        UpdateLobbyNoticeCnt();
    }
    public void UpdateNoticeOnly()
    {
        m_NoticeCnt = 0;
        for (int i = 0; i < Main.st_GameTableManager.m_ACV.Length; i++)
        {
            AchievementTable pACV = Main.st_GameTableManager.m_ACV[i];
            if (pACV == null)
                continue;


            // GoalCnt must be non-zero: the integer % and / throw DivideByZeroException on 0.
            float percent = (float)(pACV.CurCnt % pACV.GoalCnt) / (float)pACV.GoalCnt;
            // Counts the goal multiples reached but not yet claimed. With CurCnt 25, GoalCnt 10
            // and RewardCnt 1, this gives (25 - 10) / 10 = 1, and percent = 5 / 10 = 0.5.
            int rewardstate = (pACV.CurCnt - pACV.RewardCnt * pACV.GoalCnt) / pACV.GoalCnt;
            int rewardstateIndex = rewardstate;
            // Only the copy used in score is clamped; the check below uses the raw value, so a
            // negative rewardstate adds nothing.
            if (rewardstateIndex < 0)
                rewardstateIndex = 0;

            int score = 9999999 - (rewardstateIndex * 1000 + (int)(percent * 100.0f) + pACV.Index);
            
            if (rewardstate >= 1)
            {
               // Adds to Main.st_AchievementListWindow's counter, not to this instance's field by name, and
               // that counter was reset above only if it is this instance.
               Main.st_AchievementListWindow.m_NoticeCnt += rewardstate;
            }
        }
        UpdateLobbyNoticeCnt();
    }

    private void Update()
    {
        Timer -= Time.deltaTime;
        if (Timer < 0)
        {
            Timer = 1000000000.0f;
            // Alpha is set to a different value and then back to 1, and the scrollbar to 0.01 and
            // then 0. The net effect is a fully opaque panel scrolled back to the top.
            m_Panel.alpha = 0.999f;
            m_Panel.alpha = 1.0f;
            if (m_ScrollView.verticalScrollBar != null)
            {
                m_ScrollView.verticalScrollBar.value = 0.01f;
            }
            if (m_ScrollView.verticalScrollBar != null)
            {
                m_ScrollView.verticalScrollBar.value = 0.0f;
            }
			// The scrollbars and position are recomputed, and the value is then set to 0 again.
			m_ScrollView.UpdateScrollbars(true);
			m_ScrollView.UpdatePosition();
			if (m_ScrollView.verticalScrollBar != null)
            {
                m_ScrollView.verticalScrollBar.value = 0.0f;
            }
        }
    }

    public string CreateAchievementString()
    {
        string state = string.Empty;
        for (int i = 0; i < Main.st_GameTableManager.m_ACV.Length; i++)
        {
            // Every table entry is read without a null check, unlike the loaders, so a null entry
            // throws. Counts 3, 0 and 5 give "3,0,5", the format LoadDBAchievementState reads.
            state += (Main.st_GameTableManager.m_ACV[i].CurCnt).ToString();
            if (i != Main.st_GameTableManager.m_ACV.Length - 1)
            {
                state += ",";
            }
        }
        return state;
    }

    #region SEND_GetAchievementReward
    IEnumerator REQ_GetAchievementReward()
    {
        while (Main.st_PHPServerLayer.isSending())
        {
            yield return new WaitForSeconds(0.1f);
        }

        WWWForm form = new WWWForm();
        var data = new Dictionary<string, string>();
        data.Add("select", "getachievementreward");
        data.Add("UserID", Main.st_UserData.m_UserInfo.UserID);     //Key는 website에서 설정한 것과 맞추어 설정하면 된다.
        data.Add("ACVIndex", m_Reward.m_pACV.Index.ToString());   //Key는 website에서 설정한 것과 맞추어 설정하면 된다.
        form.AddField("data", AES256.GetEncryptString(data));
        // The request is stored in the shared server-layer field as well as in the local variable.
        WWW www = Main.st_PHPServerLayer.www  = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();
        yield return www;

        Main.st_PHPServerLayer.ReceivePacket();

        Main.st_PHPServerLayer.ParseDownloadData();
    }
    public string RES_GetAchievementReward(string code, string value)
    {
        switch (code)
        {
            case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "fail");
                break;

            case "2":
                break;

            // value holds records split by '&' and fields split by '`'. The last record is
            // skipped, so a reply is expected to end with '&': "1500`1&" gives gold 1500 and adds
            // 1 to RewardCnt. Field 0 is not read.
            case "1":
                {

                    string[] result;
                    string[][] result1;
                    result = value.Split('&');
                    result1 = new string[result.Length][];

                    for (int i = 0; i < result.Length; i++)
                    {
                        result1[i] = result[i].Split('`');
                    }

                    for (int i = 0; i < result1.Length - 1; i++)
                    {
                        long pungetgold = long.Parse(result1[i][1]);
                        int remainCnt = int.Parse(result1[i][2]);
                        // The parsed amount is passed to SetValue rather than added to the current
                        // gold.
                        Main.st_UserData.m_GoldController.SetValue(pungetgold);
                        m_Reward.m_pACV.RewardCnt += remainCnt;
                        m_Reward.UpdateWindow();
                    }
                }
                break;
        }

        return code;
    }
    #endregion
    #region Achievement_Value
    public void SummitAchievement()
    {
        // Started by method name, so renaming REQ_summitAchive breaks this call without a compile
        // error.
        StartCoroutine("REQ_summitAchive");
    }

    public IEnumerator REQ_summitAchive()
    {
        while (Main.st_PHPServerLayer.isSending())
        {
            yield return new WaitForSeconds(0.1f);
        }

        WWWForm form = new WWWForm();
        var data = new Dictionary<string, string>();
        data.Add("select", "summitAchive");
        data.Add("UserID", Main.st_UserData.m_UserInfo.UserID);     //Key는 website에서 설정한 것과 맞추어 설정하면 된다.
        // Reads the counts through the global instance rather than through this.
        data.Add("NewAchievementState", Main.st_AchievementListWindow.CreateAchievementString());   //Key는 website에서 설정한 것과 맞추어 설정하면 된다.
        form.AddField("data", AES256.GetEncryptString(data));
        WWW www = Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();

        yield return www;

        Main.st_PHPServerLayer.ReceivePacket();

        Main.st_PHPServerLayer.ParseDownloadData();
    }

    public string RES_summitAchive(string code, string value)
    {
        switch (code)
        {
            // A failure shows a message; a "1" reply is split into records but causes no state
            // change. Any other code is returned unchanged.
            case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "fail");
                break;
            case "1":
                {
                    string[] result;
                    string[][] result1;
                    result = value.Split('&');
                    result1 = new string[result.Length][];

                    for (int i = 0; i < result.Length; i++)
                    {
                        result1[i] = result[i].Split('`');
                    }


                    for (int i = 0; i < result1.Length - 1; i++)
                    {
                        string index = result1[i][0];
                    }

                }
                break;
        }
        return code;
    }
    #endregion
}
