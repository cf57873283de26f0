/*
 * Sets up the game scene at startup and handles the Escape key for it. Awake letterboxes the two
 * cameras on narrow screens and fixes frame rate and quality. It copies the Inspector-assigned
 * managers and windows from their temp_ slots into matching static st_ fields, so other code can
 * reach them as Main.st_X. It then sends InitGUI to the objects under this one, initialises the
 * lobby and starts the analytics session. Each frame, Update advances the shared clocks by the
 * wall-clock time since the previous frame. On an Escape press it walks a fixed priority chain: it
 * closes the first open window it finds, toggles the pause or revival popup inside a stage, or
 * asks to quit when nothing is open.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using DataRow = System.Collections.Generic.Dictionary<string, string>;
using System.Collections.Generic;

/// <summary>
/// Works as the scene's global registry: its static fields are filled from this instance in Awake.
/// If a second Main ran Awake, its references would replace these for all readers.
/// </summary>
public class Main : MonoBehaviour 
{
	/// <summary>
	/// Both cameras get the same shrunken viewport in Awake when the screen is narrower than about
	/// 3:2, so battle and lobby views line up.
	/// </summary>
	public Camera MainCamera;
	public Camera BattleCamera;

	/// <summary>
	/// Unlike the other registry entries this static has no st_ prefix; Awake fills it from
	/// temp_LoginWindow the same way.
	/// </summary>
	public static LoginWindow LoginWindow = null;

	/// <summary>
	/// Inspector slot copied into the static LoginWindow during Awake.
	/// </summary>
	public LoginWindow temp_LoginWindow;

	/// <summary>
	/// Running total of elapsed seconds, grown by the same per-frame span that advances
	/// m_CurrentServerTime.
	/// </summary>
	public static double dt_test_0 = 0.0;
	/// <summary>
	/// Wall-clock moment of the previous Update; each frame measures its step from here and then
	/// moves it to DateTime.Now.
	/// </summary>
	public static DateTime dt_test_1;

	// The server's clock (unix seconds), as the last getservertime answer gave it.
	public static double m_CurrentServerTime = 0.0;
	// The first ally group and the first enemy group of the battle.
	public const int GROUP_0 = 0;
	public const int GROUP_4 = 4;
	// Set when the server reports a newer version than this build.
	public static bool bha = false;

	/// <summary>
	/// Reads the language index from the shared UserData, so it works only after Awake has set
	/// st_UserData.
	/// </summary>
	public static int GetLan()
	{
		return st_UserData.m_LanguageIdx;
	}

	/// <summary>
	/// Each static st_ field is the shared handle for one scene object, and the public temp_ field
	/// beside it is the Inspector slot that Awake copies into it. Adding a window means adding both
	/// fields and the copy line in Awake.
	/// </summary>
	public static Stage st_Stage;					public Stage temp_Stage;
	public static Lobby st_Lobby;					public Lobby temp_Lobby;
	public static PHPServerLayer st_PHPServerLayer;	public PHPServerLayer temp_PHPServerLayer;
	public static PHPServerBattle st_PHPServerBattle;	public PHPServerBattle temp_PHPServerBattle;
	public static PHPServer5WinBattle st_PHPServer5WinBattle; public PHPServer5WinBattle temp_PHPServer5WinBattle;
	public static MessageBoxManager st_MessageBoxManager;	public MessageBoxManager temp_MessageBoxManager;
	public static LobbyBGWindow st_LobbyBGWindow;	public LobbyBGWindow temp_LobbyBGWindow;
	public static LobbyWindowManager st_LobbyWindowManager;	public LobbyWindowManager temp_LobbyWindowManager;
	public static UserData st_UserData;				public UserData temp_UserData;
	public static StageResultWindow st_StageResultWindow;	public StageResultWindow temp_StageResultWindow;
	public static GameOverWindow st_GameOverWindow;	public GameOverWindow temp_GameOverWindow;
	public static SFXManager st_SFXManager;			public SFXManager temp_SFXManager;
	public static HelpTextManager st_HelpTextManager;	public HelpTextManager temp_HelpTextManager;
	public static GameTableManager st_GameTableManager;	public GameTableManager temp_GameTableManager;
	public static TalkWindowManager st_TalkWindowManager;	public TalkWindowManager temp_TalkWindowManager;
	public static PauseWindow st_PauseWindow;		public PauseWindow temp_PauseWindow;
	public static ScoreWindow st_ScoreWindow;		public ScoreWindow temp_ScoreWindow;
	public static ShopWindow st_ShopWindow;			public ShopWindow temp_ShopWindow;
	public static DamageNumManager st_DamageNumManager;	public DamageNumManager temp_DamageNumManager;
	public static EnemyDieDropItemManager st_EnemyDieDropItemManager;	public EnemyDieDropItemManager temp_EnemyDieDropItemManager;
	public static AchievementListWindow st_AchievementListWindow;	public AchievementListWindow temp_AchievementListWindow;
	public static FriendManager st_FriendManager;	public FriendManager temp_FriendManager;
	public static OtherFriendManager st_OtherFriendManager;	public OtherFriendManager temp_OtherFriendManager;	
	public static SendFriendGiftManager st_SendFriendGiftManager;	public SendFriendGiftManager temp_SendFriendGiftManager;
	public static SkyManager st_SkyManager;			public SkyManager	temp_SkyManager;
											/// <summary>
											/// From here to st_StageWindowManager the pairs are
											/// shifted: the temp_ field on each line belongs to the
											/// static on the next line, and temp_SelectLanguage
											/// stands alone.
											/// </summary>
											public SelectLanguage temp_SelectLanguage;
	public static SelectLanguage st_SelectLanguage;	public CreateNickName temp_CreateNickName;
	public static CreateNickName st_CreateNickName;	public OptionWindow temp_OptionWindow;
	public static OptionWindow st_OptionWindow;		public StageWindowManager temp_StageWindowManager;
	public static StageWindowManager st_StageWindowManager;
	public static CharTalkManager st_CharTalkManager;	public CharTalkManager temp_CharTalkManager;
	public static ArrowManager	st_ArrowManager;	public ArrowManager temp_ArrowManager;
	public static CharListWindow st_CharListWindow;		public CharListWindow temp_CharListWindow;
	public static StageListWindow st_StageListWindow;	public StageListWindow temp_StageListWindow;
	public static WorldMapWindow st_WorldMapWindow;	public WorldMapWindow temp_WorldMapWindow;
	public static SummonManager      st_SummonManager;	public SummonManager temp_SummonManager;
	public static SummonWindowManager st_SummonWindowManager;	public SummonWindowManager temp_SummonWindowManager;
	public static SummoningWindowManager st_SummoningWindowManager;	public SummoningWindowManager temp_SummoningWindowManager;
	public static CharCardWindow st_CharCardWindow;	public CharCardWindow temp_CharCardWindow;
	public static INNWindowManager st_INNWindowManager;	public INNWindowManager temp_INNWindowManager;
	public static FriendListWindow st_FriendListWindow;	public FriendListWindow temp_FriendListWindow;
	public static SearchFriendListWindow st_SearchFriendListWindow;	public SearchFriendListWindow temp_SearchFriendListWindow;
	public static OtherFriendListWindow st_OtherFriendListWindow;	public OtherFriendListWindow temp_OtherFriendListWindow;
	public static BattleManager st_BattleManager;	public BattleManager temp_BattleManager;
	public static BattleMapManager st_BattleMapManager;	public BattleMapManager temp_BattleMapManager;
	public static BattleMPManager st_BattleMPManager;	public BattleMPManager temp_BattleMPManager;
	public static MakingWindow st_MakingWindow;	public MakingWindow temp_MakingWindow;
	public static CharacterManager st_CharacterManager;	public CharacterManager temp_CharacterManager;
	public static CharEnchantWindow st_CharEnchantWindow;	public CharEnchantWindow temp_CharEnchantWindow;
	public static CharUpGradeWindow st_CharUpGradeWindow;	public CharUpGradeWindow temp_CharUpGradeWindow;
	public static DefenseTownWindow st_DefenseTownWindow;	public DefenseTownWindow temp_DefenseTownWindow;
	public static RaidResultWindow st_RaidResultWindow;	public RaidResultWindow temp_RaidResultWindow;
	public static MailBoxWindow st_MailBoxWindow;	public MailBoxWindow temp_MailBoxWindow;
	public static MaterialInvenWindow st_MaterialInvenWindow;	public MaterialInvenWindow temp_MaterialInvenWindow;
	public static SeedListWindow st_SeedListWindow;	public SeedListWindow temp_SeedListWindow;
	public static RefiningWindow st_RefiningWindow;	public RefiningWindow temp_RefiningWindow;
	public static CommonRewardWindow st_CommonRewardWindow;	public CommonRewardWindow temp_CommonRewardWindow;
	public static SellMaterialWindow st_SellMaterialWindow;	public SellMaterialWindow temp_SellMaterialWindow;
	public static PVPManager st_PVPManager;	public PVPManager temp_PVPManager;
	public static PvPResultWindow st_PvPResultWindow;	public PvPResultWindow temp_PvPResultWindow;
	public static PvPWindow st_PvPWindow;	public PvPWindow temp_PvPWindow;
	public static PasswordChestWindowManager st_PasswordChestWindowManager;	public PasswordChestWindowManager temp_PasswordChestWindowManager;
	public static PWChestPlayWindow st_PWChestPlayWindow;	public PWChestPlayWindow temp_PWChestPlayWindow;
	public static MaterialItemManager st_MaterialItemManager;	public MaterialItemManager temp_MaterialItemManager;
	public static KriptoniteMiningManager st_KriptoniteMiningManager;	public KriptoniteMiningManager temp_KriptoniteMiningManager;
	public static AutoWindow st_AutoWindow;	public AutoWindow temp_AutoWindow;
	public static TicketMiningManager st_TicketMiningManager;	public TicketMiningManager temp_TicketMiningManager;
	public static ClanWindow st_ClanWindow;	public ClanWindow temp_ClanWindow;
	public static Clan_ClanChatting_Window st_Clan_ClanChatting_Window;	public Clan_ClanChatting_Window temp_Clan_ClanChatting_Window;
	public static Clan_ClanList_Window st_Clan_ClanList_Window;	public Clan_ClanList_Window temp_Clan_ClanList_Window;
	public static Clan_ClanMaster_Window st_Clan_ClanMaster_Window;	public Clan_ClanMaster_Window temp_Clan_ClanMaster_Window;
	public static Clan_Member_Window st_Clan_Member_Window;	public Clan_Member_Window temp_Clan_Member_Window;
	public static Clan_MyClanInfo_Window st_Clan_MyClanInfo_Window;	public Clan_MyClanInfo_Window temp_Clan_MyClanInfo_Window;
	public static Clan_CreateClan_Window st_Clan_CreateClan_Window;	public Clan_CreateClan_Window temp_Clan_CreateClan_Window;
	public static AzitMapWindow st_AzitMapWindow;	public AzitMapWindow temp_AzitMapWindow;
	public static ServerBattleMapWindow st_ServerBattleMapWindow;	public ServerBattleMapWindow temp_ServerBattleMapWindow;
	public static AzitInfoWindow st_AzitInfoWindow;	public AzitInfoWindow temp_AzitInfoWindow;
	public static ServerBattleInfoWindow st_ServerBattleInfoWindow;	public ServerBattleInfoWindow temp_ServerBattleInfoWindow;
	public static AzitResultWindow st_AzitResultWindow;	public AzitResultWindow temp_AzitResultWindow;
	public static TicketMakerWindow st_TicketMakerWindow;	public TicketMakerWindow temp_TicketMakerWindow;
	public static GoogleAnalyticsV3 st_googleAnalytics;	public GoogleAnalyticsV3 temp_googleAnalytics;
	public static EquipWindow st_EquipWindow;	public EquipWindow temp_EquipWindow;
	public static DressMakingWindow st_DressMakingWindow;	public DressMakingWindow temp_DressMakingWindow;
	public static EquipMakingWindow st_EquipMakingWindow;	public EquipMakingWindow temp_EquipMakingWindow;
	public static EquipSlotWindow st_EquipSlotWindow;	public EquipSlotWindow temp_EquipSlotWindow;
	public static EquipMakingPopUpWindow st_EquipMakingPopUpWindow;	public EquipMakingPopUpWindow temp_EquipMakingPopUpWindow;
	public static LogbridgeWindow st_LogbridgeWindow;	public LogbridgeWindow temp_LogbridgeWindow;
	public static LogBridgeManager st_LogBridgeManager;	public LogBridgeManager temp_LogBridgeManager;
	public static RewardTextManager st_RewardTextManager;	public RewardTextManager temp_RewardTextManager;
	public static LogbridgeResultWindow st_LogbridgeResultWindow;	public LogbridgeResultWindow temp_LogbridgeResultWindow;
	public static RaidFriendListWindow st_RaidFriendListWindow;	public RaidFriendListWindow temp_RaidFriendListWindow;
	public static StoryQuestLobbyWindow st_StoryQuestLobbyWindow;	public StoryQuestLobbyWindow temp_StoryQuestLobbyWindow;
	public static StoryQuestWindow st_StoryQuestWindow;	public StoryQuestWindow temp_StoryQuestWindow;
	public static LogbridgeSimpleRankingWindow st_LogbridgeSimpleRankingWindow;	public LogbridgeSimpleRankingWindow temp_LogbridgeSimpleRankingWindow;
	public static ChatWindow st_ChatWindow;	public ChatWindow temp_ChatWindow;
	public static NormalChatting_Window st_NormalChatting_Window;	public NormalChatting_Window temp_NormalChatting_Window;
	public static FarmWindow st_FarmWindow;	public FarmWindow temp_FarmWindow;
	public static FarmDropItemManager st_FarmDropItemManager;	public FarmDropItemManager temp_FarmDropItemManager;
	public static FileIO st_FileIO;	public FileIO temp_FileIO;
	public static EquipListWindow st_EquipListWindow;	public EquipListWindow temp_EquipListWindow;
	public static EquipAlbumInfoWindow st_EquipAlbumInfoWindow;	public EquipAlbumInfoWindow temp_EquipAlbumInfoWindow;
	public static DayRawardWindow st_DayRawardWindow;	public DayRawardWindow temp_DayRawardWindow;
	public static ImmersiveModeEnabler st_ImmersiveModeEnabler;	public ImmersiveModeEnabler temp_ImmersiveModeEnabler;
	public static ChangeFriendMessageWindow st_ChangeFriendMessageWindow;	public ChangeFriendMessageWindow temp_ChangeFriendMessageWindow;
	public static ChangePvPMessageWindow st_ChangePvPMessageWindow;	public ChangePvPMessageWindow temp_ChangePvPMessageWindow;
	public static TipWindow st_TipWindow;	public TipWindow temp_TipWindow;
	public static RealtimeChatting_Window st_RealtimeChatting_Window;	public RealtimeChatting_Window temp_RealtimeChatting_Window;
	public static SellSummonStoneWindow st_SellSummonStoneWindow;	public SellSummonStoneWindow temp_SellSummonStoneWindow;
	public static SellCharWindow st_SellCharWindow;	public SellCharWindow temp_SellCharWindow;
	public static SpecialSummonWindow st_SpecialSummonWindow;	public SpecialSummonWindow temp_SpecialSummonWindow;
	public static AntiMacroWindow st_AntiMacroWindow;	public AntiMacroWindow temp_AntiMacroWindow;
	public static InfinityDungeonWindow st_InfinityDungeonWindow;	public InfinityDungeonWindow temp_InfinityDungeonWindow;
	public static InfinityDungeonResultWindow st_InfinityDungeonResultWindow;	public InfinityDungeonResultWindow temp_InfinityDungeonResultWindow;
	public static ChangeNickName st_ChangeNickName;	public ChangeNickName temp_ChangeNickName;
	public static ClanMessageWindow st_ClanMessageWindow;	public ClanMessageWindow temp_ClanMessageWindow;
	public static MailMessageWindow st_MailMessageWindow;	public MailMessageWindow temp_MailMessageWindow;
	public static ChangeClanNoticeWindow st_ChangeClanNoticeWindow;	public ChangeClanNoticeWindow temp_ChangeClanNoticeWindow;
	public static RefiningResultWindow st_RefiningResultWindow;	public RefiningResultWindow temp_RefiningResultWindow;
	public static EnchantOptionWindow st_EnchantOptionWindow;	public EnchantOptionWindow temp_EnchantOptionWindow;
	public static DayDungeonWindow st_DayDungeonWindow;	public DayDungeonWindow temp_DayDungeonWindow;
	public static DayDungeonResultWindow st_DayDungeonResultWindow;	public DayDungeonResultWindow temp_DayDungeonResultWindow;
	public static LevelBonusWindow st_LevelBonusWindow;	public LevelBonusWindow temp_LevelBonusWindow;
	public static UDIDLoginWindow st_UDIDLoginWindow;	public UDIDLoginWindow temp_UDIDLoginWindow;
	public static UsePotionWindow st_UsePotionWindow;	public UsePotionWindow temp_UsePotionWindow;
	public static CardGameWindow st_CardGameWindow;	public CardGameWindow temp_CardGameWindow;
	public static CharDefaultGradeUpWindow st_CharDefaultGradeUpWindow;	public CharDefaultGradeUpWindow temp_CharDefaultGradeUpWindow;
	public static EventCodeWindow st_EventCodeWindow;	public EventCodeWindow temp_EventCodeWindow;
	public static RuneMakeWindow st_RuneMakeWindow;	public RuneMakeWindow temp_RuneMakeWindow;
	public static RuneSettingWindow st_RuneSettingWindow;	public RuneSettingWindow temp_RuneSettingWindow;
	public static ExtractRuneWindow st_ExtractRuneWindow;	public ExtractRuneWindow temp_ExtractRuneWindow;
	public static SpecialWeaponSettingWindow st_SpecialWeaponSettingWindow;	public SpecialWeaponSettingWindow temp_SpecialWeaponSettingWindow;
	public static StoreHouseWindow st_StoreHouseWindow;	public StoreHouseWindow temp_StoreHouseWindow;
	public static ServerBattleResultWindow st_ServerBattleResultWindow;	public ServerBattleResultWindow temp_ServerBattleResultWindow;
	public static PetWindow st_PetWindow;	public PetWindow temp_PetWindow;
	public static RuneResultWindow st_RuneResultWindow;	public RuneResultWindow temp_RuneResultWindow;
	public static PetExpRuneWindow st_PetExpRuneWindow;	public PetExpRuneWindow temp_PetExpRuneWindow;
	/// <summary>
	/// Kept inactive unless Awake shrinks the camera viewports for a narrow screen.
	/// </summary>
	public GameObject EmptyCamera;
	public static PrivateAzitInfoWindow st_PrivateAzitInfoWindow;	public PrivateAzitInfoWindow temp_PrivateAzitInfoWindow;
	public static PrivateAzitMapWindow st_PrivateAzitMapWindow;	public PrivateAzitMapWindow temp_PrivateAzitMapWindow;
	public static PrivateAzitResultWindow st_PrivateAzitResultWindow;	public PrivateAzitResultWindow temp_PrivateAzitResultWindow;
	public static SummonAllResultWindow st_SummonAllResultWindow;	public SummonAllResultWindow temp_SummonAllResultWindow;
	public static Server5WinBattleMapWindow st_Server5WinBattleMapWindow;	public Server5WinBattleMapWindow temp_Server5WinBattleMapWindow;
	public static Server5WinBattleResultWindow st_Server5WinBattleResultWindow;	public Server5WinBattleResultWindow temp_Server5WinBattleResultWindow;
	public static Server5WinBattleInfoWindow st_Server5WinBattleInfoWindow;	public Server5WinBattleInfoWindow temp_Server5WinBattleInfoWindow;
	public static ExtractWeaponWindow st_ExtractWeaponWindow;	public ExtractWeaponWindow temp_ExtractWeaponWindow;
	public static EnchantWeaponWindow st_EnchantWeaponWindow;	public EnchantWeaponWindow temp_EnchantWeaponWindow;
	public static EnchantRuneWindow st_EnchantRuneWindow;	public EnchantRuneWindow temp_EnchantRuneWindow;
	public static ServerChatting_Window st_ServerChatting_Window;	public ServerChatting_Window temp_ServerChatting_Window;
	public static QuestWindow st_QuestWindow;	public QuestWindow temp_QuestWindow;
	public static CharNoticeWindow st_CharNoticeWindow;	public CharNoticeWindow temp_CharNoticeWindow;
	public static DeckNoticeWindow st_DeckNoticeWindow;	public DeckNoticeWindow temp_DeckNoticeWindow;
	public static DeckMessageWindow st_DeckMessageWindow;	public DeckMessageWindow temp_DeckMessageWindow;
	public static TestTowerWindow st_TestTowerWindow;	public TestTowerWindow temp_TestTowerWindow;
	public static TestTowerResultWindow st_TestTowerResultWindow;	public TestTowerResultWindow temp_TestTowerResultWindow;
	public static TestTowerRevivalWindow st_TestTowerRevivalWindow;	public TestTowerRevivalWindow temp_TestTowerRevivalWindow;
	public static DeckWindowManager st_DeckWindowManager;	public DeckWindowManager temp_DeckWindowManager;
	public static CharCard st_CharCard;	public CharCard temp_CharCard;

	/// <summary>
	/// The order inside matters. Viewports and settings come first, then the statics are filled,
	/// then the InitGUI broadcast and st_Lobby.init() run, so code called from them finds the st_
	/// fields set. Unity does not fix the Awake order between objects unless the project's script
	/// execution order does, so other scripts can count on these statics only from their Start
	/// onward.
	/// </summary>
	void Awake() 
	{
		// Width over height in pixels. For example, 1024x768 gives 1.333, 960x640 gives 1.5 and
		// 1920x1080 gives 1.778; portrait screens give values below 1.
		float ASPECT = (float)Screen.width/(float)Screen.height;

		// Switched off first and only re-enabled by a letterbox branch, so wide screens leave it
		// inactive.
		EmptyCamera.SetActive(false);

		// A 4:3 screen (1.333) lands here. An aspect of exactly 1.34 matches neither branch and
		// keeps full-screen viewports, as does anything above 1.5.
		if(ASPECT < 1.34)
		{
			// Normalised rect: x 0, y 0.1, width 1, height 0.8. The view keeps full width and
			// gives up 10% of the height at the bottom and 10% at the top.
			MainCamera.rect = new Rect(0.0f,0.1f,1.0f,0.8f);
			BattleCamera.rect = new Rect(0.0f,0.1f,1.0f,0.8f);

			EmptyCamera.SetActive(true);
		}
		else if(ASPECT > 1.34 && ASPECT <= 1.5f)
		{
			// For a 3:2 screen (1.5) the bars are thinner: y 0.05 and height 0.9 leave 5% top and
			// bottom.
			MainCamera.rect = new Rect(0.0f,0.05f,1.0f,0.9f);
			BattleCamera.rect = new Rect(0.0f,0.05f,1.0f,0.9f);

			EmptyCamera.SetActive(true);
		}

		// Keeps the device screen from dimming or locking while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Unity ignores targetFrameRate while vSync is on, so vSyncCount is set to 0 next to let
		// the 30 fps cap take effect.
		Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 0;
		// Selects the first entry in the project's quality level list.
		QualitySettings.SetQualityLevel(0);


		// These copies must come before NGUI_IDManager.Init(), the InitGUI broadcast and
		// st_Lobby.init() below, so that any of them that reads a Main.st_ field sees the scene
		// object rather than null.
		LoginWindow = temp_LoginWindow;

		st_Lobby = temp_Lobby;
		st_Stage = temp_Stage;
		st_PHPServerLayer = temp_PHPServerLayer;
		st_PHPServerBattle = temp_PHPServerBattle;
		st_PHPServer5WinBattle = temp_PHPServer5WinBattle;
		st_MessageBoxManager = temp_MessageBoxManager;
		st_LobbyBGWindow = temp_LobbyBGWindow;
		st_LobbyWindowManager = temp_LobbyWindowManager;
		st_UserData = temp_UserData;
		st_StageResultWindow = temp_StageResultWindow;
		st_GameOverWindow = temp_GameOverWindow;
		st_SFXManager = temp_SFXManager;
		st_HelpTextManager = temp_HelpTextManager;
		st_GameTableManager = temp_GameTableManager;
		st_TalkWindowManager = temp_TalkWindowManager;
		st_PauseWindow = temp_PauseWindow;
		st_ScoreWindow = temp_ScoreWindow;
		st_ShopWindow = temp_ShopWindow;
		st_DamageNumManager = temp_DamageNumManager;
		st_EnemyDieDropItemManager = temp_EnemyDieDropItemManager;
		st_AchievementListWindow = temp_AchievementListWindow;
		st_FriendManager = temp_FriendManager;
		st_OtherFriendManager = temp_OtherFriendManager;
		st_SendFriendGiftManager = temp_SendFriendGiftManager;
		st_SkyManager = temp_SkyManager;
		st_SelectLanguage = temp_SelectLanguage;
		st_CreateNickName = temp_CreateNickName;
		st_OptionWindow = temp_OptionWindow;
		st_StageWindowManager = temp_StageWindowManager;
		st_CharTalkManager = temp_CharTalkManager;
		st_ArrowManager = temp_ArrowManager;
		st_CharListWindow = temp_CharListWindow;
		st_WorldMapWindow = temp_WorldMapWindow;
		st_SummonManager = temp_SummonManager;
		st_SummonWindowManager = temp_SummonWindowManager;
		st_SummoningWindowManager = temp_SummoningWindowManager;
		st_CharCardWindow = temp_CharCardWindow;
		st_INNWindowManager = temp_INNWindowManager;
		st_StageListWindow = temp_StageListWindow;
		st_FriendListWindow = temp_FriendListWindow;
		st_SearchFriendListWindow = temp_SearchFriendListWindow;
		st_OtherFriendListWindow = temp_OtherFriendListWindow;
		st_BattleManager = temp_BattleManager;
		st_BattleMapManager = temp_BattleMapManager;
		st_BattleMPManager = temp_BattleMPManager;
		st_MakingWindow = temp_MakingWindow;
		st_CharacterManager = temp_CharacterManager;
		st_CharEnchantWindow = temp_CharEnchantWindow;
		st_CharUpGradeWindow = temp_CharUpGradeWindow;
		st_DefenseTownWindow = temp_DefenseTownWindow;
		st_RaidResultWindow = temp_RaidResultWindow;
		st_MailBoxWindow = temp_MailBoxWindow;
		st_MaterialInvenWindow = temp_MaterialInvenWindow;
		st_SeedListWindow = temp_SeedListWindow;
		st_RefiningWindow = temp_RefiningWindow;
		st_CommonRewardWindow = temp_CommonRewardWindow;
		st_SellMaterialWindow = temp_SellMaterialWindow;
		st_PVPManager = temp_PVPManager;
		st_PvPResultWindow = temp_PvPResultWindow;
		st_PvPWindow = temp_PvPWindow;
		st_PasswordChestWindowManager = temp_PasswordChestWindowManager;
		st_PWChestPlayWindow = temp_PWChestPlayWindow;
		st_MaterialItemManager = temp_MaterialItemManager;
		st_KriptoniteMiningManager = temp_KriptoniteMiningManager;
		st_AutoWindow = temp_AutoWindow;
		st_TicketMiningManager = temp_TicketMiningManager;
		st_ClanWindow = temp_ClanWindow;
		st_Clan_ClanList_Window = temp_Clan_ClanList_Window;
		st_Clan_ClanMaster_Window = temp_Clan_ClanMaster_Window;
		st_Clan_Member_Window = temp_Clan_Member_Window;
		st_Clan_MyClanInfo_Window = temp_Clan_MyClanInfo_Window;
		st_Clan_CreateClan_Window = temp_Clan_CreateClan_Window;
		st_AzitMapWindow = temp_AzitMapWindow;
		st_ServerBattleMapWindow = temp_ServerBattleMapWindow;
		st_AzitInfoWindow = temp_AzitInfoWindow;
		st_ServerBattleInfoWindow = temp_ServerBattleInfoWindow;
		st_AzitResultWindow = temp_AzitResultWindow;
		st_TicketMakerWindow = temp_TicketMakerWindow;
		st_googleAnalytics = temp_googleAnalytics;
		st_EquipWindow = temp_EquipWindow;
		st_DressMakingWindow = temp_DressMakingWindow;
		st_EquipMakingWindow = temp_EquipMakingWindow;
		st_EquipSlotWindow = temp_EquipSlotWindow;
		st_EquipMakingPopUpWindow = temp_EquipMakingPopUpWindow;
		st_LogbridgeWindow = temp_LogbridgeWindow;
		st_LogBridgeManager = temp_LogBridgeManager;
		st_RewardTextManager = temp_RewardTextManager;
		st_LogbridgeResultWindow = temp_LogbridgeResultWindow;
		st_RaidFriendListWindow = temp_RaidFriendListWindow;
		st_StoryQuestLobbyWindow = temp_StoryQuestLobbyWindow;
		st_StoryQuestWindow = temp_StoryQuestWindow;
		st_LogbridgeSimpleRankingWindow = temp_LogbridgeSimpleRankingWindow;
		st_ChatWindow = temp_ChatWindow;
		st_NormalChatting_Window = temp_NormalChatting_Window;
		st_Clan_ClanChatting_Window = temp_Clan_ClanChatting_Window;
		st_FarmWindow = temp_FarmWindow;
		st_FarmDropItemManager = temp_FarmDropItemManager;
		st_FileIO = temp_FileIO;
		st_EquipListWindow = temp_EquipListWindow;
		st_EquipAlbumInfoWindow = temp_EquipAlbumInfoWindow;
		st_DayRawardWindow = temp_DayRawardWindow;
		st_ImmersiveModeEnabler = temp_ImmersiveModeEnabler;
		st_ChangeFriendMessageWindow = temp_ChangeFriendMessageWindow;
		st_ChangePvPMessageWindow = temp_ChangePvPMessageWindow;
		st_TipWindow = temp_TipWindow;
		st_RealtimeChatting_Window = temp_RealtimeChatting_Window;
		st_SellSummonStoneWindow = temp_SellSummonStoneWindow;
		st_SellCharWindow = temp_SellCharWindow;
		st_SpecialSummonWindow = temp_SpecialSummonWindow;
		st_AntiMacroWindow = temp_AntiMacroWindow;
		st_InfinityDungeonWindow = temp_InfinityDungeonWindow;
		st_InfinityDungeonResultWindow = temp_InfinityDungeonResultWindow;
		st_ChangeNickName = temp_ChangeNickName;
		st_ClanMessageWindow = temp_ClanMessageWindow;
		st_MailMessageWindow = temp_MailMessageWindow;
		st_ChangeClanNoticeWindow = temp_ChangeClanNoticeWindow;
		st_RefiningResultWindow = temp_RefiningResultWindow;
		st_EnchantOptionWindow = temp_EnchantOptionWindow;
		st_DayDungeonWindow = temp_DayDungeonWindow;
		st_DayDungeonResultWindow = temp_DayDungeonResultWindow;
		st_LevelBonusWindow = temp_LevelBonusWindow;
		st_UDIDLoginWindow = temp_UDIDLoginWindow;
		st_UsePotionWindow = temp_UsePotionWindow;
		st_CardGameWindow = temp_CardGameWindow;
		st_CharDefaultGradeUpWindow = temp_CharDefaultGradeUpWindow;
		st_EventCodeWindow = temp_EventCodeWindow;
		st_RuneMakeWindow = temp_RuneMakeWindow;
		st_RuneSettingWindow = temp_RuneSettingWindow;
		st_ExtractRuneWindow = temp_ExtractRuneWindow;
		st_SpecialWeaponSettingWindow = temp_SpecialWeaponSettingWindow;
		st_StoreHouseWindow = temp_StoreHouseWindow;
		st_ServerBattleResultWindow = temp_ServerBattleResultWindow;
		st_PetWindow = temp_PetWindow;
		st_RuneResultWindow = temp_RuneResultWindow;
		st_PetExpRuneWindow = temp_PetExpRuneWindow;
		st_PrivateAzitInfoWindow = temp_PrivateAzitInfoWindow;
		st_PrivateAzitMapWindow = temp_PrivateAzitMapWindow;
		st_PrivateAzitResultWindow = temp_PrivateAzitResultWindow;
		st_SummonAllResultWindow = temp_SummonAllResultWindow;
		st_Server5WinBattleMapWindow = temp_Server5WinBattleMapWindow;
		st_Server5WinBattleResultWindow = temp_Server5WinBattleResultWindow;
		st_Server5WinBattleInfoWindow = temp_Server5WinBattleInfoWindow;
		st_ExtractWeaponWindow = temp_ExtractWeaponWindow;
		st_EnchantWeaponWindow = temp_EnchantWeaponWindow;
		st_EnchantRuneWindow = temp_EnchantRuneWindow;
		st_ServerChatting_Window = temp_ServerChatting_Window;
		st_QuestWindow = temp_QuestWindow;
		st_CharNoticeWindow = temp_CharNoticeWindow;
		st_DeckNoticeWindow = temp_DeckNoticeWindow;
		st_DeckMessageWindow = temp_DeckMessageWindow;
		st_TestTowerWindow = temp_TestTowerWindow;
		st_TestTowerResultWindow = temp_TestTowerResultWindow;
		st_TestTowerRevivalWindow = temp_TestTowerRevivalWindow;
		st_DeckWindowManager = temp_DeckWindowManager;
		st_CharCard = temp_CharCard;




		// Called after the statics are filled and before any InitGUI handler runs.
		NGUI_IDManager.Init();

		

		{
			// The true argument includes inactive objects, and the result also contains this
			// object's own Transform, so windows that start hidden still get InitGUI.
			Transform[] trs = gameObject.GetComponentsInChildren<Transform>(true);
			for(int i = 0, size = trs.Length; i < size; ++i)
			{
				Transform childTr = trs[i];

				// Every component on the object that defines InitGUI gets the call.
				// DontRequireReceiver keeps objects without such a method from logging an error.
				// Each GameObject has one Transform, so it receives the message once.
				childTr.gameObject.SendMessage("InitGUI", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Runs after every InitGUI call, so the lobby starts with the GUI objects already set up.
		st_Lobby.init();

		// The session start is followed at once by a dispatch, so the hits queued so far are sent
		// now rather than at the next periodic dispatch.
		st_googleAnalytics.StartSession();
		
		st_googleAnalytics.DispatchHits();
	}



	/// <summary>
	/// Unity calls this with true when the app goes to the background and false when it returns;
	/// the body does nothing, so it does not touch ApplicationPause.
	/// </summary>
	void OnApplicationPause(bool pausing)
	{
	}

	/// <summary>
	/// While true, the Escape chain in Update is skipped entirely; the clocks still advance.
	/// </summary>
	public static bool ApplicationPause = false;


	/// <summary>
	/// Advances the clocks first on every frame and only then looks at Escape, so the early returns
	/// inside the chain never stop time from being counted.
	/// </summary>
	void Update () 
	{
		// Measured with DateTime.Now rather than Time.deltaTime, so Time.timeScale does not affect
		// it. Time spent with Update not running (for example while the app is backgrounded)
		// arrives as one large step on the next frame. At 30 fps a normal step is about 0.033 s. A
		// change to the device's local clock also shows up in this span.
		TimeSpan ts = DateTime.Now - dt_test_1;
		
		double dt_test_gg = ts.TotalSeconds;
		// The server clock runs on between getservertime answers (the summon, PvP and azit countdowns read it).
		m_CurrentServerTime += dt_test_gg;

		
		// Gets the same step as m_CurrentServerTime, so the two grow in lockstep between server
		// updates.
		dt_test_0 += ts.TotalSeconds;
		// Resetting here makes the next frame's span cover only the time since this frame.
		dt_test_1 = DateTime.Now;


		// On Android the back button arrives as KeyCode.Escape. Each press acts on at most one
		// window: the first matching branch wins. The order is therefore the closing priority,
		// with popups placed above the windows that open them. A new window must be inserted above
		// any window it can appear over.
		if(Input.GetKeyDown(KeyCode.Escape) == true && ApplicationPause == false)
		{
			// A visible message box takes precedence over everything and is answered as if No were
			// clicked.
			if(st_MessageBoxManager.isShow == true)
			{
				st_MessageBoxManager.ClickNo();
			}
			else if(st_CommonRewardWindow.m_isVisible == true)
			{
				st_CommonRewardWindow.CloseWindow();
			}
			else if(st_ChatWindow.m_isVisible == true)
			{
				st_ChatWindow.CloseWindow();
			}
			else if(st_TipWindow.m_isVisible == true)
			{
				st_TipWindow.CloseWindow();
			}
			else if(st_TicketMakerWindow.m_isVisible == true)
			{
				st_TicketMakerWindow.CloseWindow();
			}
			else if(st_DeckWindowManager.m_isVisible == true)
			{
				st_DeckWindowManager.CloseWindow();
			}
			else if(st_ShopWindow.m_isVisible == true)
			{
				// The buy popup sits inside the shop; while firstBuying is set, Escape closes only
				// the popup and a second press closes the shop.
				if(st_ShopWindow.m_ShopBuyPopUpWindow.firstBuying == true)
				{
					st_ShopWindow.m_ShopBuyPopUpWindow.CloseWindow();
				}
				else
				{
					st_ShopWindow.CloseWindow();
				}
			}
			else if(st_RuneMakeWindow.m_bOpen == true)
			{
				// With the rune maker open, its extract and result popups close first; the maker
				// itself closes only when neither is showing.
				if(st_ExtractRuneWindow.m_IsVisible == true)
				{
					st_ExtractRuneWindow.CloseWindow();
				}
				else if(st_RuneResultWindow.isClickShow == true)
				{
					st_RuneResultWindow.CloseWindow();
				}
				else
				{
					st_RuneMakeWindow.CloseWindow();
				}
			}
			else if(st_CharNoticeWindow.m_isVisible == true)
			{
				st_CharNoticeWindow.CloseWindow();
			}
			else if(st_EnchantRuneWindow.m_OpenWindow == true)
			{
				st_EnchantRuneWindow.CloseWindow();
			}
			else if(st_RuneSettingWindow.isOpen == true)
			{
				st_RuneSettingWindow.CloseWindow();
			}
			else if(st_ClanMessageWindow.m_isVisible == true)
			{
				st_ClanMessageWindow.CloseWindow();
			}
			else if(st_ChangeClanNoticeWindow.m_isVisible == true)
			{
				st_ChangeClanNoticeWindow.CloseWindow();
			}
			else if(st_ClanWindow.m_isVisible == true)
			{
				st_ClanWindow.CloseWindow();
			}
			else if(st_CharCardWindow.m_isVisible == true)
			{
				st_CharCardWindow.CloseWindow();
			}
			else if(st_SellSummonStoneWindow.m_bActivWindow == true)
			{
				// Each window class reports being open through its own flag (m_isVisible,
				// m_IsVisible, m_bOpen, isOpen, m_OpenWindow, m_bActivWindow, m_isOpen,
				// bOpenWindow, isClickShow), so a new branch must test whichever field that class
				// has.
				st_SellSummonStoneWindow.CloseWindow();
			}
			else if(st_SummonAllResultWindow.m_isVisible == true)
			{
				st_SummonAllResultWindow.CloseWindow();
			}
			else if(st_SummonWindowManager.m_isVisible == true)
			{
				st_SummonWindowManager.CloseWindow();
			}
			else if(st_CharListWindow.m_isVisible == true && st_EquipListWindow.m_isVisible == true)
			{
				// The equipment album opens over the hero album (its button is on CharListWindow), so it and its
				// info popup close first.
				if(st_EquipAlbumInfoWindow.m_isVisible == true)
				{
					st_EquipAlbumInfoWindow.CloseWindow();
				}
				else
				{
					st_EquipListWindow.CloseWindow();
				}
			}
			else if(st_CharListWindow.m_isVisible == true)
			{
				// Reached only when the equipment album is not also open over the hero album, so
				// the hero album closes here.
				st_CharListWindow.CloseWindow();
			}
			else if(st_EquipMakingPopUpWindow.m_isVisible == true)
			{
				st_EquipMakingPopUpWindow.CloseWindow();
			}
			else if(st_RefiningResultWindow.m_isVisible == true)
			{
				st_RefiningResultWindow.CloseWindow();
			}
			else if(st_SellMaterialWindow.m_bActivWindow == true)
			{
				st_SellMaterialWindow.CloseWindow();
			}
			else if(st_MaterialInvenWindow.m_isVisible == true)
			{
				st_MaterialInvenWindow.CloseWindow();
			}
			else if(st_LevelBonusWindow.m_isVisible == true)
			{
				st_LevelBonusWindow.CloseWindow();
			}
			else if(st_EquipAlbumInfoWindow.m_isVisible == true)
			{
				// This and the next branch handle the equipment album when the hero album beneath
				// it is not open: the info popup closes first, then the album.
				st_EquipAlbumInfoWindow.CloseWindow();
			}
			else if(st_EquipListWindow.m_isVisible == true)
			{
				st_EquipListWindow.CloseWindow();
			}
			else if(st_EquipWindow.m_isVisible == true)
			{
				st_EquipWindow.CloseWindow();
			}
			else if(st_ChangeNickName.m_isVisible == true)
			{
				st_ChangeNickName.CloseWindow();
			}
			else if(st_OptionWindow.m_isVisible == true)
			{
				st_OptionWindow.CloseWindow();
			}
			else if(st_PetExpRuneWindow.m_isVisible == true)
			{
				st_PetExpRuneWindow.CloseWindow();
			}
			else if(st_PetWindow.m_isVisible == true)
			{
				st_PetWindow.CloseWindow();
			}
			else if(st_MailMessageWindow.m_isVisible == true)
			{
				st_MailMessageWindow.CloseWindow();
			}
			else if(st_MailBoxWindow.m_isVisible == true)
			{
				st_MailBoxWindow.CloseWindow();
			}
			else if(st_PasswordChestWindowManager.m_isVisible == true)
			{
				st_PasswordChestWindowManager.CloseWindow();
			}
			else if(st_PWChestPlayWindow.m_isVisible == true)
			{
				st_PWChestPlayWindow.CloseWindow();
			}
			else if(st_DayRawardWindow.m_isVisible == true)
			{
				st_DayRawardWindow.CloseWindow();
			}
			else if(st_DayDungeonWindow.m_isVisible == true)
			{
				st_DayDungeonWindow.CloseWindow();
			}
			else if(st_TestTowerWindow.m_isVisible == true)
			{
				st_TestTowerWindow.CloseWindow();
			}
			else if(st_InfinityDungeonWindow.m_isVisible == true)
			{
				st_InfinityDungeonWindow.CloseWindow();
			}
			else if(st_LogbridgeWindow.m_isVisible == true)
			{
				st_LogbridgeWindow.CloseWindow();
			}
			else if(st_RaidFriendListWindow.m_isVisible == true)
			{
				st_RaidFriendListWindow.CloseWindow();
			}
			else if(st_DefenseTownWindow.m_isVisible == true)
			{
				st_DefenseTownWindow.CloseWindow();
			}
			else if(st_ChangePvPMessageWindow.m_isVisible == true)
			{
				st_ChangePvPMessageWindow.CloseWindow();
			}
			else if(st_PvPWindow.m_isVisible == true)
			{
				st_PvPWindow.CloseWindow();
			}
			else if(st_AzitInfoWindow.m_isVisible == true)
			{
				st_AzitInfoWindow.CloseWindow();
			}
			else if(st_AzitMapWindow.m_isVisible == true)
			{
				st_AzitMapWindow.CloseWindow();
			}
			else if(st_ServerBattleInfoWindow.m_isVisible == true)
			{
				st_ServerBattleInfoWindow.CloseWindow();
			}
			else if(st_ServerBattleMapWindow.m_isVisible == true)
			{
				st_ServerBattleMapWindow.CloseWindow();
			}
			else if(st_PrivateAzitInfoWindow.m_isVisible == true)
			{
				st_PrivateAzitInfoWindow.CloseWindow();
			}
			else if(st_PrivateAzitMapWindow.m_isVisible == true)
			{
				st_PrivateAzitMapWindow.CloseWindow();
			}
			else if(st_Server5WinBattleInfoWindow.m_isVisible == true)
			{
				st_Server5WinBattleInfoWindow.CloseWindow();
			}
			else if(st_Server5WinBattleMapWindow.m_isVisible == true)
			{
				st_Server5WinBattleMapWindow.CloseWindow();
			}
			else if(st_WorldMapWindow.m_isVisible == true)
			{
				// The stage list opens over the world map, so it closes first; the map closes on
				// the next press.
				if(st_StageListWindow.m_isVisible == true)
				{
					st_StageListWindow.CloseWindow();
				}
				else
				{
					// The map is closed through its close-button handler instead of CloseWindow,
					// so Escape does the same as tapping that button.
					st_WorldMapWindow.ClickCloseBtn();
				}
			}
			else if(st_CardGameWindow.m_isVisible == true)
			{
				st_CardGameWindow.CloseWindow();
			}
			else if(st_TestTowerRevivalWindow.m_isVisible == true)
			{
				// Tested before the test-tower branch below, so an open revival window is closed
				// here.
				st_TestTowerRevivalWindow.CloseWindow();
			}
			else if(st_Stage.m_StageType == StageType.TestTower && st_StageWindowManager.m_isVisible == true)
			{
				// Must stay above the general StageWindowManager branch: in a TestTower stage
				// Escape offers the revival window instead of the pause window.
				if(st_TestTowerRevivalWindow.m_isVisible == false)
				{
					bool _result_popup = false;
					
					if(st_TestTowerResultWindow.m_isVisible == true)
					{
						_result_popup = true;
					}
					
					
					if(_result_popup == true)
					{
						// With the tower result window showing, Escape is ignored and nothing
						// opens over the result.
						return;
					}
					else
					{
						st_TestTowerRevivalWindow.OpenWindow();
					}
				}
				else
				{
					st_TestTowerRevivalWindow.CloseWindow();
				}
			}
			else if(st_StageWindowManager.m_isVisible == true)
			{
				// In other stages Escape toggles the pause window: one press opens it, the next
				// closes it.
				if(st_PauseWindow.m_isVisible == false)
				{
					bool _result_popup = false;

					// While a stage or day-dungeon result is on screen the press is ignored, so
					// pause cannot open over a result.
					if(st_StageResultWindow.m_isVisible == true || st_DayDungeonResultWindow.m_isVisible == true)
					{
						_result_popup = true;
					}


					if(_result_popup == true)
					{
						return;
					}
					else
					{
						st_PauseWindow.OpenWindow();
					}
				}
				else
				{
					st_PauseWindow.CloseWindow();
				}
			}
			else if(st_SeedListWindow.m_bActivShpWindow == true)
			{
				// The seed list is checked before the farm window so it closes first when both are
				// open.
				st_SeedListWindow.CloseWindow();
			}
			else if(st_FarmWindow.m_isVisible == true)
			{
				st_FarmWindow.CloseWindow();
			}
			else if(st_TicketMiningManager.m_isVisible == true)
			{
				st_TicketMiningManager.CloseWindow();
			}
			else if(st_CharEnchantWindow.m_isVisible == true)
			{
				st_CharEnchantWindow.CloseWindow();
			}
			else if(st_CharUpGradeWindow.m_isOpen == true)
			{
				st_CharUpGradeWindow.CloseWindow();
			}
			else if(st_SellCharWindow.m_isVisible == true)
			{
				st_SellCharWindow.CloseWindow();
			}
			else if(st_EnchantOptionWindow.m_isVisible == true)
			{
				st_EnchantOptionWindow.CloseWindow();
			}
			else if(st_EnchantWeaponWindow.m_OpenWindow == true)
			{
				st_EnchantWeaponWindow.CloseWindow();
			}
			else if(st_SpecialWeaponSettingWindow.bOpenWindow == true)
			{
				st_SpecialWeaponSettingWindow.CloseWindow();
			}
			else if(st_StoreHouseWindow.m_isVisible == true)
			{
				st_StoreHouseWindow.CloseWindow();
			}
			else if(st_SpecialSummonWindow.m_isVisible == true)
			{
				st_SpecialSummonWindow.CloseWindow();
			}
			else if(st_QuestWindow.m_isVisible == true)
			{
				st_QuestWindow.CloseWindow();
			}
			else if(st_DeckNoticeWindow.m_isVisible == true)
			{
				st_DeckNoticeWindow.CloseWindow();
			}
			else if(st_DeckMessageWindow.m_isVisible == true)
			{
				st_DeckMessageWindow.CloseWindow();
			}
			else if(st_INNWindowManager.m_isVisible == true)
			{
				st_INNWindowManager.CloseWindow();
			}
			else if(st_ChangeFriendMessageWindow.m_isVisible == true)
			{
				st_ChangeFriendMessageWindow.CloseWindow();
			}
			else if(st_FriendListWindow.m_isVisible == true)
			{
				// The search and other-player lists open from the friend list and close before it,
				// one per press.
				if(st_SearchFriendListWindow.m_isVisible == true)
				{
					st_SearchFriendListWindow.CloseWindow();
				}
				else if(st_OtherFriendListWindow.m_isVisible == true)
				{
					st_OtherFriendListWindow.CloseWindow();
				}
				else
				{
					st_FriendListWindow.CloseWindow();
				}
			}
			else if(st_AchievementListWindow.m_isVisible == true)
			{
				st_AchievementListWindow.CloseWindow();
			}
			else if(st_MakingWindow.m_isVisible == true)
			{
				// The making popup belongs to the making window and closes before it.
				if(st_MakingWindow.m_MakingPopUpWindow.m_isVisible == true)
				{
					st_MakingWindow.m_MakingPopUpWindow.CloseWindow();
				}
				else
				{
					st_MakingWindow.CloseWindow();
				}
			}
			else if(st_MessageBoxManager.isShow == false)
			{
				// Reached only when no window in the chain is open and no message box is showing.
				// It queues an ExitGame message with error text entry 101, so the player confirms
				// before quitting. A press while that box is up is answered No by the first
				// branch.
				st_MessageBoxManager.Add_Message(GameMessageType.ExitGame, ErrorList.GetErrorText(101));
			}
		}
	}
}
