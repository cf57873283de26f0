using UnityEngine;

/// <summary>
/// Pauses a battle (the back key during a stage): time stands still until the player goes on, or
/// gives the battle up as lost.
/// </summary>
public class PauseWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17320);
		NGUI_IDManager.SetButtonEvent(17321, gameObject, "CloseWindow");
	}

	public void OpenWindow()
	{
		Time.timeScale = 0.0f;

		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	/// <summary>
	/// The battle goes on at the speed chosen in the battle UI.
	/// </summary>
	public void CloseWindow()
	{
		Time.timeScale = Main.st_StageWindowManager.m_CurBoostTimeScale;

		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}
}
