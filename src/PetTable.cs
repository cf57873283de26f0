/// <summary>
/// Pet row (PET sheet): three effect type/value pairs, gacha chances and images.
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
}
