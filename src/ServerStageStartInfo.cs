/*
 * Carries the values of one stage start, most of them in the anti-cheat Obscured types.
 * CreateItemDropCntStr turns the four drop counts into one comma-separated string. The many
 * properties below are extra names for the same few fields: each reads and writes its backing
 * field, so a value written under one name is read back under every other name of that field.
 * Values of unrelated meaning therefore share storage, and writing one overwrites the other.
 */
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
    /// <summary>
    /// Four counts, all zero until set.
    /// </summary>
    public int[] ItemDropCounts = new int[4];
    public ObscuredInt BonusCount;

    /// <summary>
    /// Joins the counts with commas and no trailing comma: {3,0,1,2} gives "3,0,1,2". An empty
    /// array gives an empty string.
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

    // Values the callers read that the fields above do not hold.
    /// <summary>
    /// Battle result on the client copy: 1 once the stage is won (set by BattleManager on the last
    /// monster's death and by Stage on clear), 0 otherwise.
    /// </summary>
    public ObscuredInt Result;
    /// <summary>
    /// Boss HP of the azit-type stages, sent at their start; SetServerStageStartInfo copies it to the
    /// client copy, which CharStateValue reads.
    /// </summary>
    public ObscuredLong BossHP;
    /// <summary>
    /// Damage dealt since the start (absolute values of the hits) and the signed running total that
    /// starts from long.MaxValue (BattleManager.AddRaidTotalAttackValue).
    /// </summary>
    public ObscuredLong TotalAttackValue;
    public ObscuredLong TotalReceiveAttackValue;
    /// <summary>
    /// The same two totals since the last reportreducehp report, which clears them.
    /// </summary>
    public ObscuredLong ReportAttackValue;
    public ObscuredLong ReportReceiveAttackValue;
    /// <summary>
    /// Slot index of the PvP opponent being fought.
    /// </summary>
    public int m_iEnemyTeam;

    // The names the callers give the values. The per-mode start infos set the same five values in the
    // same order (result 0, item drops -1, damage total 0, time 0, boss HP); BattleTime holds the
    // Time.time of the start or of the last report.

    public ObscuredInt state { get { return Result; } set { Result = value; } }
    /// <summary>
    /// Like state above it, this and the following names all store into Result, so setting
    /// gameResult to 1 also makes isClear and m_IsWin read 1.
    /// </summary>
    public ObscuredInt gameResult { get { return Result; } set { Result = value; } }
    public ObscuredInt isClear { get { return Result; } set { Result = value; } }
    public ObscuredInt m_IsWin { get { return Result; } set { Result = value; } }
    public ObscuredInt m_iItemDrop { get { return Result; } set { Result = value; } }
    public ObscuredInt dropNo { get { return Result; } set { Result = value; } }
    public ObscuredInt m_StageStartCounter { get { return Result; } set { Result = value; } }
    public ObscuredInt PassItemSlot { get { return Result; } set { Result = value; } }
    public ObscuredInt m_StageStartCnt { get { return Result; } set { Result = value; } }
    public ObscuredInt m_TotalKillEnemyCount { get { return Result; } set { Result = value; } }
    public ObscuredInt m_PrisonNum { get { return Result; } set { Result = value; } }

    /// <summary>
    /// Names for StageIndex.
    /// </summary>
    public ObscuredInt m_stage { get { return StageIndex; } set { StageIndex = value; } }
    public ObscuredInt iStageIndex { get { return StageIndex; } set { StageIndex = value; } }
    public ObscuredInt hash { get { return StageIndex; } set { StageIndex = value; } }
    public ObscuredInt rewardIdx { get { return StageIndex; } set { StageIndex = value; } }

    /// <summary>
    /// Names for BossHP; setting any of them changes the value the others return.
    /// </summary>
    public ObscuredLong m_stageModeType { get { return BossHP; } set { BossHP = value; } }
    public ObscuredLong attackPoint { get { return BossHP; } set { BossHP = value; } }
    public ObscuredLong m_StartTime { get { return BossHP; } set { BossHP = value; } }
    public ObscuredLong m_nAzitMonsterHP { get { return BossHP; } set { BossHP = value; } }

    /// <summary>
    /// Names for RewardGold.
    /// </summary>
    public ObscuredLong m_iGold { get { return RewardGold; } set { RewardGold = value; } }
    public ObscuredLong gold { get { return RewardGold; } set { RewardGold = value; } }
    public ObscuredLong Gold { get { return RewardGold; } set { RewardGold = value; } }
    public ObscuredLong iCoin { get { return RewardGold; } set { RewardGold = value; } }
    public ObscuredLong pt { get { return RewardGold; } set { RewardGold = value; } }

    /// <summary>
    /// Names for RewardExp.
    /// </summary>
    public ObscuredLong m_iExp { get { return RewardExp; } set { RewardExp = value; } }
    public ObscuredLong myExp { get { return RewardExp; } set { RewardExp = value; } }
    public ObscuredLong Exp { get { return RewardExp; } set { RewardExp = value; } }
    public ObscuredLong iExpValue { get { return RewardExp; } set { RewardExp = value; } }
    public ObscuredLong cnt { get { return RewardExp; } set { RewardExp = value; } }

    /// <summary>
    /// Getters return the array object itself, so writing an element through any of these names
    /// changes ItemDropCounts; setters replace the whole array.
    /// </summary>
    public int[] m_iServerItemDrop { get { return ItemDropCounts; } set { ItemDropCounts = value; } }
    public int[] itemCnts { get { return ItemDropCounts; } set { ItemDropCounts = value; } }
    public int[] ItemCounts { get { return ItemDropCounts; } set { ItemDropCounts = value; } }
    public int[] m_CharSortIndex { get { return ItemDropCounts; } set { ItemDropCounts = value; } }
    public int[] dropUIDX { get { return ItemDropCounts; } set { ItemDropCounts = value; } }
    public int[] m_EquipItemID { get { return ItemDropCounts; } set { ItemDropCounts = value; } }
    public int[] PassItemIndex { get { return ItemDropCounts; } set { ItemDropCounts = value; } }
    public int[] m_iBattleCharID { get { return ItemDropCounts; } set { ItemDropCounts = value; } }
    public int[] m_MonsterGroup { get { return ItemDropCounts; } set { ItemDropCounts = value; } }
    public int[] m_PrisonNumTownBoss { get { return ItemDropCounts; } set { ItemDropCounts = value; } }
    /// <summary>
    /// Ref returns give direct access to the field: assigning new int[6] through iItems replaces
    /// ItemDropCounts, and CreateItemDropCntStr then writes six numbers.
    /// </summary>
    public ref int[] iItems { get { return ref ItemDropCounts; } }
    public ref int[] iRandomSeed { get { return ref ItemDropCounts; } }

    /// <summary>
    /// Names for TotalAttackValue.
    /// </summary>
    public ObscuredLong m_iTotalAttackValue { get { return TotalAttackValue; } set { TotalAttackValue = value; } }
    public ObscuredLong getCoin { get { return TotalAttackValue; } set { TotalAttackValue = value; } }
    public ObscuredLong m_AcquireAttackPoint { get { return TotalAttackValue; } set { TotalAttackValue = value; } }
    public ObscuredLong m_nAttackPointSum { get { return TotalAttackValue; } set { TotalAttackValue = value; } }
    public ObscuredLong m_AttackPoint { get { return TotalAttackValue; } set { TotalAttackValue = value; } }
    public ObscuredLong rwdItemCnt { get { return TotalAttackValue; } set { TotalAttackValue = value; } }
    public ObscuredLong m_Reserved1 { get { return TotalAttackValue; } set { TotalAttackValue = value; } }
    public ObscuredLong m_nAzitStartStatus { get { return TotalAttackValue; } set { TotalAttackValue = value; } }
    public ObscuredLong m_CandyCollectPoint { get { return TotalAttackValue; } set { TotalAttackValue = value; } }
    public ObscuredLong isBossDungeon { get { return TotalAttackValue; } set { TotalAttackValue = value; } }

    /// <summary>
    /// The only other name for TotalReceiveAttackValue.
    /// </summary>
    public ObscuredLong m_iTotalReceiveAttackValue { get { return TotalReceiveAttackValue; } set { TotalReceiveAttackValue = value; } }

    /// <summary>
    /// Names for ReportAttackValue.
    /// </summary>
    public ObscuredLong m_iRaidLevelTotal { get { return ReportAttackValue; } set { ReportAttackValue = value; } }
    public ObscuredLong attackPoint_2 { get { return ReportAttackValue; } set { ReportAttackValue = value; } }
    public ObscuredLong m_ReportAttackPoint { get { return ReportAttackValue; } set { ReportAttackValue = value; } }
    public ObscuredLong m_nAttackPointTotalTemp { get { return ReportAttackValue; } set { ReportAttackValue = value; } }

    /// <summary>
    /// Names for ReportReceiveAttackValue.
    /// </summary>
    public ObscuredLong m_iRaidLevelReceiveTotal { get { return ReportReceiveAttackValue; } set { ReportReceiveAttackValue = value; } }
    public ObscuredLong attackPoint_2_L { get { return ReportReceiveAttackValue; } set { ReportReceiveAttackValue = value; } }
    public ObscuredLong m_YourAttackOfAcquireAttackPoint { get { return ReportReceiveAttackValue; } set { ReportReceiveAttackValue = value; } }
    public ObscuredLong m_nAttackPointTotalTempLastFrameCount { get { return ReportReceiveAttackValue; } set { ReportReceiveAttackValue = value; } }

    /// <summary>
    /// Names for BattleTime, the one float among the shared fields; whatever is written under any
    /// of these names is what BattleTime holds.
    /// </summary>
    public float m_fClientRaidTotalStartTime { get { return BattleTime; } set { BattleTime = value; } }
    public float m_curTime { get { return BattleTime; } set { BattleTime = value; } }
    public float m_lastMessageCheckPoint { get { return BattleTime; } set { BattleTime = value; } }
    public float m_fLastUpdateTotalAttackPointTempTime { get { return BattleTime; } set { BattleTime = value; } }
    public float m_PlayTime { get { return BattleTime; } set { BattleTime = value; } }
    public float m_fCreateTime { get { return BattleTime; } set { BattleTime = value; } }
    public float rwdItemCardCnt { get { return BattleTime; } set { BattleTime = value; } }
    public float m_Reserved2 { get { return BattleTime; } set { BattleTime = value; } }
    public float m_bAzitHasLevelUpColiseumItem { get { return BattleTime; } set { BattleTime = value; } }
    public float m_MaxCombo { get { return BattleTime; } set { BattleTime = value; } }
    public float isAutoInactive { get { return BattleTime; } set { BattleTime = value; } }
}
