/*
 * Shows one friend as a raid helper: name, level, BP and up to four deck characters rebuilt from a
 * text deck string. It also has a checkbox whose clicks go to the raid friend list window along
 * with this slot. SetData parses deckinfo and places each character into one of four portrait
 * slots by its position in deckGrid.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class RaidFriendListSlot : MonoBehaviour {
    public UILabel m_ClanNameLabel;
    public UILabel m_FriendNameLabel;
    public UILabel m_BattleRatingLabel;  
    public FriendData m_pFriendData;
    public UIToggle m_CheckBox;
	public UILabel	m_MessageLabel;
	public InnCharListSlot[] m_FriendMasterCharSlot = new InnCharListSlot[4];

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update (){

	}

    void ClickCheckBtn()
    {
        Main.st_RaidFriendListWindow.ClickCheckbtn(this);
    }

    public void SetData(FriendData _FriendData)
    {
        m_pFriendData = _FriendData;

        m_FriendNameLabel.text = string.Format("{0}", m_pFriendData.deckMasterCharName);
        m_ClanNameLabel.text = string.Format("{0}", m_pFriendData.Level);
        // Text id 221 is used as the format string, with BP as its first argument.
        m_BattleRatingLabel.text = string.Format(ErrorList.GetErrorText(221), m_pFriendData.BP );

		// All four portraits are cleared first, so positions with no character stay empty when the
		// slot is reused.
		for (int i = 0; i < 4; i++) {
			m_FriendMasterCharSlot [i].SetData (null);
		}
		
		// deckinfo holds one entry per character, separated by '|'. Entries of one character or
		// less are skipped.
		string[] friendDeckInfo = _FriendData.deckinfo.Split ('|');

		for (int i = 0; i < friendDeckInfo.Length; i++) {
			if (friendDeckInfo [i].Length > 1) {
				// Fields are separated by commas and begin with invenNo, table id, level and
				// grade. For example, "12,305,40,5" gives invenNo 12, table 305, level 40 and
				// grade 5. int.Parse throws on a non-numeric field.
				string[] friendCharInfo = friendDeckInfo [i].Split (',');
				
				CharInvenData charInvenData = new CharInvenData ();
				charInvenData.invenNo 	= (ObscuredInt)(int.Parse (friendCharInfo [0]));
				charInvenData.u_iCharTableID = (ObscuredInt)(int.Parse (friendCharInfo [1]));
				charInvenData.uInvenCharLevel = (ObscuredInt)(int.Parse (friendCharInfo [2]));
				charInvenData.u_iGrade 	    = (ObscuredInt)(int.Parse (friendCharInfo [3]));
				
				// When there are more than four fields, indices 4 to 7 are read as equipment ids
				// and 8 to 11 as elemental ids.
				if( 4 < friendCharInfo.Length ){
					charInvenData.uiEquipment[0] = (ObscuredInt)(int.Parse (friendCharInfo [4]));
					charInvenData.uiEquipment[1] = (ObscuredInt)(int.Parse (friendCharInfo [5]));
					charInvenData.uiEquipment[2] = (ObscuredInt)(int.Parse (friendCharInfo [6]));
					charInvenData.uiEquipment[3] = (ObscuredInt)(int.Parse (friendCharInfo [7]));
					
					
					charInvenData.uiElemental[0] = (ObscuredInt)(int.Parse (friendCharInfo [8]));
					charInvenData.uiElemental[1] = (ObscuredInt)(int.Parse (friendCharInfo [9]));
					charInvenData.uiElemental[2] = (ObscuredInt)(int.Parse(friendCharInfo[10]));
					charInvenData.uiElemental[3] = (ObscuredInt)(int.Parse(friendCharInfo[11]));

				}
				
				// The later fields are read only when the count reaches them: five runes at 12 to
				// 16, equipTransID at 17, evoStep at 18 and CharCostume at 19.
				if( 12 < friendCharInfo.Length ){
					charInvenData.u_iRune[0] = (ObscuredInt)(int.Parse (friendCharInfo [12]));
					charInvenData.u_iRune[1] = (ObscuredInt)(int.Parse (friendCharInfo [13]));
					charInvenData.u_iRune[2] = (ObscuredInt)(int.Parse (friendCharInfo [14]));
					charInvenData.u_iRune[3] = (ObscuredInt)(int.Parse (friendCharInfo [15]));
					charInvenData.u_iRune[4] = (ObscuredInt)(int.Parse (friendCharInfo [16]));
					
				}

				if( 17 < friendCharInfo.Length ){
					charInvenData.equipTransID = (ObscuredInt)(int.Parse (friendCharInfo [17]));

				}

				if (18 < friendCharInfo.Length) {
					charInvenData.evoStep = (ObscuredInt)(int.Parse (friendCharInfo [18]));
				}

				if (19 < friendCharInfo.Length) {
					charInvenData.CharCostume = (ObscuredInt)(int.Parse (friendCharInfo [19]));
				}
		
				charInvenData.m_CHT_Table  = Main.st_GameTableManager.Find_CHT_Table ((int)charInvenData.u_iCharTableID);
				// The deck position comes from invenNo and deckGrid. Any result outside 0 to 3
				// drops the character.
				int deckIndex = Main.st_BattleManager.GetSelectCurCharSortIndex((int)charInvenData.invenNo, _FriendData.deckGrid);
                if (deckIndex >= 0 && deckIndex < 4)
                {
                    m_FriendMasterCharSlot[deckIndex].SetData(charInvenData);
                }
			}
			
		}
		// The level label turns yellow when Level equals the user's clanLevel.
		if (m_pFriendData.Level == Main.st_UserData.m_UserInfo.clanLevel) {         
			m_ClanNameLabel.color = new Color32( 255,255,0,255 );
		} else {
			m_ClanNameLabel.color = new Color32( 255,255,255,255 );
		}

        // The checkbox is unchecked on every refresh.
        m_CheckBox.value = false;
    }

    /// <summary>
    /// Set while the slot is taken from its window's pool.
    /// </summary>
    public bool m_useFlag;
}
