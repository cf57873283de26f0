/*
 * Runs one battle stage as a state machine on a Unity component. SetState(READY) clears the battle
 * and restarts the FSM coroutine, which reads m_RoomState once per frame and runs a one-time entry
 * block per state, guarded by m_bInit. READY prepares the UI, asks the server to start, and spawns
 * the allies (and, for PVP and LogBridge, every enemy). INTRO may open a dialog, and PLAYING
 * advances the front line, spawns enemy waves by distance and detects defeat or clear. GAMEOVER
 * and STAGECLEAR lead to SHOWLEVELUP, which sends the matching end request, while Update runs
 * damage reports and the elite time limit beside the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Stage : MonoBehaviour
{
	public StageStateTable m_CurSST;
	public GAMEROOMSTATE m_RoomState;
	public Heron m_EndLineBossHeron;
	/// <summary>
	/// Entry latch for the current room state: SetState clears it and each FSM case sets it on its
	/// first pass, so the block under "if (!m_bInit)" runs once per state entry and the else branch
	/// runs on later frames.
	/// </summary>
	bool m_bInit = false;
	/// <summary>
	/// Set true only after SpawnAllyGroup has finished every group; the PLAYING defeat check waits
	/// on it, so a half-spawned ally side is not read as a loss.
	/// </summary>
	bool m_bAllySummon = false;
	/// <summary>
	/// True once enemy spawning is over (past the last group, a boss wave, an empty wave, or all
	/// versus groups spawned); the spawn coroutines return early while it is set, and the PLAYING
	/// clear check requires it.
	/// </summary>
	bool m_bEnemySummon = false;
	bool m_bIsStageEnd = false;
	bool m_bInitGUI = false;
	public StageType m_StageType;
	public bool m_isEliteDungeon;
	public bool m_isEliteNormalDungeon;
	/// <summary>
	/// Elite dungeon countdown in seconds; READY resets it to 30 and UpdateTimeAttack lowers it
	/// while PLAYING.
	/// </summary>
	public ObscuredFloat m_fLeftTimeAttack = 30;
	/// <summary>
	/// Counts seconds up from zero despite its name; PLAYING and SHOWLEVELUP both zero it on entry
	/// and compare it with 120 for the timeout.
	/// </summary>
	float m_fLeftTimeInGame;
	bool m_bGoldBoost = true;
	/// <summary>
	/// Countdown shared by the four Report*Damage methods; only the one matching m_StageType gets
	/// past its checks, so at most one uses it per frame.
	/// </summary>
	public float m_ChatUpdateLeftTime;
	/// <summary>
	/// Lets the defeat and clear transitions in PLAYING fire once; set back to true on each PLAYING
	/// entry.
	/// </summary>
	bool m_bFirstStage = true;
	/// <summary>
	/// Index of the last enemy wave handled, -1 before any; READY resets it so wave 0 qualifies as
	/// soon as the computed index reaches 0.
	/// </summary>
	private int m_iCurGroupIndex = -1;
	/// <summary>
	/// Makes intro tip 0 for stage 10000 show once in this component's lifetime; nothing here sets
	/// it back.
	/// </summary>
	private bool m_bFirstArena = true;
	/// <summary>
	/// Lets the boss warning show at most once per stage; READY clears it.
	/// </summary>
	bool m_bShownBossWarning_UI = false;
	/// <summary>
	/// Next boss character table index for the infinity dungeon; READY resets it to 141 and
	/// SpawnInfinityEnemy advances it.
	/// </summary>
	int m_iBossTID = 141;
	/// <summary>
	/// Adds one extra second before INTRO only on the first PVP or LogBridge battle of this
	/// component's lifetime.
	/// </summary>
	bool m_bFirstVersusBattle = true;

	/// <summary>
	/// Only latches m_bInitGUI; repeat calls return at once and nothing else changes.
	/// </summary>
	public void InitGUI()
	{
		if (m_bInitGUI)
			return;
		m_bInitGUI = true;
	}

	/// <summary>
	/// Never returns null: with no stage set it builds a placeholder with stage index 0 and monster
	/// level 1 that is not stored, so each such call returns a new object.
	/// </summary>
	public StageStateTable GetCurStageTable()
	{
		if (m_CurSST == null)
		{
			StageStateTable t = new StageStateTable();
			t.StageIndex = 0;
			t.MonsterLevel = 1;
			return t;
		}
		else
		{
			return m_CurSST;
		}
	}

	/// <summary>
	/// Looks up the table whose StageIndex is one higher, e.g. 305 gives 306, and returns whatever
	/// Find_SST_Table gives for it; m_CurSST must already be set or the member access throws.
	/// </summary>
	public StageStateTable FindNextStage()
	{
		int iNextSTIndex = m_CurSST.StageIndex + 1;
		StageStateTable sst = Main.st_GameTableManager.Find_SST_Table(iNextSTIndex);
		return sst;
	}

	/// <summary>
	/// Checks run in order and the first failure shows its error text and returns false: world map
	/// entry (only for stage indexes below 8000), then raid tickets, then free material slots.
	/// </summary>
	public bool CheckEnterStageEnable(StageStateTable a_SST)
	{
		// The world map index is StageIndex / 10 with integer division, e.g. stage 4215 gives 421,
		// which fails because the ID is above 419; a missing entry fails with the same message.
		if(a_SST.StageIndex < 8000)
		{
			WorldMapTable t_PreWMT = Main.st_GameTableManager.Find_WMT_Table(a_SST.StageIndex/10);
			if(t_PreWMT != null && t_PreWMT.m_WorldMapID > 419)
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(141));
				return false;
			}

			if(t_PreWMT == null)
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(141));
				return false;
			}
		}

		// Tickets are checked before inventory space, so when both are short only message 128
		// appears.
		if(Main.st_UserData.m_RaidTicketController.isEnoughValue(a_SST.RaidTicketCount) == false)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(128));
			return false;
		}
		// Zero or negative free space in the material inventory blocks entry.
		if (Main.st_MaterialItemManager.GetiEmptySpace() <= 0)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(142));
			return false;	
		}		
		return true;
	}

	/// <summary>
	/// Later stage states and REQ_StartStage read m_CurSST, so it has to hold the chosen stage
	/// before play starts.
	/// </summary>
	public void OpenStage(StageStateTable ss)
	{
		m_CurSST = ss;
		Main.st_Lobby.SetState(LOBBYSTATE.STAGE);
	}

	/// <summary>
	/// Set by SetState(READY) so the freshly started FSM waits 0.1 s once before its first state
	/// pass.
	/// </summary>
	bool m_IsIntroCameraSetting = false;
	/// <summary>
	/// Every call clears m_bInit so the FSM treats the new state as freshly entered on its next
	/// pass. Only READY restarts anything: Clear stops the current FSM and a new one starts, while
	/// other states are picked up by the loop already running.
	/// </summary>
	public void SetState(GAMEROOMSTATE curState)
	{
		m_bInit = false;
		m_RoomState = curState;
		if (curState == GAMEROOMSTATE.READY)
		{
			m_IsIntroCameraSetting = true;
			Clear();
			// Started by name so that Clear's StopCoroutine("FSM") can stop it, since Unity's
			// string overload only stops coroutines started with a string.
			StartCoroutine("FSM");
		}
	}

	/// <summary>
	/// Resets the battle manager, puts timeScale back to 1 (undoing slow motion or boost) and stops
	/// the FSM and the named spawn coroutines, so no older loop keeps running when SetState(READY)
	/// starts a new one.
	/// </summary>
	public void Clear()
	{
		Main.st_BattleManager.Reset();

		Time.timeScale = 1;
		StopCoroutine("FSM");
		StopCoroutine("SpawnEnemy");
		StopCoroutine("SpawnTestTowerEnemy");
		StopCoroutine("SpawnAllyGroup");
		StopCoroutine("SpawnPVPEnemyGroup");
		StopCoroutine("SpawnLogbridgeEnemyGroup");
	}

	public GAMEROOMSTATE GetState()
	{
		return m_RoomState;
	}

	#region private IEnumerator SpawnAllyGroup()
	/// <summary>
	/// Spawns the ally side group by group, four slots per group, and links each slot's skill
	/// button and state window; m_bAllySummon turns true only after the last group.
	/// </summary>
	IEnumerator SpawnAllyGroup()
	{
		m_bAllySummon = false;
		for (int group = 0; group < Main.st_BattleManager.m_iCurAllyGroup; group++)
		{
			for (int charIndex = 0; charIndex < 4; charIndex++)
			{
				// Flat slot index into m_AllyCharsList and the UI slots, e.g. group 1, slot 2
				// gives 6.
				int index = group * 4 + charIndex;

				CharInvenData heroData = Main.st_BattleManager.m_AllyCharsList[index];
				
				// Compares list entries i and charIndex, both inside the first four, and drops
				// this slot's hero when their character table indexes match, so the slot is linked
				// as empty below.
				for (int i = 0; i < charIndex; i++)
				{
					// 중복 영웅 체크
					if (Main.st_BattleManager.m_AllyCharsList[i] != null &&
						Main.st_BattleManager.m_AllyCharsList[charIndex] != null &&
						Main.st_BattleManager.m_AllyCharsList[i].nCharTableIndex == Main.st_BattleManager.m_AllyCharsList[charIndex].nCharTableIndex)
					{
						heroData = null;						
					}
				}
				
				// Stage 10000 ignores the player's list and fills each of the four slots with a
				// fixed character table entry at level 5.
				if(m_CurSST.StageIndex == 10000)
				{
					heroData = new CharInvenData();
					if (charIndex == 0)
					{
						heroData.nCharTableIndex = 157;
						heroData.nGrade = 57767;
						heroData.nLevel = 5;
						heroData.myChartTable = Main.st_GameTableManager.Find_CHT_Table(heroData.nCharTableIndex);
					}
					if (charIndex == 1)
					{
						heroData.nCharTableIndex = 105;
						heroData.nGrade = 57767;
						heroData.nLevel = 5;
						heroData.myChartTable = Main.st_GameTableManager.Find_CHT_Table(heroData.nCharTableIndex);
					}
					if (charIndex == 2)
					{
						heroData.nCharTableIndex = 41;
						heroData.nGrade = 57767;
						heroData.nLevel = 5;
						heroData.myChartTable = Main.st_GameTableManager.Find_CHT_Table(heroData.nCharTableIndex);
					}
					if (charIndex == 3)
					{
						heroData.nCharTableIndex = 100;
						heroData.nGrade = 57767;
						heroData.nLevel = 5;
						heroData.myChartTable = Main.st_GameTableManager.Find_CHT_Table(heroData.nCharTableIndex);
					}
				}

				// Each spawned hero waits 0.5 s before the next slot; empty slots take no time and
				// are linked to null so old links are cleared.
				if ( heroData != null )
				{
					Heron heron = Main.st_BattleManager.AddChar(heroData, true, group, false);
					Main.st_StageWindowManager.LinkAllySkillBtn(heron, index);
					Main.st_StageWindowManager.LinkAllyStateWindow(heron, index);

					// The result windows take four slots, so only the first group is linked to
					// them.
					if(group == 0)
					{
						Main.st_StageResultWindow.LinkStateWindow(heron, charIndex);
						Main.st_DayDungeonResultWindow.LinkStateWindow(heron, charIndex);
					}

					yield return new WaitForSeconds(0.5f);
				}
				else
				{
					Main.st_StageWindowManager.LinkAllySkillBtn(null, index);
					Main.st_StageWindowManager.LinkAllyStateWindow(null, index);

					if(group == 0)
					{
						Main.st_StageResultWindow.LinkStateWindow(null, charIndex);
						Main.st_DayDungeonResultWindow.LinkStateWindow(null, charIndex);							
					}
				}
			}

			//Princess Skill
			if( (Main.st_Stage.m_StageType == StageType.LogBridge)
			  || (Main.st_Stage.m_StageType == StageType.PVP)
			  )
			{
				//LogBridge, PVP는 Princess Skill 사용 안함.
			}
			else
			{
				// Stage 10000 takes MIX table entry 92 for the princess skill; other stages take
				// Find_PartMaxMIX_Table's entry for this group and, for group 0 only, also add the
				// princess costume character to the ally side.
				MaterialMixTable mtPrincess = null;
				if(m_CurSST.StageIndex == 10000)
				{
					mtPrincess = Main.st_GameTableManager.Find_MIX_Table(92);
					Main.st_StageWindowManager.InitAllyPrincessSkill(mtPrincess, group);
				}
				else
				{
					mtPrincess = Main.st_GameTableManager.Find_PartMaxMIX_Table(true, group, ArmyType.Princess, 0);
					Main.st_StageWindowManager.InitAllyPrincessSkill(mtPrincess, group);

					if(group == 0)
					{
						mtPrincess = Main.st_GameTableManager.Find_MIX_Table(Main.st_CharacterManager.dbPrincessCustume);
						// The costume MIX entry is read without a null check, so it must exist;
						// only the character table lookup is checked.
						CharTable rct = Main.st_GameTableManager.Find_CHT_Table(mtPrincess.chtNum);
						if(rct != null)
						{
							CharInvenData princessData = new CharInvenData();
							princessData.nCharTableIndex = rct.m_IDX;
							princessData.nGrade = 0;
							princessData.nScore = -1;
							princessData.myChartTable = rct;

							Main.st_BattleManager.AddChar(princessData, true, 0, false);
						}
					}
				}
			}

			// The pet comes from entry [group] of m_EnemyPetID and m_arrPetGrade and joins ally
			// group 0; nothing is added when either table lookup fails.
			PetTable myPet = Main.st_GameTableManager.Find_PET_Table(Main.st_BattleManager.m_EnemyPetID[group]);
			if(myPet != null)
			{
				CharTable ct = Main.st_GameTableManager.Find_CHT_Table(myPet.monsterTableId);

				if(ct != null)
				{
					CharInvenData petData = new CharInvenData();
					petData.nCharTableIndex = ct.m_IDX;
					petData.nGrade = (int)Main.st_BattleManager.m_arrPetGrade[group];
					petData.nScore = -1;
					petData.myChartTable = ct;
					petData.myPetTable = myPet;
					Main.st_BattleManager.AddChar(petData, true, 0, false);
				}
			}
		}

		m_bAllySummon = true;
	}
#endregion                 

	#region private IEnumerator SpawnPVPEnemyGroup()
	/// <summary>
	/// Spawns every enemy group of a PVP battle in one run; the guard skips it when enemies are
	/// already summoned or the ally front line is negative, and each spawned hero waits 0.1 s.
	/// </summary>
	IEnumerator SpawnPVPEnemyGroup()
	{
		if( !m_bEnemySummon && Main.st_BattleManager.m_fCurAllyFrontLine >= 0 )
		{
			//적군 패치

			m_bEnemySummon = false;
			for (int group = 0; group < Main.st_BattleManager.m_iCurEnemyGroup; group++)
			{
				for (int charIndex = 0; charIndex < 4; charIndex++)
				{
					// Same flat index as the allies, group * 4 + slot.
					int index = group * 4 + charIndex;

					CharInvenData heroData = Main.st_BattleManager.m_EnemyCharsList[index];

					for (int i = 0; i < charIndex; i++)
					{
						// 중복 영웅 체크
						if (Main.st_BattleManager.m_EnemyCharsList[i] != null &&
							Main.st_BattleManager.m_EnemyCharsList[charIndex] != null &&
							Main.st_BattleManager.m_EnemyCharsList[i].nCharTableIndex == Main.st_BattleManager.m_EnemyCharsList[charIndex].nCharTableIndex)
						{
							heroData = null;
						}
					}
					if ( heroData != null )
					{
						Heron heron = Main.st_BattleManager.AddChar(heroData, false, group, false);
						Main.st_StageWindowManager.LinkEnemySkillBtn(heron, index);
						Main.st_StageWindowManager.LinkEnemyStateWindow(heron, index);
						yield return new WaitForSeconds(0.1f);
					}
					else
					{
						Main.st_StageWindowManager.LinkEnemySkillBtn(null, index);
						Main.st_StageWindowManager.LinkEnemyStateWindow(null, index);
					}
				}
				
				// 싸울 때 적군 패치 
				MaterialMixTable mtPrincess = Main.st_GameTableManager.Find_PartMaxMIX_Table(false, group, ArmyType.Princess, 0);
				// The enemy princess skill is set from Find_PartMaxMIX_Table with false for each
				// group in turn.
				Main.st_StageWindowManager.InitEnemyPrincessSkill(mtPrincess);

				//펫 스포닝
				PetTable enemyPet = Main.st_GameTableManager.Find_PET_Table(Main.st_BattleManager.m_EnemyPetID[group + 4]);
				// Enemy pets are read at group + 4 in the pet ID and grade arrays, e.g. group 0
				// uses entry 4, and join enemy group 0.
				if(enemyPet != null)
				{
					CharTable ect = Main.st_GameTableManager.Find_CHT_Table(enemyPet.monsterTableId);
					if(ect != null)
					{
						CharInvenData epetData = new CharInvenData();
						epetData.nCharTableIndex = ect.m_IDX;
						epetData.nGrade = (int)Main.st_BattleManager.m_arrPetGrade[group + 4];
						epetData.nScore = -1;
						epetData.myChartTable = ect;
						Main.st_BattleManager.AddChar(epetData, false, 0, false);
					}
				}
			}
			// From here on later calls return at once, and PLAYING can report a clear once every
			// enemy is dead.
			m_bEnemySummon = true;
		}
	}
	#endregion

	#region private IEnumerator SpawnLogbridgeEnemyGroup()
	/// <summary>
	/// Same procedure as SpawnPVPEnemyGroup, started from READY for LogBridge battles.
	/// </summary>
	IEnumerator SpawnLogbridgeEnemyGroup()
	{
		if( !m_bEnemySummon && Main.st_BattleManager.m_fCurAllyFrontLine >= 0 )
		{
			//적군 패치

			m_bEnemySummon = false;
			for (int group = 0; group < Main.st_BattleManager.m_iCurEnemyGroup; group++)
			{
				for (int charIndex = 0; charIndex < 4; charIndex++)
				{
					int index = group * 4 + charIndex;

					CharInvenData heroData = Main.st_BattleManager.m_EnemyCharsList[index];

					for (int i = 0; i < charIndex; i++)
					{
						// 중복 영웅 체크
						if (Main.st_BattleManager.m_EnemyCharsList[i] != null &&
							Main.st_BattleManager.m_EnemyCharsList[charIndex] != null &&
							Main.st_BattleManager.m_EnemyCharsList[i].nCharTableIndex == Main.st_BattleManager.m_EnemyCharsList[charIndex].nCharTableIndex)
						{
							heroData = null;
						}
					}
					if ( heroData != null )
					{
						Heron heron = Main.st_BattleManager.AddChar(heroData, false, group, false);
						Main.st_StageWindowManager.LinkEnemySkillBtn(heron, index);
						Main.st_StageWindowManager.LinkEnemyStateWindow(heron, index);
						yield return new WaitForSeconds(0.1f);
					}
					else
					{
						Main.st_StageWindowManager.LinkEnemySkillBtn(null, index);
						Main.st_StageWindowManager.LinkEnemyStateWindow(null, index);
					}
				}
				
				// 싸울 때 적군 패치 
				MaterialMixTable mtPrincess = Main.st_GameTableManager.Find_PartMaxMIX_Table(false, group, ArmyType.Princess, 0);
				Main.st_StageWindowManager.InitEnemyPrincessSkill(mtPrincess);

				//펫 스포닝
				PetTable enemyPet = Main.st_GameTableManager.Find_PET_Table(Main.st_BattleManager.m_EnemyPetID[group + 4]);
				if(enemyPet != null)
				{
					CharTable ect = Main.st_GameTableManager.Find_CHT_Table(enemyPet.monsterTableId);
					if(ect != null)
					{
						CharInvenData epetData = new CharInvenData();
						epetData.nCharTableIndex = ect.m_IDX;
						epetData.nGrade = (int)Main.st_BattleManager.m_arrPetGrade[group + 4];
						epetData.nScore = -1;
						epetData.myChartTable = ect;

						Main.st_BattleManager.AddChar(epetData, false, 0, false);
					}
				}
			}
			m_bEnemySummon = true;
		}
	}
	#endregion

	#region private IEnumerator SpawnTestTowerEnemy()
	/// <summary>
	/// Tower version of SpawnEnemy: at most one new wave per call, picked from the ally front line,
	/// without the stage-specific monster swaps.
	/// </summary>
	IEnumerator SpawnTestTowerEnemy()
	{
		if (!m_bEnemySummon && Main.st_BattleManager.m_fCurAllyFrontLine >= 0)	
		{
			MonsterGroupTable MGT = Main.st_GameTableManager.Find_MGT_Table(m_CurSST.GroupID);	//리스트

			// Wave index is the front line divided by 1900 and truncated, e.g. 4000 gives 2; it
			// spawns only when it passes m_iCurGroupIndex, and indexes jumped over are never
			// spawned.
			int groupIndex = (int)(Main.st_BattleManager.m_fCurAllyFrontLine / 1900f);

			if (groupIndex > m_iCurGroupIndex)
			{
				m_iCurGroupIndex = groupIndex;
				// Running past the last group of the monster group table ends spawning.
				if (m_iCurGroupIndex >= MGT.m_lGroup.Count)
				{
					m_bEnemySummon = true;
				}
				else
				{
					MGTLine groupInfo = MGT.m_lGroup[m_iCurGroupIndex];
					if (groupInfo.m_lMonsterTID.Count > 0)
					{
						Main.st_StageWindowManager.ShowWave(m_iCurGroupIndex + 1);
						for (int alpha = 0; alpha < groupInfo.m_lMonsterTID.Count; ++alpha)
						{
							// Each monster waits 0.5 s first, so a wave of 3 takes at least 1.5 s,
							// plus 3.2 s if the boss warning shows.
							yield return new WaitForSeconds(0.5f);

							int iMonster_TID = groupInfo.m_lMonsterTID[alpha];
							if (groupInfo.m_bBoss && !m_bShownBossWarning_UI)
							{
								m_bShownBossWarning_UI = true;
								Main.st_StageWindowManager.OpenBossWarning();
								yield return new WaitForSeconds(3.2f);

								Main.st_StageWindowManager.CloseBossWarning();
							}

							// In raids every monster of the wave is replaced by the current raid
							// boss.
							if (m_StageType == StageType.Raid)
							{
								iMonster_TID = Main.st_DefenseTownWindow.m_CurRaidBossTable.Boss_TID;
							}
							CharTable ct = Main.st_GameTableManager.Find_CHT_Table(iMonster_TID);
							if (ct != null)
							{
								CharInvenData heroData = new CharInvenData();
								heroData.nCharTableIndex = ct.m_IDX;
								heroData.nGrade = 0;
								heroData.nScore = -1;
								heroData.myChartTable = ct;

								Main.st_BattleManager.AddChar(heroData, false, 0, groupInfo.m_bBoss);
							}
						}
						// A boss wave is always the last one; an empty wave also ends spawning.
						if (groupInfo.m_bBoss)
						{
							m_bEnemySummon = true;
						}
					}
					else
					{
						m_bEnemySummon = true;
					}
				}
			}
		}
	}
#endregion 

	#region private IEnumerator SpawnEnemy()
	/// <summary>
	/// Spawns at most one enemy wave per call; PLAYING starts it every frame and waits for it, so
	/// while a wave spawns the rest of that PLAYING pass is held back.
	/// </summary>
	IEnumerator SpawnEnemy()
	{
		if (!m_bEnemySummon && Main.st_BattleManager.m_fCurAllyFrontLine >= 0)
		{
			// Stage 10000 shows intro tip 0 on the first call in this component's lifetime.
			if(m_CurSST.StageIndex == 10000)
			{
				if (m_bFirstArena == true)
				{
					Main.st_StageWindowManager.ShowIntroTip(0);
					m_bFirstArena = false;
				}
			}

			MonsterGroupTable MGT = Main.st_GameTableManager.Find_MGT_Table(m_CurSST.GroupID);	//리스트
			
			// Raid and DayDungeon use 500-unit steps shifted down by one, e.g. 1200 gives 2 - 1 =
			// 1 and 0 to 499 gives -1, so nothing spawns yet; other types use 1900-unit steps,
			// e.g. 3900 gives 2.
			int groupIndex = 0;

			if(Main.st_Stage.m_StageType == StageType.Raid)
			{
				groupIndex = (int)(Main.st_BattleManager.m_fCurAllyFrontLine / 500f)-1;
			}
			else if(Main.st_Stage.m_StageType == StageType.DayDungeon)
			{
				groupIndex = (int)(Main.st_BattleManager.m_fCurAllyFrontLine / 500f)-1;
			}
			else
			{
				groupIndex = (int)(Main.st_BattleManager.m_fCurAllyFrontLine / 1900f);
			}
			
			// Only the wave at the new index spawns; indexes jumped over are skipped.
			if( groupIndex > m_iCurGroupIndex )
			{
				m_iCurGroupIndex = groupIndex;
				if (m_iCurGroupIndex >= MGT.m_lGroup.Count)
				{
					m_bEnemySummon = true;
				}
				else
				{
					MGTLine groupInfo = MGT.m_lGroup[m_iCurGroupIndex];
					if(groupInfo.m_lMonsterTID.Count > 0)
					{
						// The wave number shown is 1-based.
						Main.st_StageWindowManager.ShowWave(m_iCurGroupIndex + 1);
						for (int alpha = 0; alpha < groupInfo.m_lMonsterTID.Count; ++alpha)
						{
							yield return new WaitForSeconds(0.5f);

							int iMonster_TID = groupInfo.m_lMonsterTID[alpha];

							// The warning opens once per stage before the first boss monster and
							// holds for 3.2 s.
							if (groupInfo.m_bBoss && !m_bShownBossWarning_UI)
							{
								m_bShownBossWarning_UI = true;

								Main.st_StageWindowManager.OpenBossWarning();
								yield return new WaitForSeconds(3.2f);

								Main.st_StageWindowManager.CloseBossWarning();
							}

							if (m_StageType == StageType.Raid)
							{
								iMonster_TID = Main.st_DefenseTownWindow.m_CurRaidBossTable.Boss_TID;
							}
							// In Normal stages 390 to 399 and 289 to 349, and in boss waves of
							// stage 10000, a monster whose m_Types[3] is not -1 is swapped for a
							// fixed table index; ct_temp is read unchecked, so the TID must exist.
							if (m_StageType == StageType.Normal)
							{
								if(m_CurSST.StageIndex >= 390 && m_CurSST.StageIndex <= 399)
								{
									CharTable ct_temp = Main.st_GameTableManager.Find_CHT_Table(iMonster_TID);
									if(ct_temp.m_Types[3] != -1)
										iMonster_TID = 156;
								}
								if(m_CurSST.StageIndex >= 289 && m_CurSST.StageIndex <= 349)
								{
									CharTable ct_temp = Main.st_GameTableManager.Find_CHT_Table(iMonster_TID);
									if(ct_temp.m_Types[3] != -1)
										iMonster_TID = 155;
								}
							}
							if(m_CurSST.StageIndex == 10000 && groupInfo.m_bBoss == true)
							{
								CharTable ct_temp = Main.st_GameTableManager.Find_CHT_Table(iMonster_TID);
								if(ct_temp.m_Types[3] != -1)
									iMonster_TID = 155;
							}

							// Monsters with no character table entry are skipped without notice.
							CharTable ct = Main.st_GameTableManager.Find_CHT_Table(iMonster_TID);
							if(ct != null)
							{
								CharInvenData heroData = new CharInvenData();
								heroData.nCharTableIndex = ct.m_IDX;
								heroData.nGrade = 0;
								heroData.nScore = -1;
								heroData.myChartTable = ct;

								// The wave's boss flag goes to AddChar for every monster in it.
								Main.st_BattleManager.AddChar(heroData, false, 0, groupInfo.m_bBoss);
							}
						}
						if (groupInfo.m_bBoss)
						{
							m_bEnemySummon = true;
						}
					}
					else
					{
						m_bEnemySummon = true;
					}
				}
			}
		}
	}
#endregion

	#region private IEnumerator SpawnInfinityEnemy()
	/// <summary>
	/// Whenever the whole enemy side is dead, bumps the boss counter and spawns one boss and then
	/// four copies of table entry 128, one second apart. m_bEnemySummon never turns true here, so
	/// waves repeat, and PLAYING skips its clear check for this type.
	/// </summary>
	IEnumerator SpawnInfinityEnemy()
	{
		if (!m_bEnemySummon && Main.st_BattleManager.m_fCurAllyFrontLine >= 0)
		{
			m_bEnemySummon = false;

			// 만약 적 그룹이 모두 죽었다면
			if(Main.st_BattleManager.isAliveGroup(false) == false)
			{
				// 보스의 갯수를 올려준다.
				Main.st_InfinityDungeonWindow.m_InfinityDungeonBossData.iBossCount++;

				CharTable temp_ct_1 = Main.st_GameTableManager.Find_CHT_Table(m_iBossTID);

				// Boss IDs cycle 141 to 154, then 174 to 178, then back to 141: 154 + 1 = 155
				// jumps to 174, and 178 + 1 = 179 wraps to 141.
				++m_iBossTID;

				if(m_iBossTID == 155)
				m_iBossTID = 174;

				if(m_iBossTID == 179)
				m_iBossTID = 141;

				if(temp_ct_1 != null)
				{
					CharInvenData heroData = new CharInvenData();

					heroData.nCharTableIndex = temp_ct_1.m_IDX;
					heroData.nGrade = 0;
					heroData.nScore = -1;
					heroData.myChartTable = temp_ct_1;

					Main.st_BattleManager.AddChar(heroData, false, 0, false);
				}

				for (int zIndex = 0; zIndex < 4; zIndex++)
				{		
					CharTable temp_ct_2 = Main.st_GameTableManager.Find_CHT_Table(128);

					if(temp_ct_2 != null)
					{
						CharInvenData heroData = new CharInvenData();

						heroData.nCharTableIndex = temp_ct_2.m_IDX;
						heroData.nGrade = 0;
						heroData.nScore = -1;
						heroData.myChartTable = temp_ct_2;

						Main.st_BattleManager.AddChar(heroData, false, 0, false);
					}

					// One second per minion, so a full wave keeps the PLAYING pass waiting at
					// least 4 s.
					yield return new WaitForSeconds(1);

				}
			}
		}
	}
#endregion

	
	#region private IEnumerator FSM()
	/// <summary>
	/// Main loop, one pass per frame after WaitForEndOfFrame. Each case does entry work on its
	/// first pass and per-frame work later; yielding on a nested coroutine holds the whole loop
	/// until it finishes.
	/// </summary>
	IEnumerator FSM()
	{
		// Only the first pass after SetState(READY) waits 0.1 s.
		if(m_IsIntroCameraSetting)
		{
			m_IsIntroCameraSetting = false;
			yield return new WaitForSeconds(0.1f);
		}

		while (true)
		{
			yield return new WaitForEndOfFrame();

			switch (m_RoomState)
			{
				#region case GAMEROOMSTATE.NONE:
				case GAMEROOMSTATE.NONE:
					break;
				#endregion                        


				#region case GAMEROOMSTATE.READY:
				case GAMEROOMSTATE.READY:

					// READY entry resets per-stage flags and UI, applies the speed boost, resets
					// the elite timer, runs type-specific setup and server start, then spawns
					// versus enemies and allies, all before the next pass.
					if (!m_bInit)
					{
						m_bInit = true;

						m_iBossTID = 141;

						Main.st_StageWindowManager.ResetBossSkill();
						m_bShownBossWarning_UI = false;
						Main.st_LobbyWindowManager.ShowGoldPanel(false);
						Main.st_StageWindowManager.CloseBossWarning();
						Main.st_StageWindowManager.HideStageIntro();
						Main.st_UsePotionWindow.CloseWindow();
						Main.st_AutoWindow.SetUI(m_StageType);
						Main.st_googleAnalytics.LogScreen("Battle");

						// These battle types reset the speed boost before it is copied into
						// timeScale below.
						if( (Main.st_Stage.m_StageType == StageType.Azit) 
						  || (Main.st_Stage.m_StageType == StageType.ServerBattle) 
						  || (Main.st_Stage.m_StageType == StageType.PrivateAzit) 
						  || (Main.st_Stage.m_StageType == StageType.TestAzit) 
						  || (Main.st_Stage.m_StageType == StageType.Server5WinBattle) 
						)
						{
							Main.st_StageWindowManager.SpeedReset();
						}
						Time.timeScale = Main.st_StageWindowManager.m_CurBoostTimeScale;

						m_fLeftTimeAttack = 30;
						Main.st_StageWindowManager.UpdateTimeAttack(m_fLeftTimeAttack);

						Main.st_BattleMapManager.m_BattleCamera.orthographicSize = 1.0f;
						Main.st_UsePotionWindow.CloseBuffWindow();

						switch(m_StageType)
						{
						case StageType.Normal:

							Main.st_StageWindowManager.SetStageTypeNormalUI();

							// Stages 560 to 699 post error text 259 as a reward text.
							if (m_CurSST.StageIndex >= 560 && m_CurSST.StageIndex <= 699)
							{
								string msg = string.Format(ErrorList.GetErrorText(259));
								Main.st_RewardTextManager.AddRewardText(msg);
							}	

							// Stage 10000 only resets group info locally; other Normal stages wait
							// for REQ_StartStage, and RES_StartStage also resets group info and
							// stores the server start info.
							if(m_CurSST.StageIndex == 10000)
							{
								Main.st_BattleManager.ResetGroupInfo();
							}
							else
							{
								yield return StartCoroutine("REQ_StartStage");
							}
							break;
						case StageType.Raid:

							Main.st_BattleMapManager.m_BattleCamera.orthographicSize = 1.5f;
							Main.st_StageWindowManager.SetStageTypeRaidUI();
							break;
						case StageType.PVP:

							Main.st_StageWindowManager.SetStageTypePvPUI();
							yield return StartCoroutine(Main.st_PVPManager.REQ_StartPVP());
							break;
						case StageType.Azit:
						case StageType.TestAzit:
						case StageType.ServerBattle:
						case StageType.PrivateAzit:
						case StageType.Server5WinBattle:
							Main.st_StageWindowManager.SetStageTypeAzitUI();
							break;
						case StageType.LogBridge:
							Main.st_StageWindowManager.SetStageTypeLogBridgeUI();
							yield return StartCoroutine(Main.st_LogBridgeManager.REQ_startlogbridge());
							break;
						case StageType.InfinityDungeon:

							Main.st_StageWindowManager.SetStageTypeRaidUI();
							break;
						case StageType.DayDungeon:
							Main.st_StageWindowManager.SetStageTypeNormalUI();

							yield return StartCoroutine(Main.st_DayDungeonWindow.REQ_StartDayDungeon());
							break;

						case StageType.TestTower:
							Main.st_StageWindowManager.SetStageTypeTestTowerUI();
							break;
						}

						Main.st_BattleManager.SetArtifactState(true, 0, Main.st_UserData.m_ArtifactString);
						Main.st_StageWindowManager.SetNameUI();
						// Spawn flags and wave index are reset here, before any spawn coroutine
						// runs.
						m_bAllySummon = false;
						m_iCurGroupIndex = -1;
						m_bEnemySummon = false;
						Main.st_UserData.m_InGamePlusGoldController.ResetValue();
						// The in-game gold counters start from the player's current gold.
						Main.st_UserData.m_InGameTotalGoldController.SetValue(Main.st_UserData.m_GoldController.GetValue());
						Main.st_StageWindowManager.SettingStageBG();
						Main.st_StageWindowManager.OpenWindow();
						Main.st_LobbyWindowManager.CloseWindow();

						// Versus types spawn all enemies before the allies; other types spawn
						// enemies wave by wave during PLAYING.
						switch(m_StageType)
						{
						case StageType.PVP:
							yield return StartCoroutine("SpawnPVPEnemyGroup");
							break;
						case StageType.LogBridge:
							yield return StartCoroutine("SpawnLogbridgeEnemyGroup");
							break;
						}

						yield return StartCoroutine("SpawnAllyGroup");
					}
					else
					{
						// Later READY passes wait 3.8 s for raids or 1 s otherwise, plus 1 s on
						// the first versus battle, then move to INTRO without restarting the loop.
						if(m_StageType == StageType.Raid)
						{
							yield return new WaitForSeconds(3.8f);
						}
						else
						{
							yield return new WaitForSeconds(1);
						}

						if(m_StageType == StageType.PVP
						  || m_StageType == StageType.LogBridge
						  )
						{
							if(m_bFirstVersusBattle)
							{
								m_bFirstVersusBattle = false;
								yield return new WaitForSeconds(1);
							}
						}

						Main.st_Stage.SetState(GAMEROOMSTATE.INTRO);
					}

					break;
				#endregion

				#region case GAMEROOMSTATE.INTRO:
				case GAMEROOMSTATE.INTRO:
					// Only Normal stages outside elite-normal mode may open the start dialog, and
					// then the loop stays in INTRO; every other path goes straight to PLAYING.
					if (!m_bInit)
					{
						m_bInit = true;
						switch(m_StageType)
						{
						case StageType.Normal:
							if (m_isEliteNormalDungeon == false)
							{
								// With NOReplayTalk on, the dialog shows only for stages at or
								// past iClearStage + 1, e.g. iClearStage 40 allows stage 41 and
								// up; a dialog list of one entry or fewer counts as none.
								if (Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.NOReplayTalk))
								{
									if ((m_CurSST.StageStartDialog[Main.st_UserData.m_LanguageIdx].Count > 1)
									  && (m_CurSST.StageIndex >= Main.st_UserData.m_UserInfo.iClearStage+1)
									   )
									{
										Main.st_SFXManager.PlaySound("Lobby", false);

										Main.st_TalkWindowManager.OpenWindow(TalkType.StageIntro
											, m_CurSST.StageStartDialog[Main.st_UserData.m_LanguageIdx]);

									}
									else
									{
										SetState(GAMEROOMSTATE.PLAYING);
									}
								}
								else
								{
									if (m_CurSST.StageStartDialog[Main.st_UserData.m_LanguageIdx].Count > 1)
									{
										Main.st_SFXManager.PlaySound("Lobby", false);

										Main.st_TalkWindowManager.OpenWindow(TalkType.StageIntro
											, m_CurSST.StageStartDialog[Main.st_UserData.m_LanguageIdx]);

									}
									else
									{
										SetState(GAMEROOMSTATE.PLAYING);
									}
								}
							}
							else
							{
								SetState(GAMEROOMSTATE.PLAYING);
							}
							break;
						case StageType.Raid:
							SetState(GAMEROOMSTATE.PLAYING);
							break;
						case StageType.PVP:
							SetState(GAMEROOMSTATE.PLAYING);
							break;
						case StageType.Azit:
						case StageType.TestAzit:
						case StageType.ServerBattle:
						case StageType.PrivateAzit:
						case StageType.Server5WinBattle:
							SetState(GAMEROOMSTATE.PLAYING);
							break;
						case StageType.LogBridge:
							SetState(GAMEROOMSTATE.PLAYING);
							break;
						case StageType.InfinityDungeon:
							SetState(GAMEROOMSTATE.PLAYING);
							break;

						case StageType.DayDungeon:
							SetState(GAMEROOMSTATE.PLAYING);
							break;
						case StageType.TestTower:
							SetState(GAMEROOMSTATE.PLAYING);
							break;
						}
					}
					break;
				#endregion


				#region case GAMEROOMSTATE.PLAYING:
				case GAMEROOMSTATE.PLAYING:

					// PLAYING entry plays the battle sound, sends allies (and enemies for PVP and
					// LogBridge) into battle, arms m_bFirstStage and zeroes the start-info state
					// and timer.
					if (!m_bInit)
					{
						m_bInit = true;
						Main.st_SFXManager.PlaySound("Battle", false);
						Main.st_BattleManager.SetArmyState(true, HeronState.Battle);

						if(m_StageType == StageType.PVP
						  || m_StageType == StageType.LogBridge
						  )
						{
							Main.st_BattleManager.SetArmyState(false, HeronState.Battle);
						}

						m_bFirstStage = true;
						Main.st_BattleManager.m_ClientStageStartInfo.state = 0;

						m_fLeftTimeInGame = 0;
					}
					else
					{
						// Normal and DayDungeon stages outside elite mode restart through READY
						// after 120 s of PLAYING.
						m_fLeftTimeInGame += Time.deltaTime;

						if(m_StageType == StageType.Normal
						|| m_StageType == StageType.DayDungeon
						)
						{
							if(m_isEliteDungeon == false && m_fLeftTimeInGame > 120)
							{
								//타임아웃 발생. [스테이지 패킷 Error]
								Main.st_PHPServerLayer.ReceivePacket();

								Main.st_Stage.SetState(GAMEROOMSTATE.READY);
							}
						}

						// Defeat needs every ally summoned and dead, no earlier transition, and a
						// start-info state other than 1, which only a clear sets; after SetState
						// the rest of this pass still runs.
						if(m_bAllySummon && !Main.st_BattleManager.isAliveGroup(true)
							&& m_bFirstStage && Main.st_BattleManager.m_ClientStageStartInfo.state != 1)
						{
							m_bFirstStage = false;

							if(m_StageType == StageType.PVP)
							{
								Main.st_BattleManager.m_ClientStageStartInfo.state = 0;
							}

							if(m_StageType == StageType.LogBridge)
							{
								Main.st_BattleManager.m_ClientStageStartInfo.state = 0;
							}


							if(m_CurSST.StageIndex == 10000)
							{
								SetState(GAMEROOMSTATE.INTROBATTLEEND);
							}
							else
							{
								SetState(GAMEROOMSTATE.GAMEOVER);
							}
							// Slow motion: 0.25 s of scaled time at 0.3 lasts about 0.83 s of real
							// time, followed by 0.5 s at normal speed.
							Time.timeScale = 0.3f;
							yield return new WaitForSeconds(0.25f);
							Time.timeScale = 1.0f;
							yield return new WaitForSeconds(0.5f);
						}

						//BATTLE FIELD MOVE!!
						Main.st_BattleManager.m_fCurAllyFrontLine -= 1000f * Time.deltaTime;

						// The line above pulls the front line back 1000 units per second, and here
						// it is pushed up to the front hero's x when that is further ahead, so it
						// follows the leading living ally; a dead leader makes the battle manager
						// pick a new one.
						if(Main.st_BattleManager.m_CurFrontLineHeron != null)
						{
							if(Main.st_BattleManager.m_CurFrontLineHeron.isDie() == false)
							{
								if(Main.st_BattleManager.m_CurFrontLineHeron.transform.localPosition.x > Main.st_BattleManager.m_fCurAllyFrontLine)
								{
									Main.st_BattleManager.m_fCurAllyFrontLine = Main.st_BattleManager.m_CurFrontLineHeron.transform.localPosition.x;
								}
							}
							else
							{
								Main.st_BattleManager.UpdateFrontXAllyHeron();
							}
						}
						
						// PVP and LogBridge have no case because their enemies were spawned in
						// READY.
						switch(m_StageType)
						{
						case StageType.Normal:
							yield return StartCoroutine("SpawnEnemy");
							break;
						case StageType.Raid:
							yield return StartCoroutine("SpawnEnemy");
							break;
						case StageType.Azit:
						case StageType.TestAzit:
						case StageType.ServerBattle:
						case StageType.PrivateAzit:
						case StageType.Server5WinBattle:
							yield return StartCoroutine("SpawnEnemy");
							break;
						case StageType.InfinityDungeon:
							yield return StartCoroutine("SpawnInfinityEnemy");
							break;
						case StageType.DayDungeon:
							yield return StartCoroutine("SpawnEnemy");
							break;
						case StageType.TestTower:
							yield return StartCoroutine("SpawnTestTowerEnemy");
							break;
						}

						// Clear needs spawning finished, every enemy dead, no earlier transition,
						// and a type other than the infinity dungeon. Raid, PVP and LogBridge also
						// set the start-info state to 1 and close m_bFirstStage; the state change
						// keeps this case from running again for the rest.
						if(m_bEnemySummon && !Main.st_BattleManager.isAliveGroup(false)
							&& m_bFirstStage && m_StageType != StageType.InfinityDungeon)//마지막 몬스터가 죽었다면
						{//STAGE CLEAR!!
							if(m_StageType == StageType.Raid)
							{
								m_bFirstStage = false;
								Main.st_BattleManager.m_ClientStageStartInfo.state = 1;
							}

							if(m_StageType == StageType.PVP)
							{
								m_bFirstStage = false;
								Main.st_BattleManager.m_ClientStageStartInfo.state = 1;
							}
							
							if(m_StageType == StageType.LogBridge)
							{
								m_bFirstStage = false;
								Main.st_BattleManager.m_ClientStageStartInfo.state = 1;
							}

							SetState(GAMEROOMSTATE.STAGECLEAR);

							Time.timeScale = 0.3f;
							yield return new WaitForSeconds(0.25f);
							Time.timeScale = 1.0f;
						}
					}

					break;
				#endregion  

				#region case GAMEROOMSTATE.INTROBATTLEEND:
				case GAMEROOMSTATE.INTROBATTLEEND:
					
					// Ends the battle, waits 1 s and opens the end dialog if it has more than one
					// entry; no state change happens here.
					if (!m_bInit)
					{
						m_bInit = true;

						Main.st_BattleManager.StageEnd();
						yield return new WaitForSeconds(1);

						if (m_CurSST.StageEndDialog[Main.st_UserData.m_LanguageIdx].Count > 1)
						{
							Main.st_SFXManager.PlaySound("Lobby", false);

							Main.st_TalkWindowManager.OpenWindow(TalkType.StageEnd
								, m_CurSST.StageEndDialog[Main.st_UserData.m_LanguageIdx]);
						}
					}

					break;

				#endregion

				#region case GAMEROOMSTATE.GAMEOVER:
				case GAMEROOMSTATE.GAMEOVER:
					// TestTower goes straight to the next tower stage; other types stop the
					// spawner, end the battle and move to SHOWLEVELUP.
					if (!m_bInit)
					{
						m_bInit = true;
						if (m_StageType != StageType.TestTower)
						{
							StopCoroutine("SpawnEnemy");
							Main.st_BattleManager.StageEnd();
							SetState(GAMEROOMSTATE.SHOWLEVELUP);
						}
						else
						{
							Main.st_TestTowerWindow.OpenNextTestTowerStage();
						}
					}

					break;
				#endregion

				#region case GAMEROOMSTATE.STAGECLEAR:
				case GAMEROOMSTATE.STAGECLEAR:
					// Ends the battle and waits 1 s, then uses the same rules as INTRO to choose
					// between the end dialog and SHOWLEVELUP for Normal stages; other types go on
					// directly.
					if (!m_bInit)
					{
						m_bInit = true;

						Main.st_BattleManager.StageEnd();
						yield return new WaitForSeconds(1);

						switch(m_StageType)
						{
						case StageType.Normal:
							if (m_isEliteNormalDungeon == false)
							{
								if (Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.NOReplayTalk))
								{
									if ((m_CurSST.StageEndDialog[Main.st_UserData.m_LanguageIdx].Count > 1)
									  && (m_CurSST.StageIndex >= Main.st_UserData.m_UserInfo.iClearStage+1)
									   )
									{
										Main.st_SFXManager.PlaySound("Lobby", false);

										Main.st_TalkWindowManager.OpenWindow(TalkType.StageEnd
											, m_CurSST.StageEndDialog[Main.st_UserData.m_LanguageIdx]);
									}
									else
									{
										SetState(GAMEROOMSTATE.SHOWLEVELUP);
									}
								}
								else
								{
									if (m_CurSST.StageEndDialog[Main.st_UserData.m_LanguageIdx].Count > 1)
									{
										Main.st_SFXManager.PlaySound("Lobby", false);

										Main.st_TalkWindowManager.OpenWindow(TalkType.StageEnd
											, m_CurSST.StageEndDialog[Main.st_UserData.m_LanguageIdx]);
									}
									else
									{
										SetState(GAMEROOMSTATE.SHOWLEVELUP);
									}
								}
							}
							else
							{
								SetState(GAMEROOMSTATE.SHOWLEVELUP);
							}
							break;
						case StageType.Raid:
							SetState(GAMEROOMSTATE.SHOWLEVELUP);
							break;
						case StageType.PVP:
							SetState(GAMEROOMSTATE.SHOWLEVELUP);
							break;
						case StageType.Azit:
						case StageType.TestAzit:
						case StageType.ServerBattle:
						case StageType.PrivateAzit:
						case StageType.Server5WinBattle:
							SetState(GAMEROOMSTATE.SHOWLEVELUP);
							break;
						case StageType.LogBridge:
							SetState(GAMEROOMSTATE.SHOWLEVELUP);
							break;
						case StageType.InfinityDungeon:
							SetState(GAMEROOMSTATE.SHOWLEVELUP);
							break;
						case StageType.DayDungeon:
							SetState(GAMEROOMSTATE.SHOWLEVELUP);
							break;
						case StageType.TestTower:
							// The tower finishes only past the last entry of m_TST, e.g. with 10
							// entries, reaching floor 10 goes to SHOWLEVELUP.
							Main.st_TestTowerWindow.m_CurTestTowerFloor++;
							if (Main.st_TestTowerWindow.m_CurTestTowerFloor >= Main.st_GameTableManager.m_TST.Length)
							{
								SetState(GAMEROOMSTATE.SHOWLEVELUP);
							}
							else
							{
								Main.st_TestTowerWindow.OpenNextTestTowerStage();
							}
							break;
						}
					}

					break;
				#endregion
				#region case GAMEROOMSTATE.SHOWLEVELUP:
				case GAMEROOMSTATE.SHOWLEVELUP:
					// Waits for the end request that matches the stage type, then closes the pause
					// window and starts the timeout timer that later passes check as PLAYING does.
					if (!m_bInit)
					{
						m_bInit = true;
						ServerStageStartInfo info = Main.st_BattleManager.GetClientStageStartInfo();
						switch (m_StageType)
						{
							case StageType.Normal:
							    yield return StartCoroutine(Main.st_PHPServerLayer.REQ_StageClear());

								break;

							case StageType.Raid:
								yield return StartCoroutine(Main.st_DefenseTownWindow.REQ_EndRaid());

								break;

							case StageType.PVP:
								yield return StartCoroutine(Main.st_PVPManager.REQ_EndPVP());
								break;
							case StageType.Azit:
								yield return StartCoroutine(Main.st_AzitInfoWindow.REQ_endazit());
								break;
								
							case StageType.PrivateAzit:
								yield return StartCoroutine(Main.st_PrivateAzitInfoWindow.REQ_endazit());
								break;
							case StageType.ServerBattle:
								yield return StartCoroutine(Main.st_ServerBattleInfoWindow.REQ_endazit());
								break;
							case StageType.Server5WinBattle:
								yield return StartCoroutine(Main.st_Server5WinBattleInfoWindow.REQ_endazit());
								break;
							case StageType.LogBridge:
								yield return StartCoroutine(Main.st_LogBridgeManager.REQ_endlogbridge());
								
								break;
							
							case StageType.InfinityDungeon:
								yield return StartCoroutine(Main.st_InfinityDungeonWindow.REQ_EndInfinityDungeon());									
								break;

							case StageType.DayDungeon:
								yield return StartCoroutine(Main.st_DayDungeonWindow.REQ_DayDungeonClear());
								
								break;

							case StageType.TestTower:
								yield return StartCoroutine(Main.st_TestTowerWindow.REQ_endtesttower());
								break;
						}

						
						Main.st_PauseWindow.CloseWindow();
						m_fLeftTimeInGame = 0;
					}
					else
					{
						m_fLeftTimeInGame += Time.deltaTime;

						if(m_StageType == StageType.Normal
						|| m_StageType == StageType.DayDungeon
						)
						{
							if(m_isEliteDungeon == false && m_fLeftTimeInGame > 120)
							{
								//타임아웃 발생. [스테이지 패킷 Error]
								Main.st_PHPServerLayer.ReceivePacket();

								Main.st_Stage.SetState(GAMEROOMSTATE.READY);
							}
						}
					}
					
					break;					
				#endregion

				#region case GAMEROOMSTATE.SENDADDEXPPACKET:
				case GAMEROOMSTATE.SENDADDEXPPACKET:
					if (!m_bInit)
					{
						m_bInit = true;
					}
					break;
				#endregion

				#region case GAMEROOMSTATE.EDITMODE:           
				case GAMEROOMSTATE.EDITMODE:
					if (!m_bInit)
					{
						m_bInit = true;
					}
					break;
				#endregion

				#region default:
				default:

					break;
				#endregion
			}
		}                
	}
	#endregion

	#region public void ReportServerBattleDamage()
	/// <summary>
	/// Called every frame from Update; only during PLAYING of a ServerBattle stage does it start a
	/// damage report, about once a second.
	/// </summary>
	public void ReportServerBattleDamage()
	{
		if (m_StageType != StageType.ServerBattle)
		{
			return;
		}

		if (m_RoomState != GAMEROOMSTATE.PLAYING)
		{
			return;
		}

		m_ChatUpdateLeftTime -= Time.deltaTime;
		if( m_ChatUpdateLeftTime < 0 )	// 1초마다 보냄
		{
			// Example: at 0.02 with a 0.03 s frame the timer reaches -0.01, a report starts and
			// the timer is set to 1; the overshoot is dropped, so gaps run slightly over a second.
			m_ChatUpdateLeftTime = 1.0f;
			StartCoroutine(Main.st_ServerBattleInfoWindow.REQ_reportreducehp());
		}
	}
#endregion
	#region public void ReportServer5WinBattleDamage()
	/// <summary>
	/// Same scheme for Server5WinBattle stages.
	/// </summary>
	public void ReportServer5WinBattleDamage()
	{
		if (m_StageType != StageType.Server5WinBattle)
		{
			return;
		}

		if (m_RoomState != GAMEROOMSTATE.PLAYING)
		{
			return;
		}

		m_ChatUpdateLeftTime -= Time.deltaTime;
		if( m_ChatUpdateLeftTime < 0 )	// 1초마다 보냄
		{
			m_ChatUpdateLeftTime = 1.0f;
			StartCoroutine(Main.st_Server5WinBattleInfoWindow.REQ_reportreducehp());
		}
	}
	#endregion

	#region public void ReportAzitDamage()
	/// <summary>
	/// Same scheme for Azit stages.
	/// </summary>
	public void ReportAzitDamage()
	{
		if (m_StageType != StageType.Azit)
		{
			return;
		}

		if (m_RoomState != GAMEROOMSTATE.PLAYING)
		{
			return;
		}

		m_ChatUpdateLeftTime -= Time.deltaTime;
		if( m_ChatUpdateLeftTime < 0 )	// 1초마다 보냄
		{
			m_ChatUpdateLeftTime = 1.0f;
			StartCoroutine(Main.st_AzitInfoWindow.REQ_reportreducehp());
		}
	}
	#endregion

	#region public void ReportPrivateAzitDamage()
	/// <summary>
	/// Same scheme for PrivateAzit stages.
	/// </summary>
	public void ReportPrivateAzitDamage()
	{
		if (m_StageType != StageType.PrivateAzit)
		{
			return;
		}

		if (m_RoomState != GAMEROOMSTATE.PLAYING)
		{
			return;
		}

		m_ChatUpdateLeftTime -= Time.deltaTime;
		if( m_ChatUpdateLeftTime < 0 )	// 1초마다 보냄
		{
			m_ChatUpdateLeftTime = 1.0f;
			StartCoroutine(Main.st_PrivateAzitInfoWindow.REQ_reportreducehp());
		}
	}
	#endregion


	/// <summary>
	/// Each report method passes its type check for one stage type only, so the shared timer is not
	/// counted down twice in a frame.
	/// </summary>
	void Update()
	{
		ReportAzitDamage();
		ReportServerBattleDamage();
		ReportServer5WinBattleDamage();
		ReportPrivateAzitDamage();

		UpdateTimeAttack();
	}

	/// <summary>
	/// Counts the elite limit down during PLAYING, clamps it at 0 and moves to GAMEOVER once it
	/// goes negative, so from READY's 30 a run lasts about 30 s; the UI gets the value every frame.
	/// </summary>
	void UpdateTimeAttack()
	{
		if( m_RoomState == GAMEROOMSTATE.PLAYING && Main.st_Stage.m_isEliteDungeon == true)
		{
			m_fLeftTimeAttack -= Time.deltaTime;

			if(m_fLeftTimeAttack < 0)
			{
				m_fLeftTimeAttack = 0;
				SetState(GAMEROOMSTATE.GAMEOVER);
			}

			Main.st_StageWindowManager.UpdateTimeAttack(m_fLeftTimeAttack);
		}
	}


	IEnumerator REQ_StartStage()
	{
		// Waits for any request already in flight, checking every 0.1 s.
		while(Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

		string pid = "startstage";
		
		WWWForm form = new WWWForm();
		
		Dictionary<string, string> postData = new Dictionary<string,string>();
		postData.Add("select", pid);
		
		postData.Add("UserID", Main.st_UserData.m_UserInfo.iUserID);
		postData.Add("StageIndex", m_CurSST.StageIndex.ToString());
		postData.Add("StageStartCnt", Main.st_UserData.m_UserInfo.iStageStartCounter.ToString());
		
		// The average character level is sent as MyLevel.
		int iAvg = Main.st_CharacterManager.GetCharAverageLevel();
		postData.Add("MyLevel", iAvg.ToString());
		
		postData.Add("MonsterLevel", m_CurSST.MonsterLevel.ToString());
		
		// Same world map index as CheckEnterStageEnable, StageIndex / 10.
		int iWMT_id = m_CurSST.StageIndex/10;
		postData.Add("WMTIndex", iWMT_id.ToString());
		postData.Add("iSelectedPetIndex", Main.st_UserData.m_selectedPetIndex.ToString());
		// The two mode flags are sent as "1" or "0".
		if(m_isEliteDungeon == true)
		{
			postData.Add("isEliteDungeon", "1");
		}
		else
		{
			postData.Add("isEliteDungeon", "0");
		}

		if(m_isEliteNormalDungeon == true)
		{
			postData.Add("isEliteNormalDungeon", "1");
		}
		else
		{
			postData.Add("isEliteNormalDungeon", "0");
		}
		
		// The whole dictionary goes into a single form field "data" after AES256.GetEncryptString.
		form.AddField("data", AES256.GetEncryptString(postData));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		
		float fContinueTime = 0;
		
		// Gives up after 10 s counted with Time.deltaTime, which follows timeScale, so a boosted
		// timeScale shortens the real wait.
		while(!Main.st_PHPServerLayer.www.isDone)
		{
			fContinueTime += Time.deltaTime;
			if(fContinueTime > 10f)
			{
				break;
			}
			yield return null;
		}
		
		// ReceivePacket is called on success and on timeout alike; parsing happens only with no
		// error and inside the time limit.
		Main.st_PHPServerLayer.ReceivePacket();
		
		print(fContinueTime);
		
		if (Main.st_PHPServerLayer.www.error == null &&
		    fContinueTime < 10f
		    )
		{
			Main.st_PHPServerLayer.ParseDownloadData();
		}
	}

	/// <summary>
	/// Handles the start reply code: "1" carries records, "0" shows an empty message, and "2" or
	/// any other code does nothing; res is always returned unchanged.
	/// </summary>
	public string RES_StartStage(string res, string param)
	{
		switch(res)
		{
		case "0"://유저 블럭
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			}
			break;
		case "2"://데이터 위조
			{


			}
			break;
		case "1":
			{
				string[] delimiter = new string[] {"&"};
				string[] delimiter2 = new string[] {"`"};
				
				// param splits into records on "&" and fields on "`"; the last record is skipped,
				// e.g. "A&B&" gives A, B and an empty piece, and only A and B are read.
				string[] arrData = param.Split(delimiter, System.StringSplitOptions.None);
				string[][] arrData2 = new string[arrData.Length][];
				
				for (int i = 0; i < arrData.Length; i++)
				{
					arrData2[i] = arrData[i].Split(delimiter2, System.StringSplitOptions.None);
				}
				
				for (int index = 0; index < arrData2.Length - 1; ++index)
				{
					Main.st_Stage.m_StageType = StageType.Normal;
					// Field 0 is not read; fields 1 to 7 are start counter, hash, random seed
					// (through DotSplit), pt, cnt, raid tickets and raid gauge, and int.Parse
					// throws on any field that is not a number.
					Main.st_UserData.m_UserInfo.iStageStartCounter = int.Parse(arrData2[index][1]);

					ServerStageStartInfo info = new ServerStageStartInfo();
					info.hash = int.Parse(arrData2[index][2]);
					Main.st_GameTableManager.DotSplit(ref info.iRandomSeed, arrData2[index][3]);
					info.pt = int.Parse(arrData2[index][4]);
					info.cnt = int.Parse(arrData2[index][5]);

					int iRaidTicketCount = int.Parse(arrData2[index][6]);
					int iRaidGauge = int.Parse(arrData2[index][7]);
					
					Main.st_LobbyWindowManager.SetBoxGaugeValue(iRaidGauge);
					Main.st_UserData.m_RaidTicketController.SetValue(iRaidTicketCount);
					Main.st_BattleManager.ResetGroupInfo();
					Main.st_BattleManager.SetServerStageStartInfo(info);
				}
			}
			break;
		}
		return res;
	}

	/// <summary>
	/// Stores elite-normal mode and flips the UI to match: the other-dungeon buttons, drop display
	/// and reward box hide while the elite effect shows, and the reverse when it is off.
	/// </summary>
	public void SetEliteNormalDungeon(bool bEliteNormalDungeon)
	{
		m_isEliteNormalDungeon = bEliteNormalDungeon;

		if(bEliteNormalDungeon)
		{
			//일반 Menu Btn off
			Main.st_WorldMapWindow.m_OtherDungeonBtnRoot.SetActive(false);

			Main.st_StageWindowManager.m_DropItemShowRoot.SetActive(false);
			Main.st_StageResultWindow.m_RewardBox.SetActive(false);

			Main.st_WorldMapWindow.m_EliteEffectObj.SetActive(true);
		}
		else
		{
			Main.st_WorldMapWindow.m_OtherDungeonBtnRoot.SetActive(true);

			Main.st_StageWindowManager.m_DropItemShowRoot.SetActive(true);
			Main.st_StageResultWindow.m_RewardBox.SetActive(true);

			Main.st_WorldMapWindow.m_EliteEffectObj.SetActive(false);
		}

	}

	/// <summary>
	/// Stores elite mode; the result window's auto checkbox is hidden in elite mode and shown
	/// otherwise.
	/// </summary>
	public void SetEliteDungeon(bool bEliteDungeon)
	{
		m_isEliteDungeon = bEliteDungeon;
		
		if(m_isEliteDungeon == true)
		{
			//일반 Menu Btn off

			Main.st_StageResultWindow.ShowAutoCheckBox(false);
		}
		else
		{
			//일반 Menu Btn on

			Main.st_StageResultWindow.ShowAutoCheckBox(true);
		}
		
	}
	
	/// <summary>
	/// Builds "[mode] name-n" from the world map entry at StageIndex / 10, with the sub stage shown
	/// 1-based and a different suffix in elite or elite-normal mode; with no world map entry it
	/// returns StageQueName.
	/// </summary>
	public string GetNormalStageName(StageStateTable sst)
	{
		string temp = string.Empty;

		int iWMT_id = sst.StageIndex/10;
		WorldMapTable wmt = Main.st_GameTableManager.Find_WMT_Table(iWMT_id);
		if(wmt != null)
		{
			// Bands are 0 to 139 Easy, 140 to 279 Normal, 280 to 419 Hard, 420 to 559 Hell and 560
			// up Hell2; later checks overwrite earlier ones, e.g. 300 passes only the 139 and 279
			// checks and ends as Hard.
			string mode = "Easy";
			if(sst.StageIndex > 139)
				mode = "Normal";
			if(sst.StageIndex > 279)
				mode = "Hard";
			if(sst.StageIndex > 419)
				mode = "Hell";
			if(sst.StageIndex > 559)
				mode = "Hell2";
			

			if(m_isEliteDungeon == true)
			{
				// Elite mode wins over elite-normal mode when both flags are set.
				temp = string.Format("[{0}] {1}-정예보스",mode, wmt.m_name[Main.st_UserData.m_LanguageIdx]);
			}
			else if(m_isEliteNormalDungeon == true)
			{
				temp = string.Format("[{0}] {1}-{2} 정예",mode, wmt.m_name[Main.st_UserData.m_LanguageIdx],sst.SubStageIndex+1);
			}
			else
			{
				temp = string.Format("[{0}] {1}-{2}",mode, wmt.m_name[Main.st_UserData.m_LanguageIdx],sst.SubStageIndex+1);
			}
		}
		else
		{
			temp = sst.StageQueName;
		}

		return temp;
	}

	/// <summary>
	/// Same bands applied to m_WorldMapID * 10, e.g. ID 28 gives 280 and Hard; the label has no sub
	/// stage, elite-normal mode adds a suffix, and wmt must not be null.
	/// </summary>
	public string GetNormalStageNameWMT(WorldMapTable wmt)
	{
		string temp = string.Empty;
		
		string mode = "Easy";
		if(wmt.m_WorldMapID * 10 > 139)
			mode = "Normal";
		if(wmt.m_WorldMapID * 10 > 279)
			mode = "Hard";
		if(wmt.m_WorldMapID * 10 > 419)
			mode = "Hell";
		if(wmt.m_WorldMapID * 10 > 559)
			mode = "Hell2";
		
		temp = string.Format("[{0}] {1}",mode, wmt.m_name[Main.st_UserData.m_LanguageIdx]);
		if(m_isEliteNormalDungeon == true)
		{
			temp = string.Format("[{0}] {1}-정예",mode, wmt.m_name[Main.st_UserData.m_LanguageIdx]);
		}
		else
		{
			temp = string.Format("[{0}] {1}",mode, wmt.m_name[Main.st_UserData.m_LanguageIdx]);
		}
		
		return temp;
	}
}
