/*
 * Fills one row of a clan member list from a FriendData and turns the row's buttons into
 * confirmation messages for expelling a member or handing over mastership. The click handlers read
 * the member stored by SetData, so SetData must run first. Each handler queues a message and
 * leaves its target on the message box manager. SetData also parses the member's hero string and
 * places up to four heroes in the portrait slots, ordered by CharSortInfo.
 */
using System;
using UnityEngine;

public class ClanMemberListSlot : MonoBehaviour
{
	public bool bInit;

	public UILabel m_RankingLabel;
	public UILabel m_MemberNameLabel;
	public UILabel m_MemberAzitBattlePointLabel;
	public UILabel m_MemberAzitBattleCntLabel;
	public UIButton	OutMemberBtn;
	public UIButton	ChangeMasterBtn;
	public InnCharListSlot[]	m_FriendMasterCharSlot = new InnCharListSlot[4];
	public UILabel m_ClanJoinDayLabel;
	public UILabel m_BattleRatingLabel;
	public UILabel m_LastConnectDayLabel;
	private FriendData m_MemberData;

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public void ClickOutMemberBtn()
	{
		// The text fetched for id 107 serves as a format string, and its {0} receives the member's
		// nickname.
		string msg = String.Format( ErrorList.GetErrorText(107), m_MemberData.NickName );
		Main.st_MessageBoxManager.Add_Message( GameMessageType.DeleteMember, msg );
		Main.st_MessageBoxManager.m_OutMemberUserID = m_MemberData.UserID;
	}

	
	public void ClickMessageBtn()
	{
		Main.st_ClanMessageWindow.OpenWindow( m_MemberData );
	}

	public void ClickChangeMasterBtn()
	{
		string msg = String.Format( ErrorList.GetErrorText(301), m_MemberData.NickName );
		Main.st_MessageBoxManager.Add_Message( GameMessageType.ChangeClanMaster, msg );
		// The whole FriendData is stored here, while the expel path stores only the user ID.
		Main.st_MessageBoxManager.m_ChangeNewMasterInfo = m_MemberData;
	}

	public void SetData (FriendData membldata, int rank)
	{
		m_MemberData			= membldata;
		// rank is zero-based, so rank 0 shows as 1.
		m_RankingLabel.text		= string.Format( "{0}", rank+1 );
		m_MemberNameLabel.text		= string.Format( "{0}", m_MemberData.NickName );
		// The highlight compares user IDs, so only the local user's own row turns yellow.
		if( m_MemberData.UserID == Main.st_UserData.m_UserInfo.UserID ) {
			m_MemberNameLabel.color		= new Color32( 255, 255, 0, 255 );
		} else {
			m_MemberNameLabel.color		= new Color32( 255, 255, 255, 255 );
		}
		// N0 adds group separators and drops decimals, so 12345 shows as "12,345" in a culture
		// that uses commas.
		m_MemberAzitBattleCntLabel.text	= string.Format( "{0:N0}", m_MemberData.AzitBattleCount );

		// The expel and change-master buttons appear only when the local user is the clan master,
		// and they stay hidden on the master's own row.
		if (Main.st_UserData.m_MyClanData.MasterUserID == Main.st_UserData.m_UserInfo.UserID) {
			if (membldata.UserID == Main.st_UserData.m_UserInfo.UserID) {
				OutMemberBtn.gameObject.SetActive( false );
				ChangeMasterBtn.gameObject.SetActive( false );
			} else {
				OutMemberBtn.gameObject.SetActive( true );
				ChangeMasterBtn.gameObject.SetActive( true );
			}
		} else {
			OutMemberBtn.gameObject.SetActive( false );
			ChangeMasterBtn.gameObject.SetActive( false );
		}

		// Points recorded in a season other than the clan's current one show as 0 instead of the
		// stored value.
		m_MemberAzitBattlePointLabel.text		= "0";
		if( Main.st_UserData.m_MyClanData.AzitBattleSeason == m_MemberData.AzitBattleSeason ) {
			m_MemberAzitBattlePointLabel.text		= string.Format( "{0:N0}", m_MemberData.AzitBattlePoint );
		}

		m_ClanJoinDayLabel.text = m_MemberData.ClanJoinDate;
		m_LastConnectDayLabel.text			= Main.st_FriendManager.GetLastConnectTimeString(m_MemberData.LastConnectTime);
		// The text for id 221 serves as a format string that receives the battle rating.
		m_BattleRatingLabel.text	= string.Format( ErrorList.GetErrorText(221), m_MemberData.BattleRating );

		// All four portraits are cleared first, so a member with fewer heroes does not inherit
		// portraits from an earlier fill of this slot.
		for( int i=0; i < 4; i++ ) {
			m_FriendMasterCharSlot[i].SetData( null );
		}
		// CharInfo holds '|'-separated heroes, each a comma list: unique index, ID, exp, grade, then
		// optional blocks of 8 attack/defense stats, 5 bonus stats, awaken, transcend and skin.
		string[] snameStr = m_MemberData.CharInfo.Split( '|' );
		for( int i=0; i <snameStr.Length; i++ ) {
			// Pieces of length 0 or 1 are skipped, which covers the empty piece left by a trailing
			// '|': "a|b|" splits into three parts, and the last one is empty.
			if( snameStr[i].Length <= 1 ) continue;
			string[] cinfo = snameStr[i].Split( ',');
			CharInvenData charInvenData =new CharInvenData();
			// The first four fields are required: int.Parse throws on non-numeric text, and fewer
			// than four fields throws an index error.
			charInvenData.UniqueIndex	 = int.Parse(cinfo[0]);
			charInvenData.CharID	= int.Parse(cinfo[1]);
			charInvenData.Level = int.Parse(cinfo[2]);
			charInvenData.Grade = int.Parse(cinfo[3]);

			// Each optional block is read once the field count passes its threshold, and every
			// field of that block must then be present. More than 4 fields needs indices 4 to 11,
			// and more than 12 fields needs indices 12 to 16.
			if (cinfo.Length > 4) {
				charInvenData.AttackStats[0]= int.Parse (cinfo [4]);
				charInvenData.AttackStats[1]= int.Parse (cinfo [5]);
				charInvenData.AttackStats[2]= int.Parse (cinfo [6]);
				charInvenData.AttackStats[3]= int.Parse (cinfo [7]);
				charInvenData.DefenseStats[0]= int.Parse (cinfo [8]);
				charInvenData.DefenseStats[1]= int.Parse (cinfo [9]);
				charInvenData.DefenseStats[2]= int.Parse (cinfo [10]);
				charInvenData.DefenseStats[3]= int.Parse (cinfo [11]);
			}

			if (cinfo.Length > 12) {
				charInvenData.BonusStats[0]= int.Parse( cinfo[12] );
				charInvenData.BonusStats[1]= int.Parse( cinfo[13] );
				charInvenData.BonusStats[2]= int.Parse( cinfo[14] );
				charInvenData.BonusStats[3]= int.Parse( cinfo[15] );
				charInvenData.BonusStats[4]= int.Parse( cinfo[16] );
			}

			if (cinfo.Length > 17) {
				charInvenData.Awaken = int.Parse (cinfo [17]);
			}

			if (cinfo.Length > 18) {
				charInvenData.Transcend = int.Parse (cinfo [18]);
			}

			if (cinfo.Length > 19) {
				charInvenData.Skin = int.Parse (cinfo [19]);
			}

			charInvenData.CharTable = Main.st_GameTableManager.Find_CHT_Table (charInvenData.CharID);

			// The hero's unique index is looked up in CharSortInfo to find its display position;
			// only positions 0 to 3 are placed, and the rest are dropped.
			int resultIndex = Main.st_BattleManager.GetSelectCurCharSortIndex(charInvenData.UniqueIndex, m_MemberData.CharSortInfo);
			if( resultIndex >= 0 && resultIndex < 4 ) {
				m_FriendMasterCharSlot[resultIndex].SetData(charInvenData);
			}
		}
	}

	/// <summary>
	/// Set while the slot is taken from its window's pool.
	/// </summary>
	public bool m_InUse;
}
