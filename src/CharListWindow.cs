/*
 * Builds the character collection list. UpdateList hides every pooled slot, then fills one slot
 * for each character table entry marked VIP_ALL, reusing hidden slots before creating new ones
 * from a hidden template. It counts the entries whose table state is above zero and shows that
 * count against the total listed as "got / listed". Each redraw sets a 0.1 second delay, after
 * which Update forces the scroll panel and scroll bar to refresh and return to the top.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SocialPlatforms;

public class CharListWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;

	public bool m_isVisible;

	UILabel m_UserHaveCharNumLabel;
	UIPanel m_ScrollPanel;
	UIScrollView m_ScrollCtrl;
	UIGrid m_SlotGrid;
	GameObject m_SlotPrefab;

	bool m_bInit;

	/// <summary>
	/// A billion seconds stands for "no refresh pending"; Update acts only once this value falls
	/// below zero.
	/// </summary>
	float m_ContentsPanelResetDelay = 1000000000.0f;

	List<InnCharListSlot> m_pContentsCardSlotList = new List<InnCharListSlot>();

	public InnCharListSlot m_LastClickCard;

	public void InitGUI()
	{
        if (m_bInit) return;

        m_bInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(9100);

		m_UserHaveCharNumLabel = NGUI_IDManager.FindInID<UILabel>(9102);
		m_ScrollCtrl = NGUI_IDManager.FindInID<UIScrollView>(9104);
		// The scroll view and its panel sit on the same object, ID 9104.
		m_ScrollPanel = NGUI_IDManager.FindInID<UIPanel>(9104);
		m_SlotGrid = NGUI_IDManager.FindInID<UIGrid>(9105);
		m_SlotPrefab = NGUI_IDManager.FindInID<Transform>(9199).gameObject;
		// The template is hidden so that only its copies appear in the grid.
		m_SlotPrefab.SetActive(false);

		NGUI_IDManager.SetButtonEvent(9103, gameObject, "CloseWindow");
		NGUI_IDManager.SetButtonEvent(9110, gameObject, "ClickOpenEqipListWindow");
	}

	public void ClickOpenEqipListWindow()
	{
		Main.st_EquipListWindow.OpenWindow();
	}

	public void OpenWindow()
	{
		UpdateWindow();

		Main.st_googleAnalytics.LogScreen("Collection");

		m_MyPanelManager.BringIn();
		m_isVisible = true;

		Main.st_OptionWindow.ShowTutorialTalk(TutorialType.COLLECTION, false);
    }

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}

	void ClearList()
	{
		for (int i = 0; i < m_pContentsCardSlotList.Count; i++)
		{
			if (m_pContentsCardSlotList[i].m_bActive)
			{
				m_pContentsCardSlotList[i].m_bActive = false;
				m_pContentsCardSlotList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns the first inactive slot in the pool, marked active and shown; if none is free, it
	/// makes a new copy of the template.
	/// </summary>
	InnCharListSlot GetEmptySlot()
	{
		for (int i = 0; i < m_pContentsCardSlotList.Count; i++)
		{
			if (!m_pContentsCardSlotList[i].m_bActive)
			{
				m_pContentsCardSlotList[i].m_bActive = true;
				m_pContentsCardSlotList[i].gameObject.SetActive(true);
				return m_pContentsCardSlotList[i];
			}
		}

		GameObject pObj = NGUITools.AddChild(m_SlotGrid.gameObject, m_SlotPrefab);

		UIPanel pane = pObj.GetComponent<UIPanel>();
		// Any UIPanel on the copy is removed, so the slot has no panel of its own under the scroll
		// panel.
		if(pane)Destroy(pane);

		InnCharListSlot slot = pObj.GetComponent<InnCharListSlot>();

		if (slot != null)
		{
			slot.m_bActive = true;
			slot.gameObject.SetActive(true);
			m_pContentsCardSlotList.Add(slot);
		}
			
		// Returns null if the template has no InnCharListSlot; UpdateList skips null slots.
		return slot;
	}

	public void UpdateList()
	{
		ClearList();

		int nGetNumber = 0;
		int nHaveNumber = 0;

		for (int i = 0; i < Main.st_GameTableManager.m_CHT.Length; i++)
		{
			CharTable cd = Main.st_GameTableManager.m_CHT[i];

			if (cd == null) continue;
			if (cd.m_VIP == (int)VipStateType.VIP_ONLY) continue;
			// Together with the check above, this lists only entries whose m_VIP equals VIP_ALL.
			if (cd.m_VIP != (int)VipStateType.VIP_ALL) continue;

			InnCharListSlot sideSlot = GetEmptySlot();

			if (sideSlot != null)
			{
				sideSlot.gameObject.SetActive(true);

				CharInvenData pData = new CharInvenData();
				pData.m_Index = cd.m_Index;
				pData.m_Unique = 0;
				pData.m_SN = cd.m_SN;
				pData.m_iGrade = cd.m_iGrade;
				pData.m_CurNumber = -1;
				pData.m_pCharTable = cd;

				sideSlot.SetOpenType(InnCharListSlotOpenType.Collection);
				sideSlot.SetData(pData);

				if (pData.m_pCharTable.m_State > 0) nGetNumber++;
				nHaveNumber++;

                // Names the slot by its serial number padded to five digits, so 42 becomes
                // "00042".
                sideSlot.name = sideSlot.gameObject.name = string.Format("{0:00000}", pData.m_pCharTable.m_SN);
			}
		}
		m_UserHaveCharNumLabel.text = string.Format("{0} / {1}", nGetNumber, nHaveNumber);

		m_SlotGrid.repositionNow = true;
        m_ContentsPanelResetDelay = 0.1f;
    }

    void UpdateWindow()
	{
		UpdateList();
	}

	void Update()
	{
		m_ContentsPanelResetDelay -= Time.deltaTime;
		if (m_ContentsPanelResetDelay < 0.0f)
		{
			m_ContentsPanelResetDelay = 1000000000.0f;
			// Assigning a different value first makes the final assignment a real change. The same
			// applies to the scroll value below.
			m_ScrollPanel.alpha = 0.999f;
			m_ScrollPanel.alpha = 1;

			if (m_ScrollCtrl.verticalScrollBar != null) m_ScrollCtrl.verticalScrollBar.scrollValue = 0.01f;
			if (m_ScrollCtrl.verticalScrollBar != null) m_ScrollCtrl.verticalScrollBar.scrollValue = 0;

			m_ScrollCtrl.UpdateScrollbars(true);
			m_ScrollCtrl.UpdatePosition();

			// The scroll value is set to zero again after repositioning, which leaves the list at
			// the top.
			if (m_ScrollCtrl.verticalScrollBar != null) m_ScrollCtrl.verticalScrollBar.scrollValue = 0.0f;
		}
	}
}
