/// <summary>
/// Character row (CHT sheet); bCardState is the user's card state set from the server.
/// </summary>
public class CharTable
{
	public int CHAR_INDEX;
	public int GROUP;
	public int BODY_INDEX;
	public int HEAD_INDEX;
	public int IDENTITY;
	public int RARITY;
	public int[] MAX_UPGRADE = new int[4];
	public int HP;
	public int ATK;
	public string ATK_INTERVAL;
	public int ATK_RANGE;
	public string IMAGE_NAME;
	public string[] MATERIAL_CONTENTS = new string[4];
	public string[] HAVE_MATERIAL = new string[4];
	public int bCardState;
}
