/// <summary>
/// Pet level row (PLT sheet): the experience a level starts at (NEED_EXP), the experience it spans
/// (NEED_GOLD) and the MP it adds per second (FARM_SEC).
/// </summary>
public class PetLevelTable
{
	public int PL_LEVEL;
	public int NEED_EXP;
	public int NEED_GOLD;
	public float FARM_SEC;

	public int m_PetLv { get { return PL_LEVEL; } set { PL_LEVEL = value; } }
	public int m_ReqPetExp { get { return NEED_EXP; } set { NEED_EXP = value; } }
	public int m_PetNeedExp { get { return NEED_GOLD; } set { NEED_GOLD = value; } }
	public float m_AddSecMp { get { return FARM_SEC; } set { FARM_SEC = value; } }
}
