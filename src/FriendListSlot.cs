/*
 * A row in the friend list. SetData stores the friend's data and switches between the own-row
 * controls and the friend controls. It then fills the text labels and decodes the friend's packed
 * hero string into up to four hero cards placed by deck order. The button handlers pass the stored
 * friend's user id, or the whole record, to the friend manager, the message box or the message
 * windows, so SetData must have run before any of them.
 */
using UnityEngine;

public class FriendListSlot : MonoBehaviour
{
	public bool m_isInit;

	public UILabel	m_FriendNameLabel;

	public	UILabel		m_ClanNameLabel;

	public	UILabel		m_HeroCnt;

	public	UILabel		m_LastConnectDayLabel;

    FriendData m_FriendData;

	/// <summary>
	/// Four cards, one per deck position. SetData clears them all before placing heroes, so a
	/// reused row shows no heroes from a previous friend.
	/// </summary>
	public	InnCharListSlot[]	m_FriendMasterCharSlot = new InnCharListSlot[4];

	public	UILabel	m_BattleRatingLabel;

	public	UILabel	m_MessageLabel;


	public	GameObject	m_MessageEditObjRoot;
	public	GameObject	m_FriendOutObjRoot;

	void	Start()
	{
	}

	void Update()
	{
	}
		
	void ClickMessageEdit()
	{
		Main.st_ChangeFriendMessageWindow.OpenWindow();
	}


	void ClickVisitBtn()
	{

	}

	void ClickGiftBtn()
	{

	}

	void ClickAbandonBtn()
	{
		string	temp = string.Format(ErrorList.GetErrorText(110), m_FriendData.nickname);
		Main.st_MessageBoxManager.Add_Message(GameMessageType.DeleteFriend, temp);	
		// The message box keeps the id so the confirmed removal knows which friend to drop.
		Main.st_MessageBoxManager.m_DeleteFriendUserID = m_FriendData.userid;
	}

	void ClickAddFriendBtn()
	{
		StartCoroutine(Main.st_FriendManager.REQ_AddFriend(m_FriendData.userid));
	}

	void	ClickRequestFriendBtn()
	{

		StartCoroutine(Main.st_FriendManager.REQ_RequestFriend(m_FriendData.userid));

	}

	public	void	SetData(FriendData ft)
	{

		m_FriendData = ft;

        // The player's own row shows the comment editor instead of friend actions, and no
        // last-connect time.
        if (m_FriendData.userid == Main.st_UserData.m_UserInfo.user_id)
		{
			m_MessageEditObjRoot.SetActive(true);
			m_FriendOutObjRoot.SetActive(false);
			m_LastConnectDayLabel.text = string.Empty;
		}
		else
		{
			m_MessageEditObjRoot.SetActive(false);
			m_FriendOutObjRoot.SetActive(true);
            m_LastConnectDayLabel.text = Main.st_FriendManager.GetLastConnectTimeString(m_FriendData.last_connect_dt);
		}


		m_MessageLabel.text = string.Format("{0}", m_FriendData.comment);

		m_FriendNameLabel.text = string.Format("{0}", m_FriendData.nickname);
		m_ClanNameLabel.text = string.Format("{0}", m_FriendData.clan_nickname);

        // Friends in the player's clan get a yellow clan name; all others get white.
        if (m_FriendData.clan_nickname == Main.st_UserData.m_UserInfo.clan_nickname)
        {
            m_ClanNameLabel.color = new Color32(255, 255, 0, 255);
        }
        else
        {
            m_ClanNameLabel.color = new Color32(255, 255, 255, 255);
        }

        m_BattleRatingLabel.text = string.Format(ErrorList.GetErrorText(221), m_FriendData.power);

        for (int i = 0; i < 4; i++)
        {
            m_FriendMasterCharSlot[i].SetData(null);
        }

        // frdchar holds heroes separated by '|', and each hero is a comma list read by position.
        // The fields are unique id, hero id, level and enchant, then four buff indexes and four
        // buff values (fields 4–11), five skill levels (12–16), max hp (17), position (18) and
        // chemistry index (19). Fields past the first four are read only when the entry is long
        // enough.
        string[] split_frdChar = m_FriendData.frdchar.Split('|');

        for (int i = 0; i < split_frdChar.Length; i++)
        {
            // Entries of one character or less, such as the empty piece after a trailing '|', are
            // skipped.
            if (split_frdChar[i].Length > 1)
            {
                string[] split_frdChar2 = split_frdChar[i].Split(',');

                CharInvenData cid = new CharInvenData();

                cid.uniq_id = int.Parse(split_frdChar2[0]);
                cid.char_id = int.Parse(split_frdChar2[1]);
                cid.level = int.Parse(split_frdChar2[2]);
                cid.enchant = int.Parse(split_frdChar2[3]);

                if (split_frdChar2.Length > 4)
                {
                    cid.m_SlotBuff_idx[0] = int.Parse(split_frdChar2[4]);
                    cid.m_SlotBuff_idx[1] = int.Parse(split_frdChar2[5]);
                    cid.m_SlotBuff_idx[2] = int.Parse(split_frdChar2[6]);
                    cid.m_SlotBuff_idx[3] = int.Parse(split_frdChar2[7]);

                    cid.m_SlotBuff_val[0] = int.Parse(split_frdChar2[8]);
                    cid.m_SlotBuff_val[1] = int.Parse(split_frdChar2[9]);
                    cid.m_SlotBuff_val[2] = int.Parse(split_frdChar2[10]);
                    cid.m_SlotBuff_val[3] = int.Parse(split_frdChar2[11]);
                }

                if (split_frdChar2.Length > 12)
                {
                    cid.m_iSkill_level[0] = int.Parse(split_frdChar2[12]);
                    cid.m_iSkill_level[1] = int.Parse(split_frdChar2[13]);
                    cid.m_iSkill_level[2] = int.Parse(split_frdChar2[14]);
                    cid.m_iSkill_level[3] = int.Parse(split_frdChar2[15]);
                    cid.m_iSkill_level[4] = int.Parse(split_frdChar2[16]);
                }
                if (split_frdChar2.Length > 17 )
                {
                    cid.max_hp = int.Parse(split_frdChar2[17]);
                }
                if (split_frdChar2.Length > 18)
                {
                    cid.m_SettingPosition = int.Parse(split_frdChar2[18]);
                }

                if (split_frdChar2.Length > 19)
                {
                    cid.m_ChemiIndex = int.Parse(split_frdChar2[19]);
                }

                cid.m_pCT = Main.st_GameTableManager.Find_CHT_Table(cid.char_id);

                // The card position comes from the friend's deck order; heroes whose index falls
                // outside 0–3 are not shown.
                int empty_index = Main.st_BattleManager.GetSelectCurCharSortIndex(cid.uniq_id, m_FriendData.deck_sort_no);

                if (empty_index >= 0 && empty_index < 4)
                {
                    m_FriendMasterCharSlot[empty_index].SetData(cid);
                }
            }
        }
     }





	public	void	ClickMessageBtn()
	{
        Main.st_ClanMessageWindow.OpenWindow(m_FriendData);
	}

	/// <summary>
	/// Set while the slot is taken from its window's pool.
	/// </summary>
	public bool m_bUse;

	/// <summary>
	/// Both properties read and write m_bUse, so setting either changes the other.
	/// </summary>
	public bool bInst { get { return m_bUse; } set { m_bUse = value; } }
	public bool m_isOpen { get { return m_bUse; } set { m_bUse = value; } }
}
