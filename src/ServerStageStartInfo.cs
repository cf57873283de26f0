using UnityEngine;


using CodeStage.AntiCheat.ObscuredTypes;

public class ServerStageStartInfo
{
    public ObscuredInt StageIndex;
    public ObscuredInt ChapterIndex;
    public ObscuredInt Difficulty;
    public ObscuredInt Stamina;
    public ObscuredLong RewardGold;
    public ObscuredLong RewardExp;
    public float BattleTime;
    public long StartTick;
    public long ServerTime;
    public long SessionKey;
    public int[] ItemDropCounts = new int[4];
    public ObscuredInt BonusCount;

    /// <summary>
    /// Joins the counts with commas and no trailing comma, for example "2,0,1,3".
    /// </summary>
    public string CreateItemDropCntStr()
    {
        string result = string.Empty;
        for (int i = 0; i < ItemDropCounts.Length; ++i)
        {
            result += ItemDropCounts[i].ToString();
            if (i != ItemDropCounts.Length - 1)
            {
                result += ",";
            }
        }
        return result;
    }
}
