using UnityEngine;

/// <summary>
/// One row of the test tower ranking: rank, player, level and damage.
/// </summary>
public class TestTowerRankingSlot : MonoBehaviour
{
	/// <summary>
	/// Set while the slot is taken from its window's pool.
	/// </summary>
	public bool m_isValid;

	public UILabel m_RankLabel;
	public UILabel m_NameLabel;
	public UILabel m_LevelLabel;
	public UILabel m_DamageLabel;

	public void SetData(SimpleRankingData data)
	{
		m_RankLabel.text = string.Format("{0}", data.rank);
		m_NameLabel.text = string.Format("{0}", data.userName);
		m_LevelLabel.text = string.Format("{0}", data.m_Level);
		m_DamageLabel.text = string.Format("{0:N0}", data.score);
	}
}
