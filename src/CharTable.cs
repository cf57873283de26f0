/// <summary>
/// Character row (CHT sheet): heroes, princesses, pets and monsters. GROUP is the class (ArmyType),
/// BODY_INDEX the kind (0 hero, 1 monster), HEAD_INDEX the element (0-4), RARITY the default grade,
/// MAX_UPGRADE the four skill ids (-1 for none), IMAGE_NAME the model's Resources path,
/// MATERIAL_CONTENTS the per-language name and HAVE_MATERIAL the per-language story.
/// bCardState is the user's card (piece) count of this character, loaded from the server, and
/// mainCharacter the user's album state.
/// </summary>
public class CharTable
{
	/// <summary>
	/// CHAR_INDEX is the row's key, and the computed sprite names below are built from it.
	/// </summary>
	public int CHAR_INDEX;
	public int GROUP;
	public int BODY_INDEX;
	public int HEAD_INDEX;
	/// <summary>
	/// Exposed again as BaseCharIndex.
	/// </summary>
	public int IDENTITY;
	public int RARITY;
	/// <summary>
	/// Every skill alias below returns this same array instance, so writing an element through any
	/// of them changes it for all.
	/// </summary>
	public int[] MAX_UPGRADE = new int[4];
	public int HP;
	public int ATK;
	public string ATK_INTERVAL;
	public int ATK_RANGE;
	public string IMAGE_NAME;
	/// <summary>
	/// MATERIAL_CONTENTS and HAVE_MATERIAL each have four slots, one per language index.
	/// </summary>
	public string[] MATERIAL_CONTENTS = new string[4];
	public string[] HAVE_MATERIAL = new string[4];

	/// <summary>
	/// Read and written through byPieceCnt, m_iChrCardCnt, ch_CardPoint, land and crt_exp, so all
	/// six names share one int.
	/// </summary>
	public int bCardState;
	// the user's album state of this character (above 0: collected)
	public int mainCharacter;
	public int m_VIP;
	public bool m_bNewMark;
	// extra height of the unit's HP bar above its default place
	public float HPBarHeight;

	/// <summary>
	/// The nine properties from here down to iweaponCode are other names for CHAR_INDEX. A write
	/// through any of them rekeys the row, and all the others see it.
	/// </summary>
	public int ch_index { get { return CHAR_INDEX; } set { CHAR_INDEX = value; } }
	public int m_iDBID { get { return CHAR_INDEX; } set { CHAR_INDEX = value; } }
	public int m_IDX { get { return CHAR_INDEX; } set { CHAR_INDEX = value; } }
	public int m_iIndex { get { return CHAR_INDEX; } set { CHAR_INDEX = value; } }
	public int m_Index { get { return CHAR_INDEX; } set { CHAR_INDEX = value; } }
	public int m_SN { get { return CHAR_INDEX; } set { CHAR_INDEX = value; } }
	public int CharIndex { get { return CHAR_INDEX; } set { CHAR_INDEX = value; } }
	public int m_CharIdx { get { return CHAR_INDEX; } set { CHAR_INDEX = value; } }
	public int iweaponCode { get { return CHAR_INDEX; } set { CHAR_INDEX = value; } }
	public int BaseCharIndex { get { return IDENTITY; } set { IDENTITY = value; } }
	/// <summary>
	/// Army through ArmyType are nine names for GROUP, returned as a plain int.
	/// </summary>
	public int Army { get { return GROUP; } set { GROUP = value; } }
	public int blx { get { return GROUP; } set { GROUP = value; } }
	public int byKind { get { return GROUP; } set { GROUP = value; } }
	public int m_iClassType { get { return GROUP; } set { GROUP = value; } }
	public int m_iArmyType { get { return GROUP; } set { GROUP = value; } }
	public int charClassType { get { return GROUP; } set { GROUP = value; } }
	public int ClassKind { get { return GROUP; } set { GROUP = value; } }
	public int baseClassType { get { return GROUP; } set { GROUP = value; } }
	public int ArmyType { get { return GROUP; } set { GROUP = value; } }
	/// <summary>
	/// Casts GROUP to ARMY_TYPE with no range check, so an unlisted number comes back as an unnamed
	/// enum value.
	/// </summary>
	public ARMY_TYPE m_ArmyType { get { return (ARMY_TYPE)GROUP; } set { GROUP = (int)value; } }
	/// <summary>
	/// Kind, AttackType and m_EvilType all share BODY_INDEX.
	/// </summary>
	public int Kind { get { return BODY_INDEX; } set { BODY_INDEX = value; } }
	public int AttackType { get { return BODY_INDEX; } set { BODY_INDEX = value; } }
	public int m_EvilType { get { return BODY_INDEX; } set { BODY_INDEX = value; } }
	/// <summary>
	/// Element, m_iElementType, m_ForceType and type all share HEAD_INDEX.
	/// </summary>
	public int Element { get { return HEAD_INDEX; } set { HEAD_INDEX = value; } }
	public int m_iElementType { get { return HEAD_INDEX; } set { HEAD_INDEX = value; } }
	public int m_ForceType { get { return HEAD_INDEX; } set { HEAD_INDEX = value; } }
	public int type { get { return HEAD_INDEX; } set { HEAD_INDEX = value; } }
	/// <summary>
	/// Seven names share RARITY, including PhotoLockType, so setting any one of them changes the
	/// default grade.
	/// </summary>
	public int Grade { get { return RARITY; } set { RARITY = value; } }
	public int ch_grade { get { return RARITY; } set { RARITY = value; } }
	public int m_iGrade { get { return RARITY; } set { RARITY = value; } }
	public int DefaultGrade { get { return RARITY; } set { RARITY = value; } }
	public int m_Grade { get { return RARITY; } set { RARITY = value; } }
	public int grade { get { return RARITY; } set { RARITY = value; } }
	public int PhotoLockType { get { return RARITY; } set { RARITY = value; } }
	/// <summary>
	/// Six names return the same MAX_UPGRADE array. Assigning a new array through any one of them
	/// replaces it for all.
	/// </summary>
	public int[] SkillIds { get { return MAX_UPGRADE; } set { MAX_UPGRADE = value; } }
	public int[] m_Types { get { return MAX_UPGRADE; } set { MAX_UPGRADE = value; } }
	public int[] m_iSkillTableIndex { get { return MAX_UPGRADE; } set { MAX_UPGRADE = value; } }
	public int[] m_Skill_Index { get { return MAX_UPGRADE; } set { MAX_UPGRADE = value; } }
	public int[] m_iSkillIndex { get { return MAX_UPGRADE; } set { MAX_UPGRADE = value; } }
	public int[] m_iOtherEffectIdx { get { return MAX_UPGRADE; } set { MAX_UPGRADE = value; } }
	/// <summary>
	/// Five resource-path names share IMAGE_NAME.
	/// </summary>
	public string CharPrefabPath { get { return IMAGE_NAME; } set { IMAGE_NAME = value; } }
	public string m_strResName { get { return IMAGE_NAME; } set { IMAGE_NAME = value; } }
	public string prefab_path { get { return IMAGE_NAME; } set { IMAGE_NAME = value; } }
	public string m_CharPrefab { get { return IMAGE_NAME; } set { IMAGE_NAME = value; } }
	public string szResourcePatch { get { return IMAGE_NAME; } set { IMAGE_NAME = value; } }
	/// <summary>
	/// These return the whole per-language name array, and callers pick the entry by language
	/// index.
	/// </summary>
	public string[] m_strName { get { return MATERIAL_CONTENTS; } set { MATERIAL_CONTENTS = value; } }
	public string[] m_Name { get { return MATERIAL_CONTENTS; } set { MATERIAL_CONTENTS = value; } }
	public string[] char_name { get { return MATERIAL_CONTENTS; } set { MATERIAL_CONTENTS = value; } }
	public string[] m_strScriptExplain { get { return HAVE_MATERIAL; } set { HAVE_MATERIAL = value; } }
	/// <summary>
	/// These four names are computed on every read and have no setter. For example, CHAR_INDEX 12
	/// gives "chr_12".
	/// </summary>
	public string SpriteName { get { return string.Format("chr_{0}", CHAR_INDEX); } }
	public string m_FaceSpriteName { get { return string.Format("chr_{0}", CHAR_INDEX); } }
	public string m_IconPortrait { get { return string.Format("chr_{0}", CHAR_INDEX); } }
	public string resource_id { get { return string.Format("chr_{0}", CHAR_INDEX); } }
	public int byPieceCnt { get { return bCardState; } set { bCardState = value; } }
	public int m_iChrCardCnt { get { return bCardState; } set { bCardState = value; } }
	public int ch_CardPoint { get { return bCardState; } set { bCardState = value; } }
	public int land { get { return bCardState; } set { bCardState = value; } }
	public int crt_exp { get { return bCardState; } set { bCardState = value; } }
	/// <summary>
	/// The only alias of mainCharacter.
	/// </summary>
	public int m_State { get { return mainCharacter; } set { mainCharacter = value; } }
}
