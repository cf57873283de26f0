/*
 * A hero card reused across many windows: inventory, deck building, storage, collection, lobby,
 * and the enchant, upgrade, sell and grade-up resource pickers. The cell gets its hero from the
 * reusable scroll view through UpdateData, which also sets the open type. It can instead get it
 * from SetData, which keeps the open type set earlier by SetOpenType. UpdateWindow then draws the
 * card, and the open type decides extras such as the selected marker, the collection's blank cards
 * and the deck's select marker. ClickChar uses the same open type to pick which window receives
 * the click. Many properties at the end are alternate names over the same three fields.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Picker windows come in pairs. A "List" value marks a card in the pool of candidates, whose click
/// adds the hero; the matching value without "List" marks a chosen card, whose click removes it.
/// </summary>
public enum InnCharListSlotOpenType
{
	SelectedCharSlot,
	DeckCharList,
	Inven,
	StoreHouse,
	Collection,
	Lobby,
	EnchantResource,
	EnchantResourceList,
	UpgradeResource,
	UpGradeResourceList,
	SellHero,
	SellHeroList,
	EnchantOptionResources,
	EnchantOptionResourcesList,
	DefaultGradeUpresources,
	DefaultGradeUpList,

	DeckRecom
	, InnSelectedCharSlot
	, OtherUserMasterChar
}

public class InnCharListSlot : UIReuseScrollViewCell
{
    public	CharInvenData	m_charInvenData;

	public	UILabel	m_CharLevelLabel;

	public	UISprite	m_ClassTypeImageSprite;

	public	UILabel		m_CharNameLabel;

	public	CharStarController	m_CharStarCont;

	public	GameObject	m_CharFullViewObj;

	public	GameObject	m_FocusObj;

	public	bool	m_isInit;

	public	GameObject	m_IsSelect;

	/// <summary>
	/// Sort number of the slot; the int properties at the end all alias it.
	/// </summary>
	public	int			m_CharSlotSortNo;

	public UIButton m_CancelRecruitBtn;

	InnCharListSlotOpenType m_OpenType;

	public	GameObject	m_SelectObj;

	public	UILabel		m_SubLabel;

	public UILabel m_EnchantLabel;

	public UILabel m_BPLabel;

	public UILabel m_CommentLabel;

	public	UISprite	m_CharImageSprite;

    public UISprite m_TypeSprite;

	public	UISprite	m_BG_GradeSprite;

	public	GameObject	m_NumberOutlineObj;

	public	GameObject	m_NoCharObj;

	public	UISlider	m_ExpSlider;

	public	UILabel		m_ExpLabel;

	public UISprite m_PassiveBackGroundSprite;

	public UISprite m_PassiveOBjSprite;

    void Awake()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Cells carrying data of another type are ignored and keep their current drawing.
    /// </summary>
    public override void UpdateData(IReuseCellData cell_data)
    {
        ItemCellData icd = cell_data as ItemCellData;

        if (icd == null)
            return;
 
        m_charInvenData = icd.m_charInvenData;
        m_OpenType = icd.openType;

        UpdateWindow();
    }

	public	void	UpdateWindow()
	{
		if( m_OpenType == InnCharListSlotOpenType.Collection )
		{
			// In the collection a hero with neither mainCharacter nor crt_exp set shows as a blank
			// card; missing hero data falls through to the null check that follows.
			if( m_charInvenData != null && m_charInvenData.m_pCT != null && m_charInvenData.m_pCT.mainCharacter == 0 && m_charInvenData.m_pCT.crt_exp == 0 )
			{
				m_CharFullViewObj.SetActive(false);
				m_NoCharObj.SetActive(true);
				if( m_ExpSlider != null )
					m_ExpSlider.gameObject.SetActive(false);

				return;
			}
		}

		// A missing hero or missing table row shows the empty card on the lowest grade frame.
		if( m_charInvenData == null || m_charInvenData.m_pCT == null )
		{

			m_CharFullViewObj.SetActive(false);
			m_NoCharObj.SetActive(true);

			m_BG_GradeSprite.spriteName = "box_1grade";

			return;
		}



		// The frame follows the enchant count: enchant 3 picks "box_3grade".
		m_BG_GradeSprite.spriteName = string.Format("box_{0}grade",(int)m_charInvenData.enchant);

		switch( m_charInvenData.m_pCT.charClassType )
		{
			case 0:
			{
				m_ClassTypeImageSprite.spriteName = "card_job_knight";
				break;
			}
			case 1:
			{
				m_ClassTypeImageSprite.spriteName = "card_job_archer";
				break;
			}
			case 2:
			{
				m_ClassTypeImageSprite.spriteName = "card_job_wizard";
				break;
			}
			case 3:
			{
				m_ClassTypeImageSprite.spriteName = "card_job_healer";
				break;
			}
		}

		if( m_TypeSprite != null )
		{
			switch ( m_charInvenData.m_pCT.type )
			{
				case 0:
				{
					m_TypeSprite.spriteName = "ui_attribute_1";
					break;
				}
				case 1:
				{
					m_TypeSprite.spriteName = "ui_attribute_2";
					break;
				}
				case 2:
				{
					m_TypeSprite.spriteName = "ui_attribute_3";
					break;
				}
				case 3:
				{
					m_TypeSprite.spriteName = "ui_attribute_4";
					break;
				}
				case 4:
				{
					m_TypeSprite.spriteName = "ui_attribute_5";
					break;
				}
			}
		}

		m_CharLevelLabel.text = string.Format("{0}", Main.st_CharacterManager.GetLevel(m_charInvenData.level));
		m_CharImageSprite.spriteName =  string.Format("{0}", m_charInvenData.m_pCT.resource_id);
		m_CharNameLabel.text = string.Format("{0}", m_charInvenData.m_pCT.char_name[Main.st_UserData.m_LanguageIdx]);


        float cal_offset = 4.5f;

        Vector3 startPos = m_CharStarCont.transform.localPosition;
        // Moves the stars right by 4.5 per enchant step, truncated: enchant 3 gives 9, and enchant
        // 4 gives 13.5, so 13.
        startPos.x = (int)((int)m_charInvenData.enchant * cal_offset - cal_offset);
        m_CharStarCont.transform.localPosition = startPos;


		m_CharStarCont.SetStar((int)m_charInvenData.enchant);

		m_CharFullViewObj.SetActive(true);
		m_NoCharObj.SetActive(false);

		// In the inventory, a marker flags heroes already in the selected deck.
		if( m_OpenType == InnCharListSlotOpenType.Inven )
		{
			if( Main.st_CharacterManager.isExistSelectedChar(m_charInvenData.uniq_id) == true )
			{
				m_IsSelect.SetActive(true);
			}
			else
			{
				m_IsSelect.SetActive(false);
			}
		}


		// Only enchant above the hero's base grade is shown: enchant 5 on grade 3 shows "(+2)".
		if( m_charInvenData.enchant > m_charInvenData.m_pCT.grade )
		{
			m_EnchantLabel.text = string.Format("(+{0})", (int)(m_charInvenData.enchant - m_charInvenData.m_pCT.grade));
		}
		else
		{
			m_EnchantLabel.text = string.Empty;
		}

        m_BPLabel.text = string.Format("BP {0}", m_charInvenData.power);

		// The collection shows the hero name in the level label, overwriting the level set above.
		if( m_OpenType == InnCharListSlotOpenType.Collection )
		{
			m_CharLevelLabel.text = string.Format("{0}",m_charInvenData.m_pCT.char_name[Main.st_UserData.m_LanguageIdx]);
		}


		if( m_CommentLabel != null )
		{
			float per_total = 0.0f;
			float per_calc  = 0.0f;

			bool isSetEmpty = false;

	        // Each filled buff slot (index not -1) adds value divided by the table maximum. The
	        // sum is divided by four whatever the number of filled slots: 50 of 100 and 30 of 60
	        // give (0.5 + 0.5) / 4 × 100 = 25, shown as "25%". The result is also written back to
	        // the hero's m_calc_slot_buff_rate, and the label is cleared when no slot is filled.
	        for (int i = 0; i < 4; i++)
	        {
	            if (m_charInvenData.m_SlotBuff_idx[i] != -1)
	            {
	                isSetEmpty = true;

	                BuffTable buf = Main.st_GameTableManager.m_BUF[(int)m_charInvenData.m_SlotBuff_idx[i]];

	                if (buf != null)
	                {
	                    per_total += (float)(int)m_charInvenData.m_SlotBuff_val[i] / (float)buf.m_iMax;
	                }
	            }
	        }
	        m_charInvenData.m_calc_slot_buff_rate = (per_total / 4.0f) * 100.0f;
	        per_calc = m_charInvenData.m_calc_slot_buff_rate;

			if( isSetEmpty == true )
				m_CommentLabel.text = string.Format("{0:N0}%", per_calc);
			else
				m_CommentLabel.text = string.Empty;
		}

		if( m_NumberOutlineObj != null )
		{
			// The outline marks heroes whose m_iIsBestHero is 1.
			if( (int)m_charInvenData.m_iIsBestHero == 1 )
			{
				m_NumberOutlineObj.SetActive(true);
			}
			else
			{
				m_NumberOutlineObj.SetActive(false);
			}
		}


		switch(m_OpenType)
		{
		    case InnCharListSlotOpenType.DeckCharList:
		        {

		            // In deck building the select marker appears only while no empty deck slot is
		            // pending (m_iEmptySlotIndex is -1) and the hero is not already in the deck.
		            if (Main.st_DeckWindowManager.m_iEmptySlotIndex == -1)
		            {
		                if (Main.st_CharacterManager.isExistSelectedChar(m_charInvenData.uniq_id) == true)
		                {
		                    m_SelectObj.SetActive(false);
		                }
		                else
		                {
		                    m_SelectObj.SetActive(true);
		                }

		            }
		            else
		            {
		                m_SelectObj.SetActive(false);
		            }


		            break;
		        }
		}

		if( m_ExpSlider != null )
		{
			m_ExpSlider.gameObject.SetActive(true);

			// Experience is counted out of 10: crt_exp 4 gives a bar of 0.4 and the text "4/10".
			m_ExpSlider.value = m_charInvenData.m_pCT.crt_exp / 10f;
			m_ExpLabel.text = string.Format("{0}/{1}",m_charInvenData.m_pCT.crt_exp,10);
		}


		if( m_PassiveOBjSprite != null )
		{
            PassiveTable passive = Main.st_GameTableManager.Find_PSV_Table((int)m_charInvenData.m_ChemiIndex);
			if( passive != null)
			{
			
				// Passives with active_type 1 use frames five grades higher: grade 2 gives
				// "box_8grade" instead of "box_3grade".
				if( (int)passive.active_type == 1 )
				{
					m_PassiveBackGroundSprite.spriteName = string.Format("box_{0}grade", (int)passive.grade + 1 + 5);
				}
				else
				{
					m_PassiveBackGroundSprite.spriteName = string.Format("box_{0}grade", (int)passive.grade + 1 );
				}
				m_PassiveOBjSprite.spriteName = passive.icon;
				m_PassiveOBjSprite.gameObject.SetActive(true);
			}
			else
			{
				// The icon is hidden when the chemistry index matches no passive.
				m_PassiveOBjSprite.gameObject.SetActive(false);
			}
		}
	}




    /// <summary>
    /// Routes a click by open type. Types without a case, such as InnSelectedCharSlot and
    /// OtherUserMasterChar, do nothing.
    /// </summary>
    public	void	ClickChar()
	{ 
		switch(m_OpenType)
		{
			case InnCharListSlotOpenType.SelectedCharSlot:
			{
				// Focus cases clear the other windows' focus markers before showing this one.
				if (Main.st_INNWindowManager.isShowDeck == true)
                { 
					Main.st_INNWindowManager.UnFocusAllSlot();
                }

				Main.st_DeckWindowManager.UnFocusAllSlot();
				m_FocusObj.SetActive(true);
				break;
			}
			case InnCharListSlotOpenType.DeckCharList:
			{

				Main.st_DeckWindowManager.UnFocusAllSlot();
				if( m_charInvenData != null )
				{
					Main.st_DeckWindowManager.ClickInvenChar((int)m_charInvenData.uniq_id);
				}	

				break;
			}
			case InnCharListSlotOpenType.Inven:
			{
				Main.st_INNWindowManager.UnFocusAllSlot();

				if( m_charInvenData != null )
				{
                    Main.st_INNWindowManager.SetCurSelectedCharUniqueIndex((int)m_charInvenData.uniq_id);
                    Main.st_INNWindowManager.UpdateCharInfo(m_charInvenData);
					m_FocusObj.SetActive(true);
				}

				break;
			}
			case InnCharListSlotOpenType.StoreHouse:
			{
				Main.st_StoreHouseWindow.UnFocusAllSlot();

				if( m_charInvenData != null )
				{
                    Main.st_StoreHouseWindow.UpdateCharInfo(m_charInvenData);
					m_FocusObj.SetActive(true);
				}


				break;
			}
			case InnCharListSlotOpenType.Collection:
			{
				// Same rule as the blank collection card: only heroes with mainCharacter or
				// crt_exp above zero open, and this card is remembered as the last one clicked.
				if( m_charInvenData.m_pCT.mainCharacter > 0 || m_charInvenData.m_pCT.crt_exp > 0 )
				{
                    Main.st_CharCardWindow.OpenWindow(m_charInvenData, false, true);
					Main.st_CharListWindow.m_LastClickCard = this;
				}

				break;
			}
			case InnCharListSlotOpenType.Lobby:
			{
				Main.st_CharCardWindow.OpenWindow(m_charInvenData, false, false);
				break;
			}
			case InnCharListSlotOpenType.EnchantResourceList:
			{
				Main.st_CharEnchantWindow.AddResourceChar(m_charInvenData);
				break;
			}

			case InnCharListSlotOpenType.EnchantResource:
			{
				Main.st_CharEnchantWindow.RemoveResourceChar(m_charInvenData);
				break;
			}
			case InnCharListSlotOpenType.UpGradeResourceList:
			{
				Main.st_CharUpGradeWindow.AddResourceChar(m_charInvenData);
				break;
			}
			case InnCharListSlotOpenType.UpgradeResource:
			{
				Main.st_CharUpGradeWindow.RemoveResourceChar(m_charInvenData);
				break;
			}
			case InnCharListSlotOpenType.SellHeroList:
			{
				Main.st_SellCharWindow.AddResourceChar(m_charInvenData);
				break;
			}
			case InnCharListSlotOpenType.SellHero:
			{
				Main.st_SellCharWindow.RemoveResourceChar(m_charInvenData);
				break;
			}
			case InnCharListSlotOpenType.EnchantOptionResourcesList:
			{
				Main.st_EnchantOptionWindow.AddResourceChar(m_charInvenData);
				break;
			}

			case InnCharListSlotOpenType.EnchantOptionResources:
			{
				Main.st_EnchantOptionWindow.RemoveResourceChar(m_charInvenData);
				break;
			}
			case InnCharListSlotOpenType.DefaultGradeUpList:
			{
				Main.st_CharDefaultGradeUpWindow.AddResourceChar(m_charInvenData);
				break;
			}

			case InnCharListSlotOpenType.DefaultGradeUpresources:
			{
				Main.st_CharDefaultGradeUpWindow.RemoveResourceChar(m_charInvenData);
				break;
			}
            case InnCharListSlotOpenType.DeckRecom:
                {
                    Main.st_CharCardWindow.OpenWindow(m_charInvenData, false, false);
                    break;
                }
        }
	}

	void	ClickChangeBtn()
	{
	}

	/// <summary>
	/// Must be called before SetData for cells not filled by the scroll view, since UpdateWindow
	/// reads the type.
	/// </summary>
	public	void	SetOpenType(InnCharListSlotOpenType om)
	{
        m_OpenType = om;
	}
		
	public	void	SetData(CharInvenData invenData)
	{
		m_charInvenData = invenData;
		UpdateWindow();
	}

	/// <summary>
	/// Set while the slot is taken from its window's pool.
	/// </summary>
	public	bool	m_InUse;

	/// <summary>
	/// Every bool property here reads and writes m_InUse, so setting one changes all of them.
	/// </summary>
	public bool isLoad { get { return m_InUse; } set { m_InUse = value; } }
	public bool isOperate { get { return m_InUse; } set { m_InUse = value; } }
	public bool m_Enable { get { return m_InUse; } set { m_InUse = value; } }
	public bool m_bActive { get { return m_InUse; } set { m_InUse = value; } }
	public bool m_bUse { get { return m_InUse; } set { m_InUse = value; } }
	public bool m_bValue { get { return m_InUse; } set { m_InUse = value; } }
	public bool m_isUsed { get { return m_InUse; } set { m_InUse = value; } }
	public bool useObj { get { return m_InUse; } set { m_InUse = value; } }
	/// <summary>
	/// These four alias m_CharSlotSortNo, and m_FocusSprite aliases m_FocusObj.
	/// </summary>
	public int m_Index { get { return m_CharSlotSortNo; } set { m_CharSlotSortNo = value; } }
	public int m_SlotNumber { get { return m_CharSlotSortNo; } set { m_CharSlotSortNo = value; } }
	public int m_nID { get { return m_CharSlotSortNo; } set { m_CharSlotSortNo = value; } }
	public int slotIndex { get { return m_CharSlotSortNo; } set { m_CharSlotSortNo = value; } }
	public GameObject m_FocusSprite { get { return m_FocusObj; } set { m_FocusObj = value; } }
}
