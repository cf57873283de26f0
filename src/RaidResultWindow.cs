/*
 * Shows one raid's result each time OpenWindow is called: the jewel text and, if the data names a
 * weapon row that exists, that weapon in its slot. InitGUI must run first, because OpenWindow uses
 * the label, slot and panel that InitGUI looks up. OK closes the window, sets the lobby state and
 * opens Main.st_DefenseTownWindow.
 */
using UnityEngine;

/// <summary>
/// The end of a raid: the rubies won and the special weapon won, if any. OK goes back to the raid
/// window.
/// </summary>
public class RaidResultWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	UILabel m_JewelLabel;
	SpecialWeaponSlot m_WeaponSlot;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17480);
		NGUI_IDManager.SetButtonEvent(17481, gameObject, "ClickOKBtn");
		m_JewelLabel = NGUI_IDManager.FindInID<UILabel>(17482);
		m_WeaponSlot = NGUI_IDManager.FindInID<SpecialWeaponSlot>(17483);
	}

	public void OpenWindow(DefenseTowerBossData pData)
	{
		m_JewelLabel.text = string.Format(ErrorList.GetErrorText(222), pData.m_GetJewel);

		// An index of -1 skips the lookup. The slot is also hidden when the lookup gives null.
		SpecialWeaponTable weapon = null;
		if (pData.m_SpeListIndex != -1)
			weapon = Main.st_GameTableManager.Find_SWT_Table(pData.m_SpeListIndex);

		if (weapon != null)
		{
			m_WeaponSlot.gameObject.SetActive(true);
			m_WeaponSlot.SetData(weapon);
		}
		else
		{
			m_WeaponSlot.gameObject.SetActive(false);
		}

		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	void ClickOKBtn()
	{
		CloseWindow();

		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
		Main.st_DefenseTownWindow.OpenWindow();
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}
}
