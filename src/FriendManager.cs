using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The player's friends as the server keeps them: the friend list, adding, asking and removing
/// friends, and the details of other players the clan windows ask for.
/// Every player record the server sends (friends, friend requests, clan members, PvP seat holders)
/// has one layout, read by ParseFriendData: the 21 fields of searchfriend ([0] user id [1] nickname
/// [2] level [3] leader hero id [4] gauge time [5] PvP wins [6] PvP losses [7] matchmaking value
/// [8] rune sockets [9] unique actor id [10] weapon index [11] refresh count [12] jewels [13] gold
/// [14] deck order [15] deck heroes [16] gauge max 0 [17] gauge max 1 [18] rune socket level
/// [19] equipped runes [20] card buffs), then [21] message [22] last connection (unix seconds)
/// [23] clan name [24] clan level [25] battle rating [26] leader hero level [27] highest stage
/// cleared [28] clan join date [29] azit battle season [30] azit battle count [31] azit battle
/// points [32] raid damage total [33] best raid damage [34] artifact string [35] pet index
/// [36] castle HP.
/// </summary>
public class FriendManager : MonoBehaviour
{
	public List<FriendData> m_FriendList = new List<FriendData>();

	/// <summary>
	/// Players on the server, and how many friends one may have.
	/// </summary>
	public int m_TotalPlayerCnt = 0;
	public int m_ServerFriendMaxCnt = 0;

	public bool isFriend(string userID)
	{
		for (int i = 0; i < m_FriendList.Count; ++i)
		{
			if (m_FriendList[i] != null && m_FriendList[i].UserID == userID)
				return true;
		}
		return false;
	}

	/// <summary>
	/// How long ago a player last connected, from unix seconds: minutes under an hour, then hours,
	/// then days; empty when the record carries no time (0, as the search results' 21 fields).
	/// </summary>
	public string GetLastConnectTimeString(long lastConnectTime)
	{
		if (lastConnectTime <= 0)
			return string.Empty;

		long elapsed = (long)Main.m_CurrentServerTime - lastConnectTime;
		if (elapsed < 0)
			elapsed = 0;

		long minutes = elapsed / 60;
		if (minutes < 60)
			return string.Format(ErrorList.GetErrorText(208), minutes);

		long hours = minutes / 60;
		if (hours < 24)
			return string.Format("{0}h", hours);

		return string.Format("{0}d", hours / 24);
	}

	/// <summary>
	/// Reads one player record (see the class summary) starting at field start.
	/// </summary>
	public FriendData ParseFriendData(string[] field, int start)
	{
		CultureInfo inv = CultureInfo.InvariantCulture;
		int c = start;
		FriendData data = new FriendData();
		data.userID = field[c++];
		data.nickName = field[c++];
		data.level = int.Parse(field[c++]);
		data.actorID = field[c++];
		data.magicForceGageCurrentTime = float.Parse(field[c++], inv);
		data.pvpWin = int.Parse(field[c++]);
		data.pvpLose = int.Parse(field[c++]);
		data.matchmakingValue = long.Parse(field[c++]);
		data.runeCurrentSocketCnt = int.Parse(field[c++]);
		data.uniqueActorID = int.Parse(field[c++]);
		data.weaponIndex = field[c++];
		data.currentRefreshAPCnt = int.Parse(field[c++]);
		data.currentJewelCnt = int.Parse(field[c++]);
		data.currentGoldCnt = int.Parse(field[c++]);
		data.cardActorIDs = field[c++];
		data.uniqueCardIDs = field[c++];
		data.maxMagicForceGage0 = int.Parse(field[c++]);
		data.maxMagicForceGage1 = int.Parse(field[c++]);
		data.totalRuneSocketLevel = float.Parse(field[c++], inv);
		data.equipRunes = field[c++];
		data.cardBuffIndexs = field[c++];

		data.comment = field[c++];
		data.LastConnectTime = long.Parse(field[c++]);
		data.ClanName = field[c++];
		data.ClanLevel = int.Parse(field[c++]);
		data.BattleRating = long.Parse(field[c++]);
		data.MasterCharLevel = int.Parse(field[c++]);
		data.m_nMapStage = int.Parse(field[c++]);
		data.ClanJoinDate = field[c++];
		data.AzitBattleSeason = int.Parse(field[c++]);
		data.AzitBattleCount = int.Parse(field[c++]);
		data.AzitBattlePoint = long.Parse(field[c++]);
		data.TotalRaidDamage = long.Parse(field[c++]);
		data.MaxRaidDamage = long.Parse(field[c++]);
		data.m_ArtifactString = field[c++];
		data.m_PetIndex = int.Parse(field[c++]);
		data.m_MaxHP = float.Parse(field[c++], inv);
		return data;
	}

	/// <summary>
	/// The four heroes of a player's deck, in deck order (null where a place is empty): CharInfo
	/// holds the heroes ("uniqueIndex,charIndex,exp,grade,4 buff types,4 buff values,5 runes,
	/// special weapon,costume,passive|" each) and CharSortInfo their places.
	/// </summary>
	public CharInvenData[] GetDeckChars(FriendData data)
	{
		CharInvenData[] chars = new CharInvenData[4];
		if (data == null || string.IsNullOrEmpty(data.CharInfo))
			return chars;

		string[] heroes = data.CharInfo.Split('|');
		for (int i = 0; i < heroes.Length; i++)
		{
			if (heroes[i].Length <= 1)
				continue;

			string[] f = heroes[i].Split(',');
			CharInvenData cid = new CharInvenData();
			cid.uniqueIndex = int.Parse(f[0]);
			cid.charIndex = int.Parse(f[1]);
			cid.charTable = Main.st_GameTableManager.Find_CHT_Table((int)cid.charIndex);
			cid.exp = int.Parse(f[2]);
			cid.grade = int.Parse(f[3]);
			if (f.Length > 19)
			{
				for (int j = 0; j < 4; j++)
				{
					cid.BuffTypes[j] = int.Parse(f[4 + j]);
					cid.BuffValues[j] = int.Parse(f[8 + j]);
				}
				for (int j = 0; j < 5; j++)
				{
					cid.RuneIds[j] = int.Parse(f[12 + j]);
				}
				cid.SpecialWeaponId = int.Parse(f[17]);
				cid.costumeId = int.Parse(f[18]);
				cid.PassiveId = int.Parse(f[19]);
			}

			int place = i;
			if (!string.IsNullOrEmpty(data.CharSortInfo))
				place = Main.st_BattleManager.GetSelectCurCharSortIndex((int)cid.uniqueIndex, data.CharSortInfo);
			if (place >= 0 && place < 4)
				chars[place] = cid;
		}
		return chars;
	}

	Dictionary<string, string> NewRequest(string select)
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", select);
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		return postData;
	}

	static string[][] SplitRecords(string value)
	{
		string[] records = value.Split('&');
		string[][] fields = new string[records.Length][];
		for (int i = 0; i < records.Length; i++)
		{
			fields[i] = records[i].Split('`');
		}
		return fields;
	}

	/// <summary>
	/// Fetches the friend list; the friend windows that are open redraw when it arrives.
	/// </summary>
	public IEnumerator GetFriendServerInfo()
	{
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, NewRequest("getfriendlist")));
	}

	/// <summary>
	/// "1": record 0 is [0] players on the server [1] most friends allowed; every later record is
	/// one friend.
	/// </summary>
	public string RES_getfriendlist(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			{
				string[][] recs = SplitRecords(value);
				m_FriendList.Clear();
				for (int i = 0; i < recs.Length - 1; i++)
				{
					if (i == 0)
					{
						m_TotalPlayerCnt = int.Parse(recs[i][0]);
						m_ServerFriendMaxCnt = int.Parse(recs[i][1]);
					}
					else
					{
						m_FriendList.Add(ParseFriendData(recs[i], 0));
					}
				}
				UpdateFriendWindows();
			}
			break;
		}
		return code;
	}

	void UpdateFriendWindows()
	{
		if (Main.st_FriendListWindow.m_isVisible)
			Main.st_FriendListWindow.UpdateWindow();
		if (Main.st_RaidFriendListWindow.m_isVisible)
			Main.st_RaidFriendListWindow.UpdateWindow();
		if (Main.st_OtherFriendListWindow.m_isVisible)
			Main.st_OtherFriendListWindow.UpdateWindow();
		if (Main.st_SearchFriendListWindow.m_isVisible)
			Main.st_SearchFriendListWindow.UpdateWindow();
	}

	/// <summary>
	/// Makes a player a friend at once (accepting their request, or from a ranking list).
	/// </summary>
	public IEnumerator REQ_AddFriend(string friendUserID)
	{
		Dictionary<string, string> postData = NewRequest("addfriend");
		postData.Add("FriendUserID", friendUserID);
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": one record, the new friend. "2": already a friend. "3": the friend list is full.
	/// </summary>
	public string RES_addfriend(string code, string value)
	{
		switch (code)
		{
		case "0":
		case "2":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "3":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(135));
			break;
		case "1":
			{
				string[][] recs = SplitRecords(value);
				for (int i = 0; i < recs.Length - 1; i++)
				{
					FriendData friend = ParseFriendData(recs[i], 0);
					if (!isFriend(friend.UserID))
						m_FriendList.Add(friend);

					Main.st_OtherFriendManager.m_OtherFriendList.RemoveAll(f => f != null && f.UserID == friend.UserID);
					Main.st_SearchFriendListWindow.RemoveList(friend.UserID);
				}
				UpdateFriendWindows();
			}
			break;
		}
		return code;
	}

	/// <summary>
	/// Asks a player to become a friend; the request shows in their friend requests.
	/// </summary>
	public IEnumerator REQ_RequestFriend(string friendUserID)
	{
		Dictionary<string, string> postData = NewRequest("requestfriend");
		postData.Add("FriendUserID", friendUserID);
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": [0] the player asked. "2": already a friend or already asked.
	/// </summary>
	public string RES_requestfriend(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "2":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(113));
			break;
		case "1":
			{
				string[][] recs = SplitRecords(value);
				for (int i = 0; i < recs.Length - 1; i++)
				{
					Main.st_SearchFriendListWindow.RemoveList(recs[i][0]);
				}
				if (Main.st_SearchFriendListWindow.m_isVisible)
					Main.st_SearchFriendListWindow.UpdateWindow();
			}
			break;
		}
		return code;
	}

	public IEnumerator REQ_RemoveFriend(string friendUserID)
	{
		Dictionary<string, string> postData = NewRequest("removefriend");
		postData.Add("FriendUserID", friendUserID);
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": [0] the player removed.
	/// </summary>
	public string RES_removefriend(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			{
				string[][] recs = SplitRecords(value);
				for (int i = 0; i < recs.Length - 1; i++)
				{
					string removed = recs[i][0];
					m_FriendList.RemoveAll(f => f != null && f.UserID == removed);
				}
				UpdateFriendWindows();
			}
			break;
		}
		return code;
	}

	/// <summary>
	/// The details of other players of the player's clan: one member (userID), or with an empty id
	/// every member (ClanMember) or every player asking to join (ClanWantJoinUser).
	/// </summary>
	public IEnumerator REQ_OtherUserInfo(string userID, FriendType type)
	{
		Dictionary<string, string> postData = NewRequest("otheruserinfo");
		postData.Add("OtherUserID", userID);
		postData.Add("FriendType", ((int)type).ToString());
		postData.Add("ClanIndex", Main.st_UserData.m_UserInfo.m_iClanIdx.ToString());
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": record 0 is [0] the FriendType asked for; every later record is one player, handed to
	/// the clan member list or the join request list.
	/// </summary>
	public string RES_otheruserinfo(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			{
				string[][] recs = SplitRecords(value);
				if (recs.Length < 2)
					break;

				FriendType type = (FriendType)int.Parse(recs[0][0]);
				for (int i = 1; i < recs.Length - 1; i++)
				{
					FriendData data = ParseFriendData(recs[i], 0);
					if (type == FriendType.ClanMember)
						Main.st_Clan_Member_Window.AddMemberInfo(data);
					else
						Main.st_Clan_ClanMaster_Window.AddWantJoinUserInfo(data);
				}

				if (type == FriendType.ClanMember)
					Main.st_Clan_Member_Window.UpdateWindow();
				else
					Main.st_Clan_ClanMaster_Window.UpdateWindow();
			}
			break;
		}
		return code;
	}
}
