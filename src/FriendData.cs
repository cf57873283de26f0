/// <summary>
/// Another player as the friend, clan, PvP, raid and log bridge lists show them (the player's own
/// row too). Every value has one field; the names the lists read it under are properties at the
/// end.
/// </summary>
public class FriendData
{
	// The player.
	public string	UserID;
	public string	NickName;
	public int		m_UserLevel;
	public string	comment;
	/// <summary>
	/// Last connection, unix seconds.
	/// </summary>
	public long		LastConnectTime;
	public int		m_TitleID;
	public int		m_AccessoryItemID;
	/// <summary>
	/// Highest stage the player has cleared.
	/// </summary>
	public int		m_nMapStage;

	// The player's clan.
	public string	ClanName;
	public int		ClanLevel;
	public string	m_Union;
	public string	ClanJoinDate;
	public int		AzitBattleSeason;
	public int		AzitBattleCount;
	public long		AzitBattlePoint;

	// Strength and records.
	public long		BattleRating;
	public long		matchmakingValue;
	public int		pvpWin;
	public int		pvpLose;
	public int		StraightVictories;
	/// <summary>
	/// When the player's coin PvP started, unix seconds.
	/// </summary>
	public long		LastCoinPVPStartTime;
	public long		TotalRaidDamage;
	public long		MaxRaidDamage;
	public int		TeamUnitingCnt;
	/// <summary>
	/// Players in the whole list, on the player's own row.
	/// </summary>
	public int		m_UserCnt;

	// The heroes.
	/// <summary>
	/// The deck's heroes: '|' between heroes, ',' between a hero's values (unique id, hero id,
	/// level, ...).
	/// </summary>
	public string	CharInfo;
	/// <summary>
	/// The deck order the heroes' slots are found by (BattleManager.GetSelectCurCharSortIndex).
	/// </summary>
	public string	CharSortInfo;
	/// <summary>
	/// The leader hero: its CharTable id (also the face shown for the player) and level.
	/// </summary>
	public int		MasterCharID;
	public int		MasterCharLevel;
	public int		uniqueActorID;
	public string	weaponIndex;
	public string	equipRunes;
	public string	cardBuffIndexs;
	public int		runeCurrentSocketCnt;
	public float	totalRuneSocketLevel;
	public float	magicForceGageCurrentTime;
	public int		maxMagicForceGage0;
	public int		maxMagicForceGage1;
	public int		currentRefreshAPCnt;
	public int		currentJewelCnt;
	public int		currentGoldCnt;
	/// <summary>
	/// What a raid party member brings besides its heroes: artifacts, pet and castle HP.
	/// </summary>
	public string	m_ArtifactString;
	public int		m_PetIndex;
	public float	m_MaxHP;

	/// <summary>
	/// The player's details, as far as the lists check they came in: there when the player is known.
	/// </summary>
	public FriendData m_pSimpleInfo { get { return string.IsNullOrEmpty(UserID) ? null : this; } }
	public FriendData selfClanInfo { get { return m_pSimpleInfo; } }
	public FriendData Userinfo { get { return m_pSimpleInfo; } }
	public FriendData m_FriendUser { get { return m_pSimpleInfo; } }

	public string userID { get { return UserID; } set { UserID = value; } }
	public string userid { get { return UserID; } set { UserID = value; } }
	public string m_UserID { get { return UserID; } set { UserID = value; } }
	public string m_UserId { get { return UserID; } set { UserID = value; } }
	public string m_UserNumber { get { return UserID; } set { UserID = value; } }
	public string nUserID { get { return UserID; } set { UserID = value; } }
	public string ownerID { get { return UserID; } set { UserID = value; } }
	public string m_nUserTableNum { get { return UserID; } set { UserID = value; } }
	public string publish_id { get { return UserID; } set { UserID = value; } }
	public string nickName { get { return NickName; } set { NickName = value; } }
	public string nickname { get { return NickName; } set { NickName = value; } }
	public string m_Nick { get { return NickName; } set { NickName = value; } }
	public string m_UserNick { get { return NickName; } set { NickName = value; } }
	public string strName { get { return NickName; } set { NickName = value; } }
	public string user_name { get { return NickName; } set { NickName = value; } }
	public string m_CharName { get { return NickName; } set { NickName = value; } }
	public string deckMasterCharName { get { return NickName; } set { NickName = value; } }
	public int level { get { return m_UserLevel; } set { m_UserLevel = value; } }
	public string textMessage { get { return comment; } set { comment = value; } }
	public long last_connect_dt { get { return LastConnectTime; } set { LastConnectTime = value; } }
	public int m_laststage { get { return m_nMapStage; } set { m_nMapStage = value; } }
	public string clan_nickname { get { return ClanName; } set { ClanName = value; } }
	public string m_Guildname { get { return ClanName; } set { ClanName = value; } }
	public int Level { get { return ClanLevel; } set { ClanLevel = value; } }
	public long BP { get { return BattleRating; } set { BattleRating = value; } }
	public long power { get { return BattleRating; } set { BattleRating = value; } }
	public long m_BattleRating { get { return BattleRating; } set { BattleRating = value; } }
	public long player_lv { get { return BattleRating; } set { BattleRating = value; } }
	public long BPWeekMax { get { return matchmakingValue; } set { matchmakingValue = value; } }
	public int m_PlayerWinCnt { get { return pvpWin; } set { pvpWin = value; } }
	public int m_PlayerLoseCnt { get { return pvpLose; } set { pvpLose = value; } }
	public string frdchar { get { return CharInfo; } set { CharInfo = value; } }
	public string deckinfo { get { return CharInfo; } set { CharInfo = value; } }
	public string party_char_index_list { get { return CharInfo; } set { CharInfo = value; } }
	public string m_sCurCharInfo { get { return CharInfo; } set { CharInfo = value; } }
	public string m_Chars { get { return CharInfo; } set { CharInfo = value; } }
	public string uniqueCardIDs { get { return CharInfo; } set { CharInfo = value; } }
	public string deck_sort_no { get { return CharSortInfo; } set { CharSortInfo = value; } }
	public string deckGrid { get { return CharSortInfo; } set { CharSortInfo = value; } }
	public string m_iDeckInfo { get { return CharSortInfo; } set { CharSortInfo = value; } }
	public string m_CharUniqueNumberArray { get { return CharSortInfo; } set { CharSortInfo = value; } }
	public string cardActorIDs { get { return CharSortInfo; } set { CharSortInfo = value; } }
	public int deckMasterCharID { get { return MasterCharID; } set { MasterCharID = value; } }
	public int party_point { get { return MasterCharID; } set { MasterCharID = value; } }
	public string actorID { get { return MasterCharID.ToString(); } set { int.TryParse(value, out MasterCharID); } }
	public int deckMasterCharLevel { get { return MasterCharLevel; } set { MasterCharLevel = value; } }
	public string guild_name { get { return m_ArtifactString; } set { m_ArtifactString = value; } }
	public int tier_lv { get { return m_PetIndex; } set { m_PetIndex = value; } }
	public float representation_unit_no { get { return m_MaxHP; } set { m_MaxHP = value; } }
}
