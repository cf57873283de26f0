/*
 * Fills a character detail card from one inventory entry and sends its buttons on to other windows
 * or to server requests. SetData is the single refresh path. It caches the entry, level and max
 * level, rebuilds the character model under the sorting controller, and writes the stats, skill,
 * buffs, runes, card pieces and passive state. UpdateWindow reruns SetData on the cached entry.
 * The click handlers read the cached level fields, so SetData must run before them. Passive reset
 * takes two steps: ClickResetPassiveBtn records a target index and card cost and registers this
 * slot with the message box manager, and ClickPassiveResetOKMessageBtn later sends those values.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CharCardInfoSlot : MonoBehaviour {
	public GameObject m_Root = null;
	public UILabel m_NameLabel = null;
	public CharStarController m_StarController = null;
	public InGUICharSortingController m_InGUICharSortingController = null;
	public UILabel m_AtkLabel = null;
	public UILabel m_HPLabel = null;
	public UILabel m_CriLabel = null;
	public UILabel m_LevelLabel = null;
	public UILabel m_MaxLevelLabel = null;
	public UILabel m_ExpValue = null;
	public UISlider m_ExpGauge = null;
	public UILabel m_SkillNameLabel = null;
	public UILabel m_SkillExplainLabel = null;
	public UIButton m_EnchantBtn = null;
	public UIButton m_UpGradeBtn = null;
	public UIButton m_EnchantOptionBtn = null;
	public UIButton m_DefaultGradeUpBtn = null;
	public UILabel m_CharStoryLabel = null;
	
	public CharInvenData m_pCharInvenData = null;

	public GameObject	m_NewMark = null;

	public UILabel m_BattlePointLabel = null;

	public UISprite m_ArmyTypeIcon = null;
	public UISprite	m_GradeBG = null;
	public UISprite m_SkillIcon = null;
	public UISprite m_SkillGradeBG = null;
	
	/// <summary>
	/// Level and max level cached by SetData; the enchant, upgrade, option, rune and weapon
	/// handlers compare against these instead of recomputing them.
	/// </summary>
	private int m_iLevel = 0;
	private int m_iMaxLevel = 0;

	public GameObject m_StatRoot = null;
	public GameObject m_StoryRoot = null;
	public UILabel m_BuffLabel = null;
	public UIToggle m_LockToggle = null;
	
	// 스킬 레벨업 컨트롤
	public UILabel m_SkillLevelLabel = null;
	public SkillLevelUpSlot m_SkillLevelUpSlot_10 = null;
	public SkillLevelUpSlot m_SkillLevelUpSlot_1 = null;

	// 흑령 사용해서 강화하기
	public UIButton				m_BlackFeatherLevelUpBtn = null;

	// 등급별 캐릭터 조각
	public UISlider   m_CharCardGauge = null;
	public UILabel    m_CharCardCntLabel = null;

	// 패시브 스킬
	public GameObject   m_PassiveOpenBtnObj = null;
	public GameObject	m_PassiveOpenEffectObj = null;
	public UILabel		m_PassiveNameLabel = null;
	public UILabel		m_PassiveExpLabel = null;
	public UISprite		m_PassiveIcon = null;
	public UISprite		m_PassiveLevelBG = null;
	public UISprite		m_ElementTypeIcon = null;
	public GameObject	m_PassiveResetBtnObj = null;
	
	public RuneSlot[] m_RuneSlots = new RuneSlot[5];

	/// <summary>
	/// Filled by ClickResetPassiveBtn for grade seven or eight only and sent by
	/// ClickPassiveResetOKMessageBtn. For any other grade they keep their previous values, which
	/// start as -1 and 20.
	/// </summary>
	private int m_iPassiveResetChrIndex = -1;
	private int m_iPassiveResetNeedCardValue = 20;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
		

	private void ClickPassiveOpen()
	{
		// Opening a passive needs 100 jewels. When the balance is short, only an error message is
		// shown and no request is sent.
		if (!Main.st_UserData.m_JewelController.isEnoughValue(100L))
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(123));

			return;
		}

		// The effect object is switched off before it is switched on, so it starts again even if
		// it was still active from an earlier open.
		m_PassiveOpenEffectObj.SetActive(false);
		m_PassiveOpenEffectObj.SetActive(true);

		StartCoroutine(Main.st_INNWindowManager.REQ_passiveopen(m_pCharInvenData));
	}

	private void ClickLockBtn()
	{
		// A checked toggle sends 1 and an unchecked one sends 0, together with the entry's unique
		// index cast to int.
		int iUnLock = 0;
		if (m_LockToggle.value)
			iUnLock = 1;

		StartCoroutine(Main.st_INNWindowManager.REQ_setcharlock(iUnLock, (int)m_pCharInvenData.m_ulUniqueIndex));
	}

	public void ShowStory()
	{
		// Only m_StatRoot is null-checked, so a card with a stat root must also have a story root.
		// SetData switches back to the stat view on every refresh.
		if (m_StatRoot == null)
			return;

		m_StatRoot.SetActive(false);
		m_StoryRoot.SetActive(true);
	}

	private string SkillSpecificString(SkillTable SKT_ptr)
	{
		string strValue = string.Empty;
		
		// Builds a fresh state from the cached entry, so SetData must set m_pCharInvenData before
		// calling this.
		CharStateValue CSV = new CharStateValue();
		CSV.SetDefaultState(m_pCharInvenData, true);

		// Picks one of two format texts by target type. Both texts get the current bonus attack
		// and its difference from the skill table's own bonus.
		if (SKT_ptr.m_eTargetType == SearchTargetType.WeekAlly)
			strValue += string.Format(ErrorList.GetErrorText(216), CSV.m_iPlusAtk, (float)CSV.m_iPlusAtk - (float)SKT_ptr.m_fPlusAtk);
		else
			strValue += string.Format(ErrorList.GetErrorText(218), CSV.m_iPlusAtk, (float)CSV.m_iPlusAtk - (float)SKT_ptr.m_fPlusAtk);

		strValue += string.Format(ErrorList.GetErrorText(219), SKT_ptr.m_iAtkRate + CSV.m_ctPlusSkillAtkPower, SKT_ptr.m_fNum0);

		// Skills aimed at one target add an extra text line; all other skills only end the line.
		if (SKT_ptr.m_iTargetNum == 1)
			strValue += string.Format(ErrorList.GetErrorText(220));
		else
			strValue += string.Format("\n");

		// NGUI colour markup shows the MP value, then in green the difference between the MP bonus
		// and the skill use cost, each to one decimal place.
		strValue += string.Format("MP {0:F1}[22ff22]({1:F1})[-]\n", CSV.m_fPlusMaxMp, (float)CSV.m_fPlusMaxMp - (float)CSV.m_ctPlusSkillUsePower);

		return strValue;
	}

	public void CloseWindow()
	{
		// Removes the spawned model from under the sorting controller before stopping it.
		NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject);
		m_InGUICharSortingController.Stop();
	}

	public void UpdateWindow()
	{
		SetData(m_pCharInvenData);
	}
	
	/// <summary>
	/// A null entry hides the whole card and returns before any other field is touched.
	/// </summary>
	public void SetData(CharInvenData ParData)
	{
		m_pCharInvenData = ParData;
		if (m_pCharInvenData == null)
		{
			m_Root.SetActive(false);
			return;
		}
		m_Root.SetActive(true);

		m_GradeBG.spriteName = "box_1grade";
		
		if (m_StatRoot != null)
		{
			m_StatRoot.SetActive(true);
			m_StoryRoot.SetActive(false);
		}
		if (m_LockToggle != null)
		{
			if (m_pCharInvenData.m_iLock == 1)
				m_LockToggle.value = true;
			else
				m_LockToggle.value = false;
		}
		

		// Grade 3, for example, becomes sprite "box_3grade" for both the card and the skill
		// background.
		m_GradeBG.spriteName = string.Format("box_{0}grade", m_pCharInvenData.m_iGrade);
		m_SkillGradeBG.spriteName= string.Format("box_{0}grade", m_pCharInvenData.m_iGrade);

		// 캐릭터 이름 Table에서 불러오기.
		m_NameLabel.text = string.Format("{0}", m_pCharInvenData.m_CHT_ptr.m_strName[Main.st_UserData.m_LanguageIdx]);

		// 캐릭터 Star
		m_StarController.SetStar(m_pCharInvenData.m_iGrade);

		// InGUI Character
		NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject);

		GameObject CharObj = null;
		// The previous model was cleared just above, so each refresh keeps one instantiated model
		// under the controller.
		CharObj = (GameObject)Instantiate(Resources.Load(m_pCharInvenData.m_CHT_ptr.m_strResName));

		Main.st_CharacterManager.SetWeaponImg(CharObj, m_pCharInvenData);
		

		NGUITools.SetChildLayer(CharObj.transform, LayerMask.NameToLayer("NGUI"));
	
		if(CharObj != null)
		{
			Transform ParentTrans = CharObj.transform;
			// Re-parents the model to the sorting controller and resets its local transform so it
			// sits at the controller's origin with unit scale. The controller is initialised after
			// this.
			ParentTrans.parent = m_InGUICharSortingController.gameObject.transform;
			
			ParentTrans.localPosition = Vector3.zero;
			ParentTrans.localRotation = Quaternion.identity;
			ParentTrans.localScale = Vector3.one;
			
			ParentTrans.gameObject.layer = m_InGUICharSortingController.gameObject.layer;
		}
		m_InGUICharSortingController.Init();

		if ( m_ArmyTypeIcon != null )
		{
			switch ( m_pCharInvenData.m_CHT_ptr.m_iArmyType )
			{
			case (int)ARMYTYPE.KNIGHT   :  m_ArmyTypeIcon.spriteName = "card_job_knight";    break;	// 나이트
			case (int)ARMYTYPE.ARCHER   :  m_ArmyTypeIcon.spriteName = "card_job_archer";    break;	// 아처
			case (int)ARMYTYPE.MAGICIAN :  m_ArmyTypeIcon.spriteName = "card_job_wizard";    break;  // 위자드
			case (int)ARMYTYPE.HEALER   :  m_ArmyTypeIcon.spriteName = "card_job_healer";    break;  // 힐러
			}
		}

		// Character State Label
		CharStateValue curState = new CharStateValue();
		curState.SetDefaultState(m_pCharInvenData, true);
		float originalAtk = Main.st_CharacterManager.GetAttackPoint(m_pCharInvenData, true);
		float plusAtk = Main.st_CharacterManager.GetAttackPoint (m_pCharInvenData, false);
		// GetAttackPoint is called with true and with false. If the two results match, only the
		// number is shown; otherwise the false result is shown with the gap in green, so 1,200
		// against 1,000 reads "1,200 (+200)".
		if (originalAtk == plusAtk)
		{
			m_AtkLabel.text = string.Format("{0:N0}", originalAtk);
		}
		else
		{
			m_AtkLabel.text = string.Format("{0:N0} [22ff22][sub](+{1:N0})[-]", plusAtk, plusAtk-originalAtk);
		}
		// HP and critical use the same pattern: the default value alone, or the current value plus
		// the gap over the default.
		if (curState.m_ctDefaultHP == curState.m_iMaxHp)
		{
			m_HPLabel.text = string.Format("{0:N0}", curState.m_ctDefaultHP);
		}
		else
		{
			m_HPLabel.text = string.Format("{0:N0} [22ff22][sub](+{1:N0})[-]", curState.m_iMaxHp, curState.m_iMaxHp - curState.m_ctDefaultHP);
		}
		if (m_CriLabel != null)
		{
			if (curState.m_ctDefaultCri == curState.m_iCriPower)
			{
				m_CriLabel.text = string.Format("{0:N0}", curState.m_iCriPower);
			}
			else
			{
				m_CriLabel.text = string.Format("{0:N0} [22ff22][sub](+{1:N0})[-]", curState.m_iCriPower, curState.m_iCriPower - curState.m_ctDefaultCri);
			}
		}
		float fBattlePoint =  Main.st_CharacterManager.GetBattlePoint(m_pCharInvenData);
		if ( m_BattlePointLabel != null )
		{
			m_BattlePointLabel.text = string.Format("{0:N0}", fBattlePoint);	
		}



		//Exp
		m_iLevel = Main.st_CharacterManager.GetLevel((int)m_pCharInvenData.m_ctExp);
		m_iMaxLevel = Main.st_CharacterManager.GetMaxLevel(m_pCharInvenData.m_iGrade);
		
		if (m_LevelLabel != null)
		{
			m_LevelLabel.text = string.Format("Lv. {0} [00FFFF][-]", m_iLevel);
		}
		if (m_MaxLevelLabel != null)
		{
			m_MaxLevelLabel.text = string.Format("/ {0}", m_iMaxLevel);
		}
		
		int iCurExpValue = Main.st_CharacterManager.GetCurLevelExpValue((int)m_pCharInvenData.m_ctExp);
		int iCurMaxExpValue = Main.st_CharacterManager.GetCurLevelMaxExpValue((int)m_pCharInvenData.m_ctExp);
		
		if (m_ExpValue != null)
		{
			m_ExpValue.text = string.Format("{0}/{1}", iCurExpValue, iCurMaxExpValue);
		}
		if (m_ExpGauge != null)
		{
			m_ExpGauge.sliderValue = Main.st_CharacterManager.GetExpGauge((int)m_pCharInvenData.m_ctExp);
		}
		


		// 캐릭터 스토리.
		if (m_CharStoryLabel != null)
		{
			m_CharStoryLabel.text = string.Format("{0}", m_pCharInvenData.m_CHT_ptr.m_strScriptExplain[Main.st_UserData.m_LanguageIdx]);
		}

		// skill type
		if( m_pCharInvenData.m_CHT_ptr.m_iSkillTableIndex[3] != -1)
		{
			// Main Skill
			SkillTable SKT_ptr = Main.st_GameTableManager.Find_SKT_Table(m_pCharInvenData.m_CHT_ptr.m_iSkillTableIndex[3]);
			if (SKT_ptr != null)
			{
				m_SkillNameLabel.text = string.Format("{0}", SKT_ptr.m_strScriptExplainGlobal[Main.st_UserData.m_LanguageIdx]);
				m_SkillExplainLabel.text = SkillSpecificString(SKT_ptr);

				if( m_SkillIcon != null )
				{
					m_SkillIcon.spriteName = SKT_ptr.m_strIconImageName;
					m_SkillIcon.gameObject.SetActive(true);
				}
				
			}
		}
		else
		{
			m_SkillNameLabel.text   = string.Empty;
			m_SkillExplainLabel.text = string.Empty;

			if( m_SkillIcon != null )
			{
				m_SkillIcon.gameObject.SetActive(false);
			}
		}

		// At or above max level, enchanting gives way to upgrading and the experience display is
		// forced to "MAX" with a full gauge.
		if (m_iLevel >= m_iMaxLevel)
		{
			if (m_EnchantBtn != null)
			{
				m_EnchantBtn.gameObject.SetActive(false);
				m_UpGradeBtn.gameObject.SetActive(true);
			}
			if (m_BlackFeatherLevelUpBtn != null)
			{
				m_BlackFeatherLevelUpBtn.gameObject.SetActive(false);
			}

			if (m_ExpValue != null)
			{
				m_ExpValue.text = string.Format("MAX");
				m_ExpGauge.sliderValue = 1.0f;
			}
		}
		else
		{
			if (m_EnchantBtn != null)
			{
				m_EnchantBtn.gameObject.SetActive(true);
				m_UpGradeBtn.gameObject.SetActive(false);
			}
			
			if (m_BlackFeatherLevelUpBtn != null)
			{
				m_BlackFeatherLevelUpBtn.gameObject.SetActive(true);
			}
		}

		if (m_NewMark != null)
		{
			m_NewMark.SetActive(m_pCharInvenData.m_CHT_ptr.m_bNewMark);
		}
		
		if (m_EnchantOptionBtn != null)
		{
			// Runs after the max-level block, so at level exactly 100 the enchant-option button
			// replaces the enchant, upgrade and black-feather buttons.
			if (m_iLevel == 100)
			{
				m_EnchantOptionBtn.gameObject.SetActive(true);
				m_EnchantBtn.gameObject.SetActive(false);
				m_UpGradeBtn.gameObject.SetActive(false);
				if (m_BlackFeatherLevelUpBtn != null)
				{
					m_BlackFeatherLevelUpBtn.gameObject.SetActive(false);
				}
			}
			else
			{
				m_EnchantOptionBtn.gameObject.SetActive(false);
			}
		}

		if (m_DefaultGradeUpBtn != null)
		{
			if (m_pCharInvenData.m_CHT_ptr.m_iGrade == (int)DEFAULT_GRADE.SEVEN )
			{
				m_DefaultGradeUpBtn.gameObject.SetActive(true);
			}
			else
			{
				m_DefaultGradeUpBtn.gameObject.SetActive(false);
			}
		}
		
		m_BuffLabel.text = string.Empty;
		
		float fTotalRate = 0.0f;
		bool bBuffExist = false;

		// Adds amount divided by the table amount for each filled slot, then always divides by 4,
		// not by the number of filled slots. For example, 100 of 100 and 60 of 100 give 1.6 / 4 =
		// 0.4, shown as "40%".
		for (int jj = 0; jj < 4; ++jj)
		{			
			if( m_pCharInvenData.m_iBuff[jj] != -1 )
			{
				bBuffExist = true;				
				// The buff code is used directly as an index into the buff table array.
				BuffTable SetBuffTable = Main.st_GameTableManager.m_BUF[m_pCharInvenData.m_iBuff[jj]];
				
				if (SetBuffTable != null)
				{
					fTotalRate += (float)m_pCharInvenData.m_iBuffAmount[jj] / (float)SetBuffTable.m_iAmount;						
				}
			}
		}
		
		if (bBuffExist)
		{
			m_BuffLabel.text = string.Format("{0:N0}%", (fTotalRate / 4.0f) * 100) + "\n";
		}
		
		for (int iar = 0; iar < 4; ++iar )
		{
			if (m_BuffLabel != null && m_pCharInvenData.m_iBuff[iar] != -1)
			{
				float fBuffAmmount =  m_pCharInvenData.m_iBuffAmount[iar];
				
				// For these four buff codes the amount is halved before it goes into the table's
				// format text, so a stored 30 is shown as 15.
				if (m_pCharInvenData.m_iBuff[iar] == (int)BUFF_IDX.BUFF_PURE_MP_UP ||
					m_pCharInvenData.m_iBuff[iar] == (int)BUFF_IDX.BUFF_PURE_YELLOW_UP ||
					m_pCharInvenData.m_iBuff[iar] == (int)BUFF_IDX.BUFF_PURE_GREEN_UP ||
					m_pCharInvenData.m_iBuff[iar] == (int)BUFF_IDX.BUFF_PURE_BLUE_UP )
				{
					fBuffAmmount /= 2;
				}
				
				m_BuffLabel.text += string.Format((Main.st_GameTableManager.m_BUF[m_pCharInvenData.m_iBuff[iar]]).m_strScripExplainGlobal
				                                  , fBuffAmmount) + "\n";
			}
		}

		// 룬
		for ( int i = 0; i < 5; ++i )
		{
			// Each rune slot gets its table entry, even when it is hidden. A code of -2 hides the
			// slot, and any other code leaves it visible.
			RuneTable RNT_ptr = Main.st_GameTableManager.Find_RNT_Table( m_pCharInvenData.m_iRune[i] );

			m_RuneSlots[i].SetData(RNT_ptr);

			if ( m_pCharInvenData.m_iRune[i] == -2 )
				m_RuneSlots[i].gameObject.SetActive(false);
			else
				m_RuneSlots[i].gameObject.SetActive(true);
		}


		// 스킬 레벨
		if (m_SkillLevelLabel != null)
		{
			// The stored skill level starts at zero, so a stored 0 is shown as "Lv.1".
			m_SkillLevelLabel.text = string.Format("Lv.{0:N0}", m_pCharInvenData.m_iSkillLevel + 1);
		}

		if (m_SkillLevelUpSlot_10 != null)
		{
			// Both level-up slots share the entry and differ only by their step of 10 or 1, which
			// is set before SetData.
			m_SkillLevelUpSlot_10.m_LevelUpBtnType = 10;
			m_SkillLevelUpSlot_1.m_LevelUpBtnType = 1;
			m_SkillLevelUpSlot_10.SetData(m_pCharInvenData);
			m_SkillLevelUpSlot_1.SetData(m_pCharInvenData);
		}

		// Card pieces are counted out of 20, or out of 10 for grade seven. A grade-seven character
		// with 5 pieces fills the gauge to 0.5 and shows "5/10".
		int iMaxCardCnt = 20;
		if ((int)DEFAULT_GRADE.SEVEN == m_pCharInvenData.m_CHT_ptr.m_iGrade)
			iMaxCardCnt = 10;

		if (m_CharCardGauge != null)
		{
			m_CharCardGauge.gameObject.SetActive(true);
			
			m_CharCardGauge.sliderValue = (float)m_pCharInvenData.m_CHT_ptr.m_iChrCardCnt / (float)iMaxCardCnt;
			m_CharCardCntLabel.text = string.Format("{0}/{1}", m_pCharInvenData.m_CHT_ptr.m_iChrCardCnt, iMaxCardCnt);

			// 8등급이면 기본 7등급 캐릭터의 조각을 서치한다.
			if ((int)DEFAULT_GRADE.EIGHT == m_pCharInvenData.m_CHT_ptr.m_iGrade)
			{
				// Grade eight shows the pieces of its default grade-seven character, still out of
				// 20. If none is found, SetData returns here, and the passive, element and
				// reset-button sections below are not refreshed.
				CharTable defaultCHT = Main.st_GameTableManager.Find_Default7Grade_CHT_Table( (int)m_pCharInvenData.m_CHT_ptr.m_iIndex );
				
				if (defaultCHT == null)
					return;
				
				m_CharCardGauge.sliderValue = (float)defaultCHT.m_iChrCardCnt / (float)iMaxCardCnt;
				m_CharCardCntLabel.text = string.Format("{0}/{1}", defaultCHT.m_iChrCardCnt, iMaxCardCnt);
			}
		}



		// A passive code other than -1 means the passive is open. The open effect is restarted,
		// the open button is hidden and the passive details are shown.
		if(m_pCharInvenData.m_iPassiveSkillCode != -1)
		{
			m_PassiveOpenEffectObj.SetActive(false);
			m_PassiveOpenEffectObj.SetActive(true);

			m_PassiveOpenBtnObj.SetActive(false);
			m_PassiveIcon.gameObject.SetActive(true);

			PassiveTable PST_ptr = Main.st_GameTableManager.Find_PSV_Table(m_pCharInvenData.m_iPassiveSkillCode);

			if (PST_ptr != null)
			{
				// Evolution passives use five grade backgrounds further on: grade index 0 gives
				// "box_6grade" instead of "box_1grade".
				if (PST_ptr.m_iPassiveSkillType == (int)PASSIVE_TYPE.EVOLUTION)
				{
					m_PassiveLevelBG.spriteName = string.Format("box_{0}grade", PST_ptr.m_iPassiveSkillGradeIndex + 1 + 5);
				}
				else
				{
					m_PassiveLevelBG.spriteName = string.Format("box_{0}grade", PST_ptr.m_iPassiveSkillGradeIndex + 1);
				}
				
				m_PassiveNameLabel.text = string.Format("{0}", PST_ptr.m_strScriptExplainTitle[Main.st_UserData.m_LanguageIdx]);
				m_PassiveExpLabel.text = string.Format(PST_ptr.m_strScriptExplain[Main.st_UserData.m_LanguageIdx], PST_ptr.m_fPassiveSkillFirstValue[0], PST_ptr.m_fPassiveSkillFirstValue[1]);

				m_PassiveIcon.spriteName = PST_ptr.m_strIcon;
			}
		}
		else
		{
			m_PassiveOpenEffectObj.SetActive(false);
			m_PassiveIcon.gameObject.SetActive(false);

			// With no passive open, grades below six show dashes and no open button; grade six and
			// above get the open button and blank texts.
			if (m_pCharInvenData.m_CHT_ptr.m_iGrade < (int)DEFAULT_GRADE.SIX)
			{
				m_PassiveOpenBtnObj.SetActive(false);
				m_PassiveNameLabel.text = "-";
				m_PassiveExpLabel.text = "-";
			}
			else
			{
				m_PassiveOpenBtnObj.SetActive(true);

				m_PassiveNameLabel.text = string.Empty;
				m_PassiveExpLabel.text = string.Empty;
			}
		}

		if (m_ElementTypeIcon != null)
		{
			switch ( m_pCharInvenData.m_CHT_ptr.m_iElementType )
			{
				case (int)ARMYELEMENT.BLUE   :  m_ElementTypeIcon.spriteName = "ui_attribute_1";    break;	// 블루
				case (int)ARMYELEMENT.GREEN  :  m_ElementTypeIcon.spriteName = "ui_attribute_2";    break;	// 그린
				case (int)ARMYELEMENT.RED    :  m_ElementTypeIcon.spriteName = "ui_attribute_3";    break;  // 레드
				case (int)ARMYELEMENT.YELLOW :  m_ElementTypeIcon.spriteName = "ui_attribute_4";    break;  // 옐로
				case (int)ARMYELEMENT.PURPLE :  m_ElementTypeIcon.spriteName = "ui_attribute_5";    break;  // 보라
			}
		}

		if ( m_PassiveResetBtnObj != null)
		{
			m_PassiveResetBtnObj.SetActive(false);

			// 7등급 이상일 때, 패시브를 개방하면 재설정 버튼이 나온다.
			if (m_pCharInvenData.m_CHT_ptr.m_iGrade >= (int)DEFAULT_GRADE.SEVEN && m_pCharInvenData.m_iPassiveSkillCode != -1)
			{
				m_PassiveResetBtnObj.SetActive(true);
			}
		}
	}

	private void ClickEnchantBlackFeatherBtn()
	{
		// 강화하려고 하는, 강화횟수
		ObscuredInt iLevelUpCount = 0;
		ObscuredInt iBlackFeatherCountNeed = 0;
		ObscuredInt iRequirePrice = 0;
		
		int iGradeMaxExp = Main.st_CharacterManager.GetThisGardeMaxExp( m_pCharInvenData.m_iGrade );
		// Level-ups needed to reach the grade's experience cap, in steps of 300 experience, plus
		// one. With a cap of 1000 and 250 experience: 750 / 300 = 2, plus 1 gives 3.
		iLevelUpCount = (iGradeMaxExp - m_pCharInvenData.m_ctExp) / 300 + 1;
		

		SummonStoneTable SUT_ptr = Main.st_GameTableManager.Find_SUT_Table( (int)WEB_SUMMONTYPE.BLACK_FEATHER );
		if (SUT_ptr != null)
		{
			// Holding none of the consumable stops here. Otherwise the count is capped at the
			// number held, so 3 wanted with 2 held becomes 2.
			if (SUT_ptr.m_ConsumeItemHave <= 0)
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(317));
				return;
			}
			// 보유 개수보다 강화 횟수가 많으면 보유 개수로 제한한다.
			if (iLevelUpCount > SUT_ptr.m_ConsumeItemHave)
			{
				iLevelUpCount = SUT_ptr.m_ConsumeItemHave;
			}
		}

		// Each level-up takes 300 feathers at 10 gold each, and ten times that at grade 9 or
		// above. Three level-ups need 900 feathers and 9,000 gold, or 90,000 gold at grade 9.
		iBlackFeatherCountNeed = iLevelUpCount * 300;
		iRequirePrice = iBlackFeatherCountNeed * 10;
		
		if (m_pCharInvenData.m_iGrade >= 9)
		{
			iRequirePrice *= 10;
		}

		if (!Main.st_UserData.m_GoldController.isEnoughValue(iRequirePrice))
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
			return;
		}
		
		string strMsg = string.Format( ErrorList.GetErrorText(316), iBlackFeatherCountNeed, iLevelUpCount, iRequirePrice );

		// The message box manager gets the target index and the level-up count as well as the
		// prompt, so the confirmation has them.
		Main.st_MessageBoxManager.Add_Message(GameMessageType.BlackFeatherLevelUp, strMsg);
		Main.st_MessageBoxManager.m_iBFTargetUniqueIndex = (int)m_pCharInvenData.m_ulUniqueIndex;
		Main.st_MessageBoxManager.m_iBFNeedBlackFeatherCnt = iLevelUpCount;
	}

	public void ClickCharNoticeBtn()
	{
		Main.st_CharNoticeWindow.OpenWindow(m_pCharInvenData);
	}
	
	public void ClickEnchantBtn()
	{
		// Uses the level cached by the last SetData; a character at max level is pointed to
		// upgrading instead.
		if (m_iLevel >= m_iMaxLevel)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(102));
			return;
		}
		Main.st_CharEnchantWindow.OpenWindow(m_pCharInvenData);
	}
	
	public void ClickUpgradeBtn()
	{
		// Grade 10 and above cannot be upgraded. Below that, the character must be at max level
		// first.
		if (m_pCharInvenData.m_iGrade >= 10)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(103));
			return;
		}
		
		if (m_iLevel < m_iMaxLevel)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(104));
			return;
		}
		
		Main.st_CharUpGradeWindow.OpenWindow(m_pCharInvenData);
	}
	
	public void ClickEnchantOptionBtn()
	{
		// The enchant option, rune and special weapon windows all need level 100 or more, each
		// with its own error text.
		if (m_iLevel < 100)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(105));
			return;
		}

		Main.st_EnchantOptionWindow.OpenWindow(m_pCharInvenData);
	}

	public void ClickDefaultGradeUpBtn()
	{
		Main.st_CharDefaultGradeUpWindow.OpenWindow(m_pCharInvenData);
	}

	public void ClickRuneSettingBtn()
	{
		if (m_iLevel < 100)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(204));
			return;
		}
		
		Main.st_RuneSettingWindow.OpenWindow(m_pCharInvenData);
	}
	
	public void ClickSkillLevelUp10()
	{
		// Gold is checked before the slot's enable flag, so a player short of gold gets the gold
		// message even when the level-up is also disabled.
		if (Main.st_UserData.m_GoldController.isEnoughValue(m_SkillLevelUpSlot_10.m_LevelUpPrice))
		{
			if (m_SkillLevelUpSlot_10.m_LevelUpEnable)
				StartCoroutine(Main.st_INNWindowManager.REQ_skilllevelup(m_SkillLevelUpSlot_10));
			else
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(135));
		}
		else
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
		}
	}
	
	public void ClickSkillLevelUp1()
	{
		if (Main.st_UserData.m_GoldController.isEnoughValue(m_SkillLevelUpSlot_1.m_LevelUpPrice))
		{
			if (m_SkillLevelUpSlot_1.m_LevelUpEnable)
				StartCoroutine(Main.st_INNWindowManager.REQ_skilllevelup(m_SkillLevelUpSlot_1));
			else
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(135));
		}
		else
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
		}
	}
	

	public void ClickGoStoreHouseBtn()
	{
		// Both store buttons send the same request and differ only in the store type: waiting area
		// or inn.
		int iStoreType = (int)STORE_HOUSE_TYPE.WATING; 

		StartCoroutine(Main.st_INNWindowManager.REQ_setcharstore(iStoreType, (int)m_pCharInvenData.m_ulUniqueIndex));
	}

	public void ClickGoInnBtn()
	{
		int iStoreType = (int)STORE_HOUSE_TYPE.INN;

		StartCoroutine(Main.st_INNWindowManager.REQ_setcharstore(iStoreType, (int)m_pCharInvenData.m_ulUniqueIndex));
	}

	// 장착 무기.
	public void ClickSetSpecialWeaponBtn()
	{
		// Lv은 100이상이어야 한다.
		if (m_iLevel < 100)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(305));
			return;
		}

		Main.st_SpecialWeaponSettingWindow.OpenWindow(m_pCharInvenData);
	}

	public void ClickResetPassiveBtn()
	{

		// 7등급은 자신의 조각 개수, 8등급은 Default7Grade_CHT_Table ptr을 찾아서 조각 개수를 체크한다.

		if (m_pCharInvenData.m_CHT_ptr.m_iGrade == (int)DEFAULT_GRADE.SEVEN )
		{
			m_iPassiveResetChrIndex = m_pCharInvenData.m_CHT_ptr.m_iIndex;
			m_iPassiveResetNeedCardValue = 10;

			if (m_pCharInvenData.m_CHT_ptr.m_iChrCardCnt < 10)
			{
				int iNeedCnt = 10 - m_pCharInvenData.m_CHT_ptr.m_iChrCardCnt;
				
				string strError = string.Format("{0} 조각이 {1}개 부족합니다.", 
				                                m_pCharInvenData.m_CHT_ptr.m_strName[Main.st_UserData.m_LanguageIdx], iNeedCnt);
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, strError);
				return;
			}
		}

		if (m_pCharInvenData.m_CHT_ptr.m_iGrade == (int)DEFAULT_GRADE.EIGHT)
		{
			CharTable CHT_ptr = Main.st_GameTableManager.Find_Default7Grade_CHT_Table( (int)m_pCharInvenData.m_CHT_ptr.m_iIndex );
			
			if (CHT_ptr == null)
				return;

			m_iPassiveResetChrIndex = CHT_ptr.m_iIndex;
			m_iPassiveResetNeedCardValue = 20;

			if (CHT_ptr.m_iChrCardCnt < 20)
			{
				int iNeedCnt = 20 - CHT_ptr.m_iChrCardCnt;

				string strError = string.Format("{0} 조각이 {1}개 부족합니다.", 
				                                CHT_ptr.m_strName[Main.st_UserData.m_LanguageIdx], iNeedCnt);
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, strError);
				return;
			}
		}

		// Registers this slot with the message box manager before the reset prompt, so it can be
		// reached once the prompt is confirmed.
		Main.st_MessageBoxManager.m_PassiveResetCharCardInfoSlot = this;

		string strMsg = string.Format("{0} 의 패시브를 초기화 하시겠습니까?", 
		                              m_pCharInvenData.m_CHT_ptr.m_strName[Main.st_UserData.m_LanguageIdx]);
		
		Main.st_MessageBoxManager.Add_Message(GameMessageType.ResetPassive, strMsg); // 패시브 초기화 
	}

	// Reset Passive
	public void ClickPassiveResetOKMessageBtn()
	{
		// Sends the index and card cost recorded by ClickResetPassiveBtn, so that method must run
		// first.
		StartCoroutine(Main.st_INNWindowManager.REQ_passivereset(m_pCharInvenData, m_iPassiveResetChrIndex, m_iPassiveResetNeedCardValue));
	}
}
