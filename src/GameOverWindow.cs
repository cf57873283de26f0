/*
 * Shows the game-over panel with the gold from a StageClearData. Its retry button only closes the
 * panel, while its lobby button also returns the lobby to its LOBBY state.
 */
using UnityEngine;

public class GameOverWindow : MonoBehaviour 
{
	NGUI_MyPanelManager m_PanelManager;

	UILabel m_TotalGoldLabel;
	UILabel m_GradeLabel;

	bool m_isInit = false;

	public void InitGUI()
	{
		if(m_isInit == true)
			return;
		
		m_isInit = true;
		
		m_PanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(2100);

		NGUI_IDManager.SetButtonEvent(2101, 	this.gameObject, "ClickRetryThisStage");

		NGUI_IDManager.SetButtonEvent(2102, 	this.gameObject, "ClickGoLobby");


		m_TotalGoldLabel = NGUI_IDManager.FindInID<UILabel>(2103);
		m_GradeLabel = NGUI_IDManager.FindInID<UILabel>(2104);

	}
	
	private void ClickGoLobby()
	{
		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
		CloseWindow();
	}

	private void ClickRetryThisStage()
	{
		CloseWindow();
	}

	public void OpenWindow(StageClearData clearData)
	{

		// "N0" adds digit grouping with no decimals, e.g. 12345 shows as "12,345" under an English
		// culture.
		m_TotalGoldLabel.text = string.Format("{0:N0}", clearData.m_dead_gold);

		m_PanelManager.BringIn();
	}
	
	public void CloseWindow() 
	{
		m_PanelManager.Dismiss();
	}
}
