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

	GameObject m_IconRoot;
	GameObject m_IconTemplate;
	List<MapIcon> m_Icons = new List<MapIcon>();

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

		m_IconRoot = NGUI_IDManager.FindInID<Transform>(17255).gameObject;
		m_IconTemplate = NGUI_IDManager.FindInID<Transform>(17299).gameObject;
		m_IconTemplate.SetActive(false);
	}

	public void OpenWindow()
	{
		UpdateWindow();

		Main.st_googleAnalytics.LogScreen("WorldMap");
		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	/// <summary>
	/// One icon per world map row, made from the hidden template the first time and reused after.
	/// </summary>
	void UpdateWindow()
	{
		WorldMapTable[] rows = Main.st_GameTableManager.m_WMT;
		int cnt = 0;
		for (int i = 0; i < rows.Length; i++)
		{
			if (rows[i] == null)
				continue;

			if (cnt >= m_Icons.Count)
			{
				GameObject obj = NGUITools.AddChild(m_IconRoot, m_IconTemplate);
				MapIcon newIcon = obj.GetComponent<MapIcon>();
				if (newIcon == null)
				{
					Destroy(obj);
					return;
				}
				m_Icons.Add(newIcon);
			}

			m_Icons[cnt].gameObject.SetActive(true);
			m_Icons[cnt].SetData(rows[i]);
			cnt++;
		}

		for (int i = cnt; i < m_Icons.Count; i++)
		{
			m_Icons[i].gameObject.SetActive(false);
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
