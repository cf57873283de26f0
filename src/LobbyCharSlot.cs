/*
 * Shows one character card in lobby, deck or inn lists. SetData stores a CharInvenData, and
 * UpdateWindow rebuilds the whole card from it: grade frame, class and element icons, level, name,
 * stars, upgrade count, enchant percentage, passive icon and rune slots. It then spawns the
 * character model through SetCharImage. Call SetOpenType before use, because m_OpenType decides
 * whether the in-use mark is refreshed and where ClickChar sends a click. SetTalk and Update run a
 * speech-bubble timer that works apart from the card data, and CloseWindow removes the spawned
 * model and stops the sorting controller.
 */
using UnityEngine;

/*
 * 로비에서 사용중인 캐릭터 슬롯
 */
public class LobbyCharSlot : MonoBehaviour {
    public bool bAC;
	/// <summary>
	/// Five rune slot views, indexed the same as m_pCharInvenData.m_Rune. UpdateWindow treats a
	/// null first entry as the whole rune row being absent and skips all five.
	/// </summary>
	public RuneSlot[] m_RuneSlots = new RuneSlot[5];
	//
	private InnCharListSlotOpenType	m_OpenType;

	public CharInvenData m_pCharInvenData;
	//
	public UILabel m_LevelLabel;
	public UISprite m_CharSprite;
	public UILabel m_CharNameLabel;
	public CharStarController m_CharStarController;
	public GameObject m_ShowRoot;
	public GameObject m_HideRoot;
	public GameObject m_FocusObj;
    public UIButton m_ChangeBtn;
    public GameObject m_UseMarkObj;
	public int m_CharSlotIndex;
	public UILabel m_ChangeBtnLabel;
	public UILabel m_UpgradeCntLabel;
	//
	public UILabel m_BattlePointLabel;
	public UISprite m_ArmyTypeIcon;
	//
	public UISprite m_GradeBG;
	public InGUICharSortingController	m_InGUICharSortingController;
	//
	public GameObject TalkObj;
	public UISprite TalkBalloonSprite;
	public UILabel TalkLabel;
	/// <summary>
	/// Seconds the bubble stays visible once it appears; SetTalk sets it to 2 and Update counts it
	/// down.
	/// </summary>
	public float TalkBoxShowLeftTime;
	//
	private float m_TalkDuration;
	public int m_nTalkCount;
	//
	public UILabel m_EnchantOptionLabel;
	public UISprite m_ElementTypeIcon;
	//
	public UISprite	m_PassiveIcon;
	public UISprite	m_PassiveLevelBG;

    /// <summary>
    /// Queues a line of speech: the bubble appears after duration seconds and then stays for 2
    /// seconds. Calling again restarts both timers and replaces the text; m_nTalkCount only counts
    /// calls.
    /// </summary>
    public void SetTalk(string szText, float duration)
    {
        ++m_nTalkCount;
        m_TalkDuration = duration;
        TalkLabel.text = szText;
        TalkBoxShowLeftTime = 2f;
    }

    #region UNITY
    void Awake()
    {
    }

    /// <summary>
    /// Bubble timer, active only when TalkObj is assigned. Example: SetTalk(text, 1) shows the
    /// bubble once 1 s has passed, hides it about 2 s later, then parks m_TalkDuration so the
    /// bubble stays hidden.
    /// </summary>
    void Update()
    {
        if (TalkObj != null)
        {
            m_TalkDuration -= Time.deltaTime;
            if (m_TalkDuration <= 0f)
            {
                if (!TalkObj.activeSelf)
                {
                    TalkObj.SetActive(true);
                }

                if (TalkBoxShowLeftTime >= 0f)
                {
                    TalkBoxShowLeftTime -= Time.deltaTime;
                    if (TalkBoxShowLeftTime <= 0f)
                    {
                        TalkBoxShowLeftTime = 0f;
                        m_TalkDuration = 9999999f;
                        if (TalkObj.activeSelf)
                        {
                            TalkObj.SetActive(false);
                        }
                    }
                }
            }
        }
    }
    #endregion

    public void CloseWindow()
	{
		NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject);
		m_InGUICharSortingController.Stop();
	}

	/// <summary>
	/// Rebuilds every visual from m_pCharInvenData. A slot with no data or no basic table takes the
	/// early branch: the model is removed, the hide root is shown, the frame is reset to grade 1,
	/// and the enchant text, runes and passive icon are cleared or hidden.
	/// </summary>
	void UpdateWindow()
	{
		if (m_pCharInvenData == null || m_pCharInvenData.m_BasicTable == null)
		{
			NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject);
			m_ShowRoot.SetActive(false);
			m_HideRoot.SetActive(true);
			//
			m_GradeBG.spriteName = "box_1grade";

			if (m_EnchantOptionLabel != null)
			{
				m_EnchantOptionLabel.text = string.Empty;
			}

			if(m_RuneSlots[0] != null)
			{
				for(int i = 0; i < 5; i++)
				{
					m_RuneSlots[i].gameObject.SetActive(false);
				}
			}

			if(m_PassiveIcon != null)
			{
				m_PassiveIcon.gameObject.SetActive(false);
			}
			return;
		}

		// The frame sprite follows the owned grade, e.g. grade 4 gives box_4grade.
		m_GradeBG.spriteName = string.Format("box_{0}grade", m_pCharInvenData.m_nGrade);

		// Army types other than these four leave the icon at its previous sprite.
		switch (m_pCharInvenData.m_BasicTable.m_ArmyType)
		{
			case ARMY_TYPE.knight:
				m_ArmyTypeIcon.spriteName = "card_job_knight";
				break;
			case ARMY_TYPE.archer:
				m_ArmyTypeIcon.spriteName = "card_job_archer";
				break;
			case ARMY_TYPE.wizard:
				m_ArmyTypeIcon.spriteName = "card_job_wizard";
				break;
			case ARMY_TYPE.healer:
				m_ArmyTypeIcon.spriteName = "card_job_healer";
				break;
		}

		m_LevelLabel.text = string.Format("Lv.{0}", Main.st_CharacterManager.GetLevel(m_pCharInvenData.m_Exp));
		m_CharSprite.spriteName = string.Format("{0}", m_pCharInvenData.m_BasicTable.m_IconPortrait);
		m_CharNameLabel.text = string.Format("{0}", m_pCharInvenData.m_BasicTable.m_Name[DataManager.m_SelectedLanguage]);

		float	nStarSpace = 4.5f;
		Vector3	TempPos = m_CharStarController.transform.localPosition;
		// Shifts the star row right by 4.5 for each star beyond the first, cut to whole units:
		// grade 3 gives x = 9, and grade 4 gives 13.5 cut to 13.
		TempPos.x = (int)(m_pCharInvenData.m_nGrade*nStarSpace - nStarSpace);
		m_CharStarController.transform.localPosition = TempPos;
		m_CharStarController.SetStar((int)m_pCharInvenData.m_nGrade);

		m_ShowRoot.SetActive(true);
		m_HideRoot.SetActive(false);

		// Only inventory slots refresh the in-use mark; other open types leave it as it was.
		if (m_OpenType == InnCharListSlotOpenType.Inven)
		{
            if (Main.st_CharacterManager.isExistSelectedChar(m_pCharInvenData.m_nUniqueIndex))
			{
				m_UseMarkObj.SetActive(true);
			}
			else
			{
				m_UseMarkObj.SetActive(false);
			}
		}

		// Shows how far the owned grade exceeds the table's base grade, e.g. base 3 raised to 5
		// shows (+2); with no raise the label is empty.
		if (m_pCharInvenData.m_nGrade > m_pCharInvenData.m_BasicTable.m_Grade)
		{
			m_UpgradeCntLabel.text = string.Format("(+{0})", m_pCharInvenData.m_nGrade - m_pCharInvenData.m_BasicTable.m_Grade);
		}
		else
		{
			m_UpgradeCntLabel.text = string.Empty;
		}

        SetCharImage();

		// Each of the four buff slots whose ID is not -1 adds its value divided by that buff's
		// m_GradeValue. The sum is always divided by 4, so empty slots count as zero. Example: two
		// buffs at full grade value give r = 2 and show 50%. If every ID is -1, the label is
		// cleared.
		if (m_EnchantOptionLabel != null)
		{
			float r = 0.0f;
			bool b = false;
			for(int i = 0; i < 4; i++)
			{
				if(m_pCharInvenData.m_BuffID[i] != -1)
				{
					b = true;
					BuffTable bf = Main.st_GameTableManager.m_BUF[m_pCharInvenData.m_BuffID[i]];
					if(bf != null)
					{
						r += ((float)m_pCharInvenData.m_BuffValue[i] / (float)bf.m_GradeValue);
					}
				}
			}

			if(b)
			{
				m_EnchantOptionLabel.text = string.Format	("{0:N0}%", r / 4.0f * 100.0f);
			}
			else
			{
				m_EnchantOptionLabel.text = string.Empty;
			}
		}

		// Force types 0 to 4 map to attribute sprites 1 to 5; any other value keeps the previous
		// sprite.
		if (m_ElementTypeIcon != null)
		{
			switch (m_pCharInvenData.m_BasicTable.m_ForceType)
			{
				case 0:
					m_ElementTypeIcon.spriteName = "ui_attribute_1";
					break;
				case 1:
					m_ElementTypeIcon.spriteName = "ui_attribute_2";
					break;
				case 2:
					m_ElementTypeIcon.spriteName = "ui_attribute_3";
					break;
				case 3:
					m_ElementTypeIcon.spriteName = "ui_attribute_4";
					break;
				case 4:
					m_ElementTypeIcon.spriteName = "ui_attribute_5";
					break;
			}
		}
		
		if(m_PassiveIcon != null)
		{
			PassiveTable pt = Main.st_GameTableManager.Find_PSV_Table(m_pCharInvenData.m_nPassiveID);
			if(pt != null)
			{
				// Background type 1 uses frames offset by five, so ntype 0 gives box_6grade; other
				// types give box_1grade for ntype 0.
				if(pt.nBGType == 1)
				{
					m_PassiveLevelBG.spriteName = string.Format("box_{0}grade", pt.ntype + 5 + 1);
				}
				else
				{
					m_PassiveLevelBG.spriteName = string.Format("box_{0}grade", pt.ntype + 1);
				}
				m_PassiveIcon.spriteName = pt.m_IconName;
				m_PassiveIcon.gameObject.SetActive(true);
			}
			else
			{
				m_PassiveIcon.gameObject.SetActive(false);
			}
		}

		// Each rune slot always receives the lookup result, even when hidden. A rune ID of -2
		// hides the slot, and any other value shows it.
		if(m_RuneSlots[0] != null)
		{
			for(int i = 0; i < 5; i++)
			{
				RuneTable rt = Main.st_GameTableManager.Find_RNT_Table(m_pCharInvenData.m_Rune[i]);
				m_RuneSlots[i].SetData(rt);
				if(m_pCharInvenData.m_Rune [i] == -2)
				{
					m_RuneSlots[i].gameObject.SetActive(false);
				}
				else
				{
					m_RuneSlots[i].gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Opens the character card window for this slot's data, the same call ClickChar makes for
	/// lobby slots.
	/// </summary>
	public void ClickShowInfo()
	{
		Main.st_CharCardWindow.OpenWindow(m_pCharInvenData, false, false);
	}

	public void ClickChar()
	{
		// Deck slot: notifies the deck window, clears every focus there, then focuses this slot.
		// The focus must be set after UnFocusAllSlot, or that call would clear it.
		if (m_OpenType == InnCharListSlotOpenType.SelectedCharSlot)
		{
			Main.st_DeckWindowManager.ClickDeckChar(this);
			Main.st_DeckWindowManager.UnFocusAllSlot();
			m_FocusObj.SetActive(true);
		}
		else if (m_OpenType == InnCharListSlotOpenType.InnSelectedCharSlot)
		{
			// Inn slot: focus is cleared first, and an empty slot stays unfocused without changing
			// the inn selection.
			Main.st_INNWindowManager.UnFocusAllSlot();
			if (m_pCharInvenData != null)
			{
                Main.st_INNWindowManager.SetCurSelectedCharUniqueIndex(m_pCharInvenData.m_nUniqueIndex);
                
                Main.st_INNWindowManager.UpdateCharInfo(m_pCharInvenData);
                
                m_FocusObj.SetActive(true);
			}
		}
		else if (m_OpenType == InnCharListSlotOpenType.Lobby)
		{
			Main.st_CharCardWindow.OpenWindow(m_pCharInvenData, false, false);
		}
	}

	/// <summary>
	/// Passes this slot to the inn window's change-button handling.
	/// </summary>
	void ClickChangeBtn()
	{
		Main.st_INNWindowManager.ClickChangeCharBtn(this);
	}

	/// <summary>
	/// Replaces the displayed model. It clears earlier children of the sorting controller, loads
	/// and instantiates the prefab named by the basic table from Resources, and applies weapon
	/// visuals. It then moves the model onto the NGUI layer and parents it with zero offset, no
	/// rotation and unit scale. Init runs last so the controller works on the new child. Needs
	/// m_pCharInvenData and its basic table to be set.
	/// </summary>
	public void SetCharImage()
	{
		NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject);

		GameObject pTmpObj = null;
		pTmpObj = (GameObject)Instantiate(Resources.Load(m_pCharInvenData.m_BasicTable.m_CharPrefab));
        Main.st_CharacterManager.SetWeaponImg(pTmpObj, m_pCharInvenData);
		NGUITools.SetChildLayer(pTmpObj.transform, LayerMask.NameToLayer("NGUI"));
		if (pTmpObj != null)
		{
			Transform pTmpTr = pTmpObj.transform;
			pTmpTr.parent = m_InGUICharSortingController.gameObject.transform;
			pTmpTr.localPosition = Vector3.zero;
			pTmpTr.localRotation = Quaternion.identity;
			pTmpTr.localScale = Vector3.one;
			pTmpTr.gameObject.layer = m_InGUICharSortingController.gameObject.layer;
		}

		m_InGUICharSortingController.Init();
	}

	public void SetOpenType(InnCharListSlotOpenType firstOpenType)
	{
		m_OpenType = firstOpenType;
	}

	public void SetData(CharInvenData Data)
	{
        // Hides any pending bubble and zeroes its visible time whenever the slot gets new data.
        if (TalkObj != null)
        {
            TalkObj.SetActive(false);
            TalkBoxShowLeftTime = 0f;
        }
		m_pCharInvenData = Data;
		UpdateWindow();
	}
}
