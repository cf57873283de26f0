using System.Collections.Generic;

/// <summary>
/// Stage row (SST sheet). ELITE_STAGE is the monster level and GRADE the raid tickets entry takes;
/// MONSTER_NAME and DROP_LV hold the per-language talk lists shown when the stage starts and ends
/// (rows 9999, 10001 and 10002+ carry the intro, first-lobby and tutorial talks). Map, boss and
/// difficulty values are derived from the world map row by the loader. The monster group of a stage is
/// WAVE_GROUP_INDEX[ARRAY_INDEX]. m_stmItemDrop holds the item codes of the four drop slots (0 and 1 from the
/// sheet's ITEM_DROP columns).
/// </summary>
public class StageStateTable
{
	public int INDEX;
	public int GRADE;
	public int[] WAVE_GROUP_INDEX = new int[3];
	public int ELITE_STAGE;
	public int MIN_ATK;
	public int BOSS_ATK;
	public int MAP_INDEX;
	public int ARRAY_INDEX;
	public int PURE_INDEX;
	public int BGM_INDEX;
	public int NORMAL_GROW;
	public string MAP_DESC;
	public List<string>[] MONSTER_NAME = new List<string>[4];
	public List<string>[] DROP_LV = new List<string>[4];

	public int[] m_stmItemDrop = new int[4];
	// raid boss table index of a raid stage
	public int m_TowerKind;
	public string stage_boss_img;
	public int Exp;
	// the stage id the server knows a special stage by (day dungeon 1001-1007, azit 1000); the table row keeps its INDEX
	public int m_ServerStage;

	public int StageIndex { get { return INDEX; } set { INDEX = value; } }
	public int StageId { get { return INDEX; } set { INDEX = value; } }
	public int stageID { get { return m_ServerStage; } set { m_ServerStage = value; } }
	public int m_StageIndex { get { return INDEX; } set { INDEX = value; } }
	public int m_iStageIndex { get { return INDEX; } set { INDEX = value; } }
	public int Index { get { return INDEX; } set { INDEX = value; } }
	public int biw { get { return INDEX; } set { INDEX = value; } }
	public int m_Daily_Dungeon { get { return INDEX; } set { INDEX = value; } }
	public int curServerStage { get { return m_ServerStage; } set { m_ServerStage = value; } }
	public int m_nMapIndex { get { return INDEX; } set { INDEX = value; } }
	public int World { get { return INDEX; } set { INDEX = value; } }
	public int m_Stage { get { return INDEX; } set { INDEX = value; } }
	public int STAGE { get { return INDEX; } set { INDEX = value; } }
	public int Level { get { return INDEX; } set { INDEX = value; } }
	public int m_PetExp { get { return INDEX; } set { INDEX = value; } }
	public int rgid { get { return INDEX; } set { INDEX = value; } }
	public int grade_id { get { return INDEX; } set { INDEX = value; } }
	public int m_nStageType { get { return INDEX; } set { INDEX = value; } }
	public int stage_index1 { get { return INDEX; } set { INDEX = value; } }
	public int m_StageChapter { get { return INDEX; } set { INDEX = value; } }
	public int Code { get { return INDEX; } set { INDEX = value; } }
	public int WORLD_MAP_ID { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int m_iWmtDBID { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int m_iMapDBID { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int mapID { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int worldID { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int m_nContinentsIndex { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int m_Difficulty { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int m_nStageID { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int stageSubID { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int m_groupLevel { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int m_nOpenRateB { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int stage_index2 { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int m_StageDifficult { get { return MAP_INDEX; } set { MAP_INDEX = value; } }
	public int MonsterLevel { get { return ELITE_STAGE; } set { ELITE_STAGE = value; } }
	public int monsterLevel { get { return ELITE_STAGE; } set { ELITE_STAGE = value; } }
	public int m_iMonsterLv { get { return ELITE_STAGE; } set { ELITE_STAGE = value; } }
	public int m_StageLevel { get { return ELITE_STAGE; } set { ELITE_STAGE = value; } }
	public int m_StarCount { get { return ELITE_STAGE; } set { ELITE_STAGE = value; } }
	public int stageIndex { get { return ELITE_STAGE; } set { ELITE_STAGE = value; } }
	public int m_RecommandedLevel { get { return ELITE_STAGE; } set { ELITE_STAGE = value; } }
	public float m_fRecommendLevel { get { return ELITE_STAGE; } set { ELITE_STAGE = (int)value; } }
	public int SubStageIndex { get { return PURE_INDEX; } set { PURE_INDEX = value; } }
	public int m_orderLevel { get { return PURE_INDEX; } set { PURE_INDEX = value; } }
	public string StageQueName { get { return MAP_DESC; } set { MAP_DESC = value; } }
	public string diff_step { get { return MAP_DESC; } set { MAP_DESC = value; } }
	public string infiniteType { get { return MAP_DESC; } set { MAP_DESC = value; } }
	public string m_stageName { get { return MAP_DESC; } set { MAP_DESC = value; } }
	public string RoadType { get { return MAP_DESC; } set { MAP_DESC = value; } }
	public int RaidTicketCount { get { return GRADE; } set { GRADE = value; } }
	public int ReqRaidTicket { get { return GRADE; } set { GRADE = value; } }
	public int GroupID { get { return WAVE_GROUP_INDEX[ARRAY_INDEX]; } set { WAVE_GROUP_INDEX[ARRAY_INDEX] = value; } }
	public int m_MonsterGroup { get { return WAVE_GROUP_INDEX[ARRAY_INDEX]; } set { WAVE_GROUP_INDEX[ARRAY_INDEX] = value; } }
	public int m_iMonsterGroupDBID { get { return WAVE_GROUP_INDEX[ARRAY_INDEX]; } set { WAVE_GROUP_INDEX[ARRAY_INDEX] = value; } }
	public int GroupNum { get { return WAVE_GROUP_INDEX[ARRAY_INDEX]; } set { WAVE_GROUP_INDEX[ARRAY_INDEX] = value; } }
	// a test tower floor's monster level (TestTowerWindow gives it from the floor's row)
	public int AttackPoint { get { return ELITE_STAGE; } set { ELITE_STAGE = value; } }
	public List<string>[] StageStartDialog { get { return MONSTER_NAME; } set { MONSTER_NAME = value; } }
	public List<string>[] StageEndDialog { get { return DROP_LV; } set { DROP_LV = value; } }
	public int[] itemcode { get { return m_stmItemDrop; } set { m_stmItemDrop = value; } }
	public int[] RewardItems { get { return m_stmItemDrop; } set { m_stmItemDrop = value; } }
	public int[] mitList { get { return m_stmItemDrop; } set { m_stmItemDrop = value; } }
	public int m_cStageIndex { get { return m_TowerKind; } set { m_TowerKind = value; } }
}
