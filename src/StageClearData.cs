/*
 * Holds one stage clear result: gold, stage and hero indices, and three item id/count pairs.
 * m_dead_gold is an alias of gold.
 */
using UnityEngine;

public class StageClearData
{
	public int idx;
	public int HeroIndex;
	public int StageNum;
	public long gold;
	public bool bNewStageOpen;
	public int[] ArrItemTableID = new int[3];
	public int[] ArrItemCnt = new int[3];

	public long m_dead_gold { get { return gold; } set { gold = value; } }
}
