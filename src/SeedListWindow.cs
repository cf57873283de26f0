/*
 * Lists every material table entry whose kind is 1 and whose count is above zero as slots in a
 * scrollable grid. InitGUI must run first: it finds the widgets by numeric ID, hides the slot
 * template and wires the close button. OpenWindow rebuilds the list and then shows the main box.
 * UpdateList releases every pooled slot and then claims one per entry through GetEmptySlot, which
 * clones the template only when no released slot is left. Each rebuild arms a short timer, and
 * when it runs out Update refreshes the panel and scroll view.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeedListWindow : MonoBehaviour
{
	//오브젝트 모음
	GameObject m_ObjectMainBox;
	public bool m_bActivShpWindow = false;
	UIPanel m_Panel;
	UIScrollView m_ScrollView;
	UIGrid m_Grid;
	GameObject m_FrefObjectMITInvenSlot;
	//슬롯
	List<MaterialInvenSlot> m_MaterialSlotList = new List<MaterialInvenSlot>();
	/// <summary>
	/// Makes InitGUI idempotent; repeated calls keep the widgets found on the first call.
	/// </summary>
	bool m_InitedGUI = false;
	/// <summary>
	/// A huge value means no refresh is pending. UpdateList sets it to 0.1 so that Update does a
	/// single refresh about a tenth of a second later.
	/// </summary>
	float m_UpdateTimer = 1000000000.0f;


	public void InitGUI()
	{
		if (m_InitedGUI)
		{
			return;
		}
		m_InitedGUI = true;

		m_ObjectMainBox 	= NGUI_IDManager.FindInID<Transform>(3400).gameObject;
		m_ScrollView 		= NGUI_IDManager.FindInID<UIScrollView>(3405);
		m_Panel 			= NGUI_IDManager.FindInID<UIPanel>(3405);
		m_Grid 				= NGUI_IDManager.FindInID<UIGrid>(3406);
		m_FrefObjectMITInvenSlot = NGUI_IDManager.FindInID<Transform>(3499).gameObject;
		// The template is only cloned, so it stays hidden and never shows as a list entry itself.
		m_FrefObjectMITInvenSlot.SetActive(false);
		NGUI_IDManager.SetButtonEvent(3407,this.gameObject,"CloseWindow");
	}

	/// <summary>
	/// Comparer for List.Sort that orders entries by ascending m_Grade. Equal grades return 0, and
	/// because List.Sort is unstable their relative order is not kept.
	/// </summary>
	public int ListSort(MaterialItemTable x, MaterialItemTable y)
	{
		if(x.m_Grade < y.m_Grade)
		{
			return -1;
		}
		else if(x.m_Grade > y.m_Grade)
		{
			return 1;
		}
		else
			return 0;
	}
	

	public void OpenWindow()
	{
		UpdateList();
		m_ObjectMainBox.SetActive(true);
		m_bActivShpWindow = true;
	}

	public void CloseWindow()
	{
		m_ObjectMainBox.SetActive(false);
		m_bActivShpWindow = false;
	}

	/// <summary>
	/// Slots are deactivated and marked free, not destroyed, so the pool only grows.
	/// </summary>
	void ClearList()
	{
		for(int i=0; i<m_MaterialSlotList.Count; i++)
		{
			if(m_MaterialSlotList[i].m_bUsing)
			{
				m_MaterialSlotList[i].m_bUsing = false;
				m_MaterialSlotList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Takes the first free pooled slot and marks it active and in use. When none is free it clones
	/// the template into the grid and adds the clone to the pool.
	/// </summary>
	MaterialInvenSlot GetEmptySlot()
	{
		for(int i=0; i<m_MaterialSlotList.Count; i++)
		{
			if(m_MaterialSlotList[i].m_bUsing == false)
			{
				m_MaterialSlotList[i].m_bUsing = true;
				m_MaterialSlotList[i].gameObject.SetActive(true);
				return m_MaterialSlotList[i];
			}
		}
		
		GameObject NewObject = NGUITools.AddChild(m_Grid.gameObject, m_FrefObjectMITInvenSlot) as GameObject;
		
		UIPanel tempPanel = NewObject.GetComponent<UIPanel>();
		if (tempPanel)
		{
			// Removes any UIPanel copied from the template so the clone carries no panel of its
			// own.
			Object.Destroy(tempPanel);
		}
		
		MaterialInvenSlot tempSlot = NewObject.GetComponent<MaterialInvenSlot>();
		// If the template has no MaterialInvenSlot this returns null and nothing joins the pool.
		// UpdateList skips the entry in that case.
		if(tempSlot != null)
		{
			tempSlot.m_bUsing = true;
			tempSlot.gameObject.SetActive(true);
			m_MaterialSlotList.Add(tempSlot);
		}
		
		return tempSlot;
	}

	public void UpdateList()
	{
		ClearList();

		//아이템들을 로드해 놓는다.
		for (int i=0; i<Main.st_GameTableManager.m_MIT.Length; i++)
		{
			MaterialItemTable data = Main.st_GameTableManager.m_MIT[i];
			if(data == null)
				continue;
			if(data.m_Kind != 1)
				continue;
			if(data.m_Cnt <= 0)
				continue;

			MaterialInvenSlot emptySlot = GetEmptySlot();
			if(emptySlot != null)
			{
				emptySlot.gameObject.SetActive(true);
				emptySlot.SetData(data,MaterialInvenSlotOpenType.SeedList);
			}
		}

		// The grid lays out the new slot set, and the timer schedules the deferred scroll refresh
		// in Update.
		m_Grid.repositionNow = true;
		m_UpdateTimer = 0.1f;
	}

	void Update ()
	{
		m_UpdateTimer -= Time.deltaTime;
		if(m_UpdateTimer < 0.0f)
		{
			// Resetting to the huge value disarms the timer, so this block runs once per
			// UpdateList.
			m_UpdateTimer = 1000000000.0f;
			// Changing alpha and then setting it back leaves the panel fully opaque but still
			// registers a change.
			m_Panel.alpha = 0.999f;
			m_Panel.alpha = 1.0f;

			// Setting the scrollbar to 0.01 first means the later assignment of 0 is a real change
			// in value, which leaves the list scrolled to its start.
			if(m_ScrollView.horizontalScrollBar != null)
				m_ScrollView.horizontalScrollBar.value = 0.01f;
			if(m_ScrollView.horizontalScrollBar != null)
				m_ScrollView.horizontalScrollBar.value = 0.0f;
			
			m_ScrollView.UpdateScrollbars(true);
			m_ScrollView.UpdatePosition();

			if(m_ScrollView.horizontalScrollBar != null)
				m_ScrollView.horizontalScrollBar.value = 0.0f;
		}
	}
}
