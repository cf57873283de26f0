/// <summary>
/// Private base row (PAZ sheet).
/// </summary>
public class PrivateAzitTable
{
	public int INDEX;
	public int STATUE_INDEX;
	public long FARM_UPGRADE_COUNT;
	public int SQ_SCENE;
	public int FARM_OPEN_SCENE;
	public int FARM_OPEN_SCENE_STAT;
	public string[] UNLOCK_MATERIAL = new string[4];
}
