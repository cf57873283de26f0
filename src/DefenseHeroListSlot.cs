/*
 * Fills one ranking row from a FriendData: a single master hero portrait, the player and clan
 * names highlighted when they match the local user, and raid damage totals. The abandon and
 * add-friend buttons start friend requests with the user ID stored by SetData, so SetData must run
 * first.
 */
using UnityEngine;

public class DefenseHeroListSlot : MonoBehaviour
{
	public bool bInit;

	public InnCharListSlot m_FriendMasterCharSlot;
	public UILabel m_FriendNameLabel;
	public UILabel m_ClanNameLabel;
	public UILabel m_HeroCnt;
	public UILabel m_LastConnectDayLabel;

	public UILabel m_TotalRaidDamageLabel;
	public UILabel m_MaxRaidDamageLabel;
	public UILabel m_RankingLabel;
	private FriendData m_FriendData;

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	private void ClickVisitBtn ()
	{
	}

	private void ClickGiftBtn ()
	{
	}

	private void ClickAbandonBtn ()
	{
		StartCoroutine( Main.st_FriendManager.REQ_RemoveFriend(m_FriendData.UserID) );
	}

	private void ClickAddFriendBtn ()
	{
		StartCoroutine( Main.st_FriendManager.REQ_AddFriend(m_FriendData.UserID) );
	}

	public void SetData(FriendData data, int rank)
	{
		m_FriendData				= data;
		// Only the character ID, index, level and table are filled; every other field of the
		// portrait data keeps its default.
		CharInvenData charInvenData =new CharInvenData();
		charInvenData.CharID	= (int)m_FriendData.MasterCharID;
		charInvenData.CharIndex	= -1;
		charInvenData.Level = (int)m_FriendData.MasterCharLevel;
		charInvenData.CharTable	= Main.st_GameTableManager.Find_CHT_Table( charInvenData.CharID );

		m_FriendMasterCharSlot.SetData( charInvenData );

		// rank is zero-based, so rank 0 shows as 1.
		m_RankingLabel.text			= string.Format( "{0}", rank+1 );
		m_FriendNameLabel.text		= string.Format( "{0}", m_FriendData.NickName );
		// The player name turns yellow only on the local user's own row, matched by user ID.
		if( m_FriendData.UserID == Main.st_UserData.m_UserInfo.UserID ) {
			m_FriendNameLabel.color		= new Color32( 255, 255, 0, 255 );
		} else {
			m_FriendNameLabel.color		= new Color32( 255, 255, 255, 255 );
		}
		m_ClanNameLabel.text		= string.Format( "{0}", m_FriendData.ClanName );
		if( m_FriendData.ClanName == Main.st_UserData.m_UserInfo.ClanName ) {
			m_ClanNameLabel.color		= new Color32( 255, 255, 0, 255 );
		} else {
			m_ClanNameLabel.color		= new Color32( 255, 255, 255, 255 );
		}
		// Both damage figures use N0, so 1500000 shows as "1,500,000" in a culture that uses
		// commas.
		m_TotalRaidDamageLabel.text	= string.Format( "{0:N0}", m_FriendData.TotalRaidDamage );
		m_MaxRaidDamageLabel.text	= string.Format( "{0:N0}", m_FriendData.MaxRaidDamage );
	}
}
