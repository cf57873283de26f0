/*
 * Drives the hero option-enchant popup, in which the player picks one zero-star hero card as
 * material for a target hero and then pays gold or rubies to enchant it. OpenWindow stores the
 * target, clears the chosen material and rebuilds the candidate list, the material slot, the price
 * and the expected-buff text. AddResourceChar and RemoveResourceChar change m_CharList and refresh
 * the same views. The two REQ_ coroutines post an encrypted request through the shared server
 * layer. The matching RES_ methods read the reply rows, update inventory, currency and other
 * windows, then reopen and close this window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class EnchantOptionWindow : MonoBehaviour 
{
	/// <summary>
	/// Makes InitGUI run once; later calls return at once, so widget lookups and button bindings
	/// are never repeated.
	/// </summary>
	private bool m_bDoneInit = false;
	private NGUI_MyPanelManager m_MyPanelManager;

	public bool m_isVisible = false;	

	private UIPanel	m_cScrollPanel;
	private UIScrollView m_ScrollView;
	private UIGrid m_Grid;
	private GameObject m_SlotObject;
	private BeforeChar m_BeforeItem;
	private UILabel m_EnchantPrice;
	private UIButton m_EnchantBtn;

	private UIButton m_RubyEnchantBtn; 

	
	private CharInvenData m_CharInvenData;

	private List<InnCharListSlot> m_CharListSlotList = new List<InnCharListSlot>();
    /*< \Added to use Resource Item at EnchantOption Window at 2014-12-02 */
	private InnCharListSlot[] m_innResourceItemList = new InnCharListSlot[1]; //재료 슬롯 리스트.
	private List<CharInvenData> m_CharList = new List<CharInvenData>();

	private float m_Time;
	private UILabel m_expectedOptionLabel;
	/// <summary>
	/// Countdown used by Update. The huge value means idle. UpdateCharList sets it to 0.1 while the
	/// window is hidden, so a scroll reset runs about 0.1 s later.
	/// </summary>
	private float m_NotUseTime = 1000000000f;
	/// <summary>
	/// Built on first use. Each maps a server result code string to a switch case for the RES_
	/// handlers.
	/// </summary>
	private static Dictionary<string, int> menuSwitch1;
	private static Dictionary<string, int> menuSwitch2;

	void Start () 
	{		
	}

	public void InitGUI()
	{
		if (m_bDoneInit) { return; }
		m_bDoneInit = true;

		// All widgets are found by fixed scene IDs through NGUI_IDManager. Scroll view and panel
		// share ID 5205, and slot i uses ID 5240+i.
		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>( 5200 );
		NGUI_IDManager.SetButtonEvent( 5202, gameObject, "CloseWindow" );


		//옵션향상 재료 슬롯.
		for( int i = 0; i < m_innResourceItemList.Length; ++i )	{
			m_innResourceItemList[ i ]  = NGUI_IDManager.FindInID<InnCharListSlot>( 5240 + i ); 
			m_innResourceItemList[ i ] .m_nID = i;
			m_innResourceItemList[ i ].SetOpenType( InnCharListSlotOpenType.EnchantOptionResources );
		}

		
		m_ScrollView = NGUI_IDManager.FindInID<UIScrollView>( 5205 );
		m_cScrollPanel = NGUI_IDManager.FindInID<UIPanel>( 5205 );
		m_Grid = NGUI_IDManager.FindInID<UIGrid>( 5206 );
		m_SlotObject = NGUI_IDManager.FindInID<Transform>( 5299 ).gameObject;
		// The slot prefab stays hidden. GetEmptySlot clones it for each candidate row.
		m_SlotObject.SetActive( false );
		NGUI_IDManager.SetButtonEvent( 5207, gameObject, "ClickSortLevel" );
		NGUI_IDManager.SetButtonEvent( 5208, gameObject, "ClickSortGrade" );
		
		
		m_BeforeItem = NGUI_IDManager.FindInID<BeforeChar>( 5230 );

		m_EnchantPrice = NGUI_IDManager.FindInID<UILabel>( 5233 );
		m_EnchantBtn = NGUI_IDManager.FindInID<UIButton>( 5234 );
		NGUI_IDManager.SetButtonEvent( 5234, gameObject, "ClickEnchantBtn" );
        //update data
        m_expectedOptionLabel = NGUI_IDManager.FindInID<UILabel>(5236);
        m_RubyEnchantBtn = NGUI_IDManager.FindInID<UIButton>(5237); 
		NGUI_IDManager.SetButtonEvent( 5237, gameObject, "ClickRubyEnchantBtn" );
	}

    /*< \Added 2015-07-06 add enchantOption list update logic*/
	public void UpdateEnchantOptionList()
	{
		string strBuff = string.Empty;

		// Builds the expected-buff text. Rows with m_ID 0 are skipped. Each row whose army type
		// matches the target's adds its m_Description, used as a format string with {0}=name and
		// {1}=value, then a newline. For example, "{0} +{1}" with Attack and 5 gives "Attack +5".
		// It needs m_CharInvenData set first.
		for( int i = 0; i < Main.st_GameTableManager.m_BUF.Length; ++i )
		{
			BuffTable BuffTable = Main.st_GameTableManager.m_BUF[ i ];
            if (BuffTable.m_ID == 0) { continue; } /*< \Added 2015-12-29 to double check BuffTable Data at EnchantOptionWnd.UpdateEnchantOptionList() */ 
			if( BuffTable.m_ArmyType == m_CharInvenData.m_InitTableData.m_ArmyType )
			{
				strBuff += string.Format( BuffTable.m_Description, BuffTable.m_Name, BuffTable.m_Value );
				strBuff += "\n";
			}
		}

		m_expectedOptionLabel.text = strBuff;
	}
	/// <summary>
	/// 영웅캐릭터 강화 재료 목록에 캐릭터카드 추가.
	/// MaterialCharCardInfoSlot 캐릭터 슬롯의 Button함수에서 호출하는 함수.
	/// </summary>
	public void AddResourceChar( CharInvenData spData )
	{
		// A second card is refused silently. The player must remove the current material before
		// choosing another.
		if( m_CharList.Count >= 1 ) // 강화 목표 캐릭터 슬롯은 최대 1개입니다.
			return;
		
		m_CharList.Add( spData );
		
		// Rebuilds the candidate list first, so the newly chosen card drops out of it, then
		// refreshes the material slot and the buttons.
		UpdateCharList();
	    /*< \Added to use Resource Item for optionEnchant of EnchantOptionWnd at 2014-12-02 */
	    UpdateResourceCharList(); 
	} 

	/// <summary>
	/// 영웅캐릭터 강화 재료 목록에서 캐릭터카드 제거.
	/// 영웅캐릭터 강화에 사용할 재료 캐릭터 슬롯의 InnBtn함수 가 호출하는 함수.
	/// </summary>
	public void RemoveResourceChar( CharInvenData spData )
	{
		m_CharList.Remove( spData );
		
		UpdateCharList();		
		UpdateResourceCharList();
	} 

	private bool isExistResourceList(CharInvenData spData)
	{
	    CharInvenData charCardSlotValue = spData;
        // Matches by m_CharIndex rather than by reference, so a different object for the same card
        // still counts as chosen.
        CharInvenData item = m_CharList.Find(delegate(CharInvenData CharData) {

            return CharData.m_CharIndex == charCardSlotValue.m_CharIndex;
            });

		if( item != null ) {
			return true;
		}

		return false;
	}
	/// <summary>
	/// 영웅 캐릭터 목록 업데이트.
	/// </summary>
	public void UpdateResourceCharList( )
	{
		// The gold price is fixed, whatever target or material is chosen. The label shows it with
		// group separators, for example 1,000,000.
		int iPrice = 1000000;

		// 재료 캐릭 슬롯 ui 설정.
		for( int i = 0; i < m_innResourceItemList.Length; ++i )	{
			// Clears every slot before refilling from m_CharList, so a removed material doesn't
			// linger in the slot.
			m_innResourceItemList[ i ].SetData( null );
		}
		
		for( int i = 0; i < m_CharList.Count; ++i )	{
			CharInvenData CharInvenData = m_CharList[ i ];
			m_innResourceItemList[ i ].SetData( CharInvenData );
		}
		
		m_EnchantPrice.text = string.Format( "{0:N0}", iPrice );
		
		// The gold button needs both a chosen material and enough gold.
		if( m_CharList.Count <= 0 )	{
			m_EnchantBtn.isEnabled = false;
		}
		else if( Main.st_UserData.m_GoldController.isEnoughValue( iPrice ) )	{
			m_EnchantBtn.isEnabled = true;
		}
		else {
			m_EnchantBtn.isEnabled = false;
		}
		/*< \Added 2015-08-03 resource Button disabled */
		CommonFuctions.ActiveSubBtnState( m_EnchantBtn );

		/*< \Added 2015-10-09 resource Button disabled */	
		if( Main.st_UserData.m_JewelController.isEnoughValue( 5000 ) )	{
			m_RubyEnchantBtn.isEnabled = true;
		}
		else {
			m_RubyEnchantBtn.isEnabled = false;
		}
		CommonFuctions.ActiveSubBtnState( m_RubyEnchantBtn );
	}

	void ClickEnchantBtn() {
		StartCoroutine( "REQ_EnchantOptionChar" );
	}

	void ClickRubyEnchantBtn() {
		StartCoroutine( "REQ_RubyEnchantOptionChar" );
	}

	
	/// <summary>
	/// Sort buttons are bound in InitGUI, but these handlers do nothing.
	/// </summary>
	void ClickSortLevel() {
	}

	void ClickSortGrade() {
	}
	
	public void OpenWindow( CharInvenData spData )
	{
		{
			// m_CharInvenData is assigned before the list refreshes because UpdateCharList
			// excludes the target by its index, and UpdateEnchantOptionList reads its army type.
			Main.st_INNWindowManager.isChangeCharExistChange();

			m_CharInvenData = spData;
			m_BeforeItem.SetData( m_CharInvenData );
			
			m_Time = 0.0f;

		
			// Drops any material left from an earlier session before the slot and list are
			// rebuilt.
			m_CharList.Clear();
            /*< \Added by to use Resource Item for optionEnchant of EnchantOptionWnd at 2014-12-02 */
            UpdateResourceCharList(); //재료 슬롯.			
			UpdateCharList();
			UpdateEnchantOptionList();
			m_MyPanelManager.BringIn();
			// Set last, so while the window is closed the UpdateCharList call above still sees it
			// hidden and schedules the delayed scroll reset in Update.
			m_isVisible = true;
		}
	}

	public void CloseWindow()
	{	
		m_BeforeItem.CloseWindow();
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}

	public string GetResourceCharUniqueIndexString()
	{
		// Joins the material indices with commas, for example 12 and 34 give "12,34". With no
		// material it gives an empty string.
		string strData = string.Empty;
		
		for( int i = 0; i < m_CharList.Count; ++i )	{
			strData += m_CharList[i].m_CharIndex.ToString();
			
			if( i != (m_CharList.Count - 1) )	{
				strData += ",";
			}
		}

		return strData;
	}

	IEnumerator REQ_EnchantOptionChar() {

		// If another request is in flight, the click is dropped with no retry or queue.
		if( Main.st_PHPServerLayer.isSending() ) {
			yield break;
		}

		WWWForm kPostData = new WWWForm();			
		Dictionary<string,string> dicData = new Dictionary<string,string>();	

		dicData.Add( "select", "enchantoptionchar" );
		dicData.Add( "UserID", Main.st_UserData.m_UserInfo.m_AccessToken );
		dicData.Add( "TargetCharUniqueIndex", m_CharInvenData.m_CharIndex.ToString() );
		dicData.Add( "ResourceCharUniqueIndex", GetResourceCharUniqueIndexString() );
		dicData.Add( "ArmyType", m_CharInvenData.m_InitTableData.m_ArmyType.ToString() );
		
		/*< \Added 2015-05-08 add AchievementData */
		Main.st_AchievementListWindow.AddAchievementCnt( AchievementType.at_EnchantOption , 1 );

		// The whole field map is encrypted into a single "data" POST field. The target card and
		// its army type identify what to enchant.
		kPostData.AddField( "data", AES256.GetEncryptString( dicData ) );
		
		Main.st_PHPServerLayer.www = new WWW( Main.st_PHPServerLayer.m_ServerURL, kPostData );
		Main.st_PHPServerLayer.SentPacket();			
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		if( Main.st_PHPServerLayer.ParseDownloadData() == "1" ) {
		}
	}
	
	public string RES_EnchantOptionChar( string _strErrorCode, string _strData )
	{
		// "0" shows a message box, "2" does nothing, and "1" is success. Any other code does
		// nothing and is returned unchanged.
		if( _strErrorCode == null )	{ return null; }
		if( menuSwitch1 == null ) {
			menuSwitch1 = new Dictionary<string, int>(3){
				{"0",0},
				{"2",1},
				{"1",2},
			};
		} 
		int someValue;
		if (menuSwitch1.TryGetValue(_strErrorCode, out someValue)) {
			switch(someValue) {
			case 0: 
				Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, string.Empty );
				break;
			case 1: 
				break;
			case 2: 
			// Rows are split on '&' and fields on '`'. The loop stops one short, so the part after
			// the last '&' is never read. Fields 1 to 4 are card index, buff indices, buff values
			// and the new gold total; field 0 is not read.
			string[] strRows = _strData.Split( '&' );				
			int iRowLength = strRows.Length;
			
			string[][] strValue = new string[iRowLength][];
			
			for( int i = 0; i < iRowLength; ++i ) {
				strValue[i] = strRows[i].Split( '`' );
			}
			
			
			for( int i = 0; i < strValue.Length - 1; ++i ) {
                
                /*< \Added by to use Resource Item for optionEnchant of EnchantOptionWnd at 2014-12-02 */
                Main.st_CharacterManager.RemoveResourceChar(GetResourceCharUniqueIndexString()); //강화 캐릭터 제거.
				
				int charindex = int.Parse( strValue[i][1] );
				// The four buff slots start at index -1 and value 0 before DotSplit2 receives them
				// by ref with the server fields.
				ObscuredInt[] buffindex = new ObscuredInt[]{(ObscuredInt)(-1),(ObscuredInt)(-1),(ObscuredInt)(-1),(ObscuredInt)(-1)};
	    		ObscuredInt[] buffvalue = new ObscuredInt[]{(ObscuredInt)0,(ObscuredInt)0,(ObscuredInt)0,(ObscuredInt)0};
			
				Main.st_GameTableManager.DotSplit2(ref buffindex, strValue[i][2]);
				Main.st_GameTableManager.DotSplit2(ref buffvalue, strValue[i][3]);	
				Main.st_CharacterManager.UpdateBuffInvenChar( charindex, buffindex, buffvalue );	
				//player gold				
				long lPlayerGold = long.Parse( strValue[i][4] );
				// Gold is overwritten with the server's total rather than reduced here.
				Main.st_UserData.m_GoldController.SetValue( lPlayerGold );
				
				// 옵션 향상 대상 캐릭터 카드 정보 업데이트
				CharInvenData spCharInvenData = Main.st_CharacterManager.FindInvenChar( charindex );
				
				if( spCharInvenData != null )
				{
					Main.st_CharCardWindow.OpenWindow( spCharInvenData, true, false );
				}
				
				// 캐릭터 슬롯 정보 업데이트
				if( Main.st_INNWindowManager.m_isVisible )
				{
					Main.st_INNWindowManager.UpdateCharList();
					Main.st_INNWindowManager.UpdateCharSlot();
					Main.st_INNWindowManager.m_CharCardInfoSlot.UpdateWindow();
				}
				Main.st_LobbyWindowManager.UpdateCharStateWindow();

				//update data
				OpenWindow(spCharInvenData);
				CloseWindow();
			}
				break;
			}
		}
		return _strErrorCode;
	}


	/// <summary>
	/// Same flow as the gold enchant, but it sends no material list and counts no achievement.
	/// </summary>
	IEnumerator REQ_RubyEnchantOptionChar() { // 루비 강화.

		if( Main.st_PHPServerLayer.isSending() ) {
			yield break;
		}

		WWWForm kPostData = new WWWForm();			
		Dictionary<string,string> dicData = new Dictionary<string,string>();	

		dicData.Add( "select", "rubyenchantoptionchar" );
		dicData.Add( "UserID", Main.st_UserData.m_UserInfo.m_AccessToken );
		dicData.Add( "TargetCharUniqueIndex", m_CharInvenData.m_CharIndex.ToString() );
		dicData.Add( "ArmyType", m_CharInvenData.m_InitTableData.m_ArmyType.ToString() );

		kPostData.AddField( "data", AES256.GetEncryptString( dicData ) );
		
		Main.st_PHPServerLayer.www = new WWW( Main.st_PHPServerLayer.m_ServerURL, kPostData );
		Main.st_PHPServerLayer.SentPacket();			
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		if( Main.st_PHPServerLayer.ParseDownloadData() == "1" ) {
		}
	}

	public string RES_RubyEnchantOptionChar( string _strErrorCode, string _strData )
	{
		if( _strErrorCode == null )	{ return null; }

		if (menuSwitch2 == null) {
			// Same code mapping as menuSwitch1, kept in its own dictionary.
			menuSwitch2 = new Dictionary<string, int>(3){
				{"0",0},
				{"2",1},
				{"1",2},
			};
		} 
		int someValue;
		if (menuSwitch2.TryGetValue(_strErrorCode, out someValue)) {
			switch(someValue) {
			case 0: // 서버 에러.
				Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, string.Empty );
				break;
			case 1: // 클라 에러.
				break;
			case 2: // 성공.
			string[] strRows = _strData.Split( '&' );				
			int iRowLength = strRows.Length;
			
			string[][] strValue = new string[iRowLength][];
			
			for( int i = 0; i < iRowLength; ++i ) {
				strValue[i] = strRows[i].Split( '`' );
			}
				
			for( int i = 0; i < strValue.Length - 1; ++i ) {
				int charindex = int.Parse( strValue[i][1] );
				ObscuredInt[] buffindex = new ObscuredInt[]{(ObscuredInt)(-1),(ObscuredInt)(-1),(ObscuredInt)(-1),(ObscuredInt)(-1)};
	    		ObscuredInt[] buffvalue = new ObscuredInt[]{(ObscuredInt)0,(ObscuredInt)0,(ObscuredInt)0,(ObscuredInt)0};
			
				Main.st_GameTableManager.DotSplit2(ref buffindex, strValue[i][2]);
				Main.st_GameTableManager.DotSplit2(ref buffvalue, strValue[i][3]);	
				Main.st_CharacterManager.UpdateBuffInvenChar( charindex, buffindex, buffvalue );	
				long lPlayerGold = long.Parse( strValue[i][4] );
				// Field 4 here is the new jewel total and overwrites the ruby balance. Material
				// cards are not removed on this path.
				Main.st_UserData.m_JewelController.SetValue( lPlayerGold );
				
				// 옵션 향상 대상 캐릭터 카드 정보 업데이트
				CharInvenData spCharInvenData = Main.st_CharacterManager.FindInvenChar( charindex );
				
				if( spCharInvenData != null )
				{
					Main.st_CharCardWindow.OpenWindow( spCharInvenData, true, false );
				}
				
				// 캐릭터 슬롯 정보 업데이트
				if( Main.st_INNWindowManager.m_isVisible )
				{
					Main.st_INNWindowManager.UpdateCharList();
					Main.st_INNWindowManager.UpdateCharSlot();
					Main.st_INNWindowManager.m_CharCardInfoSlot.UpdateWindow();
				}
				Main.st_LobbyWindowManager.UpdateCharStateWindow();

				//update data
				OpenWindow(spCharInvenData);
				CloseWindow();
			}
				break;
			}
		}
		return _strErrorCode;
	}

	void ClearList()
	{
		// Only hides slots and marks them free. Slot objects are kept in m_CharListSlotList for
		// reuse.
		for( int i = 0; i < m_CharListSlotList.Count; ++i ) {
			if( m_CharListSlotList[i].m_bValue ) {
				m_CharListSlotList[i].m_bValue = false;
				m_CharListSlotList[i].gameObject.SetActive( false );
			}
		}
	}

	InnCharListSlot GetEmptySlot()
	{
		for( int i = 0; i < m_CharListSlotList.Count; ++i ) {
			// Reuses the first free pooled slot before creating any new object.
			if( m_CharListSlotList[i].m_bValue == false ) {
				m_CharListSlotList[i].m_bValue = true;
				m_CharListSlotList[i].gameObject.SetActive( true );
				return m_CharListSlotList[i];
				
			}
		}
		
		// Clones the hidden template under the grid and strips any UIPanel from the clone, so the
		// row renders inside the scroll panel.
		GameObject slotObj = NGUITools.AddChild( m_Grid.gameObject, m_SlotObject ) as GameObject;		
		UIPanel uipanel = slotObj.GetComponent<UIPanel>();		
		if( uipanel )  { GameObject.Destroy( uipanel ); }
		
		InnCharListSlot charSlot = slotObj.GetComponent<InnCharListSlot>();
		if( charSlot != null ) {
			charSlot.m_bValue = true;
			charSlot.gameObject.SetActive( true );
			// The new slot is scaled to 0.9 and registered in the pool. If the clone has no
			// InnCharListSlot, null is returned and the caller skips it.
			charSlot.gameObject.transform.localScale = new Vector3(0.9f,0.9f,0f);
			charSlot.SetOpenType( InnCharListSlotOpenType.EnchantOptionResourcesList );
			m_CharListSlotList.Add( charSlot );
		}
		
		return charSlot;
	}

	bool isMatchingChar( CharInvenData spData ) {
		
		if( spData.m_CharType == (int)ENUM_ARMY_TYPE.AT_HERO ) {
			return true;
		}
		
		return false;
	}

	public void UpdateCharList()
	{
		// Rebuilds the candidate list from the full inventory.
		ClearList();
		
		for( int i = 0; i < Main.st_CharacterManager.m_CharInven.Count; ++i )
		{
			CharInvenData CharInvenData = Main.st_CharacterManager.m_CharInven[ i ];
			
			//분배.
			if( isExistResourceList(CharInvenData) ) { continue; }
			if( CharInvenData.m_Star >= 1 ) { continue;}
			if (m_CharInvenData.m_CharIndex == CharInvenData.m_CharIndex) {
				continue;
			}
			if( Main.st_CharacterManager.isExistSelectedChar( CharInvenData.m_CharIndex ) ) { continue; }
			if( !isMatchingChar( CharInvenData ) ) { continue; }
			
			InnCharListSlot charSlot = GetEmptySlot();
			
			if( charSlot != null ) {
				charSlot.gameObject.SetActive( true );				
				charSlot.SetData( CharInvenData );
			}
		}
		
		// Asks the grid to lay out its rows again after slots were shown or hidden.
		m_Grid.repositionNow = true;
		
		if( m_isVisible == false ) {
			m_NotUseTime = 0.1f;
		}
	}

	void Update () 
	{		
		m_NotUseTime -= Time.deltaTime;
		
		if( m_NotUseTime < 0.0f ) {
			
			m_NotUseTime = 1000000000f;
			
			// Nudges the panel alpha and the scrollbar away from their values and back, so both
			// really change. Then the scroll bars and position are recomputed and the view is left
			// at the top.
			m_cScrollPanel.alpha = 0.999f;
			m_cScrollPanel.alpha = 1f;
				
			if( m_ScrollView.verticalScrollBar != null ) { m_ScrollView.verticalScrollBar.value = 0.01f; }
			if( m_ScrollView.verticalScrollBar != null ) { m_ScrollView.verticalScrollBar.value = 0.0f; }
			
			m_ScrollView.UpdateScrollbars( true );
    		m_ScrollView.UpdatePosition( );

			if( m_ScrollView.verticalScrollBar != null ) { m_ScrollView.verticalScrollBar.value = 0.0f; }
		}
	}
}
