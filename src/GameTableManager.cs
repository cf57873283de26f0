/*
 * Reads the game's data sheets from text assets under Resources, turns each row into a table
 * object and keeps each table as an array field, then answers lookups by scanning those arrays.
 * Start loads the sound, skill, level, farm and level-bonus sheets; LoadGameTable loads the rest
 * and must run after Start, because several of its loaders compute fields from level rows and the
 * stage loader reads world map rows, both through Main.st_GameTableManager, which must be this
 * instance. The Load...ServerData methods then overwrite per-row state by position from delimited
 * strings. Language columns are chosen by Main.st_UserData.m_LanguageIdx when a sheet is loaded.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class GameTableManager : MonoBehaviour
{	
	/// <summary>
	/// Each array has one slot per sheet row in file order, and a row its loader skips leaves a
	/// null slot, so the Find methods skip nulls instead of assuming a dense array.
	/// </summary>
	public MaterialItemTable[]m_MIT;
	public MaterialMixTable[]m_MIX;
	public BuffTable[]m_BUF;
	public StageStateTable[]m_SST;
	public ObjTable[]m_OBJ;
	public WeaponTable[]m_WPT;
	public AchievementTable[]m_ACV;
	public BossTable[]m_BST;
	public ShopTable[]m_SHT;
	public CharTalkTable[]m_CTT;
	public SoundDataTable[]m_SDT;
	public TutorialTable[]m_TTT;
	/// <summary>
	/// LoadCharCardStateServerData writes into this array by position, so entry n of the card-state
	/// string belongs to the nth CHT sheet row.
	/// </summary>
	public CharTable[]m_CHT;
	/// <summary>
	/// Filled before the SST sheet is read, because Load_SST_CSVFile looks each stage's map row up
	/// here; the elite dungeon state strings are also applied by position into this array.
	/// </summary>
	public WorldMapTable[]m_WMT;
	public SummonStoneTable[]m_SUT;
	public SkillTable[]m_SKT;
	public MonsterGroupTable[]m_MGT;
	/// <summary>
	/// Loaded in Start and read during LoadGameTable by the AZT, SBT, SFB and RBT loaders, which
	/// throw if the level they ask for has no row.
	/// </summary>
	public CharLevelTable[]m_LVT;
	public PrincessSkillTable[]m_PST;
	public AzitTable[]m_AZT;
	public RaidBossTable[]m_RBT;
	public StoryQuestTable[]m_SQT;
	public FarmTable[]m_FAT;
	public TalkTable[]m_TKT;
	public DayRewardTable[]m_DRT;
	public LevelBonusTable[]m_LVB;
	/// <summary>
	/// LoadRuneValueServerData writes RUNE_VALUE into this array by slot position, so the rune
	/// string must follow the RNT sheet's row order.
	/// </summary>
	public RuneTable[]m_RNT;
	public SkillLevelUpTable[]m_SLU;
	public SpecialWeaponTable[]m_SWT;
	public ServerBattleTable[]m_SBT;
	public Server5WinBattleTable[]m_SFB;
	public PetTable[]m_PET;
	public PetLevelTable[]m_PLT;
	public PrivateAzitTable[]m_PAZ;
	public RuneEnchantPercentTable[]m_REP;
	public WeaponEnchantPercentTable[]m_WEP;
	public DayQuestTable[]m_DQT;
	public TestTowerTable[]m_TST;
	public PassiveTable[]m_PSV;
	
	// Use this for initialization
	void Start ()
	{
		// Unity calls Start once before the component's first frame. The level table loaded here
		// must exist before LoadGameTable runs, since its loaders call Find_LVT_Table while
		// parsing.
		m_SDT = Load_SDT_CSVFile ("GameTable/SDT");
		m_SKT = Load_SKT_CSVFile ("GameTable/SKT");
		m_LVT = Load_LVT_CSVFile ("GameTable/LVT");
		m_FAT = Load_FAT_CSVFile ("GameTable/FAT");
		m_LVB = Load_LVB_CSVFile ("GameTable/LVB");
	}
	
	/// <summary>
	/// Loads the remaining sheets one after another and replaces any arrays already held. The order
	/// matters where one loader reads another table: WMT must precede SST, and all of them rely on
	/// the level table from Start.
	/// </summary>
	public void	LoadGameTable()
	{
		ErrorList.Load_ErrorListFile ("GameTable/ErrorList");	
		
		m_CHT = Load_CHT_CSVFile ("GameTable/CHT");	
		
		m_MIT = Load_MIT_CSVFile ("GameTable/MIT");
		
		m_MIX = Load_MIX_CSVFile ("GameTable/MIX");
		
		m_BUF = Load_BUF_CSVFile ("GameTable/BUF");
		
		// Must stay ahead of the SST load: the stage loader calls Find_WMT_Table, which would
		// throw on a still-unset m_WMT during the first load.
		m_WMT = Load_WMT_CSVFile ("GameTable/WMT");
		
		m_SST = Load_SST_CSVFile ("GameTable/SST");
		
		m_ACV = Load_ACV_CSVFile ("GameTable/ACV");
		
		m_SHT = Load_SHT_CSVFile ("GameTable/SHT");
		
		m_CTT = Load_CTT_CSVFile ("GameTable/CTT");
		
		m_SUT = Load_SUT_CSVFile ("GameTable/SUT");
		
		m_MGT = Load_MGT_CSVFile ("GameTable/MGT");
		
		m_PST = Load_PST_CSVFile ("GameTable/PST");
		
		// Each AZT row asks Find_LVT_Table for its NEED_PRINCESS_LEVEL row, so the level sheet
		// must contain every level this sheet names.
		m_AZT = Load_AZT_CSVFile ("GameTable/AZT");
		
		// Each raid boss row looks up its CHAR_LEVEL in the level table to derive its experience
		// reward.
		m_RBT = Load_RBT_CSVFile ("GameTable/RBT");
		
		m_SQT = Load_SQT_CSVFile ("GameTable/SQT");
		
		m_TKT = Load_TKT_CSVFile ("GameTable/TKT");
		
		m_DRT = Load_DRT_CSVFile ("GameTable/DRT");
		
		m_RNT = Load_RNT_CSVFile ("GameTable/RNT");
		
		m_SLU = Load_SLU_CSVFile ("GameTable/SLU");
		
		m_SWT = Load_SWT_CSVFile ("GameTable/SWT");
		
		// Each row looks up MAX_LEVEL in the level table to derive PET_MAX_GOLD.
		m_SBT = Load_SBT_CSVFile ("GameTable/SBT");
		
		m_PET = Load_PET_CSVFile ("GameTable/PET");
		
		m_PLT = Load_PLT_CSVFile ("GameTable/PLT");
		
		m_PAZ = Load_PAZ_CSVFile ("GameTable/PAZ");
		
		// Every row reads level 100 from the level table, so the level sheet needs a row for level
		// 100.
		m_SFB = Load_SFB_CSVFile ("GameTable/SFB");
		
		m_REP = Load_REP_CSVFile ("GameTable/REP");
		
		m_WEP = Load_WEP_CSVFile ("GameTable/WEP");
		
		m_DQT = Load_DQT_CSVFile ("GameTable/DQT");
		
		m_TST = Load_TST_CSVFile ("GameTable/TST");
		
		m_PSV = Load_PSV_CSVFile ("GameTable/PSV");
	}
	
	/// <summary>
	/// Overwrites RUNE_VALUE of each loaded rune row from the string entry at the same position.
	/// The string must hold at least as many entries as m_RNT has slots; extra entries are ignored.
	/// Only the empty string returns early; a null argument reaches Split. Example with three rune
	/// rows: "|3|" yields {"", "3", ""}, so row 1 gets 3 and rows 0 and 2 keep their sheet values.
	/// </summary>
	public void	LoadRuneValueServerData ( string rnt_Value )
	{
		if( rnt_Value == string.Empty )
			return;
		
		// Runes use '|' as the separator, while the map and card states use ','. As there, an
		// empty entry keeps the value already in the slot.
		string[] Splits1 = rnt_Value.Split( '|' );
		
		int i = 0;
		// Reads the array through the static Main.st_GameTableManager rather than this instance,
		// so the two must be the same object for the values to land in this table.
		for( i = 0; i < Main.st_GameTableManager.m_RNT.Length; ++i )
		{
			RuneTable rnt1 = Main.st_GameTableManager.m_RNT[i];
			
			if( null != rnt1 && Splits1[i] != string.Empty )
			{
				// Parsed with the current culture, unlike the sheet loaders, which pass
				// CultureInfo.InvariantCulture for floats.
				rnt1.RUNE_VALUE = float.Parse( Splits1[i] );
			}
		}
	}
	
	/// <summary>
	/// Sets ELD_ENTER_CNT on each world map row from the comma-separated entry at the same
	/// position. Example with three map rows: "3,,1" sets rows 0 and 2 to 3 and 1 and leaves row 1
	/// unchanged. The string needs at least m_WMT.Length entries.
	/// </summary>
	public void	LoadEliteDungeonEnterStateServerData ( string wmt_Enter )
	{
		if( wmt_Enter == string.Empty )
			return;
		
		string[] Splits1 = wmt_Enter.Split( ',' );
		
		for( int i = 0; i < Main.st_GameTableManager.m_WMT.Length; ++i )
		{
			WorldMapTable wmt1 = Main.st_GameTableManager.m_WMT[i];
			
			if( null != wmt1 && Splits1[i] != string.Empty )
			{
				wmt1.ELD_ENTER_CNT = int.Parse(Splits1[i]);
			}
		}
	}
	
	/// <summary>
	/// Same positional format and rules as the enter counts, but the values go to ELD_RESET_CNT;
	/// the two strings are independent, so either can be applied without the other.
	/// </summary>
	public void	LoadEliteDungeonResetStateServerData( string wmt_Reset )
	{
		if( wmt_Reset == string.Empty )
			return;
		
		string[] Splits1 = wmt_Reset.Split( ',' );
		
		for( int i = 0; i < Main.st_GameTableManager.m_WMT.Length; ++i )
		{
			WorldMapTable wmt1 = Main.st_GameTableManager.m_WMT[i];
			
			if( null != wmt1 && Splits1[i] != string.Empty )
			{
				wmt1.ELD_RESET_CNT = int.Parse(Splits1[i]);
			}
		}
	}
	
	/// <summary>
	/// Writes bCardState for each character row from the comma-separated entry at the same
	/// position, skipping empty entries and null slots. The string needs at least one entry per
	/// slot of m_CHT.
	/// </summary>
	public void	LoadCharCardStateServerData( string ccl_State )
	{
		if( ccl_State == string.Empty )
			return;
		
		string[] Splits1 = ccl_State.Split( ',' );
		
		for( int i = 0; i < Main.st_GameTableManager.m_CHT.Length; ++i )
		{
			CharTable Cht1 = Main.st_GameTableManager.m_CHT[i];
			
			if( null != Cht1 && Splits1[i] != string.Empty )
			{
				Cht1.bCardState = int.Parse(Splits1[i]);
			}
		}
	}
	
	/// <summary>
	/// Returns the first row in sheet order whose INDEX equals Index, or null when none matches;
	/// with duplicate keys the earlier row wins. The same first-match linear scan, costing one pass
	/// over the array per call, is used by each single-key Find method below.
	/// </summary>
	public TutorialTable	Find_TTT_Table( int Index )
	{
		for( int i = 0; i < m_TTT.Length; ++i)
		{
			if( null == m_TTT[i] )
				continue;
			
			if( m_TTT[i].INDEX == Index )
			{
				return m_TTT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches TEST_INDEX, the first column of the TST sheet.
	/// </summary>
	public TestTowerTable Find_TST_Table( int Index )
	{
		for( int i = 0; i < m_TST.Length; ++i)
		{
			if( null == m_TST[i] )
				continue;
			
			if( m_TST[i].TEST_INDEX == Index )
			{
				return m_TST[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Compares SDT_NAME with ==, an ordinal, case-sensitive string comparison, so "Hit" and "hit"
	/// are different keys.
	/// </summary>
	public SoundDataTable	Find_SDT_Table( string name )
	{
		for( int i = 0; i < m_SDT.Length; ++i)
		{
			if( null == m_SDT[i] )
				continue;
			
			if( m_SDT[i].SDT_NAME == name )
			{
				return m_SDT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Keys are full stage indices as read from the SST sheet, where the tens part is the map and
	/// the last digit the stage within it; 153 is map 15, stage slot 3.
	/// </summary>
	public StageStateTable	Find_SST_Table( int INDEX )
	{
		for( int i = 0; i < m_SST.Length; ++i)
		{
			if( null == m_SST[i] )
				continue;
			
			if( m_SST[i].INDEX == INDEX )
			{
				return m_SST[i];
			}
		}
		
		return null;
	}
	
	public DayQuestTable	Find_DQT_Table( int index )
	{
		for( int i = 0; i < m_DQT.Length; ++i)
		{
			if( null == m_DQT[i] )
				continue;
			
			if( m_DQT[i].DQT_INDEX == index )
			{
				return m_DQT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Also called from Load_SST_CSVFile while stages are parsed, so this must find rows in m_WMT
	/// at that point.
	/// </summary>
	public WorldMapTable	Find_WMT_Table( int Index )
	{
		for( int i = 0; i < m_WMT.Length; ++i)
		{
			if( null == m_WMT[i] )
				continue;
			
			if( m_WMT[i].Index == Index )
			{
				return m_WMT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches the row's LEVEL column; the parameter name aside, there is no separate index key in
	/// this table.
	/// </summary>
	public AzitTable	Find_AZT_Table( int INDEX )
	{
		for( int i = 0; i < m_AZT.Length; ++i)
		{
			if( null == m_AZT[i] )
				continue;
			
			if( m_AZT[i].LEVEL == INDEX )
			{
				return m_AZT[i];
			}
		}
		
		return null;
	}
	
	public PrivateAzitTable	Find_PAZ_Table( int Index )
	{
		for( int i = 0; i < m_PAZ.Length; ++i)
		{
			if( null == m_PAZ[i] )
				continue;
			
			if( m_PAZ[i].INDEX == Index )
			{
				return m_PAZ[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches ROW, the same value Load_SBT_CSVFile uses to choose the 0, 1 or 2 reward
	/// multipliers.
	/// </summary>
	public ServerBattleTable	Find_SBT_Table( int Index )
	{
		for( int i = 0; i < m_SBT.Length; ++i)
		{
			if( null == m_SBT[i] )
				continue;
			
			if( m_SBT[i].ROW == Index )
			{
				return m_SBT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches ROW, the first column of the SFB sheet, which is the only column its loader reads.
	/// </summary>
	public Server5WinBattleTable	Find_SFB_Table( int Row )
	{
		for( int i = 0; i < m_SFB.Length; ++i)
		{
			if( null == m_SFB[i] )
				continue;
			
			if( m_SFB[i].ROW == Row )
			{
				return m_SFB[i];
			}
		}
		
		return null;
	}
	
	public RaidBossTable	Find_RBT_Table( int Index )
	{
		for( int i = 0; i < m_RBT.Length; ++i)
		{
			if( null == m_RBT[i] )
				continue;
			
			if( m_RBT[i].INDEX == Index )
			{
				return m_RBT[i];
			}
		}
		
		return null;
	}
	
	public StoryQuestTable	Find_SQT_Table( int Index )
	{
		for( int i = 0; i < m_SQT.Length; ++i)
		{
			if( null == m_SQT[i] )
				continue;
			
			if( m_SQT[i].INDEX == Index )
			{
				return m_SQT[i];
			}
		}
		
		return null;
	}
	
	public WeaponTable	Find_WPT_Table( int inIndex )
	{
		for( int i = 0; i < m_WPT.Length; ++i)
		{
			if( null == m_WPT[i] )
				continue;
			
			if( m_WPT[i].INDEX == inIndex )
			{
				return m_WPT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Both the type and the level must match on the same row; the first such row is returned.
	/// </summary>
	public RuneEnchantPercentTable Find_REP_Table( int repType, int repLevel )
	{
		for( int i = 0; i < m_REP.Length; ++i)
		{
			if( null == m_REP[i] )
				continue;
			
			if( m_REP[i].TYPE == repType && m_REP[i].LEVEL == repLevel )
			{
				return m_REP[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The type argument is compared against WS_CLASS, the second column of the WEP sheet.
	/// </summary>
	public WeaponEnchantPercentTable Find_WEP_Table( int type, int level )
	{
		for( int i = 0; i < m_WEP.Length; ++i)
		{
			if( null == m_WEP[i] )
				continue;
			
			if( m_WEP[i].WS_CLASS == type && m_WEP[i].LEVEL == level )
			{
				return m_WEP[i];
			}
		}
		
		return null;
	}
	
	public AchievementTable Find_ACV_Table( int inIndex )
	{
		for( int i = 0; i < m_ACV.Length; ++i)
		{
			if( null == m_ACV[i] )
				continue;
			
			if( m_ACV[i].INDEX == inIndex )
			{
				return m_ACV[i];
			}
		}
		
		return null;
	}
	
	public FarmTable Find_FAT_Table( int Index )
	{
		for( int i = 0; i < m_FAT.Length; ++i)
		{
			if( null == m_FAT[i] )
				continue;
			
			if( m_FAT[i].INDEX == Index )
			{
				return m_FAT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Reverse lookup by produced item: returns the first farm row whose RESULT_ITEM_INDEX equals
	/// mit_index, so if two recipes make the same item only the earlier is found.
	/// </summary>
	public FarmTable Find_FAT_Table_by_MITIndex( int mit_index )
	{
		for( int i = 0; i < m_FAT.Length; ++i)
		{
			if( null == m_FAT[i] )
				continue;
			
			if( m_FAT[i].RESULT_ITEM_INDEX == mit_index )
			{
				return m_FAT[i];
			}
		}
		
		return null;
	}	
	
	public PrincessSkillTable Find_PST_Table( int Index )
	{
		for( int i = 0; i < m_PST.Length; ++i)
		{
			if( null == m_PST[i] )
				continue;
			
			if( m_PST[i].INDEX == Index )
			{
				return m_PST[i];
			}
		}
		
		return null;
	}
	
	public BuffTable Find_BUF_Table( int Index )
	{
		for( int i = 0; i < m_BUF.Length; ++i)
		{
			if( null == m_BUF[i] )
				continue;
			
			if( m_BUF[i].INDEX == Index )
			{
				return m_BUF[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The only lookup that checks its array first, returning null when m_MIT has not been assigned
	/// instead of throwing.
	/// </summary>
	public MaterialItemTable Find_MIT_Table( int inIndex )
	{
		if( null == m_MIT )
			return null;
		
		for( int i = 0; i < m_MIT.Length; ++i)
		{
			if( null == m_MIT[i] )
				continue;
			
			if( m_MIT[i].INDEX == inIndex )
			{
				return m_MIT[i];
			}
		}
		
		return null;
	}
	
	public MaterialMixTable Find_MIX_Table( int inIndex )
	{
		for( int i = 0; i < m_MIX.Length; ++i)
		{
			if( null == m_MIX[i] )
				continue;
			
			if( m_MIX[i].INDEX == inIndex )
			{
				return m_MIX[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Maps an owner to the ARMOR_POS value stored in MIX rows: fighters get a band of ten per
	/// class, the princess always 40 and a pet always 35, ignoring charIndex for those two.
	/// Example: an Archer with charIndex 3 gives 13. Any other ArmyType value gives 0.
	/// </summary>
	int GetArmorPos( ArmyType type, int charIndex )
	{
		int armorPos = 0;
		
		switch( type )
		{
		case ArmyType.Knight:
			armorPos = charIndex + 0;
			break;
		case ArmyType.Archer:
			armorPos = charIndex + 10;
			break;
		case ArmyType.Magician:
			armorPos = charIndex + 20;
			break;
		case ArmyType.Healer:
			armorPos = charIndex + 30;
			break;
		case ArmyType.Princess:
			armorPos = 40;
			break;
		case ArmyType.Pet:
			armorPos= 35;
			break;
		}
		
		return armorPos;
	}
	
	/// <summary>
	/// Finds, among mix rows of the owner's category and armor slot that have the requested part
	/// flagged, the one with the highest MIX_SORT_INDEX. Returns null when no row qualifies.
	/// </summary>
	public MaterialMixTable Find_PartMaxMIX_Table( bool isSkin, int dressIndex, ArmyType type, int charIndex )
	{
		// Skin parts use PART_LIST slots from 0 and other dress parts are shifted by 4; dressIndex
		// 1 with isSkin false reads slot 5. PART_LIST must be long enough for that slot on every
		// row of the matching category and slot.
		int partIndex = 0 + dressIndex;
		if( false == isSkin )
		{
			partIndex = 4 + dressIndex;
		}
		
		int categoryID = 0;
		// Princess items are in category 5 and all other owners' in category 4. GetArmorPos
		// already returns 40 for the princess, so overriding charIndex does not change the slot.
		if( type == ArmyType.Princess )
		{
			charIndex = 40;
			categoryID = 5;
		}
		else
		{
			categoryID = 4;
		}
		
		int armorPos = GetArmorPos( type, charIndex );
		// Starting at -1 lets a row with sort index 0 win; the strict greater-than keeps the
		// earliest row when two rows share the top sort index.
		int maxIndex = -1;
		
		MaterialMixTable orgMixTable = null;
		
		for( int i = 0; i < m_MIX.Length; ++i)
		{
			if( null == m_MIX[i] )
				continue;
			
			if( m_MIX[i].MIX_CATEGORY_ID == categoryID	
				&& m_MIX[i].ARMOR_POS == armorPos
				&& m_MIX[i].PART_LIST[partIndex] == true		
				&& m_MIX[i].MIX_SORT_INDEX > maxIndex )
			{
				maxIndex = m_MIX[i].MIX_SORT_INDEX;
				orgMixTable = m_MIX[i];
			}
		}
		
		return orgMixTable;
	}
	
	/// <summary>
	/// Returns the highest MIX_SORT_INDEX among category 5 rows. The running value starts at 0, so
	/// the result is 0 when no category 5 row exists or none has a positive sort index.
	/// </summary>
	public int Find_MIX_MaxDressArrayIndex()
	{
		int maxIndex = 0;
		
		for( int i = 0; i < m_MIX.Length; ++i)
		{
			if( null == m_MIX[i] )
				continue;
			
			if( m_MIX[i].MIX_CATEGORY_ID == 5
			&& m_MIX[i].MIX_SORT_INDEX > maxIndex )
			{
				maxIndex = m_MIX[i].MIX_SORT_INDEX;
			}
		}
		
		return maxIndex;
	}
	
	/// <summary>
	/// Returns the first mix row in the owner's category and armor slot whose sort index equals
	/// maxMixIndex exactly, or null. Moving forward or back is done by the value passed in, not
	/// here.
	/// </summary>
	public MaterialMixTable Find_NextOrPreMIX_Table( ArmyType ownerType, int charIndex, int maxMixIndex)
	{
		int categoryID = 0;
		if( ownerType == ArmyType.Princess )
		{
			categoryID = 5;
		}
		else
		{
			categoryID = 4;
		}
		
		int armorPos = GetArmorPos( ownerType, charIndex );
		
		for( int i = 0; i < m_MIX.Length; ++i)
		{
			if( null == m_MIX[i] )
				continue;
			
			if( m_MIX[i].MIX_CATEGORY_ID == categoryID	
				&& m_MIX[i].ARMOR_POS == armorPos
				&& m_MIX[i].MIX_SORT_INDEX == maxMixIndex )
			{
				return m_MIX[i];
			}
		}
		
		return null;
	}
	
	public BossTable Find_BST_Table( int Index )
	{
		for( int i = 0; i < m_BST.Length; ++i)
		{
			if( null == m_BST[i] )
				continue;
			
			if( m_BST[i].BOSS_INDEX == Index )
			{
				return m_BST[i];
			}
		}
		
		return null;
	}
	
	public ShopTable Find_SHT_Table( int Index )
	{
		for( int i = 0; i < m_SHT.Length; ++i)
		{
			if( null == m_SHT[i] )
				continue;
			
			if( m_SHT[i].SHT_INDEX == Index )
			{
				return m_SHT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches TALK_SCENE, so when a scene has several rows only the first is returned.
	/// </summary>
	public TalkTable Find_TKT_Table ( int Scene	)
	{
		for( int i = 0; i < m_TKT.Length; ++i)
		{
			if( null == m_TKT[i] )
				continue;
			
			if( m_TKT[i].TALK_SCENE == Scene )
			{
				return m_TKT[i];
			}
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Keyed on CHAR_LEVEL; the AZT, SBT, SFB and RBT loaders dereference the result directly, so a
	/// missing level there ends in a NullReferenceException.
	/// </summary>
	public CharLevelTable Find_LVT_Table( int Level )
	{
		for( int i = 0; i < m_LVT.Length; ++i)
		{
			if( null == m_LVT[i] )
				continue;
			
			if( m_LVT[i].CHAR_LEVEL == Level )
			{
				return m_LVT[i];
			}
		}
		
		return null;
	}
	
	public PetLevelTable Find_PLT_Table( int Level )
	{
		for( int i = 0; i < m_PLT.Length; ++i)
		{
			if( null == m_PLT[i] )
				continue;
			
			if( m_PLT[i].PL_LEVEL == Level )
			{
				return m_PLT[i];
			}
		}
		
		return null;
	}
	
	public SkillTable Find_SKT_Table( int SkillIndex )
	{
		for( int i = 0; i < m_SKT.Length; ++i)
		{
			if( null == m_SKT[i] )
				continue;
			
			if( m_SKT[i].SKILL_INDEX == SkillIndex )
			{
				return m_SKT[i];
			}
		}
		
		return null;
	}
	
	public RuneTable Find_RNT_Table( int index )
	{
		for( int i = 0; i < m_RNT.Length; ++i)
		{
			if( null == m_RNT[i] )
				continue;
			
			if( m_RNT[i].INDEX == index )
			{
				return m_RNT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches only RUNE_EFFECT_INDEX, so it returns the first rune of that effect whatever its
	/// type or level.
	/// </summary>
	public RuneTable Find_RNT_Table_EffectIndex( int index )
	{
		for( int i = 0; i < m_RNT.Length; ++i)
		{
			if( null == m_RNT[i] )
				continue;
			
			if( m_RNT[i].RUNE_EFFECT_INDEX == index )
			{
				return m_RNT[i];
			}
		}
		
		return null;
	}
	
	public SpecialWeaponTable Find_SWT_Table( int Index )
	{
		for( int i = 0; i < m_SWT.Length; ++i)
		{
			if( null == m_SWT[i] )
				continue;
			
			if( m_SWT[i].INDEX == Index )
			{
				return m_SWT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Keyed on the LEVEL column of the PSV sheet.
	/// </summary>
	public PassiveTable Find_PSV_Table( int level )
	{
		for( int i = 0; i < m_PSV.Length; ++i)
		{
			if( null == m_PSV[i] )
				continue;
			
			if( m_PSV[i].LEVEL == level )
			{
				return m_PSV[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Finds the special weapon row of the given TYPE at exactly nextLevel; null means no row
	/// exists for that type and level.
	/// </summary>
	public SpecialWeaponTable Find_NextEnchat_SWT_Table( int Index, int nextLevel )
	{
		for( int i = 0; i < m_SWT.Length; ++i)
		{
			if( null == m_SWT[i] )
				continue;
			
			if( m_SWT[i].TYPE == Index && m_SWT[i].LEVEL == nextLevel )
			{
				return m_SWT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// All three keys must match. RUNE_TYPE is compared after the loader's remap (4 becomes 2, 10
	/// becomes 3), so callers must pass the remapped type.
	/// </summary>
	public RuneTable Find_NextEnchat_RNT_Table( int effectIndex, int Index, int nextLevel  )
	{
		for( int i = 0; i < m_RNT.Length; ++i)
		{
			if( null == m_RNT[i] )
				continue;
			
			if( m_RNT[i].RUNE_EFFECT_INDEX == effectIndex && m_RNT[i].RUNE_TYPE == Index && m_RNT[i].LEVEL == nextLevel )
			{
				return m_RNT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Sums NEED_GOLD over rows whose SK_LEVEL lies in the half-open range from skLevel up to but
	/// not including nextLevel. Example: skLevel 3, nextLevel 5 adds the level 3 and level 4 rows.
	/// The result is 0 when nextLevel is not above skLevel; rows with duplicate levels are each
	/// added.
	/// </summary>
	public long Get_SLU_NeedPrice( int skLevel, int nextLevel )
	{
		ObscuredLong outCost = 0;
		
		for( int i = 0; i < m_SLU.Length; ++i )
		{
			if( null == m_SLU[i] )
				continue;
			
			if( m_SLU[i].SK_LEVEL >= skLevel
				&& m_SLU[i].SK_LEVEL < nextLevel )
			{
				outCost += m_SLU[i].NEED_GOLD;
			}
		}
		
		return outCost;
	}
	
	/// <summary>
	/// Picks a weapon with a grade in the inclusive range lowGrade..highGrade at random, weighted
	/// by copies in a temporary list. At least one weapon must fall in range: with an empty list,
	/// Random.Range(0, 0) returns 0 and indexing it throws.
	/// </summary>
	public WeaponTable GetRandomItem_Grade( int lowGrade, int highGrade )
	{		
		List<WeaponTable> tableList = new List<WeaponTable>();
		
		for( int i = 0; i < m_WPT.Length; ++i)
		{
			if( null == m_WPT[i] )
				continue;
			
			if( m_WPT[i].GRADE >= lowGrade && m_WPT[i].GRADE <= highGrade )
			{
				tableList.Add( m_WPT[i] );
				
				// A weapon with ACTIVE 3 gets 30 extra copies, 31 entries in all. Example: one
				// such weapon and one plain weapon in range give 32 entries, so the first is
				// chosen with chance 31/32.
				if( m_WPT[i].ACTIVE == 3 )
				{
					for( int k = 0; k < 30; ++k )
					{
						tableList.Add( m_WPT[i] );
					}
				}
			}
		}
		
		// UnityEngine.Random.Range with integer arguments excludes the upper bound, so every list
		// index from 0 to Count - 1 can be drawn.
		int Ran = Random.Range( 0, tableList.Count );
		
		return tableList[Ran];
	}
	
	/// <summary>
	/// Both the category string, compared ordinally with ==, and the prefab index must match on the
	/// same row.
	/// </summary>
	public ObjTable Find_OBJ_Table( string type, int index )
	{
		for( int i = 0; i < m_OBJ.Length; ++i)
		{
			if( null == m_OBJ[i] )
				continue;
			
			if( m_OBJ[i].OBJ_CATEGORY == type &&
				m_OBJ[i].PREFAB_INDEX == index )
			{
				return m_OBJ[i];
			}
		}
		
		return null;
	}
	
	public CharTable Find_CHT_Table( int CharIndex )
	{
		for( int i = 0; i < m_CHT.Length; ++i)
		{
			if( null == m_CHT[i] )
				continue;
			
			if( m_CHT[i].CHAR_INDEX == CharIndex )
			{
				return m_CHT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches IDENTITY, not CHAR_INDEX, and returns the first row with that identity in sheet
	/// order.
	/// </summary>
	public CharTable Find_Default7Grade_CHT_Table( int inIndex )
	{
		for( int i = 0; i < m_CHT.Length; ++i)
		{
			if( null == m_CHT[i] )
				continue;
			
			if( m_CHT[i].IDENTITY == inIndex )
			{
				return m_CHT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches MOB_GROUP, the first column of the MGT sheet.
	/// </summary>
	public MonsterGroupTable	Find_MGT_Table( int MobGroup )
	{
		for( int i = 0; i < m_MGT.Length; ++i)
		{
			if( null == m_MGT[i] )
				continue;
			
			if( m_MGT[i].MOB_GROUP == MobGroup )
			{
				return m_MGT[i];
			}
		}
		
		return null;
	}	
	
	/// <summary>
	/// Keyed on the character index, one summon stone row per character being found at most.
	/// </summary>
	public SummonStoneTable	Find_SUT_Table( int CharIndex )
	{
		for( int i = 0; i < m_SUT.Length; ++i)
		{
			if( null == m_SUT[i] )
				continue;
			
			if( m_SUT[i].CHAR_INDEX == CharIndex )
			{
				return m_SUT[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches UID, the first column of the PET sheet.
	/// </summary>
	public PetTable	Find_PET_Table( int PET_UID )
	{
		for( int i = 0; i < m_PET.Length; ++i)
		{
			if( null == m_PET[i] )
				continue;
			
			if( m_PET[i].UID == PET_UID )
			{
				return m_PET[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the first pet row matching both type and subtype.
	/// </summary>
	public PetTable	Find_PET_Table_Category( int Type, int Subtype )
	{
		for( int i = 0; i < m_PET.Length; ++i)
		{
			if( null == m_PET[i] )
				continue;
			
			if( m_PET[i].PET_TYPE == Type && m_PET[i].PET_SUBTYPE == Subtype )
			{
				return m_PET[i];
			}
		}
		
		return null;
	}
	
	/********************************************************** CSV READ START*/
	
	public SoundDataTable[] Load_SDT_CSVFile( string FileName )
	{
		// Resources.Load takes a path relative to a Resources folder without extension and returns
		// null if no asset is there; Sheet.text then throws.
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		// Rows are the pieces between CRLF pairs. A lone \n inside a cell survives and is later
		// split by StringParser, while a ';' inside any cell would end the row here.
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		// Sized rows minus two: piece 0 is the header and the last piece, after the final CRLF, is
		// never read. Example: "H\r\nA|x\r\nB|y\r\n" becomes four pieces, an array of 2, and
		// pieces 1 and 2 fill slots 0 and 1. A file without a trailing line break loses its last
		// data row.
		SoundDataTable[] sdtTable = new SoundDataTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		// Slot Row is always i - 1, so slots line up with data rows even when rows are skipped.
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			int Row = i-1;
			
			// Rows with an empty first or second cell are skipped and leave null in their slot;
			// every loader below applies the same two checks before parsing.
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			
			sdtTable[Row] = new SoundDataTable();

			sdtTable[Row].SDT_ID = int.Parse( cells[i][0]);
			sdtTable[Row].SDT_NAME = cells[i][1];
			sdtTable[Row].SDT_CATEGORY = int.Parse( cells[i][2]);
			sdtTable[Row].SDT_VOL_OFFSET = float.Parse( cells[i][3], CultureInfo.InvariantCulture);
		}
		
		return sdtTable;
	}
	
	public CharTalkTable[] Load_CTT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		CharTalkTable[] cttTable = new CharTalkTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{int Row = i-1;
			
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			cttTable[Row] = new CharTalkTable();

			// Talk lines come from column 1 plus the language index, parsed by StringParser_ForCTT
			// into typed entries.
			cttTable[Row].CHAR_TALK_LIST = StringParser_ForCTT(cells[i][Main.st_UserData.m_LanguageIdx+1]);
			
			// The integer overload excludes 3, so each row starts with a talk index of 0, 1 or 2
			// chosen at load time.
			cttTable[Row].TALK_INDEX = Random.Range(0, 3);
			
			// Rows are also appended to Main.st_CharTalkManager.m_pCTT. Loading this table a second time adds
			// every row again.
			Main.st_CharTalkManager.m_pCTT.Add( cttTable[Row] );
		}
		
		return cttTable;
	}
	
	public CharTable[] Load_CHT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		CharTable[] chtTable = new CharTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			chtTable[Row] = new CharTable();

			int index = 0;
			
			// Columns are read in order through index: six ints, four MAX_UPGRADE ints, HP, ATK,
			// ATK_INTERVAL, ATK_RANGE, IMAGE_NAME, then four MATERIAL_CONTENTS and four
			// HAVE_MATERIAL strings, 23 cells in all.
			chtTable[Row].CHAR_INDEX = int.Parse( cells[i][index++]);
			chtTable[Row].GROUP = int.Parse( cells[i][index++]);
			chtTable[Row].BODY_INDEX = int.Parse( cells[i][index++]);
			chtTable[Row].HEAD_INDEX = int.Parse( cells[i][index++]);
			chtTable[Row].IDENTITY = int.Parse( cells[i][index++]);
			chtTable[Row].RARITY = int.Parse( cells[i][index++]);
			
			for( int j=0; j<4; ++j)
			{
				// The arrays are written by position, so CharTable must create them with at least
				// four slots; the same holds for each fixed-size array the loaders below fill.
				chtTable[Row].MAX_UPGRADE[j] = int.Parse( cells[i][index++]);
			}
			
			chtTable[Row].HP = int.Parse( cells[i][index++]);
			chtTable[Row].ATK = int.Parse( cells[i][index++]);
			// Kept as unparsed text, unlike the other numeric stats in this row.
			chtTable[Row].ATK_INTERVAL = cells[i][index++];
			chtTable[Row].ATK_RANGE = int.Parse( cells[i][index++]);
			chtTable[Row].IMAGE_NAME = cells[i][index++];
			
			for( int j=0; j<4; ++j)
			{
				chtTable[Row].MATERIAL_CONTENTS[j] =cells[i][index++];
			}
			
			for( int j=0; j<4; ++j)
			{
				chtTable[Row].HAVE_MATERIAL[j] = cells[i][index++];
			}
		}
		
		return chtTable;
	}
	
	public SkillTable[] Load_SKT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		SkillTable[] sktTable = new SkillTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			sktTable[Row] = new SkillTable();
			
			int	index = 0;
			// Layout after the index: four SKILL_NAME and four SKILL_EXP cells in columns 1 to 8,
			// then two colour cells, then the targeting and effect values in the order below.
			sktTable[Row].SKILL_INDEX = int.Parse( cells[i][index++]);
			
			for( int j=0; j<4; ++j)
				sktTable[Row].SKILL_NAME[j] = cells[i][index++];
			
			for( int j=0; j<4; ++j)
				sktTable[Row].SKILL_EXP[j] = cells[i][index++];
			
			DotSplitColor( ref sktTable[Row].BODY_COPY_COLOR, cells[i][index++] );
			DotSplitColor( ref sktTable[Row].BODY_CHANGE_COLOR, cells[i][index++] );

			int k = int.Parse( cells[i][index++] );
			// The integer is cast to the enum without checking that it names a defined member;
			// ARROW_ARRIVE below is handled the same way.
			sktTable[Row].SEARCH_TYPE = (SearchTargetType)k;
			
			sktTable[Row].RESCAN_SEC = float.Parse( cells[i][index++], CultureInfo.InvariantCulture );

			int arrive = int.Parse( cells[i][index++] );
			sktTable[Row].ARROW_ARRIVE = (ArrowArrivePosType)arrive;
			
			sktTable[Row].ARROW_NUM = int.Parse( cells[i][index++] );
			
			sktTable[Row].ADD_HP_PER = int.Parse( cells[i][index++] );
			sktTable[Row].ADD_PERM_ATK_PER = float.Parse( cells[i][index++], CultureInfo.InvariantCulture );
			sktTable[Row].ADD_ATK_COUNT = int.Parse( cells[i][index++] );
			sktTable[Row].ADD_ATK_DELAY = float.Parse( cells[i][index++], CultureInfo.InvariantCulture );
			sktTable[Row].ADD_DURATION = int.Parse( cells[i][index++] );
			sktTable[Row].ADD_CHAOS_CHANCE = int.Parse( cells[i][index++] );
			sktTable[Row].ADD_DECREASE_HP = int.Parse( cells[i][index++] );
			sktTable[Row].ADD_ALLY_HP = int.Parse( cells[i][index++] );
			sktTable[Row].ADD_ALLY_EFFECT = cells[i][index++];

			sktTable[Row].ADD_TARGET_EFFECT = cells[i][index++];

			sktTable[Row].SHOOT_EFFECT = cells[i][index++];
			sktTable[Row].SUMMON_PREFAB = cells[i][index++];
			sktTable[Row].ADD_SPECIAL_POS = int.Parse( cells[i][index++] );
		}
		
		return sktTable;
	}
	
	public void		DotSplit( ref int[] outArray, string inStr )
	{
		// An empty cell gives a zero-length array rather than null, so callers can read Length.
		// Otherwise each comma-separated piece becomes one int: "4,7,9" gives {4, 7, 9}.
		if( inStr == string.Empty )
		{
			outArray = new int[0];
			
			return;
		}
		
		string[] Splits1 = inStr.Split( ',' );
		
		outArray = new int[Splits1.Length];
		
		for( int i = 0; i < Splits1.Length; ++i )
		{
			// An empty piece, as in "4,,9" or a trailing comma, makes int.Parse throw
			// FormatException.
			outArray[i] = int.Parse(Splits1[i]);
		}
	}
	
	/// <summary>
	/// Same parsing as DotSplit, but fills an array of ObscuredInt for values stored through the
	/// anti-cheat types.
	/// </summary>
	public void		DotSplit2( ref ObscuredInt[] outArray, string inStr )
	{
		if( inStr == string.Empty )
		{
			outArray = new ObscuredInt[0];
			
			return;
		}
		
		string[] Splits1 = inStr.Split( ',' );
		
		outArray = new ObscuredInt[Splits1.Length];
		
		for( int i = 0; i < Splits1.Length; ++i )
		{
			// The parsed int converts implicitly to ObscuredInt on assignment.
			outArray[i] = int.Parse(Splits1[i]);
		}
	}
	
	public TutorialTable[] Load_TTT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		TutorialTable[] TTT_Table = new TutorialTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			TTT_Table[Row] = new TutorialTable();

			int	index = 0;
			
			TTT_Table[Row].INDEX = int.Parse( cells[i][index++]);
			
			// Contents come from column 1 plus the language index, split into lines by
			// StringParser.
			TTT_Table[Row].CONTENTS = StringParser(cells[i][1 + Main.st_UserData.m_LanguageIdx]);
		}
		
		return TTT_Table;
	}
	
	public StageStateTable[] Load_SST_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		StageStateTable[] SST_Table = new StageStateTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			SST_Table[Row] = new StageStateTable();

			int	index = 0;
			
			// Fixed columns: INDEX, GRADE, three wave group indices, ELITE_STAGE, MIN_ATK and
			// BOSS_ATK occupy cells 0 to 7; the name, drop and item columns follow from cell 8.
			SST_Table[Row].INDEX = int.Parse( cells[i][index++]);
			SST_Table[Row].GRADE = int.Parse( cells[i][index++]);
			
			for( int j=0; j<3; ++j)
			{
				SST_Table[Row].WAVE_GROUP_INDEX[j] = int.Parse( cells[i][index++]);
			}
			
			SST_Table[Row].ELITE_STAGE = int.Parse( cells[i][index++]);
			SST_Table[Row].MIN_ATK = int.Parse( cells[i][index++]);
			SST_Table[Row].BOSS_ATK = int.Parse( cells[i][index++]);	
			
			// Example: INDEX 153 gives MAP_INDEX 15 and, below, PURE_INDEX 3.
			SST_Table[Row].MAP_INDEX = SST_Table[Row].INDEX / 10;
			SST_Table[Row].ARRAY_INDEX = 0;

			// Uses the world map row of this stage's map. When none is found, PURE_INDEX, MAP_DESC
			// and the other derived fields keep their defaults and a -1 in MIN_ATK, BOSS_ATK or
			// ELITE_STAGE stays -1.
			WorldMapTable WMT = Main.st_GameTableManager.Find_WMT_Table(  SST_Table[Row].MAP_INDEX );
			if( WMT != null )
			{
				// -1 in the sheet means inherit the value from the map row.
				if( SST_Table[Row].MIN_ATK == -1 )
				{
					SST_Table[Row].MIN_ATK = WMT.MIN_ATK;
				}
				
				if( SST_Table[Row].BOSS_ATK == -1 )
				{
					SST_Table[Row].BOSS_ATK = WMT.BOSS_ATK;
				}
				
				SST_Table[Row].PURE_INDEX = SST_Table[Row].INDEX % 10;
				// Stage slots 4 and 9 get ARRAY_INDEX 1 and 2 and a boss attack of the map's
				// BOSS_ATK plus 14 or 28, replacing whatever the sheet or the inheritance gave.
				if( SST_Table[Row].PURE_INDEX == 4 )
				{
					SST_Table[Row].ARRAY_INDEX = 1;
					SST_Table[Row].BOSS_ATK = WMT.BOSS_ATK + 14;
				}
				if( SST_Table[Row].PURE_INDEX == 9 )
				{
					SST_Table[Row].ARRAY_INDEX = 2;
					SST_Table[Row].BOSS_ATK = WMT.BOSS_ATK + 28;
				}
				
				if( SST_Table[Row].ELITE_STAGE == -1 )
				{
					// Spreads unset elite stages evenly over the map's elite range. Example:
					// ELITE_START_STAGE 1 and MAX_STAGE 30 give diff 30, so slot 3 gets 1 +
					// (int)(3.0 * 3) = 10.
					int diff = WMT.MAX_STAGE - WMT.ELITE_START_STAGE + 1;
					
					SST_Table[Row].ELITE_STAGE = WMT.ELITE_START_STAGE + (int)(diff/10f * SST_Table[Row].PURE_INDEX);
				}
				
				// Continuing the example, elite stage 10 gives BGM_INDEX 1; values of 40 and above
				// are capped at 4.
				SST_Table[Row].BGM_INDEX = SST_Table[Row].ELITE_STAGE / 10;
				
				if( SST_Table[Row].BGM_INDEX >= 4 )
				{
					SST_Table[Row].BGM_INDEX = 4;
				}
				
				// Elite stage 10 gives NORMAL_GROW 2, since integer division drops the remainder.
				SST_Table[Row].NORMAL_GROW	= SST_Table[Row].ELITE_STAGE/10 +1;
				
				string diff2 = "Easy";
				// Difficulty words change every 140 stage indices: up to 139 Easy, up to 279
				// Normal, up to 419 Hard, up to 559 Hell, above that Hell2.
				if( SST_Table[Row].INDEX > 139 )
				{
					diff2 = "Normal";
				}
				if( SST_Table[Row].INDEX > 279 )
				{
					diff2 = "Hard";
				}
				if( SST_Table[Row].INDEX > 419 )
				{
					diff2 = "Hell";
				}
				if( SST_Table[Row].INDEX > 559 )
				{
					diff2 = "Hell2";
				}
				
				// Example: INDEX 153 yields the map description in the current language followed
				// by "Normal-4", the slot shown as PURE_INDEX + 1.
				SST_Table[Row].MAP_DESC = string.Format("{0} {1}-{2}", WMT.MAP_DESC[Main.st_UserData.m_LanguageIdx], diff2, (SST_Table[Row].PURE_INDEX + 1) );
			}
			

			for( int j=0; j<4; ++j)
			{
				SST_Table[Row].MONSTER_NAME[j] = new System.Collections.Generic.List<string>();
				
				// Each name cell becomes a list of lines; quotes are dropped and pieces of one
				// character or less are left out.
				SST_Table[Row].MONSTER_NAME[j] = StringParser(cells[i][index++]);
			}
			
			for( int j=0; j<4; ++j)
			{
				SST_Table[Row].DROP_LV[j] = new System.Collections.Generic.List<string>();
				
				SST_Table[Row].DROP_LV[j] = StringParser(cells[i][index++]);
			}
			
			// The materials of drop slots 0 and 1; BattleManager and the result windows set slots 2 and 3.
			for( int j=0; j<2; ++j)
			{
				SST_Table[Row].m_stmItemDrop[j] = int.Parse( cells[i][index++]);
			}
		}
		
		return SST_Table;
	}
	
	public ObjTable[]	Load_OBJ_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		ObjTable[] Table = new ObjTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new ObjTable();

			int	index = 0;
			
			// Only the first nine cells are read; PREFAB_NAME is parsed as an int, so its cell
			// must be numeric.
			Table[Row].SHEET_ID  = int.Parse( cells[i][index++]);
			Table[Row].OBJ_CATEGORY  = cells[i][index++];
			Table[Row].PREFAB_INDEX  = int.Parse( cells[i][index++]);
			Table[Row].PREFAB_NAME  = int.Parse( cells[i][index++]);
			Table[Row].ANIMATION_CLIP  = cells[i][index++];
			Table[Row].IS_MOVED  = int.Parse( cells[i][index++]);
			Table[Row].MOVE_DIR  = int.Parse( cells[i][index++]);
			Table[Row].MOVE_RATIO  = int.Parse( cells[i][index++]);
			Table[Row].COLLID_X  = int.Parse( cells[i][index++]);
		}
		
		return Table;
	}
	
	public WeaponTable[] Load_WPT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		WeaponTable[] Table = new WeaponTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new WeaponTable();

			// Cells are read by fixed position: 0, 1 plus the language index, 4, 5 and 7 to 10;
			// cell 6 is not read.
			Table[Row].INDEX  = int.Parse( cells[i][0] );
			Table[Row].NAME  = cells[i][1 + Main.st_UserData.m_LanguageIdx];
			Table[Row].STAT_LVL  = int.Parse( cells[i][4] );
			Table[Row].GRADE  = int.Parse( cells[i][5] );
			Table[Row].ATK  = int.Parse( cells[i][7] );
			Table[Row].ACTIVE  = int.Parse( cells[i][8] );
			Table[Row].ACTIVE_DESC  = cells[i][9];
			Table[Row].LOOT_SORT  = int.Parse( cells[i][10] );
		}
		
		return Table;
	}
	
	/// <summary>
	/// Splits a talk cell into typed entries. Line breaks become ';' and quotes are removed before
	/// splitting, so "1^Hi\n2^Bye" gives two entries, type 1 "Hi" and type 2 "Bye".
	/// </summary>
	public System.Collections.Generic.List<CharTalk> StringParser_ForCTT( string input )
	{
		System.Collections.Generic.List<CharTalk> outList = new System.Collections.Generic.List<CharTalk>();
		
		input = input.Replace( "\n", ";" );
		input = input.Replace( "\"", string.Empty );
		
		string[] Splits1 = input.Split( ';' );
		
		for( int i = 0; i < Splits1.Length; ++i  )
		{
			if( Splits1[i].Length > 1 )
			{
				CharTalk insC = new CharTalk();
				
				string[] Splits2 = Splits1[i].Split( '^' );
				
				// Each piece longer than one character must contain '^' and start with an integer;
				// without '^' the read of Splits2[1] throws, and text after a second '^' is
				// dropped.
				insC.TALK_TYPE = int.Parse( Splits2[0] );
				insC.TALK_CONTENTS = Splits2[1];
				
				outList.Add( insC );
			}
		}
		
		return outList;
	}
	
	/// <summary>
	/// Turns a multi-line cell into a list of lines: line breaks and ';' both separate entries and
	/// quotes are removed. Example: "ab\nc;de" gives {"ab", "de"}.
	/// </summary>
	public System.Collections.Generic.List<string> StringParser( string input )
	{
		System.Collections.Generic.List<string> outList = new System.Collections.Generic.List<string>();
		
		input = input.Replace( "\n", ";" );
		input = input.Replace( "\"", string.Empty );
		
		string[] Splits1 = input.Split( ';' );
		
		for( int i = 0; i < Splits1.Length; ++i  )
		{
			// Pieces of one character or less are dropped, which removes the empty pieces from
			// consecutive separators along with any genuine single-character line.
			if( Splits1[i].Length > 1 )
			{
				outList.Add( Splits1[i] );
			}
		}
		
		return outList;
	}
	
	public AchievementTable[]	Load_ACV_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		AchievementTable[] Table = new AchievementTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new AchievementTable();

			int	index = 0;
			
			// Reads seven cells in order: three ints, then four MISSION_CONTENTS strings.
			Table[Row].INDEX  = int.Parse( cells[i][index++] );
			Table[Row].ACV_GROUP_INDEX  = int.Parse( cells[i][index++] );
			Table[Row].MISSION_SORT  = int.Parse( cells[i][index++] );
			Table[Row].MISSION_CONTENTS[0]  = cells[i][index++];
			Table[Row].MISSION_CONTENTS[1]  = cells[i][index++];
			Table[Row].MISSION_CONTENTS[2]  = cells[i][index++];
			Table[Row].MISSION_CONTENTS[3]  = cells[i][index++];
		}
		
		return Table;
	}

	public BossTable[] Load_BST_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		BossTable[] Table = new BossTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new BossTable();

			int	index = 0;
			
			Table[Row].BOSS_INDEX = int.Parse( cells[i][index++] );
			Table[Row].IDENTITY   = int.Parse( cells[i][index++] );
			Table[Row].MAP_INDEX  = int.Parse( cells[i][index++] );
			// Mixed layout: the name comes from cell 3 plus the language index and the rest from
			// fixed cells 6 to 19; cell 9 is not read.
			Table[Row].BOSS_NAME  = cells[i][3 + Main.st_UserData.m_LanguageIdx];

			Table[Row].RARITY  = int.Parse( cells[i][6 ] );
			Table[Row].BOSS_TYPE  = int.Parse( cells[i][7 ] );
			
			Table[Row].BOSS_LOOK 			  = cells[i][ 8];
			Table[Row].BOSS_ATTACK 			  = cells[i][10];
		    Table[Row].BOSS_ATTACK_INTERVAL   = float.Parse( cells[i][11], CultureInfo.InvariantCulture );
			Table[Row].BOSS_ATTACK_RANGE 	  = float.Parse(  cells[i][12], CultureInfo.InvariantCulture );
			Table[Row].BOSS_ATTACK_DELAY      = int.Parse(cells[i][13] );
			Table[Row].SPECIAL_SKILL          = cells[i][14];
			Table[Row].EFFECT_PERIOD          = float.Parse( cells[i][15], CultureInfo.InvariantCulture );
			Table[Row].EFFECT_DURATION        = float.Parse( cells[i][16], CultureInfo.InvariantCulture );
			Table[Row].EFFECT_INTENSITY       = float.Parse( cells[i][17], CultureInfo.InvariantCulture );
			Table[Row].EFFECT_IMAGE 	      = cells[i][18];
			Table[Row].EFFECT_REWARD 		  = int.Parse( cells[i][19]);
			// Speech and skill name are taken at 20 and 23 plus the language index.
			Table[Row].BOSS_SPEECH_BEFORE 	  = cells[i][20 + Main.st_UserData.m_LanguageIdx];
			Table[Row].BOSS_SKILL_NAME        = cells[i][23 + Main.st_UserData.m_LanguageIdx];
			
			// Boss HP grows by 4% of 900 per identity step: IDENTITY 0 gives 900 and IDENTITY 5
			// gives (int)(900 * 1.2) = 1080.
			Table[Row].SD_HP = (int)(900f * ( (Table[Row].IDENTITY + 25)/25f )  );
		}
		
		return Table;
	 }
	
	public ShopTable[]	Load_SHT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		ShopTable[] Table = new ShopTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new ShopTable();

			int	index = 0;
			
			// Shop row: index and level, four POS_COUNT strings kept unparsed, then the unlock,
			// price and image columns.
			Table[Row].SHT_INDEX = int.Parse( cells[i][index++] );
			Table[Row].LEVEL  = int.Parse( cells[i][index++] );
			
			for( int j=0; j<4; ++j)
				Table[Row].POS_COUNT[j] = cells[i][index++];
			
			Table[Row].NEXT_INDEX  = int.Parse( cells[i][index++] );
			Table[Row].MAX_UNLOCK  = int.Parse( cells[i][index++] );
			Table[Row].NEED_GOLD  = int.Parse( cells[i][index++] );
			Table[Row].NPC_SAY  = int.Parse( cells[i][index++] );
			Table[Row].BG_IMAGE  = cells[i][index++];
			Table[Row].HALL_IMAGE  	= cells[i][index++];
			Table[Row].HALL_NEW  = int.Parse( cells[i][index++] );
		}
		
		return Table;
	}

	public WorldMapTable[]	Load_WMT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		WorldMapTable[] Table = new WorldMapTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new WorldMapTable();

			int	index = 0;
			
			// Cells: Index, four MAP_DESC strings in language order, then six ints ending with
			// MAX_ATK.
			Table[Row].Index = int.Parse( cells[i][index++] );
			
			for( int j=0; j<4; ++j)
				Table[Row].MAP_DESC[j]  = cells[i][index++];
			
			Table[Row].ELITE_START_STAGE  = int.Parse( cells[i][index++] );
			Table[Row].OPEN_SCENE  = int.Parse( cells[i][index++] );
			
			Table[Row].CLEAR_REWARD  = int.Parse( cells[i][index++] );
			Table[Row].BOSS_ATK  = int.Parse( cells[i][index++] );
			
			Table[Row].MIN_ATK  = int.Parse( cells[i][index++] );
			Table[Row].MAX_ATK  = int.Parse( cells[i][index++] );
		}
		
		
		// Second pass over the finished array: each map's last stage is one below the next map's
		// ELITE_START_STAGE, and the final map ends at 700. Every slot must be filled, so this
		// sheet can have no skipped rows, and rows must be in ascending stage order.
		for( int i = 0; i < Table.Length; ++i )
		{
			Table[i].MAX_STAGE = 700;
			
			if( i+1 < Table.Length )
			{
				// Example: maps starting at 1 and 31 give the first map MAX_STAGE 30.
				Table[i].MAX_STAGE = Table[i+1].ELITE_START_STAGE - 1;
			}
		}
		
		return Table;
	}
	
	public AzitTable[]	Load_AZT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		AzitTable[] Table = new AzitTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new AzitTable();

			int	index = 0;
			
			// Cells 0 to 4 are five ints; the four upgrade materials start at cell 5.
			Table[Row].LEVEL = int.Parse( cells[i][index++] );
			
			Table[Row].NEED_PRINCESS_LEVEL  = int.Parse( cells[i][index++] );
			Table[Row].PARTY_MAX  = int.Parse( cells[i][index++] );
			Table[Row].MINE_PICKAXE  = int.Parse( cells[i][index++] );
			Table[Row].FARM_STAT  = int.Parse( cells[i][index++] );
			
			CharLevelTable LVT = Main.st_GameTableManager.Find_LVT_Table(Table[Row].NEED_PRINCESS_LEVEL);
			// Gold cap starts as the level's NEED_GOLD times the level times 20, then is scaled by
			// level. Example: NEED_GOLD 100 at level 80 gives 160,000, multiplied by 60 to
			// 9,600,000.
			Table[Row].PET_MAX_GOLD = (int)LVT.NEED_GOLD * Table[Row].NEED_PRINCESS_LEVEL * 20;
			if( Table[Row].NEED_PRINCESS_LEVEL == 90 )
				Table[Row].PET_MAX_GOLD *= 80;
			if( Table[Row].NEED_PRINCESS_LEVEL == 85 )
				Table[Row].PET_MAX_GOLD *= 70;
			if( Table[Row].NEED_PRINCESS_LEVEL == 80 )
				Table[Row].PET_MAX_GOLD *= 60;
			if( Table[Row].NEED_PRINCESS_LEVEL == 75 )
				Table[Row].PET_MAX_GOLD *= 50;
			// Levels below 75 use a multiplier of 30; levels 76 to 79, 81 to 84, 86 to 89 or above
			// 90 match no branch and keep the unscaled value.
			if( Table[Row].NEED_PRINCESS_LEVEL < 75 )
				Table[Row].PET_MAX_GOLD *= 30;
			
			
			// Level 6 gets 9000; other levels get (LEVEL + 1) * 300, so level 2 gets 900.
			if( Table[Row].LEVEL == 6 )
				Table[Row].TOWN_REWARD = 9000;
			else
				Table[Row].TOWN_REWARD = ((Table[Row].LEVEL+1) * 10 ) * 30;
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].UPGRDE_MATERIAL[j]  = cells[i][index++];
			}
		}
		
		return Table;
	}
	
	public PrivateAzitTable[]	Load_PAZ_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		PrivateAzitTable[] Table = new PrivateAzitTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1; ++i	)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new PrivateAzitTable();

			int	index = 0;
			
			Table[Row].INDEX = int.Parse( cells[i][index++] );
			Table[Row].STATUE_INDEX  = int.Parse( cells[i][index++] );
			// Parsed as long, so this column may exceed the int range.
			Table[Row].FARM_UPGRADE_COUNT  = long.Parse( cells[i][index++] );			
			Table[Row].SQ_SCENE  = int.Parse( cells[i][index++] );
			
			Table[Row].FARM_OPEN_SCENE = int.Parse( cells[i][index++] );
			Table[Row].FARM_OPEN_SCENE_STAT = int.Parse( cells[i][index++] );
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].UNLOCK_MATERIAL[j]  = cells[i][index++];
			}
		}
		
		return Table;
	}
	
	public ServerBattleTable[]	Load_SBT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		ServerBattleTable[] Table = new ServerBattleTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new ServerBattleTable();

			int	index = 0;
			
			// Reads ROW and MAX_LEVEL; the four materials and the reward cell follow from cell 2.
			Table[Row].ROW = int.Parse( cells[i][index++] );
			Table[Row].MAX_LEVEL  = int.Parse( cells[i][index++] );
			
			CharLevelTable LVT = Main.st_GameTableManager.Find_LVT_Table(Table[Row].MAX_LEVEL);
			// Example: MAX_LEVEL 50 with a level row whose NEED_GOLD is 200 gives 200,000 before
			// the row multiplier.
			Table[Row].PET_MAX_GOLD = (int)LVT.NEED_GOLD * Table[Row].MAX_LEVEL * 20;
			// ROW 0, 1 and 2 get multipliers 100, 150 and 200 with matching town rewards and farm
			// stats; any other ROW keeps the unscaled gold and leaves TOWN_REWARD and FARM_STAT at
			// their defaults.
			if( Table[Row].ROW == 2 )
			{
				Table[Row].PET_MAX_GOLD *= 200;
				Table[Row].TOWN_REWARD = 9000;
				Table[Row].FARM_STAT = 100;
			}
			if( Table[Row].ROW == 1 )
			{
				Table[Row].PET_MAX_GOLD *= 150;
				Table[Row].TOWN_REWARD = 6000;
				Table[Row].FARM_STAT = 60;
			}
			if( Table[Row].ROW == 0 )
			{
				Table[Row].PET_MAX_GOLD *= 100;
				Table[Row].TOWN_REWARD = 3000;
				Table[Row].FARM_STAT = 40;
			}
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].UPGRADE_MATERIAL[j]  = cells[i][index++];
			}
			
			Table[Row].NEW_REWARD_LV = cells[i][index++];
		}
		
		return Table;
	}
	
	public Server5WinBattleTable[] Load_SFB_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		Server5WinBattleTable[] Table = new Server5WinBattleTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new Server5WinBattleTable();

			int	index = 0;
			
			Table[Row].ROW = int.Parse( cells[i][index++] );
			
			// Every row uses the level 100 row, so each gets NEED_GOLD * 100 * 20 * 100, that is
			// NEED_GOLD times 200,000.
			CharLevelTable LVT = Main.st_GameTableManager.Find_LVT_Table(100);
			Table[Row].PET_MAX_GOLD = (int)LVT.NEED_GOLD*100 * 20;
			Table[Row].PET_MAX_GOLD *= 100;
		}
		
		return Table;
	}
	
	public RaidBossTable[] Load_RBT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		RaidBossTable[] Table = new RaidBossTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new RaidBossTable();

			int	index = 0;
			
			Table[Row].INDEX = int.Parse( cells[i][index++] );
			Table[Row].CHAR_LEVEL  = int.Parse( cells[i][index++] );
			Table[Row].BOSS_INDEX  = int.Parse( cells[i][index++] );
			Table[Row].IDENTITY  = int.Parse( cells[i][index++] );
			// Cells: four ints, the name, then four TALK strings.
			Table[Row].BOSS_NAME  = cells[i][index++];
			
			for( int j=0; j<4; ++j)
				Table[Row].TALK[j]  = cells[i][index++];
			
			CharLevelTable LVT = Main.st_GameTableManager.Find_LVT_Table(Table[Row].CHAR_LEVEL);
			// Rewards are derived rather than read: a third of the level's MAX_EXP truncated (100
			// gives 33), (INDEX + 1) * 2 gold (INDEX 4 gives 10) and CHAR_LEVEL / 10 princess
			// experience (45 gives 4).
			Table[Row].ADD_EXP = (int)(LVT.MAX_EXP/3f);
			Table[Row].ADD_GOLD = (Table[Row].INDEX + 1) * 2;
			Table[Row].ADD_PRINCESS_EXP = Table[Row].CHAR_LEVEL/10;
		}
		
		return Table;
	}
	
	public StoryQuestTable[] Load_SQT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		StoryQuestTable[] Table = new StoryQuestTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new StoryQuestTable();

			int	index = 0;
			
			// Cells: two ints, the description, then four talk and four monster name strings.
			Table[Row].INDEX = int.Parse( cells[i][index++] );
			Table[Row].SQ_SCENE  = int.Parse( cells[i][index++] );
			Table[Row].SQ_DESC  = cells[i][index++];
			
			for( int j=0; j<4; ++j)
				Table[Row].SQ_TALK[j]  = cells[i][index++];
			
			for( int j=0; j<4; ++j)
				Table[Row].MONSTER_NAME[j]  = cells[i][index++];
		}
		
		return Table;
	}
	
	public SummonStoneTable[] Load_SUT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		SummonStoneTable[] Table = new SummonStoneTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new SummonStoneTable();

			int	index = 0;
			
			Table[Row].CHAR_INDEX = int.Parse( cells[i][index++] );
			
			for( int j=0; j<4; ++j)
				Table[Row].NEED_NAME[j]  = cells[i][index++];
			for( int j=0; j<4; ++j)
				Table[Row].NEED_NUM[j]  = cells[i][index++];
			
			// The acquisition and summon time columns follow the four name and four count strings,
			// at cells 9 and 10.
			Table[Row].ACQUISITION = int.Parse( cells[i][index++] );
			Table[Row].m_SummonSecond = int.Parse( cells[i][index++] );
		}
		
		return Table;
	}
	
	public MonsterGroupTable[] Load_MGT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		MonsterGroupTable[] Table = new MonsterGroupTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new MonsterGroupTable();

			int	index = 0;
			
			Table[Row].MOB_GROUP = int.Parse( cells[i][index++] );
			Table[Row].MOB_GROUP_NAME  = cells[i][index++];
			
			// Reads up to five wave cells, each a comma list of monster indices, into
			// WAVE_N_MONSTER_GROUP and counts all indices in MON_NUM. The lists must already exist
			// on the new MonsterGroupTable and MGTLine.
			int rowCellNum = 0;
			Table[Row].WAVE_NUM = 4;

			for( int j=0; j<5; ++j)
			{
				MGTLine mgtL = new MGTLine();
				mgtL.isNullLine = false;
				
				int[] temp2 = null;
				
				DotSplit( ref temp2, cells[i][index++] );
				
				// The first empty wave cell after wave 0 ends the row: the previous wave is
				// flagged isNullLine and WAVE_NUM becomes its count. Example: "1,2", "3", "" gives
				// two waves, wave 1 flagged, WAVE_NUM 2 and MON_NUM 3. An empty wave 0 is still
				// added and does not stop the loop.
				if( 0 == temp2.Length && j >= 1 )
				{
					Table[Row].WAVE_N_MONSTER_GROUP[j-1].isNullLine = true;
					Table[Row].WAVE_NUM = j;
					
					break;
				}
				
				// When all five cells hold monsters no break happens, so the fifth wave carries
				// the flag and WAVE_NUM stays 4.
				if( j == 4 )
					mgtL.isNullLine = true;
				
				for( int k=0; k<temp2.Length; ++k)
				{
					mgtL.MON_INDEX.Add( temp2[k] );
					rowCellNum++;
				}
				
				Table[Row].WAVE_N_MONSTER_GROUP.Add( mgtL );
			}
			
			Table[Row].MON_NUM = rowCellNum;
		}
		
		return Table;
	}
	
	public CharLevelTable[]	Load_LVT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		CharLevelTable[] Table = new CharLevelTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new CharLevelTable();

			int	index = 0;
			
			// Seven int cells; the level table is loaded in Start because other loaders look rows
			// up in it.
			Table[Row].CHAR_LEVEL	= int.Parse( cells[i][index++] );
			Table[Row].NEED_GOLD	= int.Parse( cells[i][index++] );
			Table[Row].MAX_EXP 		= int.Parse( cells[i][index++] );
			Table[Row].PERM_INCREASE= int.Parse( cells[i][index++] );
			
			Table[Row].FARM_CMD_TIME = int.Parse( cells[i][index++] );
			Table[Row].MINE_CMD_TIME = int.Parse( cells[i][index++] );
			Table[Row].PET_CMD_TIME = int.Parse( cells[i][index++] );
		}
		
		return Table;
	}
	
	public MaterialItemTable[]	Load_MIT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		MaterialItemTable[] Table = new MaterialItemTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new MaterialItemTable();
			
			int	index = 0;
			
			// Three ints, four NAME strings, then the CHANNEL string.
			Table[Row].INDEX = int.Parse( cells[i][index++] );
			Table[Row].SORT 	 = int.Parse( cells[i][index++] );
			Table[Row].GRADE = int.Parse( cells[i][index++] );
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].NAME[j]  = cells[i][index++];
			}
			
			Table[Row].CHANNEL 	 = cells[i][index++];
		}
		
		return Table;
	}
	
	/// <summary>
	/// Appends one buff entry per '^'-separated "index,value" piece to the given list; it adds to
	/// what is there and never replaces the list. Example: "3,1.5^7,20" adds buff 3 with 1.5 and
	/// buff 7 with 20. An empty string adds nothing.
	/// </summary>
	public void		LoadBuffEffect( ref System.Collections.Generic.List<MaterialMixTable_BuffInfo> effect, string inStr )
	{
		if( inStr == string.Empty )
			return;
		
		string[] Splits1 = inStr.Split( '^' );
		
		for( int i = 0; i < Splits1.Length; ++i )
		{
			// Pieces of one character or less are skipped; a longer piece without a comma throws
			// at Splits2[1].
			if( Splits1[i].Length > 1 )
			{
				MaterialMixTable_BuffInfo buffInfo = new MaterialMixTable_BuffInfo();
				
				string[] Splits2 = Splits1[i].Split( ',' );
				
				buffInfo.BUFF_INDEX = int.Parse(Splits2[0]);
				// Sheet floats are parsed with the invariant culture, so the sheet uses '.' as the
				// decimal separator. The same holds for every float column.
				buffInfo.BUFF_VALUE = float.Parse(Splits2[1], CultureInfo.InvariantCulture);
				
				effect.Add( buffInfo );
			}
		}
	}
	
	public MaterialMixTable[]	Load_MIX_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		MaterialMixTable[] Table = new MaterialMixTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new MaterialMixTable();

			int	index = 0;
			
			// Layout: INDEX, category, body action, material index list, material count list,
			// price, armor slot, sort index, part index list, buffs, option stat, four OPTION_UP
			// strings, MIX_RESULT, then four MIX_BODY_PARTS strings.
			Table[Row].INDEX = int.Parse( cells[i][index++] );
			Table[Row].MIX_CATEGORY_ID = int.Parse( cells[i][index++] );
			Table[Row].BODY_ACTION = int.Parse( cells[i][index++] );
			
			DotSplit( ref Table[Row].NEED_MATERIAL_INDEX, cells[i][index++] );
			DotSplit( ref Table[Row].NEED_MATERIAL_COUNT, cells[i][index++] );
			
			// The index and count lists pair up by position and may hold at most eight entries. A
			// mismatch only queues a message box; the row is still kept and parsing continues.
			if( Table[Row].NEED_MATERIAL_INDEX.Length != Table[Row].NEED_MATERIAL_COUNT.Length ||
				Table[Row].NEED_MATERIAL_INDEX.Length > 8 )
			{
				Main.st_MessageBoxManager.Add_Message( GameMessageType.NorMessage, "MIX table error" );
			}
			
			// Price is parsed as long, so it may exceed the int range.
			Table[Row].MIX_PRICE = long.Parse( cells[i][index++] );
			
			// ARMOR_POS values are compared with GetArmorPos results by the dress lookups above,
			// so they follow its numbering: fighters' bands of ten, 35 for pets and 40 for the
			// princess.
			Table[Row].ARMOR_POS = int.Parse( cells[i][index++] );
			Table[Row].MIX_SORT_INDEX = int.Parse( cells[i][index++] );

			DotSplit( ref Table[Row].PART_INDEX_LIST, cells[i][index++] );
			
			LoadBuffEffect( ref Table[Row].BUFF_EFFECT, cells[i][index++] );
			
			Table[Row].OPTION_UP_UPDATE_STAT = int.Parse( cells[i][index++] );
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].OPTION_UP[j] = cells[i][index++];
			}
			
			Table[Row].MIX_RESULT = cells[i][index++];
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].MIX_BODY_PARTS[j] = cells[i][index++];
			}
		}
		
		return Table;
	}
	
	public BuffTable[]	Load_BUF_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		BuffTable[] Table = new BuffTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new BuffTable();

			int	index = 0;
			
			// Five ints, three text cells, then four ICON strings.
			Table[Row].INDEX = int.Parse( cells[i][index++] );
			Table[Row].REASON_INDEX = int.Parse( cells[i][index++] );
			Table[Row].EFFECT_INDEX = int.Parse( cells[i][index++] );
			Table[Row].EFFECT_VALUE = int.Parse( cells[i][index++] );
			Table[Row].EFFECT_TYPE = int.Parse( cells[i][index++] );
			Table[Row].STAT_DESC = cells[i][index++];
			Table[Row].BUFF_DESC = cells[i][index++];
			Table[Row].EFFECT_SPRITE = cells[i][index++];
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].ICON[j] = cells[i][index++];
			}
		}
		
		return Table;
	}
	
	public PrincessSkillTable[] Load_PST_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		PrincessSkillTable[] Table = new PrincessSkillTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new PrincessSkillTable();

			int	index = 0;
			
			Table[Row].INDEX = int.Parse( cells[i][index++] );
			Table[Row].SKILL_INDEX = int.Parse( cells[i][index++] );
			// LEVEL and VALUE are read as floats with the invariant culture.
			Table[Row].LEVEL = float.Parse( cells[i][index++], CultureInfo.InvariantCulture );
			Table[Row].VALUE = float.Parse( cells[i][index++], CultureInfo.InvariantCulture );
			// Parsed as an int and only then widened to float, so a fractional cell such as "2.5"
			// throws.
			Table[Row].NEED_POINT = (float)(int.Parse( cells[i][index++] ));
			Table[Row].NEED_CHAR_NAME = cells[i][index++];
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].NEED_CHAR_LIST[j] = cells[i][index++];
			}
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].NEED_POINT_LIST[j] = cells[i][index++];
			}
		}
		
		return Table;
	}
	
	public FarmTable[] Load_FAT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		FarmTable[] Table = new FarmTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new FarmTable();

			int	index = 0;
			
			Table[Row].INDEX = int.Parse( cells[i][index++] );
			Table[Row].GROUP_NAME = int.Parse( cells[i][index++] );
			Table[Row].CATEGORY = int.Parse( cells[i][index++] );
			// Farm rows are found by this column in Find_FAT_Table_by_MITIndex.
			Table[Row].RESULT_ITEM_INDEX = int.Parse( cells[i][index++] );
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].REQUEST_MATERIAL_INDEX[j] = cells[i][index++];
			}
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].COST[j] = cells[i][index++];
			}
		}
		
		return Table;
	}
	
	public TalkTable[] Load_TKT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		TalkTable[] Table = new TalkTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new TalkTable();

			int	index = 0;
			
			// TALK_TYPE stays a string; four TALK_CONTENTS cells follow.
			Table[Row].TALK_SCENE = int.Parse( cells[i][index++] );
			Table[Row].TALK_TYPE = cells[i][index++];
			
			for( int j=0; j<4; ++j)
				Table[Row].TALK_CONTENTS[j] = cells[i][index++];
		}
		
		return Table;
	}

	public DayRewardTable[] Load_DRT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		DayRewardTable[] Table = new DayRewardTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new DayRewardTable();

			int	index = 0;
			
			// Three int cells; nothing is derived.
			Table[Row].CHAPTER = int.Parse( cells[i][index++] );
			Table[Row].STAGE = int.Parse( cells[i][index++] );
			Table[Row].REWARD = int.Parse( cells[i][index++] );
		}
		
		return Table;
	}
	
	public LevelBonusTable[] Load_LVB_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		LevelBonusTable[] Table = new LevelBonusTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new LevelBonusTable();

			int	index = 0;
			
			// Four int cells; this sheet is loaded in Start, not in LoadGameTable.
			Table[Row].MODE_INDEX = int.Parse( cells[i][index++] );
			Table[Row].STAGE_INDEX = int.Parse( cells[i][index++] );
			Table[Row].GOLD = int.Parse( cells[i][index++] );
			Table[Row].EXP = int.Parse( cells[i][index++] );
		}
		
		return Table;
	}

	public RuneTable[] Load_RNT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		RuneTable[] Table = new RuneTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new RuneTable();


			int	index = 0;
			
			Table[Row].INDEX = int.Parse( cells[i][index++] );
			Table[Row].RUNE_TYPE = int.Parse( cells[i][index++] );
			
			// Type 4 is stored as 2 and type 10 as 3, so later comparisons on RUNE_TYPE, such as
			// in Find_NextEnchat_RNT_Table, see only the remapped values.
			if( Table[Row].RUNE_TYPE == 4 )
				Table[Row].RUNE_TYPE = 2;
			if( Table[Row].RUNE_TYPE == 10 )
				Table[Row].RUNE_TYPE = 3;
			
			Table[Row].PROB_GRP = int.Parse( cells[i][index++] );
			Table[Row].LEVEL = int.Parse( cells[i][index++] );
			Table[Row].RUNE_EFFECT_INDEX = int.Parse( cells[i][index++] );
			Table[Row].RUNE_EFFECT_NAME = int.Parse( cells[i][index++] );
			// The sheet value here is the starting point that LoadRuneValueServerData may replace.
			Table[Row].RUNE_VALUE = float.Parse( cells[i][index++], CultureInfo.InvariantCulture );
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].RUNE_NEED[j] = cells[i][index++];
			}
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].MONSTER_CHANNEL[j] = cells[i][index++];
			}
		}
		
		return Table;
	}
	
	public SkillLevelUpTable[] Load_SLU_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		SkillLevelUpTable[] Table = new SkillLevelUpTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new SkillLevelUpTable();

			int	index = 0;
			
			Table[Row].SK_LEVEL = int.Parse( cells[i][index++] );
			// Read through double and cast to long, so a cell like "1200.0" or "1.5E+07" parses;
			// any fraction is truncated, "1234.9" giving 1234.
			Table[Row].NEED_GOLD= (long)double.Parse( cells[i][index++], CultureInfo.InvariantCulture );
		}
		
		return Table;
	}
	
	public SpecialWeaponTable[] Load_SWT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		SpecialWeaponTable[] Table = new SpecialWeaponTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new SpecialWeaponTable();

			int	index = 0;
			
			// Seven int cells, SK_EFFECT as a float, SK_ANIMATION, four option strings, then
			// NEED_ITEM and MODEL_NAME.
			Table[Row].INDEX = int.Parse( cells[i][index++] );
			Table[Row].TYPE = int.Parse( cells[i][index++] );
			Table[Row].LEVEL = int.Parse( cells[i][index++] );
			Table[Row].NAME = int.Parse( cells[i][index++] );
			Table[Row].ATK = int.Parse( cells[i][index++] );
			Table[Row].SK_ID = int.Parse( cells[i][index++] );
			Table[Row].SK_LEVEL = int.Parse( cells[i][index++] );
			Table[Row].SK_EFFECT = float.Parse( cells[i][index++], CultureInfo.InvariantCulture );
			Table[Row].SK_ANIMATION = cells[i][index++];
			
			for( int j=0; j<4; ++j)
				Table[Row].SK_ANIMATION_OPTION[j] = cells[i][index++];
			
			Table[Row].NEED_ITEM = cells[i][index++];
			Table[Row].MODEL_NAME = cells[i][index++];
		}
		
		return Table;
	}
	
	public PetTable[] Load_PET_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		PetTable[] Table = new PetTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new PetTable();

			int	index = 0;
			
			Table[Row].UID = int.Parse( cells[i][index++] );
			Table[Row].PET_TYPE = int.Parse( cells[i][index++] );
			Table[Row].PET_SUBTYPE = int.Parse( cells[i][index++] );
			
			// Three interleaved pairs, each an int type followed by a float value, in cells 3 to
			// 8.
			for( int j=0; j<3; ++j)
			{
				Table[Row].EFFECT_TYPE[j] = int.Parse( cells[i][index++] );
				Table[Row].EFFECT_VALUE[j] = float.Parse( cells[i][index++], CultureInfo.InvariantCulture );
			}
			
			Table[Row].NEED_DIA = int.Parse( cells[i][index++] );
			Table[Row].SKILL_TYPE = int.Parse( cells[i][index++] );
			Table[Row].SKILL_EFFECT = int.Parse( cells[i][index++] );
			Table[Row].SKILL_CHANCE = int.Parse( cells[i][index++] );
			Table[Row].SKILL_DESC = cells[i][index++];
			Table[Row].SKILL_NEED_TYPE = cells[i][index++];
			
			for( int j=0; j<4; ++j)
				Table[Row].SKILL_NEED_LIST[j] = cells[i][index++];
			
			// Six int chance cells, then four image strings end the row.
			for( int j=0; j<6; ++j)
				Table[Row].GASHA_CHANCE[j] = int.Parse( cells[i][index++] );
			
			for( int j=0; j<4; ++j)
				Table[Row].PET_IMAGE[j] = cells[i][index++];
		}
		
		return Table;
	}	

	public PetLevelTable[] Load_PLT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		PetLevelTable[] Table = new PetLevelTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new PetLevelTable();

			int	index = 0;
			
			// Three ints and the FARM_SEC float.
			Table[Row].PL_LEVEL = int.Parse( cells[i][index++] );
			Table[Row].NEED_EXP = int.Parse( cells[i][index++] );
			Table[Row].NEED_GOLD = int.Parse( cells[i][index++] );
			Table[Row].FARM_SEC = float.Parse( cells[i][index++], CultureInfo.InvariantCulture );
		}
		
		return Table;
	}
	
	public RuneEnchantPercentTable[] Load_REP_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		RuneEnchantPercentTable[] Table = new RuneEnchantPercentTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new RuneEnchantPercentTable();

			int	index = 0;
			
			// Six int cells; rows are found by TYPE and LEVEL together.
			Table[Row].SHEET_ID = int.Parse( cells[i][index++] );
			Table[Row].TYPE = int.Parse( cells[i][index++] );
			Table[Row].LEVEL = int.Parse( cells[i][index++] );
			Table[Row].GOLD_PER = int.Parse( cells[i][index++] );
			Table[Row].ORI_RUNE_PER = int.Parse( cells[i][index++] );
			Table[Row].FAILRURE_PER = int.Parse( cells[i][index++] );
		}
		
		return Table;
	}
	
	public WeaponEnchantPercentTable[] Load_WEP_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		WeaponEnchantPercentTable[] Table = new WeaponEnchantPercentTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new WeaponEnchantPercentTable();

			int	index = 0;
			
			// Six int cells; WS_CLASS is the type Find_WEP_Table matches.
			Table[Row].ANVIL_ID = int.Parse( cells[i][index++] );
			Table[Row].WS_CLASS = int.Parse( cells[i][index++] );
			Table[Row].LEVEL = int.Parse( cells[i][index++] );
			Table[Row].WS_GOLD = int.Parse( cells[i][index++] );
			Table[Row].NEED_COUNT = int.Parse( cells[i][index++] );
			Table[Row].WS_PROB = int.Parse( cells[i][index++] );
		}
		
		return Table;
	}
	
	public DayQuestTable[]	Load_DQT_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		DayQuestTable[] Table = new DayQuestTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new DayQuestTable();

			int	index = 0;
			
			// Five ints, the item name, then four QUEST_NAME strings.
			Table[Row].DQT_INDEX = int.Parse( cells[i][index++] );
			Table[Row].CATEGORY = int.Parse( cells[i][index++] );
			Table[Row].NEED_COUNT = int.Parse( cells[i][index++] );
			Table[Row].REWARD_CNT = int.Parse( cells[i][index++] );
			Table[Row].RESULT_ITEM_INDEX = int.Parse( cells[i][index++] );
			Table[Row].RESULT_ITEM_NAME = cells[i][index++];
			
			for( int j=0; j<4; ++j)
			{
				Table[Row].QUEST_NAME[j] = cells[i][index++];
			}
		}
		
		return Table;
	}	

	public TestTowerTable[] Load_TST_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		TestTowerTable[] Table = new TestTowerTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new TestTowerTable();

			int	index = 0;
			
			// Eight int cells; TEST_INDEX is the lookup key.
			Table[Row].TEST_INDEX = int.Parse( cells[i][index++] );
			Table[Row].GROUP_INDEX = int.Parse( cells[i][index++] );
			Table[Row].NEED_ENTER_COUNT = int.Parse( cells[i][index++] );
			Table[Row].USE_DIAMOND = int.Parse( cells[i][index++] );
			Table[Row].CHALLENGE_ITEM_COUNT = int.Parse( cells[i][index++] );
			Table[Row].CLEAR_REWARD = int.Parse( cells[i][index++] );
			Table[Row].TEST_TIME = int.Parse( cells[i][index++] );
			Table[Row].TALK_ID = int.Parse( cells[i][index++] );
		}
		
		return Table;
	}

	public PassiveTable[] Load_PSV_CSVFile( string FileName )
	{
		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		string[] Separator = { ";" };
		string[][] cells;
		string[] rows;
		rows = Sheet.text.Replace("\r\n", ";").Split(Separator, System.StringSplitOptions.None);
		
		cells = new string[rows.Length][];
		PassiveTable[] Table = new PassiveTable[rows.Length-2];
		
		for (var i = 0; i < rows.Length; i ++)
		{
			cells[i] = rows[i].Split('|');
		}
		
		for( int i = 1; i < cells.Length-1	; ++i)
		{
			if( cells[i][0].Length < 1)  continue;
			
			if( cells[i][1].Length < 1)  continue;
			
			int Row = i-1;
			
			Table[Row] = new PassiveTable();

			int	index = 0;

			Table[Row].LEVEL = int.Parse( cells[i][index++] );
			Table[Row].NAME = int.Parse( cells[i][index++] );
			Table[Row].CLASS_TYPE = int.Parse( cells[i][index++] );
			
			// Two type and value pairs, each an int followed by an invariant-culture float, in
			// cells 3 to 6; the experience, four images, four descriptions and ACTIVE_DESC follow.
			Table[Row].VALUE_1_TYPE[0] = int.Parse( cells[i][index++] );
			Table[Row].VALUE_1[0] = float.Parse( cells[i][index++], CultureInfo.InvariantCulture );

			Table[Row].VALUE_1_TYPE[1] = int.Parse( cells[i][index++] );
			Table[Row].VALUE_1[1] = float.Parse( cells[i][index++], CultureInfo.InvariantCulture );
			
			Table[Row].NEED_EXP_REWARD = int.Parse( cells[i][index++] );
			
			for( int k=0; k<4; ++k )
			{
				Table[Row].PSV_IMAGE[k] = cells[i][index++];
			}
			
			for( int k=0; k<4; ++k )
			{
				Table[Row].PSV_DESC[k] = cells[i][index++];
			}
			
			Table[Row].ACTIVE_DESC = cells[i][index++];
		}
		
		return Table;
	}

	/********************************************************** CSV READ END	*/
}
