/// <summary>
/// Special weapon row (SWT sheet).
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
}
