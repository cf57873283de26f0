using UnityEngine;

/// <summary>
/// The end of a server battle attack: how much of the azit's HP is left, the attack points and
/// the experience gained. OK goes back to the server battle window.
/// </summary>
public class ServerBattleResultWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	UISlider m_HPSlider;
	UILabel m_HPPercentLabel;
	UILabel m_HPLabel;
	UILabel m_ExpLabel;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17500);
		NGUI_IDManager.SetButtonEvent(17501, gameObject, "ClickOKBtn");
		m_HPSlider = NGUI_IDManager.FindInID<UISlider>(17502);
		m_HPPercentLabel = NGUI_IDManager.FindInID<UILabel>(17503);
		m_HPLabel = NGUI_IDManager.FindInID<UILabel>(17504);
		m_ExpLabel = NGUI_IDManager.FindInID<UILabel>(17505);
	}

	/// <summary>
	/// m_nMonsterHP is the HP left, m_nAttackPoint the azit's full HP, m_nAddExperience what the
	/// player gained.
	/// </summary>
	public void OpenWindow(AzitResultInfo pData)
	{
		float left = 0.0f;
		if (pData.m_nAttackPoint > 0)
			left = (float)pData.m_nMonsterHP / (float)pData.m_nAttackPoint;

		m_HPSlider.value = left;
		m_HPPercentLabel.text = string.Format("{0:N0}%", left * 100.0f);
		m_HPLabel.text = string.Format("{0:N0} / {1:N0}", pData.m_nMonsterHP, pData.m_nAttackPoint);
		m_ExpLabel.text = string.Format("{0:N0}", pData.m_nAddExperience);

		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	void ClickOKBtn()
	{
		CloseWindow();

		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
		Main.st_ServerBattleInfoWindow.OpenWindow(Main.st_ServerBattleInfoWindow.m_pCurAZT);
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}
}
