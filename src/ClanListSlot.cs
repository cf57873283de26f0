/*
 * Fills one row of a clan list from a ClanData and sends a join request for that clan when the
 * row's button is clicked. SetData must run before ClickRegClan, because the click reads the clan
 * ID that SetData stores. The row compares the clan name and master name with the local user's
 * data to pick highlight colours. It shows the join button only while the user has no clan.
 */
using UnityEngine;

public class ClanListSlot : MonoBehaviour
{
	public bool bInit;

	public UILabel m_RankingLabel;
	public UILabel m_ClanNameLabel;
	public UILabel m_ClanLevel;
	public UILabel m_HaveCastleNameLabel;
	public UILabel m_MemberCntLabel;
	public UILabel m_ClanMasterNameLabel;
	public UILabel m_ClanCreateDayLevel;
	private ClanData m_ClanData;
	public GameObject	m_JoinBtnRoot;

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	private void ClickRegClan ()
	{
		// The request runs as a coroutine owned by this slot, so Unity stops it if the slot's
		// GameObject is deactivated or destroyed.
		StartCoroutine( Main.st_Clan_ClanList_Window.REQ_addwantclanmember (m_ClanData.ClanID) );
	}

	public void SetData(ClanData data, int index)
	{
		m_ClanData				= data;
		// index is zero-based, so index 0 shows as rank 1.
		m_RankingLabel.text		= string.Format( "{0}", index+1 );
		m_ClanNameLabel.text		= string.Format( "{0}", data.ClanName );
		// The user's own clan, matched by name, turns yellow; every other name is set back to
		// white, so a reused slot does not keep an old highlight.
		if( data.ClanName == Main.st_UserData.m_UserInfo.ClanName ) {
			m_ClanNameLabel.color		= new Color32( 255, 255, 0, 255 );
		} else {
			m_ClanNameLabel.color		= new Color32( 255, 255, 255, 255 );
		}
		m_ClanLevel.text			= string.Format( "Lv.{0}", data.ClanLevel );
		// An AzitID of -1 clears the castle label; any other ID is looked up in the castle table
		// to show its level and its name in the user's language.
		if (data.AzitID == -1) {
			m_HaveCastleNameLabel.text = string.Empty;
		} else {
			AzitTable aztTable = Main.st_GameTableManager.Find_AZT_Table (data.AzitID);
			if (aztTable != null) {
				m_HaveCastleNameLabel.text = string.Format ("Lv.{0} {1}", aztTable.Level, aztTable.Name[ Main.st_UserData.m_LanguageIdx ]);
			}
		}

		// Capacity is five members per clan level: a level 3 clan with 12 members shows "12 / 15".
		m_MemberCntLabel.text		= string.Format( "{0} / {1}", data.MemberCount, data.ClanLevel * 5);

		string masterlast = Main.st_FriendManager.GetLastConnectTimeString (data.MasterLastConnectTime);

		m_ClanMasterNameLabel.text	= string.Format( "{0} ({1})", data.MasterName, masterlast );
		if( data.MasterName == Main.st_UserData.m_UserInfo.NickName ) {
			m_ClanMasterNameLabel.color	= new Color32( 255, 255, 0, 255 );
		} else {
			m_ClanMasterNameLabel.color	= new Color32( 255, 255, 255, 255 );
		}		
		m_ClanCreateDayLevel.text	= string.Format("{0}", data.CreateDate);

		// A ClanID of -1 counts as having no clan, and only in that case does the join button
		// appear.
		if( Main.st_UserData.m_UserInfo.ClanID == -1 ){
			m_JoinBtnRoot.SetActive( true );
		} else {
			m_JoinBtnRoot.SetActive( false );
		}
	}

	/// <summary>
	/// Set while the slot is taken from its window's pool.
	/// </summary>
	public bool m_Active;
}
