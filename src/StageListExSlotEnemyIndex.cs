/*
 * Stores one index and exposes it under a second name, m_iEnemyIndex, backed by the same field.
 */
using UnityEngine;

public class StageListExSlotEnemyIndex
{
	public int uniqueIndex;

	public int m_iEnemyIndex { get { return uniqueIndex; } set { uniqueIndex = value; } }
};
