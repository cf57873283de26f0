/*
 * Holds one side's buff totals for battle. MakeBuffMultipleValue marks which mix entries are
 * opened for a slot, rebuilds RealBuff by adding the buffs of the max-part mix tables, copies the
 * result to OriginBuff and writes the matching BuffText. During battle RealBuff can change, and
 * BuffReset restores it from OriginBuff. Both arrays hold 100 entries, so m_BUF and every buff
 * index must stay below that size.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ArtifactState
{
    public string BuffText;

    public ObscuredFloat[] OriginBuff = new ObscuredFloat[100]; // origin buff 
    public ObscuredFloat[] RealBuff = new ObscuredFloat[100]; // real buff

    public ObscuredBool IsGeneralHpLow = false; //general hp 10% under

    public ObscuredFloat FriendshipPoint = 1.0f; // battle friendship point


    /// <summary>
    /// Zeroes only RealBuff, and only as far as m_BUF reaches; OriginBuff is kept.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < Main.st_GameTableManager.m_BUF.Length; ++i)
        {
            RealBuff[i] = 0f;
        }
    }
    public void MakeBuffMultipleValue(/* 0~3 4~7 */bool isAllyPlayer, /* 0~3*/int partIndex, string mixData)
    {
        // Ally parts use slots 0–3 and enemy parts 4–7, so enemy part 2 maps to slot 6.
        int slot = 0 + partIndex;
        if (isAllyPlayer == false)
        {
            slot = 4 + partIndex;
        }

        // An empty string returns before RealBuff is cleared, so earlier totals remain. A null
        // string is not caught here and fails at Split.
        if (mixData == string.Empty)
            return;

        string[] values = mixData.Split(',');

        for (int i = 0; i < Main.st_GameTableManager.m_MIX.Length; ++i)
        {
            MaterialMixTable mix = Main.st_GameTableManager.m_MIX[i];

            // Entries past the end of the list keep their previous Opened flag. Example: "1,0,2"
            // opens entries 0 and 2 and closes entry 1; int.Parse throws on any value that is not
            // a number.
            if (i >= values.Length)
                break;

            if (int.Parse(values[i]) >= 1)
            {
                mix.Opened[slot] = true;
            }
            else
                mix.Opened[slot] = false;
        }

        for (int i = 0; i < Main.st_GameTableManager.m_BUF.Length; ++i)
        {
            RealBuff[i] = 0;
        }

        // TestTower stages skip the four army types, but the Princess mix below is still added.
        if (Main.st_Stage.m_StageType != StageType.TestTower)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    MaterialMixTable partMix = Main.st_GameTableManager.Find_PartMaxMIX_Table(isAllyPlayer, partIndex, (ArmyType)i, j);
                    if (partMix != null)
                    {
                        for (int k = 0; k < partMix.Buffs.Count; ++k)
                        {
                            var buffIndex = partMix.Buffs[k].BuffIndex;
                            var buffValue = partMix.Buffs[k].BuffValue;

                            // Tables that name the same buff index add up into one total.
                            this.RealBuff[buffIndex] += buffValue;
                        }
                    }
                }
            }
        }

        MaterialMixTable princessMix = Main.st_GameTableManager.Find_PartMaxMIX_Table(isAllyPlayer, partIndex, ArmyType.Princess, 0);
        if (princessMix != null)
        {
            for (int k = 0; k < princessMix.Buffs.Count; ++k)
            {
                var buffIndex = princessMix.Buffs[k].BuffIndex;
                var buffValue = princessMix.Buffs[k].BuffValue;

                this.RealBuff[buffIndex] += buffValue;
            }
        }

        for (int i = 0; i < Main.st_GameTableManager.m_BUF.Length; ++i)
        {
            this.OriginBuff[i] = this.RealBuff[i];
        }

        BuffText = string.Empty;

        for (int i = 0; i < Main.st_GameTableManager.m_BUF.Length; ++i)
        {
            var buff = Main.st_GameTableManager.m_BUF[i];

            if (buff != null)
            {
                // A buff that sums to exactly 0 is left out of the text.
                if ((float)this.RealBuff[i] != 0f)
                {
                    // Each description is a format template filled with the buff value; lines
                    // start with "-" and end with a line break.
                    BuffText += string.Format("-" + buff.Descriptions[Main.st_UserData.m_LanguageIdx], this.RealBuff[i]) + "\n";
                }
            }
        }
    }


    /// <summary>
    /// Copies all 100 entries and clears the low-HP flag.
    /// </summary>
    public void BuffReset()
    {
        for (int i = 0; i < RealBuff.Length; i++)
        {
            RealBuff[i] = OriginBuff[i];
        }
        IsGeneralHpLow = false;
    }

    /// <summary>
    /// Guard: while the princess Guard skill is on, this side's heroes take no damage.
    /// </summary>
    public bool m_bGodMode = false;
    /// <summary>
    /// Percent damage bonus of the princess TwoAttack skill (damage is multiplied by value / 100 + 1);
    /// turning the skill off puts 1 back.
    /// </summary>
    public ObscuredFloat m_fDamageMultiple = 1.0f;

    // Other names of the buff arrays.
    public ObscuredFloat[] ArrBuff { get { return RealBuff; } set { RealBuff = value; } }
    public ObscuredFloat[] ArrBuffDefault { get { return OriginBuff; } set { OriginBuff = value; } }
}
