/*
 * Shows the result of an infinity dungeon run: bosses killed and gold earned, taken from an
 * InfinityDungeonBossData. Its single button closes the panel, sets the lobby to LOBBY and reopens
 * the infinity dungeon window, in that order.
 */
using UnityEngine;

public class InfinityDungeonResultWindow : MonoBehaviour 
{
	bool m_isInit = false;
	public bool m_isVisible = false;

	NGUI_MyPanelManager m_PanelManager;

	GameObject m_clear_icon;
	GameObject m_failed_icon;

	UILabel m_bosscoin_label; //num of killed bosses
	UILabel m_gold_label; //num of reward gold

	public void InitGUI()
	{
		if(m_isInit == true)
			return;
		
		m_isInit = true;
		
		m_PanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(7550);
		NGUI_IDManager.SetButtonEvent(7551, 	this.gameObject, "ClickLobbyBtn");

		m_bosscoin_label = NGUI_IDManager.FindInID<UILabel>(7552);
		m_gold_label = NGUI_IDManager.FindInID<UILabel>(7553);

	}
	
	private void ClickLobbyBtn()
	{
		CloseWindow();
		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
		Main.st_InfinityDungeonWindow.OpenWindow();
	}

	/// <summary>
	/// The panel is brought in before the labels are filled; both labels are set in the same call.
	/// </summary>
	public void OpenWindow(InfinityDungeonBossData resData)
	{
		m_isVisible = true;

		m_PanelManager.BringIn();
	

		m_bosscoin_label.text = string.Format("{0}", resData.boss_kill_counter);
		// Gold is shown with digit grouping, e.g. 1500000 as "1,500,000" under an English culture.
		m_gold_label.text = string.Format("{0:N0}", resData.total_gold);
	
	}
	
	public void CloseWindow() 
	{
		m_isVisible = false;
		m_PanelManager.Dismiss();
	}
}
