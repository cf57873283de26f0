/*
 * Shows the runes gained by a refine. CreateRefineResultItemList turns a comma-separated list of
 * new per-rune totals into gained amounts, keeps those above zero and sorts them by star.
 * OpenWindow then fills pooled grid slots from that list, and Update runs a one-shot scroll reset
 * shortly after each refill.
 */
using System.Collections.Generic;
using UnityEngine;


public class RuneResultWindow : MonoBehaviour
{
	private GameObject m_WindowObject;
	public bool isClickShow = false;
	private UIPanel m_WindowParentPanel;
	private UIScrollView m_WindowScrollView;
	private UIGrid m_WindowGrid;
	private GameObject m_SlotOrigin;

	private List<RuneSlot2> m_RuneSlotList = new List<RuneSlot2>();
	private List<RuneTable> m_UpdatedRuneTableList = new List<RuneTable>();

	/// <summary>
	/// Countdown to the scroll reset. The large value keeps it idle until UpdateResultList sets
	/// 0.1, and Update restores the large value after firing once.
	/// </summary>
	private float m_fTermWidget = (1000000000);

	bool _isInitialized = false;
	int idCountFrame = 0;
	public void InitGUI()
	{
		if (_isInitialized)
		{
			return;
		}
		_isInitialized = true;

		m_WindowObject = NGUI_IDManager.FindInID<Transform>(18200).gameObject;
		m_WindowScrollView = NGUI_IDManager.FindInID<UIScrollView>(18205);
		m_WindowParentPanel = NGUI_IDManager.FindInID<UIPanel>(18205);
		m_WindowGrid = NGUI_IDManager.FindInID<UIGrid>(18206);
		m_SlotOrigin = NGUI_IDManager.FindInID<Transform>(18299).gameObject;
		m_SlotOrigin.SetActive(false);

		NGUI_IDManager.SetButtonEvent(18203, gameObject, "CloseWindow");
	}

	public void CreateRefineResultItemList(string updatedRets)
	{
		m_UpdatedRuneTableList.Clear();

		if (updatedRets == string.Empty)
		{
			return;
		}

		string[] pieces = updatedRets.Split(',');

		for (int index = 0; index < Main.st_GameTableManager.m_RNT.Length; index++)
		{
			RuneTable tempRNT = Main.st_GameTableManager.m_RNT[index];
			// Overwrites the table's invenCnt with the gain since prevInvenCnt: a previous count
			// of 3 and a new total of 5 give 2, so the rune is listed. The pieces must cover every
			// m_RNT entry.
			tempRNT.invenCnt = int.Parse(pieces[index]) - tempRNT.prevInvenCnt;

			if (tempRNT.invenCnt > 0)
			{
				m_UpdatedRuneTableList.Add(tempRNT);
			}
		}

		m_UpdatedRuneTableList.Sort(ListSort);
	}

	/// <summary>
	/// Orders higher stars first. Equal stars compare as 0, and List.Sort does not keep their
	/// original order.
	/// </summary>
	public int ListSort(RuneTable t1, RuneTable t2)
	{
		if (t1.star < t2.star)
			return 1;
		else if (t1.star > t2.star)
			return -1;

		return 0;
	}

	public void OpenWindow()
	{
		UpdateResultList();

		m_WindowObject.SetActive(true);
		isClickShow = true;
	}

	public void CloseWindow()
	{
		m_WindowObject.SetActive(false);
		isClickShow = false;
	}

	/// <summary>
	/// Hides the slots in use but keeps them in the pool for GetEmptySlot.
	/// </summary>
	void ClearList()
	{
		for (int n = 0; n < m_RuneSlotList.Count; n++)
		{
			if (m_RuneSlotList[n].bInst)
			{
				m_RuneSlotList[n].bInst = false;
				m_RuneSlotList[n].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Reuses the first pooled slot not in use. Otherwise it clones the hidden template under the
	/// grid, removes any UIPanel from the clone and pools it; it returns null if the clone lacks
	/// RuneSlot2, and the caller skips that entry.
	/// </summary>
	RuneSlot2 GetEmptySlot()
	{
		for (int n = 0; n < m_RuneSlotList.Count; n++)
		{
			if (!m_RuneSlotList[n].bInst)
			{
				m_RuneSlotList[n].bInst = true;
				m_RuneSlotList[n].gameObject.SetActive(true);
				return m_RuneSlotList[n];
			}
		}

		GameObject slot = NGUITools.AddChild(m_WindowGrid.gameObject, m_SlotOrigin);
		UIPanel panel = slot.GetComponent<UIPanel>();
		if (panel)
		{
			Destroy(panel);
		}
		RuneSlot2 script = slot.GetComponent<RuneSlot2>();

		if (script != null)
		{
			script.bInst = true;
			script.gameObject.SetActive(true);
			m_RuneSlotList.Add(script);
		}

		return script;
	}

	public void UpdateResultList()
	{
		ClearList();

		for (int n = 0; n < m_UpdatedRuneTableList.Count; n++)
		{
			RuneTable tempRuneTable = m_UpdatedRuneTableList[n];
			if (tempRuneTable == null) continue;

			RuneSlot2 emptySlot = GetEmptySlot();
			if (emptySlot != null)
			{
				emptySlot.gameObject.SetActive(true);
				emptySlot.SetData(tempRuneTable);
			}

		}

		m_WindowGrid.repositionNow = true;

		m_fTermWidget = 0.1f;
	}

	// NGUI 버그때문에 문서에 적힌것처럼 UpdateScrollbars로는 힘들다, 좌표가 틀어지는 경우가 있기 때문에 강제로 패널을 움직여 준다.
	void Update()
	{
		m_fTermWidget -= Time.deltaTime;

		if (m_fTermWidget < 0f)
		{
			m_fTermWidget = (1000000000);

			// Each value is first set to something else and then back, so the panel and scrollbar
			// see a change before the scroll view recomputes and settles at the top.
			m_WindowParentPanel.alpha = 0.999f;
			m_WindowParentPanel.alpha = 1f;

			if (m_WindowScrollView.verticalScrollBar != null)
				m_WindowScrollView.verticalScrollBar.value = 0.01f;
			if (m_WindowScrollView.verticalScrollBar != null)
				m_WindowScrollView.verticalScrollBar.value = 0.0f;

			m_WindowScrollView.UpdateScrollbars(true);
			m_WindowScrollView.UpdatePosition();

			if (m_WindowScrollView.verticalScrollBar != null)
				m_WindowScrollView.verticalScrollBar.value = 0.0f;

		}
	}
}
