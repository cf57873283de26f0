using System.Collections.Generic;

/// <summary>
/// Stage row (SST sheet); map, boss and difficulty values are derived from the world map row by the loader.
/// </summary>
public class StageStateTable
{
	public int INDEX;
	public int GRADE;
	public int[] WAVE_GROUP_INDEX = new int[3];
	public int ELITE_STAGE;
	public int MIN_ATK;
	public int BOSS_ATK;
	public int MAP_INDEX;
	public int ARRAY_INDEX;
	public int PURE_INDEX;
	public int BGM_INDEX;
	public int NORMAL_GROW;
	public string MAP_DESC;
	public List<string>[] MONSTER_NAME = new List<string>[4];
	public List<string>[] DROP_LV = new List<string>[4];
}
