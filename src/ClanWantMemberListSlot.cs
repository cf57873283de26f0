/*
 * Fills one row of a clan's applicant list and lets the viewer accept or reject the applicant.
 * Both click handlers start a request coroutine on the clan master window, passing the user ID
 * stored by SetData, so SetData must run first. SetData fills the labels and decodes the
 * applicant's hero string. It places up to four heroes by their position in CharSortInfo.
 */
using System;
using UnityEngine;

public class ClanWantMemberListSlot : MonoBehaviour
{
	public bool bInit;

	public UILabel m_ClanNameLabel;
	public UILabel m_WantMemberNameLabel;
	public InnCharListSlot[]	m_FriendMasterCharSlot = new InnCharListSlot[4];
	public UILabel m_BattleRatingLabel;
	public UILabel m_AzitBattleMaxPointLabel;
	public UILabel m_AzitBattleCntLabel;
	public UILabel m_LastConnectDayLabel;
	private FriendData m_WantMemberData;

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	private void ClickJoinOK ()
	{
		// The coroutine belongs to this slot, so Unity stops it if the slot's GameObject is
		// deactivated or destroyed.
		StartCoroutine( Main.st_Clan_ClanMaster_Window.REQ_addclanmember( m_WantMemberData.UserID ) );
	}

	private void ClickJoinNo ()
	{
		StartCoroutine( Main.st_Clan_ClanMaster_Window.REQ_removewantclanmember (m_WantMemberData.UserID) );		
	}

	public void SetData(FriendData member)
	{
		m_WantMemberData					= member;
		m_ClanNameLabel.text		= string.Format( "{0}", m_WantMemberData.ClanName );
		// An applicant whose clan name matches the user's own turns yellow; any other name is set
		// back to white on each fill.
		if( m_WantMemberData.ClanName == Main.st_UserData.m_UserInfo.ClanName ) {
			m_ClanNameLabel.color		= new Color32( 255, 255, 0, 255 );
		} else {
			m_ClanNameLabel.color		= new Color32( 255, 255, 255, 255 );
		}
		m_WantMemberNameLabel.text	= string.Format( "{0}", m_WantMemberData.NickName );
		m_LastConnectDayLabel.text			= Main.st_FriendManager.GetLastConnectTimeString(m_WantMemberData.LastConnectTime);
		m_BattleRatingLabel.text	= string.Format( ErrorList.GetErrorText(221), m_WantMemberData.BattleRating );

		// Clearing all four portraits first keeps heroes from an earlier applicant out of this
		// row.
		for( int i=0; i < 4; i++ ) {
			m_FriendMasterCharSlot[i].SetData( null );
		}


		string[] snameStr = m_WantMemberData.CharInfo.Split( '|' );
		for( int i=0; i <snameStr.Length; i++ ) {
			// Skips empty or one-character pieces, such as the empty piece left after a trailing
			// '|'.
			if( snameStr[i].Length <= 1 ) continue;
			string[] cinfo = snameStr[i].Split( ',');
			CharInvenData charInvenData =new CharInvenData();
			charInvenData.UniqueIndex	 = int.Parse(cinfo[0]);
			charInvenData.CharID	= int.Parse(cinfo[1]);
			charInvenData.Level = int.Parse(cinfo[2]);
			charInvenData.Grade = int.Parse(cinfo[3]);

			// Once the count passes 4, fields 4 to 11 must all exist; once it passes 12, fields 12
			// to 16 must all exist.
			if( cinfo.Length >4 ) {
				charInvenData.AttackStats[0]= int.Parse( cinfo[4] );
				charInvenData.AttackStats[1]= int.Parse( cinfo[5] );
				charInvenData.AttackStats[2]= int.Parse( cinfo[6] );
				charInvenData.AttackStats[3]= int.Parse( cinfo[7] );
				charInvenData.DefenseStats[0]= int.Parse( cinfo[8] );
				charInvenData.DefenseStats[1]= int.Parse( cinfo[9] );
				charInvenData.DefenseStats[2]= int.Parse( cinfo[10] );
				charInvenData.DefenseStats[3]= int.Parse( cinfo[11] );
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

			// A hero whose position in CharSortInfo falls outside 0 to 3 is not shown.
			int resultIndex = Main.st_BattleManager.GetSelectCurCharSortIndex(charInvenData.UniqueIndex, m_WantMemberData.CharSortInfo);
			if( resultIndex >= 0 && resultIndex < 4 ) {
				m_FriendMasterCharSlot[resultIndex].SetData(charInvenData);
			}
		}
	}

	/// <summary>
	/// Set while the slot is taken from its window's pool.
	/// </summary>
	public bool isUsable;
}
