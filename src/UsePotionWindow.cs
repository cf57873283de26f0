using UnityEngine;

/// <summary>
/// The potion window of the lobby and the buff panel beside it; both are put away when a battle
/// starts, and the buff panel comes back in the lobby.
/// </summary>
public class UsePotionWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	GameObject m_BuffRoot;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17380);
		NGUI_IDManager.SetButtonEvent(17381, gameObject, "CloseWindow");
		m_BuffRoot = NGUI_IDManager.FindInID<Transform>(17382).gameObject;
		m_BuffRoot.SetActive(false);
	}

	public void OpenBuffWindow()
	{
		m_BuffRoot.SetActive(true);
	}

	public void CloseBuffWindow()
	{
		m_BuffRoot.SetActive(false);
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}
}
