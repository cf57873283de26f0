/*
 * Shows the player's clan members in a scrolling NGUI list and sends two clan requests for them:
 * removing a member and handing over the master role. OpenWindow clears the member list and starts
 * a member request; entries arrive through AddMemberInfo, and UpdateWindow then fills pooled row
 * slots from that list. UpdateWindow also arms a short timer that Update uses to reset the scroll
 * view once after the grid has moved its rows. Each REQ_ coroutine waits for the shared server
 * layer, sends an encrypted form, and hands the reply to ParseDownloadData. The matching RES_
 * method splits the reply into records and updates the list, the clan data and the messages shown
 * to the player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Clan_Member_Window : MonoBehaviour
{
    GameObject m_Base;
    public bool m_isVisible;

    private UIPanel m_Panel;
    private UIScrollView m_ScrollView;
    private UIGrid m_Grid;
    private GameObject m_slot;

    /// <summary>
    /// Pool of row instances kept across refreshes; m_InUse marks the rows now shown, and the pool
    /// only grows.
    /// </summary>
    private List<ClanMemberListSlot> m_ListItemList = new List<ClanMemberListSlot>();
    private bool m_bInit = false;
    /// <summary>
    /// Entries are unique by UserID, because AddMemberInfo replaces any entry with the same ID.
    /// </summary>
    public List<FriendData> m_MemberList = new List<FriendData>();
    /// <summary>
    /// Countdown in seconds; the huge value means no scroll reset is pending, and UpdateWindow sets
    /// it to 0.1 to ask for one.
    /// </summary>
    float m_fReset = 1000000000.0f;

    public void InitGUI()
    {
        // Guard so the UI lookups run only once; InitGUI must run before OpenWindow, UpdateWindow
        // or Update, which use these references.
        if (m_bInit) return;
        m_bInit = true;

        m_Base = NGUI_IDManager.FindInID<Transform>((int)UI_ID.Cln_Parent).gameObject;
        m_ScrollView = NGUI_IDManager.FindInID<UIScrollView>((int)UI_ID.Cln_ScrollView);
        m_Panel = NGUI_IDManager.FindInID<UIPanel>((int)UI_ID.Cln_ScrollView);
        m_Grid = NGUI_IDManager.FindInID<UIGrid>((int)UI_ID.Cln_Grid);
        m_slot = NGUI_IDManager.FindInID<Transform>((int)UI_ID.Cln_slot).gameObject;
        // The template row stays hidden; only its clones appear in the grid.
        m_slot.SetActive(false);
    }

    public void AddMemberInfo(FriendData data)
    {
        // A replaced entry is removed and re-added, so it moves to the end of the list.
        FriendData oldInfo = m_MemberList.Find((FriendData a) => a.UserID == data.UserID);

        if (oldInfo != null)
        {
            m_MemberList.Remove(oldInfo);
        }
        m_MemberList.Add(data);
    }

    public void OpenWindow()
    {
        // Entries from an earlier opening are dropped before the new request starts, and the
        // window shows while the request runs.
        m_MemberList.Clear();
        StartCoroutine(Main.st_FriendManager.REQ_OtherUserInfo("", FriendType.ClanMember));
        m_Base.SetActive(true);
        m_isVisible = true;
    }

    public void CloseWindow()
    {
        m_Base.SetActive(false);
        m_isVisible = false;
    }

    /// <summary>
    /// Hides the shown rows and frees them for reuse without destroying them.
    /// </summary>
    void ClearList()
    {
        for (int iIndex = 0; iIndex < m_ListItemList.Count; iIndex++)
        {
            if (m_ListItemList[iIndex].m_InUse)
            {
                m_ListItemList[iIndex].m_InUse = false;
                m_ListItemList[iIndex].gameObject.SetActive(false);
            }
        }
    }

    ClanMemberListSlot GetEmptySlot()
    {
        // The first free pooled row is reused; a new clone is made only when every row is in use.
        for (int iIndex = 0; iIndex < m_ListItemList.Count; iIndex++)
        {
            if (!m_ListItemList[iIndex].m_InUse)
            {
                m_ListItemList[iIndex].m_InUse = true;
                m_ListItemList[iIndex].gameObject.SetActive(true);
                return m_ListItemList[iIndex];
            }
        }

        GameObject newObj = (GameObject)NGUITools.AddChild(m_Grid.gameObject, m_slot);
        UIPanel panel = newObj.GetComponent<UIPanel>();
        // Any UIPanel copied from the template is destroyed, so the clone has no panel of its own.
        if (panel)
        {
            Destroy(panel);
        }

        ClanMemberListSlot slot = newObj.GetComponent<ClanMemberListSlot>();
        // A clone without ClanMemberListSlot is not pooled and null is returned; UpdateWindow
        // skips a null slot.
        if (slot != null)
        {
            slot.m_InUse = true;
            slot.gameObject.SetActive(true);
            m_ListItemList.Add(slot);
        }
        return slot;
    }

    public void UpdateWindow()
    {
        ClearList();

        for (int iIndex = 0; iIndex < m_MemberList.Count; iIndex++)
        {
            FriendData data = m_MemberList[iIndex];

            if (data == null)
                continue;

            // Skipped entries still advance iIndex, so SetData gets the list position, not the row
            // number: with a null entry at 0, the first row gets index 1.
            if (data.selfClanInfo == null)
                continue;

            ClanMemberListSlot slot = GetEmptySlot();
            if (slot != null)
            {
                slot.gameObject.SetActive(true);
                slot.SetData(data, iIndex);
            }
        }

        m_Grid.repositionNow = true;
        // With 0.1 set here, Update runs the scroll reset once, on the first frame after about 0.1
        // seconds have passed.
        m_fReset = 0.1f;
    }

    void Update()
    {
        m_fReset -= Time.deltaTime;

        if (m_fReset < 0.0f)
        {
            // Disarms the timer at once, so the reset block runs only once per UpdateWindow.
            m_fReset = 1000000000.0f;
            // The alpha is set to a different value and back, then the scroll bar goes to the top
            // and the scroll view recalculates, so the list shows from its first row.
            m_Panel.alpha = 0.999f;
            m_Panel.alpha = 1.0f;
            if (m_ScrollView.verticalScrollBar != null)
            {
                m_ScrollView.verticalScrollBar.scrollValue = 0.01f;
            }
            if (m_ScrollView.verticalScrollBar != null)
            {
                m_ScrollView.verticalScrollBar.scrollValue = 0;
            }
            m_ScrollView.UpdateScrollbars(true);
            m_ScrollView.UpdatePosition();
            if (m_ScrollView.verticalScrollBar != null)
            {
                m_ScrollView.verticalScrollBar.scrollValue = 0;
            }
        }
    }

    public void RemoveMemberList(string removeID)
    {
        string id = removeID;
        // Removes only the first entry with this ID; does nothing if there is none.
        FriendData member = m_MemberList.Find((FriendData a) => a.UserID == id);

        if (member != null)
        {
            m_MemberList.Remove(member);
        }
    }

    /// <summary>
    /// 클랜멤버 강퇴
    /// </summary>
    public IEnumerator REQ_removeclanmember(string RemoveUserID)
    {
        // The server layer's www field is shared by every request, so this polls every 0.1 seconds
        // until no send is in progress.
        while (Main.st_PHPServerLayer.isSending())
        {
            yield return new WaitForSeconds(0.1f);
        }

        WWWForm paramData = new WWWForm();
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("select", "removeclanmember");
        param.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
        param.Add("ClanIndex", Main.st_UserData.m_UserInfo.ClanIndex.ToString());
        param.Add("ClanSecurityCode", Main.st_UserData.m_MyClanData.SecurityCode.ToString());
        param.Add("RemoveMemberID", RemoveUserID);
        // All the parameters travel encrypted as the single form field "data".
        paramData.AddField("data", AES256.GetEncryptString(param));

        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, paramData);
        Main.st_PHPServerLayer.SentPacket();
        // The coroutine resumes once the download finishes; ParseDownloadData then handles the
        // reply.
        yield return Main.st_PHPServerLayer.www;
        Main.st_PHPServerLayer.ReceivePacket();

        Main.st_PHPServerLayer.ParseDownloadData();
    }

    public string RES_removeclanmember(string errorCode, string data)
    {
        string errorcheck = errorCode;
        // "0" shows a message with empty text, "1" applies the reply, and any other code changes
        // nothing.
        switch (errorcheck)
        {
            case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                break;
            case "1":
                {
                    // Records are split on '&' and fields on '`', and the first field is a UserID.
                    // For "u1`x&" the split gives "u1`x" and "", and the loop below stops before
                    // that last empty part.
                    string[] spliter = data.Split('&');
                    string[][] memberList = new string[spliter.Length][];

                    for (int i = 0; i < spliter.Length; i++)
                    {
                        memberList[i] = spliter[i].Split('`');
                    }

                    //UI와 리스트 지워줌
                    for (int i = 0; i < memberList.Length - 1; i++)
                    {
                        string UserID = memberList[i][0];

                        RemoveMemberList(UserID);

                        // One message is added for each removed record.
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(155));
                    }

                    UpdateWindow();
                }
                break;
        }

        return errorCode;
    }

    /// <summary>
    /// 클랜멤버 마스터권한 양도
    /// </summary>
    public IEnumerator REQ_ChangeClanMaster(FriendData data)
    {
        while (Main.st_PHPServerLayer.isSending())
        {
            yield return new WaitForSeconds(0.1f);
        }

        WWWForm paramData = new WWWForm();
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("select", "changeclanmaster");
        param.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
        param.Add("ClanIndex", Main.st_UserData.m_UserInfo.ClanIndex.ToString());
        param.Add("ClanSecurityCode", Main.st_UserData.m_MyClanData.SecurityCode.ToString());
        // The new master's nickname is sent along with the ID.
        param.Add("NewMasterID", data.UserID);
        param.Add("NewMasterNickName", data.NickName);
        paramData.AddField("data", AES256.GetEncryptString(param));

        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, paramData);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        Main.st_PHPServerLayer.ReceivePacket();

        Main.st_PHPServerLayer.ParseDownloadData();
    }

    public string RES_ChangeClanMaster(string errorCode, string data)
    {
        string errorcheck = errorCode;

        switch (errorcheck)
        {
            case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                break;
            case "1":
            {
                string[] spliter = data.Split('&');
                string[][] memberList = new string[spliter.Length][];

                for (int i = 0; i < spliter.Length; i++)
                {
                    memberList[i] = spliter[i].Split('`');
                }

                // Each record overwrites the master in the local clan data, so with several
                // records the last one wins.
                for (int i = 0; i < memberList.Length - 1; i++)
                {
                    string UserID = memberList[i][0];
                    string NickName = memberList[i][1];

                    //현재 유저정보 임시로 변경
                    Main.st_UserData.m_MyClanData.MasterID = UserID;
                    Main.st_UserData.m_MyClanData.MasterNickName = NickName;
                    // The stored SecurityCode becomes this fixed value, and later requests send
                    // that value as ClanSecurityCode.
                    Main.st_UserData.m_MyClanData.SecurityCode = 999;

                    // The nickname fills the placeholder in message text 300.
                    string message = string.Format(ErrorList.GetErrorText(300), NickName);
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, message);
                }
                UpdateWindow();
            }
                break;
        }

        // The code is returned unchanged, whichever case ran.
        return errorCode;
    }
}
