using UnityEngine;

/// <summary>
/// The map of the clans' private azits (PrivateAzitIcon); choosing one opens its info window. It
/// keeps the azit battle's state (0 registration, 1 battle) and the clan registered for it, which
/// the icons show.
/// </summary>
public class PrivateAzitMapWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	public int m_AzitBattleState;
	public int m_AzitBattleUniqueIndex;

	PrivateAzitIcon m_Selected = null;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17580);
		NGUI_IDManager.SetButtonEvent(17581, gameObject, "CloseWindow");
	}

	public void SetMapFocus(PrivateAzitIcon sel)
	{
		m_Selected = sel;
		Main.st_PrivateAzitInfoWindow.OpenWindow(m_Selected.m_pPAZ);
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}
}
