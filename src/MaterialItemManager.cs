/*
 * Keeps the material item total and capacity. Per-item counts live in the game table rows' blb
 * field. LoadMaterialItemStateString fills those counts in table order and recomputes the total,
 * while AddMITItem only shifts the total. Capacity is 100 per inventory level, and the per-grade
 * drop percents come from a comma-separated server string.
 */
using System;
using UnityEngine;

public class MaterialItemManager : MonoBehaviour
{
	private int materialInvenLevel;
	private int totalMITCount;
	private int maxMITCount;
	private int[] gradeDropPercents = new int[11];

	public void SetServerDropPercentString(string dropPercentString)
	{
		string[] array = dropPercentString.Split(Convert.ToChar(","));
		for (int i = 0; i < array.Length; i++)
		{
			// Entry i holds grade i+1, and the string may hold at most 11 values.
			this.gradeDropPercents[i] = int.Parse(array[i]);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public float GetMITGradeDropPercent(int grade)
	{
		// Grades are 1-based: grade 1 reads slot 0, and grade 0 or a grade above 11 falls outside
		// the array.
		return (float)this.gradeDropPercents[grade - 1];
	}

	public int GetiEmptySpace()
	{
		return 100;
	}

	public void SetMaterialInvenLevel(int level)
	{
		this.materialInvenLevel = level;
		// For example, level 3 allows 300 items.
		this.maxMITCount = this.materialInvenLevel * 100;
	}

	public int GetTotalMITCnt()
	{
		return this.totalMITCount;
	}

	public int GetMaxMITCnt()
	{
		return this.maxMITCount;
	}

	public void UpdateTotalMITCnt()
	{
		this.totalMITCount = 0;
		for (int i = 0; i < Main.st_GameTableManager.m_MIT.Length; i++)
		{
			MaterialItemTable materialItemTable = Main.st_GameTableManager.m_MIT[i];
			this.totalMITCount += (int)materialItemTable.blb;
		}
	}

	public void LoadMaterialItemStateString(string stateString)
	{
		if (stateString == string.Empty)
		{
			return;
		}
		string[] array = stateString.Split(Convert.ToChar(","));
		for (int i = 0; i < Main.st_GameTableManager.m_MIT.Length; i++)
		{
			MaterialItemTable materialItemTable = Main.st_GameTableManager.m_MIT[i];
			// An empty entry keeps the row's current count; the string needs at least as many
			// entries as there are table rows.
			if (!(array[i] == string.Empty))
			{
				materialItemTable.blb = int.Parse(array[i]);
			}
		}
		this.UpdateTotalMITCnt();
	}

	/// <summary>
	/// Keeps the total in step when items of one table row are gained; the caller has already
	/// added them to the row's own count.
	/// </summary>
	public void AddMITItem(int index, int count)
	{
		this.totalMITCount += count;
	}
}
