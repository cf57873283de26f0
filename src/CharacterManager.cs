using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The player's heroes: the inventory from the server, the four heroes selected for battle, the
/// saved decks (four hero unique indexes each), the album of heroes ever owned, and the level, exp
/// and battle values the windows show.
/// </summary>
public class CharacterManager : MonoBehaviour
{
	// Deck indexes: 0 to 19 one per stage type, 20 to 35 the decks the player saves in the inn,
	// 40 + WORLD_MAP_ID one per world map.
	private const int MAX_DECK_CNT = 100;
	private const int DECK_CHAR_CNT = 4;
	private const int WORLD_MAP_DECK_START = 40;

	public List<CharInvenData> m_CharInven = new List<CharInvenData>();

	// The four heroes that go into battle, slot 0 to 3; null marks an empty slot.
	public CharInvenData[] m_MYChars = new CharInvenData[DECK_CHAR_CNT];

	public int m_CurSelectedDeckIndex = 20;

	// Unique indexes of every deck's heroes, at deckIndex * 4 + slot; -1 marks an empty slot.
	public ObscuredInt[] m_CurDeckCharUniqueIndex20 = new ObscuredInt[MAX_DECK_CNT * DECK_CHAR_CNT];

	// MIX index of the costume the princess wears.
	public int dbPrincessCustume = -1;

	public int m_iFaceID = -1;

	void Awake()
	{
		for (int i = 0; i < m_CurDeckCharUniqueIndex20.Length; i++)
		{
			m_CurDeckCharUniqueIndex20[i] = -1;
		}
	}

	#region Inventory
	public CharInvenData FindInvenChar(int uniqueIndex)
	{
		for (int i = 0; i < m_CharInven.Count; i++)
		{
			if ((int)m_CharInven[i].uniqueIndex == uniqueIndex)
			{
				return m_CharInven[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Adds a hero the server gave; its table row is looked up when the caller has set only the
	/// character index. The lobby shows the new hero count.
	/// </summary>
	public void AddInvenChar(CharInvenData data)
	{
		if (data.charTable == null)
		{
			data.charTable = Main.st_GameTableManager.Find_CHT_Table((int)data.charIndex);
		}
		m_CharInven.Add(data);
		Main.st_LobbyWindowManager.UpdateHeroCntLabel();
	}

	/// <summary>
	/// Removes the heroes consumed as material, given as a comma list of unique indexes
	/// ("12,34"); an empty string removes none. The lobby shows the new hero count.
	/// </summary>
	public void RemoveResourceChar(string uniqueIndexList)
	{
		string[] splits = uniqueIndexList.Split(',');
		for (int i = 0; i < splits.Length; i++)
		{
			if (splits[i] == string.Empty)
			{
				continue;
			}
			CharInvenData data = FindInvenChar(int.Parse(splits[i]));
			if (data != null)
			{
				m_CharInven.Remove(data);
			}
		}
		Main.st_LobbyWindowManager.UpdateHeroCntLabel();
	}

	public void UpdateExpInvenChar(int uniqueIndex, int exp)
	{
		CharInvenData data = FindInvenChar(uniqueIndex);
		if (data != null)
		{
			data.exp = exp;
		}
	}

	public void UpdateGradeInvenChar(int uniqueIndex, int grade)
	{
		CharInvenData data = FindInvenChar(uniqueIndex);
		if (data != null)
		{
			data.grade = grade;
		}
	}

	/// <summary>
	/// A default grade up turns the hero into another table row, starting again at the given grade.
	/// </summary>
	public void UpdateCharIndexInvenChar(int uniqueIndex, int charIndex, int grade)
	{
		CharInvenData data = FindInvenChar(uniqueIndex);
		if (data != null)
		{
			data.charIndex = charIndex;
			data.charTable = Main.st_GameTableManager.Find_CHT_Table(charIndex);
			data.grade = grade;
		}
	}

	public void UpdateBuffInvenChar(int uniqueIndex, ObscuredInt[] buffTypes, ObscuredInt[] buffValues)
	{
		CharInvenData data = FindInvenChar(uniqueIndex);
		if (data == null)
		{
			return;
		}
		for (int i = 0; i < data.BuffTypes.Length && i < buffTypes.Length; i++)
		{
			data.BuffTypes[i] = buffTypes[i];
		}
		for (int i = 0; i < data.BuffValues.Length && i < buffValues.Length; i++)
		{
			data.BuffValues[i] = buffValues[i];
		}
	}

	/// <summary>
	/// Gives the stage's exp to each selected hero; a hero stops at the last exp of its grade.
	/// </summary>
	public void AddExpCurSelectedChars(int exp)
	{
		for (int i = 0; i < m_MYChars.Length; i++)
		{
			CharInvenData data = m_MYChars[i];
			if (data == null)
			{
				continue;
			}
			int newExp = (int)data.exp + exp;
			int maxExp = GetThisGardeMaxExp((int)data.grade);
			if (newExp > maxExp)
			{
				newExp = maxExp;
			}
			data.exp = newExp;
		}
	}

	#endregion

	#region Album
	/// <summary>
	/// Marks the hero's table row as collected (CharTable.mainCharacter, read by the collection).
	/// </summary>
	public void UpdateCharAlbum(int charIndex)
	{
		CharTable table = Main.st_GameTableManager.Find_CHT_Table(charIndex);
		if (table != null)
		{
			table.mainCharacter = 1;
		}
	}

	/// <summary>
	/// The album string from login: the CHAR_INDEX of every hero ever owned, comma separated.
	/// </summary>
	public void LoadCharAlbumString(string albumString)
	{
		if (string.IsNullOrEmpty(albumString))
		{
			return;
		}
		string[] splits = albumString.Split(',');
		for (int i = 0; i < splits.Length; i++)
		{
			if (splits[i] != string.Empty)
			{
				UpdateCharAlbum(int.Parse(splits[i]));
			}
		}
	}
	#endregion

	#region Selected heroes and decks
	public CharInvenData GetCharacter(int slot)
	{
		return m_MYChars[slot];
	}

	/// <summary>
	/// Puts a hero (or null) into a battle slot; with isUpdateDeck the current deck keeps the new
	/// line-up.
	/// </summary>
	public void SetCharacter(int slot, CharInvenData data, bool isUpdateDeck)
	{
		m_MYChars[slot] = data;
		if (isUpdateDeck)
		{
			SaveCurDeck();
		}
	}

	/// <summary>
	/// Like SetCharacter, but a hero already in another slot moves: that slot gets the hero the
	/// target slot held.
	/// </summary>
	public void SetCharacterEx(int slot, CharInvenData data, bool isUpdateDeck)
	{
		if (data != null)
		{
			for (int i = 0; i < m_MYChars.Length; i++)
			{
				if (i != slot && m_MYChars[i] == data)
				{
					m_MYChars[i] = m_MYChars[slot];
				}
			}
		}
		SetCharacter(slot, data, isUpdateDeck);
		// The inn's party slots show the new line-up at once: its next pick reads them back.
		Main.st_INNWindowManager.UpdateCharSlot();
	}

	public bool isExistSelectedChar(int uniqueIndex)
	{
		for (int i = 0; i < m_MYChars.Length; i++)
		{
			if (m_MYChars[i] != null && (int)m_MYChars[i].uniqueIndex == uniqueIndex)
			{
				return true;
			}
		}
		return false;
	}

	public CharInvenData GetArmyTypeCharInMyChars(ArmyType armyType)
	{
		for (int i = 0; i < m_MYChars.Length; i++)
		{
			if (m_MYChars[i] != null && (ArmyType)(int)m_MYChars[i].charTable.Army == armyType)
			{
				return m_MYChars[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Makes the deck current and puts its heroes into the battle slots. A deck never saved (all
	/// slots -1) keeps the current line-up, which then becomes that deck when it is saved.
	/// </summary>
	public void LoadDeckSetting(int deckIndex)
	{
		m_CurSelectedDeckIndex = deckIndex;

		int start = deckIndex * DECK_CHAR_CNT;
		bool isEmptyDeck = true;
		for (int i = 0; i < DECK_CHAR_CNT; i++)
		{
			if ((int)m_CurDeckCharUniqueIndex20[start + i] != -1)
			{
				isEmptyDeck = false;
			}
		}
		if (isEmptyDeck)
		{
			return;
		}

		for (int i = 0; i < DECK_CHAR_CNT; i++)
		{
			m_MYChars[i] = FindInvenChar((int)m_CurDeckCharUniqueIndex20[start + i]);
		}
		// A deck chosen in the inn shows its line-up in the inn's party slots.
		if (Main.st_INNWindowManager.m_isVisible)
		{
			Main.st_INNWindowManager.UpdateCharSlot();
		}
	}

	/// <summary>
	/// A normal stage uses the deck of the world map of the stage the deck window opens for (as
	/// StageResultWindow saves it); every other stage type has its own deck.
	/// </summary>
	public void LoadDeckStageTypeAndSubType(StageType stageType, int subType)
	{
		if (stageType == StageType.Normal)
		{
			LoadDeckSetting(WORLD_MAP_DECK_START + Main.st_DeckWindowManager.m_OpenedSST.WORLD_MAP_ID);
		}
		else
		{
			LoadDeckSetting((int)stageType + subType);
		}
	}

	private void SaveCurDeck()
	{
		int start = m_CurSelectedDeckIndex * DECK_CHAR_CNT;
		for (int i = 0; i < DECK_CHAR_CNT; i++)
		{
			m_CurDeckCharUniqueIndex20[start + i] = GetSlotUniqueIndex(i);
		}
	}

	private int GetSlotUniqueIndex(int slot)
	{
		if (m_MYChars[slot] == null)
		{
			return -1;
		}
		return (int)m_MYChars[slot].uniqueIndex;
	}

	/// <summary>
	/// The battle slots' unique indexes in slot order, -1 for an empty slot ("12,-1,34,56"); the
	/// position in this list is the hero's place (BattleManager.GetSelectCurCharSortIndex).
	/// </summary>
	public string GetCurSelectedCharString()
	{
		string text = string.Empty;
		for (int i = 0; i < DECK_CHAR_CNT; i++)
		{
			text += GetSlotUniqueIndex(i).ToString();
			if (i != DECK_CHAR_CNT - 1)
			{
				text += ",";
			}
		}
		return text;
	}

	/// <summary>
	/// The line-up saved as deck m_CurSelectedDeckIndex, in the same form as the selected heroes.
	/// </summary>
	public string GetCurDeckString()
	{
		return GetCurSelectedCharString();
	}

	public string GetCurPetDeckString()
	{
		return Main.st_UserData.m_selectedPetIndex.ToString();
	}

	/// <summary>
	/// The selected heroes for other players to see (friend list, deck notices): one entry per hero
	/// ended by '|', fields comma separated, read back by FriendListSlot and DeckNoticeLine.
	/// </summary>
	public string GetChar4Infos()
	{
		string text = string.Empty;
		for (int i = 0; i < DECK_CHAR_CNT; i++)
		{
			CharInvenData data = m_MYChars[i];
			if (data == null)
			{
				continue;
			}
			text += string.Format("{0},{1},{2},{3}", (int)data.uniqueIndex, (int)data.charIndex, (int)data.exp, (int)data.grade);
			for (int j = 0; j < 4; j++)
			{
				text += "," + (int)data.BuffTypes[j];
			}
			for (int j = 0; j < 4; j++)
			{
				text += "," + (int)data.BuffValues[j];
			}
			for (int j = 0; j < 5; j++)
			{
				text += "," + (int)data.RuneIds[j];
			}
			text += string.Format(",{0},{1},{2}|", (int)data.SpecialWeaponId, (int)data.costumeId, (int)data.PassiveId);
		}
		return text;
	}

	/// <summary>
	/// The selected heroes saved on the server (the ChangeSelectedCharString last sent), read after
	/// the inventory has arrived.
	/// </summary>
	public void LoadCurSelectedCharStateString(string selectedCharString)
	{
		if (string.IsNullOrEmpty(selectedCharString))
		{
			return;
		}
		string[] splits = selectedCharString.Split(',');
		for (int i = 0; i < DECK_CHAR_CNT && i < splits.Length; i++)
		{
			m_MYChars[i] = null;
			if (splits[i] != string.Empty)
			{
				m_MYChars[i] = FindInvenChar(int.Parse(splits[i]));
			}
		}
	}
	#endregion

	#region Level and exp
	/// <summary>
	/// Level rows are read in sheet order. A level starts once the MAX_EXP of every lower level is
	/// reached, so with MAX_EXP 100, 200, 300 the exp 0-99 is level 1, 100-299 level 2 and 300 or
	/// more level 3. Returns the row of the level and the exp at which it starts.
	/// </summary>
	private CharLevelTable GetLevelTable(int exp, out int levelStartExp)
	{
		CharLevelTable result = null;
		int startExp = 0;
		levelStartExp = 0;
		CharLevelTable[] rows = Main.st_GameTableManager.m_LVT;
		for (int i = 0; i < rows.Length; i++)
		{
			if (rows[i] == null)
			{
				continue;
			}
			if (exp < startExp)
			{
				break;
			}
			result = rows[i];
			levelStartExp = startExp;
			startExp += rows[i].MAX_EXP;
		}
		return result;
	}

	public int GetLevel(int exp)
	{
		int levelStartExp;
		CharLevelTable table = GetLevelTable(exp, out levelStartExp);
		if (table == null)
		{
			return 1;
		}
		return table.CHAR_LEVEL;
	}

	/// <summary>
	/// Ten levels per grade: the level table row of a grade's top level is grade * 10 (as
	/// CharUpGradeWindow reads a max-level material's row).
	/// </summary>
	public int GetMaxLevel(int grade)
	{
		return grade * 10;
	}

	public bool isMaxLevel(CharInvenData data)
	{
		return GetLevel((int)data.exp) >= GetMaxLevel((int)data.grade);
	}

	/// <summary>
	/// The exp at which the grade's top level starts; a hero of that grade gains no exp past it.
	/// </summary>
	public int GetThisGardeMaxExp(int grade)
	{
		int maxLevel = GetMaxLevel(grade);
		int startExp = 0;
		int result = 0;
		CharLevelTable[] rows = Main.st_GameTableManager.m_LVT;
		for (int i = 0; i < rows.Length; i++)
		{
			if (rows[i] == null)
			{
				continue;
			}
			result = startExp;
			if (rows[i].CHAR_LEVEL >= maxLevel)
			{
				break;
			}
			startExp += rows[i].MAX_EXP;
		}
		return result;
	}

	/// <summary>
	/// Progress within the current level, e.g. 150 exp in a level starting at 100 that needs 200
	/// gives 0.25.
	/// </summary>
	public float GetExpGauge(int exp)
	{
		int levelStartExp;
		CharLevelTable table = GetLevelTable(exp, out levelStartExp);
		if (table == null)
		{
			return 0f;
		}
		return (float)(exp - levelStartExp) / table.MAX_EXP;
	}

	public int GetCurLevelExpValue(int exp)
	{
		int levelStartExp;
		CharLevelTable table = GetLevelTable(exp, out levelStartExp);
		if (table == null)
		{
			return 0;
		}
		return exp - levelStartExp;
	}

	public int GetCurLevelMaxExpValue(int exp)
	{
		int levelStartExp;
		CharLevelTable table = GetLevelTable(exp, out levelStartExp);
		if (table == null)
		{
			return 0;
		}
		return table.MAX_EXP;
	}

	/// <summary>
	/// Whole-number average level of the selected heroes, 0 with none selected.
	/// </summary>
	public int GetCharAverageLevel()
	{
		int sum = 0;
		int count = 0;
		for (int i = 0; i < m_MYChars.Length; i++)
		{
			if (m_MYChars[i] != null)
			{
				sum += GetLevel((int)m_MYChars[i].exp);
				count++;
			}
		}
		if (count == 0)
		{
			return 0;
		}
		return sum / count;
	}
	#endregion

	#region Attack, HP and battle points
	/// <summary>
	/// The hero table's ATK raised by the level row's PERM_INCREASE, a per-mille increase: 100 ATK
	/// at a row of 500 gives 150. CharStateValue multiplies it by the class factor.
	/// </summary>
	public float GetLevelAttackStr(CharInvenData data)
	{
		return data.charTable.ATK * GetLevelIncreaseRate(data);
	}

	/// <summary>
	/// The hero table's HP raised by the level row's PERM_INCREASE, as GetLevelAttackStr.
	/// </summary>
	public float GetLevelHP(CharInvenData data)
	{
		return data.charTable.HP * GetLevelIncreaseRate(data);
	}

	private float GetLevelIncreaseRate(CharInvenData data)
	{
		int levelStartExp;
		CharLevelTable table = GetLevelTable((int)data.exp, out levelStartExp);
		if (table == null)
		{
			return 1f;
		}
		return 1f + table.PERM_INCREASE / 1000f;
	}

	/// <summary>
	/// isBase gives the attack from level and class only (CharStateValue.BaseAttack); otherwise the
	/// attack with enchant options, runes, special weapon and passives added (CharStateValue.Attack).
	/// </summary>
	public float GetAttackPoint(CharInvenData data, bool isBase)
	{
		CharStateValue stateValue = new CharStateValue();
		stateValue.SetDefaultState(data, true, 0, false);
		if (isBase)
		{
			return (float)stateValue.BaseAttack;
		}
		return (float)stateValue.Attack;
	}

	/// <summary>
	/// A hero's battle point: its final attack plus its final max HP.
	/// </summary>
	public float GetBattlePoint(CharInvenData data)
	{
		CharStateValue stateValue = new CharStateValue();
		stateValue.SetDefaultState(data, true, 0, false);
		return (float)stateValue.Attack + (float)(double)stateValue.MaxHP;
	}

	/// <summary>
	/// The player's battle rating: the sum of the selected heroes' battle points, shown in the lobby.
	/// </summary>
	public void UpdateMyBattleRating()
	{
		long rating = 0;
		for (int i = 0; i < m_MYChars.Length; i++)
		{
			if (m_MYChars[i] != null)
			{
				rating += (long)GetBattlePoint(m_MYChars[i]);
			}
		}
		Main.st_UserData.m_UserInfo.m_iBattlePower = rating;
		Main.st_LobbyWindowManager.m_BattleRatingLabel.text = string.Format(ErrorList.GetErrorText(221), rating);
	}
	#endregion

	/// <summary>
	/// Puts the hero's special weapon model, when it has one, on the hero's model.
	/// </summary>
	public void SetWeaponImg(GameObject charObj, CharInvenData data)
	{
		SpecialWeaponTable weaponTable = Main.st_GameTableManager.Find_SWT_Table((int)data.SpecialWeaponId);
		if (weaponTable == null || string.IsNullOrEmpty(weaponTable.MODEL_NAME))
		{
			return;
		}
		GameObject weaponObj = (GameObject)Instantiate(Resources.Load(weaponTable.MODEL_NAME));
		Transform tr = weaponObj.transform;
		tr.parent = charObj.transform;
		tr.localPosition = Vector3.zero;
		tr.localRotation = Quaternion.identity;
		tr.localScale = Vector3.one;
		weaponObj.layer = charObj.layer;
	}

	#region Server
	public IEnumerator REQ_GetCharInven()
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "getcharinven");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// select=getcharinven UserID. "1": record 0 is [0] current deck index, [1] the saved decks
	/// ("deckIndex,u0,u1,u2,u3|" each), [2] the princess costume MIX index; every later record is
	/// one hero: [0] unique index [1] CHAR_INDEX [2] exp [3] grade [4] buff types (4, comma list)
	/// [5] buff values (4) [6] rune ids (5, -2 locked, -1 empty) [7] special weapon id [8] passive id
	/// [9] costume id [10] not read [11] lock/store state [12] skill level. The answer ends with '&'.
	/// </summary>
	public string RES_GetCharInven(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			{
				string[] records = value.Split('&');
				string[][] fields = new string[records.Length][];
				for (int i = 0; i < records.Length; i++)
				{
					fields[i] = records[i].Split('`');
				}

				m_CharInven.Clear();
				for (int i = 0; i < m_MYChars.Length; i++)
				{
					m_MYChars[i] = null;
				}

				for (int i = 1; i < fields.Length - 1; i++)
				{
					m_CharInven.Add(ParseInvenChar(fields[i]));
				}

				if (fields.Length > 1)
				{
					m_CurSelectedDeckIndex = int.Parse(fields[0][0]);
					LoadDeckString(fields[0][1]);
					dbPrincessCustume = int.Parse(fields[0][2]);
				}
			}
			break;
		}
		return code;
	}

	private CharInvenData ParseInvenChar(string[] field)
	{
		CharInvenData data = new CharInvenData();
		data.uniqueIndex = int.Parse(field[0]);
		data.charIndex = int.Parse(field[1]);
		data.charTable = Main.st_GameTableManager.Find_CHT_Table((int)data.charIndex);
		data.exp = int.Parse(field[2]);
		data.grade = int.Parse(field[3]);
		ParseList(data.BuffTypes, field[4]);
		ParseList(data.BuffValues, field[5]);
		ParseList(data.RuneIds, field[6]);
		data.SpecialWeaponId = int.Parse(field[7]);
		data.PassiveId = int.Parse(field[8]);
		data.costumeId = int.Parse(field[9]);
		data.byState = int.Parse(field[11]);
		data.m_iSkillLevel = int.Parse(field[12]);
		return data;
	}

	private void ParseList(ObscuredInt[] outArray, string listString)
	{
		ObscuredInt[] values = null;
		Main.st_GameTableManager.DotSplit2(ref values, listString);
		for (int i = 0; i < outArray.Length && i < values.Length; i++)
		{
			outArray[i] = values[i];
		}
	}

	private void LoadDeckString(string deckString)
	{
		for (int i = 0; i < m_CurDeckCharUniqueIndex20.Length; i++)
		{
			m_CurDeckCharUniqueIndex20[i] = -1;
		}
		string[] decks = deckString.Split('|');
		for (int i = 0; i < decks.Length; i++)
		{
			if (decks[i] == string.Empty)
			{
				continue;
			}
			string[] splits = decks[i].Split(',');
			int start = int.Parse(splits[0]) * DECK_CHAR_CNT;
			for (int j = 0; j < DECK_CHAR_CNT; j++)
			{
				m_CurDeckCharUniqueIndex20[start + j] = int.Parse(splits[j + 1]);
			}
		}
	}
	#endregion
}
