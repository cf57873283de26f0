/*
 * Shows one row of a PvP ranking from a FriendData: position, master character name and portrait,
 * level, weekly BP maximum and win streak. SetData is the only entry point and rewrites every
 * label and colour on each call, so a reused row keeps nothing from its previous data.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PVPHeroListSlot : MonoBehaviour {
    public InnCharListSlot m_FriendMasterCharSlot;
    public UILabel m_FriendNameLabel;
    public UILabel m_ClanNameLabel;
    public UILabel m_PVPPointLabel;
    public UILabel m_PvPStraightVictoriesLabel;
    public UILabel m_RankingLabel;
    FriendData m_FriendData;


	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update (){

	}

    void ClickFightBtn()
    {

    }
	public void SetData(FriendData _data , int _index ){
        m_FriendData = _data;
        
        // _index is zero-based, so index 0 is shown as rank 1.
        m_RankingLabel.text = string.Format("{0}", _index + 1);
		m_FriendNameLabel.text = string.Format("{0}", m_FriendData.deckMasterCharName);
		
		// The name turns yellow only for the signed-in user's own row.
		if (m_FriendData.ownerID == Main.st_UserData.m_UserInfo.userID) {         
			m_FriendNameLabel.color = new Color32( 255,255,0,255 );
		} else {
			m_FriendNameLabel.color = new Color32( 255,255,255,255 );
		}
		
		CharTable ct = Main.st_GameTableManager.Find_CHT_Table( m_FriendData.deckMasterCharID );
		
		if (ct != null) {
			// This inventory record is built only for display from the table entry, with invenNo
			// set to -1.
			CharInvenData tInvenData = new CharInvenData();
			tInvenData.u_iCharTableID  = (ObscuredInt)m_FriendData.deckMasterCharID;
			tInvenData.uInvenCharLevel = (ObscuredInt)(int)m_FriendData.deckMasterCharLevel;
			tInvenData.invenNo 	    = (ObscuredInt)(-1);
			tInvenData.m_CHT_Table      = ct;			
			m_FriendMasterCharSlot.SetOpenType(InnCharListSlotOpenType.OtherUserMasterChar);
			
			m_FriendMasterCharSlot.SetData( tInvenData );
		} else {
			// An unknown character id clears the portrait slot.
			m_FriendMasterCharSlot.SetData( null );
		}

		
		// This label shows Level, and turns yellow when Level equals the user's clanLevel.
		m_ClanNameLabel.text = string.Format("{0}",m_FriendData.Level );
        if (m_FriendData.Level == Main.st_UserData.m_UserInfo.clanLevel)
        {
            m_ClanNameLabel.color = new Color32(255, 255, 0, 255);
        }
        else
        {
            m_ClanNameLabel.color = new Color32(255, 255, 255, 255);
        }

        // N0 adds group separators and no decimals, e.g. 12345 becomes "12,345" under an English
        // culture.
        m_PVPPointLabel.text = string.Format("{0:N0}", m_FriendData.BPWeekMax);
		m_PvPStraightVictoriesLabel.text =  string.Format("{0:N0}",m_FriendData.StraightVictories);
		
		
	}
}
