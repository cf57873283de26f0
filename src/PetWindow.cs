/*
 * Shows the player's pet level, experience and per-second MP bonus, a sortable rune list, and a
 * preview of one pet category with buy and strengthen actions sent to the server. Levels come from
 * scanning the pet level table against Main.st_UserData.m_PetExp. The list reuses pooled
 * RuneExplainSlot objects under a grid. UpdatePetImage sets m_CurPetTable, which ClickBuyPet and
 * the request coroutines read; the reply handlers replace the jewel value and set m_isUnlock on
 * PetTable rows before redrawing. InitGUI must run before OpenWindow, since every widget reference
 * is looked up there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PetWindow : MonoBehaviour {
	
	bool				m_bInited = false;
	NGUI_MyPanelManager	m_panelManager;
	public bool			m_isVisible	= false;
	
	UIPanel				m_rune_exp_panel;
	UIScrollView		m_ScrollView;
	UIGrid				m_Grid;
	/// <summary>
	/// Pool of list slots: a slot is free when m_inUse is false, and slots are hidden rather than
	/// destroyed.
	/// </summary>
	List<RuneExplainSlot>	m_SlotList = new List<RuneExplainSlot>();
	
	GameObject			m_Slot_Prefab;
	
	RuneSortingType		m_nowRuneSortType;
	
	List<RuneTable>		m_tempRuneTable = new List<RuneTable>();
	
	UILabel				m_lbPetLvText;
	UISlider			m_slPetLvGauge;
	UILabel				m_lbExpValue;
	UILabel				m_lbSecMp;
	
	//////////////////////////////////
	RuneExplainSlot[]	m_SelectRuneExplainSlot = new RuneExplainSlot[ 5 ];
	/// <summary>
	/// Countdown read by Update. This huge value keeps it idle; UpdateRuneList sets 0.1 to schedule
	/// one scroll refresh.
	/// </summary>
	float				m_ScrollPosTick = 1000000000.0f;
	
	//////////////////////////////////
	// EnchantPet
	InGUICharSortingController	m_GUIPetEnchant				= null;
	/// <summary>
	/// Category being previewed; the arrow buttons keep it between 0 and PetCategory.PETD13.
	/// </summary>
	int							m_PreViewPetCategory		= 0;
	GameObject					m_BuyPetBtnObj				= null;
	GameObject					m_ReinForceBtnObj			= null;
	/// <summary>
	/// Row shown by UpdatePetImage; ClickBuyPet and both request coroutines read it.
	/// </summary>
	PetTable					m_CurPetTable				= null;
	bool						m_bFirstOpen				= true;
	
	UILabel						m_NeedRubyLabel				= null;
	UILabel						m_NeedLvLabel				= null;
	UILabel						m_ReinForceNeedRubyLabel	= null;
	UILabel						m_ReinForceLvLabel			= null;
	
	UILabel						m_CurLvLabel				= null;
	
	UILabel[]						m_EnchantPetProb			= new UILabel[3];
	
	//=========================================
	// reinforce
	GameObject	m_ResultEffectObj = null;

	public void InitGUI()
	{
		// Later calls return here, so lookups and button bindings happen only once.
		if( m_bInited )
			return;
		
		m_bInited = true;
		
		m_panelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>( (int)ID.PetWindow_Panel );
		
		NGUI_IDManager.SetButtonEvent( (int)ID.PetWindow_Close_Btn, gameObject, "CloseWindow" );
		
		m_ScrollView			= NGUI_IDManager.FindInID<UIScrollView>( (int)ID.PetWindow_ScrollView );
		// The panel is fetched from the same ID as the scroll view; Update changes its alpha.
		m_rune_exp_panel		= NGUI_IDManager.FindInID<UIPanel>( (int)ID.PetWindow_ScrollView );
		m_Grid					= NGUI_IDManager.FindInID<UIGrid>( (int)ID.PetWindow_Grid );
		m_Slot_Prefab			= NGUI_IDManager.FindInID<Transform>( (int)ID.RuneExplainSlot_Prefab ).gameObject;
		// The prefab stays inactive and only serves as the template GetEmptySlot clones.
		m_Slot_Prefab.SetActive(false);
		
		NGUI_IDManager.SetButtonEvent( (int)ID.PetWindow_Lv_HighBtn, gameObject, "ClickSortHighLevel" );
		NGUI_IDManager.SetButtonEvent( (int)ID.PetWindow_Lv_LowBtn, gameObject, "ClickSortLowLevel" );
		
		m_lbPetLvText			= NGUI_IDManager.FindInID<UILabel>( (int)ID.PetWindow_LvText_LabBeta );
		m_slPetLvGauge			= NGUI_IDManager.FindInID<UISlider>( (int)ID.PetWindow_LvGauge_Slider );
		m_lbExpValue			= NGUI_IDManager.FindInID<UILabel>( (int)ID.PetWindow_ExpValue_Lab );
		m_lbSecMp				= NGUI_IDManager.FindInID<UILabel>( (int)ID.PetWindow_SecMp_LabBeta );
		
		/////////
		NGUI_IDManager.SetButtonEvent( (int)ID.PetWindow_PrevPetBtn, gameObject, "ClickLeftBtn" );
		NGUI_IDManager.SetButtonEvent( (int)ID.PetWindow_NextPetBtn, gameObject, "ClickRightBtn" );
		m_GUIPetEnchant			= NGUI_IDManager.FindInID<InGUICharSortingController>( (int)ID.PetWindow_CharSortingController );
		m_NeedRubyLabel			= NGUI_IDManager.FindInID<UILabel>( (int)ID.PetWindow_NeedRubyLabel );
		m_NeedLvLabel			= NGUI_IDManager.FindInID<UILabel>( (int)ID.PetWindow_NeedLvLabel );
		m_CurLvLabel			= NGUI_IDManager.FindInID<UILabel>( (int)ID.PetWindow_CurlvLabel );
		m_BuyPetBtnObj			= NGUI_IDManager.FindInID<Transform>( (int)ID.PetWindow_BuyPetBtn ).gameObject;
		NGUI_IDManager.SetButtonEvent((int)ID.PetWindow_BuyPetBtn, gameObject, "ClickBuyPet");
		
		NGUI_IDManager.SetButtonEvent((int)ID.PetWindow_EnchantBtn, gameObject, "ClickEnchantPet");
		m_ReinForceBtnObj		= NGUI_IDManager.FindInID<Transform>( (int)ID.PetWindow_EnchantBtn ).gameObject;
		m_ReinForceNeedRubyLabel= NGUI_IDManager.FindInID<UILabel>( (int)ID.PetWindow_ReinforceNeedRubyLabel );
		m_ReinForceLvLabel		= NGUI_IDManager.FindInID<UILabel>( (int)ID.PetWindow_ReinforceLvLabel );
		
		for( int i = 0; i < 3; i ++ )
		{
			// The three ability labels use consecutive IDs starting at
			// PetWindow_PetAbilityText_LabAlpha.
			m_EnchantPetProb[i]		= NGUI_IDManager.FindInID<UILabel>( (int)(ID.PetWindow_PetAbilityText_LabAlpha + i) );
		}
		
		m_ResultEffectObj		= NGUI_IDManager.FindInID<Transform>( (int)ID.PetWindow_ReinforceSuccessEffect ).gameObject;
	}
	
	/// <summary>
	/// Keeps the level of the last row, in table order, whose requirement is met, and returns 0
	/// when none qualifies. With rows requiring 0, 100 and 250, an experience of 180 gives the
	/// second row's level. The requirement is cast to int, dropping any fraction.
	/// </summary>
	public int GetLVT( float _PetExp )
	{
		int result = 0;
		for( int i = 0; i < Main.st_GameTableManager.m_PLT.Length ; i++ )
		{
			PetLevelTable table = Main.st_GameTableManager.m_PLT[i];
			if( _PetExp >= (int)table.m_ReqPetExp )
			{
				result = table.m_PetLv;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Same scan as GetLVT, returning that row's per-second MP bonus, or 0 when no row qualifies.
	/// </summary>
	public float GetAddSecMP( float _PetExp )
	{
		float result = 0;
		for( int i = 0; i < Main.st_GameTableManager.m_PLT.Length ; i++ )
		{
			PetLevelTable table = Main.st_GameTableManager.m_PLT[i];
			if( _PetExp >= (int)table.m_ReqPetExp )
			{
				result = table.m_AddSecMp;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Fraction of the current level completed: requirement 100, need 150 and experience 180 give
	/// 80 / 150 ≈ 0.53. The numerator is a float, so the fraction is kept; a level with no row
	/// gives 0.
	/// </summary>
	public float GetExpGauge( float _PetExp )
	{
		float result = 0;
		
		int petLv = GetLVT(_PetExp);
		PetLevelTable table = Main.st_GameTableManager.Find_PLT_Table( petLv );
		
		if( table != null )
		{
			result = (_PetExp - (int)table.m_ReqPetExp) / (int)table.m_PetNeedExp;
		}
		return result;
	}
	
	public int GetCurLevelMaxExpValue( float _PetExp )
	{
		int result = 0;
		
		int petLv = GetLVT(_PetExp);
		PetLevelTable table = Main.st_GameTableManager.Find_PLT_Table( petLv );
		
		if( table != null )
		{
			result = (int)table.m_PetNeedExp;
		}
		return result;
	}
	
	/// <summary>
	/// Experience past the current level's requirement, truncated to int; 180 against a requirement
	/// of 100 gives 80.
	/// </summary>
	public int GetCurLevelExpValue( float _PetExp )
	{
		int result = 0;
		
		int petLv = GetLVT(_PetExp);
		PetLevelTable table = Main.st_GameTableManager.Find_PLT_Table( petLv );
		
		if( table != null )
		{
			result = (int)(_PetExp - (int)table.m_ReqPetExp);
		}
		
		return result;
	}
	
	void ClickEnchantPet()
	{
		// Starts from the highest unlocked row of the category; with none unlocked, or no row for
		// the next level, the click does nothing.
		PetTable _new_Pet = Main.st_PetWindow.GetMaxLevelPet_Category( m_PreViewPetCategory );
		
		if( _new_Pet == null ) return;
		
		PetTable _next_new_Pet = Main.st_GameTableManager.Find_PET_Table_Category( m_PreViewPetCategory, _new_Pet.m_PetLevel + 1 );
		
		if( _next_new_Pet != null )
		{
			// Compares against the strengthening cost that UpdatePetImage shows.
			if( Main.st_UserData.m_JewelController.m_iValue >= 1000 )
			{
				StartCoroutine( REQ_enchantpet() );
			}
			else
			{
				Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, ErrorList.GetErrorText(123));
				return;
			}
		}
	}
	
	void ClickBuyPet()
	{
		if( m_CurPetTable == null )
			return;
		
		if( m_CurPetTable.m_isUnlock == 1 )
			return;
		
		// The unlock level is compared with the pet level derived from experience. A level
		// shortfall shows error 114, and too few jewels shows error 123.
		if( m_CurPetTable.m_UnlockLevel <= GetLVT(Main.st_UserData.m_PetExp) )
		{
			if( Main.st_UserData.m_JewelController.m_iValue >= m_CurPetTable.m_UnlockNeedRuby )
			{
				StartCoroutine( REQ_UnlockPet() );
			}
			else
			{
				Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, ErrorList.GetErrorText(123));
				return;
			}
		}
		else
		{
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, ErrorList.GetErrorText(114));
			return;
		}
		
	}
	
	/// <summary>
	/// Moving left only clamps at 0 and checks no unlock level.
	/// </summary>
	void ClickLeftBtn()
	{
		m_PreViewPetCategory --;
		if( m_PreViewPetCategory < 0 )
		{
			m_PreViewPetCategory = 0;
		}
		
		UpdatePetImage();
	}
	
	void ClickRightBtn()
	{
		int temp = m_PreViewPetCategory;
		m_PreViewPetCategory++;
		// Clamped at the last category, so pressing right there re-checks and redraws the same
		// category.
		if( m_PreViewPetCategory > (int)PetCategory.PETD13 )
		{
			m_PreViewPetCategory = (int)PetCategory.PETD13;
		}
		
		PetTable _new_Pet = Main.st_GameTableManager.Find_PET_Table_Category( m_PreViewPetCategory, 1 );
		
		// The category's level-1 row decides access. If its unlock level exceeds the pet level,
		// the previous category is restored and the gap is shown; unlock level 20 at pet level 15
		// reports 5.
		if( _new_Pet != null
			&& _new_Pet.m_UnlockLevel > GetLVT(Main.st_UserData.m_PetExp) )
		{
			m_PreViewPetCategory	= temp;
			int result = _new_Pet.m_UnlockLevel - GetLVT(Main.st_UserData.m_PetExp);
			
			string temp_string = string.Format( "{0} 레벨 부족합니다.", result );
			
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, temp_string );
			return;
		}
		
		UpdatePetImage();
	}
	
	void UpdatePetImage()
	{
		PetTable _new_Pet = Main.st_PetWindow.GetMaxLevelPet_Category( m_PreViewPetCategory );
        // With nothing unlocked in the category, its level-1 row is previewed, so the buy button
        // acts on that row.
        if( _new_Pet == null ) _new_Pet = Main.st_GameTableManager.Find_PET_Table_Category( m_PreViewPetCategory, 1 );
		
		m_CurPetTable			= _new_Pet;
		
		m_CurLvLabel.text = string.Format("+{0} {1}", _new_Pet.m_PetLevel, _new_Pet.m_PetName[Main.st_UserData.m_LanguageIdx] );
		
		// Removes the previous model before the new one is loaded from Resources and parented with
		// zero position, identity rotation and unit scale.
		NGUI_IDManager.ClearSubObj( m_GUIPetEnchant.gameObject );
		GameObject temp_obj = null;
		temp_obj = (GameObject)GameObject.Instantiate( Resources.Load( _new_Pet.m_PetModelPath ) );
		NGUITools.SetChildLayer( temp_obj.transform, LayerMask.NameToLayer("NGUI") );
			
		if( temp_obj != null )
		{
			Transform _trans = temp_obj.transform;
			_trans.parent					= m_GUIPetEnchant.gameObject.transform;
			_trans.localPosition			= Vector3.zero;
			_trans.localRotation			= Quaternion.identity;
			_trans.localScale				= Vector3.one;
			_trans.gameObject.layer = m_GUIPetEnchant.gameObject.layer;
		}
		m_GUIPetEnchant.Init();
		
		/////////
		
		m_NeedLvLabel.text	= string.Format("Lv.{0} 이상",_new_Pet.m_UnlockLevel );
		m_NeedRubyLabel.text = string.Format("{0:N0}",_new_Pet.m_UnlockNeedRuby);
		
		
		// An unlocked row shows the strengthen button instead of buy, and hides that too once its
		// level equals PetLv.Lv10.
		if( _new_Pet.m_isUnlock == 1 )
		{
			m_BuyPetBtnObj.SetActive(false);
			m_ReinForceBtnObj.SetActive(true);
			
			if( _new_Pet.m_PetLevel == (int)PetLv.Lv10 )
			{
				m_ReinForceBtnObj.SetActive(false);
			}
			else
			{
				m_ReinForceLvLabel.text = string.Format("Lv.{0} / 10", _new_Pet.m_PetLevel );
				m_ReinForceNeedRubyLabel.text = string.Format("{0:N0}", 1000);
			}
		}
		else
		{
			m_BuyPetBtnObj.SetActive(true);
			m_ReinForceBtnObj.SetActive(false);
		}
		
		// The localized text holds one format string per ability, separated by commas. Each
		// ability whose type is not -1 is filled with its value and the inflation entry at 3 + i;
		// the others are blanked.
		string[] _toInformation = _new_Pet.m_toInformation[Main.st_UserData.m_LanguageIdx].Split(',');
		for( int i = 0; i < 3; i ++ )
		{
			if( _new_Pet.m_AddAbilityType[i] != -1 )
			{
				m_EnchantPetProb[i].text = string.Format( "- " + _toInformation[i], _new_Pet.m_fAbilityValue1[i], _new_Pet.m_AddPetAbilityValueInflationType[3+i] );
			}
			else
			{
				m_EnchantPetProb[i].text = string.Empty;
			}
		}
	}
	
	
	/////////
	//
	//	Sorting
	//
	
	
	void ClickSortHighLevel()
	{
		m_nowRuneSortType = RuneSortingType.HighLevel;
		UpdateRuneList();
	}
	
	void ClickSortLowLevel()
	{
		m_nowRuneSortType = RuneSortingType.LowLevel;
		UpdateRuneList();
	}
	
	public void OpenWindow()
	{
		// The success effect is hidden each time the window opens.
		m_ResultEffectObj.SetActive(false);
		UpdateRuneList();
		
		if( m_bFirstOpen )
		{
			m_bFirstOpen = false;
			// Only on the first open does the preview jump to the category of the selected pet.
			PetTable _new_Pet = Main.st_GameTableManager.Find_PET_Table( Main.st_UserData.m_selectedPetIndex );
			if( _new_Pet != null )
			{
				m_PreViewPetCategory = _new_Pet.m_PetCategoryIndex;
			}
		}
		
		// A category of -1 taken from the table falls back to the first category.
		if( m_PreViewPetCategory == -1 )
		{
			m_PreViewPetCategory = 0;	
		}
		
		UpdatePetImage();
		UpdateWindow();
		m_panelManager.BringIn();
		m_isVisible				= true;
	}
	
	void UpdateWindow()
	{
		// Every value here is derived from the same experience total through GetLVT and that
		// level's row.
		m_lbPetLvText.text		= string.Format( "Lv.{0}", GetLVT(Main.st_UserData.m_PetExp) );
		m_slPetLvGauge.sliderValue	= GetExpGauge(Main.st_UserData.m_PetExp);
		int _curValue			= GetCurLevelExpValue(Main.st_UserData.m_PetExp);
		int _MaxValue			= GetCurLevelMaxExpValue(Main.st_UserData.m_PetExp);
		m_lbExpValue.text		= string.Format("{0}/{1}",_curValue, _MaxValue);
		// The MP bonus is shown with two decimals.
		m_lbSecMp.text			= string.Format("{0:F2}",GetAddSecMP(Main.st_UserData.m_PetExp));
	}
	
	public void CloseWindow()
	{
		m_panelManager.Dismiss();
		m_isVisible				= false;
	}
	
	void ClearList()
	{
		for( int i = 0 ; i < m_SlotList.Count; i ++ )
		{
			if( m_SlotList[i].m_inUse )
			{
				m_SlotList[i].m_inUse = false;
				m_SlotList[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Reuses the first free pooled slot and clones the prefab into the grid only when all are in
	/// use. Any UIPanel on the clone is destroyed. A clone without RuneExplainSlot yields null,
	/// which UpdateRuneList skips.
	/// </summary>
	RuneExplainSlot GetEmptySlot()
	{
		for( int i = 0 ; i < m_SlotList.Count; i ++ )
		{
			if( !m_SlotList[i].m_inUse )
			{
				m_SlotList[i].m_inUse = true;
				m_SlotList[i].gameObject.SetActive(true);
				return m_SlotList[i];
			}
		}
		
		GameObject temp_obj		= NGUITools.AddChild( m_Grid.gameObject, m_Slot_Prefab );
		UIPanel temp_panel		= temp_obj.GetComponent<UIPanel>();
		if( (bool)temp_panel )
		{
			Destroy( temp_panel );	
		}
		
		RuneExplainSlot temp	= temp_obj.GetComponent<RuneExplainSlot>();
		
		if( temp != null )
		{
			temp.m_inUse = true;
			temp.gameObject.SetActive(true);
			
			temp.m_MyRuneExpType = RuneExplainSlotType.PetExpList;
			
			m_SlotList.Add( temp );
		}
		
		return temp;
	}
	
	/// <summary>
	/// Comparison for a descending sort by m_PetExp; LowLevel below mirrors it for ascending order.
	/// List.Sort is not stable, so runes with equal m_PetExp may appear in either order.
	/// </summary>
	public int HighLevel( RuneTable _x, RuneTable _y )
	{
		if( _x.m_PetExp < _y.m_PetExp )
		{
			return 1;
		}
		else if( _x.m_PetExp > _y.m_PetExp )
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}
	
	public int LowLevel( RuneTable _x ,RuneTable _y )
	{		
		if( _x.m_PetExp < _y.m_PetExp )
		{
			return -1;
		}
		else if( _x.m_PetExp > _y.m_PetExp )
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}
	
	public void UpdateRuneList()
	{
		ClearList();
		
		m_tempRuneTable.Clear();
		
		
		for( int i = 0 ; i < Main.st_GameTableManager.m_RNT.Length ; i ++ )
		{
			RuneTable temp_rune = Main.st_GameTableManager.m_RNT[i];
			
			// Only runes with a level above 0 are listed.
			if( temp_rune.m_iRuneLevel > 0 )
			{
				m_tempRuneTable.Add( temp_rune );
			}
		}
		
		// Any other sort type leaves the runes in table order.
		switch( m_nowRuneSortType )
		{
		case RuneSortingType.HighLevel :
			m_tempRuneTable.Sort( new System.Comparison<RuneTable>(HighLevel) );
			break;
			
		case RuneSortingType.LowLevel :
			m_tempRuneTable.Sort( new System.Comparison<RuneTable>(LowLevel) );
			break;
		}
		
		for( int i = 0; i < m_tempRuneTable.Count; i ++ )
		{
			RuneTable temp_rune				= m_tempRuneTable[i];
			
			RuneExplainSlot _RuneExpSelect = GetEmptySlot();
			
			if( _RuneExpSelect != null )
			{
				_RuneExpSelect.gameObject.SetActive(true);
				_RuneExpSelect.SetData( temp_rune.m_iIndex );
			}
		}
		
		// Asks the grid to lay out the slots again on its next update.
		m_Grid.repositionNow	= true;
		
		// OpenWindow calls this before setting m_isVisible, so opening arms the refresh in Update,
		// while resorting an open window does not.
		if( !m_isVisible )
		{
			m_ScrollPosTick = 0.1f;
		}
	}
	
	void Update()
	{
		m_ScrollPosTick -= Time.deltaTime;
		
		if( m_ScrollPosTick < 0.0f )
		{
			// Pushing the countdown back to its idle value makes the refresh run once per arming.
			m_ScrollPosTick = 1000000000.0f;
			
			// Writing 0.999 before 1.0, and 0.01 before 0.0 on the scrollbar, makes the final
			// values changes rather than repeats of the current ones. The sequence leaves the list
			// scrolled to its start.
			m_rune_exp_panel.alpha			= 0.999f;
			
			m_rune_exp_panel.alpha			= 1.0f;
			
			if( m_ScrollView.verticalScrollBar != null )
				m_ScrollView.verticalScrollBar.scrollValue	= 0.01f;
			
			if( m_ScrollView.verticalScrollBar != null )
				m_ScrollView.verticalScrollBar.scrollValue	= 0.0f;
			
			m_ScrollView.UpdateScrollbars(true);
			
			m_ScrollView.UpdatePosition();
			
			if( m_ScrollView.verticalScrollBar != null )
				m_ScrollView.verticalScrollBar.scrollValue	= 0.0f;
		}
	}
	
	//=============================================
	// UnlockPet
	
	IEnumerator REQ_UnlockPet()
	{
		// Waits while the shared server layer is still sending, since every request uses its
		// single www field.
		while( Main.st_PHPServerLayer.isSending() )
			yield return new WaitForSeconds( 0.1f );
		
		WWWForm form = new WWWForm();
		Dictionary<string, string>	send_data_list = new Dictionary<string, string>();
		
		
		send_data_list.Add( "select", "unlockpet" );
		send_data_list.Add( "UserID", Main.st_UserData.m_UserInfo.m_UserID );
		// m_CurPetTable is read after the wait, so the request names whichever row is previewed
		// when it is built.
		send_data_list.Add( "PetCategoryIndex", m_CurPetTable.m_PetCategoryIndex.ToString() );
		send_data_list.Add( "NeedRuby", m_CurPetTable.m_UnlockNeedRuby.ToString() );
		
		form.AddField( "data", AES256.GetEncryptString(send_data_list) );
		
		Main.st_PHPServerLayer.www			= new WWW( Main.st_PHPServerLayer.m_ServerURL, form );
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	/// <summary>
	/// As in the other handlers, "0" shows an empty message, "2" does nothing, and the response is
	/// returned unchanged.
	/// </summary>
	public string RES_UnlockPet( string response, string data )
	{
		switch( response )
		{
		case "0" : // fail
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, string.Empty );
			break;
		
		case "2" :
			break;
			
		case "1" : // success
			string[] parse_result = data.Split('&');
			
			string[][] temp = new string[parse_result.Length][];
			
			for( int i = 0; i < parse_result.Length; i ++ )
			{
				temp[i]	= parse_result[i].Split('`');
			}
			
			// Each record, except the piece after the final '&', gives a category in field 1 and
			// the jewel total in field 2. The jewel value is replaced with that total, the
			// category's level-1 row is marked unlocked, and OpenWindow redraws everything.
			for( int i = 0; i < temp.Length - 1; i ++ )
			{
				int _new_pet		= int.Parse(temp[i][1]);
				long _cost_ruby		= long.Parse(temp[i][2]);
				
				Main.st_UserData.m_JewelController.SetValue( _cost_ruby );

				PetTable _new_Pet = Main.st_GameTableManager.Find_PET_Table_Category( _new_pet, 1 );
				
				if( _new_Pet != null )
				{
					_new_Pet.m_isUnlock = 1;
					
					string temp_string = string.Format("{0} 펫 을 구입하였습니다.", _new_Pet.m_PetName[Main.st_UserData.m_LanguageIdx]);
					Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, temp_string );
					
				}
				
				Main.st_PetWindow.OpenWindow();
			}
			break;
		}
		
		return	response;
	}
	
	//=============================================
	// ReinforcePet
	
	IEnumerator REQ_enchantpet()
	{
		while( Main.st_PHPServerLayer.isSending() )
			yield return new WaitForSeconds( 0.1f );
		
		WWWForm form = new WWWForm();
		Dictionary<string, string>	send_data_list = new Dictionary<string, string>();
		
		
		send_data_list.Add( "select", "enchantpet" );
		send_data_list.Add( "UserID", Main.st_UserData.m_UserInfo.m_UserID );
		send_data_list.Add( "PetCategoryIndex", m_CurPetTable.m_PetCategoryIndex.ToString() );
		
		form.AddField( "data", AES256.GetEncryptString(send_data_list) );
		
		Main.st_PHPServerLayer.www			= new WWW( Main.st_PHPServerLayer.m_ServerURL, form );
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	public string RES_enchantpet( string response, string data )
	{
		switch( response )
		{
		case "0" : // fail
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, string.Empty );
			break;
		
		case "2" :
			break;
			
		case "1" : // success
			string[] parse_result = data.Split('&');
			
			string[][] temp = new string[parse_result.Length][];
			
			for( int i = 0; i < parse_result.Length; i ++ )
			{
				temp[i]	= parse_result[i].Split('`');
			}
			
			// Fields are category, jewel total, a result flag where 1 means success, and the level
			// reached; the jewel value is replaced either way.
			for( int i = 0; i < temp.Length - 1; i ++ )
			{
				int _new_pet		= int.Parse(temp[i][1]);
				long _cost_ruby		= long.Parse(temp[i][2]);
				int _result			= int.Parse(temp[i][3]);
				int _NextLevel		= int.Parse(temp[i][4]);
				
				Main.st_UserData.m_JewelController.SetValue( _cost_ruby );
				
				if( _result == 1 )
				{
					// Turning the effect off first lets it be enabled again even if it is still
					// active from an earlier success.
					m_ResultEffectObj.SetActive(false);
					m_ResultEffectObj.SetActive(true);
					
					PetTable _new_Pet = Main.st_GameTableManager.Find_PET_Table_Category( _new_pet, _NextLevel );
				
					if( _new_Pet != null )
					{
						// Marking the new level's row unlocked makes GetMaxLevelPet_Category
						// return it, so the UpdatePetImage call after the loop shows that level.
						_new_Pet.m_isUnlock = 1;
					
						string temp_string = string.Format("{0} 펫 강화에 성공하였습니다.", _new_Pet.m_PetName[Main.st_UserData.m_LanguageIdx]);
						Main.st_RewardTextManager.AddRewardText( temp_string );
						
					}
				}
				else
				{
					Main.st_RewardTextManager.AddRewardText( "강화 실패" );
				}
				
			}
			
			UpdatePetImage();
			
			break;
		}
		
		return	response;
	}
	
	//=============================================
	// Pet
	public void LoadPetUnlockStateString( string str )
	{
		// The string holds one comma-separated level per category from 0 through
		// PetCategory.PETD13; an empty string leaves every flag as it was.
		if( str == string.Empty ) return;
		
		string[] str_split = str.Split(',');
		
		for( int i = 0; i < (int)PetCategory.PETD13 + 1; i ++ )
		{
			int _PetLevel = int.Parse( str_split[i] );
			SetMaxPetLevel( i, _PetLevel );
		}
	}
	
	/// <summary>
	/// Returns the last unlocked row of the category in table order; that is the highest level only
	/// if rows are ordered by level. Returns null when none is unlocked.
	/// </summary>
	public PetTable GetMaxLevelPet_Category( int _category )
	{
		PetTable result = null;
		
		for( int i = 0 ; i < Main.st_GameTableManager.m_PET.Length ; i ++ )
		{
			PetTable temp = Main.st_GameTableManager.m_PET[i];
			
			if( temp.m_PetCategoryIndex == _category && temp.m_isUnlock == 1 )
			{
				result = temp;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Marks every row of the category at or below the given level as unlocked and never clears a
	/// flag. For example, 3 unlocks levels up to 3 and leaves higher rows as they were.
	/// </summary>
	public void SetMaxPetLevel( int _category, int _PetLevel )
	{
		for( int i = 0 ; i < Main.st_GameTableManager.m_PET.Length ; i ++ )
		{
			PetTable temp = Main.st_GameTableManager.m_PET[i];
			
			if( temp.m_PetCategoryIndex == _category && temp.m_PetLevel <= _PetLevel )
			{
				temp.m_isUnlock = 1;
			}
		}
	}
	
}
