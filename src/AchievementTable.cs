/// <summary>
/// Achievement row (ACV sheet): one mission with its per-language texts. CurCnt and RewardCnt are the
/// user's progress and claimed steps, loaded from the server.
/// </summary>
public class AchievementTable
{
	public int INDEX;
	public int ACV_GROUP_INDEX;
	public int MISSION_SORT;
	public string[] MISSION_CONTENTS = new string[4];

	public int CurCnt;
	public int RewardCnt;
	// ruby reward shown on the slot
	public int iQuestReward;

	public int Index { get { return INDEX; } set { INDEX = value; } }
	public int iQuestDegree { get { return MISSION_SORT; } set { MISSION_SORT = value; } }
	public int GoalCnt { get { return ACV_GROUP_INDEX; } set { ACV_GROUP_INDEX = value; } }
	public int iMaxExp { get { return ACV_GROUP_INDEX; } set { ACV_GROUP_INDEX = value; } }
	public int iCurExp { get { return CurCnt; } set { CurCnt = value; } }
	public int iCurReward { get { return RewardCnt; } set { RewardCnt = value; } }
	public string[] szQuestName { get { return MISSION_CONTENTS; } set { MISSION_CONTENTS = value; } }
}
