using UnityEngine;

/// <summary>
/// The end of a 5-win server battle attack: the boss HP left, the attack points gained and the
/// reward. OK goes back to the battle window.
/// </summary>
public class Server5WinBattleResultWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	UISlider m_HPSlider;
	UILabel m_HPPercentLabel;
	UILabel m_HPLabel;
	UILabel m_RewardLabel;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17520);
		NGUI_IDManager.SetButtonEvent(17521, gameObject, "ClickOKBtn");
		m_HPSlider = NGUI_IDManager.FindInID<UISlider>(17522);
		m_HPPercentLabel = NGUI_IDManager.FindInID<UILabel>(17523);
		m_HPLabel = NGUI_IDManager.FindInID<UILabel>(17524);
		m_RewardLabel = NGUI_IDManager.FindInID<UILabel>(17525);
	}

	/// <summary>
	/// m_AcquireAttackPoint is the boss HP left, m_TotalAttackPoint its full HP, m_AttackReward
	/// what the player's attacks earned.
	/// </summary>
	public void OpenWindow(AzitResultInfo pData)
	{
		float left = 0.0f;
		if (pData.m_TotalAttackPoint > 0)
			left = (float)pData.m_AcquireAttackPoint / (float)pData.m_TotalAttackPoint;

		m_HPSlider.value = left;
		m_HPPercentLabel.text = string.Format("{0:N0}%", left * 100.0f);
		m_HPLabel.text = string.Format("{0:N0} / {1:N0}", pData.m_AcquireAttackPoint, pData.m_TotalAttackPoint);
		m_RewardLabel.text = string.Format("{0:N0}", pData.m_AttackReward);

		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	void ClickOKBtn()
	{
		CloseWindow();

		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
		Main.st_Server5WinBattleInfoWindow.OpenWindow(Main.st_Server5WinBattleInfoWindow.m_pCurAZT);
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}
}
