using UnityEngine;

/// <summary>
/// A window showing a game tip; the back key closes it.
/// </summary>
public class TipWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17360);
		NGUI_IDManager.SetButtonEvent(17361, gameObject, "CloseWindow");
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}
}
