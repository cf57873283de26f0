/// <summary>
/// Passive skill row (PSV sheet): two type/value pairs per level.
/// </summary>
public class PassiveTable
{
	public int LEVEL;
	public int NAME;
	public int CLASS_TYPE;
	public int[] VALUE_1_TYPE = new int[2];
	public float[] VALUE_1 = new float[2];
	public int NEED_EXP_REWARD;
	public string[] PSV_IMAGE = new string[4];
	public string[] PSV_DESC = new string[4];
	public string ACTIVE_DESC;
}
