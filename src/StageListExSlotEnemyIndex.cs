using UnityEngine;

/// <summary>
/// Holds one enemy's unique index.
/// </summary>
public class StageListExSlotEnemyIndex
{
	public int uniqueIndex;
};
