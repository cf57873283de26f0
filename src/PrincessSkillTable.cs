/// <summary>
/// Princess skill row (PST sheet).
/// </summary>
public class PrincessSkillTable
{
	public int INDEX;
	public int SKILL_INDEX;
	public float LEVEL;
	public float VALUE;
	public float NEED_POINT;
	public string NEED_CHAR_NAME;
	public string[] NEED_CHAR_LIST = new string[4];
	public string[] NEED_POINT_LIST = new string[4];
}
