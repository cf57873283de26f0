/*
 * Holds one hero's inventory record on the client, with its stored values in ObscuredInt fields,
 * which the Anti-Cheat Toolkit keeps encoded in memory and converts implicitly to and from int. A
 * few values are worked out on each read rather than stored: power asks the character manager,
 * CostumeTable looks up the mix table, and m_CharType and m_State reinterpret charTable and state.
 * Most of the class is pass-through properties under many names that read and write the same
 * backing fields, so a write through any name shows through every other name of that field. The
 * array names share the array reference itself, and two ref properties hand out the skillSlots
 * field so it can be reassigned.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class CharInvenData
{
    /// <summary>
    /// Four slots, each -1 by default. Every instance gets its own arrays from these initializers,
    /// so changing an element in one record never changes another record's array.
    /// </summary>
    public ObscuredInt[] equipIds = new ObscuredInt[] { -1, -1, -1, -1 };
    /// <summary>
    /// Pairs by position with equipIds and starts at 0 in all four slots. This class never checks
    /// that the two arrays keep the same length, so a caller that swaps one of them must size the
    /// other itself.
    /// </summary>
    public ObscuredInt[] equipLevels = new ObscuredInt[] { 0, 0, 0, 0 };
    /// <summary>
    /// The CharTable row index of the hero, as opposed to uniqueIndex, which tells two copies of
    /// the same hero apart. All the names in the run further down that starts with CharIndex read
    /// and write this field.
    /// </summary>
    public ObscuredInt charIndex;
    /// <summary>
    /// Defaults to -1. Nothing in this class links petId to petTable, so each has to be set on its
    /// own.
    /// </summary>
    public ObscuredInt petId = -1;
    /// <summary>
    /// level has no storage of its own and reads and writes exp. Setting level to 30 leaves exp at
    /// 30, and setting exp changes level the same way.
    /// </summary>
    public ObscuredInt level { get { return exp; } set { exp = value; } }
    public ObscuredInt exp;
    /// <summary>
    /// Five entries, each -2 by default rather than the -1 the other empty ids use. The rune and
    /// skill names near the end of the class all share this one array.
    /// </summary>
    public ObscuredInt[] skillSlots = new ObscuredInt[] { -2, -2, -2, -2, -2 };
    /// <summary>
    /// -1 is the only value CostumeTable treats as no costume and returns null for without a
    /// lookup. Any other value, including other negatives, goes to Find_MIX_Table on every read, so
    /// costumeId 5 means Find_MIX_Table(5) each time CostumeTable is read.
    /// </summary>
    public ObscuredInt costumeId = -1;
    public ObscuredInt grade;
    /// <summary>
    /// Nothing else in this class reads or writes star. The m_Star name further down maps to state,
    /// not to this field.
    /// </summary>
    public ObscuredInt star;
    /// <summary>
    /// Worked out again on every read by passing this whole record to GetBattlePoint and casting
    /// the result to int, so it always reflects the current field values and nothing is cached. It
    /// has no setter, and Main.st_CharacterManager must exist whenever it is read.
    /// </summary>
    public ObscuredInt power { get { return (int)Main.st_CharacterManager.GetBattlePoint(this); } }
    /// <summary>
    /// Held as a plain int so that m_State can expose it as CHAR_INVENTORY_STATE. The names in the
    /// run from byState onward write this same value.
    /// </summary>
    public ObscuredInt state;
    /// <summary>
    /// Must be set before m_CharType is read, because that property goes straight to charTable.Kind
    /// with no null check and would throw otherwise.
    /// </summary>
    public CharTable charTable;
    public PetTable petTable;
    /// <summary>
    /// A plain float that is not obscured, unlike the int fields. No code in this class reads or
    /// writes it.
    /// </summary>
    public float stateTime;

    // Values the callers read that the record above does not hold.
    /// <summary>
    /// The hero's unique index in the player's inventory, the key the server and
    /// CharacterManager.FindInvenChar use; callers set -1 for a hero that is no inventory entry.
    /// </summary>
    public ObscuredInt uniqueIndex;
    /// <summary>
    /// SpecialWeaponTable index of the equipped special weapon, -1 none.
    /// </summary>
    public ObscuredInt specialWeaponId = -1;
    /// <summary>
    /// PassiveTable index of the hero's passive, -1 none.
    /// </summary>
    public ObscuredInt passiveId = -1;
    /// <summary>
    /// Skill level, zero-based (shown as Lv.skillLevel+1); each level adds 0.02 to the skill attack multiple.
    /// </summary>
    public ObscuredInt skillLevel;
    /// <summary>
    /// Buff slot fill rate in percent, written by the inn list slot when it shows the hero.
    /// </summary>
    public float m_calc_slot_buff_rate;
    /// <summary>
    /// 1 shows the inn list slot's best-hero outline.
    /// </summary>
    public ObscuredInt m_iIsBestHero;
    /// <summary>
    /// Above 0 it scales the hero's sell price by m_fSpPower * 0.1.
    /// </summary>
    public float m_fSpPower;

    /// <summary>
    /// The worn costume's MaterialMixTable row (its model is loaded in place of the hero's), null when none.
    /// </summary>
    public MaterialMixTable CostumeTable { get { return costumeId == -1 ? null : Main.st_GameTableManager.Find_MIX_Table(costumeId); } }
    /// <summary>
    /// The hero's CharTable kind: 0 hero (ENUM_ARMY_TYPE.AT_HERO), 1 monster.
    /// </summary>
    public int m_CharType { get { return charTable.Kind; } }
    /// <summary>
    /// Casts state straight to the enum and back with no range check. An int that matches none of
    /// the enum's members passes through unchanged as an unnamed enum value.
    /// </summary>
    public CHAR_INVENTORY_STATE m_State { get { return (CHAR_INVENTORY_STATE)(int)state; } set { state = (int)value; } }

    // The names the callers give the values above. The hero strings the server sends (friend, clan,
    // deck notice, PvP, raid party) share one layout: [0] uniqueIndex [1] charIndex [2] exp [3] grade
    // [4..7] buff types [8..11] buff values [12..16] runes [17] special weapon [18] costume [19] passive;
    // the names each parser writes those fields into stand for these values. Names that only copy a
    // whole record (BeforeChar.SetData, CharDefaultGradeUpWindow's preview) cover the values the copy
    // otherwise leaves out.

    public ObscuredInt UniqueIndex { get { return uniqueIndex; } set { uniqueIndex = value; } }
    /// <summary>
    /// Every property in this run reads and writes uniqueIndex, whatever its name suggests. For
    /// example, setting Hp to 7 and then reading uid gives 7, and Index, nScore and m_CurNumber
    /// give 7 as well.
    /// </summary>
    public ObscuredInt iUniqueIndex { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt m_ulUniqueIndex { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt m_nUniqueIndex { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt uid { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt uniq_id { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt m_Key { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt CHT_UniqueID { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt invenNo { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt m_iCharIndex { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt char_index { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt m_CharIndex { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt pkIndex { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt Hp { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt ch_gotoCardAlbum { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt nScore { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt Index { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt m_CurNumber { get { return uniqueIndex; } set { uniqueIndex = value; } }
    public ObscuredInt its { get { return uniqueIndex; } set { uniqueIndex = value; } }

    /// <summary>
    /// Every name in this run is charIndex, including id and ID, which differ only in case. Writing
    /// any of them changes the table row that a caller looks up for this hero.
    /// </summary>
    public ObscuredInt CharIndex { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt CharID { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt char_id { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt u_iCharTableID { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt m_iCharDBID { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt CHT_ID { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt nCharTableIndex { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt id { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt ID { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt ch_index { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt masterIdx { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt inven_id { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt m_Index { get { return charIndex; } set { charIndex = value; } }
    public ObscuredInt m_SN { get { return charIndex; } set { charIndex = value; } }

    /// <summary>
    /// Every name in this run maps to exp, including Level, nGrade, Sp and EquipWeaponPkIndex.
    /// Because level also maps to exp, Level and level always give the same value.
    /// </summary>
    public ObscuredInt Exp { get { return exp; } set { exp = value; } }
    public ObscuredInt m_Exp { get { return exp; } set { exp = value; } }
    public ObscuredInt m_ctExp { get { return exp; } set { exp = value; } }
    public ObscuredInt m_iExp { get { return exp; } set { exp = value; } }
    public ObscuredInt itt { get { return exp; } set { exp = value; } }
    public ObscuredInt Level { get { return exp; } set { exp = value; } }
    public ObscuredInt count { get { return exp; } set { exp = value; } }
    public ObscuredInt uInvenCharLevel { get { return exp; } set { exp = value; } }
    public ObscuredInt m_iSubLevel { get { return exp; } set { exp = value; } }
    public ObscuredInt bylKind { get { return exp; } set { exp = value; } }
    public ObscuredInt baseLevel { get { return exp; } set { exp = value; } }
    public ObscuredInt m_nPositive { get { return exp; } set { exp = value; } }
    public ObscuredInt nGrade { get { return exp; } set { exp = value; } }
    public ObscuredInt Sp { get { return exp; } set { exp = value; } }
    public ObscuredInt EquipWeaponPkIndex { get { return exp; } set { exp = value; } }
    public ObscuredInt ch_duplicate { get { return exp; } set { exp = value; } }
    public ObscuredInt m_Unique { get { return exp; } set { exp = value; } }

    /// <summary>
    /// Every name in this run maps to grade, including char_lv, nLevel, byLevel and
    /// limitBreakLevel. These are separate from level, so writing char_lv never changes level, and
    /// writing level never changes char_lv.
    /// </summary>
    public ObscuredInt CharGrade { get { return grade; } set { grade = value; } }
    public ObscuredInt Grade { get { return grade; } set { grade = value; } }
    public ObscuredInt iCharStarGrade { get { return grade; } set { grade = value; } }
    public ObscuredInt m_iGrade { get { return grade; } set { grade = value; } }
    public ObscuredInt m_nGrade { get { return grade; } set { grade = value; } }
    public ObscuredInt m_iGradeType { get { return grade; } set { grade = value; } }
    public ObscuredInt u_iGrade { get { return grade; } set { grade = value; } }
    public ObscuredInt ch_grade { get { return grade; } set { grade = value; } }
    public ObscuredInt Ap { get { return grade; } set { grade = value; } }
    public ObscuredInt enchant { get { return grade; } set { grade = value; } }
    public ObscuredInt char_lv { get { return grade; } set { grade = value; } }
    public ObscuredInt m_iSubExpVal { get { return grade; } set { grade = value; } }
    public ObscuredInt byLevel { get { return grade; } set { grade = value; } }
    public ObscuredInt limitBreakLevel { get { return grade; } set { grade = value; } }
    public ObscuredInt m_nCharLevel { get { return grade; } set { grade = value; } }
    public ObscuredInt nLevel { get { return grade; } set { grade = value; } }
    public ObscuredInt ProtoNo { get { return grade; } set { grade = value; } }

    /// <summary>
    /// These two go through the level property rather than through a field, so they end at exp as
    /// well.
    /// </summary>
    public ObscuredInt lv { get { return level; } set { level = value; } }
    public ObscuredInt CharLevel { get { return level; } set { level = value; } }

    /// <summary>
    /// Every name in this run maps to state, including m_Star, m_iLock and slot_number. Writing any
    /// of them also changes what m_State returns.
    /// </summary>
    public ObscuredInt byState { get { return state; } set { state = value; } }
    public ObscuredInt isStorage { get { return state; } set { state = value; } }
    public ObscuredInt iPI_State { get { return state; } set { state = value; } }
    public ObscuredInt m_iLock { get { return state; } set { state = value; } }
    public ObscuredInt m_nLock { get { return state; } set { state = value; } }
    public ObscuredInt m_Star { get { return state; } set { state = value; } }
    public ObscuredInt slot_number { get { return state; } set { state = value; } }
    public ObscuredInt battleCharIndex { get { return state; } set { state = value; } }
    public ObscuredInt m_iEnableType { get { return state; } set { state = value; } }

    /// <summary>
    /// These properties hand out and replace the equipIds reference itself. Writing an element
    /// through BuffTypes changes equipIds, and assigning a new array to any of these names swaps it
    /// for all of them, while code that kept the old array still sees the old contents.
    /// </summary>
    public ObscuredInt[] BuffTypes { get { return equipIds; } set { equipIds = value; } }
    public ObscuredInt[] iBuffCode { get { return equipIds; } set { equipIds = value; } }
    public ObscuredInt[] m_BuffID { get { return equipIds; } set { equipIds = value; } }
    public ObscuredInt[] m_iBuff { get { return equipIds; } set { equipIds = value; } }
    public ObscuredInt[] m_BuffKindArr { get { return equipIds; } set { equipIds = value; } }
    public ObscuredInt[] m_iEnchantOptionIndex { get { return equipIds; } set { equipIds = value; } }
    public ObscuredInt[] m_SlotBuff_idx { get { return equipIds; } set { equipIds = value; } }
    public ObscuredInt[] AttackStats { get { return equipIds; } set { equipIds = value; } }
    public ObscuredInt[] eq_items { get { return equipIds; } set { equipIds = value; } }
    public ObscuredInt[] uiEquipment { get { return equipIds; } set { equipIds = value; } }
    public ObscuredInt[] m_iSkillSubLevel { get { return equipIds; } set { equipIds = value; } }
    public ObscuredInt[] Enchant { get { return equipIds; } set { equipIds = value; } }

    /// <summary>
    /// Same sharing rule as the run above, applied to equipLevels. Assigning eq_runes a new array
    /// replaces BuffValues, GradeUpCount and every other name in this run.
    /// </summary>
    public ObscuredInt[] BuffValues { get { return equipLevels; } set { equipLevels = value; } }
    public ObscuredInt[] iBuffValue { get { return equipLevels; } set { equipLevels = value; } }
    public ObscuredInt[] m_BuffValue { get { return equipLevels; } set { equipLevels = value; } }
    public ObscuredInt[] m_iBuffAmount { get { return equipLevels; } set { equipLevels = value; } }
    public ObscuredInt[] m_BuffValueArr { get { return equipLevels; } set { equipLevels = value; } }
    public ObscuredInt[] m_iEnchantOptionValue { get { return equipLevels; } set { equipLevels = value; } }
    public ObscuredInt[] m_SlotBuff_val { get { return equipLevels; } set { equipLevels = value; } }
    public ObscuredInt[] DefenseStats { get { return equipLevels; } set { equipLevels = value; } }
    public ObscuredInt[] eq_runes { get { return equipLevels; } set { equipLevels = value; } }
    public ObscuredInt[] uiElemental { get { return equipLevels; } set { equipLevels = value; } }
    public ObscuredInt[] m_iSocketID { get { return equipLevels; } set { equipLevels = value; } }
    public ObscuredInt[] GradeUpCount { get { return equipLevels; } set { equipLevels = value; } }

    /// <summary>
    /// Same sharing rule, applied to skillSlots. Element writes through Runes, skils_lv or Restrain
    /// all land in the one five-entry array.
    /// </summary>
    public ObscuredInt[] RuneIds { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] Runes { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] bhd { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] m_RuneIdxArr { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] m_RuneTypeArray { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] m_Rune { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] m_iRune { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] u_iRune { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] skils_lv { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] m_iSkill_level { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] BonusStats { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] m_iEquipSlotIndex { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] itu { get { return skillSlots; } set { skillSlots = value; } }
    public ObscuredInt[] Restrain { get { return skillSlots; } set { skillSlots = value; } }
    /// <summary>
    /// These return a ref to the skillSlots field itself, so a caller can assign a new array
    /// through m_RuneInfo or m_Runes even though neither has a setter. The assignment lands in
    /// skillSlots and shows through all the rune names above.
    /// </summary>
    public ref ObscuredInt[] m_RuneInfo { get { return ref skillSlots; } }
    public ref ObscuredInt[] m_Runes { get { return ref skillSlots; } }

    /// <summary>
    /// Every name in this run maps to specialWeaponId, which defaults to -1. That includes max_hp,
    /// createDate and iEvolution_Cnt, so writing any of them replaces the special weapon index.
    /// </summary>
    public ObscuredInt SpecialWeaponId { get { return specialWeaponId; } set { specialWeaponId = value; } }
    public ObscuredInt SpecialWeapon { get { return specialWeaponId; } set { specialWeaponId = value; } }
    public ObscuredInt m_iSpecialWeaponIdx { get { return specialWeaponId; } set { specialWeaponId = value; } }
    public ObscuredInt ParticipatingInSubject { get { return specialWeaponId; } set { specialWeaponId = value; } }
    public ObscuredInt iEnchant { get { return specialWeaponId; } set { specialWeaponId = value; } }
    public ObscuredInt Awaken { get { return specialWeaponId; } set { specialWeaponId = value; } }
    public ObscuredInt m_evolution { get { return specialWeaponId; } set { specialWeaponId = value; } }
    public ObscuredInt equipTransID { get { return specialWeaponId; } set { specialWeaponId = value; } }
    public ObscuredInt m_iSubGearEquipSlotIndex { get { return specialWeaponId; } set { specialWeaponId = value; } }
    public ObscuredInt max_hp { get { return specialWeaponId; } set { specialWeaponId = value; } }
    public ObscuredInt iEvolution_Cnt { get { return specialWeaponId; } set { specialWeaponId = value; } }
    public ObscuredInt createDate { get { return specialWeaponId; } set { specialWeaponId = value; } }

    /// <summary>
    /// Every name in this run maps to passiveId, including m_iCharGrade, Skin and CharCostume.
    /// These never touch grade or costumeId, so CostumeTable ignores CharCostume.
    /// </summary>
    public ObscuredInt PassiveId { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt Passive { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt m_PassiveID { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt m_iPassiveIndex { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt iPassiveListCode { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt m_iPassiveSkillCode { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt m_nPassiveID { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt byPassives { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt m_ChemiIndex { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt Skin { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt m_CurRuneSlotCnt { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt CharCostume { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt m_iCharGrade { get { return passiveId; } set { passiveId = value; } }
    public ObscuredInt limitOver { get { return passiveId; } set { passiveId = value; } }

    /// <summary>
    /// Every name in this run maps to costumeId. Setting any of them to a value other than -1 makes
    /// CostumeTable do a Find_MIX_Table lookup with that value.
    /// </summary>
    public ObscuredInt Transcend { get { return costumeId; } set { costumeId = value; } }
    public ObscuredInt m_ExtraIndex { get { return costumeId; } set { costumeId = value; } }
    public ObscuredInt evoStep { get { return costumeId; } set { costumeId = value; } }
    public ObscuredInt m_iSelectedPetIndex { get { return costumeId; } set { costumeId = value; } }
    public ObscuredInt m_SettingPosition { get { return costumeId; } set { costumeId = value; } }

    /// <summary>
    /// Every name in this run maps to skillLevel, which starts at 0 when it is never set.
    /// </summary>
    public ObscuredInt Enhance { get { return skillLevel; } set { skillLevel = value; } }
    public ObscuredInt m_iSkillLevel { get { return skillLevel; } set { skillLevel = value; } }
    public ObscuredInt bylevelpoint { get { return skillLevel; } set { skillLevel = value; } }
    public ObscuredInt iCharSkillValue { get { return skillLevel; } set { skillLevel = value; } }

    /// <summary>
    /// Every property in this run reads and replaces the same charTable reference, including
    /// pWeapon. Setting any of them to null makes m_CharType throw on its next read.
    /// </summary>
    public CharTable CharTable { get { return charTable; } set { charTable = value; } }
    public CharTable Table { get { return charTable; } set { charTable = value; } }
    public CharTable ChtData { get { return charTable; } set { charTable = value; } }
    public CharTable Data { get { return charTable; } set { charTable = value; } }
    public CharTable InvenTable { get { return charTable; } set { charTable = value; } }
    public CharTable character_table { get { return charTable; } set { charTable = value; } }
    public CharTable charData { get { return charTable; } set { charTable = value; } }
    public CharTable m_BasicTable { get { return charTable; } set { charTable = value; } }
    public CharTable m_CHT_Table { get { return charTable; } set { charTable = value; } }
    public CharTable m_CHT_ptr { get { return charTable; } set { charTable = value; } }
    public CharTable m_ChT { get { return charTable; } set { charTable = value; } }
    public CharTable m_InitTableData { get { return charTable; } set { charTable = value; } }
    public CharTable m_charTable { get { return charTable; } set { charTable = value; } }
    public CharTable m_pCT { get { return charTable; } set { charTable = value; } }
    public CharTable m_pCHT { get { return charTable; } set { charTable = value; } }
    public CharTable m_pCharTable { get { return charTable; } set { charTable = value; } }
    public CharTable m_pTable { get { return charTable; } set { charTable = value; } }
    public CharTable myCHT_Table { get { return charTable; } set { charTable = value; } }
    public CharTable myChartTable { get { return charTable; } set { charTable = value; } }
    public CharTable pCharData { get { return charTable; } set { charTable = value; } }
    public CharTable pWeapon { get { return charTable; } set { charTable = value; } }

    /// <summary>
    /// The only other name for petTable. Like petTable itself, it is never derived from petId.
    /// </summary>
    public PetTable myPetTable { get { return petTable; } set { petTable = value; } }
}
