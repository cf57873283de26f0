/*
 * Shows every character from one summon in a scrolling grid, sorted by ProtoNo. Callers fill
 * m_SummonCharList before calling OpenWindow. Slots are pooled: ClearList hides the used ones, and
 * GetEmptySlot reuses a hidden slot or clones the template into the grid. After a refill, Update
 * waits 0.1 s, then refreshes the scroll panel and scrollbars and leaves the vertical bar at 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SummonAllResultWindow : MonoBehaviour 
{
	GameObject m_pRootObject;
	
	public bool m_isVisible;

	UIPanel		m_ScrollPanel;
	UIScrollView  m_ScrollView;
	UIGrid 	m_Grid;
	GameObject m_ResultSlot;
	
	bool 	m_bInitGUI							= false;

	int m_Level;

	List<InnCharListSlot> 		m_SummonResultSlot	= new List<InnCharListSlot>();

	public List<CharInvenData> m_SummonCharList		= new List<CharInvenData>();

	/// <summary>
	/// A very large value keeps the refresh disarmed; UpdateResultList arms it with 0.1.
	/// </summary>
	float m_fUpdateTimer = 1000000000;

	public void InitGUI()
	{
		if( m_bInitGUI == true )
			return;
		m_bInitGUI 			 = true;

		m_pRootObject 					= NGUI_IDManager.FindInID<Transform>(12500).gameObject;
		m_ScrollView					= NGUI_IDManager.FindInID<UIScrollView>(12505);
		m_ScrollPanel				= NGUI_IDManager.FindInID<UIPanel>(12505);
		m_Grid				= NGUI_IDManager.FindInID<UIGrid>(12506);
		m_ResultSlot		= NGUI_IDManager.FindInID<Transform>(12599).gameObject;
		// The template slot stays hidden and is only used as a source for clones.
		m_ResultSlot.SetActive(false);
		
		NGUI_IDManager.SetButtonEvent(12503, gameObject, "CloseWindow");
	}
	
	public int ListSort(CharInvenData a, CharInvenData b)
	{
		// Sorts by descending ProtoNo, so 3, 9, 5 becomes 9, 5, 3.
		if(a.ProtoNo < b.ProtoNo)
			return 1;
		else if(a.ProtoNo > b.ProtoNo)
			return -1;

		return 0;
	}	
								   
	public void OpenWindow()
	{	
		m_SummonCharList.Sort(ListSort);
		UpdateResultList();
		
		m_pRootObject.SetActive(true);
		
		m_isVisible = true;
	}
	
	public void CloseWindow()
	{	
		m_pRootObject.SetActive(false);
		m_isVisible = false;
	}		

	void ClearList()
	{
		// Slots are hidden and marked free but never destroyed, so later fills reuse them.
		for(int i = 0; i < m_SummonResultSlot.Count; i += 1)
		{
			if(m_SummonResultSlot[i].m_Enable == true)
			{
				m_SummonResultSlot[i].m_Enable = false;
				m_SummonResultSlot[i].gameObject.SetActive(false);
			}
		}		
	}
	
	InnCharListSlot GetEmptySlot()
	{
		for(int i = 0; i < m_SummonResultSlot.Count; i += 1)
		{
			if(m_SummonResultSlot[i].m_Enable == false)
			{
				m_SummonResultSlot[i].m_Enable = true;
				m_SummonResultSlot[i].gameObject.SetActive(true);
				return m_SummonResultSlot[i];
			}
		}

		// With no free slot, the template is cloned under the grid and any UIPanel on the clone is
		// destroyed. A clone without an InnCharListSlot is not pooled, and null is returned.
		GameObject o 	= (GameObject)NGUITools.AddChild(m_Grid.gameObject, m_ResultSlot);
		
		UIPanel tUIPanel = o.GetComponent<UIPanel>();
		if(tUIPanel)
			GameObject.Destroy(tUIPanel);

		InnCharListSlot s 		= (InnCharListSlot)o.GetComponent<InnCharListSlot>();
		if(s != null)
		{
			s.m_Enable 					= true;
			s.gameObject.SetActive(true);
			m_SummonResultSlot.Add(s);
		}

		return s;
	}	
	

	public void UpdateResultList()
	{
		ClearList();

		for(int i = 0; i < m_SummonCharList.Count; i += 1)
		{
			CharInvenData charInvenData = m_SummonCharList[i];

			// Null entries take no slot.
			if(charInvenData == null)
				continue;

			InnCharListSlot s = GetEmptySlot();

			if(s != null)
			{
				s.gameObject.SetActive(true);
				s.SetData(charInvenData);							
			}
		}
				
		m_Grid.repositionNow				= true;
		m_fUpdateTimer					= 0.1f;
	}	
	
	// Update is called once per frame
	void Update () 
	{
		m_fUpdateTimer -= Time.deltaTime;
		
		if(m_fUpdateTimer < 0)
		{
			m_fUpdateTimer = 1000000000f;
			
	        // Changes the panel alpha and the scrollbar value and then sets them back. It then
	        // recomputes the scrollbars and position and finally sets the vertical bar to 0.
	        m_ScrollPanel.alpha 	= 0.999f;
	        m_ScrollPanel.alpha 	= 1f;
	        
	        if (m_ScrollView.verticalScrollBar != null) m_ScrollView.verticalScrollBar.scrollValue 		= 0.01f;
	        if (m_ScrollView.verticalScrollBar != null) m_ScrollView.verticalScrollBar.scrollValue 		= 0f;
			
			m_ScrollView.UpdateScrollbars(true);
			m_ScrollView.UpdatePosition();
			
	        if (m_ScrollView.verticalScrollBar != null) m_ScrollView.verticalScrollBar.scrollValue 		= 0f;
		}
	}	
}
