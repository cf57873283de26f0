/*
 * Holds the player's account, clan, maintenance and currency state. UserInfo and ClanData keep one
 * backing field per value and expose it under many alias property names, so a write through any
 * alias is seen through all the others. UserData, reached as Main.st_UserData, creates the
 * currency ValueControllers and the SummonStoneManager in Start. In InitServerData it hands the
 * server strings it has cached to the windows and managers that parse them. Several UserInfo
 * members read or write Main.st_UserData directly, so they need that instance to exist.
 */
using UnityEngine;

/// <summary>
/// A plain holder of item and buff bonus values; m_iEnableCashItemTotal and m_fGoldBonus start at 1
/// and every other field at 0.
/// </summary>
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

/// <summary>
/// Profile fields for one player: identity, currencies, level and experience, combat stats, clan
/// membership and stage progress. UserData keeps the local player's copy in m_UserInfo.
/// </summary>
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
    /// <summary>
    /// ObscuredInt comes from the CodeStage Anti-Cheat Toolkit; it keeps the value encoded in
    /// memory and converts implicitly to and from int, so callers can treat these fields as plain
    /// numbers.
    /// </summary>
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
    
    /// <summary>
    /// m_iHP and m_iOHP are also reached as CastleHP and MaxCastleHP, and m_iHP as
    /// UserData.m_iRecoveryHP.
    /// </summary>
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

    /// <summary>
    /// These are obscured like the ruby and gold fields, but as ObscuredLong for 64-bit values.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong
                                     m_iNowKrypton;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong
                                     m_iNowEnchantStone;

    /// <summary>
    /// m_PlayerLoseCnt derives the loss count from these two fields rather than storing it.
    /// </summary>
    public int                       m_iTotalPvP;
    public int                       m_iTotalPvPWin;
    
    public string                    mClanDataJson;
    public int                       m_iClanIdx = -1;
    
    
    /// <summary>
    /// Clears this user's clan fields, and also the clan data on Main.st_UserData. -1 marks no clan.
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
        
        // This runs for whichever UserInfo it is called on, so even on another player's profile it
        // clears the local player's clan data.
        Main.st_UserData.m_MyClanData.ResetClanInfo();
    }

    /// <summary>
    /// The account key every request sends as "UserID"; the login fills it.
    /// </summary>
    public string                    m_UserID;
    public string                    m_sRecommendCode;
    /// <summary>
    /// The stage-start counter the server checks on each start/end request and answers anew.
    /// </summary>
    public int                       m_iStageStartCnt;
    /// <summary>
    /// Highest normal stage index cleared, highest elite stage cleared, and the one of the two
    /// the world map shows now (the lobby copies it in before opening the map).
    /// </summary>
    public int                       m_ClearStepNum;
    public int                       eliteNormalHighStep;
    public int                       userChapter;
    public int                       lastClearStepNum;
    public int                       tempClearStepNum;
    /// <summary>
    /// The representative hero's table id (the lobby portrait, the ranking row; setmasterchar sets it) and the
    /// line-up leader's inventory unique id.
    /// </summary>
    public int                       recentlyLeaderCharID;
    public int                       SelectedCharInven_UID;
    public int                       MyUnitingCnt;
    public int                       m_TitleID;
    public int                       m_AccessoryItemID;
    public string                    m_GuildUnion;
    public int                       DayDungeonCount;
    public float                     m_LimitWeight;
    public int                       m_UserSlot;
    /// <summary>
    /// Read on another player's row of the azit battle list.
    /// </summary>
    public string                    ClanMasterName;
    public int                       ImgNum;

    /// <summary>
    /// Every property from here to strID is a string alias of m_UserID with no logic of its own, so
    /// setting any of them replaces the account key for all.
    /// </summary>
    public string UserID { get { return m_UserID; } set { m_UserID = value; } }
    public string userID { get { return m_UserID; } set { m_UserID = value; } }
    public string m_UserId { get { return m_UserID; } set { m_UserID = value; } }
    public string USERID { get { return m_UserID; } set { m_UserID = value; } }
    public string UserCode { get { return m_UserID; } set { m_UserID = value; } }
    public string ForceGamekey { get { return m_UserID; } set { m_UserID = value; } }
    public string GUID { get { return m_UserID; } set { m_UserID = value; } }
    public string ID { get { return m_UserID; } set { m_UserID = value; } }
    public string deviceUID { get { return m_UserID; } set { m_UserID = value; } }
    public string iUserID { get { return m_UserID; } set { m_UserID = value; } }
    public string m_AccessToken { get { return m_UserID; } set { m_UserID = value; } }
    public string m_nUserID { get { return m_UserID; } set { m_UserID = value; } }
    public string m_strUserID { get { return m_UserID; } set { m_UserID = value; } }
    public string m_szUserID { get { return m_UserID; } set { m_UserID = value; } }
    public string m_szUserKey { get { return m_UserID; } set { m_UserID = value; } }
    public string m_szWToken { get { return m_UserID; } set { m_UserID = value; } }
    public string ms_UserID { get { return m_UserID; } set { m_UserID = value; } }
    public string strUserID { get { return m_UserID; } set { m_UserID = value; } }
    public string userId { get { return m_UserID; } set { m_UserID = value; } }
    public string user_id { get { return m_UserID; } set { m_UserID = value; } }
    public string userid { get { return m_UserID; } set { m_UserID = value; } }
    public string m_UserNumber { get { return m_UserID; } set { m_UserID = value; } }
    public string UserIndex { get { return m_UserID; } set { m_UserID = value; } }
    public string UID { get { return m_UserID; } set { m_UserID = value; } }
    public string strID { get { return m_UserID; } set { m_UserID = value; } }
    /// <summary>
    /// Despite its name, this aliases m_iUserIdx, not m_UserID.
    /// </summary>
    public int m_UserIndex { get { return m_iUserIdx; } set { m_iUserIdx = value; } }
    /// <summary>
    /// Nick through m_sCharacterName all alias m_sNickName, which SetUserNickName also writes.
    /// </summary>
    public string Nick { get { return m_sNickName; } set { m_sNickName = value; } }
    public string NickName { get { return m_sNickName; } set { m_sNickName = value; } }
    public string nickname { get { return m_sNickName; } set { m_sNickName = value; } }
    public string m_Nick { get { return m_sNickName; } set { m_sNickName = value; } }
    public string m_NickName { get { return m_sNickName; } set { m_sNickName = value; } }
    public string m_Name { get { return m_sNickName; } set { m_sNickName = value; } }
    public string m_UserName { get { return m_sNickName; } set { m_sNickName = value; } }
    public string m_UserNickName { get { return m_sNickName; } set { m_sNickName = value; } }
    public string m_szNickName { get { return m_sNickName; } set { m_sNickName = value; } }
    public string strNickName { get { return m_sNickName; } set { m_sNickName = value; } }
    public string m_sCharacterName { get { return m_sNickName; } set { m_sNickName = value; } }
    /// <summary>
    /// ClanID through m_iPropertyEnergy all alias m_iClanIdx, so writing any of them,
    /// m_iPropertyEnergy included, changes the clan index that ResetClanInfo sets to -1.
    /// </summary>
    public int ClanID { get { return m_iClanIdx; } set { m_iClanIdx = value; } }
    public int ClanIndex { get { return m_iClanIdx; } set { m_iClanIdx = value; } }
    public int clanIDX { get { return m_iClanIdx; } set { m_iClanIdx = value; } }
    public int iClan { get { return m_iClanIdx; } set { m_iClanIdx = value; } }
    public int m_ClanIndex { get { return m_iClanIdx; } set { m_iClanIdx = value; } }
    public int m_nClanNo { get { return m_iClanIdx; } set { m_iClanIdx = value; } }
    public int m_nGuildIndex { get { return m_iClanIdx; } set { m_iClanIdx = value; } }
    public int myClanIdx { get { return m_iClanIdx; } set { m_iClanIdx = value; } }
    public int m_iPropertyEnergy { get { return m_iClanIdx; } set { m_iClanIdx = value; } }
    public string ClanName { get { return m_sClanName; } set { m_sClanName = value; } }
    public string m_ClanName { get { return m_sClanName; } set { m_sClanName = value; } }
    public string m_guildname { get { return m_sClanName; } set { m_sClanName = value; } }
    public string clan_nickname { get { return m_sClanName; } set { m_sClanName = value; } }
    /// <summary>
    /// Unlike the other aliases, clanLevel has no field here: it reads and writes m_ClanLevel on
    /// Main.st_UserData.m_MyClanData, whatever UserInfo it is called on.
    /// </summary>
    public int clanLevel { get { return Main.st_UserData.m_MyClanData.m_ClanLevel; } set { Main.st_UserData.m_MyClanData.m_ClanLevel = value; } }
    /// <summary>
    /// BattleRating through m_lBattleRating alias m_iBattlePower as a long.
    /// </summary>
    public long BattleRating { get { return m_iBattlePower; } set { m_iBattlePower = value; } }
    public long CurBattleRating { get { return m_iBattlePower; } set { m_iBattlePower = value; } }
    public long curBattleRating { get { return m_iBattlePower; } set { m_iBattlePower = value; } }
    public long m_lBattleRating { get { return m_iBattlePower; } set { m_iBattlePower = value; } }
    /// <summary>
    /// m_nRebirthPoint narrows m_iBattlePower to int without a check, so a power above int.MaxValue
    /// reads back wrapped; for example, 3000000000 becomes -1294967296.
    /// </summary>
    public int m_nRebirthPoint { get { return (int)m_iBattlePower; } set { m_iBattlePower = value; } }
    /// <summary>
    /// level and userLevel alias m_iUserLevel, while exp and TotalExp alias the current experience
    /// m_ExpCurCnt, not m_ExpNextCnt.
    /// </summary>
    public int level { get { return m_iUserLevel; } set { m_iUserLevel = value; } }
    public int userLevel { get { return m_iUserLevel; } set { m_iUserLevel = value; } }
    public long exp { get { return m_ExpCurCnt; } set { m_ExpCurCnt = value; } }
    public long TotalExp { get { return m_ExpCurCnt; } set { m_ExpCurCnt = value; } }
    // Gold is kept by the gold counter (UserData.m_GoldController), not in m_iNowGold.
    public long iGold { get { return Main.st_UserData.m_GoldController.m_iValue; } set { Main.st_UserData.m_GoldController.SetValue(value); } }
    /// <summary>
    /// Setting iGold or UserPower goes through ValueController.SetValue, so it plays the coin sound
    /// and reports increases to analytics. Both need UserData.Start to have created
    /// m_GoldController.
    /// </summary>
    public long UserPower { get { return Main.st_UserData.m_GoldController.m_iValue; } set { Main.st_UserData.m_GoldController.SetValue(value); } }
    /// <summary>
    /// These five all alias m_iStageStartCnt.
    /// </summary>
    public int iStageStartCounter { get { return m_iStageStartCnt; } set { m_iStageStartCnt = value; } }
    public int m_StageStartCnt { get { return m_iStageStartCnt; } set { m_iStageStartCnt = value; } }
    public int m_nStageStartCnt { get { return m_iStageStartCnt; } set { m_iStageStartCnt = value; } }
    public int stageStartCnt { get { return m_iStageStartCnt; } set { m_iStageStartCnt = value; } }
    public int stage_start_cnt { get { return m_iStageStartCnt; } set { m_iStageStartCnt = value; } }
    /// <summary>
    /// userPreChapter through m_iLastStage alias m_ClearStepNum. userEliteChapter aliases
    /// eliteNormalHighStep, and m_MaxClearStage and SelectStage alias userChapter.
    /// </summary>
    public int userPreChapter { get { return m_ClearStepNum; } set { m_ClearStepNum = value; } }
    public int iClearStage { get { return m_ClearStepNum; } set { m_ClearStepNum = value; } }
    public int Stage_idx { get { return m_ClearStepNum; } set { m_ClearStepNum = value; } }
    public int grade_step { get { return m_ClearStepNum; } set { m_ClearStepNum = value; } }
    public int m_iLastStage { get { return m_ClearStepNum; } set { m_ClearStepNum = value; } }
    public int userEliteChapter { get { return eliteNormalHighStep; } set { eliteNormalHighStep = value; } }
    public int m_MaxClearStage { get { return userChapter; } set { userChapter = value; } }
    public int SelectStage { get { return userChapter; } set { userChapter = value; } }
    /// <summary>
    /// Both alias recentlyLeaderCharID.
    /// </summary>
    public int Selected_CHT_ID { get { return recentlyLeaderCharID; } set { recentlyLeaderCharID = value; } }
    public int m_nMasterCardIndex { get { return recentlyLeaderCharID; } set { recentlyLeaderCharID = value; } }
    public int m_PlayerWinCnt { get { return m_iTotalPvPWin; } set { m_iTotalPvPWin = value; } }
    /// <summary>
    /// Losses are the total minus wins, and setting losses rewrites the total. With 7 wins, setting
    /// 3 makes m_iTotalPvP 10; raising wins to 8 afterwards makes the loss count read 2, so wins
    /// must be set before losses.
    /// </summary>
    public int m_PlayerLoseCnt { get { return m_iTotalPvP - m_iTotalPvPWin; } set { m_iTotalPvP = m_iTotalPvPWin + value; } }
    public long CastleHP { get { return m_iHP; } set { m_iHP = value; } }
    public long MaxCastleHP { get { return m_iOHP; } set { m_iOHP = value; } }
}

/// <summary>
/// A clan record used for the local player's clan in UserData.m_MyClanData and, through the same
/// fields, for rows about other clans; as in UserInfo, most values are exposed again under alias
/// properties.
/// </summary>
public class ClanData
{
    /// <summary>
    /// Both start at -1; ResetClanInfo puts m_ClanIdx back to -1 but leaves m_CurSeasonIdx alone.
    /// </summary>
    public int m_CurSeasonIdx= -1, m_ClanIdx= -1;
    public string m_ClanName, m_ClanMasterName;
    public int m_ClanLevel, m_ArenaRank, m_ArenaRankChanged, 
            m_CurMemberCnt, m_WeeklyRank, m_WeeklyRankChanged;
    public string m_ClanMasterTitle;
    /// <summary>
    /// These are ObscuredLong point totals; assigning 0 or a long converts implicitly, as
    /// ResetClanInfo and m_Score do.
    /// </summary>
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
    /// <summary>
    /// These three start at -1, and ResetClanInfo restores -1 rather than 0.
    /// </summary>
    public int m_MyRejoinLeftDay= -1, m_MyArenaPriority= -1, m_CautionArenaMaster= -1;
    
    /// <summary>
    /// Resets only the identity, rank, point, member and join fields. m_Notice, m_CurSeasonIdx,
    /// m_WeeklyRound, the recent ranks and points, the master user id, m_ClanGold and every azit
    /// field keep their values.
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

    public string m_ClanMasterUserID;
    public int m_ClanSecurityCode;
    public string m_AzitName;
    public int m_ClanRequireGoldMedal, m_ClanLegacyValue, m_ClanDayMemberCountValue, m_ClanPoint, m_Medal;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong m_ClanGold;
    /// <summary>
    /// The azit the clan holds, -1 for none.
    /// </summary>
    public int m_AzitTableIndex= -1;
    /// <summary>
    /// Clan list rows: creation time (unix seconds) and day (the text the row shows), and the
    /// master's last connection (unix seconds).
    /// </summary>
    public int m_nCreateDate;
    public string CreateDate;
    public long MasterLastConnectTime;
    /// <summary>
    /// Castle HP left and at full, on the rows of the azit battle lists.
    /// </summary>
    public long m_CurHP, m_MaxHP;
    public int grade, currentreadychal;
    public int m_nIndex, m_nMarkType, m_nMarkColor, m_nServerNumber, m_nServerIndex, m_UserIndex;
    /// <summary>
    /// Where the clan is registered to attack, one pair per battle kind: the battle's unique
    /// index and the azit (-1 while not registered). The 5-win battle pair comes with its map
    /// status (m_AzitBattleValue, m_AzitBattleSubValue).
    /// </summary>
    public int UniqueIndex= -1, AzitIndex= -1;
    /// <summary>
    /// m_nUniqueIndex, m_nCurAzitIndex and the pair on the last line have no alias properties; the
    /// similarly named m_ClanUniqueIndex property points at m_AzitBattleValue, not at any of them.
    /// </summary>
    public int m_nUniqueIndex= -1, m_nCurAzitIndex= -1;
    public int m_AzitBattleValue= -1, m_AzitBattleSubValue= -1;
    public int m_UniqueIndex= -1, m_CurGuildAzitNum= -1;

    /// <summary>
    /// ClanID through captainUID all alias m_ClanIdx.
    /// </summary>
    public int ClanID { get { return m_ClanIdx; } set { m_ClanIdx = value; } }
    public int m_ClanIndex { get { return m_ClanIdx; } set { m_ClanIdx = value; } }
    public int m_nClanID { get { return m_ClanIdx; } set { m_ClanIdx = value; } }
    public int m_nGuildIndex { get { return m_ClanIdx; } set { m_ClanIdx = value; } }
    public int captainUID { get { return m_ClanIdx; } set { m_ClanIdx = value; } }
    /// <summary>
    /// These aliases all read and write m_ClanName.
    /// </summary>
    public string ClanName { get { return m_ClanName; } set { m_ClanName = value; } }
    public string name { get { return m_ClanName; } set { m_ClanName = value; } }
    public string Title { get { return m_ClanName; } set { m_ClanName = value; } }
    public string m_strClanName { get { return m_ClanName; } set { m_ClanName = value; } }
    public string m_szGuildName { get { return m_ClanName; } set { m_ClanName = value; } }
    /// <summary>
    /// MasterName through OwnerName alias the master's display name, not the user id.
    /// </summary>
    public string MasterName { get { return m_ClanMasterName; } set { m_ClanMasterName = value; } }
    public string Nick { get { return m_ClanMasterName; } set { m_ClanMasterName = value; } }
    public string MasterNickName { get { return m_ClanMasterName; } set { m_ClanMasterName = value; } }
    public string m_LeaderName { get { return m_ClanMasterName; } set { m_ClanMasterName = value; } }
    public string m_strCreateUserName { get { return m_ClanMasterName; } set { m_ClanMasterName = value; } }
    public string m_szManagerName { get { return m_ClanMasterName; } set { m_ClanMasterName = value; } }
    public string OwnerName { get { return m_ClanMasterName; } set { m_ClanMasterName = value; } }
    /// <summary>
    /// These are string aliases of the master's user id.
    /// </summary>
    public string MasterID { get { return m_ClanMasterUserID; } set { m_ClanMasterUserID = value; } }
    public string MasterUserID { get { return m_ClanMasterUserID; } set { m_ClanMasterUserID = value; } }
    public string m_LeaderUserID { get { return m_ClanMasterUserID; } set { m_ClanMasterUserID = value; } }
    public string m_strCreateUserID { get { return m_ClanMasterUserID; } set { m_ClanMasterUserID = value; } }
    public string m_szManagerUserKey { get { return m_ClanMasterUserID; } set { m_ClanMasterUserID = value; } }
    public string clanOwnerUID { get { return m_ClanMasterUserID; } set { m_ClanMasterUserID = value; } }
    /// <summary>
    /// A numeric view of m_ClanMasterUserID: TryParse turns "1234" into 1234, while a non-numeric
    /// or null id reads as 0, and setting stores the number as text.
    /// </summary>
    public int m_nCreateUserId { get { int id; int.TryParse(m_ClanMasterUserID, out id); return id; } set { m_ClanMasterUserID = value.ToString(); } }
    /// <summary>
    /// ClanLevel through m_nClanType all alias m_ClanLevel, so m_nClanType shares the level value.
    /// </summary>
    public int ClanLevel { get { return m_ClanLevel; } set { m_ClanLevel = value; } }
    public int clanLevel { get { return m_ClanLevel; } set { m_ClanLevel = value; } }
    public int clanlvl { get { return m_ClanLevel; } set { m_ClanLevel = value; } }
    public int Level { get { return m_ClanLevel; } set { m_ClanLevel = value; } }
    public int m_ClanLegacyLevel { get { return m_ClanLevel; } set { m_ClanLevel = value; } }
    public int m_nClanType { get { return m_ClanLevel; } set { m_ClanLevel = value; } }
    /// <summary>
    /// These alias the current member count.
    /// </summary>
    public int MemberCount { get { return m_CurMemberCnt; } set { m_CurMemberCnt = value; } }
    public int membercount { get { return m_CurMemberCnt; } set { m_CurMemberCnt = value; } }
    public int memberCnt { get { return m_CurMemberCnt; } set { m_CurMemberCnt = value; } }
    public int m_ClanMemberCountValue { get { return m_CurMemberCnt; } set { m_CurMemberCnt = value; } }
    public int m_nCurMemberCount { get { return m_CurMemberCnt; } set { m_CurMemberCnt = value; } }
    public string m_ClanNotice { get { return m_Notice; } set { m_Notice = value; } }
    /// <summary>
    /// These four alias m_ClanSecurityCode, and AzitBattleSeason aliases m_CurSeasonIdx.
    /// </summary>
    public int SecurityCode { get { return m_ClanSecurityCode; } set { m_ClanSecurityCode = value; } }
    public int ClanIndex_security { get { return m_ClanSecurityCode; } set { m_ClanSecurityCode = value; } }
    public int clanSecurityCode { get { return m_ClanSecurityCode; } set { m_ClanSecurityCode = value; } }
    public int m_nSecurityCode { get { return m_ClanSecurityCode; } set { m_ClanSecurityCode = value; } }
    public int AzitBattleSeason { get { return m_CurSeasonIdx; } set { m_CurSeasonIdx = value; } }
    /// <summary>
    /// m_strIMGName reads and writes the CreateDate text, and needRubyCnt narrows
    /// MasterLastConnectTime to int, which wraps for values beyond int range.
    /// </summary>
    public string m_strIMGName { get { return CreateDate; } set { CreateDate = value; } }
    public int needRubyCnt { get { return (int)MasterLastConnectTime; } set { MasterLastConnectTime = value; } }
    public int AzitID { get { return m_AzitTableIndex; } set { m_AzitTableIndex = value; } }
    /// <summary>
    /// m_Score converts between long and the obscured m_TotalArenaPoint, and m_RankingIndex and
    /// m_ClanRank alias m_ArenaRank.
    /// </summary>
    public long m_Score { get { return m_TotalArenaPoint; } set { m_TotalArenaPoint = value; } }
    public int m_RankingIndex { get { return m_ArenaRank; } set { m_ArenaRank = value; } }
    public int m_ClanRank { get { return m_ArenaRank; } set { m_ArenaRank = value; } }
    /// <summary>
    /// There are three aliases each for the current and the full castle HP.
    /// </summary>
    public long leftHP { get { return m_CurHP; } set { m_CurHP = value; } }
    public long curcastlehp { get { return m_CurHP; } set { m_CurHP = value; } }
    public long m_LeftCastleSiegeHP { get { return m_CurHP; } set { m_CurHP = value; } }
    public long nMaxHp { get { return m_MaxHP; } set { m_MaxHP = value; } }
    public long maxcastlehp { get { return m_MaxHP; } set { m_MaxHP = value; } }
    public long m_MaxCastleSiegeHP { get { return m_MaxHP; } set { m_MaxHP = value; } }
    /// <summary>
    /// m_ServerNo maps to m_nServerIndex, not m_nServerNumber.
    /// </summary>
    public int m_ServerNo { get { return m_nServerIndex; } set { m_nServerIndex = value; } }
    /// <summary>
    /// Here clanIDX aliases UniqueIndex, while UserInfo.clanIDX aliases the clan index, so the same
    /// name means different fields in the two classes.
    /// </summary>
    public int clanIDX { get { return UniqueIndex; } set { UniqueIndex = value; } }
    public int UniqNo { get { return UniqueIndex; } set { UniqueIndex = value; } }
    public int townIDX { get { return AzitIndex; } set { AzitIndex = value; } }
    /// <summary>
    /// m_ClanUniqueIndex and m_Server5WinUniqueIndex both alias m_AzitBattleValue, and the last two
    /// properties alias m_AzitBattleSubValue.
    /// </summary>
    public int m_ClanUniqueIndex { get { return m_AzitBattleValue; } set { m_AzitBattleValue = value; } }
    public int m_Server5WinUniqueIndex { get { return m_AzitBattleValue; } set { m_AzitBattleValue = value; } }
    public int m_ClanZoneIndex { get { return m_AzitBattleSubValue; } set { m_AzitBattleSubValue = value; } }
    public int m_CurServer5WinMapNum { get { return m_AzitBattleSubValue; } set { m_AzitBattleSubValue = value; } }
}

/// <summary>
/// mnImages always starts with three null entries, while bsb stays null until something assigns an
/// array.
/// </summary>
public class MaintenanceStruct
{
    public int                mnMaintenance;
    public string             mnMsg;
    public string             [] mnImages = new string[3];
    /// <summary>
    /// The version number the server announces; above 7 the lobby asks for an update.
    /// </summary>
    public string             mnVersion;
    /// <summary>
    /// The maintenance text, one per language (indexed by m_LanguageIdx).
    /// </summary>
    public string             [] bsb;
}

/// <summary>
/// The component behind Main.st_UserData: it owns the local UserInfo and ClanData, the label-bound
/// currency counters and the raw server strings that InitServerData distributes.
/// </summary>
public class UserData : MonoBehaviour 
{
    /// <summary>
    /// Start creates each controller and binds it to its label, so values set in the Inspector are
    /// replaced and no controller exists before Start runs.
    /// </summary>
    public ValueController m_JewelController;

    public ValueController m_GoldController;
    public ValueController m_MedalController;
    public ValueController m_KryptonController;
    public ValueController m_RaidTicketController;
    public ValueController m_PasswordChestController;
    public ValueController m_InGamePlusGoldController;
    /// <summary>
    /// InGameSkillBtn.ClickBtn compares this against a boss's cost before allowing a MYUNIT click.
    /// </summary>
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

    /// <summary>
    /// A value of -1 means none; when a FirstLobbyTalk ends, it opens the character card for this
    /// index and puts it back to -1.
    /// </summary>
    public int                        m_SelectedGoblinIdx = -1;
    // The day of the daily login run that the lobby is still to show (DayRawardWindow; the login sets it), 0 none.
    public int                        m_LoginRewardDay;
    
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
    /// <summary>
    /// Indexes the per-language names in TalkTable.m_sName as well as the maintenance text array.
    /// </summary>
    public int                        m_LanguageIdx;

    public float                      m_fShortVer = 0;
    public int                        m_iUpdateVer = 0;
    public int                        m_iShortVerCode = 0;
    
    private float                     mAlertTimer;

    /// <summary>
    /// AddComponent runs for every controller first, and then InitGUI binds each to a label id. The
    /// id also picks the analytics event SetValue reports: 6141 counts as ruby, 6140 as gold, 6145
    /// as ticket, 6146 as PW chest and 6147 as enchant stone, while medal, krypton and the in-game
    /// counters are not reported.
    /// </summary>
    void Start()
    {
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

        // InitServerData parses m_SummonStoneString through this component, so it must run after
        // Start.
        m_SummonStoneManager            = gameObject.AddComponent<SummonStoneManager>();
    }

    public void SetUserNickName(string sName)
    {
        // Writes through Main.st_UserData, not necessarily this instance.
        Main.st_UserData.m_UserInfo.m_sNickName = sName;
    }

    /// <summary>
    /// Hands each cached server string to the object that parses it, so the strings must already be
    /// filled. Achievement states load before UpdateNoticeOnly so the notice reflects them, and the
    /// summon manager is initialised last with the stage and lobby unit indexes.
    /// </summary>
    public void InitServerData()
    {
        Main.st_AchievementListWindow.LoadDBAchievementState(m_AchievementServerString);
        Main.st_AchievementListWindow.LoadDBAchievementGetRewardState(m_AchievementGetRewardServerString);
        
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
        m_SummonStoneManager.LoadStatString(m_SummonStoneString);

        Main.st_SummonManager.InitServerData(m_StageIdx, m_LobbyUnitIdx);
    }

    /// <summary>
    /// Returns the VIP flag from m_UserInfo and nothing else.
    /// </summary>
    public bool isAdmin()
    {
        return m_UserInfo.m_bVIP;
    }

    /// <summary>
    /// The server chosen at login (0..4).
    /// </summary>
    public int                        m_ServerIndex;
    /// <summary>
    /// The pet taken into battle, a PetTable index; -1 for none.
    /// </summary>
    public int                        m_selectedPetIndex = -1;
    /// <summary>
    /// Hero slots bought beyond the base 200.
    /// </summary>
    public int                        bySlotCount;
    public float                      m_PetExp;
    /// <summary>
    /// Day of the week (0..6) whose day dungeon is open.
    /// </summary>
    public int                        curWeekIndex;
    /// <summary>
    /// Day dungeon boss scaling: the base multipliers, the clear count the server reports at each
    /// start, and the multipliers it gives (base + clears, base + clears / 2) with the boss damage.
    /// </summary>
    public int                        dayDungeonDClearCnt;
    public float                      dayDungeonHp = 1f;
    public float                      dayDungeonNeedHp = 1f;
    public float                      bossHp = 1f;
    public float                      bossNeedHp = 1f;
    public float                      bossDmg = 1f;
    public int                        m_CurRaidLevel;
    public int                        m_nFaceBookRubyState;

    /// <summary>
    /// These are shortcuts into m_UserInfo, and m_iRecoveryHP is the same value as
    /// UserInfo.CastleHP.
    /// </summary>
    public string m_UserID { get { return m_UserInfo.m_UserID; } set { m_UserInfo.m_UserID = value; } }
    public int m_UserIndex { get { return m_UserInfo.m_iUserIdx; } set { m_UserInfo.m_iUserIdx = value; } }
    public string m_NickName { get { return m_UserInfo.m_sNickName; } set { m_UserInfo.m_sNickName = value; } }
    public int myClanIndex { get { return m_UserInfo.m_iClanIdx; } set { m_UserInfo.m_iClanIdx = value; } }
    public int StageStartCounter { get { return m_UserInfo.m_iStageStartCnt; } set { m_UserInfo.m_iStageStartCnt = value; } }
    public long m_iRecoveryHP { get { return m_UserInfo.m_iHP; } set { m_UserInfo.m_iHP = value; } }
    // The made-items string EquipWindow gets back from makingitem is the artifact string the stages read.
    public string m_MakingInfo { get { return m_ArtifactString; } set { m_ArtifactString = value; } }
}
