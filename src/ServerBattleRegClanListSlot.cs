using UnityEngine;

/// <summary>
/// One clan registered for a server battle azit: its server, name, manager, members and how much
/// of its castle HP is gone.
/// </summary>
public class ServerBattleRegClanListSlot : MonoBehaviour
{
	/// <summary>
	/// Set while the slot is taken from its window's pool.
	/// </summary>
	public bool m_bIsEmpty;

	public UILabel m_RankingLabel;
	public UILabel m_ServerLabel;
	public UILabel m_ClanNameLabel;
	public UILabel m_ClanMasterNickName;
	public UILabel m_ClanMemberCntLabel;
	public UISlider m_ConquerGauge;
	public UILabel m_ConquerPercentLabel;
	public UILabel m_LeftHPLabel;

	ClanData m_ClanData;

	public void SetData(ClanData clan_data, int rank)
	{
		m_ClanData = clan_data;

		m_RankingLabel.text = string.Format("{0}", rank + 1);
		m_ServerLabel.text = string.Format("S{0}", clan_data.m_nServerNumber);
		m_ClanNameLabel.text = string.Format("{0}", clan_data.m_szGuildName);

		// The player's own clan is yellow.
		if (clan_data.m_nGuildIndex == Main.st_UserData.m_UserInfo.m_nGuildIndex)
			m_ClanNameLabel.color = new Color32(255, 255, 0, 255);
		else
			m_ClanNameLabel.color = new Color32(255, 255, 255, 255);

		m_ClanMasterNickName.text = string.Format("{0}", clan_data.m_szManagerName);
		m_ClanMemberCntLabel.text = string.Format("{0}", clan_data.m_nCurMemberCount);

		float fConquer = 0.0f;
		if (clan_data.m_MaxCastleSiegeHP > 0)
			fConquer = 1.0f - (float)clan_data.m_LeftCastleSiegeHP / (float)clan_data.m_MaxCastleSiegeHP;

		m_ConquerGauge.value = fConquer;
		m_ConquerPercentLabel.text = string.Format("{0:N0}%", fConquer * 100.0f);
		m_LeftHPLabel.text = string.Format("{0:N0} / {1:N0}", clan_data.m_LeftCastleSiegeHP, clan_data.m_MaxCastleSiegeHP);
	}
}
