using UnityEngine;

public class UserItemBonusState
{
    public float     m_fBattlePowerBonus;
    public float     m_fBuffTime;
    public float             m_fBuffValue;
    public float  m_fOffense;
    public float      m_fArmor;
    public float  m_fCriProb;
    public int      m_iEnableCashItemTotal = 1;
    public float     m_fGoldBonus = 1f;
}

public class UserInfo
{
    public int                       m_iUserIdx;
    public string             m_sNickName;
    public string             m_sFBid;
    public string             m_sPhoneNumber;
    public bool                      m_bVIP;
    public string                    m_sVipEndTime;
    public float                     m_fVIPBonus;
    public int                       m_iVipLevel;
    public int                       m_iGamePointChargeGrade;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt
                                     m_iNowRuby;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt
                                     m_iNowGold;
    public int                     m_iNowTicket;

    public int                     m_iNowMedal;
    public int                     m_iNowPWChest;
    
    public string                    m_sTelecomCompanyCode;
    public string                    m_sPhoneCertificationKey;
    public int                   m_iUserLevel;

    public int                       m_iTotalCumulatedRubyCharge;

    public int                       m_iClanGrade;
    public string                    m_sClanName;
    public long                      m_ClanPoint;
    public int                       m_iClanDonateCnt;
    public int                       m_iClanAttendCnt;
    
    public long                      m_ExpCurCnt;
    public long                      m_ExpNextCnt;
    
    public long                      m_iHP;
    public long                      m_iOHP;
    public long                      m_UpgradeOffense;
    public long                      m_UpgradeArmor;
    public long                      m_UpgradeCriRatio;
    public long                      m_iPvPUnitG;
    public long                      m_iBattlePower;
    public long                      m_iDefense;
    public long                      m_iAttackRatio;
    public long                      m_iCriRatio;
    public long                      m_iCriDamage;
    
    public int                       m_iTodayAdCnt;
    public int                       m_iFreeAdChargehr;
    public int                       m_iFreeAdChargemin;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong
                                     m_iNowKrypton;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong
                                     m_iNowEnchantStone;

    public int                       m_iTotalPvP;
    public int                       m_iTotalPvPWin;
    
    public string                    mClanDataJson;
    public int                       m_iClanIdx = -1;
    
    
    /// <summary>
    /// Clears this user's clan fields, and also the clan data on Main.m_UserData. -1 marks no clan.
    /// </summary>
    public void ResetClanInfo()
    {
        m_iClanIdx = -1;
        m_iClanGrade = 0;
        mClanDataJson = string.Empty;
        m_sClanName = string.Empty;
        m_ClanPoint = 0;
        m_iClanDonateCnt = 0;
        m_iClanAttendCnt = 0;
        
        Main.st_UserData.m_MyClanData.ResetClanInfo();
    }
}

public class ClanData
{
    public int m_CurSeasonIdx= -1, m_ClanIdx= -1;
    public string m_ClanName, m_ClanMasterName;
    public int m_ClanLevel, m_ArenaRank, m_ArenaRankChanged, 
            m_CurMemberCnt, m_WeeklyRank, m_WeeklyRankChanged;
    public string m_ClanMasterTitle;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong m_TotalArenaPoint;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong m_TotalWeeklyPoint;
    public int m_iJoinType, m_CharMaximumLevel, m_WeeklyRound; 
    public string m_AutoJoinLevel;
    public string m_Notice;
    public int m_IsWarParticipation, m_IsBuffEnchanted; 
    public int m_ArenaRecentRank, m_WeeklyRecentRank;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong m_TotalArenaPointRecent;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong m_TotalWeeklyPointRecent;
    public int m_MyUserIdx;
    public string m_MyLevel;
    public int m_MyRejoinLeftDay= -1, m_MyArenaPriority= -1, m_CautionArenaMaster= -1;
    
    /// <summary>
    /// Only the fields listed below are reset. The season index, notice, recent ranks and points
    /// keep their values.
    /// </summary>
    public void ResetClanInfo()
    {
        m_ClanIdx= -1;
        m_ClanName= string.Empty;
        m_ClanLevel= 0;
        m_ArenaRank= 0;
        m_ClanMasterName= string.Empty;
        m_ArenaRankChanged= 0; 
        m_CurMemberCnt= 0;
        m_WeeklyRank= 0;
        m_ClanMasterTitle= string.Empty;
        m_AutoJoinLevel= string.Empty;
        m_iJoinType= 0;
        m_CharMaximumLevel= 0;
        m_TotalArenaPoint= 0;
        m_TotalWeeklyPoint= 0;
        m_WeeklyRankChanged= 0;
        m_MyArenaPriority= -1;
        m_CautionArenaMaster= -1;
        m_MyRejoinLeftDay= -1;
    }
}

public class MaintenanceStruct
{
    public int                mnMaintenance;
    public string             mnMsg;
    /// <summary>
    /// Holds up to three image strings.
    /// </summary>
    public string             [] mnImages = new string[3];
}

/// <summary>
/// Owns the currency counters and stored server strings, which InitServerData hands to each system.
/// </summary>
public class UserData : MonoBehaviour 
{
    public ValueController m_JewelController;

    public ValueController m_GoldController;
    public ValueController m_MedalController;
    public ValueController m_KryptonController;
    public ValueController m_RaidTicketController;
    public ValueController m_PasswordChestController;
    public ValueController m_InGamePlusGoldController;
    public ValueController m_InGameTotalGoldController;
    public ValueController m_MPPotionItemController;
    public ValueController m_CriticalBuffItemController;
    public ValueController m_EnchantStoneController;
    public SummonStoneManager m_SummonStoneManager;

    
    public MaintenanceStruct          m_MaintenanceStruct = new MaintenanceStruct();
    
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_iLoginType = 0;

    public UserInfo                   m_UserInfo          = new UserInfo();
    public ClanData                   m_MyClanData = new ClanData();
    
    public UserItemBonusState         m_UserItemBonusState = new UserItemBonusState();

    public float                      m_InGameMaxSkillBuffTime = 20.0f;
    
    public float                      m_InGameDefaultSkillRestoreTime = 20.0f;
    public float                      m_InGameSkillRestoreTime = 1.0f;
    
    public float                      m_InGameDefaultSkillBuffTime = 20.0f;
    public float                      m_InGameSkillBuffTime = 1.0f;

    public int                        m_SelectedGoblinIdx = -1;
    
    public int                        m_SelectedMonterIdx = -1;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat
                                      m_LastStoryBossHPPercent = 0;
    public int                        m_LastSelectedStageIdx = -1;

    public bool                       m_isRetryOrNext = false;
    public string                     m_ServerVer;
    
    public string                     m_UserWorkDateTime;
    public string                     m_ShortUniqueKey;
    public int                        m_LoginCnt;
    public string                     m_EventMsg;
    public string                     m_NoticeMsg;
    
    public string                     m_AchievementServerString;
    public string                     m_AchievementGetRewardServerString;
    public string                     m_CharAlbumString;
    public string                     m_FirstDownloadServerString;
    public string                     m_SummonStoneString;
    public string                     m_ServerTime;
    public int                        m_StageIdx;
    public int                        m_LobbyUnitIdx;
    public string                     m_MaterialItemString;
    public string                     m_ArtifactString;
    public string                     m_RuneString;
    public string                     m_SpecialWeaponString;
    public string                     m_EliteDungeonEnterString;
    public string                     m_EliteDungeonResetEnterString;
    public string                     m_CharCardString;
    public string                     mPetString;
    public int                        m_LanguageIdx;

    public float                      m_fShortVer = 0;
    public int                        m_iUpdateVer = 0;
    public int                        m_iShortVerCode = 0;
    
    private float                     mAlertTimer;

    void Start()
    {
        // Every controller must exist before its InitGUI below. Until this Start runs, these
        // fields are null.
        m_JewelController               = gameObject.AddComponent<ValueController>();
        m_EnchantStoneController        = gameObject.AddComponent<ValueController>();
        m_GoldController                = gameObject.AddComponent<ValueController>();
        m_MedalController               = gameObject.AddComponent<ValueController>();
        m_KryptonController             = gameObject.AddComponent<ValueController>();
        m_RaidTicketController          = gameObject.AddComponent<ValueController>();
        m_PasswordChestController       = gameObject.AddComponent<ValueController>();
        m_InGamePlusGoldController      = gameObject.AddComponent<ValueController>();
        m_InGameTotalGoldController     = gameObject.AddComponent<ValueController>();
        m_MPPotionItemController        = gameObject.AddComponent<ValueController>();
        m_CriticalBuffItemController    = gameObject.AddComponent<ValueController>();
        
        // The label IDs 6140, 6141, 6145, 6146 and 6147 also select the currency logger in
        // ValueController.SetValue. 6143 and 6144 are not logged.
        m_GoldController.InitGUI(6140, false);
        m_MedalController.InitGUI(6143, false);
        m_JewelController.InitGUI(6141, false);
        m_KryptonController.InitGUI(6144, false);
        m_RaidTicketController.InitGUI(6145, false);
        m_PasswordChestController.InitGUI(6146, false);
        m_EnchantStoneController.InitGUI(6147, false);

        m_InGameTotalGoldController.InitGUI(8501, false);
        m_InGamePlusGoldController.InitGUI(8502, false);
        m_MPPotionItemController.InitGUI(1808, false);
        m_CriticalBuffItemController.InitGUI(1809, false);

        m_SummonStoneManager            = gameObject.AddComponent<SummonStoneManager>();
    }

    public void SetUserNickName(string sName)
    {
        // Writes through Main.m_UserData, not necessarily this instance.
        Main.st_UserData.m_UserInfo.m_sNickName = sName;
    }

    public void InitServerData()
    {
        Main.st_AchievementListWindow.LoadDBAchievementState(m_AchievementServerString);
        Main.st_AchievementListWindow.LoadDBAchievementGetRewardState(m_AchievementGetRewardServerString);
        
        // This runs after both achievement strings are loaded.
        Main.st_AchievementListWindow.UpdateNoticeOnly();
        
        Main.st_OptionWindow.InitVoidDefaultText();
        
        Main.st_BattleManager.SetArtifactState(true, 0, m_ArtifactString);
        Main.st_MaterialItemManager.LoadMaterialItemStateString(m_MaterialItemString);
        Main.st_RuneMakeWindow.LoadRuneStateString(m_RuneString);
        Main.st_SpecialWeaponSettingWindow.LoadSpecialWeaponStateString(m_SpecialWeaponString);
        Main.st_GameTableManager.LoadEliteDungeonEnterStateServerData(m_EliteDungeonEnterString);
        Main.st_GameTableManager.LoadEliteDungeonResetStateServerData(m_EliteDungeonResetEnterString);
        Main.st_GameTableManager.LoadCharCardStateServerData(m_CharCardString);
        Main.st_PetWindow.LoadPetUnlockStateString(mPetString);
        Main.st_CharacterManager.LoadCharAlbumString(m_CharAlbumString);
        Main.st_CharacterManager.LoadCurSelectedCharStateString(m_FirstDownloadServerString);
        // The summon stone window is refreshed inside this call.
        m_SummonStoneManager.LoadStatString(m_SummonStoneString);

        Main.st_SummonManager.InitServerData(m_StageIdx, m_LobbyUnitIdx);
    }

    public bool isAdmin()
    {
        // Returns the VIP flag.
        return m_UserInfo.m_bVIP;
    }

}
