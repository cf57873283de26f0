/*
 * Tracks mana for eight battle slots, allies in 0 to 3 and enemies in 4 to 7, held as
 * ObscuredFloat arrays. Reset sets each slot's maximum from a 200 base plus capacity buffs, pet
 * passives and rune bonuses, then fills current mana to match. Update adds per-second pet recovery
 * scaled by frame time while the stage window is visible and the stage is not the TestTower type.
 * Outside Reset, only AddMP changes current mana; it clamps the value and redraws the player's
 * bar, and isMpEnough lets callers check a cost first.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BattleMPManager : MonoBehaviour
{
	// 0 ~ 3 아군, 4 ~ 7 적군
	ObscuredFloat[] m_CurMPList = new ObscuredFloat[8];
	ObscuredFloat[] m_MaxMPList = new ObscuredFloat[8];
	/// <summary>
	/// Per-slot recovery set in Reset: a base of 1, or 1.5 for enemy slot 4, plus the MPRecover
	/// buff.
	/// </summary>
	ObscuredFloat[] m_RecoverPerSech = new ObscuredFloat[8];

	void Start()
	{
	}

	public float GetMyMPPercent()
	{
		// Reads slot 0 only; before Reset sets a maximum this is 0 divided by 0 and gives NaN.
		return (float)m_CurMPList[0] / (float)m_MaxMPList[0];
	}

	void Update()
	{
		// 배틀 스타트가 안되었음
		if( Main.st_StageWindowManager.m_isVisible == false )
			return;

		if( Main.st_Stage.m_StageType != StageType.TestTower ) // 시험의 탑에서는 마나 완충이 일정시간 지나면 되지 않는다.
		{
			// The rate is per second, so multiplying by Time.deltaTime makes recovery frame-rate
			// independent: 2 MP per second over a 0.5 second frame adds 1.
			for( int i=0;i<Main.st_BattleManager.m_SelectedAllyHeroNumber;++i )
			{
				// 초당 마나 회복률
				float fRestore_Sec = Main.st_PetWindow.GetAddSecMP( Main.st_BattleManager.m_StageSelectedHeroArray[i] );
				AddMP( true, i, fRestore_Sec * Time.deltaTime );
			}
			
			for( int i=0;i<Main.st_BattleManager.m_SelectedEnemyHeroNumber;++i )
			{
				// The hero id is read at i+4, while AddMP with ally false maps i to slot 4+i
				// itself.
				float fRestore_Sec = Main.st_PetWindow.GetAddSecMP( Main.st_BattleManager.m_StageSelectedHeroArray[i+4] );
				AddMP( false, i, fRestore_Sec * Time.deltaTime );
			}
		}
	}

	// 전투 시작 시마다, 리셋.
	public void Reset()
	{
		// 기본 MP
		for( int j=0;j<4;++j )
		{
			// AddMPPercent passives compound on the running maximum: a 200 base with two 10
			// percent passives gives 200, then 220, then 242.
			m_MaxMPList[0+j] = 200f + Main.st_BattleManager.GetBuffStateValue( BuffArrayType.MPCapacity, true, j );

			int nTableIndex = Main.st_BattleManager.m_StageSelectedHeroArray[j];
			PetTable pPTData = Main.st_GameTableManager.Find_PET_Table( nTableIndex );

			if( pPTData != null )
			{
				for( int i =0;i<3;++i )
				{
					PetPassiveArrayType patType = (PetPassiveArrayType)pPTData.m_PassiveArray[i];
					if( patType == PetPassiveArrayType.AddMPPercent )
					{
						m_MaxMPList[0+j] += (m_MaxMPList[0+j] / 100f) * pPTData.m_PassiveValue[i];
					}
				}
			}

			// Current mana is filled here, before rune bonuses below add to both values, so a slot
			// starts the battle full.
			m_CurMPList[0+j] = m_MaxMPList[0+j];
			m_RecoverPerSech[0+j] = 1f + Main.st_BattleManager.GetBuffStateValue( BuffArrayType.MPRecover, true, j );

			m_MaxMPList[4+j] = 200f + Main.st_BattleManager.GetBuffStateValue( BuffArrayType.MPCapacity, false, j );
			int nTableIndex2 = Main.st_BattleManager.m_StageSelectedHeroArray[j+4];
			PetTable pPTData2 = Main.st_GameTableManager.Find_PET_Table( nTableIndex2 );

			if( pPTData2 != null )
			{
				for( int i =0;i<3;++i )
				{
					PetPassiveArrayType patType = (PetPassiveArrayType)pPTData2.m_PassiveArray[i];
					if( patType == PetPassiveArrayType.AddMPPercent )
					{
						m_MaxMPList[4+j] += (m_MaxMPList[4+j] / 100f) * pPTData2.m_PassiveValue[i];
					}
				}
			}
			m_CurMPList[4+j] = m_MaxMPList[4+j];

			// Enemy slot 4 alone gets a 1.5 base; the other enemy slots and all ally slots use 1.
			if( j == 0 )
			{
				m_RecoverPerSech[4+j] = 1.5f + Main.st_BattleManager.GetBuffStateValue( BuffArrayType.MPRecover, false, j );
			}
			else
			{
				m_RecoverPerSech[4+j] = 1f + Main.st_BattleManager.GetBuffStateValue( BuffArrayType.MPRecover, false, j );
			}

					// 튜토리얼은 마나가 꽉 차 있는다.
			if( Main.st_Stage.GetCurStageTable().m_Daily_Dungeon == 10000 )
			{
				m_MaxMPList[0+j] = 200f;
				m_CurMPList[0+j] = 200f;
			}
		}


		// Sixteen character entries are read as four groups of four, n = i*4+j, and group i feeds
		// slot i; each of a character's five runes with the ResourceAcquisitionAmountIncrease buff
		// adds its flat value to both maximum and current, so two such runes of 5 raise slot i by
		// 10.
		for( int i=0;i<4;++i )
		{
			for( int j=0;j<4;++j )
			{
				int n = i*4+j;
				CharInvenData CharDatas = Main.st_BattleManager.m_AllyCharsList[n];
				
				if( CharDatas != null )
				{
					// 마법력 증가
					for( int k=0;k<5; ++k )
					{
						RuneTable tempRneTable = Main.st_GameTableManager.Find_RNT_Table( (int)CharDatas.m_RuneTypeArray[k] );
						if( tempRneTable != null )
						{
							RuneBuffArrayType buffIndex  = (RuneBuffArrayType)tempRneTable.m_nBuffType;
							
							if( buffIndex == RuneBuffArrayType.ResourceAcquisitionAmountIncrease ) // 마법력 증가
							{				
								m_MaxMPList[0+i] += tempRneTable.m_fBuffValue;
								m_CurMPList[0+i] += tempRneTable.m_fBuffValue;
							}
						}
					}						
				}

				CharInvenData EnemyCharDatas = Main.st_BattleManager.m_EnemyCharsList[n];
				if( EnemyCharDatas != null )
				{
					// 마법력 증가
					for( int k=0;k<5; ++k )
					{
						RuneTable tempRneTable = Main.st_GameTableManager.Find_RNT_Table( (int)EnemyCharDatas.m_RuneTypeArray[k] );
						if( tempRneTable != null )
						{
							RuneBuffArrayType buffIndex  = (RuneBuffArrayType)tempRneTable.m_nBuffType;
							
							if( buffIndex == RuneBuffArrayType.ResourceAcquisitionAmountIncrease ) // 마법력 증가
							{
								m_MaxMPList[4+i] += tempRneTable.m_fBuffValue;
								m_CurMPList[4+i] += tempRneTable.m_fBuffValue;
							}
						}
					}						
				}
			}
		}

		// Redraws the bar once all bonuses are in, so the first frame shows the full value.
		UpdateMPBar();
	}

	public bool isMpEnough( bool ally, int slotNum, float value )
	{
		int n = 0+slotNum;
		if( !ally )
		{
			n = 4+slotNum;
		}

		// The check is inclusive: with 50 current mana a cost of 50 passes; slotNum is not
		// range-checked.
		if( m_CurMPList[n] >= value )
			return true;
		else
			return false;
	}

	// 마나 증감 함수
	// int(+/-), float(증감량)
	public void AddMP( bool ally, int nCharNumber, float fValue )
	{
		int n = 0+nCharNumber;
		if( !ally )
		{
			n = 4+nCharNumber;
		}

		// Clamping follows the add: 190 current, 200 maximum, adding 15 gives 205 and is cut to
		// 200; spending 250 from 190 gives 0.
		m_CurMPList[n] += fValue;
		if( m_CurMPList[n] < 0 )
		{
			m_CurMPList[n] = 0f;
		}
		
		if( m_CurMPList[n] > m_MaxMPList[n] )
		{
			m_CurMPList[n] = m_MaxMPList[n];
		}
		
		UpdateMPBar();
	}

	/// <summary>
	/// Only slot 0 is drawn; the label truncates current mana, so 199.7 shows as 199, while the
	/// maximum is rounded by the F0 format.
	/// </summary>
	public void UpdateMPBar()
	{
		// 내 마나만 표시하도록
		for( int i=0;i<1;++i )
		{
			Main.st_StageWindowManager.m_MPBar[i].sliderValue = (float)m_CurMPList[i] / (float)m_MaxMPList[i];
			int curValue = (int)(float)m_CurMPList[i];
			Main.st_StageWindowManager.m_MPLabel[i].text = string.Format("{0:F0}/{1:F0}", curValue, m_MaxMPList[i] );
		}
	}
}
