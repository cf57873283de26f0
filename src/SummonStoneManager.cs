/*
 * Loads summon stone counts from a comma-separated string into the stone tables, then refreshes
 * the summon window.
 */
using System;
using UnityEngine;

public class SummonStoneManager : MonoBehaviour
{
    public void LoadStatString(string sStat)
    {
        string[] stats = sStat.Split(',');
        for (int i = 0; i < stats.Length; i++)
        {
            // Position i maps to table index i, and positions without a table are skipped.
            SummonStoneTable stoneTable = Main.st_GameTableManager.Find_SUT_Table(i);
            if (stoneTable != null)
                stoneTable.m_iCount = int.Parse(stats[i]);
        }

        Main.st_SummonWindowManager.UpdateWindow();
    }
}
