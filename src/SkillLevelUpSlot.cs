using UnityEngine;

/// <summary>
/// A skill level-up button on the hero card: raises the hero's skill by up to m_LevelUpBtnType
/// levels (1 or 10), as many as the SLU sheet still has costs for. SetData works out how many
/// levels that is, their summed gold, and whether any level is left to buy.
/// </summary>
public class SkillLevelUpSlot : MonoBehaviour
{
	public int		m_LevelUpBtnType = 1;
	public int		m_LevelUpValue;
	public long		m_LevelUpPrice;
	public bool		m_LevelUpEnable;

	public void SetData(CharInvenData invenData)
	{
		m_LevelUpValue	= 0;
		m_LevelUpPrice	= 0;
		m_LevelUpEnable	= false;
		if (invenData == null)
			return;

		// Level L costs the SLU row of SK_LEVEL L, so the top row's level + 1 is the highest
		// skill level.
		int maxLevel = 0;
		SkillLevelUpTable[] rows = Main.st_GameTableManager.m_SLU;
		for (int i = 0; rows != null && i < rows.Length; i++)
		{
			if (rows[i] != null && rows[i].SK_LEVEL + 1 > maxLevel)
				maxLevel = rows[i].SK_LEVEL + 1;
		}

		int curLevel = (int)invenData.m_iSkillLevel;
		m_LevelUpValue	= Mathf.Min(m_LevelUpBtnType, maxLevel - curLevel);
		if (m_LevelUpValue < 0)
			m_LevelUpValue = 0;
		m_LevelUpPrice	= Main.st_GameTableManager.Get_SLU_NeedPrice(curLevel, curLevel + m_LevelUpValue);
		m_LevelUpEnable	= m_LevelUpValue > 0;
	}
}
