/*
 * Shows a collection list of every mix-table item, with a count of acquired items over the total.
 * Slot objects are pooled: ClearList hides them all and GetEmptySlot reuses a hidden one or clones
 * a template under the grid. UpdateList fills the slots, names each with a sort key for the grid,
 * and schedules a one-off refresh that Update runs 0.1 s later to redraw the panel and reset the
 * scrollbar.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipListWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MainWindow;
	public bool m_isVisible;

	UILabel m_CountLabel;

	UIPanel m_Panel;
	UIScrollView m_ScrollView;

	UIGrid m_Grid;
	GameObject m_originalSlot;

	List<EquipAlbumSlot> m_SlotList = new List<EquipAlbumSlot>();

	bool clicked = false;

	public void InitGUI()
	{
		// The flag makes InitGUI run once, so repeated calls do not re-bind widgets or the close
		// button.
		if (clicked)
			return;
		clicked = true;
		m_MainWindow = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(9900);

		m_CountLabel = NGUI_IDManager.FindInID<UILabel>(9902);

		m_ScrollView = NGUI_IDManager.FindInID<UIScrollView>(9904);
		// Scroll view and panel are read from the same object id.
		m_Panel = NGUI_IDManager.FindInID<UIPanel>(9904);

		m_Grid = NGUI_IDManager.FindInID<UIGrid>(9905);
		m_originalSlot = NGUI_IDManager.FindInID<Transform>(9999).gameObject;

		m_originalSlot.SetActive(false);

		NGUI_IDManager.SetButtonEvent(9903, gameObject, "CloseWindow");
	}

	public void OpenWindow()
	{
		UpdateWindow();
		Main.st_googleAnalytics.LogScreen("Collection");
		m_MainWindow.BringIn();
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		Main.st_EquipAlbumInfoWindow.CloseWindow();
		m_MainWindow.Dismiss();
		m_isVisible = false;
	}

	void ClearList()
	{
		for (int i = 0; i < m_SlotList.Count; i++)
		{
			if (m_SlotList[i].m_bOpen)
			{
				m_SlotList[i].m_bOpen = false;
				m_SlotList[i].gameObject.SetActive(false);
			}
		}
	}

	EquipAlbumSlot GetEmptySlot()
	{
		for (int i = 0; i < m_SlotList.Count; i++)
		{
			if (!m_SlotList[i].m_bOpen)
			{
				m_SlotList[i].m_bOpen = true;
				m_SlotList[i].gameObject.SetActive(true);
				return m_SlotList[i];
			}
		}

		// The clone's own UIPanel is destroyed, so the slot is drawn by the grid's panel.
		GameObject slotObject = NGUITools.AddChild(m_Grid.gameObject, m_originalSlot);
		UIPanel slotPanel = slotObject.GetComponent<UIPanel>();

		if (slotPanel)
			Destroy(slotPanel);

		EquipAlbumSlot slot = slotObject.GetComponent<EquipAlbumSlot>();

		if (slot != null)
		{
			slot.m_bOpen = true;
			slot.gameObject.SetActive(true);
			m_SlotList.Add(slot);
		}

		return slot;
	}

	public void UpdateList()
	{
		ClearList();

		int iAccquired = 0;
		int iCount = 0;

		//Add List
		for (int i = 0; i < Main.st_GameTableManager.m_MIX.Length; i++)
		{
			MaterialMixTable pMIX = Main.st_GameTableManager.m_MIX[i];

			if (pMIX == null)
				continue;

			EquipAlbumSlot goSlot = GetEmptySlot();

			if (goSlot != null)
			{
				goSlot.gameObject.SetActive(true);

				goSlot.SetData(pMIX, EqipSlotOpenType.EquipAlbum, ArmyType.Knight, -1);

				// Lower levels and weapons get smaller names, and the zero padding makes name
				// order match numeric order: a level 7 weapon has sortNum 1000 and name "98999"; a
				// level 1 non-weapon has 600 and "99399".
				int sortNum = (7 - pMIX.iLevel) * 100;

				if (pMIX.iType == 5) // weapon
					sortNum += 1000;

				goSlot.name = string.Format("{0:00000}", (99999 - sortNum));
				
				// Only the first flag of m_bAccquired counts toward the acquired total.
				if (pMIX.m_bAccquired[0])
					iAccquired++;

				++iCount;
			}
		}

		m_CountLabel.text = string.Format("{0} / {1}", iAccquired, iCount);

		m_Grid.sorted = true;
		NeedUpdate = 0.1f;
	}

	void UpdateWindow()
	{
		UpdateList();
	}

	/// <summary>
	/// A huge value means no refresh is pending; UpdateList sets it to 0.1 so Update refreshes
	/// after about 0.1 s.
	/// </summary>
	float NeedUpdate = 1000000000;
	private void Update()
	{
		NeedUpdate -= Time.deltaTime;
		if (NeedUpdate < 0)
		{
			NeedUpdate = 1000000000;
			// Changing alpha and back, and moving the scrollbar away from 0 and back, makes the
			// panel and scroll view redraw and recompute their positions.
			m_Panel.alpha = 0.999f;
			m_Panel.alpha = 1;
			if (m_ScrollView.verticalScrollBar != null)
			m_ScrollView.verticalScrollBar.value = 0.01f;
			if (m_ScrollView.verticalScrollBar != null)
			m_ScrollView.verticalScrollBar.value = 0;
			m_ScrollView.UpdateScrollbars(true);
			m_ScrollView.UpdatePosition();
			if (m_ScrollView.verticalScrollBar != null)
			m_ScrollView.verticalScrollBar.value = 0;
		}
	}
}
