/*
 * Shows the material inventory as a pooled list of slots inside a scroll view, with a fill bar and
 * a count label for capacity. InitGUI must run before anything else: it looks up every widget by
 * numeric ID and binds buttons to methods by name, and every other method uses those references.
 * OpenWindow rebuilds the list from the material table and then slides the panel in. UpdateWindow
 * also arms a short timer, which Update uses about 0.1 seconds later to redraw the panel and reset
 * scrolling.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialInvenWindow : MonoBehaviour
{
	NGUI_MyPanelManager	m_PanelManager	= null;

	public	bool			m_isVisible		= false;

	private UIPanel				m_PanelObj;
	private UIScrollView			m_ScrollView;
	private UIGrid					m_Grid;
	private GameObject				m_Blank;

	private bool						m_InitGUI       = false;
	private List<MaterialInvenSlot>		m_SlotList		= new List<MaterialInvenSlot>();
	/// <summary>
	/// Countdown for the delayed redraw in Update. The huge starting value keeps it idle until
	/// UpdateWindow sets it to 0.1.
	/// </summary>
	float								m_fSetDataWaitTime		= 1000000000.0f;

	private UISlider m_CapacitySlider;
	private UILabel m_OpenCapacityLabel;

	public	void InitGUI()
	{
		if (m_InitGUI) return;

		m_InitGUI = true;

		m_PanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(3300);
		m_ScrollView = NGUI_IDManager.FindInID<UIScrollView>(3305);
		m_PanelObj = NGUI_IDManager.FindInID<UIPanel>(3305);
		m_Grid = NGUI_IDManager.FindInID<UIGrid>(3306);
		m_Blank = NGUI_IDManager.FindInID<Transform>(3399).gameObject;
		m_Blank.SetActive(false);

		NGUI_IDManager.SetButtonEvent(3302, gameObject, "ClickRefineBtn");
		NGUI_IDManager.SetButtonEvent(3304,	gameObject,	"CloseWindow");

		m_CapacitySlider = NGUI_IDManager.FindInID<UISlider>(3307);
		m_OpenCapacityLabel = NGUI_IDManager.FindInID<UILabel>(3308);
		NGUI_IDManager.SetButtonEvent(3309, gameObject,	"IncreaseCapacityBtn");
	}

	void IncreaseCapacityBtn()
	{
	}

	void UpdateCapacityUI()
	{
		int curCapacity = Main.st_MaterialItemManager.GetTotalMITCnt();
		int maxCapacity = Main.st_MaterialItemManager.GetMaxMITCnt();

		// Fill fraction: 30 of 120 items gives 0.25, and the label reads "30 / 120".
		m_CapacitySlider.value = (float)curCapacity / (float)maxCapacity;
		m_OpenCapacityLabel.text = string.Format("{0} / {1}", curCapacity, maxCapacity);
	}

	void ClickRefineBtn()
	{
		if( Main.st_MaterialItemManager.GetiEmptySpace() <= 0)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(142));
			return;
		}
	}

	public void OpenWindow()
	{
		UpdateWindow();
		m_PanelManager.BringIn();

		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_PanelManager.Dismiss();
		m_isVisible = false;
	}

	/// <summary>
	/// Hides each slot in use and marks it free, but keeps the objects in m_SlotList so
	/// GetEmptySlot can reuse them.
	/// </summary>
	void ClearList()
	{
		for(int i = 0; i < m_SlotList.Count; ++i )
		{
			if( m_SlotList[i].m_bUse == true )
			{
				m_SlotList[i].m_bUse = false;
				m_SlotList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hands out the first free pooled slot. When none is free, it clones the hidden m_Blank
	/// template under the grid and adds the clone to the pool.
	/// </summary>
	MaterialInvenSlot GetEmptySlot()
	{
		for(int i = 0; i < m_SlotList.Count; ++i )
		{
			if( m_SlotList[i].m_bUse == false )
			{
				m_SlotList[i].m_bUse = true;
				m_SlotList[i].gameObject.SetActive(true);
				return m_SlotList[i];
			}
		}

		GameObject newObj = NGUITools.AddChild(m_Grid.gameObject, m_Blank);

		UIPanel uiPanel = newObj.GetComponent<UIPanel>();
		// Removes any UIPanel copied from the template so the clone's widgets are drawn by the
		// scroll view's panel rather than one of their own.
		if(uiPanel) Destroy(uiPanel);
		
		MaterialInvenSlot emptySlot = newObj.GetComponent<MaterialInvenSlot>();

		// If the template has no MaterialInvenSlot, null is returned and the clone stays
		// untracked.
		if( emptySlot != null )
		{
			emptySlot.m_bUse = true;
			emptySlot.gameObject.SetActive(true);
			m_SlotList.Add(emptySlot);
		}
		return emptySlot;
	}

	public void UpdateWindow()
	{
		// Without the material table, nothing is rebuilt and the redraw timer is not armed.
		if(Main.st_GameTableManager.m_MIT == null) return;

		UpdateCapacityUI();
		ClearList();

		for(int i = 0; i < Main.st_GameTableManager.m_MIT.Length; ++i)
		{
			MaterialItemTable tItem = Main.st_GameTableManager.m_MIT[i];
			if(tItem == null) continue;
			// Only entries with a positive count get a slot.
			if(tItem.cnt <= 0) continue;

			MaterialInvenSlot emptySlot = GetEmptySlot();

			if(emptySlot != null)
			{
				emptySlot.gameObject.SetActive(true);
				emptySlot.SetData(tItem, MaterialInvenSlotOpenType.Inven);
			}
		}

		m_Grid.hideInactive = true;//gird 재배열

		m_fSetDataWaitTime = 0.1f;
	}


	void Update()
	{
		m_fSetDataWaitTime -= Time.deltaTime;

		if(m_fSetDataWaitTime < 0)
		{
			m_fSetDataWaitTime = 1000000000.0f;
			
			// Setting alpha away from 1 and back makes the panel refresh its widgets after the
			// slot changes.
			m_PanelObj.alpha = 0.999f;
			m_PanelObj.alpha = 1f;

			// Nudging the bar to 0.01 before 0 makes the value actually change, so the view moves
			// to the start even if the bar already read 0.
			if(m_ScrollView.verticalScrollBar != null)
				m_ScrollView.verticalScrollBar.value = 0.01f;

			if(m_ScrollView.verticalScrollBar != null)
				m_ScrollView.verticalScrollBar.value = 0.0f;

			// After the bounds and position are recalculated, the bar is set to 0 once more so the
			// recalculation leaves the list at the start.
			m_ScrollView.UpdateScrollbars(true);
			m_ScrollView.UpdatePosition();

			if(m_ScrollView.verticalScrollBar != null)
				m_ScrollView.verticalScrollBar.value = 0.0f;
		}
	}
}
