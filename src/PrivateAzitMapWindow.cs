using UnityEngine;

/// <summary>
/// The map of the clans' private azits (PrivateAzitIcon); choosing one opens its info window. It
/// keeps the azit battle's state (0 registration, 1 battle) and the clan registered for it, which
/// the icons show. Icon n is widget 17582 + n, one per PAZ row.
/// </summary>
public class PrivateAzitMapWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	public int m_AzitBattleState;
	public int m_AzitBattleUniqueIndex;

	PrivateAzitIcon m_Selected = null;

	const int ICON_ID = 17582;
	PrivateAzitIcon[] m_Icons = new PrivateAzitIcon[8];

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17580);
		NGUI_IDManager.SetButtonEvent(17581, gameObject, "CloseWindow");

		for (int i = 0; i < m_Icons.Length; i++)
		{
			m_Icons[i] = NGUI_IDManager.FindInID<PrivateAzitIcon>(ICON_ID + i);
			NGUI_IDManager.SetButtonEvent(ICON_ID + i, m_Icons[i].gameObject, "ClickBtn");
		}
	}

	/// <summary>
	/// Shows one icon per PAZ row and hides the rest.
	/// </summary>
	public void OpenWindow()
	{
		for (int i = 0; i < m_Icons.Length; i++)
		{
			bool used = i < Main.st_GameTableManager.m_PAZ.Length && Main.st_GameTableManager.m_PAZ[i] != null;
			m_Icons[i].gameObject.SetActive(used);
			if (used)
				m_Icons[i].SetData(Main.st_GameTableManager.m_PAZ[i]);
		}

		Main.st_googleAnalytics.LogScreen("AzitMap");
		Main.st_LobbyWindowManager.ShowGoldPanel(false);
		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	public void SetMapFocus(PrivateAzitIcon sel)
	{
		m_Selected = sel;
		Main.st_PrivateAzitInfoWindow.OpenWindow(m_Selected.m_pPAZ);
	}

	public void CloseWindow()
	{
		Main.st_LobbyWindowManager.ShowGoldPanel(true);
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}
}
