/// <summary>
/// Map object row (OBJ sheet).
/// </summary>
public class ObjTable
{
	public int SHEET_ID;
	public string OBJ_CATEGORY;
	public int PREFAB_INDEX;
	public int PREFAB_NAME;
	public string ANIMATION_CLIP;
	public int IS_MOVED;
	public int MOVE_DIR;
	public int MOVE_RATIO;
	public int COLLID_X;
}
