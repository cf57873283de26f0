/*
 * Runs the sell-heroes window. Players pick up to 20 owned characters from a scrolling list into
 * resource slots, see the summed gold value, and send a sell request. InitGUI must run once before
 * anything else, because it binds the slots, list and buttons. m_ResourceCharList is the shared
 * selection: every add or remove rebuilds both the list (UpdateCharList), which hides the picked
 * characters, and the slots and gold total (UpdateResourceCharList). The reply handler updates
 * gold, clears the selection and reopens the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SellCharWindow : MonoBehaviour
{
	/// <summary>
	/// Guards InitGUI so the widget lookups and button bindings run only once.
	/// </summary>
	private bool m_bInitEnd;

	private NGUI_MyPanelManager m_Panel;

	public bool m_isVisible;

	private UIPanel m_CharListControlPanel;

	private UIScrollView m_CharListScrollView;

	private UIGrid m_CharListGrid;

	private GameObject m_CharListPrefab;

	/// <summary>
	/// Reusable list rows; a row with m_bUse false is hidden and free for GetEmptySlot to hand out.
	/// </summary>
	private List<InnCharListSlot> m_ScrollViewPool = new List<InnCharListSlot>();

	/// <summary>
	/// Characters that can be picked, rebuilt and sorted by UpdateCharList.
	/// </summary>
	private List<CharInvenData> m_List = new List<CharInvenData>();

	/// <summary>
	/// The characters chosen for sale, in the order they were picked; index j fills
	/// m_ResourceCharSlot[j], so the count must stay at or below the slot array's length of 20.
	/// </summary>
	public List<CharInvenData> m_ResourceCharList = new List<CharInvenData>();

	private InnCharListSlot[] m_ResourceCharSlot = new InnCharListSlot[20];

	private int m_ResourceCount;

	/// <summary>
	/// Gold total for the current selection, recomputed by UpdateResourceCharList and sent to the
	/// server as GoldValue.
	/// </summary>
	private ObscuredLong m_TotalGoldExp;

	private float m_TotalExpCount;

	private int m_TotalExpCountInt;

	private UILabel m_GetExpLabel;

	private UIButton m_EnchantButton;

	/// <summary>
	/// Countdown for the deferred list refresh in Update; the huge value keeps it from firing until
	/// UpdateCharList sets it to 0.1.
	/// </summary>
	private float m_RefreshListViewTime = 1000000000f;

	public bool m_NoOpenWindow;

	private INNWindowManagerSortingType m_SortingType;

	private void Start()
	{
	}

	public void InitGUI()
	{
		if (!m_bInitEnd)
		{
			m_bInitEnd = true;
			m_Panel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(1500);
			NGUI_IDManager.SetButtonEvent(1502, base.gameObject, "CloseWindow");
			// Binds the 20 resource slots to consecutive IDs from the base, and gives each slot
			// its position index.
			for (int i = 0; i < m_ResourceCharSlot.Length; i++)
			{
				m_ResourceCharSlot[i] = NGUI_IDManager.FindInID<InnCharListSlot>(1540 + i);
				m_ResourceCharSlot[i].m_Index = i;
				m_ResourceCharSlot[i].SetOpenType(InnCharListSlotOpenType.SellHero);
			}
			m_CharListScrollView = NGUI_IDManager.FindInID<UIScrollView>(1505);
			// The scroll view and the clip panel are fetched from the same ID, so both components
			// sit on one object.
			m_CharListControlPanel = NGUI_IDManager.FindInID<UIPanel>(1505);
			m_CharListGrid = NGUI_IDManager.FindInID<UIGrid>(1506);
			m_CharListPrefab = NGUI_IDManager.FindInID<Transform>(1599).gameObject;
			// The row template stays hidden; GetEmptySlot clones it for each visible row.
			m_CharListPrefab.SetActive(false);
			NGUI_IDManager.SetButtonEvent(1507, base.gameObject, "ClickSortLevel");
			NGUI_IDManager.SetButtonEvent(1508, base.gameObject, "ClickSortGrade");
			m_GetExpLabel = NGUI_IDManager.FindInID<UILabel>(1533);
			m_EnchantButton = NGUI_IDManager.FindInID<UIButton>(1534);
			NGUI_IDManager.SetButtonEvent(1534, base.gameObject, "ClickEnchantBtn");
			NGUI_IDManager.SetButtonEvent(1535, base.gameObject, "ClickAutoCollectResource");
		}
	}

	/// <summary>
	/// Walks the list from the end and picks every character at level 5 or below with m_nPositive
	/// 0, stopping once the selection holds 20.
	/// </summary>
	public void ClickAutoCollectResource()
	{
		for (int num = m_List.Count - 1; num > 0; num--)
		{
			CharInvenData charInvenData = m_List[num];
			if ((int)charInvenData.m_nCharLevel <= 5 && (int)charInvenData.m_nPositive == 0)
			{
				if (m_ResourceCharList.Count >= 20)
				{
					break;
				}
				m_ResourceCharList.Add(charInvenData);
				UpdateResourceCharList();
			}
		}
		UpdateCharList();
		UpdateResourceCharList();
	}

	/// <summary>
	/// Adds a character from the list to the selection and refreshes both views. At level 7 or
	/// above it shows a message, and the character is still added unless the selection is full.
	/// </summary>
	public void AddResourceChar(CharInvenData data)
	{
		if ((int)data.m_nCharLevel >= 7)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(136));
		}
		if (m_ResourceCharList.Count >= 20)
		{
			return;
		}
		m_ResourceCharList.Add(data);
		UpdateCharList();
		UpdateResourceCharList();
	}

	/// <summary>
	/// Same as AddResourceChar but skips rebuilding the list, so only the slots and total refresh.
	/// </summary>
	public void AddResourceCharSummonWindow(CharInvenData data)
	{
		if ((int)data.m_nCharLevel >= 7)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(136));
		}
		if (m_ResourceCharList.Count >= 20)
		{
			return;
		}
		m_ResourceCharList.Add(data);
		UpdateResourceCharList();
	}

	public void RemoveResourceChar(CharInvenData pkData)
	{
		m_ResourceCharList.Remove(pkData);
		UpdateCharList();
		UpdateResourceCharList();
	}

	/// <summary>
	/// Matches by m_Key, not by reference, so a different object with the same key counts as
	/// already picked.
	/// </summary>
	private bool isExistResourceList(CharInvenData targetData)
	{
		CharInvenData tmp = targetData;
		if (m_ResourceCharList.Find((CharInvenData a) => (int)a.m_Key == (int)tmp.m_Key) != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears all 20 slots, then refills them in selection order and sums the gold, so slots past
	/// the selection count stay empty.
	/// </summary>
	public void UpdateResourceCharList()
	{
		m_TotalExpCount = 0f;
		m_TotalGoldExp = 0L;
		for (int i = 0; i < m_ResourceCharSlot.Length; i++)
		{
			m_ResourceCharSlot[i].SetData(null);
		}
		for (int j = 0; j < m_ResourceCharList.Count; j++)
		{
			CharInvenData charInvenData = m_ResourceCharList[j];
			// Level-table key is (level − 1) × 10 + 1; level 3 gives 21. Level 1 gives 1, which is
			// replaced with 5.
			int num = ((int)charInvenData.m_nCharLevel - 1) * 10;
			num = num + 1;
			if (num == 1)
			{
				num = 5;
			}
			CharLevelTable charLevelTable = Main.st_GameTableManager.Find_LVT_Table(num);
			m_ResourceCharSlot[j].SetData(charInvenData);
			// Each character is worth (table gold + m_nPositive × 0.25)^1.5, multiplied by
			// m_fSpPower × 0.1 when that is positive, and truncated to long. With gold 100,
			// positive 0 and sp 20, that is 1000 × 2 = 2000.
			if (charInvenData.m_fSpPower > 0f)
			{
				m_TotalGoldExp += (long)(UnityEngine.Mathf.Pow((float)(int)charLevelTable.m_nGold + (float)(int)charInvenData.m_nPositive * 0.25f, 1.5f) * (charInvenData.m_fSpPower * 0.1f));
			}
			else
			{
				m_TotalGoldExp += (long)UnityEngine.Mathf.Pow((float)(int)charLevelTable.m_nGold + (float)(int)charInvenData.m_nPositive * 0.25f, 1.5f);
			}
		}
		m_TotalExpCountInt = (int)m_TotalExpCount;
		m_GetExpLabel.text = string.Format("{0:N0}", m_TotalGoldExp);
		// The sell button is usable only while at least one character is selected.
		if (m_ResourceCharList.Count <= 0)
		{
			m_EnchantButton.isEnabled = false;
		}
		else
		{
			m_EnchantButton.isEnabled = true;
		}
		CommonFuctions.ActiveSubBtnState(m_EnchantButton);
	}

	public void ClickEnchantBtn()
	{
		StartCoroutine("REQ_SellChar");
	}

	private void ClickSortLevel()
	{
		m_SortingType = INNWindowManagerSortingType.Level;
		UpdateCharList();
	}

	private void ClickSortGrade()
	{
		m_SortingType = INNWindowManagerSortingType.Grade;
		UpdateCharList();
	}

	/// <summary>
	/// Resets the selection and totals and rebuilds both views before showing the panel, so stale
	/// picks never carry over.
	/// </summary>
	public void OpenWindow()
	{
		Main.st_INNWindowManager.isChangeCharExistChange();
		m_NoOpenWindow = false;
		m_TotalExpCount = 0f;
		m_TotalExpCountInt = 0;
		m_ResourceCharList.Clear();
		UpdateResourceCharList();
		UpdateCharList();
		m_Panel.BringIn();
		m_isVisible = true;
		Main.st_OptionWindow.ShowTutorialTalk(TutorialType.LEVELUP, false);
	}

	public void CloseWindow()
	{
		m_ResourceCharList.Clear();
		m_Panel.Dismiss();
		m_isVisible = false;
	}

	/// <summary>
	/// Joins the selected keys with commas and no trailing comma, for example "12,34,56". An empty
	/// selection gives an empty string.
	/// </summary>
	public string GetResourceCharUniqueIndexString()
	{
		string text = string.Empty;
		for (int i = 0; i < m_ResourceCharList.Count; i++)
		{
			text += m_ResourceCharList[i].m_Key.ToString();
			if (i != m_ResourceCharList.Count - 1)
			{
				text += ",";
			}
		}
		return text;
	}

	private IEnumerator REQ_SellChar()
	{
		// Does nothing if the server layer is already sending, so a second click while a request
		// is in flight is dropped.
		if (!Main.st_PHPServerLayer.isSending())
		{
			WWWForm form = new WWWForm();
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("select", "sellchar");
			data.Add("UserID", Main.st_UserData.m_UserInfo.m_szUserID);
			data.Add("ResourceCharUniqueIndex", GetResourceCharUniqueIndexString());
			// The achievement count is bumped by the selection size before the reply arrives.
			Main.st_AchievementListWindow.AddAchievementCnt(AchievementType.ACH_ENCHANT, m_ResourceCharList.Count);
			data.Add("GoldValue", m_TotalGoldExp.ToString());
			// The whole field dictionary is encrypted into one "data" form field.
			form.AddField("data", AES256.GetEncryptString(data));
			Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
			Main.st_PHPServerLayer.SentPacket();
			yield return Main.st_PHPServerLayer.www;
			Main.st_PHPServerLayer.ReceivePacket();
			Main.st_PHPServerLayer.ParseDownloadData();
		}
	}

	/// <summary>
	/// Handles the sell reply by command code: "0" shows a message box with empty text, "2" does
	/// nothing, and "1" applies the result. The command is returned unchanged in every case.
	/// </summary>
	public string RES_SellChar(string command, string recv)
	{
		switch (command)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "2":
			break;
		case "1":
		{
			// recv holds records split by '&' with fields split by '`'. The loop skips the last
			// piece, so "x`12000`3&" yields one record, which sets gold to 12000 and formats the
			// message with 3.
			string[] array = recv.Split('&');
			string[][] array2 = new string[array.Length][];
			for (int i = 0; i < array.Length; i++)
			{
				array2[i] = array[i].Split('`');
			}
			for (int j = 0; j < array2.Length - 1; j++)
			{
				// The selected characters are removed from the character manager using the comma
				// key string, before the selection is cleared below.
				Main.st_CharacterManager.RemoveResourceChar(GetResourceCharUniqueIndexString());
				long num = long.Parse(array2[j][1]);
				int num2 = int.Parse(array2[j][2]);
				Main.st_UserData.m_GoldController.SetValue(num);
				m_ResourceCharList.Clear();
				// With m_NoOpenWindow set, gold and the selection update silently, with no
				// message, inn refresh or reopen.
				if (!m_NoOpenWindow)
				{
					string str = string.Format(ErrorList.GetErrorText(140), num2);
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, str);
					if (Main.st_INNWindowManager.m_isVisible)
					{
						Main.st_INNWindowManager.UpdateCharList();
						Main.st_INNWindowManager.UpdateCharSlot();
						Main.st_INNWindowManager.m_CharCardInfoSlot.UpdateWindow();
					}
					OpenWindow();
				}
			}
			break;
		}
		}
		return command;
	}

	/// <summary>
	/// Hides every row in use and returns it to the pool without destroying it.
	/// </summary>
	private void ClearList()
	{
		for (int i = 0; i < m_ScrollViewPool.Count; i++)
		{
			if (m_ScrollViewPool[i].m_bUse)
			{
				m_ScrollViewPool[i].m_bUse = false;
				m_ScrollViewPool[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Reuses the first free pooled row. Otherwise it clones the template under the grid, removes
	/// any UIPanel on the clone, and adds the row to the pool. It returns null only when the clone
	/// lacks an InnCharListSlot.
	/// </summary>
	private InnCharListSlot GetEmptySlot()
	{
		for (int i = 0; i < m_ScrollViewPool.Count; i++)
		{
			if (!m_ScrollViewPool[i].m_bUse)
			{
				m_ScrollViewPool[i].m_bUse = true;
				m_ScrollViewPool[i].gameObject.SetActive(true);
				return m_ScrollViewPool[i];
			}
		}
		GameObject gameObject = NGUITools.AddChild(m_CharListGrid.gameObject, m_CharListPrefab);
		UIPanel component = gameObject.GetComponent<UIPanel>();
		if (component != null)
		{
			UnityEngine.Object.Destroy(component);
		}
		InnCharListSlot component2 = gameObject.GetComponent<InnCharListSlot>();
		if (component2 != null)
		{
			component2.m_bUse = true;
			component2.gameObject.SetActive(true);
			component2.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0f);
			component2.SetOpenType(InnCharListSlotOpenType.SellHeroList);
			m_ScrollViewPool.Add(component2);
		}
		return component2;
	}

	/// <summary>
	/// Orders by m_nPositive + m_nCharLevel, highest first; equal sums return 0.
	/// </summary>
	public int ListLevelSort(CharInvenData a, CharInvenData b)
	{
		if ((int)a.m_nPositive + (int)a.m_nCharLevel < (int)b.m_nPositive + (int)b.m_nCharLevel)
		{
			return 1;
		}
		if ((int)a.m_nPositive + (int)a.m_nCharLevel > (int)b.m_nPositive + (int)b.m_nCharLevel)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Level changes the score by ±100 and m_nPositive by ±1, so level decides first. The result is
	/// ascending level, then descending m_nPositive within a level.
	/// </summary>
	public int ListGradeSort(CharInvenData a, CharInvenData b)
	{
		int num = 0;
		if ((int)a.m_nPositive < (int)b.m_nPositive)
		{
			num++;
		}
		if ((int)a.m_nPositive > (int)b.m_nPositive)
		{
			num += -1;
		}
		if ((int)a.m_nCharLevel < (int)b.m_nCharLevel)
		{
			num += -100;
		}
		if ((int)a.m_nCharLevel > (int)b.m_nCharLevel)
		{
			num += 100;
		}
		return num;
	}

	/// <summary>
	/// Lists inventory characters that are not picked, not locked (m_nLock ≥ 1) and not selected in
	/// the character manager. It sorts them only for the Level or Grade type and otherwise keeps
	/// inventory order.
	/// </summary>
	public void UpdateCharList()
	{
		ClearList();
		m_List.Clear();
		for (int i = 0; i < Main.st_CharacterManager.m_CharInven.Count; i++)
		{
			CharInvenData charInvenData = Main.st_CharacterManager.m_CharInven[i];
			if (isExistResourceList(charInvenData))
			{
				continue;
			}
			if ((int)charInvenData.m_nLock >= 1)
			{
				continue;
			}
			if (Main.st_CharacterManager.isExistSelectedChar((int)charInvenData.m_Key))
			{
				continue;
			}
			m_List.Add(charInvenData);
		}
		switch (m_SortingType)
		{
		case INNWindowManagerSortingType.Level:
			m_List.Sort(ListLevelSort);
			break;
		case INNWindowManagerSortingType.Grade:
			m_List.Sort(ListGradeSort);
			break;
		}
		for (int j = 0; j < m_List.Count; j++)
		{
			CharInvenData data = m_List[j];
			InnCharListSlot emptySlot = GetEmptySlot();
			if (emptySlot != null)
			{
				emptySlot.gameObject.SetActive(true);
				emptySlot.SetData(data);
			}
		}
		// Asks the grid to lay out the rows again after the pool rows have been refilled.
		m_CharListGrid.repositionNow = true;
		// When the window is hidden, a layout refresh is scheduled about 0.1 s later in Update.
		if (!m_isVisible)
		{
			m_RefreshListViewTime = 0.1f;
		}
	}

	private void Update()
	{
		// When the countdown runs out, it is pushed far ahead again so this block runs once per
		// scheduled refresh.
		m_RefreshListViewTime -= Time.deltaTime;
		if (m_RefreshListViewTime < 0f)
		{
			m_RefreshListViewTime = 1000000000f;
			// Changes the panel alpha and sets it back to 1, then sets the scrollbar away from and
			// back to zero around the scrollbar and position updates, leaving the list scrolled to
			// the start.
			m_CharListControlPanel.alpha = 0.999f;
			m_CharListControlPanel.alpha = 1f;
			if (m_CharListScrollView.verticalScrollBar != null)
			{
				m_CharListScrollView.verticalScrollBar.scrollValue = 0.01f;
			}
			if (m_CharListScrollView.verticalScrollBar != null)
			{
				m_CharListScrollView.verticalScrollBar.scrollValue = 0f;
			}
			m_CharListScrollView.UpdateScrollbars(true);
			m_CharListScrollView.UpdatePosition();
			if (m_CharListScrollView.verticalScrollBar != null)
			{
				m_CharListScrollView.verticalScrollBar.scrollValue = 0f;
			}
		}
	}
}
