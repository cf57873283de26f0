/*
 * Shows the win or lose result of a Logbridge round. InitGUI looks up the panel, the two result
 * objects and two labels by ID once. OpenWindow chooses the panel and sound from the result and
 * prints both distances. The lobby button closes this window, sets the lobby state and reopens the
 * Logbridge window.
 */
using UnityEngine;


public class LogbridgeResultWindow : MonoBehaviour
{
	private bool					m_bInit = false;
	public bool						m_isVisible = false;
	
	private NGUI_MyPanelManager		m_pMyPanelManager;
	private UnityEngine.GameObject	m_pWinObjectPanel;
	private UnityEngine.GameObject	m_pLoseObjectPanel;
	private UILabel					m_pMyResultLabel;
	private UILabel					m_pFriendResultLabel;
	
	
	public void InitGUI()
	{
		if (m_bInit)
			return;
		
		m_bInit = true;
		
		m_pMyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(7500);
		m_pWinObjectPanel = NGUI_IDManager.FindInID<Transform>(7501).gameObject;
		m_pLoseObjectPanel = NGUI_IDManager.FindInID<Transform>(7502).gameObject;				
		
		NGUI_IDManager.SetButtonEvent(7509, gameObject, "ClickLobbyBtn");
		
		m_pMyResultLabel = NGUI_IDManager.FindInID<UILabel>(7510);
		m_pFriendResultLabel = NGUI_IDManager.FindInID<UILabel>(7511);
	}
	
	/// <summary>
	/// Closes first, then returns to the lobby state, so the Logbridge window reopens over the
	/// lobby.
	/// </summary>
	private void ClickLobbyBtn()
	{
		CloseWindow();
		
		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
		
		Main.st_LogbridgeWindow.OpenWindow();
	}

	/// <summary>
	/// A Result of 1 counts as a win; any other value shows the lose panel and sound. Both
	/// distances are printed without formatting.
	/// </summary>
	public void OpenWindow( LogbridgeWindowData pData)
	{
		m_isVisible = true;
		m_pMyPanelManager.BringIn();
		
		if( pData.Result == 1 )
		{
			Main.st_SFXManager.PlaySound("victory_2", false, 1.0f);
			m_pWinObjectPanel.SetActive(true);
			m_pLoseObjectPanel.SetActive(false);					
		}
		else
		{
			Main.st_SFXManager.PlaySound("stagefail_2", false, 1.0f);
			m_pWinObjectPanel.SetActive(false);
			m_pLoseObjectPanel.SetActive(true);
		}
		
		m_pMyResultLabel.text = string.Format("{0}", pData.myDistance);
		m_pFriendResultLabel.text = string.Format("{0}", pData.targetDistance);                
	}
	
	public void CloseWindow()
	{
		m_isVisible = false;				
		m_pMyPanelManager.Dismiss();
	}     
}
