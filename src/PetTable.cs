/// <summary>
/// Pet row (PET sheet): PET_TYPE is the category and PET_SUBTYPE the level, three PetPassiveArrayType/value
/// pairs, NEED_DIA the unlock ruby, SKILL_TYPE the unit type, SKILL_EFFECT the model's CHT index,
/// SKILL_CHANCE the unlock level, SKILL_DESC the model path, SKILL_NEED_LIST the per-language effect texts
/// and PET_IMAGE the per-language name. m_isUnlock is the user's state.
/// </summary>
public class PetTable
{
	public int UID;
	public int PET_TYPE;
	public int PET_SUBTYPE;
	public int[] EFFECT_TYPE = new int[3];
	public float[] EFFECT_VALUE = new float[3];
	public int NEED_DIA;
	public int SKILL_TYPE;
	public int SKILL_EFFECT;
	public int SKILL_CHANCE;
	public string SKILL_DESC;
	public string SKILL_NEED_TYPE;
	public string[] SKILL_NEED_LIST = new string[4];
	public int[] GASHA_CHANCE = new int[6];
	public string[] PET_IMAGE = new string[4];

	public int m_isUnlock;

	public int m_Index { get { return UID; } set { UID = value; } }
	public int m_PetCategoryIndex { get { return PET_TYPE; } set { PET_TYPE = value; } }
	public int m_PetLevel { get { return PET_SUBTYPE; } set { PET_SUBTYPE = value; } }
	public int[] PassiveTypes { get { return EFFECT_TYPE; } set { EFFECT_TYPE = value; } }
	public int[] m_PassiveArray { get { return EFFECT_TYPE; } set { EFFECT_TYPE = value; } }
	public int[] m_AddAbilityType { get { return EFFECT_TYPE; } set { EFFECT_TYPE = value; } }
	public float[] PassiveValues { get { return EFFECT_VALUE; } set { EFFECT_VALUE = value; } }
	public float[] m_PassiveValue { get { return EFFECT_VALUE; } set { EFFECT_VALUE = value; } }
	public float[] m_fAbilityValue1 { get { return EFFECT_VALUE; } set { EFFECT_VALUE = value; } }
	public int[] m_AddPetAbilityValueInflationType { get { return GASHA_CHANCE; } set { GASHA_CHANCE = value; } }
	public int m_UnlockNeedRuby { get { return NEED_DIA; } set { NEED_DIA = value; } }
	public int m_iType { get { return SKILL_TYPE; } set { SKILL_TYPE = value; } }
	public int monsterTableId { get { return SKILL_EFFECT; } set { SKILL_EFFECT = value; } }
	public int m_UnlockLevel { get { return SKILL_CHANCE; } set { SKILL_CHANCE = value; } }
	public string m_PetModelPath { get { return SKILL_DESC; } set { SKILL_DESC = value; } }
	public string m_PrefabName { get { return SKILL_DESC; } set { SKILL_DESC = value; } }
	public string m_szDescPrefab { get { return SKILL_DESC; } set { SKILL_DESC = value; } }
	public string[] m_toInformation { get { return SKILL_NEED_LIST; } set { SKILL_NEED_LIST = value; } }
	public string[] m_PetName { get { return PET_IMAGE; } set { PET_IMAGE = value; } }
	public string[] m_Name { get { return PET_IMAGE; } set { PET_IMAGE = value; } }
	public int m_OpenState { get { return m_isUnlock; } set { m_isUnlock = value; } }
}
