/*
 * Shows one clan chat message in a reusable scroll-view cell, from scroll-view cell data or a
 * direct SetData call. Both paths strip colour tags when the chat-colour option is off. The ban
 * buttons skip the system sender and otherwise put the sender's ID on the message box manager
 * before raising a ban prompt of one of two types.
 */
using UnityEngine;
using System;

public class ClanChatLine : UIReuseScrollViewCell
{
	public bool	m_bLine = false;
	public UILabel DataLabel = null;
	private ChatData m_Data  = null;

	public override void UpdateData(IReuseCellData cellData)
	{
		ItemCellData celDataTemp = cellData as ItemCellData;
		if( celDataTemp == null )
			return;

		m_Data = celDataTemp.m_Data;
		string strMsg = m_Data.m_strContent;

		//chatcolor
		if(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.ChatColor))
		{
			
		}
		else
		{
			// Removes bracketed six-digit hex colour tags such as "[ff8800]" in either letter
			// case; the "[-]" closing tags stay in the text.
			strMsg = System.Text.RegularExpressions.Regex.Replace(strMsg, @"\[[0-9a-f]{6}\]", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}

		DataLabel.text = strMsg;
	}

	public void SetData(ChatData ParData)
	{
		m_Data = ParData;
		string strMsg = m_Data.m_strContent;

		//chatcolor
		if(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.ChatColor))
		{
			
		}
		else
		{
			// Same stripping as UpdateData, for messages set directly.
			strMsg = System.Text.RegularExpressions.Regex.Replace(strMsg, @"\[[0-9a-f]{6}\]", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}
		DataLabel.text = strMsg;
	}

    #region button control

	// 禁言.
	private void ClickBanBtn()
	{
		// A user ID of "-1" marks a system message, which cannot be banned.
		if (m_Data.m_strUserID == "-1")
		{
			// 系统不可禁言。
			return;
		}

		string strMsg = string.Format(ErrorList.GetErrorText(106), m_Data.m_strContent);
		// The ID is stored on the message box manager before the prompt is added, so the ban
		// prompt can use it.
		Main.st_MessageBoxManager.m_BanChatUserID = m_Data.m_strUserID;

		Main.st_MessageBoxManager.Add_Message(GameMessageType.BanChat, strMsg);
	}

    // 聊天屏蔽
	private void ClickServerBanBtn()
	{
        if (m_Data.m_strUserID == "-1")
        {
            // 系统不可禁言
            return;
        }

        string strMsg = string.Format(ErrorList.GetErrorText(106), m_Data.m_strContent);
        Main.st_MessageBoxManager.m_BanChatUserID = m_Data.m_strUserID;
		
        // Identical to ClickBanBtn except for the message type, which selects the server-wide ban
        // prompt.
        Main.st_MessageBoxManager.Add_Message(GameMessageType.ServerBanChat, strMsg);
	}

    #endregion


}
