/// <summary>
/// Special weapon row (SWT sheet): TYPE is the weapon, LEVEL its enchant level, SK_ID the RuneBuffArrayType
/// and SK_EFFECT its value, SK_LEVEL the class that may use it, ATK the enchant stones it is worth,
/// MODEL_NAME its name and SK_ANIMATION_OPTION the per-language theme name. Have is the user's count.
/// </summary>
public class SpecialWeaponTable
{
	public int INDEX;
	public int TYPE;
	public int LEVEL;
	public int NAME;
	public int ATK;
	public int SK_ID;
	public int SK_LEVEL;
	public float SK_EFFECT;
	public string SK_ANIMATION;
	public string[] SK_ANIMATION_OPTION = new string[4];
	public string NEED_ITEM;
	public string MODEL_NAME;

	public int Have;
	public float refreshPercent;
	public int PetExp;

	public int SW_Index { get { return INDEX; } set { INDEX = value; } }
	public int Unique { get { return INDEX; } set { INDEX = value; } }
	public int iWeaponIndex { get { return TYPE; } set { TYPE = value; } }
	public int iEnchant { get { return LEVEL; } set { LEVEL = value; } }
	public int BuffType { get { return SK_ID; } set { SK_ID = value; } }
	public int bks { get { return SK_ID; } set { SK_ID = value; } }
	public int m_iBuffType { get { return SK_ID; } set { SK_ID = value; } }
	public float Value { get { return SK_EFFECT; } set { SK_EFFECT = value; } }
	public float BuffValue { get { return SK_EFFECT; } set { SK_EFFECT = value; } }
	public float bkt { get { return SK_EFFECT; } set { SK_EFFECT = value; } }
	public float fValue { get { return SK_EFFECT; } set { SK_EFFECT = value; } }
	public float m_fValue { get { return SK_EFFECT; } set { SK_EFFECT = value; } }
	public int targetJobClassKind { get { return SK_LEVEL; } set { SK_LEVEL = value; } }
	public int SW_EnchantStone { get { return ATK; } set { ATK = value; } }
	public string szName { get { return MODEL_NAME; } set { MODEL_NAME = value; } }
	public string[] themeCodeName { get { return SK_ANIMATION_OPTION; } set { SK_ANIMATION_OPTION = value; } }
	public int SW_Cnt { get { return Have; } set { Have = value; } }
	public int count { get { return Have; } set { Have = value; } }
}
