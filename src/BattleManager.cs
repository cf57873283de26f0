/*
 * Runs the battlefield for a stage: a pool of Heron units under m_StageRoot, per-team rows of
 * roster and buff data, and the reward bookkeeping for a run. A team row is found as Main.GROUP_0
 * plus the group index for the ally side, or Main.GROUP_4 plus the group index for the enemy side.
 * Every artifact lookup, princess skill toggle and buff read goes through that mapping into
 * m_CharBuffState. SetGroupInfo or ResetGroupInfo fill the rosters, AddChar takes units from the
 * pool, and the targeting and front-line helpers scan the whole pool on each call.
 * SetServerStageStartInfo has to run before KillMonster, since each kill's gold and exp are split
 * from the server totals it stores.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


public class BattleManager : MonoBehaviour
{
  /// <summary>
  /// Grows by 0.01 per second in Update, up to 0.75, and is zeroed by Reset.
  /// GetArtifactAttackSpeedBuff adds it to a 0.25 base for some boss units, so their speed rises
  /// from 0.25 to 1.0 over 75 seconds of play.
  /// </summary>
  private float m_fFastAccelerator = 0.0f;

  public Heron m_AzitBattleBoss;
  public Heron m_ServerBattleBoss;
  public Heron m_PrivateAzitBattleBoss;
  public Heron m_Server5WinBattleBoss;
  public GameObject m_HeronPrefab = null;
  public GameObject m_StageRoot = null;
  /// <summary>
  /// X position of the furthest ally reached so far. GetFrontLineX and UpdateFrontXAllyHeron raise
  /// it, Reset zeroes it, and the front-line and skill-targeting math measure from it.
  /// </summary>
  public float m_fCurAllyFrontLine = 0.0f;
  public Heron m_CurFrontLineHeron = null;
  /// <summary>
  /// Pool of every Heron ever created. Units are reused by flipping m_bInUse rather than destroyed,
  /// so the list only grows, and dead or disabled units stay in it.
  /// </summary>
  public List<Heron> m_HeronGroup = new List<Heron>();
  /// <summary>
  /// Totals the server sent for this stage; the per-kill gold and exp splits divide them.
  /// </summary>
  public ServerStageStartInfo m_ServerStageStartInfo = new ServerStageStartInfo();
  /// <summary>
  /// Totals built up on the client during the run. SetServerStageStartInfo resets them, and
  /// KillMonster, DropItem and AddRaidTotalAttackValue add to them.
  /// </summary>
  public ServerStageStartInfo m_ClientStageStartInfo = new ServerStageStartInfo();

  // Buff State Table
  public ArtifactState[] m_CharBuffState = new ArtifactState[8];
  /// <summary>
  /// One switch per team row, all set in Awake; row 0 starts off and the others start on.
  /// </summary>
  public bool[] m_CharBuffTurnOn = new bool[8];
  /// <summary>
  /// Four groups of four slots: group g uses slots g*4 to g*4+3, as SetGroupInfo fills them.
  /// </summary>
  public CharInvenData[] m_AllyCharsList = new CharInvenData[16];
  public CharInvenData[] m_EnemyCharsList = new CharInvenData[16];
  /// <summary>
  /// One more than the highest ally group index last passed to SetGroupInfo, so it reads as a group
  /// count only when groups are filled in order.
  /// </summary>
  public int m_iCurAllyGroup = 1;
  public int m_iCurEnemyGroup = 1;
  /// <summary>
  /// Despite the Enemy prefix, these per-row arrays hold both sides: ResetGroupInfo writes the
  /// player's own name, power, face, pet and HP into the Main.GROUP_0 row, and SetGroupInfo writes
  /// ally rows at GROUP_0 plus index and enemy rows at GROUP_4 plus index.
  /// </summary>
  public string[] m_EnemyNickName = new string[8];
  public ObscuredInt[] m_EnemyPowerPoint = new ObscuredInt[8];
  public int[] m_EnemyFaceID = new int[8];
  public int[] m_EnemyPetID = new int[8];
  public float[] m_EnemyMaxHpValue = new float[8];

  public Material m_NorMaterial = null;  
  public Material m_HitMaterial = null;
  public Material m_DieMaterial = null;
  public Material m_HideMaterial = null;

  /// <summary>
  /// Works out a skill's mana cost from its table row. Steps: attack value times a per-class
  /// factor, plus duration/30, times 1.75 for EnemyEnd arrows or single-arrow skills, plus 10 with
  /// a floor of 10, plus the additive value, halved for WeekAlly skills, then rounded. Example: a
  /// Knight skill with attack 100, duration 0 and one arrow gives 37.5, then 65.625, then 75.625,
  /// which rounds to 76.
  /// </summary>
  public float GetSkillNeedMP(ArmyType _eType, SkillTable _pTable)
  {
    // Any other army type, Princess or Pet included, keeps a factor of 1.
    float fConst = 1.0f;
    switch (_eType)
    {
      case ArmyType.Knight:
        fConst = 0.375f;
        break;
      case ArmyType.Archer:
        fConst = 1.875f;
        break;
      case ArmyType.Magician:
        fConst = 2.625f;
        break;
      case ArmyType.Healer:
        fConst = 1.5f;
        break;
    }

    float fTotalValue = (float)_pTable.m_AttackValue * fConst;
    fTotalValue += _pTable.m_SkillDuration / 30;

    if (_pTable.m_ArrivePosType == ArrowArrivePosType.EnemyEnd ||
        _pTable.m_ArrowCount == 1)
    {
      fTotalValue *= 1.75f;
    }
    fTotalValue += 10.0f;

    // This floor only matters when the sum before the +10 was zero or negative; the additive value
    // and the WeekAlly halving come afterwards and can still take the cost below 10.
    if (fTotalValue <= 10.0f)
    {
      fTotalValue = 10.0f;
    }

    fTotalValue += _pTable.m_AdditiveValue;

    if (_pTable.m_TargetType == SearchTargetType.WeekAlly)
    {
      fTotalValue /= 2.0f;
    }

    // Mathf.Round sends exact .5 values to the even integer, so 10.5 becomes 10.
    return Mathf.Round(fTotalValue);
  }

  /// <summary>
  /// Starts a fresh line-up. It empties all sixteen ally and enemy slots and blanks all eight team
  /// rows, then puts the player's own name, power, face, pet and HP in the Main.GROUP_0 row. It
  /// also fills ally slots 0 to 3 from the character manager and resets the enemy row at
  /// Main.GROUP_4. m_iCurEnemyGroup is not touched here.
  /// </summary>
  public void ResetGroupInfo()
  {
    m_iCurAllyGroup = 1;
    for (int i = 0; i < 16; ++i)
    {
      m_AllyCharsList[i] = null;
    }
    for (int i = 0; i < 16; ++i)
    {
      m_EnemyCharsList[i] = null;
    }
    for(int i = 0; i < 8; ++i)
    {
      m_EnemyNickName[i] = string.Empty;
      // The row defaults are used elsewhere: -1 for face and pet IDs, 0 for power and HP.
      m_EnemyPowerPoint[i] = 0;
      m_EnemyFaceID[i] = -1;
      m_EnemyPetID[i] = -1;
      m_EnemyMaxHpValue[i] = 0.0f;
    }

    m_EnemyNickName[Main.GROUP_0] = Main.st_UserData.m_UserInfo.m_sCharacterName;
    m_EnemyPowerPoint[Main.GROUP_0] = Main.st_UserData.m_UserInfo.m_nRebirthPoint;
    m_EnemyFaceID[Main.GROUP_0] = Main.st_CharacterManager.m_iFaceID;
    m_EnemyPetID[Main.GROUP_0] = Main.st_UserData.m_selectedPetIndex;
    m_EnemyMaxHpValue[Main.GROUP_0] = Main.st_UserData.m_iRecoveryHP;

    for(int i = 0; i < 4; ++i)
    {
      m_AllyCharsList[i] = Main.st_CharacterManager.m_MYChars[i];
    }
    // Only the buff row at Main.GROUP_4 is reset; the ally rows and the other enemy rows keep
    // their artifact state.
    ResetEnemy0ArtifactState();
  }

  /// <summary>
  /// A lighter form of ResetGroupInfo. It clears only ally slots 0 to 3 and only array row 0, then
  /// refills the Main.GROUP_0 row and the first four ally slots from the player data. Enemy slots,
  /// other rows and all buff state are left as they were.
  /// </summary>
  public void ResetMyGroupInfo()
  {
    m_iCurAllyGroup = 1;
    for (int i = 0; i < 4; ++i)
    {
      m_AllyCharsList[i] = null;
    }
    for (int i = 0; i < 1; ++i)
    {
      m_EnemyNickName[i] = string.Empty;
      m_EnemyPowerPoint[i] = 0;
      m_EnemyFaceID[i] = -1;
      m_EnemyPetID[i] = -1;
      m_EnemyMaxHpValue[i] = 0.0f;
    }

    m_EnemyNickName[Main.GROUP_0] = Main.st_UserData.m_UserInfo.m_sCharacterName;
    m_EnemyPowerPoint[Main.GROUP_0] = Main.st_UserData.m_UserInfo.m_nRebirthPoint;
    m_EnemyFaceID[Main.GROUP_0] = Main.st_CharacterManager.m_iFaceID;
    m_EnemyPetID[Main.GROUP_0] = Main.st_UserData.m_selectedPetIndex;
    m_EnemyMaxHpValue[Main.GROUP_0] = Main.st_UserData.m_iRecoveryHP;

    for (int i = 0; i < 4; ++i)
    {
      m_AllyCharsList[i] = Main.st_CharacterManager.m_MYChars[i];
    }
  }

  /// <summary>
  /// Stores one group's roster and profile. Ally groups go to row Main.GROUP_0 + index and to ally
  /// slots index*4 to index*4+3; enemy groups go to row Main.GROUP_4 + index and the matching enemy
  /// slots. The call also builds that row's artifact buffs and sets the side's group count to index
  /// + 1. Example: an enemy group with index 2 fills enemy slots 8 to 11 and sets m_iCurEnemyGroup
  /// to 3.
  /// </summary>
  public void SetGroupInfo(bool _bAlly, 
                           int _iGroupIndex, 
                           CharInvenData[] _CharList, 
                           int _iFaceID, 
                           string _sNickName, 
                           int _iPowerPoint, 
                           string _sArtifactID,
                           int _iPetID,
                           float _fMaxHpValue)
  {
    // Only indices 0 to 3 are accepted, since each side has four rows and sixteen slots. Negative
    // indices are not checked.
    if (_iGroupIndex >= 4)
    {
      return;
    }

    int iArtiTableGroupIndex = Main.GROUP_0 + _iGroupIndex;
    if (_bAlly == false)
    {
      iArtiTableGroupIndex = Main.GROUP_4 + _iGroupIndex;;
    }

    m_EnemyNickName[iArtiTableGroupIndex] = _sNickName;
    m_EnemyPowerPoint[iArtiTableGroupIndex] = _iPowerPoint;
    m_EnemyFaceID[iArtiTableGroupIndex] = _iFaceID;
    m_EnemyPetID[iArtiTableGroupIndex] = _iPetID;
    m_EnemyMaxHpValue[iArtiTableGroupIndex] = _fMaxHpValue;
    // The artifact buffs are built before the roster is copied, through the shared
    // Main.st_BattleManager instance.
    Main.st_BattleManager.SetArtifactState(_bAlly, _iGroupIndex, _sArtifactID);

    if (_bAlly)
    {
      // _CharList needs at least four entries; exactly four are read, and the remaining slots of
      // the group are not cleared.
      for(int i = 0; i < 4; ++i)
      {
        int iCharIndex = _iGroupIndex * 4 + i;
        m_AllyCharsList[iCharIndex] = _CharList[i];
      }

      m_iCurAllyGroup = _iGroupIndex + 1;
    }
    else
    {
      for (int i = 0; i < 4; ++i)
      {
        int iCharIndex = _iGroupIndex * 4 + i;
        m_EnemyCharsList[iCharIndex] = _CharList[i];
      }

      m_iCurEnemyGroup = _iGroupIndex + 1;
    }
  }

  /// <summary>
  /// Sets up the eight buff rows with a fresh ArtifactState each, then fills the unit pool ahead of
  /// use: eight GetEmptySlot calls create eight Herons while the list is empty, and every pooled
  /// unit is then disabled.
  /// </summary>
  void Awake()
  {
    m_CharBuffState = new ArtifactState[8];
    m_CharBuffTurnOn = new bool[8];
    for (int i = 0; i < 8; ++i)
    {
      m_CharBuffTurnOn[i] = true;
      m_CharBuffState[i] = new ArtifactState();
    }
    m_CharBuffTurnOn[0] = false; // 고유에만 체크 

    // 풀링을 위한 주인장
    for (int i = 0; i < 8; ++i)
    {
      // The returned unit is not needed; the call is made for its side effect of adding a new
      // Heron to m_HeronGroup.
      Heron pHeron = GetEmptySlot();
    }

    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      m_HeronGroup[i].Disable();
    }
  }

  /// <summary>
  /// Tells whether a unit's team row has the princess Guard skill active. Units whose table
  /// EvilType is 1 never get it, so they always return false before the row lookup.
  /// </summary>
  public bool GetArtifactGodMode(Heron _pHeron)
  {
    bool bOn = false;

    if (_pHeron.m_CharData.m_pTable.m_EvilType == 1)
    {
      return bOn;
    }
    // 마법진인지 검사
    int iGroupIndex = Main.GROUP_0 + _pHeron.m_iGroup;
    if (_pHeron.m_isAlly == false)
    {
      iGroupIndex = Main.GROUP_4 + _pHeron.m_iGroup;
    }

    bOn = m_CharBuffState[iGroupIndex].m_bGodMode;
    return bOn;
  }

  /// <summary>
  /// Turns the row's m_fDamageMultiple, a percentage, into a factor: 100 gives 2.0 and 0 gives 1.0.
  /// Units with EvilType 1 always get 1.0.
  /// </summary>
  public float GetArtifactAttackDamageMultiple(Heron _pHeron)
  {
    float fMultiple = 1.0f;

    if (_pHeron.m_CharData.m_pTable.m_EvilType == 1)
    {
      return fMultiple;
    }
    // 마법진인지 검사
    int iGroupIndex = Main.GROUP_0 + _pHeron.m_iGroup;
    if (_pHeron.m_isAlly == false)
    {
      iGroupIndex = Main.GROUP_4 + _pHeron.m_iGroup;
    }

    fMultiple = (float)(m_CharBuffState[iGroupIndex].m_fDamageMultiple / 100.0f) + 1.0f;
    return fMultiple;
  }

  /// <summary>
  /// Same attack-speed sum as GetArtifactAttackSpeedBuff's hero branch, taking raw roster arrays
  /// instead of a spawned Heron. The sum is in percent: the class slot of the team row, plus each
  /// matching buff, rune, special weapon and passive value, and the result is percent/100 + 1.
  /// Example: row value 10 and one rune worth 5 give 15, returned as 1.15.
  /// </summary>
  public float GetArtifactAttackSpeedBuffEx(ArmyType _eType,
                                            bool _bArtifactOn,
                                            int _iGroupIndex,
                                            int _iEvilType,
                                            ObscuredInt[] _BuffKindArr, 
                                            ObscuredInt[] _BuffValueArr, 
                                            ObscuredInt[] _RuneIdxArr,
                                            int _iSpecialIDx,
                                            ObscuredInt _PassiveID)
  {
    float fAttackSpeed = 1.0f;


    if (_iEvilType == 1)
    {
      return fAttackSpeed;
    }

    int iGroupIndex = Main.GROUP_0 + _iGroupIndex;
    // Here the flag chooses the row: true reads the ally row at Main.GROUP_0, false the enemy row
    // at Main.GROUP_4.
    if (_bArtifactOn == false)
    {
      iGroupIndex = Main.GROUP_4 + _iGroupIndex;
    }

    // ArrBuff slots 2 to 5 are the Knight, Archer, Magician and Healer attack-speed values; the
    // princess Heist skill adds to the same four slots. Any other army type starts from 1.0 here,
    // which the later /100 turns into 0.01.
    switch (_eType)
    {
        case ArmyType.Knight:
            fAttackSpeed = (float)m_CharBuffState[iGroupIndex].ArrBuff[2];
            break;
        case ArmyType.Archer:
            fAttackSpeed = (float)m_CharBuffState[iGroupIndex].ArrBuff[3];
            break;
        case ArmyType.Magician:
            fAttackSpeed = (float)m_CharBuffState[iGroupIndex].ArrBuff[4];
            break;
        case ArmyType.Healer:
            fAttackSpeed = (float)m_CharBuffState[iGroupIndex].ArrBuff[5];
            break;
    }


    // The group's own attack-speed buffs are ignored in the TestTower stage type. Runes, special
    // weapons and passives below still count there.
    if (Main.st_Stage.m_StageType != StageType.TestTower)
    {
      for (int i = 0; i < 4; ++i)
      {
        int iBuffValue = _BuffKindArr[i];
        if (iBuffValue != -1)
        {
          // All four class attack-speed buff kinds are added whatever the unit's own class is.
          switch (iBuffValue)
          {
            case (int)BuffArrayType.KnightNormalAttackSpeed:
            case (int)BuffArrayType.ArcherNormalAttackSpeed:
            case (int)BuffArrayType.MagicianNormalAttackSpeed:
            case (int)BuffArrayType.HealerNormalAttackSpeed:
              fAttackSpeed += (int)_BuffValueArr[i];
                break;
          }
        }
      }
    }
    
    // 룬 효과 
    for (int i = 0; i < 5; ++i)
    {
      RuneTable tTable = Main.st_GameTableManager.Find_RNT_Table((int)_RuneIdxArr[i]);
      if (tTable != null)
      {
        if ((RuneBuffArrayType)tTable.m_RuneType == RuneBuffArrayType.AttackSpeed)
        {
          fAttackSpeed += (float)tTable.m_Value;
        }
      }
    }

    SpecialWeaponTable sst_Table = Main.st_GameTableManager.Find_SWT_Table(_iSpecialIDx);

    if (sst_Table != null)
    {
      if ((RuneBuffArrayType)sst_Table.m_iBuffType == RuneBuffArrayType.AttackSpeed)
      {
        fAttackSpeed += sst_Table.m_fValue;
      }
    }

    // 패시브 효과 - 공속
    PassiveTable psvTable = Main.st_GameTableManager.Find_PSV_Table((int)_PassiveID);
    // The passive table has two effect slots, and each one of type AttackSpeed adds its value.
    for (int i = 0; i < 2; ++i)
    {
      if (psvTable != null)
      {
        if ((PassiveArrayType)psvTable.m_PassiveType[i] == PassiveArrayType.AttackSpeed)
        {
          fAttackSpeed += (float)psvTable.m_PassiveValue[i];
        }
      }
    }

    fAttackSpeed = (fAttackSpeed / 100.0f) + 1;

    return fAttackSpeed;
  }

  // 히어로가 아닌 몬스터도 해당됨
  public float GetArtifactAttackSpeedBuff(Heron _pHeron)
  {
    float fAttackSpeed = 1.0f;


    // 몬스터 상태 이상 체크...
    if (_pHeron.m_CharData.m_pTable.m_EvilType == 1)
    {
      // 보스속도 감소
      float fBaseAttackPercent = 100;

      // The slow applies only when slot 3 of m_iOtherEffectIdx is set; without it the percentage
      // stays at 100 and no slow happens.
      if (_pHeron.m_CharData.m_pTable.m_iOtherEffectIdx[3] != -1)
      {
        // Scans the four ally slots from Main.GROUP_0. Each matching rune or passive value takes
        // its percentage off what is left, so slows compound rather than add: two 10% slows take
        // 100 to 90 and then to 81.
        for (int i = 0; i < 4; ++i)
        {
          int iAllyIndex = Main.GROUP_0 + i;
          CharInvenData pHeroData = Main.st_BattleManager.m_AllyCharsList[iAllyIndex];
          if (pHeroData != null)
          {
            for (int k = 0; k < 5; ++k)
            {
              RuneTable tTable = Main.st_GameTableManager.Find_RNT_Table((int)pHeroData.m_RuneIdxArr[k]);
              if (tTable != null)
              {
                if ((RuneBuffArrayType)tTable.m_RuneType == RuneBuffArrayType.BossAttackSpeedSlow)
                {
                  fBaseAttackPercent -= (fBaseAttackPercent / 100.0f) * (float)tTable.m_Value;
                }
              }
            }

            // 패시브 효과 - 보스 공속 감소
            PassiveTable psvTable = Main.st_GameTableManager.Find_PSV_Table((int)pHeroData.m_PassiveID);
            for (int k = 0; k < 2; ++k)
            {
              if (psvTable != null)
              {
                if ((PassiveArrayType)psvTable.m_PassiveType[k] == PassiveArrayType.BossAttackSpeedSlow)
                {
                  fBaseAttackPercent -= (fBaseAttackPercent / 100.0f) * (float)psvTable.m_PassiveValue[k];
                }
              }
            }
          }
        }

        // In TestTower the percentage is raised by 100, so with no slows it goes from 100 to 200
        // and the final speed doubles.
        if (Main.st_Stage.m_StageType == StageType.TestTower)
        {
          fBaseAttackPercent += 100.0f;
        }
      }

      StageStateTable pStageState = Main.st_Stage.GetCurStageTable();
      // For stages 560 to 699, units with CharIdx 222 to 225 start from 0.25 plus the accelerator,
      // so they speed up as the stage goes on.
      if (pStageState.m_Stage >= 560 && pStageState.m_Stage <= 699)
      {
        if( (int)_pHeron.m_CharData.m_pTable.m_CharIdx >= 222 && (int)_pHeron.m_CharData.m_pTable.m_CharIdx <= 225 ) 
        {
          fAttackSpeed = 0.25f + m_fFastAccelerator;
        }
      }

      // Scales the base by the remaining percentage: speed - speed/100 × (100 - percent). Example:
      // base 1.0 with the percentage at 81 gives 1.0 - 0.01 × 19 = 0.81.
      fAttackSpeed = (float)(fAttackSpeed - (fAttackSpeed / 100.0f) * (100.0f - fBaseAttackPercent));
      return fAttackSpeed;
    }


    // 마법진인지 검사
    int iGroupIndex = Main.GROUP_0 + _pHeron.m_iGroup;
    if (_pHeron.m_isAlly == false)
    {
      iGroupIndex = Main.GROUP_4 + _pHeron.m_iGroup;
    }

    switch (_pHeron.m_eArmyType)
    {
        case ArmyType.Knight:
            fAttackSpeed = (float)m_CharBuffState[iGroupIndex].ArrBuff[2];
            break;

        case ArmyType.Archer:
            fAttackSpeed = (float)m_CharBuffState[iGroupIndex].ArrBuff[3];
            break;

        case ArmyType.Magician:
            fAttackSpeed = (float)m_CharBuffState[iGroupIndex].ArrBuff[4];
            break;

        case ArmyType.Healer:
            fAttackSpeed = (float)m_CharBuffState[iGroupIndex].ArrBuff[5];
            break;

    }

    if (Main.st_Stage.m_StageType != StageType.TestTower)
    {
      for (int i = 0; i < 4; ++i)
      {
        int iBuffValue = _pHeron.m_CharData.m_BuffKindArr[i];
        if (iBuffValue != -1)
        {
          switch (iBuffValue)
          {
            case (int)BuffArrayType.KnightNormalAttackSpeed:
            case (int)BuffArrayType.ArcherNormalAttackSpeed:
            case (int)BuffArrayType.MagicianNormalAttackSpeed:
            case (int)BuffArrayType.HealerNormalAttackSpeed:
              // The buff values are cast to int before they are added, so they count as whole
              // percents.
              fAttackSpeed += (int)_pHeron.m_CharData.m_BuffValueArr[i];
              break;
          }
        }
      }
    }


    // 룬 효과 
    for (int i = 0; i < 5; ++i)
    {
      RuneTable tTable = Main.st_GameTableManager.Find_RNT_Table((int)_pHeron.m_CharData.m_RuneIdxArr[i]);
      if (tTable != null)
      {
        if ((RuneBuffArrayType)tTable.m_RuneType == RuneBuffArrayType.AttackSpeed)
        {
          fAttackSpeed += (float)tTable.m_Value;
        }
      }
    }

    SpecialWeaponTable sst_Table = Main.st_GameTableManager.Find_SWT_Table((int)_pHeron.m_CharData.m_iSpecialWeaponIdx);

    if (sst_Table != null)
    {
      if ((RuneBuffArrayType)sst_Table.m_iBuffType == RuneBuffArrayType.AttackSpeed)
      {
        fAttackSpeed += sst_Table.m_fValue;
      }
    }


    // 패시브 효과 - 공속
    PassiveTable psvTable_ = Main.st_GameTableManager.Find_PSV_Table((int)_pHeron.m_CharData.m_PassiveID);
    for (int i = 0; i < 2; ++i)
    {
      if (psvTable_ != null)
      {
        if ((PassiveArrayType)psvTable_.m_PassiveType[i] == PassiveArrayType.AttackSpeed)
        {
          fAttackSpeed += (float)psvTable_.m_PassiveValue[i];
        }
      }
    }

    // Turns the summed percent into a factor; 0 gives 1.0 and 50 gives 1.5.
    fAttackSpeed = (fAttackSpeed / 100.0f) + 1;

    return fAttackSpeed;
  }

  /// <summary>
  /// Starts a princess skill for one team row: it plays the princess's "skill" animation, then
  /// applies the effect by buff type. Heist adds the value to the four class attack-speed slots,
  /// Guard turns on god mode, TwoAttack sets the damage percentage, RubyCrystal adds mana, and Time
  /// adds to ArrBuff slots 10 to 13. Heist and Time add with +=, so a second cast before
  /// OffPrincessSkill stacks.
  /// </summary>
  public void OnPrincessSkill(bool _bAlly, int _iGroupIndex, PrincessSkillTable _pSkillTable)
  {
    int iGroupIndex = Main.GROUP_0 + _iGroupIndex;
    if (_bAlly == false)
    {
      iGroupIndex = Main.GROUP_4 + _iGroupIndex;
    }

    // The animation gets the raw group index, not the row index, because SetPrincessAni compares
    // it with each unit's m_iGroup.
    SetPrincessAni("skill", _bAlly, _iGroupIndex);
    switch (_pSkillTable.m_BuffType)
    {
      case (int)PrincessSkillType.Heist:
        m_CharBuffState[iGroupIndex].ArrBuff[2] += (float)_pSkillTable.m_BuffValue;
        m_CharBuffState[iGroupIndex].ArrBuff[3] += (float)_pSkillTable.m_BuffValue;
        m_CharBuffState[iGroupIndex].ArrBuff[4] += (float)_pSkillTable.m_BuffValue;
        m_CharBuffState[iGroupIndex].ArrBuff[5] += (float)_pSkillTable.m_BuffValue;
        Main.st_BattleManager.ShowPrincessSkillEffects(_bAlly, _iGroupIndex, true, "heist");
        break;
      case (int)PrincessSkillType.Guard:
        m_CharBuffState[iGroupIndex].m_bGodMode = true;
        Main.st_BattleManager.ShowPrincessSkillEffects(_bAlly, _iGroupIndex, true, "guard");
        break;
      case (int)PrincessSkillType.TwoAttack:
        m_CharBuffState[iGroupIndex].m_fDamageMultiple = _pSkillTable.m_BuffValue;
        Main.st_BattleManager.ShowPrincessSkillEffects(_bAlly, _iGroupIndex, true, "2xattack");
        break;
      case (int)PrincessSkillType.RubyCrystal:
        // RubyCrystal is a one-off mana grant, with no effect shown and nothing for
        // OffPrincessSkill to undo.
        Main.st_BattleMPManager.AddMP(_bAlly, _iGroupIndex, (float)_pSkillTable.m_BuffValue);
        break;
      case (int)PrincessSkillType.Time:
        // The Time skill shows the same "heist" effect as Heist.
        m_CharBuffState[iGroupIndex].ArrBuff[10] += (float)_pSkillTable.m_BuffValue;
        m_CharBuffState[iGroupIndex].ArrBuff[11] += (float)_pSkillTable.m_BuffValue;
        m_CharBuffState[iGroupIndex].ArrBuff[12] += (float)_pSkillTable.m_BuffValue;
        m_CharBuffState[iGroupIndex].ArrBuff[13] += (float)_pSkillTable.m_BuffValue;
        Main.st_BattleManager.ShowPrincessSkillEffects(_bAlly, _iGroupIndex, true, "heist");
        break;
    }
  }

  /// <summary>
  /// Ends a princess skill. The changed ArrBuff slots are restored from ArrBuffDefault rather than
  /// having the value subtracted, so stacked casts are all removed at once and any other change to
  /// those slots is lost too.
  /// </summary>
  public void OffPrincessSkill(bool _bAlly, int _iGroupIndex, PrincessSkillTable _pSkillTable)
  {
    int iGroupIndex = Main.GROUP_0 + _iGroupIndex;
    if (_bAlly == false)
    {
      iGroupIndex = Main.GROUP_4 + _iGroupIndex;
    }
    switch (_pSkillTable.m_BuffType)
    {
      case (int)PrincessSkillType.Heist:
        m_CharBuffState[iGroupIndex].ArrBuff[2] = m_CharBuffState[iGroupIndex].ArrBuffDefault[2];
        m_CharBuffState[iGroupIndex].ArrBuff[3] = m_CharBuffState[iGroupIndex].ArrBuffDefault[3];
        m_CharBuffState[iGroupIndex].ArrBuff[4] = m_CharBuffState[iGroupIndex].ArrBuffDefault[4];
        m_CharBuffState[iGroupIndex].ArrBuff[5] = m_CharBuffState[iGroupIndex].ArrBuffDefault[5];
        Main.st_BattleManager.ShowPrincessSkillEffects(_bAlly, _iGroupIndex, false, "heist");
        break;
      case (int)PrincessSkillType.Guard:
        m_CharBuffState[iGroupIndex].m_bGodMode = false;
        Main.st_BattleManager.ShowPrincessSkillEffects(_bAlly, _iGroupIndex, false, "guard");
        break;
      case (int)PrincessSkillType.TwoAttack:
        // This sets the stored percentage to 1.0, which GetArtifactAttackDamageMultiple turns into
        // a factor of 1.01.
        m_CharBuffState[iGroupIndex].m_fDamageMultiple = 1.0f;
        Main.st_BattleManager.ShowPrincessSkillEffects(_bAlly, _iGroupIndex, false, "2xattack");
        break;
      case (int)PrincessSkillType.Time:
        m_CharBuffState[iGroupIndex].ArrBuff[10] = m_CharBuffState[iGroupIndex].ArrBuffDefault[10];
        m_CharBuffState[iGroupIndex].ArrBuff[11] = m_CharBuffState[iGroupIndex].ArrBuffDefault[11];
        m_CharBuffState[iGroupIndex].ArrBuff[12] = m_CharBuffState[iGroupIndex].ArrBuffDefault[12];
        m_CharBuffState[iGroupIndex].ArrBuff[13] = m_CharBuffState[iGroupIndex].ArrBuffDefault[13];
        Main.st_BattleManager.ShowPrincessSkillEffects(_bAlly, _iGroupIndex, false, "heist");
        break;
    }
  }

  /// <summary>
  /// Removes princess skill effects from all eight rows: the damage percentage goes to 1.0, the
  /// attack-speed slots 2 to 5 go back to their defaults, and BuffReset handles the rest of the
  /// row. Reset calls it between stages.
  /// </summary>
  public void OffAllPrincessSkill()
  {
    for (int i = 0; i < 8; ++i)
    {
      m_CharBuffState[i].m_fDamageMultiple = 1.0f;

      m_CharBuffState[i].ArrBuff[2] = m_CharBuffState[i].ArrBuffDefault[2];
      m_CharBuffState[i].ArrBuff[3] = m_CharBuffState[i].ArrBuffDefault[3];
      m_CharBuffState[i].ArrBuff[4] = m_CharBuffState[i].ArrBuffDefault[4];
      m_CharBuffState[i].ArrBuff[5] = m_CharBuffState[i].ArrBuffDefault[5];

      m_CharBuffState[i].BuffReset();
    }
  }

  /// <summary>
  /// Gives the shared ArtifactState object itself, so callers that change it change the row that
  /// the buff lookups read.
  /// </summary>
  public ArtifactState GetArtifactState(bool _bAlly, int _iGroupIndex)
  {
    int iGroupIndex = Main.GROUP_0 + _iGroupIndex;
    if (_bAlly == false)
    {
      iGroupIndex = Main.GROUP_4 + _iGroupIndex;
    }

    return m_CharBuffState[iGroupIndex];
  }

  /// <summary>
  /// Reads one ArrBuff slot of a team row by buff kind. If the kind's index is not below the length
  /// of row 0's array, it gives 0, so all rows are taken to have arrays of the same length.
  /// </summary>
  public float GetBuffStateValue(BuffArrayType _eType, bool _bAlly, int _iGroupIndex)
  {
    int iGroupIndex = Main.GROUP_0 + _iGroupIndex;
    if (_bAlly == false)
    {
      iGroupIndex = Main.GROUP_4 + _iGroupIndex;
    }
    
    int index = (int)_eType;
    if (m_CharBuffState[0].ArrBuff.Length <= index)
    {
      return 0;
    }
    return (float)m_CharBuffState[iGroupIndex].ArrBuff[index];
  }

  /// <summary>
  /// Only the first enemy row is reset; ResetGroupInfo calls this after its roster refill.
  /// </summary>
  public void ResetEnemy0ArtifactState()
  {
    m_CharBuffState[Main.GROUP_4].Reset();
  }

  /// <summary>
  /// Builds a row's buff values from an artifact ID. MakeBuffMultipleValue gets the side flag and
  /// the raw group index, not the row index.
  /// </summary>
  public void SetArtifactState(bool _bAlly, int _iGroupIndex, string _sArtifactID)
  {
    int iGroupIndex = Main.GROUP_0 + _iGroupIndex;
    if (_bAlly == false)
    {
      iGroupIndex = Main.GROUP_4 + _iGroupIndex;
    }

    if (_bAlly)
    {
      m_CharBuffState[iGroupIndex].MakeBuffMultipleValue(true, _iGroupIndex, _sArtifactID);
    }
    else
    {
      m_CharBuffState[iGroupIndex].MakeBuffMultipleValue(false, _iGroupIndex, _sArtifactID);
    }
  }

  /// <summary>
  /// Stores the server's stage totals and resets the client's counters for a new run: drops, exp,
  /// gold, the in-game gold display and the four item-drop counts. It also starts the raid damage
  /// totals and the raid start time. The two received-damage totals start at long.MaxValue, while
  /// the dealt totals start at 0.
  /// </summary>
  public void SetServerStageStartInfo(ServerStageStartInfo _Info)
  {
    m_ServerStageStartInfo = _Info;
    m_ClientStageStartInfo.m_stageModeType = m_ServerStageStartInfo.m_stageModeType;
    m_ClientStageStartInfo.m_iItemDrop = 0;
    m_ClientStageStartInfo.m_iExp = 0;
    m_ClientStageStartInfo.m_iGold = 0;

    Main.st_UserData.m_InGamePlusGoldController.SetValue(0L);

    for (int i = 0; i < 4; ++i)
    {
      m_ClientStageStartInfo.m_iServerItemDrop[i] = 0;
    }
    m_ClientStageStartInfo.m_iTotalAttackValue = 0L;
    m_ClientStageStartInfo.m_iTotalReceiveAttackValue = long.MaxValue;
    m_ClientStageStartInfo.m_iRaidLevelTotal = 0;
    m_ClientStageStartInfo.m_iRaidLevelReceiveTotal = long.MaxValue;
    m_ClientStageStartInfo.m_fClientRaidTotalStartTime = Time.time;
    m_ClientStageStartInfo.m_stage = m_ServerStageStartInfo.m_stage;
  }

  public ServerStageStartInfo GetClientStageStartInfo()
  {
    return m_ClientStageStartInfo;
  }

  /// <summary>
  /// Splits the stage's server gold over the monster group. Half goes to the last monster; the
  /// other half is split evenly over the remaining m_iMonsterAttkCnt - 1 monsters, and the
  /// truncation remainder also goes to the last one, so the shares add up to the full total.
  /// Example: 101 gold over 4 monsters gives 16 each to three and 101 - 48 = 53 to the last. If the
  /// group table is missing, the result is 0.
  /// </summary>
  private int GetPerMonsterDropGold(Heron _pDieHeron)
  {
    int iNew_value = 0;
    StageStateTable pStageState = Main.st_Stage.GetCurStageTable();
    MonsterGroupTable pMonsterTable = Main.st_GameTableManager.Find_MGT_Table(pStageState.m_MonsterGroup);
    if (pMonsterTable != null)
    {
      float iMonsterGoldValue = (int)m_ServerStageStartInfo.m_iGold / 2.0f;
      float iMonsterDefaultnGoldValue = ((int)m_ServerStageStartInfo.m_iGold - iMonsterGoldValue) / (pMonsterTable.m_iMonsterAttkCnt - 1);
      int iMonsterNewGoldValue = (int)iMonsterDefaultnGoldValue * (pMonsterTable.m_iMonsterAttkCnt - 1);
      iMonsterGoldValue = (int)m_ServerStageStartInfo.m_iGold - iMonsterNewGoldValue;

      iNew_value = (int)iMonsterDefaultnGoldValue;
      if (_pDieHeron.m_CharStat.m_bLastMonster)
      {
        iNew_value = (int)iMonsterGoldValue;
      }
    }

    return iNew_value;
  }

  /// <summary>
  /// Splits the stage's server exp like the gold: half, truncated, to the last monster and an
  /// integer share of the rest to each of the others. Unlike the gold split, the remainder is not
  /// moved to the last monster. Example: 100 exp over 4 monsters gives 50/3 = 16 each and 50 to the
  /// last, 98 in all.
  /// </summary>
  private int GetPerMonsterDropExp(Heron _pDieHeron)
  {
    int iNew_value = 0;
    StageStateTable pStageState = Main.st_Stage.GetCurStageTable();
    MonsterGroupTable pMonsterTable = Main.st_GameTableManager.Find_MGT_Table(pStageState.m_MonsterGroup);
    if (pMonsterTable != null)
    {
      int iMonsterExpValue = (int)((int)m_ServerStageStartInfo.m_iExp / 2.0f);
      int iMonsterDefaultExpValue = 0;

      // With one monster, that monster is both the first and the last: it gets the full exp as the
      // last monster, and the default share is the other half.
      if (pMonsterTable.m_iMonsterAttkCnt != 1)
      {
        iMonsterDefaultExpValue = ((int)m_ServerStageStartInfo.m_iExp - iMonsterExpValue) / (pMonsterTable.m_iMonsterAttkCnt - 1);
      }
      else
      {
        iMonsterDefaultExpValue = (int)m_ServerStageStartInfo.m_iExp - iMonsterExpValue;
        iMonsterExpValue = (int)m_ServerStageStartInfo.m_iExp;
      }
      iNew_value = iMonsterDefaultExpValue;
      if (_pDieHeron.m_CharStat.m_bLastMonster)
      {
        iNew_value = iMonsterExpValue;
      }
    }

    return iNew_value;
  }

  /// <summary>
  /// Runs only when the last monster of the stage dies. It marks that items dropped, kills every
  /// remaining enemy, and writes two drop IDs into the current stage table object, which changes
  /// that shared table. It then spawns each server-granted drop at the dying unit's position. Only
  /// drop slot 0 is also shown in the stage result window.
  /// </summary>
  private void DropItem(Heron _pDieHeron)
  {
    // add drop item 
    if (_pDieHeron.m_CharStat.m_bLastMonster)
    {
      m_ClientStageStartInfo.m_iItemDrop = 1;
      SetAllDie(false);

      StageStateTable pStageState = Main.st_Stage.GetCurStageTable();

      // Example: PetExp 50 gives 93 in slot 2, and PetExp 100 gives 98, which the cap below brings
      // down to 97.
      pStageState.m_stmItemDrop[2] = Main.st_Stage.GetCurStageTable().m_PetExp / 10 + 88;

      if (pStageState.m_stmItemDrop[2] >= 97)
      {
        pStageState.m_stmItemDrop[2] = 97;
      }

      if (Main.st_Stage.GetCurStageTable().m_Stage >= 560 && Main.st_Stage.GetCurStageTable().m_Stage <= 699)
      {
        // Slot 3 is only set for stages 560 to 699; elsewhere it is -1.
        pStageState.m_stmItemDrop[3] = 108;
      }
      else
      {
        pStageState.m_stmItemDrop[3] = -1;
      }

      for (int i = 0; i < 4; ++i)
      {
        if (m_ServerStageStartInfo.m_iServerItemDrop[i] > 0)
        {
          m_ClientStageStartInfo.m_iServerItemDrop[i] = m_ServerStageStartInfo.m_iServerItemDrop[i];

          // One drop object is spawned for each counted item, so a count of 3 makes three objects
          // with the same ID.
          for (int k = 0; k < m_ServerStageStartInfo.m_iServerItemDrop[i]; ++k)
          {
            Main.st_EnemyDieDropItemManager.CreateEnemyDieDropItem(DropItemType.ITEM, pStageState.m_stmItemDrop[i], _pDieHeron.transform.position);
          }

          if (i == 0)
          {
            MaterialItemTable mit_Table = Main.st_GameTableManager.Find_MIT_Table(pStageState.m_stmItemDrop[i]);
            if (mit_Table != null)
            {
              Main.st_StageResultWindow.m_ResultObtainItemSlots.SetData(mit_Table, ItemSlotOpenType.StageResult, m_ServerStageStartInfo.m_iServerItemDrop[i]);
            }
          }
        }
      }
    }
  }

  public int CalculateStageBonusValue(int _iCurStage)
  {
    int iBonusValue = 0;

    int iPivotStage = Main.st_CharacterManager.GetCharAverageLevel();
    int iDiffBetweenStage = _iCurStage - iPivotStage;

    iBonusValue = (int)(iDiffBetweenStage * 100 + 100);
    iBonusValue = 0; // 현재는 전투력 보너스가 없음 
    if (iBonusValue < 0)
    {
      iBonusValue = 0;
    }
    return iBonusValue;
  }

  /// <summary>
  /// Adds one hit to both raid damage tallies. The dealt totals add the absolute value, and the
  /// received totals add the signed value to their long.MaxValue start. The raid damage label then
  /// shows the dealt total.
  /// </summary>
  public void AddRaidTotalAttackValue(int attack)
  {
    m_ClientStageStartInfo.m_iTotalAttackValue += Mathf.Abs(attack);
    m_ClientStageStartInfo.m_iTotalReceiveAttackValue += attack;
    m_ClientStageStartInfo.m_iRaidLevelTotal += Mathf.Abs(attack);
    m_ClientStageStartInfo.m_iRaidLevelReceiveTotal += attack;
    Main.st_StageWindowManager.UpdateRaidDamageLabel((long)m_ClientStageStartInfo.m_iTotalAttackValue);
  }
  /// <summary>
  /// Handles one monster death, in this order: its gold share is added and shown, then its exp
  /// share, then DropItem, which does something only for the last monster. The shares come from the
  /// server totals stored by SetServerStageStartInfo.
  /// </summary>
  public void KillMonster(Heron _pDieHeron)
  {
    // gold
    int iDropGold = GetPerMonsterDropGold(_pDieHeron);
    m_ClientStageStartInfo.m_iGold += iDropGold;
    Main.st_UserData.m_InGamePlusGoldController.SetValue((int)m_ClientStageStartInfo.m_iGold);

    // exp
    int iDropExp = GetPerMonsterDropExp(_pDieHeron);
    m_ClientStageStartInfo.m_iExp += iDropExp;

    // item drop
    DropItem(_pDieHeron);
  }

  /// <summary>
  /// Prepares the manager for a new stage. It zeroes the speed accelerator and the front line,
  /// removes princess skills from every row, and then returns all units to the pool through Clear.
  /// </summary>
  public void Reset()
  {
    m_fFastAccelerator = 0.0f;
    m_fCurAllyFrontLine = 0.0f;
    m_CurFrontLineHeron = null;
    OffAllPrincessSkill();

    Clear();
  }

  /// <summary>
  /// Sends every pooled unit back to the pool and empties the arrow, damage-number and drop-item
  /// managers. The buff rows and rosters are left as they are.
  /// </summary>
  public void Clear()
  {
    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      m_HeronGroup[i].m_bInUse = false;
      m_HeronGroup[i].Disable();
    }

    Main.st_ArrowManager.Clear();
    Main.st_DamageNumManager.Clear();
    Main.st_EnemyDieDropItemManager.Clear();
  }

  /// <summary>
  /// Puts every living unit that is in use into Idle, so isAllReady can report true afterwards;
  /// dead units are left in their state.
  /// </summary>
  public void StageEnd()
  {
    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      if (m_HeronGroup[i].m_bInUse == true && m_HeronGroup[i].isDie() == false)
      {
        m_HeronGroup[i].SetState(HeronState.Idle);
      }
    }
  }

  /// <summary>
  /// Gives the first pooled unit not in use, marking it used and enabling it. If every unit is in
  /// use, a new one is created from m_HeronPrefab under m_StageRoot and added to the pool. If the
  /// prefab has no Heron component, the result is null and nothing is added.
  /// </summary>
  private Heron GetEmptySlot()
  {
    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      if (m_HeronGroup[i].m_bInUse == false)
      {
        m_HeronGroup[i].m_bInUse = true;
        m_HeronGroup[i].gameObject.SetActive(true);
        m_HeronGroup[i].Enable();
        return m_HeronGroup[i];
      }
    }

    GameObject newSlot = NGUITools.AddChild(m_StageRoot, m_HeronPrefab);
    Heron pNewState = newSlot.GetComponent<Heron>();
    if (pNewState != null)
    {
      pNewState.m_bInUse = true;
      pNewState.gameObject.SetActive(true);
      pNewState.Enable();
      m_HeronGroup.Add(pNewState);
    }

    return pNewState;
  }

  /// <summary>
  /// Plays an animation on the living princess of one side and group. It marks her as attacking,
  /// which also makes SetInstantAttack pass her over, and plays a recovery effect on her hit-effect
  /// pack.
  /// </summary>
  public void SetPrincessAni(string _sAniKey, bool _isAlly, int _iGroup)
  {
    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }
      if (pHeron.m_eArmyType != ArmyType.Princess)
      {
        continue;
      }
      if (pHeron.m_isAlly != _isAlly)
      {
        continue;
      }
      if (pHeron.m_iGroup != _iGroup)
      {
        continue;
      }

      pHeron.SetAnimation(_sAniKey, false);
      pHeron.m_isAttcking = true;
      pHeron.m_HitEffectPack.PlayEffect("3D_Recovery_04");
    }
  }

  /// <summary>
  /// Puts every living combat unit of one side into Die; princesses and pets are spared. DropItem
  /// uses it on the enemy side when the last monster falls.
  /// </summary>
  public void SetAllDie(bool _isAlly)
  {
    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      if (pHeron.m_eArmyType == ArmyType.Princess ||
          pHeron.m_eArmyType == ArmyType.Pet)
      {
        continue;
      }
      
      if (pHeron.m_isAlly != _isAlly)
      {
        continue;
      }

      pHeron.SetState(HeronState.Die);
    }
  }

  /// <summary>
  /// True when every living unit of the side is Idle, and also when the side has no living units.
  /// Unlike the helpers below, princesses and pets count here.
  /// </summary>
  public bool isAllReady(bool _bAlly)
  {
    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }



      if (pHeron.m_isAlly != _bAlly)
      {
        continue;
      }

      if (pHeron.m_CurState != HeronState.Idle)
      {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  /// Counts the living combat units of a side, leaving out princesses and pets.
  /// </summary>
  public int GetAliveCnt(bool _isAlly)
  {
    int iCount = 0;

    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      if (pHeron.m_eArmyType == ArmyType.Princess ||
          pHeron.m_eArmyType == ArmyType.Pet)
      {
        continue;
      }

      if (pHeron.m_isAlly != _isAlly)
      {
        continue;
      }

      iCount += 1;
    }

    return iCount;
  }

  /// <summary>
  /// Same filter as GetAliveCnt, but it stops at the first match instead of counting them all.
  /// </summary>
  public bool isAliveGroup(bool _bAlly)
  {
    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      if (pHeron.m_eArmyType == ArmyType.Princess ||
          pHeron.m_eArmyType == ArmyType.Pet)
      {
        continue;
      }

      if (pHeron.m_isAlly != _bAlly)
      {
        continue;
      }

      return true;
    }

    return false;
  }

  /// <summary>
  /// Sets the attack interval of each living combat unit of a side to zero, so it can attack at
  /// once. Units already in an attack are skipped.
  /// </summary>
  public void SetInstantAttack(bool _bAlly)
  {
    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      if (pHeron.m_eArmyType == ArmyType.Princess ||
          pHeron.m_eArmyType == ArmyType.Pet)
      {
        continue;
      }

      if (pHeron.m_isAlly != _bAlly)
      {
        continue;
      }

      if (pHeron.m_isAttcking == false)
      {
        pHeron.m_fAttackInterval = 0;
      }
    }
  }

  /// <summary>
  /// Takes a unit from the pool, or creates one, and sets it up with the given roster data, side
  /// and group.
  /// </summary>
  public Heron AddChar(CharInvenData _CharData, bool _bAlly, int _iGroup, bool _bUserStateBlock = false)
  {
    Heron pHeron = GetEmptySlot();
    pHeron.Init(_CharData, _bAlly, _iGroup, _bUserStateBlock);
    return pHeron;
  }

  /// <summary>
  /// Sets every living unit of a side to the given state, princesses and pets included; on entering
  /// Battle each one also starts its "run" animation.
  /// </summary>
  public void SetArmyState(bool _isAlly, HeronState _state)
  {
    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      if (pHeron.m_isAlly != _isAlly)
      {
        continue;
      }

      pHeron.SetState(_state);

      if (_state == HeronState.Battle)
      {
        pHeron.SetAnimation("run", false);
      }
    }
  }

  /// <summary>
  /// Chooses the targeting rule by search type. Any type without a case here gives null.
  /// </summary>
  public Heron SerchTarget(SearchTargetType _eType, Heron _pHeron, bool _bWorldBoss = false)
  {
    Heron pTarget = null;

    switch (_eType)
    {
      case SearchTargetType.Near:
        pTarget = SearchNearTarget(_pHeron, _bWorldBoss);
        break;

      case SearchTargetType.WeekEnemy:
        pTarget = SearchWeekTarget(_pHeron, _bWorldBoss);
        break;

      case SearchTargetType.StrongEnemy:
        pTarget = SearchStrongTarget(_pHeron, _bWorldBoss);
        break;

      case SearchTargetType.WeekAlly:
        pTarget = SearchWeekAllyTarget(_pHeron, _bWorldBoss);
        break;
    }

    return pTarget;
  }

  public float GetFrontLineX(Heron _pHeron)
  {
    float fFrontLine = 0.0f;

    if(_pHeron.m_isAlly)
    {
      fFrontLine = 700.0f + m_fCurAllyFrontLine;
    }
    else
    {
      fFrontLine = -700.0f + m_fCurAllyFrontLine;
    }

    float fRange = 70.0f;

    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      // The range and filter depend on the caller's class, not the scanned unit's. Knights
      // consider only opposing units; the other classes consider opposing units and their own
      // side's Knights. A caller of any other army type keeps range 70 and considers every living
      // unit, itself included.
      switch (_pHeron.m_eArmyType)
      {
        case ArmyType.Knight:
          fRange = 80.0f;
          if (pHeron.m_isAlly == _pHeron.m_isAlly)
          {
            continue;
          }
          break;

        case ArmyType.Magician:
          if (_pHeron.m_isAlly == false)
          {
            fRange = 300.0f;
          }
          else
          {
            fRange = 300.0f;
          }

          if (pHeron.m_isAlly == _pHeron.m_isAlly &&
              pHeron.m_eArmyType != ArmyType.Knight)
          {
            continue;
          }
          break;

        case ArmyType.Archer:
          fRange = 250.0f;
          if (pHeron.m_isAlly == _pHeron.m_isAlly &&
              pHeron.m_eArmyType != ArmyType.Knight)
          {
            continue;
          }
          break;

        case ArmyType.Healer:
          fRange = 200.0f;
          if (pHeron.m_isAlly == _pHeron.m_isAlly &&
              pHeron.m_eArmyType != ArmyType.Knight)
          {
            continue;
          }
          break;

        case ArmyType.Princess:
          fRange = 400.0f;
          if (pHeron.m_isAlly == _pHeron.m_isAlly &&
              pHeron.m_eArmyType != ArmyType.Knight)
          {
            continue;
          }
          break;

        case ArmyType.Pet:
          fRange = 350.0f;
          if (pHeron.m_isAlly == _pHeron.m_isAlly &&
              pHeron.m_eArmyType != ArmyType.Knight)
          {
            continue;
          }
          break;
      }

      // On the ally side, units further ahead than the current candidate are skipped, so the
      // smallest X wins; on the enemy side the largest X wins.
      if (_pHeron.m_isAlly)
      {
        if (fFrontLine < pHeron.transform.localPosition.x)
        {
          continue;
        }
      }
      else
      {
        if (fFrontLine > pHeron.transform.localPosition.x)
        {
          continue;
        }
      }

      fFrontLine = pHeron.transform.localPosition.x;
    }

    // fRange is set inside the loop, so if no living unit is in the pool the range stays at 70 for
    // any class.
    if(_pHeron.m_isAlly)
    {
      fFrontLine -= fRange;
      if(_pHeron.transform.localPosition.x > m_fCurAllyFrontLine)
      {
        m_fCurAllyFrontLine = _pHeron.transform.localPosition.x;
        m_CurFrontLineHeron = _pHeron;
      }
    }
    else
    {
      fFrontLine += fRange;
    }

    return fFrontLine;
  }

  /// <summary>
  /// Goes over the living ally combat units and calls GetFrontLineX for each. That call can already
  /// move m_fCurAllyFrontLine and m_CurFrontLineHeron forward when the unit is past the line. When
  /// the returned line is past the current front line, the front line is set to fFrontLine, the
  /// value read before the loop, and that unit is recorded as the front unit.
  /// </summary>
  public void UpdateFrontXAllyHeron ( )
  {
    float fFrontLine = m_fCurAllyFrontLine;

    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      // 1. 해당 유닛의 유효성을 확인한다.
      Heron pHeron = m_HeronGroup[i];
      if ( pHeron.isDie ( ) == true )
      {
        continue;
      }

      // 2.Princess or Pet 제외 
      if ( pHeron.m_eArmyType == ArmyType.Princess ||
           pHeron.m_eArmyType == ArmyType.Pet )
      { 
        continue;
      }

      // 3. Ally or Enemy 인지 체크 
      if ( pHeron.m_isAlly == false )
      {
        continue;
      }

      // 4. Grap More distance 
      float fCalcFrontLine = GetFrontLineX ( pHeron );
      if ( fCalcFrontLine > m_fCurAllyFrontLine )
      {
        m_fCurAllyFrontLine = fFrontLine;
        m_CurFrontLineHeron = pHeron;
      }
    }
  }

  /// <summary>
  /// Finds the closest living opposing combat unit within the attacker's range. Distance ignores
  /// height, because both Y values are zeroed. In a world-boss fight ally attackers get three times
  /// their range. On equal distance the unit found first in the pool wins, and with nothing in
  /// range the result is null.
  /// </summary>
  private Heron SearchNearTarget(Heron _pHeron, bool _bWorldBoss = false)
  {
    Heron pTarget = null;
    float fMinDistance = float.MaxValue;

    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      if (pHeron.m_eArmyType == ArmyType.Princess ||
          pHeron.m_eArmyType == ArmyType.Pet)
      {
        continue;
      }

      if (pHeron.m_isAlly == _pHeron.m_isAlly)
      {
        continue;
      }

      Vector3 pTargetPos = pHeron.transform.localPosition;
      Vector3 pAttkerPos = _pHeron.transform.localPosition;

      pTargetPos.y = 0.0f;
      pAttkerPos.y = 0.0f;

      float fDistance = (pTargetPos - pAttkerPos).magnitude;
      float fAttackRange = (float)_pHeron.m_CharStat.m_Attack_Range;

      if (_pHeron.m_isAlly && _bWorldBoss)
      {
        fAttackRange *= 3;
      }

      if (fDistance > fAttackRange)
      {
        continue;
      }

      if (fDistance < fMinDistance)
      {
        pTarget = pHeron;
        fMinDistance = fDistance;
      }
    }

    return pTarget;
  }

  /// <summary>
  /// Among opposing combat units in range, picks the one with the lowest m_MHP. That is the
  /// maximum-HP stat, so current damage does not count. The first unit found wins ties.
  /// </summary>
  private Heron SearchWeekTarget(Heron _pHeron, bool _bWorldBoss = false)
  {
    Heron pTarget = null;
    double fMinHP = float.MaxValue;

    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      if (pHeron.m_eArmyType == ArmyType.Princess ||
          pHeron.m_eArmyType == ArmyType.Pet)
      {
        continue;
      }

      if (pHeron.m_isAlly == _pHeron.m_isAlly)
      {
        continue;
      }

      Vector3 pTargetPos = pHeron.transform.localPosition;
      Vector3 pAttkerPos = _pHeron.transform.localPosition;

      pTargetPos.y = 0.0f;
      pAttkerPos.y = 0.0f;

      float fDistance = (pTargetPos - pAttkerPos).magnitude;
      float fAttackRange = (float)_pHeron.m_CharStat.m_Attack_Range;

      if (_pHeron.m_isAlly && _bWorldBoss)
      {
        fAttackRange *= 3;
      }

      if (fDistance > fAttackRange)
      {
        continue;
      }

      if ((double)pHeron.m_CharStat.m_MHP < fMinHP)
      {
        pTarget = pHeron;
        fMinHP = (double)pHeron.m_CharStat.m_MHP;
      }
    }

    return pTarget;
  }

  /// <summary>
  /// Among opposing combat units in range, picks the one with the highest m_MHP. The best value
  /// starts at 0, so units with m_MHP of 0 or below are never picked.
  /// </summary>
  private Heron SearchStrongTarget(Heron _pHeron, bool _bWorldBoss = false)
  {
    Heron pTarget = null;
    double fMaxHP = 0;

    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      if (pHeron.m_eArmyType == ArmyType.Princess ||
          pHeron.m_eArmyType == ArmyType.Pet)
      {
        continue;
      }

      if (pHeron.m_isAlly == _pHeron.m_isAlly)
      {
        continue;
      }

      Vector3 pTargetPos = pHeron.transform.localPosition;
      Vector3 pAttkerPos = _pHeron.transform.localPosition;

      pTargetPos.y = 0.0f;
      pAttkerPos.y = 0.0f;

      float fDistance = (pTargetPos - pAttkerPos).magnitude;
      float fAttackRange = (float)_pHeron.m_CharStat.m_Attack_Range;

      if (_pHeron.m_isAlly && _bWorldBoss)
      {
        fAttackRange *= 3;
      }

      if (fDistance > fAttackRange)
      {
        continue;
      }

      if ((double)pHeron.m_CharStat.m_MHP > fMaxHP)
      {
        pTarget = pHeron;
        fMaxHP = (double)pHeron.m_CharStat.m_MHP;
      }
    }

    return pTarget;
  }

  /// <summary>
  /// Picks the living combat unit of the attacker's own side and group with the lowest
  /// current-to-maximum HP ratio. The attacker itself can be picked. Units at full HP, ratio 1.0,
  /// are never chosen, so the result is null when the whole group is at full health. Example: units
  /// at 30/100 and 50/100 give the 0.3 unit.
  /// </summary>
  public Heron SearchWeekAllyTarget(Heron _pHeron, bool _bWorldBoss = false)
  {
    Heron pTarget = null;
    float fMinHP = float.MaxValue;

    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      if (pHeron.m_eArmyType == ArmyType.Princess ||
          pHeron.m_eArmyType == ArmyType.Pet)
      {
        continue;
      }

      if (pHeron.m_isAlly != _pHeron.m_isAlly)
      {
        continue;
      }

      // 그룹을 가림
      if (pHeron.m_iGroup != _pHeron.m_iGroup)
      {
        continue;
      }

      Vector3 pTargetPos = pHeron.transform.localPosition;
      Vector3 pAttkerPos = _pHeron.transform.localPosition;

      pTargetPos.y = 0.0f;
      pAttkerPos.y = 0.0f;

      float fDistance = (pTargetPos - pAttkerPos).magnitude;
      float fAttackRange = (float)_pHeron.m_CharStat.m_Attack_Range;

      if (_pHeron.m_isAlly && _bWorldBoss)
      {
        fAttackRange *= 3;
      }

      if (fDistance > fAttackRange)
      {
        continue;
      }

      float fHpRatio = (float)((double)pHeron.m_CharStat.m_HP / (double)pHeron.m_CharStat.m_MHP);
      if (fHpRatio < fMinHP && fHpRatio < 1.0f)
      {
        pTarget = pHeron;
        fMinHP = fHpRatio;
      }
    }

    return pTarget;
  }

  /// <summary>
  /// True as soon as a living combat unit of the side and group is below 20% HP; 19/100 counts,
  /// 20/100 does not.
  /// </summary>
  public bool isExistLowHPChar(bool _isAlly, int _iGroup)
  {
    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      if (pHeron.m_eArmyType == ArmyType.Princess ||
          pHeron.m_eArmyType == ArmyType.Pet)
      {
        continue;
      }

      if (pHeron.m_isAlly != _isAlly)
      {
        continue;
      }

      if (pHeron.m_iGroup != _iGroup)
      {
        continue;
      }

      float fHpRatio = (float)((double)pHeron.m_CharStat.m_HP / (double)pHeron.m_CharStat.m_MHP);
      if (fHpRatio < 0.2f)
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Plays or stops a princess skill effect on every living combat unit of one side and group. An
  /// empty effect name with _bShow false stops all of them. With _bShow true the named effect
  /// plays, and otherwise the named effect stops. The return value is false for every call.
  /// </summary>
  public bool ShowPrincessSkillEffects(bool _isAlly, int _iGroup, bool _bShow, string _effect)
  {
    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }
      if (pHeron.m_eArmyType == ArmyType.Princess ||
          pHeron.m_eArmyType == ArmyType.Pet)
      {
        continue;
      }
      if (pHeron.m_isAlly != _isAlly)
      {
        continue;
      }
      if (pHeron.m_iGroup != _iGroup)
      {
        continue;
      }
      if (_effect == string.Empty && _bShow == false)
      {
        pHeron.m_PrincessEffectPack.StopEffects();
      }
      else if (_bShow)
      {
        pHeron.m_PrincessEffectPack.PlayEffect(_effect);
      }
      else
      {
        pHeron.m_PrincessEffectPack.StopEffect(_effect);
      }
    }

    return false;
  }

  /// <summary>
  /// Collects the living combat units within a skill's impact range of a point, with height
  /// ignored. TargetTeam 0 keeps the owner's side and 1 the opposing side; any other value leaves
  /// out the side filter. The list is new on each call.
  /// </summary>
  public List<Heron> GetArrowNearUnits(AttackData _pData, Vector3 _Pos)
  {
    List<Heron> pHeronArry = new List<Heron>();
    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      if (pHeron.m_eArmyType == ArmyType.Princess ||
          pHeron.m_eArmyType == ArmyType.Pet)
      {
        continue;
      }
      switch (_pData.m_pSkill.m_TargetTeam)
      {
        case 0:
          if (pHeron.m_isAlly != _pData.m_pOwner.m_isAlly)
          {
            continue;
          }
          break;

        case 1:
          if (pHeron.m_isAlly == _pData.m_pOwner.m_isAlly)
          {
            continue;
          }
          break;
      }


      Vector3 pTargetPos = pHeron.transform.localPosition;
      Vector3 pAttkerPos = _Pos;

      pTargetPos.y = 0.0f;
      pAttkerPos.y = 0.0f;

      float fDistance = (pTargetPos - pAttkerPos).magnitude;

      if (fDistance > _pData.m_pSkill.m_ImpactRange)
      {
        continue;
      }

      pHeronArry.Add(pHeron);
    }

    return pHeronArry;
  }

  /// <summary>
  /// Counts the units a multi-target skill would reach from a point 280 ahead of the front line, or
  /// 280 behind it for enemy casters. A unit must be within 600 of the caster, measured in full 3D,
  /// and within the caster's attack range of that point, measured with height ignored. The team
  /// filter works as in GetArrowNearUnits.
  /// </summary>
  public int GetMultiSkillTargetInEnemyCnt(Heron _pHeron, SkillTable _Skill)
  {
    int iTargetCount = 0;
    Vector3 pCamPandingPos;

    if (_pHeron.m_isAlly)
    {
      pCamPandingPos = new Vector3(280.0f + Main.st_BattleManager.m_fCurAllyFrontLine, 0.0f, 0.0f);
    }
    else
    {
      pCamPandingPos = new Vector3(-280.0f + Main.st_BattleManager.m_fCurAllyFrontLine, 0.0f, 0.0f);
    }

    for (int i = 0; i < m_HeronGroup.Count; ++i)
    {
      Heron pHeron = m_HeronGroup[i];
      if (pHeron.isDie() == true)
      {
        continue;
      }

      if (pHeron.m_eArmyType == ArmyType.Princess ||
          pHeron.m_eArmyType == ArmyType.Pet)
      {
        continue;
      }

      switch (_Skill.m_TargetTeam)
      {
        case 0:
          if (pHeron.m_isAlly != _pHeron.m_isAlly)
          {
            continue;
          }
          break;

        case 1:
          if (pHeron.m_isAlly == _pHeron.m_isAlly)
          {
            continue;
          }
          break;
      }

      Vector3 dis = pHeron.transform.localPosition - _pHeron.transform.localPosition;
      if (dis.magnitude > 600.0f)
      {
        continue;
      }

      Vector3 pTargetPos = pHeron.transform.localPosition;
      Vector3 pAttkerPos = pCamPandingPos;
      pTargetPos.y = 0.0f;
      pAttkerPos.y = 0.0f;

      float fDistance = (pTargetPos - pAttkerPos).magnitude;
      float fAttackRange = (float)_pHeron.m_CharStat.m_Attack_Range;

      if (fDistance > fAttackRange)
      {
        continue;
      }
      iTargetCount += 1;
    }

    return iTargetCount;
  }

  #region [Mono Beavior]
  void Start()
  {

  }

  /// <summary>
  /// Advances the boss speed-up once per frame with the time scale in use. At 0.01 per second it
  /// reaches its 0.75 cap after 75 seconds.
  /// </summary>
  void Update()
  {
    m_fFastAccelerator += 0.01f * Time.deltaTime;
    if (m_fFastAccelerator > 0.75f)
    {
      m_fFastAccelerator = 0.75f;
    }
  }

  #endregion
  
  /// <summary>
  /// Gives the position of _nValue in a comma-separated list of integers, or -1 if it is absent.
  /// Empty entries are skipped but still take up a position: "3,,7" with 7 gives 2. An empty string
  /// gives -1. int.Parse throws FormatException on an entry that is not a number.
  /// </summary>
  public int GetSelectCurCharSortIndex(int _nValue,string _strFrontSelectIndex)
  {

    string[] stringName = _strFrontSelectIndex.Split(new char[] { ',' });
    if (_strFrontSelectIndex.Length >= 1)
    {
      for (int i = 0; i < stringName.Length; i++)
      {
        if (stringName[i].Length >= 1)
        {
          if (int.Parse(stringName[i]) == _nValue)
          {
            return i;
          }
        }
      }
    }
    return -1;
  }

  // Names other callers give the values above: the pet of each team row (0 to 3 allies, 4 to 7
  // enemies) and the number of ally and enemy groups.
  public int[] m_StageSelectedHeroArray { get { return m_EnemyPetID; } set { m_EnemyPetID = value; } }
  /// <summary>
  /// The setters write the same fields that SetGroupInfo, ResetGroupInfo and ResetMyGroupInfo
  /// change, so every one of these writers changes the same count.
  /// </summary>
  public int m_SelectedAllyHeroNumber { get { return m_iCurAllyGroup; } set { m_iCurAllyGroup = value; } }
  public int m_SelectedEnemyHeroNumber { get { return m_iCurEnemyGroup; } set { m_iCurEnemyGroup = value; } }

  /// <summary>
  /// Grade of each team row's pet, in the row mapping of m_EnemyPetID; the spawned pet gets it as
  /// its experience.
  /// </summary>
  public ObscuredInt[] m_arrPetGrade = new ObscuredInt[8];
  /// <summary>
  /// Whether each series (IngameSkillSlot's group row) uses its skills by itself; on by default, so
  /// enemy heroes cast their skills and the player's heroes follow their own auto toggles.
  /// </summary>
  public bool[] SerieseAutoOn = new bool[] { true, true, true, true, true, true, true, true };
  /// <summary>
  /// Whether each princess skill row fires its skills by itself (PrincessSkillSlot.Auto); off by
  /// default, the player uses them with the skill buttons.
  /// </summary>
  public bool[] m_bIsSummonPrincess = new bool[8];
}
