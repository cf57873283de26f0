/*
 * Runs the inn (mercenary) window. InitGUI finds NGUI widgets by numeric id and binds buttons to
 * the click handlers. The window then lists owned heroes, filtered by class and element and sorted
 * by a level or grade key. Normal mode fills a reusable scroll grid; deck mode fills a pool of
 * slot objects under a second grid and adds sixteen deck toggles. Edits to the four
 * selected-character slots or the deck set m_isChangeData, and are sent when the window closes or
 * deck mode is left. The REQ_ coroutines post encrypted requests through the shared server layer,
 * and the RES_ methods parse the replies into gold, jewel, slot-count and hero-state fields.
 * InitGUI must run before OpenWindow, because every widget reference is filled there.
 */
#define USE_NGUI
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 용병단 창.
/// </summary>
public class INNWindowManager : MonoBehaviour
{
	/// <summary>
	/// Base id for every widget this window looks up; InitGUI adds fixed offsets to it, for example
	/// +2 for the close button and +70 to +85 for the deck toggles.
	/// </summary>
	private const int INN_WINDOW_ID = 9800;
	
	/// <summary>
	/// Guards InitGUI so the lookups and button bindings are done once per component.
	/// </summary>
	private bool m_isInitialized = false;
	/// <summary>
	/// Panel controller that BringIn and Dismiss show and hide; it is null until InitGUI has run.
	/// </summary>
	private NGUI_MyPanelManager m_pMyPanelManager;
	
	public bool m_isVisible;
	
	/// <summary>
	/// The same id (+5) resolves both this panel and the reuse scroll view; Update nudges this
	/// panel's alpha to force a redraw.
	/// </summary>
	private UIPanel m_pInnCharListSlotPanel;
	private UIReuseScrollView m_pCharReuseScrollView;
	private UIReuseGrid m_pCharReuseGrid;
	/// <summary>
	/// Hidden template slot, fetched at id +99 and deactivated in InitGUI.
	/// </summary>
	private GameObject m_pSmallInnCharListSlot;
	
	// 무한 스크롤 슬롯.
	public CharCardInfoSlot m_CharCardInfoSlot;
	
	// 오름, 내림차순.
	private INNWindowManagerSortingType m_SortingType;
	// 직업 필터링.
	private INNWindowManagerFilterType m_SortingFilterType;
	// 속성 필터링.
	private INNWindowManagerElementFilterType m_SortingElementFilterType;
	
	// 현재 선택되어 있는 캐릭터 유니크 인덱스.
	public int m_CurSelectedCharUniqueIndex = -1;
	/// <summary>
	/// Pool of deck-mode list slots. GetEmptySlot reuses entries whose useObj is false and adds new
	/// ones; ClearList only deactivates them, so the pool never shrinks.
	/// </summary>
	private List<InnCharListSlot> m_CharSlots = new List<InnCharListSlot>();
	/// <summary>
	/// Dirty flag for slot or deck edits; isChangeCharExistChange sends a request only while it is
	/// true and then clears it.
	/// </summary>
	public bool m_isChangeData = false;
	
	/// <summary>
	/// The four selected-character slots; InitGUI gives slot cnt the id base+10+cnt and stores cnt
	/// as its slot index.
	/// </summary>
	private LobbyCharSlot[] m_CharSlotInnInfo = new LobbyCharSlot[4];
	
	/// <summary>
	/// Countdown in seconds for the delayed list refresh in Update. The huge value keeps it from
	/// firing until Clear (0.25) or the first listing (0.1) arms it.
	/// </summary>
	private float m_fElapsedTime = 1000000000f;
	
	/// <summary>
	/// True sorts higher keys first: the sort methods return 1 when a's key is smaller, placing a
	/// after b.
	/// </summary>
	private bool m_ClickSortUpDown = true;
	
	// 목록 정렬 눌렀는지 체크.
	public bool m_ClickSortBtn = false;
	
	// 현재 보여지고 있는 캐릭터 데이터.
	private CharInvenData m_CurSelectedCharData;
	
	// 덱 목록.
	private UIToggle[] m_CurDeckIndexToggle = new UIToggle[16];
	/// <summary>
	/// Deck ids run from 20 to 35, and toggle i belongs to deck 20+i, so 20 selects the first
	/// toggle.
	/// </summary>
	private int m_CurSelectedDeckIndex = 20;
	
	/// <summary>
	/// Flipped by ClickDeckSettingMode; it records the requested mode, while isShowDeck records
	/// which root is actually visible and is what UpdateCharList routes on.
	/// </summary>
	public bool m_isShowDeckMode = false;
	public bool isShowDeck;
	
	private GameObject m_pNormalNode;
	private GameObject m_pDeckNode;
	
	
	private UIScrollView m_pDeckCharListSlotScrollView;
	private UIGrid m_pDeckCharListSlotUiGrid;
	private GameObject m_pPrefab;
	
	/// <summary>
	/// Makes UpdateCharList push the first listed hero to the info card only once per component
	/// lifetime.
	/// </summary>
	private bool m_bFirst = true;
	/// <summary>
	/// Lets only the first listing in either mode shorten the refresh countdown to 0.1 s.
	/// </summary>
	private bool m_bOpen = true;
	
	void Start()
	{
	}
	
	/// <summary>
	/// GUI 초기화.
	/// </summary>
	public void InitGUI()
	{
		// A second call returns here, so buttons are never bound twice.
		if (m_isInitialized)
			return;
		
		m_isInitialized = true;

		// Each SetButtonEvent below names a method of this component by string, so renaming a
		// handler breaks its button without a compile error.
		m_pMyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>( INN_WINDOW_ID );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+2, this.gameObject, "CloseWindow" );

		// 인물 상세창.
		for (int cnt = 0; cnt < 4; cnt++)
		{
			// Any id that does not resolve leaves a null here, and the next line would then throw.
			m_CharSlotInnInfo[cnt] = NGUI_IDManager.FindInID<LobbyCharSlot>(INN_WINDOW_ID+10+cnt);
			m_CharSlotInnInfo[cnt].m_CharSlotIndex = cnt;
			
			// 여기에서 종류 확인.
			m_CharSlotInnInfo[cnt].SetOpenType(InnCharListSlotOpenType.InnSelectedCharSlot);
		}
		
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+3, this.gameObject, "ClickMasterCharBtn" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+4, this.gameObject, "ClickChangeCharBtn" );

		// 캐릭터 리스트 스크롤뷰.
		m_pCharReuseScrollView = NGUI_IDManager.FindInID<UIReuseScrollView>(INN_WINDOW_ID+5);
		m_pInnCharListSlotPanel = NGUI_IDManager.FindInID<UIPanel>( INN_WINDOW_ID+5);
		
		// Awake is invoked by hand so the scroll view is set up before the grid below is
		// initialised against it.
		m_pCharReuseScrollView.Awake();
		
		// 리스트 슬롯.
		m_pCharReuseGrid = NGUI_IDManager.FindInID<UIReuseGrid>( INN_WINDOW_ID+6 );
		// The grid starts with no data; UpdateCharList adds items through AddItem.
		m_pCharReuseGrid.InitData(null);
		
		// The template is taken by Transform and then switched off so it never shows as a list
		// entry.
		m_pSmallInnCharListSlot = NGUI_IDManager.FindInID<Transform>(INN_WINDOW_ID+99).gameObject;
		
		m_pSmallInnCharListSlot.SetActive(false);
		
		// 소팅.
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+7, this.gameObject, "ClickSortLevel" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+8, this.gameObject, "ClickSortGrade" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+20, this.gameObject, "ClickSortAll" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+21, this.gameObject, "ClickSortKnight" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+22, this.gameObject, "ClickSortArcher" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+23, this.gameObject, "ClickSortMagician" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+24, this.gameObject, "ClickSortHealer" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+26, this.gameObject, "ClickSellHero" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+27, this.gameObject, "ClickSortUp" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+28, this.gameObject, "ClickSortDown" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+29, this.gameObject, "ClickAddInvenSlot" );
		
		// 선택된 캐릭터 카드 정보.
		m_CharCardInfoSlot = NGUI_IDManager.FindInID<CharCardInfoSlot>( INN_WINDOW_ID+9 );
		
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+40, this.gameObject, "ClickStoreHouse" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+41, this.gameObject, "ClickShowRecomDeck" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+42, this.gameObject, "ClickDeckRecom" );
		// 소팅.
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+50, this.gameObject, "ClickSortElementAll" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+51, this.gameObject, "ClickSortElementWater" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+52, this.gameObject, "ClickSortElementFire" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+53, this.gameObject, "ClickSortElementWind" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+54, this.gameObject, "ClickSortElementLight" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+55, this.gameObject, "ClickSortElementDark" );
		
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+56, this.gameObject, "ClickDeckSettingMode" );
		
		m_pNormalNode = NGUI_IDManager.FindInID<Transform>(INN_WINDOW_ID+57).gameObject;
		m_pDeckNode = NGUI_IDManager.FindInID<Transform>(INN_WINDOW_ID+58).gameObject;
		
		// Toggle i lives at base+70+i, the same ids that ClickDeck1 to ClickDeck16 are bound to
		// below.
		for ( int i=0; i<16; i++ )
		{
			m_CurDeckIndexToggle[i] = NGUI_IDManager.FindInID<UIToggle>( INN_WINDOW_ID+70+i );
		}
		
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+70, this.gameObject, "ClickDeck1" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+71, this.gameObject, "ClickDeck2" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+72, this.gameObject, "ClickDeck3" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+73, this.gameObject, "ClickDeck4" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+74, this.gameObject, "ClickDeck5" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+75, this.gameObject, "ClickDeck6" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+76, this.gameObject, "ClickDeck7" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+77, this.gameObject, "ClickDeck8" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+78, this.gameObject, "ClickDeck9" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+79, this.gameObject, "ClickDeck10" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+80, this.gameObject, "ClickDeck11" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+81, this.gameObject, "ClickDeck12" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+82, this.gameObject, "ClickDeck13" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+83, this.gameObject, "ClickDeck14" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+84, this.gameObject, "ClickDeck15" );
		NGUI_IDManager.SetButtonEvent( INN_WINDOW_ID+85, this.gameObject, "ClickDeck16" );
		
		// Starts on the first deck (toggle 0) every time the GUI is initialised.
		m_CurSelectedDeckIndex = 20;
		
		m_pDeckCharListSlotScrollView = NGUI_IDManager.FindInID<UIScrollView>( INN_WINDOW_ID+90 );
		m_pDeckCharListSlotUiGrid = NGUI_IDManager.FindInID<UIGrid>( INN_WINDOW_ID+91 );
	
	
		m_pPrefab = NGUI_IDManager.FindInID<Transform>( INN_WINDOW_ID+92 ).gameObject;
		// The prefab stays inactive; GetEmptySlot activates each copy it makes.
		m_pPrefab.SetActive(false);
	}
	

	/// <summary>
	/// Bound to the deck-setting button; each click swaps between the normal and deck roots.
	/// </summary>
	private void ClickDeckSettingMode()
	{
		m_isShowDeckMode = !m_isShowDeckMode;
		
		if ( m_isShowDeckMode )
		{
			ShowDeckRoot();
		}
		else
		{
			ShowNormalRoot();
			// Leaving deck mode sends any pending slot or deck change to the server.
			isChangeCharExistChange();
		}
	}

	/// <summary>
	/// Also clears isShowDeck, so UpdateCharList goes back to the reusable grid.
	/// </summary>
	private void ShowNormalRoot()
	{
		m_pNormalNode.SetActive(true);
		m_pDeckNode.SetActive(false);
		
		isShowDeck = false;
	}
	
	/// <summary>
	/// Marks the data dirty, pushes the window's deck index to the character manager, loads that
	/// deck, checks its toggle and fills the deck-mode list.
	/// </summary>
	private void ShowDeckRoot()
	{
		m_pNormalNode.SetActive(false);
		m_pDeckNode.SetActive(true);
	
		isShowDeck = true;
		
		m_isChangeData = true;
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = m_CurSelectedDeckIndex;
		
		// 정보 불러옴.
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
		// Deck ids start at 20, so deck 20 maps to toggle 0 and deck 35 to toggle 15.
		m_CurDeckIndexToggle[m_CurSelectedDeckIndex-20].value = true;
		
		UpdateCharList2();
	}
	
	private void ClickShowRecomDeck()
	{
		Main.st_DeckNoticeWindow.OpenWindow();
	}
	
	private void ClickDeckRecom()
	{
		Main.st_DeckMessageWindow.OpenWindow();
	}
	
	private void ClickStoreHouse()
	{
		Main.st_StoreHouseWindow.OpenWindow();
	}
	
	/// <summary>
	/// The sixteen deck handlers differ only in the deck id they set, 20 to 35. StartCoroutine runs
	/// the request up to its first yield at once, so while the server layer is idle the request
	/// carries the deck state from before the switch below. If the coroutine has to wait, it reads
	/// the new index instead.
	/// </summary>
	private void ClickDeck1()
	{
		// Stays true after the request, so the next close or mode change also sends.
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 20;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	private void ClickDeck2()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 21;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	private void ClickDeck3()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 22;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	private void ClickDeck4()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 23;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	private void ClickDeck5()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 24;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	private void ClickDeck6()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 25;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	private void ClickDeck7()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 26;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}		
	private void ClickDeck8()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 27;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	private void ClickDeck9()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 28;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	private void ClickDeck10()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 29;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	private void ClickDeck11()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 30;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	private void ClickDeck12()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 31;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	private void ClickDeck13()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 32;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	private void ClickDeck14()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );
		
		Main.st_CharacterManager.m_CurSelectedDeckIndex = 33;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);	
	}
	private void ClickDeck15()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );

		Main.st_CharacterManager.m_CurSelectedDeckIndex = 34;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}
	
	private void ClickDeck16()
	{
		m_isChangeData = true;
		
		StartCoroutine( REQ_ChangeSelectedChar() );

		Main.st_CharacterManager.m_CurSelectedDeckIndex = 35;
		m_CurSelectedDeckIndex = Main.st_CharacterManager.m_CurSelectedDeckIndex;
		Main.st_CharacterManager.LoadDeckSetting(Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}		
	
	public void FocusCurDeckToggle()
	{	
	}
	
	
	/// <summary>
	/// Checks the purchase limit and the gold price before asking for confirmation. The expansion
	/// itself is a message box of type ExpandINN.
	/// </summary>
	private void ClickAddInvenSlot()
	{
		// 구매 한도 검사.
		if( Main.st_UserData.bySlotCount >= 20 )
		{
			string szErrorText = string.Format( ErrorList.GetErrorText(138) );
			
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, szErrorText ); 
			return;
		}
		
		// The price is looked up by the current slot count; for example, bySlotCount 3 reads
		// priceInfo[3] = 100000 gold.
		int[] priceInfo = new int[]{ 100, 1000, 10000, 100000, 100000, 1000000, 10000000, 100000000, 200000000, 300000000, 400000000,
									 500000000, 600000000, 700000000, 800000000, 900000000, 1000000000, 1100000000, 1200000000, 1300000000, 1400000000};
		
		// When gold is short, the error text is formatted with the price that was needed.
		if( !Main.st_UserData.m_GoldController.isEnoughValue( priceInfo[Main.st_UserData.bySlotCount] ) )
		{
			string szErrorText = string.Format( ErrorList.GetErrorText(126), priceInfo[Main.st_UserData.bySlotCount] );
			
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, szErrorText ); 
			return;
		}
		
		// The same price is formatted into the confirmation text.
		string szText = string.Format( ErrorList.GetErrorText(127), priceInfo[Main.st_UserData.bySlotCount] );
		
		Main.st_MessageBoxManager.Add_Message( GameMessageType.ExpandINN, szText ); 		
	}

	private void ClickSellHero()
	{
		Main.st_SellCharWindow.OpenWindow();
	}

#region Sort버튼
	/// <summary>
	/// Every sort and filter handler sets one sort field, raises m_ClickSortBtn and rebuilds
	/// whichever list is visible.
	/// </summary>
	private void ClickSortUp()
	{
		m_ClickSortUpDown = true;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortDown()
	{
		m_ClickSortUpDown = false;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortLevel()
	{
		m_SortingType = INNWindowManagerSortingType.Level;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortGrade()
	{
		m_SortingType = INNWindowManagerSortingType.Grade;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortAll()
	{
		m_SortingFilterType = INNWindowManagerFilterType.All;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortKnight()
	{
		m_SortingFilterType = INNWindowManagerFilterType.Knight;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortArcher()
	{
		m_SortingFilterType = INNWindowManagerFilterType.Archer;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortMagician()
	{
		m_SortingFilterType = INNWindowManagerFilterType.Magician;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortHealer()
	{
		m_SortingFilterType = INNWindowManagerFilterType.Healer;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortElementAll()
	{
		m_SortingElementFilterType = INNWindowManagerElementFilterType.All;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortElementWater()
	{
		m_SortingElementFilterType = INNWindowManagerElementFilterType.Water;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortElementFire()
	{
		m_SortingElementFilterType = INNWindowManagerElementFilterType.Fire;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortElementWind()
	{
		m_SortingElementFilterType = INNWindowManagerElementFilterType.Wind;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortElementLight()
	{
		m_SortingElementFilterType = INNWindowManagerElementFilterType.Light;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
	
	private void ClickSortElementDark()
	{
		m_SortingElementFilterType = INNWindowManagerElementFilterType.Dark;
		m_ClickSortBtn = true;
		UpdateCharList();
	}
#endregion
		
	/// <summary>
	/// Sends the selected-character and deck state only when something marked it dirty, and clears
	/// the flag first so a repeat call does nothing.
	/// </summary>
	public void isChangeCharExistChange()
	{
		if( m_isChangeData == false )
			return;
		
		m_isChangeData = false;
		StartCoroutine( REQ_ChangeSelectedChar() );
	}
	
	/// <summary>
	/// 선택된 캐릭터 카드를 업데이트 합니다.
	/// </summary>
	public void UpdateCharInfo()
	{
		// Shows the hero stored by the last UpdateCharInfo(CharInvenData) call again.
		m_CharCardInfoSlot.SetData(m_CurSelectedCharData);
	}
	
	/// <summary>
	/// Stores the hero so the parameterless overload can redisplay it later.
	/// </summary>
	public void UpdateCharInfo(CharInvenData valChar)
	{
		m_CurSelectedCharData = valChar;
		m_CharCardInfoSlot.SetData(valChar);
	}
	
	/// <summary>
	///  '출격' or '대기' 버튼을 눌렀을때 처리.
	/// </summary>
	public void ClickChangeCharBtn(LobbyCharSlot pValClickSlot)
	{
		if ( m_CurSelectedCharUniqueIndex != -1 )
		{
			if ( (pValClickSlot.m_pCharInvenData != null) && 
				 (m_CurSelectedCharUniqueIndex == (int)pValClickSlot.m_pCharInvenData.iUniqueIndex) )
			{
				m_CurSelectedCharUniqueIndex = -1;
				pValClickSlot.m_ChangeBtn.gameObject.SetActive(false);
			}
			
			// 다른데 있는건 교체.
			CharInvenData CurSelectedChar = Main.st_CharacterManager.FindInvenChar(m_CurSelectedCharUniqueIndex);
			
			Main.st_CharacterManager.SetCharacterEx( pValClickSlot.m_CharSlotIndex, CurSelectedChar, true ); 
			m_isChangeData = true;
		}
		
	
		// Read after SetCharacterEx, so it sees whatever that call left in the slot.
		if (pValClickSlot.m_pCharInvenData != null)
		{
			SetCurSelectedCharUniqueIndex( (int) pValClickSlot.m_pCharInvenData.iUniqueIndex ); 
		}
		
		UpdateCharList();
		
		UnFocusAllSlot();
		pValClickSlot.m_FocusObj.SetActive(true);
	}
	
	/// <summary>
	/// Shows the change button on all four slots and sets its label and colour: green when the hero
	/// is already in a selected slot, magenta when not, and gray on the slot that holds the hero
	/// itself.
	/// </summary>
	public void SetCurSelectedCharUniqueIndex(int valIdx)
	{
		m_CurSelectedCharUniqueIndex = valIdx;
			
		for ( int i=0; i<m_CharSlotInnInfo.Length; i++ )
		{
			m_CharSlotInnInfo[i].m_ChangeBtn.gameObject.SetActive( true );
			
			// This check depends only on valIdx, so every slot gets the same label before the
			// own-slot override below.
			if ( Main.st_CharacterManager.isExistSelectedChar( valIdx ) )
			{
				m_CharSlotInnInfo[i].m_ChangeBtnLabel.text = "여기로 이동";
				m_CharSlotInnInfo[i].m_ChangeBtnLabel.color = Color.green;
			}
			else
			{
				m_CharSlotInnInfo[i].m_ChangeBtnLabel.text = "여기넣기";
				m_CharSlotInnInfo[i].m_ChangeBtnLabel.color = Color.magenta;
			}
			
			if( m_CharSlotInnInfo[i].m_pCharInvenData != null )
			{
				if( (int)m_CharSlotInnInfo[i].m_pCharInvenData.iUniqueIndex == valIdx )
				{
					m_CharSlotInnInfo[i].m_ChangeBtnLabel.text = "빼기";
					m_CharSlotInnInfo[i].m_ChangeBtnLabel.color = Color.gray;
					m_CharSlotInnInfo[i].m_ChangeBtn.gameObject.SetActive( true );
				}
			}
		}
	}
	
	// 포커스 된 모든 슬롯을 원래대로 되돌린다.
	public void UnFocusAllSlot()
	{
		// Clears focus markers in three places: the reusable grid's cached cells, the four
		// selected-character slots, and the pooled deck slots while deck mode is shown.
		for ( int i=0; i<m_pCharReuseGrid.CacheObjList.Length; i++ )
		{
			InnCharListSlot SlotData = m_pCharReuseGrid.CacheObjList[i].GetComponentInChildren<InnCharListSlot>();
			
			if ( SlotData != null )
				SlotData.m_FocusObj.SetActive(false);
		}
		
		for ( int i=0; i<4; i++ )
		{
			m_CharSlotInnInfo[i].m_FocusObj.SetActive(false);
		}
		
		if ( isShowDeck )
		{
			// 덱.
			for( int i=0; i<m_CharSlots.Count; i++ )
			{
				// Only pooled slots in use are touched; idle ones are inactive anyway.
				if ( m_CharSlots[i].useObj )
				{
					m_CharSlots[i].m_FocusObj.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	///  현재 슬롯 캐릭터 정보를 갱신시킨다.
	/// </summary>
	public void UpdateCharSlot()
	{
		// Reloads the four slots from the character manager, then has it recompute the battle
		// rating.
		for ( int i=0; i<4; i++ )
		{
			m_CharSlotInnInfo[i].SetData( Main.st_CharacterManager.GetCharacter(i) );
		}
		
		Main.st_CharacterManager.UpdateMyBattleRating();
	}

#region OpenWindow
	/// <summary>
	/// Resets the window to normal mode with the change buttons hidden, shows the panel and
	/// rebuilds the list.
	/// </summary>
	public void OpenWindow()
	{
		m_ClickSortBtn = true;
		
		for ( int i=0; i<m_CharSlotInnInfo.Length; i++ )
		{
			m_CharSlotInnInfo[i].m_ChangeBtn.gameObject.SetActive(false);
		}
		
		// 현재 슬롯 캐릭터 정보를 갱신.
		UpdateCharSlot();
		
		// 덱 관련.
		FocusCurDeckToggle();
		
		Main.st_googleAnalytics.LogScreen("Inn");
		m_pMyPanelManager.BringIn();
		m_isVisible = true;
		
		Main.st_OptionWindow.ShowTutorialTalk( TutorialType.INN, false );
		
		// Opening always starts in normal mode, whatever mode the window was closed in.
		m_isShowDeckMode = false;
		ShowNormalRoot();
		
		UpdateCharList();
	}
#endregion
	
	// 창닫기.
	public void CloseWindow()
	{
		// 게시판 자동 이동 스트링.
		Main.st_FileIO.writeStringToFile(Main.st_OptionWindow.GetAutoToggleString(), "AutoToggle");
		
		// 창닫기.
		isChangeCharExistChange();
		
		// 메인 슬롯 업데이트.
		Main.st_LobbyWindowManager.UpdateCharStateWindow();

		// Dismiss runs after the pending change has been queued and the lobby slots refreshed.
		m_pMyPanelManager.Dismiss();
				
		m_isVisible = false;
	}

#region 라우터

#region CgChangeSelectedChar_REQ
	/// <summary>
	/// Waits in 0.1 s steps while another request is in flight, then posts the current slot string,
	/// deck string, deck index and battle rating. All fields go into one AES-encrypted "data"
	/// field.
	/// </summary>
	IEnumerator REQ_ChangeSelectedChar()
	{
		while ( Main.st_PHPServerLayer.isSending() )
			yield return new WaitForSeconds(0.1f);
		
		WWWForm form = new WWWForm();
		
		// 서버로 요청할 정보의 타입을 정한다.
		Dictionary<string, string> m_DicData = new Dictionary<string, string>();
		m_DicData.Add( "select", "changeselectedchar" );
		m_DicData.Add( "UserID", Main.st_UserData.m_UserInfo.UserID );
		m_DicData.Add( "ChangeSelectedCharString", Main.st_CharacterManager.GetCurSelectedCharString() );
		m_DicData.Add( "Deck", Main.st_CharacterManager.GetCurDeckString() );
		m_DicData.Add( "CurSelectedDeckIndex", Main.st_CharacterManager.m_CurSelectedDeckIndex.ToString() );
		
		// [2012/12/17] 캐릭터 설정 변경시 배틀 레이팅도 보내자.
		m_DicData.Add( "CurBattleRating", Main.st_UserData.m_UserInfo.CurBattleRating.ToString() );
		
		// The whole dictionary is encrypted into one form field; the other REQ_ methods use the
		// same layout.
		form.AddField("data", AES256.GetEncryptString(m_DicData)) ;
		
		// The server layer holds a single shared WWW, so the isSending wait above keeps a new
		// request from replacing one that is still running.
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
			
		// Yielding a WWW resumes the coroutine when the download finishes; the reply is then
		// received and parsed by the server layer.
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	/// <summary>
	/// Handles the reply code. Code 0 queues a message box with empty text, code 2 does nothing,
	/// and code 1 splits the payload into records without applying any field. The code is always
	/// returned unchanged.
	/// </summary>
	public string RES_ChangeSelectedChar(string idx, string values)
	{
		switch(idx)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, "" );
			break;
		case "2":
			break;
		case "1":
			// Records are separated by '&' and fields by '`'. The loop below stops at Length-1, so
			// the empty piece after a trailing '&' is skipped.
			string[] nTotalString = values.Split(new char[] { '&' });
			string[][] sData = new string[nTotalString.Length][];
			for (int nCnt = 0; nCnt < nTotalString.Length; nCnt++)
			{
				sData[nCnt] = nTotalString[nCnt].Split(new char[] { '`' });
			}
			
			for (int nCnt = 0; nCnt < sData.Length-1; nCnt++)
			{
				// n 번째.
				string a_NewVersion = sData[nCnt][1];
			}
			break;
		default:
			break;
		}
		
		return idx;
	}
#endregion

#endregion
	
	// 리스트의 모든 슬롯을 '미사용 중' 으로 변경시킴.
	private void ClearList()
	{
		// Deactivates every pooled slot in use and marks it free; the pool keeps its size.
		for ( int i=0; i<m_CharSlots.Count; i++ )
		{
			if ( m_CharSlots[i].useObj )
			{
				m_CharSlots[i].useObj = false;
				m_CharSlots[i].gameObject.SetActive(false);
			}			
		}
	}
	
	// 빈 슬롯을 가져온다.
	private InnCharListSlot GetEmptySlot()
	{
		// Returns the first free pooled slot, already marked used and active, or creates a new
		// one.
		for ( int i=0; i<m_CharSlots.Count; i++ )
		{
			if ( m_CharSlots[i].useObj == false )
			{
				m_CharSlots[i].useObj = true;
				m_CharSlots[i].gameObject.SetActive(true);
				return m_CharSlots[i];
			}			
		}
		
		// 못 찾았으니, 끝에 다 돌았다. 새로운 슬롯 생성!
		GameObject objTemp = NGUITools.AddChild( m_pDeckCharListSlotUiGrid.gameObject, m_pPrefab );
		
		UIPanel UIPanelTemp = objTemp.GetComponent<UIPanel>();
		
		// Any UIPanel on the copy is destroyed, which keeps the slot out of a separate panel of
		// its own.
		if ( UIPanelTemp )
		{
			Destroy(UIPanelTemp);
		}
		
		InnCharListSlot CharListSlot = objTemp.GetComponent<InnCharListSlot>();
		
		if ( CharListSlot != null )
		{
			CharListSlot.useObj = true;
			CharListSlot.gameObject.SetActive(true);
			// The scale is 0.83 on x and y; z is set to 0.
			CharListSlot.gameObject.transform.localScale = new Vector3( 0.83f, 0.83f, 0 );
			CharListSlot.SetOpenType(InnCharListSlotOpenType.Inven);
			m_CharSlots.Add( CharListSlot );
		}
		// Null when the prefab copy has no InnCharListSlot; UpdateCharList2 checks for that.
		return CharListSlot;
	}

#region 리스팅(보유 캐릭터 리스트)
	/// <summary>
	/// 리스트 정렬 모드(레벨 오름차순, 내림차순)
	/// </summary>
	public int ListLevelSort( CharInvenData a, CharInvenData b )
	{
		// The key is bylKind + byLevel. Example: a with kind 3 and level 10 has key 13, and b with
		// kind 5 and level 5 has key 10. With m_ClickSortUpDown true this returns -1, so a comes
		// first; with it false it returns 1.
		if( m_ClickSortUpDown )
		{
			if( (a.bylKind + a.byLevel) < (b.bylKind + b.byLevel) )
				return 1;
			else if( (a.bylKind + a.byLevel) > (b.bylKind + b.byLevel) )
				return -1;
		}
		else
		{
			if( (a.bylKind + a.byLevel) < (b.bylKind + b.byLevel) )
				return -1;
			else if( (a.bylKind + a.byLevel) > (b.bylKind + b.byLevel) )
				return 1;
		}
		return 0;
	}
	
	/// <summary>
	/// 리스트 정렬 모드(등급 오름차순, 내림차순)
	/// </summary>
	public int ListGradeSort( CharInvenData a, CharInvenData b )
	{
		// Level differences weigh 100 and kind differences 1, so level decides and kind only
		// orders heroes of equal level. Example with sort-up: equal levels, a.kind 2 and b.kind 3
		// gives +1, so b comes first.
		int nScore = 0;
		
		if( m_ClickSortUpDown )
		{
			// The kind term is the same in both directions: a higher kind comes first either way,
			// and only the level term below flips.
			if( a.bylKind < b.bylKind )
				nScore+= 1;
			if( a.bylKind > b.bylKind )
				nScore+= -1;
		}
		else
		{
			if( a.bylKind < b.bylKind )
				nScore+= 1;
			if( a.bylKind > b.bylKind )
				nScore+= -1;
		}
		
		if( m_ClickSortUpDown )
		{
			if( a.byLevel < b.byLevel )
				nScore+= 100;
			if( a.byLevel > b.byLevel )
				nScore+= -100;
		}
		else
		{
			if( a.byLevel < b.byLevel )
				nScore+= -100;
			if( a.byLevel > b.byLevel )
				nScore+= 100;
		}
		
		return nScore;
	}
#endregion

#region 리스트 만들기
	private void Clear()
	{
		// Resets the scroll view, empties the grid, hides every cached cell, and arms the refresh
		// in Update for 0.25 s.
		m_pCharReuseGrid.CacheScrollView.ResetPosition();
		
		m_pCharReuseGrid.ClearItem(true);
		
		// CacheObjList is null-checked here, while UnFocusAllSlot reads it without a check.
		if ( m_pCharReuseGrid.CacheObjList != null )
		{
			for ( int i=0; i<m_pCharReuseGrid.CacheObjList.Length; i++ )
			{
				if ( m_pCharReuseGrid.CacheObjList[i].gameObject != null )
				{
					m_pCharReuseGrid.CacheObjList[i].gameObject.SetActive(false);
				}
			}
		}
		
		m_fElapsedTime = 0.25f;
	}
	
	/// <summary>
	/// 캐릭터 리스트 업데이트.
	/// </summary>
	public void UpdateCharList()
	{		
		// [2012/12/17] 덱 설정 모드로 보냄.
		if ( isShowDeck )
		{
			UpdateCharList2();
			return;
		}
		
		Main.st_LobbyWindowManager.UpdateHeroCntLabel();
		
		// A hero is kept only if it passes the class filter (ChtData.byKind 0 to 3) and the
		// element filter (Element 0 to 4), and its byState is not 2. byState 2 is the value
		// RES_setcharstore writes when a hero is put in storage.
		List<CharInvenData> TempCharInven = new List<CharInvenData>();
		
		for( int i=0; i<Main.st_CharacterManager.m_CharInven.Count; i++ )
		{
			CharInvenData CurData = Main.st_CharacterManager.m_CharInven[i];
			
			switch (m_SortingFilterType)
			{
			case INNWindowManagerFilterType.All:
				break;
			case INNWindowManagerFilterType.Knight:
				if (CurData.ChtData.byKind != 0)
					continue;
				break;
			case INNWindowManagerFilterType.Archer:
				if (CurData.ChtData.byKind != 1)
					continue;
				break;
			case INNWindowManagerFilterType.Magician:
				if (CurData.ChtData.byKind != 2)
					continue;
				break;
			case INNWindowManagerFilterType.Healer:
				if (CurData.ChtData.byKind != 3)
					continue;
				break;
			}
			
			switch (m_SortingElementFilterType)
			{
			case INNWindowManagerElementFilterType.All:
				break;
			case INNWindowManagerElementFilterType.Water:
				if (CurData.ChtData.Element != 0)
					continue;
				break;
			case INNWindowManagerElementFilterType.Fire:
				if (CurData.ChtData.Element != 1)
					continue;
				break;
			case INNWindowManagerElementFilterType.Wind:
				if (CurData.ChtData.Element != 2)
					continue;
				break;
			case INNWindowManagerElementFilterType.Light:
				if (CurData.ChtData.Element != 3)
					continue;
				break;
			case INNWindowManagerElementFilterType.Dark:
				if (CurData.ChtData.Element != 4)
					continue;
				break;
			}
			
			if( (int) CurData.byState == 2)
				continue;
			
			TempCharInven.Add(CurData);
		}
		
		#region 분류(보유 영웅 리스트)
		// Any other sort type leaves the inventory order as it is.
		switch (m_SortingType)
		{
		case INNWindowManagerSortingType.Level:
			TempCharInven.Sort(ListLevelSort);
			break;
		case INNWindowManagerSortingType.Grade:
			TempCharInven.Sort(ListGradeSort);
			break;
		}
		#endregion

		// 리스팅.
		Clear();
		
		for ( int i=0; i<TempCharInven.Count; i++ )
		{
			CharInvenData CurData = TempCharInven[i];
			
			ItemCellData idata = new ItemCellData();
			idata.m_goCellPrefab = m_pCharReuseGrid.ItemPrefab;
			idata.m_ItemCharData = CurData;
			idata.m_OpenType = InnCharListSlotOpenType.Inven;
			m_pCharReuseGrid.AddItem(idata, true);

			// 첫번째 캐릭터 선택.
			if( m_bFirst )
			{
				m_bFirst = false;
				if( i == 0 )
					UpdateCharInfo( CurData );
			}
		}
		
		if( m_bOpen )
		{
			m_bOpen = false;
			m_fElapsedTime = 0.1f;
		}
	}
	
	/// <summary>
	/// 캐릭터 리스트 업데이트2.
	/// </summary>
	public void UpdateCharList2()
	{
		Main.st_LobbyWindowManager.UpdateHeroCntLabel();
		
		// 리스트 내의 모든 슬롯 초기화.
		ClearList();
		
		List<CharInvenData> TempCharInven = new List<CharInvenData>();
		
		for( int i=0; i<Main.st_CharacterManager.m_CharInven.Count; i++ )
		{
			CharInvenData CurData = Main.st_CharacterManager.m_CharInven[i];
			
			switch (m_SortingFilterType)
			{
			case INNWindowManagerFilterType.All:
				break;
			case INNWindowManagerFilterType.Knight:
				if (CurData.ChtData.byKind != 0)
					continue;
				break;
			case INNWindowManagerFilterType.Archer:
				if (CurData.ChtData.byKind != 1)
					continue;
				break;
			case INNWindowManagerFilterType.Magician:
				if (CurData.ChtData.byKind != 2)
					continue;
				break;
			case INNWindowManagerFilterType.Healer:
				if (CurData.ChtData.byKind != 3)
					continue;
				break;
			}
			
			switch (m_SortingElementFilterType)
			{
			case INNWindowManagerElementFilterType.All:
				break;
			case INNWindowManagerElementFilterType.Water:
				if (CurData.ChtData.Element != 0)
					continue;
				break;
			case INNWindowManagerElementFilterType.Fire:
				if (CurData.ChtData.Element != 1)
					continue;
				break;
			case INNWindowManagerElementFilterType.Wind:
				if (CurData.ChtData.Element != 2)
					continue;
				break;
			case INNWindowManagerElementFilterType.Light:
				if (CurData.ChtData.Element != 3)
					continue;
				break;
			case INNWindowManagerElementFilterType.Dark:
				if (CurData.ChtData.Element != 4)
					continue;
				break;
			}
			
			if( (int) CurData.byState == 2)
				continue;
			
			TempCharInven.Add(CurData);
		}
		
		#region 분류(보유 영웅 리스트)
		switch (m_SortingType)
		{
		case INNWindowManagerSortingType.Level:
			TempCharInven.Sort(ListLevelSort);
			break;
		case INNWindowManagerSortingType.Grade:
			TempCharInven.Sort(ListGradeSort);
			break;
		}
		#endregion

		// 리스팅.
		for ( int i=0; i<TempCharInven.Count; i++ )
		{
			CharInvenData CurData = TempCharInven[i];
			
			// Slots come back in pool order, so pool position i shows the i-th sorted hero.
			InnCharListSlot Slot = GetEmptySlot();
			
			if( Slot != null )
			{
				Slot.gameObject.SetActive(true);
				Slot.SetData( CurData );
			}
		}
		
		// 리포지션 해준다.
		m_pDeckCharListSlotUiGrid.repositionNow = true;
		
		if( m_bOpen )
		{
			m_bOpen = false;
			m_fElapsedTime = 0.1f;
		}
	}
#endregion

	void Update()
	{
		// Counts down the timer armed by Clear or the first listing, and fires a single forced
		// refresh of the panel and scroll bar when it drops below zero.
		m_fElapsedTime -= Time.deltaTime;
		
		// 타임 델타에 의해 업데이트 해야함으로 인해서 슬롯이 보이지 않게 되는 경우가 생김.
		// 이를 해결하고자 0.25초 로 한 이유는 1번에 하니까 다시 해결되지 않아서, 5번 갱신하도록 함.
		// 그래서 리포지션 플래그를 작게 조정해 줬다. 갱신~~~~~~~
		if ( m_fElapsedTime < 0 )
		{
			// Setting the huge value again disarms the timer until the next Clear or first
			// listing.
			m_fElapsedTime = 1000000000f;
			
			// A different alpha is written and then 1 is restored, so the panel sees two value
			// changes and ends fully opaque.
			m_pInnCharListSlotPanel.alpha = 0.999f;
			m_pInnCharListSlotPanel.alpha = 1f;
			
			// 수평 스크롤 바는 강제로 갱신.
			if ( m_pCharReuseScrollView.horizontalScrollBar != null ) m_pCharReuseScrollView.horizontalScrollBar.scrollValue = 0.01f;
			if ( m_pCharReuseScrollView.horizontalScrollBar != null ) m_pCharReuseScrollView.horizontalScrollBar.scrollValue = 0;
			
			// The bars are recomputed between the two resets to 0, so the bar ends at the start of
			// the list.
			m_pCharReuseScrollView.UpdateScrollbars(true);
			
			if ( m_pCharReuseScrollView.horizontalScrollBar != null ) m_pCharReuseScrollView.horizontalScrollBar.scrollValue = 0;
		}		
	}
	
	// 용병단 확장.
	public IEnumerator REQ_ExpandInn()
	{
		while ( Main.st_PHPServerLayer.isSending() )
			yield return new WaitForSeconds(0.1f);
		
		WWWForm form = new WWWForm();
		
		// 서버로 요청할 정보의 타입을 정한다.
		Dictionary<string, string> m_DicData = new Dictionary<string, string>();
		m_DicData.Add( "select", "expandinn" );
		m_DicData.Add( "UserID", Main.st_UserData.m_UserInfo.UserID );
		
		form.AddField("data", AES256.GetEncryptString(m_DicData)) ;
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
			
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}
		
	// 용병단 확장.
	public string RES_ExpandInn(string idx, string values)
	{
		// Code 1 applies the new gold and slot count, refreshes the hero count label and shows a
		// message. Any other code shows a message naming the code.
		switch(idx)
		{
		case "1":
			string[] nTotalString = values.Split(new char[] { '&' });
			string[][] sData = new string[nTotalString.Length][];
			for (int nCnt = 0; nCnt < nTotalString.Length; nCnt++)
			{
				sData[nCnt] = nTotalString[nCnt].Split(new char[] { '`' });
			}
			
			// Example payload "v`500`3&": the split gives two records, only the first is read,
			// gold becomes 500 and the slot count becomes 3.
			for (int nCnt = 0; nCnt < sData.Length-1; nCnt++)
			{
				// n 번째.
				string a_NewVersion = sData[nCnt][0];
				long szGold = long.Parse(sData[nCnt][1]);
				int a_Jewel = int.Parse(sData[nCnt][2]);
				
				Main.st_UserData.m_GoldController.SetValue(szGold);
				Main.st_UserData.bySlotCount = a_Jewel;
			}

			string szErrorText = string.Format( ErrorList.GetErrorText(253) );
			
			// UI 업뎃.
			Main.st_LobbyWindowManager.UpdateHeroCntLabel();

			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, szErrorText ); 
			break;
		default:
			Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, "RES_ExpandInn "+idx );  
			break;
		}
			
		return idx;
	}
		
	// 캐릭터 잠금 처리.
	public IEnumerator REQ_setcharlock(int UniqueIndex, int isLock)
	{
		while ( Main.st_PHPServerLayer.isSending() )
			yield return new WaitForSeconds(0.1f);
		
		WWWForm form = new WWWForm();
		
		// 서버로 요청할 정보의 타입을 정한다.
		Dictionary<string, string> m_DicData = new Dictionary<string, string>();
		m_DicData.Add( "select", "setcharlock" );
		m_DicData.Add( "UserID", Main.st_UserData.m_UserInfo.UserID );
		m_DicData.Add( "isLock", UniqueIndex.ToString() );
		m_DicData.Add( "UniqueIndex", isLock.ToString() );
		
		form.AddField("data", AES256.GetEncryptString(m_DicData)) ;
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
			
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}
		
	// 캐릭터 잠금 처리.
	public string RES_setcharlock(string idx, string values)
	{
		// Code 1 writes the returned state into each matching hero's byState and refreshes the
		// info card; other codes change nothing.
		switch(idx)
		{
		case "0":
			break;
		case "1":
			string[] nTotalString = values.Split(new char[] { '&' });
			string[][] sData = new string[nTotalString.Length][];
			for (int nCnt = 0; nCnt < nTotalString.Length; nCnt++)
			{
				sData[nCnt] = nTotalString[nCnt].Split(new char[] { '`' });
			}
			
			// 구분자는 제높.
			for (int nCnt = 0; nCnt < sData.Length-1; nCnt++)
			{
				string a_NewVersion = sData[nCnt][0];
				int a_iUnique = int.Parse(sData[nCnt][1]);
				int a_isLock = int.Parse(sData[nCnt][2]);
				
				CharInvenData data = Main.st_CharacterManager.FindInvenChar( a_iUnique );
				
				// A record whose hero is not in the inventory is skipped, but the card is
				// refreshed anyway.
				if ( data != null )
				{
					data.byState = a_isLock;
				}
				
				m_CharCardInfoSlot.UpdateWindow();
			}
			break;
		default:
			break;
		}
			
		return idx;
	}
		
	// 캐릭터 스킬 레벨업 처리.
	public IEnumerator REQ_skilllevelup(SkillLevelUpSlot levelup)
	{
		while ( Main.st_PHPServerLayer.isSending() )
			yield return new WaitForSeconds(0.1f);
		
		WWWForm form = new WWWForm();
		
		// 서버로 요청할 정보의 타입을 정한다.
		Dictionary<string, string> m_DicData = new Dictionary<string, string>();
		m_DicData.Add( "select", "skilllevelup" );
		m_DicData.Add( "UserID", Main.st_UserData.m_UserInfo.UserID );
		m_DicData.Add( "LevelUpValue", levelup.m_LevelUpValue.ToString() );
		m_DicData.Add( "NeedPrice", levelup.m_LevelUpPrice.ToString() );
		m_DicData.Add( "TargetCharUniqueIndex", m_CharCardInfoSlot.m_pCharInvenData.iUniqueIndex.ToString() );
		
		form.AddField("data", AES256.GetEncryptString(m_DicData)) ;
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
			
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}
		
	// 캐릭터 스킬 레벨업 처리.
	public string RES_skilllevelup(string idx, string values)
	{
		// Code 1 writes the returned gold and the hero's bylevelpoint, then refreshes the info
		// card.
		switch(idx)
		{
		case "0":
			
			break;
		case "1":
			string[] nTotalString = values.Split(new char[] { '&' });
			string[][] sData = new string[nTotalString.Length][];
			for (int nCnt = 0; nCnt < nTotalString.Length; nCnt++)
			{
				sData[nCnt] = nTotalString[nCnt].Split(new char[] { '`' });
			}
			
			// 구분자는 제높.
			for (int nCnt = 0; nCnt < sData.Length-1; nCnt++)
			{
				string a_NewVersion = sData[nCnt][0];
				int a_iUnique = int.Parse(sData[nCnt][1]);
				int a_Skillpoint = int.Parse(sData[nCnt][2]);
				// Gold is parsed as a long to match the gold controller's SetValue, unlike the int
				// fields around it.
				long szGold = long.Parse(sData[nCnt][3]);
					
				Main.st_UserData.m_GoldController.SetValue(szGold);
				
				CharInvenData data = Main.st_CharacterManager.FindInvenChar( a_iUnique );
				
				if ( data != null )
				{
					data.bylevelpoint = a_Skillpoint;
				}
				
				m_CharCardInfoSlot.UpdateWindow();
			}
			break;
		default:
			break;
		}
			
		return idx;
	}
		
	// 캐릭터 보관함.
	public IEnumerator REQ_setcharstore(int UniqueIndex, int isLock)
	{
		while ( Main.st_PHPServerLayer.isSending() )
			yield return new WaitForSeconds(0.1f);
		
		WWWForm form = new WWWForm();
		
		// 서버로 요청할 정보의 타입을 정한다.
		Dictionary<string, string> m_DicData = new Dictionary<string, string>();
		m_DicData.Add( "select", "setcharstore" );
		m_DicData.Add( "UserID", Main.st_UserData.m_UserInfo.UserID );
		m_DicData.Add( "isLock", UniqueIndex.ToString() );
		m_DicData.Add( "UniqueIndex", isLock.ToString() );
		
		form.AddField("data", AES256.GetEncryptString(m_DicData)) ;
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
			
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}
		
	// 캐릭터 보관함.
	public string RES_setcharstore(string idx, string value)
	{
		// Code 1 writes the returned state into byState and refreshes the inn list, the storehouse
		// list, or neither, according to that state.
		switch(idx)
		{
		case "0":
			
			break;
		case "1":
			// Records are '&'-separated and fields '`'-separated, as in the other replies; the
			// piece after the last '&' is skipped.
			string[] nTotalString = value.Split(new char[] { '&' });
			string[][] sData = new string[nTotalString.Length][];
			for (int nCnt = 0; nCnt < nTotalString.Length; nCnt++)
			{
				sData[nCnt] = nTotalString[nCnt].Split(new char[] { '`' });
			}
			
			// 구분자는 제높.
			for (int nCnt = 0; nCnt < sData.Length-1; nCnt++)
			{
				string a_NewVersion = sData[nCnt][0];
				int a_iUnique = int.Parse(sData[nCnt][1]);
				int a_isStore = int.Parse(sData[nCnt][2]);
				
				CharInvenData data = Main.st_CharacterManager.FindInvenChar( a_iUnique );
				
				if ( data != null )
				{
					data.byState = a_isStore;
				}
				
				// State 2 takes the hero out of the inn's list and state 1 out of the
				// storehouse list. Each window is refreshed and marked as if sorted.
				if ( a_isStore == 2 )
				{
					Main.st_INNWindowManager.UpdateCharList();
					Main.st_INNWindowManager.m_ClickSortBtn = true;
				}
				if ( a_isStore == 1 )
				{
					Main.st_StoreHouseWindow.UpdateCharList();
					Main.st_StoreHouseWindow.m_ClickSortBtn = true;
				}
				
				m_CharCardInfoSlot.UpdateWindow();
			}
			break;
		default:
			break;
		}
			
		return idx;
	}
		
	// 캐릭터 영웅상 열기.
	public IEnumerator REQ_passiveopen(CharInvenData a_data)
	{
		if ( !Main.st_PHPServerLayer.isSending() )
		{
			WWWForm form = new WWWForm();
			
			// 서버로 요청할 정보의 타입을 정한다.
			Dictionary<string, string> m_DicData = new Dictionary<string, string>();
			m_DicData.Add( "select", "passiveopen" );
			m_DicData.Add( "UserID", Main.st_UserData.m_UserInfo.UserID );
			// The hero's class, default grade and unique index identify it to the server.
			m_DicData.Add( "ArmyType", a_data.ChtData.byKind.ToString() );
			m_DicData.Add( "DefaultGrade", a_data.ChtData.DefaultGrade.ToString() );
			m_DicData.Add( "UniqueIndex", a_data.iUniqueIndex.ToString() );
			
			form.AddField("data", AES256.GetEncryptString(m_DicData)) ;
			
			Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
			Main.st_PHPServerLayer.SentPacket();
				
			yield return Main.st_PHPServerLayer.www;
			
			Main.st_PHPServerLayer.ReceivePacket();
			Main.st_PHPServerLayer.ParseDownloadData();
		}
	}
		
	// 캐릭터 영웅상 열기.
	public string RES_passiveopen(string idx, string values)
	{
		// Code 1 sets the jewel total and the hero's byPassives, then refreshes the info card, the
		// card window and every cell of the reusable grid.
		switch(idx)
		{
		case "0":
			
			break;
		case "1":
			string[] nTotalString = values.Split(new char[] { '&' });
			string[][] sData = new string[nTotalString.Length][];
			for (int nCnt = 0; nCnt < nTotalString.Length; nCnt++)
			{
				sData[nCnt] = nTotalString[nCnt].Split(new char[] { '`' });
			}
			
			// 구분자는 제높.
			for (int nCnt = 0; nCnt < sData.Length-1; nCnt++)
			{
				string a_NewVersion = sData[nCnt][0];
				int a_iUnique = int.Parse(sData[nCnt][1]);
				int a_iPassive = int.Parse(sData[nCnt][2]);
				int a_Jewel = int.Parse(sData[nCnt][3]);
				
				// The jewel total is set from the reply instead of being reduced locally.
				Main.st_UserData.m_JewelController.SetValue(a_Jewel);
				
				CharInvenData data = Main.st_CharacterManager.FindInvenChar( a_iUnique );
				
				if ( data != null )
				{
					data.byPassives = a_iPassive;
				}
				
				m_CharCardInfoSlot.UpdateWindow();
				Main.st_CharCardWindow.UpdateWindow();
				m_pCharReuseGrid.UpdateAllCellData();
			}
			break;
		default:
			break;
		}
			
		return idx;
	}
		
	// 캐릭터 영웅상 재생.
	public IEnumerator REQ_passivereset(CharInvenData a_data, int checkType, int DecPieceCnt )
	{
		if ( !Main.st_PHPServerLayer.isSending() )
		{
			WWWForm form = new WWWForm();
			
			// 서버로 요청할 정보의 타입을 정한다.
			Dictionary<string, string> m_DicData = new Dictionary<string, string>();
			m_DicData.Add( "select", "passivereset" );
			m_DicData.Add( "UserID", Main.st_UserData.m_UserInfo.UserID );
			m_DicData.Add( "ArmyType", a_data.ChtData.byKind.ToString() );
			m_DicData.Add( "DefaultGrade", a_data.ChtData.DefaultGrade.ToString() );
			m_DicData.Add( "UniqueIndex", a_data.iUniqueIndex.ToString() );
			m_DicData.Add( "iCharCardIndex", checkType.ToString() );  
			m_DicData.Add( "iNeedPieceCnt", DecPieceCnt.ToString() );  // 구슬 소모량.
			
			form.AddField("data", AES256.GetEncryptString(m_DicData)) ;
			
			Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
			Main.st_PHPServerLayer.SentPacket();
				
			yield return Main.st_PHPServerLayer.www;
			
			Main.st_PHPServerLayer.ReceivePacket();
			Main.st_PHPServerLayer.ParseDownloadData();
		}
	}
		
	// 캐릭터 영웅상 재생.
	public string RES_passivereset(string idx, string values)
	{
		// Code 1 lowers the piece count in the character table entry named by the returned card
		// index, sets the hero's byPassives to -1, and refreshes the same three views as
		// RES_passiveopen.
		switch(idx)
		{
		case "0":
			break;
		case "1":
			string[] nTotalString = values.Split(new char[] { '&' });
			string[][] sData = new string[nTotalString.Length][];
			for (int nCnt = 0; nCnt < nTotalString.Length; nCnt++)
			{
				sData[nCnt] = nTotalString[nCnt].Split(new char[] { '`' });
			}
			
			// 구분자는 제높.
			for (int nCnt = 0; nCnt < sData.Length-1; nCnt++)
			{
				string a_NewVersion = sData[nCnt][0];
				int a_iUnique = int.Parse(sData[nCnt][1]);
				int a_TempCardIDX = int.Parse(sData[nCnt][2]);
				int a_DecPieceCnt = int.Parse(sData[nCnt][3]);
				
				// 구슬 감소.
				CharTable temp = Main.st_GameTableManager.Find_CHT_Table( a_TempCardIDX );
				
				if( temp != null )
				{
					// The piece count is reduced by the amount the server returns, not by the
					// DecPieceCnt that was sent.
					temp.byPieceCnt -= a_DecPieceCnt;
				}
				
				CharInvenData data = Main.st_CharacterManager.FindInvenChar( a_iUnique );
				
				if ( data != null )
				{
					data.byPassives = -1;
				}
				
				m_CharCardInfoSlot.UpdateWindow();
				Main.st_CharCardWindow.UpdateWindow();
				m_pCharReuseGrid.UpdateAllCellData();
			}
			break;
		default:
			break;
		}
			
		return idx;
	}
}
