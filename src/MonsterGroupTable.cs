using System.Collections.Generic;

/// <summary>
/// Monster group row (MGT sheet): up to five waves of monster indices.
/// </summary>
public class MonsterGroupTable
{
	public int MOB_GROUP;
	public string MOB_GROUP_NAME;
	public int WAVE_NUM;
	public int MON_NUM;
	public List<MGTLine> WAVE_N_MONSTER_GROUP = new List<MGTLine>();
}
