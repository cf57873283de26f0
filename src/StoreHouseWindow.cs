/*
 * Shows the heroes whose inventory state is STORAGE in a scrolling grid, filtered by class and
 * sorted by level or grade, with the selected hero's card beside it. InitGUI must run once before
 * OpenWindow, because it looks up the widgets by numeric ID and binds each button to a method name
 * on this object. Every sort or filter button sets its mode, raises m_ClickSortBtn and calls
 * UpdateCharList, which rebuilds the grid from a pool of slots and selects the first entry when
 * that flag is set. After the first rebuild, Update waits briefly and then forces the panel and
 * scrollbar to refresh at the top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreHouseWindow : MonoBehaviour
{
	private bool m_isInit;

	private NGUI_MyPanelManager m_windowManager;

	public bool m_isVisible;

	private UIPanel m_Panel;

	private UIScrollView m_ScrollView;

	private UIGrid m_Grid;

	private GameObject m_prfCharListSlot;

	public CharCardInfoSlot m_CharCardInfoSlot;

	private INNWindowManagerSortingType m_SortingType;

	private INNWindowManagerFilterType m_FilterType;

	/// <summary>
	/// When true, the next UpdateCharList auto-clicks the first listed hero and clears the flag; an
	/// empty list leaves it set.
	/// </summary>
	public bool m_isChangeData;

	public bool m_ClickSortBtn;

	private CharInvenData m_SelectCharInvenData;

	/// <summary>
	/// Pool of created slots; it only grows, and unused entries are hidden and flagged m_InUse
	/// false instead of being destroyed.
	/// </summary>
	private List<InnCharListSlot> m_CharListSlot = new List<InnCharListSlot>();

	public int m_CurSelectedCharUniqueIndex = -1;

	/// <summary>
	/// Countdown in seconds read by Update; 1E+09 keeps it idle until the first rebuild sets 0.1.
	/// </summary>
	private float m_delayUpdateListChar = 1E+09f;

	/// <summary>
	/// True makes both comparers put higher values first, e.g. level sums 15 before 12.
	/// </summary>
	private bool m_SortUp = true;

	private bool m_FirstClickSort = true;

	private void Start()
	{
	}

	public void InitGUI()
	{
		// Guard so that repeated calls do not bind the button events a second time.
		if (this.m_isInit)
		{
			return;
		}
		this.m_isInit = true;
		this.m_windowManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(11300);
		NGUI_IDManager.SetButtonEvent(11302, base.gameObject, "CloseWindow");
		this.m_ScrollView = NGUI_IDManager.FindInID<UIScrollView>(11305);
		this.m_Panel = NGUI_IDManager.FindInID<UIPanel>(11305);
		this.m_Grid = NGUI_IDManager.FindInID<UIGrid>(11306);
		this.m_prfCharListSlot = NGUI_IDManager.FindInID<Transform>(11399).gameObject;
		// The template stays hidden; clones made from it are activated in GetEmptySlot.
		this.m_prfCharListSlot.SetActive(false);
		NGUI_IDManager.SetButtonEvent(11307, base.gameObject, "ClickSortLevel");
		NGUI_IDManager.SetButtonEvent(11308, base.gameObject, "ClickSortGrade");
		NGUI_IDManager.SetButtonEvent(11320, base.gameObject, "ClickSortAll");
		NGUI_IDManager.SetButtonEvent(11321, base.gameObject, "ClickSortKnight");
		NGUI_IDManager.SetButtonEvent(11322, base.gameObject, "ClickSortArcher");
		NGUI_IDManager.SetButtonEvent(11323, base.gameObject, "ClickSortMagician");
		NGUI_IDManager.SetButtonEvent(11324, base.gameObject, "ClickSortHealer");
		NGUI_IDManager.SetButtonEvent(11326, base.gameObject, "ClickSellHero");
		NGUI_IDManager.SetButtonEvent(11327, base.gameObject, "ClickSortUp");
		NGUI_IDManager.SetButtonEvent(11328, base.gameObject, "ClickSortDown");
		NGUI_IDManager.SetButtonEvent(11329, base.gameObject, "ClickAddInvenSlot");
		this.m_CharCardInfoSlot = NGUI_IDManager.FindInID<CharCardInfoSlot>(11309);
	}

	private void ClickSortUp()
	{
		this.m_SortUp = true;
		this.m_ClickSortBtn = true;
		this.UpdateCharList();
	}

	private void ClickSortDown()
	{
		this.m_SortUp = false;
		this.m_ClickSortBtn = true;
		this.UpdateCharList();
	}

	private void ClickSortLevel()
	{
		this.m_SortingType = INNWindowManagerSortingType.Level;
		this.m_ClickSortBtn = true;
		this.UpdateCharList();
	}

	private void ClickSortGrade()
	{
		this.m_SortingType = INNWindowManagerSortingType.Grade;
		this.m_ClickSortBtn = true;
		this.UpdateCharList();
	}

	private void ClickSortAll()
	{
		this.m_FilterType = INNWindowManagerFilterType.All;
		this.m_ClickSortBtn = true;
		this.UpdateCharList();
	}

	private void ClickSortKnight()
	{
		this.m_FilterType = INNWindowManagerFilterType.Knight;
		this.m_ClickSortBtn = true;
		this.UpdateCharList();
	}

	private void ClickSortArcher()
	{
		this.m_FilterType = INNWindowManagerFilterType.Archer;
		this.m_ClickSortBtn = true;
		this.UpdateCharList();
	}

	private void ClickSortMagician()
	{
		this.m_FilterType = INNWindowManagerFilterType.Magician;
		this.m_ClickSortBtn = true;
		this.UpdateCharList();
	}

	private void ClickSortHealer()
	{
		this.m_FilterType = INNWindowManagerFilterType.Healer;
		this.m_ClickSortBtn = true;
		this.UpdateCharList();
	}

	/// <summary>
	/// Reapplies the stored selection, for example after that hero's data has changed.
	/// </summary>
	public void UpdateCharInfo()
	{
		this.m_CharCardInfoSlot.SetData(this.m_SelectCharInvenData);
	}

	public void UpdateCharInfo(CharInvenData charData)
	{
		this.m_SelectCharInvenData = charData;
		this.m_CharCardInfoSlot.SetData(charData);
	}

	public void UnFocusAllSlot()
	{
		for (int j = 0; j < this.m_CharListSlot.Count; j++)
		{
			if (this.m_CharListSlot[j].m_InUse)
			{
				this.m_CharListSlot[j].m_FocusSprite.SetActive(false);
			}
		}
	}

	public void OpenWindow()
	{
		// Raising the flag makes the rebuild below auto-select the first hero in the new list.
		this.m_ClickSortBtn = true;
		this.m_CurSelectedCharUniqueIndex = -1;
		// Passing null clears both the stored selection and the info card.
		this.UpdateCharInfo(null);
		this.UnFocusAllSlot();
		this.UpdateCharList();
		Main.st_googleAnalytics.LogScreen("Inn");
		this.m_windowManager.BringIn();
		this.m_isVisible = true;
		Main.st_OptionWindow.ShowTutorialTalk(TutorialType.INN, false);
	}

	public void CloseWindow()
	{
		this.m_CharCardInfoSlot.CloseWindow();
		// Persists the option window's auto-toggle string under the name "AutoToggle" before the
		// window is dismissed.
		Main.st_FileIO.writeStringToFile(Main.st_OptionWindow.GetAutoToggleString(), "AutoToggle");
		// Refreshes the inn list, since heroes may have been moved while this window was open.
		Main.st_INNWindowManager.UpdateCharList();
		this.m_windowManager.Dismiss();
		this.m_isVisible = false;
	}

	private void ClearList()
	{
		for (int j = 0; j < this.m_CharListSlot.Count; j++)
		{
			if (this.m_CharListSlot[j].m_InUse)
			{
				this.m_CharListSlot[j].m_InUse = false;
				this.m_CharListSlot[j].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns the first pooled slot that is not in use, marking it in use; if none is free, it
	/// clones the template into the grid.
	/// </summary>
	private InnCharListSlot GetEmptySlot()
	{
		for (int j = 0; j < this.m_CharListSlot.Count; j++)
		{
			if (!this.m_CharListSlot[j].m_InUse)
			{
				this.m_CharListSlot[j].m_InUse = true;
				this.m_CharListSlot[j].gameObject.SetActive(true);
				return this.m_CharListSlot[j];
			}
		}
		GameObject gameObject = NGUITools.AddChild(this.m_Grid.gameObject, this.m_prfCharListSlot);
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (panel)
		{
			// The clone's UIPanel is removed, presumably so the slot draws inside the scroll
			// view's panel.
			UnityEngine.Object.Destroy(panel);
		}
		InnCharListSlot component = gameObject.GetComponent<InnCharListSlot>();
		if (component != null)
		{
			component.m_InUse = true;
			component.gameObject.SetActive(true);
			// The scale is set with z at 0, so each clone is drawn at 90% of its width and height.
			component.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0f);
			component.SetOpenType(InnCharListSlotOpenType.StoreHouse);
			this.m_CharListSlot.Add(component);
		}
		// Null only when the template has no InnCharListSlot; the caller skips such entries.
		return component;
	}

	/// <summary>
	/// Compares baseLevel plus limitBreakLevel. With m_SortUp, sums of 12 (Last) and 15 (Cur)
	/// return 1, so the 15 is placed first; equal sums return 0.
	/// </summary>
	public int ListLevelSort(CharInvenData LastinvenData, CharInvenData CurinvenData)
	{
		if (this.m_SortUp)
		{
			if ((int)LastinvenData.baseLevel + (int)LastinvenData.limitBreakLevel < (int)CurinvenData.baseLevel + (int)CurinvenData.limitBreakLevel)
			{
				return 1;
			}
			if ((int)LastinvenData.baseLevel + (int)LastinvenData.limitBreakLevel > (int)CurinvenData.baseLevel + (int)CurinvenData.limitBreakLevel)
			{
				return -1;
			}
		}
		else
		{
			if ((int)LastinvenData.baseLevel + (int)LastinvenData.limitBreakLevel < (int)CurinvenData.baseLevel + (int)CurinvenData.limitBreakLevel)
			{
				return -1;
			}
			if ((int)LastinvenData.baseLevel + (int)LastinvenData.limitBreakLevel > (int)CurinvenData.baseLevel + (int)CurinvenData.limitBreakLevel)
			{
				return 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Adds ±1 for baseLevel and ±100 for limitBreakLevel, so limit break decides the order and
	/// base level only breaks ties. For example, with m_SortUp, Last has base 10 and limit break 1
	/// while Cur has base 5 and limit break 2: the result is -1 + 100 = 99, so Cur comes first.
	/// </summary>
	public int ListGradeSort(CharInvenData LastinvenData, CharInvenData CurinvenData)
	{
		int num = 0;
		if (this.m_SortUp)
		{
			if ((int)LastinvenData.baseLevel < (int)CurinvenData.baseLevel)
			{
				num++;
			}
			if ((int)LastinvenData.baseLevel > (int)CurinvenData.baseLevel)
			{
				num += -1;
			}
		}
		else
		{
			if ((int)LastinvenData.baseLevel < (int)CurinvenData.baseLevel)
			{
				num += -1;
			}
			if ((int)LastinvenData.baseLevel > (int)CurinvenData.baseLevel)
			{
				num++;
			}
		}
		if (this.m_SortUp)
		{
			if ((int)LastinvenData.limitBreakLevel < (int)CurinvenData.limitBreakLevel)
			{
				num += 100;
			}
			if ((int)LastinvenData.limitBreakLevel > (int)CurinvenData.limitBreakLevel)
			{
				num += -100;
			}
		}
		else
		{
			if ((int)LastinvenData.limitBreakLevel < (int)CurinvenData.limitBreakLevel)
			{
				num += -100;
			}
			if ((int)LastinvenData.limitBreakLevel > (int)CurinvenData.limitBreakLevel)
			{
				num += 100;
			}
		}
		return num;
	}

	/// <summary>
	/// Rebuilds the grid from scratch. It hides every pooled slot, collects the matching heroes,
	/// sorts them and then assigns one slot to each hero.
	/// </summary>
	public void UpdateCharList()
	{
		// The hero count label is refreshed on each rebuild.
		Main.st_LobbyWindowManager.UpdateHeroCntLabel();
		this.ClearList();
		List<CharInvenData> list = new List<CharInvenData>();
		for (int j = 0; j < Main.st_CharacterManager.m_CharInven.Count; j++)
		{
			CharInvenData charInvenData = Main.st_CharacterManager.m_CharInven[j];
			// Only heroes in STORAGE state are listed; every other state is skipped before the
			// filter is applied.
			if (charInvenData.m_State != CHAR_INVENTORY_STATE.STORAGE)
			{
				continue;
			}
			switch (this.m_FilterType)
			{
			case INNWindowManagerFilterType.All:
				break;
			case INNWindowManagerFilterType.Knight:
				// The Knight, Archer, Magician and Healer filters keep only baseClassType 0, 1, 2
				// and 3 respectively.
				if (charInvenData.charData.baseClassType != 0)
				{
					continue;
				}
				break;
			case INNWindowManagerFilterType.Archer:
				if (charInvenData.charData.baseClassType != 1)
				{
					continue;
				}
				break;
			case INNWindowManagerFilterType.Magician:
				if (charInvenData.charData.baseClassType != 2)
				{
					continue;
				}
				break;
			case INNWindowManagerFilterType.Healer:
				if (charInvenData.charData.baseClassType != 3)
				{
					continue;
				}
				break;
			}
			list.Add(charInvenData);
		}
		switch (this.m_SortingType)
		{
		case INNWindowManagerSortingType.Level:
			// List.Sort is not stable, so heroes that compare equal may change their relative
			// order between rebuilds.
			list.Sort(new Comparison<CharInvenData>(this.ListLevelSort));
			break;
		case INNWindowManagerSortingType.Grade:
			list.Sort(new Comparison<CharInvenData>(this.ListGradeSort));
			break;
		}
		for (int k = 0; k < list.Count; k++)
		{
			CharInvenData charInvenData2 = list[k];
			InnCharListSlot emptySlot = this.GetEmptySlot();
			if (emptySlot != null)
			{
				emptySlot.gameObject.SetActive(true);
				emptySlot.SetData(charInvenData2);
				// Only the first filled slot is clicked, because the flag is cleared right away.
				if (this.m_ClickSortBtn)
				{
					this.m_ClickSortBtn = false;
					emptySlot.ClickChar();
				}
			}
		}
		// Asks the grid to lay out its active children again on its next update.
		this.m_Grid.repositionNow = true;
		// The delayed scroll refresh is only scheduled on the first rebuild, and it then fires
		// about 0.1 seconds later in Update.
		if (this.m_FirstClickSort)
		{
			this.m_FirstClickSort = false;
			this.m_delayUpdateListChar = 0.1f;
		}
	}

	private void Update()
	{
		this.m_delayUpdateListChar -= Time.deltaTime;
		if (this.m_delayUpdateListChar < 0f)
		{
			// Resets the countdown to idle, so this block runs only once for each scheduling.
			this.m_delayUpdateListChar = 1E+09f;
			// Nudging the alpha away from 1 and back forces the panel to refresh its widgets.
			this.m_Panel.alpha = 0.999f;
			this.m_Panel.alpha = 1f;
			if (this.m_ScrollView.verticalScrollBar != null)
			{
				// Stepping the scrollbar to 0.01 and then to 0 makes a real value change, so the
				// view scrolls to the top.
				this.m_ScrollView.verticalScrollBar.value = 0.01f;
			}
			if (this.m_ScrollView.verticalScrollBar != null)
			{
				this.m_ScrollView.verticalScrollBar.value = 0f;
			}
			this.m_ScrollView.UpdateScrollbars(true);
			this.m_ScrollView.UpdatePosition();
			// Sets the scrollbar to 0 a second time, after UpdateScrollbars and UpdatePosition, so
			// the view stays at the top.
			if (this.m_ScrollView.verticalScrollBar != null)
			{
				this.m_ScrollView.verticalScrollBar.value = 0f;
			}
		}
	}
}
