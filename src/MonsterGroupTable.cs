using System.Collections.Generic;

/// <summary>
/// Monster group row (MGT sheet): up to five waves of monster indices; MON_NUM counts them all.
/// </summary>
public class MonsterGroupTable
{
	public int MOB_GROUP;
	public string MOB_GROUP_NAME;
	public int WAVE_NUM;
	public int MON_NUM;
	public List<MGTLine> WAVE_N_MONSTER_GROUP = new List<MGTLine>();

	public int m_iMonsterAttkCnt { get { return MON_NUM; } set { MON_NUM = value; } }
	public List<MGTLine> m_lGroup { get { return WAVE_N_MONSTER_GROUP; } set { WAVE_N_MONSTER_GROUP = value; } }
	public List<MGTLine> m_listMonsterSet { get { return WAVE_N_MONSTER_GROUP; } set { WAVE_N_MONSTER_GROUP = value; } }
}
