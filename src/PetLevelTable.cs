/// <summary>
/// Pet level row (PLT sheet).
/// </summary>
public class PetLevelTable
{
	public int PL_LEVEL;
	public int NEED_EXP;
	public int NEED_GOLD;
	public float FARM_SEC;
}
