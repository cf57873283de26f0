using UnityEngine;

/// <summary>
/// One ranking row: rank, player, clan and score.
/// </summary>
public class SimpleRankingSlot : MonoBehaviour
{
	/// <summary>
	/// Set while the slot is taken from its window's pool.
	/// </summary>
	public bool m_isAct;

	public UILabel m_RankLabel;
	public UILabel m_NameLabel;
	public UILabel m_ClubLabel;
	public UILabel m_ScoreLabel;

	public void SetData(SimpleRankingData data)
	{
		m_RankLabel.text = string.Format("{0}", data.rank);
		m_NameLabel.text = string.Format("{0}", data.userName);
		m_ClubLabel.text = string.Format("{0}", data.clubName);
		m_ScoreLabel.text = string.Format("{0:N0}", data.score);

		// The player's own row is yellow.
		if (data.userName == Main.st_UserData.m_UserInfo.m_Nick)
			m_NameLabel.color = new Color32(255, 255, 0, 255);
		else
			m_NameLabel.color = new Color32(255, 255, 255, 255);
	}

	public bool m_isOpen { get { return m_isAct; } set { m_isAct = value; } }
}
