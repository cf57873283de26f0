using UnityEngine;

/// <summary>
/// One player's clan registered for a 5-win server battle zone: its server, name and how much of
/// its HP is gone.
/// </summary>
public class Server5WinBattleRegClanListSlot : MonoBehaviour
{
	/// <summary>
	/// Set while the slot is taken from its window's pool.
	/// </summary>
	public bool m_bActive;

	public UILabel m_RankingLabel;
	public UILabel m_ServerLabel;
	public UILabel m_ClanNameLabel;
	public UISlider m_HPGauge;
	public UILabel m_HPPercentLabel;
	public UILabel m_HPLabel;

	ClanData m_ClanData;

	public void SetData(ClanData clan_data, int rank)
	{
		m_ClanData = clan_data;

		m_RankingLabel.text = string.Format("{0}", rank + 1);
		m_ServerLabel.text = string.Format("S{0}", CommonFuctions.GetServerName(clan_data.m_ServerNo));
		m_ClanNameLabel.text = string.Format("{0}", clan_data.m_ClanName);

		// The player's own row is yellow.
		if (clan_data.m_UserIndex == Main.st_UserData.m_UserIndex)
			m_ClanNameLabel.color = new Color32(255, 255, 0, 255);
		else
			m_ClanNameLabel.color = new Color32(255, 255, 255, 255);

		float fLost = 0.0f;
		if ((long)clan_data.m_MaxHP > 0)
			fLost = 1.0f - (float)(long)clan_data.m_CurHP / (float)(long)clan_data.m_MaxHP;

		m_HPGauge.value = fLost;
		m_HPPercentLabel.text = string.Format("{0:N0}%", fLost * 100.0f);
		m_HPLabel.text = string.Format("{0:N0} / {1:N0}", (long)clan_data.m_CurHP, (long)clan_data.m_MaxHP);
	}
}
