using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The world map: one MapIcon per world map row; choosing one opens its stage list. It also holds
/// the difficulty buttons (hidden while a stage list is open), the other dungeons' buttons and the
/// elite mark, which the elite dungeon switches.
/// </summary>
public class WorldMapWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	public GameObject m_DiffRoot;
	public GameObject m_EliteEffectObj;
	public GameObject m_OtherDungeonBtnRoot;

	// One icon a region, placed on the map: region n is widget 18500 + n (stages stop at 699).
	const int ICON_ID = 18500;
	const int MAX_MAP = 70;
	MapIcon[] m_Icons = new MapIcon[MAX_MAP];

	MapIcon m_Selected = null;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17250);
		NGUI_IDManager.SetButtonEvent(17251, gameObject, "ClickCloseBtn");

		m_DiffRoot = NGUI_IDManager.FindInID<Transform>(17252).gameObject;
		m_EliteEffectObj = NGUI_IDManager.FindInID<Transform>(17253).gameObject;
		m_OtherDungeonBtnRoot = NGUI_IDManager.FindInID<Transform>(17254).gameObject;
		m_EliteEffectObj.SetActive(false);

		for (int i = 0; i < MAX_MAP; i++)
		{
			m_Icons[i] = NGUI_IDManager.FindInID<MapIcon>(ICON_ID + i);
			NGUI_IDManager.SetButtonEvent(ICON_ID + i, m_Icons[i].gameObject, "ClickBtn");
		}
	}

	public void OpenWindow()
	{
		UpdateWindow();

		Main.st_googleAnalytics.LogScreen("WorldMap");
		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	/// <summary>
	/// Shows the icon of each world map row and hides the icons of regions the table lacks.
	/// </summary>
	void UpdateWindow()
	{
		for (int i = 0; i < MAX_MAP; i++)
		{
			WorldMapTable row = Main.st_GameTableManager.Find_WMT_Table(i);
			m_Icons[i].gameObject.SetActive(row != null);
			if (row != null)
				m_Icons[i].SetData(row);
		}
	}

	/// <summary>
	/// Opens the stage list of the icon chosen.
	/// </summary>
	public void SetMapFocus(MapIcon sel)
	{
		m_Selected = sel;
		Main.st_StageListWindow.OpenWindow(m_Selected.m_pWMT);
	}

	/// <summary>
	/// Forgets the icon chosen (its stage list closed).
	/// </summary>
	public void SetResetFocus()
	{
		m_Selected = null;
	}

	public void ClickCloseBtn()
	{
		CloseWindow();
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}
}
