/*
 * Drives a character grade-upgrade window. OpenWindow sets the target character, then the window
 * lists eligible material characters, lets one be placed in the single material slot, prices the
 * upgrade in gold and in rubies, and sends either upgrade request to the server. InitGUI must run
 * once first, because every widget field is looked up there. Adding or removing a material
 * rebuilds both the candidate list and the material slot, so the two views stay in step.
 * RES_UpGradeChar and RES_RubyUpGradeChar take a result code and response text, and on success
 * they update inventory and currency, refresh other windows and close this one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharUpGradeWindow : MonoBehaviour
{
	/// <summary>
	/// Set by the first InitGUI so that later calls do nothing.
	/// </summary>
	private bool		m_isInit;
	private NGUI_MyPanelManager		m_Panel;

	/// <summary>
	/// True between OpenWindow and CloseWindow; UpdateCharList reads it to decide whether to
	/// schedule a scroll reset.
	/// </summary>
	public bool			m_isOpen;

	private UIPanel		m_NoramlPanel;
	private UIScrollView		m_ScrollBar;
	private UIGrid		m_Grid;
	
	private GameObject	m_BaseInnList;
	/// <summary>
	/// Pool of cloned list slots; entries are deactivated and reused rather than destroyed.
	/// </summary>
	private List<InnCharListSlot>		m_InnCharList = new List<InnCharListSlot>();
	
	private BeforeChar	m_Before;
	private BeforeChar	m_BeforeResource;
	/// <summary>
	/// Material slot widgets. UpdateResourceCharList indexes this by material position, so the
	/// material list must never be longer than this array; AddResourceChar caps it at the same size
	/// of one.
	/// </summary>
	InnCharListSlot[]		m_Resource = new InnCharListSlot[1];
	
	/// <summary>
	/// Characters chosen as upgrade material, matched elsewhere by uniqueIndex.
	/// </summary>
	private List<CharInvenData>	m_ResourceChar = new List<CharInvenData>();
	

	private UILabel		m_UseGoldText;

	private UIButton	m_EnchantBtn;
	private UIButton	m_RubyEnchantBtn;

	/// <summary>
	/// Character being upgraded. Pricing, filtering and both requests read it, so OpenWindow must
	/// run before them.
	/// </summary>
	private CharInvenData	m_SelectedInvenData;

	private float		m_PrevCharItemAttackValue;

	private UILabel		m_RubyValueText;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	/// <summary>
	/// Looks up every widget by its install_window_id and binds button handlers by method name; the
	/// m_isInit guard keeps repeated calls from binding twice.
	/// </summary>
	public void InitGUI()
	{
		if( m_isInit ) return;
		m_isInit = true;
		m_Panel	= NGUI_IDManager.FindInID<NGUI_MyPanelManager>( ( int ) install_window_id.WD_CHAR_UPGRADE );
		NGUI_IDManager.SetButtonEvent( ( int ) install_window_id.BT_CLOSE , this.gameObject,"CloseWindow");

		for( int i = 0;i < m_Resource.Length;i++ )
		{
			// Material slot widgets have consecutive ids starting at
			// IM_UPGRADE_RESOURCE_CHAR_START, so slot i uses start + i.
			m_Resource[ i ]	= NGUI_IDManager.FindInID<InnCharListSlot>( ( int ) install_window_id.IM_UPGRADE_RESOURCE_CHAR_START + i );
			m_Resource[ i ].slotIndex = i;
			m_Resource[ i ].SetOpenType( InnCharListSlotOpenType.UpgradeResource );
		}
		
		//리스트
		////스크롤을 이용한 리스트
		m_ScrollBar	= NGUI_IDManager.FindInID<UIScrollView>((int ) install_window_id.IM_SCROLLBAR );
		// The scroll view and its panel share one id; Update uses both to reset the scroll
		// position.
		m_NoramlPanel	= NGUI_IDManager.FindInID<UIPanel>((int ) install_window_id.IM_SCROLLBAR );
		m_Grid	= NGUI_IDManager.FindInID<UIGrid>((int ) install_window_id.PA_GRID );
		m_BaseInnList = NGUI_IDManager.FindInID<Transform>(( int ) install_window_id.OB_CHAR_SLOT ).gameObject;
		// The template slot stays hidden; GetEmptySlot clones it for each visible entry.
		m_BaseInnList.SetActive( false );
		
		//정렬버튼
		NGUI_IDManager.SetButtonEvent(( int ) install_window_id.BT_INN_SORT_LV , this.gameObject,"ClickSortLevel");
		NGUI_IDManager.SetButtonEvent(( int ) install_window_id.BT_INN_SORT_GRADE , this.gameObject,"ClickSortGrade");
		
		
		//부가 기능
		////이전 이후 비교하기
		m_Before	= NGUI_IDManager.FindInID<BeforeChar>(( int ) install_window_id.IM_INN_BEFORE );
		m_BeforeResource	= NGUI_IDManager.FindInID<BeforeChar>(( int ) install_window_id.IM_RESOURCE_INN_BEFORE );
		
		//승급 메뉴
		////강화 비용
		m_UseGoldText	= NGUI_IDManager.FindInID<UILabel>(( int ) install_window_id.LA_ENCHANT_COST_TEXT );
		
		m_EnchantBtn	= NGUI_IDManager.FindInID<UIButton>(( int ) install_window_id.BT_UPGRADE );
		NGUI_IDManager.SetButtonEvent(( int ) install_window_id.BT_UPGRADE , this.gameObject,"ClickEnchantBtn");

		m_RubyValueText	= NGUI_IDManager.FindInID<UILabel>(( int ) install_window_id.LA_UPGRADE_USE_RUBY_TEXT );

		m_RubyEnchantBtn = NGUI_IDManager.FindInID<UIButton>( (int) install_window_id.IM_RUBY_UPGRADE );
		NGUI_IDManager.SetButtonEvent((int) install_window_id.IM_RUBY_UPGRADE , this.gameObject, "ClickRubyEnchantBtn");
	}


	public void AddResourceChar( CharInvenData a )
	{
		// Only one material is allowed; further adds are ignored, which keeps the list within
		// m_Resource.
		if( m_ResourceChar.Count >= 1 ) return;

		m_ResourceChar.Add( a );

		// The candidate list is rebuilt first so the newly added character drops out of it.
		UpdateCharList();
		UpdateResourceCharList();
	
	}

	public void RemoveResourceChar( CharInvenData a )
	{
		// Removing a character that is not in the list changes nothing, but both views are still
		// rebuilt.
		m_ResourceChar.Remove( a );
		UpdateCharList();
		UpdateResourceCharList();
	}

	bool isExistResourceList( CharInvenData a )
	{
		CharInvenData p_oData = a;
		// Matches by uniqueIndex, not by reference, so a different object for the same character
		// still counts as present.
		CharInvenData CharData = m_ResourceChar.Find(d => d.uniqueIndex == p_oData.uniqueIndex);

		if (CharData != null)
			return true;

		return false;
	}

	/// <summary>
	/// Refreshes the material slot, the gold cost, the ruby cost and both buttons' enabled state
	/// from m_ResourceChar and m_SelectedInvenData.
	/// </summary>
	public void UpdateResourceCharList()
	{
		int	SumEnchantValue = 0;
		for( int i = 0; i < m_Resource.Length;i++ )
		{
			// Clear every slot first so a removed material does not linger.
			m_Resource[ i ].SetData( null );
		}

		int	iNum = 0;
		for( int i = 0;i < m_ResourceChar.Count;i++ )
		{
			CharInvenData aData = m_ResourceChar[ i ];
			m_Resource[ i ].SetData( aData );
			
			int grade				= aData.grade;
			// Gold is looked up in the level table at grade × 10. For example, a grade 3 material
			// reads the row for level 30 and takes its grade_gold; if no row exists, the cost
			// stays 0.
			int a_Level			=  grade * 10;
			CharLevelTable p_Table = Main.st_GameTableManager.Find_LVT_Table(a_Level);
			if( p_Table != null )
			{
				SumEnchantValue = p_Table.grade_gold;
			}

			iNum = 1;
		}

		// For a target of grade 8 or higher the cost is multiplied by ten, so a row of 4000
		// becomes 40000.
		if( m_SelectedInvenData.grade >= 8 )
		{
			SumEnchantValue *= 10;
		}

		m_BeforeResource.UpdateGrade( iNum );
		// N0 formats with group separators and no decimals, such as 40,000.
		m_UseGoldText.text = string.Format( "{0:N0}" , SumEnchantValue );
		
		// The gold button needs at least one material and enough gold for the shown cost.
		if( m_ResourceChar.Count <= 0 )
		{
			m_EnchantBtn.isEnabled = false;
		}
		else if( Main.st_UserData.m_GoldController.isEnoughValue( SumEnchantValue ) )
		{
			m_EnchantBtn.isEnabled = true;
		}
		else
		{
			m_EnchantBtn.isEnabled = false;
		}
		CommonFuctions.ActiveSubBtnState(m_EnchantBtn);

		// Ruby cost comes from a fixed table keyed by target grade + 1. A grade 4 target gives key
		// 5 and costs 600; keys outside 2 to 10 leave the cost at 0.
		int resourceRubyValue = m_SelectedInvenData.grade + 1;
		int myRubyValue = 0;
		if (resourceRubyValue == 10)
			myRubyValue = 18000;
		if (resourceRubyValue == 9)
			myRubyValue = 9000;
		if (resourceRubyValue == 8)
			myRubyValue = 5000;
		if (resourceRubyValue == 7)
			myRubyValue = 2400;
		if (resourceRubyValue == 6)
			myRubyValue = 1200;
		if (resourceRubyValue == 5)
			myRubyValue = 600;
		if (resourceRubyValue == 4)
			myRubyValue = 200;
		if (resourceRubyValue == 3)
			myRubyValue = 100;
		if (resourceRubyValue == 2)
			myRubyValue = 50;

		m_RubyValueText.text = myRubyValue.ToString();

		// The ruby upgrade needs no material, only enough rubies for myRubyValue.
		if (Main.st_UserData.m_JewelController.isEnoughValue(myRubyValue))
		{
			m_RubyEnchantBtn.isEnabled = true;
		}
		else
		{
			m_RubyEnchantBtn.isEnabled = false;
		}
		CommonFuctions.ActiveSubBtnState(m_RubyEnchantBtn);
	}

	void ClickEnchantBtn()
	{
		// Started by name; REQ_UpGradeChar returns at once if another request is in flight.
		StartCoroutine( "REQ_UpGradeChar" );
	}

	void ClickRubyEnchantBtn()
	{
		// Only posts a confirmation message of type RubyUpGradeChar; the request itself starts in
		// ClickRubyEnchantBtn2.
		Main.st_MessageBoxManager.Add_Message( GameMessageType.RubyUpGradeChar , "승급하시겠습니까?");
	}

	public void ClickRubyEnchantBtn2()
	{
		StartCoroutine("REQ_RubyUpGradeChar");
	}

	void ClickSortLevel()
	{
		
	}
	
	void ClickSortGrade()
	{

	}
	
	/// <summary>
	/// Resets the window for a new target by clearing the materials, then rebuilding the material
	/// view before the list. m_isOpen is still false while UpdateCharList runs here, so each open
	/// schedules the delayed scroll reset in Update.
	/// </summary>
	public void OpenWindow( CharInvenData a  )
	{
		Main.st_INNWindowManager.isChangeCharExistChange();

		m_SelectedInvenData = a;

		m_Before.SetData( m_SelectedInvenData );
		m_BeforeResource.SetData( m_SelectedInvenData );

		////현재 보여주는 캐릭터의 공격력
		m_PrevCharItemAttackValue = 0f;

		m_ResourceChar.Clear();

		UpdateResourceCharList();
		UpdateCharList();
		
		m_Panel.BringIn();
		
		m_isOpen	= true;
	}
	
	
	public void CloseWindow()
	{
		m_Before.CloseWindow();
		m_BeforeResource.CloseWindow();
		m_Panel.Dismiss();
		m_isOpen	= false;
	}

	/// <summary>
	/// Joins material uniqueIndex values with commas and no trailing comma. For example, 12 and 40
	/// give "12,40".
	/// </summary>
	public string GetResourceCharUniqueIndexString()
	{
		string retString = string.Empty;
		for( int i = 0;i < m_ResourceChar.Count;i++ )
		{
			retString += m_ResourceChar[ i ].uniqueIndex.ToString();

			if( i != m_ResourceChar.Count - 1 )
			{
				retString += ",";
			}
		}
		return retString;
	}







	/// <summary>
	/// Builds the request dictionary, encrypts it into the single form field "data", and posts it
	/// to the server URL; after the WWW completes, the response goes to ParseDownloadData.
	/// </summary>
	IEnumerator REQ_UpGradeChar()
	{
		// One request at a time: if the server layer is already sending, nothing is sent.
		if( Main.st_PHPServerLayer.isSending() ) yield break;
		
		WWWForm	form	= new WWWForm();
		
		Dictionary<string,string> aData = new Dictionary<string, string>();
		aData.Add( "select" , "upgradechar" );
		aData.Add( "UserID" , Main.st_UserData.m_UserInfo.userID );
		aData.Add( "TargetCharUniqueIndex" , m_SelectedInvenData.uniqueIndex.ToString() );
		aData.Add( "ResourceCharUniqueIndex" , GetResourceCharUniqueIndexString() );
		
		// Achievement 25 is incremented when the request is sent, before any reply arrives.
		Main.st_AchievementListWindow.AddAchievementCnt( 25 , 1 );
		
		form.AddField( "data" , AES256.GetEncryptString( aData ) );
		
		Main.st_PHPServerLayer.www = new WWW( Main.st_PHPServerLayer.m_ServerURL , form );
		Main.st_PHPServerLayer.SentPacket();
		
		// Yielding the WWW suspends the coroutine until the download finishes.
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	/// <summary>
	/// Result "1" carries records separated by '&amp;', with fields separated by '`'. Result "0"
	/// shows a message with empty text, and "2" does nothing; the code is returned unchanged.
	/// </summary>
	public string RES_UpGradeChar( string resultCode , string strResponse )
	{
		switch( resultCode )
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage , string.Empty );
			break;
		case "2":
			break;
		case "1":
			string[] split = strResponse.Split('&');
			
			string[][]	sendStrData = new string[ split.Length ][];
			
			for( int i = 0 ; i < split.Length ; i++ )
				sendStrData[ i ] = split[ i ].Split('`');
			
			// The last split piece is skipped, so "x`12`4`5000&" yields one record: field 1 is the
			// uniqueIndex (12), field 2 the new grade (4), and field 3 the remaining gold (5000).
			for( int i = 0 ; i < sendStrData.Length - 1 ; i++ )
			{
				// The comma string is built from m_ResourceChar, which still holds the materials
				// at this point.
				Main.st_CharacterManager.RemoveResourceChar( GetResourceCharUniqueIndexString() );

				int uniqueIndex				= int.Parse( sendStrData[i][1] );
				int replaceGrade			= int.Parse( sendStrData[i][2] );
				long left_gold				= long.Parse( sendStrData[i][3] );


				// Gold is set to the server's remaining value rather than reduced locally.
				Main.st_UserData.m_GoldController.SetValue( left_gold );
				
				Main.st_CharacterManager.UpdateGradeInvenChar( uniqueIndex , replaceGrade );
				
				CharInvenData aData		= Main.st_CharacterManager.FindInvenChar( uniqueIndex );
				if( aData != null )
				{
					Main.st_CharCardWindow.OpenWindow( aData , true );
				}
				
				// The inn window is refreshed only when it is visible.
				if( Main.st_INNWindowManager.m_isVisible )
				{
					Main.st_INNWindowManager.UpdateCharList();
					Main.st_INNWindowManager.UpdateCharSlot();
					Main.st_INNWindowManager.m_CharCardInfoSlot.UpdateWindow();
				}
				
				Main.st_LobbyWindowManager.UpdateCharStateWindow();

				CloseWindow();
			}
			break;
		}

		return resultCode;
	}

	/// <summary>
	/// Same flow as REQ_UpGradeChar, but with select "rubyupgradechar" and no material indices.
	/// </summary>
	IEnumerator REQ_RubyUpGradeChar()
	{
		if (Main.st_PHPServerLayer.isSending()) yield break;

		WWWForm	form = new WWWForm();
		
		Dictionary<string, string> aData = new Dictionary<string, string>();
		aData.Add("select", "rubyupgradechar");
		aData.Add("UserID", Main.st_UserData.m_UserInfo.userID);
		aData.Add("TargetCharUniqueIndex", m_SelectedInvenData.uniqueIndex.ToString());
		
		Main.st_AchievementListWindow.AddAchievementCnt(25, 1);
		
		form.AddField("data", AES256.GetEncryptString(aData));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_RubyUpGradeChar(string resultCode, string strResponse)
	{
		switch (resultCode)
		{
			case "0":
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
				break;
			case "2":
				break;
			case "1":
				string[] split = strResponse.Split('&');

				string[][]	sendStrData = new string[split.Length][];

				for (int i = 0; i < split.Length; i++)
					sendStrData[i] = split[i].Split('`');

				// Records parse as in RES_UpGradeChar, except that field 3 is the remaining rubies
				// and no materials are removed.
				for (int i = 0; i < sendStrData.Length - 1; i++)
				{
					int uniqueIndex = int.Parse(sendStrData[i][1]);
					int replaceGrade = int.Parse(sendStrData[i][2]);
					long left_jewel = long.Parse(sendStrData[i][3]);

					Main.st_UserData.m_JewelController.SetValue(left_jewel);

					Main.st_CharacterManager.UpdateGradeInvenChar(uniqueIndex, replaceGrade);

					CharInvenData aData = Main.st_CharacterManager.FindInvenChar(uniqueIndex);
					if (aData != null)
					{
						Main.st_CharCardWindow.OpenWindow(aData, true);
					}

					if (Main.st_INNWindowManager.m_isVisible)
					{
						Main.st_INNWindowManager.UpdateCharList();
						Main.st_INNWindowManager.UpdateCharSlot();
						Main.st_INNWindowManager.m_CharCardInfoSlot.UpdateWindow();
					}

					Main.st_LobbyWindowManager.UpdateCharStateWindow();

					CloseWindow();
				}
				break;
		}

		return resultCode;
	}

	/// <summary>
	/// Deactivates in-use slots without destroying them, so GetEmptySlot can reuse them.
	/// </summary>
	void ClearList()
	{
		for( int i = 0;i < m_InnCharList.Count;i++ )
		{
			if( m_InnCharList[ i ].isOperate )
			{
				m_InnCharList[ i ].isOperate	= false;
				m_InnCharList[ i ].gameObject.SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// Returns the first idle pooled slot and marks it in use; only when none is idle does it clone
	/// the template under the grid.
	/// </summary>
	InnCharListSlot GetEmptySlot()
	{
		for( int i = 0;i < m_InnCharList.Count;i++ )
		{
			if( !m_InnCharList[ i ].isOperate )
			{
				m_InnCharList[ i ].isOperate	= true;
				m_InnCharList[ i ].gameObject.SetActive( true );
				return m_InnCharList[ i ];
			}
		}
		
		GameObject aGameObject = NGUITools.AddChild( m_Grid.gameObject , m_BaseInnList );
		UIPanel	aPanel	= aGameObject.GetComponent<UIPanel>();
		
		if( aPanel )
		{
			// Removes any UIPanel on the clone so the slot has no panel of its own.
			Destroy( aPanel );
		}
		
		InnCharListSlot	aSlot = aGameObject.GetComponent<InnCharListSlot>();
		
		if( aSlot != null )
		{
			aSlot.isOperate	= true;
			aSlot.gameObject.SetActive( true );
			// Scaled to 90% in x and y, with z scale 0.
			aSlot.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.0f);
			aSlot.SetOpenType(InnCharListSlotOpenType.UpGradeResourceList);
			m_InnCharList.Add( aSlot );
		}
		
		// Null if the template has no InnCharListSlot; UpdateCharList checks for that.
		return aSlot;
	}

	/// <summary>
	/// A candidate must share the target's grade and be at max level.
	/// </summary>
	bool isMatchingChar(CharInvenData a)
	{
		if( m_SelectedInvenData.grade == a.grade && Main.st_CharacterManager.isMaxLevel( a ) )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Rebuilds the candidate list from the whole inventory. It skips chosen materials, characters
	/// in a party, the target itself, characters selected elsewhere, and any that fail
	/// isMatchingChar.
	/// </summary>
	public void UpdateCharList()
	{
		ClearList();
		
		for( int i = 0;i < Main.st_CharacterManager.m_CharInven.Count;i++ )
		{
			CharInvenData aData = Main.st_CharacterManager.m_CharInven[ i ];

			if( isExistResourceList( aData ) ) continue;
			
			//부대에 포함시켜있으면 리스트에 안나온다.
			if( aData.battleCharIndex >= 1 )
				continue;

			//선택한 캐릭터라면 리스트에 안나온다.
			if( m_SelectedInvenData.uniqueIndex == aData.uniqueIndex ) continue;
			
			//합성시 사용할 수 있는 캐릭터로 선정되 있는지
			if( Main.st_CharacterManager.isExistSelectedChar( aData.uniqueIndex ) )
				continue;

			//젓으면 나오는 캐릭터
			if( !isMatchingChar( aData ) ) continue;
			
			InnCharListSlot aSlot = GetEmptySlot();

			if(aSlot != null )
			{
				aSlot.gameObject.SetActive( true );
				
				aSlot.SetData( aData );
			}
		}
		
		m_Grid.repositionNow	= true;
		
		// A scroll reset is scheduled only while the window is not yet open, as happens during
		// OpenWindow.
		if( !m_isOpen )
			m_fSlotRepositionTick	= 0.1f;
	}

	/// <summary>
	/// Countdown for the scroll reset. The huge value acts as idle, so Update effectively never
	/// fires until UpdateCharList sets it to 0.1.
	/// </summary>
	float	m_fSlotRepositionTick	= 1000000000f;

	void Update()
	{
		// About 0.1 s after scheduling, the tick goes negative and the reset runs once; then the
		// tick returns to the idle value.
		m_fSlotRepositionTick -= Time.deltaTime;
		
		if( m_fSlotRepositionTick < 0.0f )
		{
			m_fSlotRepositionTick	= 1000000000f;
			// Setting alpha off 1 and back makes the panel register a change.
			m_NoramlPanel.alpha = 0.999f;
			m_NoramlPanel.alpha = 1.0f;
			
			// Moving the scrollbar off zero and back makes the later zero a real change. It is set
			// to zero again after UpdatePosition so the list starts at the top.
			if( m_ScrollBar.verticalScrollBar != null )
				m_ScrollBar.verticalScrollBar.scrollValue = 0.01f;
			if( m_ScrollBar.verticalScrollBar != null )
				m_ScrollBar.verticalScrollBar.scrollValue = 0.0f;
			
			m_ScrollBar.UpdateScrollbars( true );
			m_ScrollBar.UpdatePosition();
			
			if( m_ScrollBar.verticalScrollBar != null )
				m_ScrollBar.verticalScrollBar.scrollValue = 0.0f;
		}	
	}
}
