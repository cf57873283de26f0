/*
 * Runs a window that raises a target character's grade by using up one resource character that
 * shares its base character. OpenWindow stores the target and fills the current and preview slots.
 * It then clears any chosen resource and rebuilds both the candidate grid and the resource slot.
 * AddResourceChar and RemoveResourceChar keep the resource list and both views in step. The
 * upgrade button starts a coroutine that posts the target and resource unique indices, and
 * RES_chardefaultgradeup applies the reply to gold, inventory and other windows. InitGUI must run
 * first, because every other method uses the widget references it resolves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharDefaultGradeUpWindow : MonoBehaviour
{
	private bool m_bInitGUI;

	private List<InnCharListSlot> m_CharList = new List<InnCharListSlot>();

	public bool m_bOpenWindow;

	private NGUI_MyPanelManager m_MyPanelManager;

	private UIPanel m_scrollPanel;

	private UIScrollView m_scrollView;

	private UIGrid m_ListGrid;

	private GameObject m_prefabListItem;

	private BeforeChar m_TargetCharSlot;

	private BeforeChar m_NextCharSlot;

	private UILabel m_lbCost;

	private UIButton m_UpgradeBtn;

	/// <summary>
	/// A single-element array; its length sets how many resource slots InitGUI wires up and
	/// UpdateResourceCharList fills.
	/// </summary>
	private InnCharListSlot[] m_ResourceChars = new InnCharListSlot[1];

	private List<CharInvenData> m_ResourceCharDataList = new List<CharInvenData>();

	private CharInvenData m_TargetData;

	private float m_CheckResourceTime;

	/// <summary>
	/// Used as a countdown in seconds that Update decrements. The large start value keeps the
	/// scroll refresh from firing until UpdateCharList drops it to 0.1.
	/// </summary>
	private float m_MaxResourceCharValue = 1000000000f;

	private void Start()
	{
	}

	public void InitGUI()
	{
		// Makes repeated calls harmless, so widget lookups and button bindings happen only once.
		if (m_bInitGUI)
		{
			return;
		}
		m_bInitGUI = true;
		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(10500);
		NGUI_IDManager.SetButtonEvent(10502, base.gameObject, "CloseWindow");
		for (int i = 0; i < m_ResourceChars.Length; i++)
		{
			// Resource slots use consecutive IDs from 10540, one per array element.
			m_ResourceChars[i] = NGUI_IDManager.FindInID<InnCharListSlot>(10540 + i);
			m_ResourceChars[i].slotIndex = i;
			m_ResourceChars[i].SetOpenType(InnCharListSlotOpenType.DefaultGradeUpresources);
		}
		m_scrollView = NGUI_IDManager.FindInID<UIScrollView>(10505);
		// The scroll view and its panel are looked up under the same ID, so both components sit on
		// one object.
		m_scrollPanel = NGUI_IDManager.FindInID<UIPanel>(10505);
		m_ListGrid = NGUI_IDManager.FindInID<UIGrid>(10506);
		m_prefabListItem = NGUI_IDManager.FindInID<Transform>(10599).gameObject;
		// The template stays hidden, so only its clones appear in the grid.
		m_prefabListItem.SetActive(value: false);
		NGUI_IDManager.SetButtonEvent(10507, base.gameObject, "ClickSortLevel");
		NGUI_IDManager.SetButtonEvent(10508, base.gameObject, "ClickSortGrade");
		m_TargetCharSlot = NGUI_IDManager.FindInID<BeforeChar>(10530);
		m_NextCharSlot = NGUI_IDManager.FindInID<BeforeChar>(10531);
		m_lbCost = NGUI_IDManager.FindInID<UILabel>(10533);
		m_UpgradeBtn = NGUI_IDManager.FindInID<UIButton>(10534);
		NGUI_IDManager.SetButtonEvent(10534, base.gameObject, "ClickEnchantBtn");
	}

	public void AddResourceChar(CharInvenData data)
	{
		// Only one resource is accepted and further adds are ignored. The candidate list is
		// rebuilt first, so the chosen character leaves it.
		if (m_ResourceCharDataList.Count < 1)
		{
			m_ResourceCharDataList.Add(data);
			UpdateCharList();
			UpdateResourceCharList();
		}
	}

	public void RemoveResourceChar(CharInvenData data)
	{
		m_ResourceCharDataList.Remove(data);
		UpdateCharList();
		UpdateResourceCharList();
	}

	private bool isExistResourceList(CharInvenData data)
	{
		CharInvenData compareData = data;
		// Matches by UniqueIndex, so a different instance describing the same character still
		// counts as already chosen.
		return m_ResourceCharDataList.Find((CharInvenData item) => item.UniqueIndex == compareData.UniqueIndex) != null;
	}

	public void UpdateResourceCharList()
	{
		int num = 100000000;
		for (int i = 0; i < m_ResourceChars.Length; i++)
		{
			// Every slot is emptied first, so a slot whose resource was removed shows blank.
			m_ResourceChars[i].SetData(null);
		}
		int num2 = 0;
		for (int j = 0; j < m_ResourceCharDataList.Count; j++)
		{
			CharInvenData charInvenData = m_ResourceCharDataList[j];
			// Indexing by j relies on the list never outgrowing the slot array, which the count
			// check in AddResourceChar keeps.
			m_ResourceChars[j].SetData(charInvenData);
		}
		// The grade offset for the preview is 1 only when the target's grade is 7, and 0
		// otherwise.
		if (m_TargetData.CharGrade == 7)
		{
			num2 = 1;
		}
		m_NextCharSlot.UpdateGrade(num2);
		// The cost is shown with group separators, e.g. 100000000 becomes 100,000,000.
		m_lbCost.text = $"{num:N0}";
		// The button is enabled only when a resource is chosen and the gold controller reports
		// enough for the cost.
		if (m_ResourceCharDataList.Count <= 0)
		{
			m_UpgradeBtn.isEnabled = false;
		}
		else if (Main.st_UserData.m_GoldController.isEnoughValue(num))
		{
			m_UpgradeBtn.isEnabled = true;
		}
		else
		{
			m_UpgradeBtn.isEnabled = false;
		}
		CommonFuctions.ActiveSubBtnState(m_UpgradeBtn);
	}

	private void ClickEnchantBtn()
	{
		StartCoroutine("REQ_chardefaultgradeup");
	}

	private void ClickSortLevel()
	{
	}

	private void ClickSortGrade()
	{
	}

	public void OpenWindow(CharInvenData data)
	{
		Main.st_INNWindowManager.isChangeCharExistChange();
		m_TargetData = data;
		m_TargetCharSlot.SetData(m_TargetData);
		// The preview copies the target's fields but fetches InvenTable again by CharIndex, so the
		// preview slot gets its own object, not the target instance.
		CharInvenData specialCharInvenData = new CharInvenData
		{
			CharIndex = m_TargetData.InvenTable.CharIndex,
			UniqueIndex = m_TargetData.UniqueIndex,
			Enchant = m_TargetData.Enchant,
			CharGrade = m_TargetData.CharGrade,
			CharLevel = m_TargetData.CharLevel,
			exp = m_TargetData.exp,
			GradeUpCount = m_TargetData.GradeUpCount,
			Restrain = m_TargetData.Restrain,
			isStorage = m_TargetData.isStorage,
			InvenTable = Main.st_GameTableManager.Find_CHT_Table(m_TargetData.InvenTable.CharIndex),
			createDate = m_TargetData.createDate,
			limitOver = m_TargetData.limitOver
		};
		m_NextCharSlot.SetData(specialCharInvenData);
		m_CheckResourceTime = 0f;
		// Clearing before the refresh opens the window with an empty resource slot and a disabled
		// button. UpdateCharList runs while m_bOpenWindow is still false, which schedules the
		// scroll refresh.
		m_ResourceCharDataList.Clear();
		UpdateResourceCharList();
		UpdateCharList();
		m_MyPanelManager.BringIn();
		m_bOpenWindow = true;
	}

	public void CloseWindow()
	{
		m_TargetCharSlot.CloseWindow();
		m_NextCharSlot.CloseWindow();
		m_MyPanelManager.Dismiss();
		m_bOpenWindow = false;
	}

	public string GetResourceCharUniqueIndexString()
	{
		// Joins resource unique indices with commas, e.g. 12 and 34 give "12,34"; an empty list
		// returns an empty string.
		string text = string.Empty;
		for (int i = 0; i < m_ResourceCharDataList.Count; i++)
		{
			text += m_ResourceCharDataList[i].UniqueIndex.ToString();
			if (i != m_ResourceCharDataList.Count - 1)
			{
				text += ",";
			}
		}
		return text;
	}

	private IEnumerator REQ_chardefaultgradeup()
	{
		// While another request is in flight the coroutine ends without sending, so that click has
		// no effect.
		if (Main.st_PHPServerLayer.isSending())
		{
			yield break;
		}
		WWWForm form = new WWWForm();
		Dictionary<string, string> postVars = new Dictionary<string, string>();
		postVars.Add("select", "chardefaultgradeup");
		postVars.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
		postVars.Add("TargetCharUniqueIndex", m_TargetData.UniqueIndex.ToString());
		postVars.Add("ResourceCharUniqueIndex", GetResourceCharUniqueIndexString());
		// All fields travel as one encrypted value in the form field "data".
		form.AddField("data", AES256.GetEncryptString(postVars));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_chardefaultgradeup(string result, string data)
	{
		string[] array;
		string[][] array2;
		int num;
		int num2;
		int num3;
		int num4;
		long num5;
		int num6;
		CharInvenData charInvenData;
		// A result of "1" applies the update, "0" shows a message, and "2" or any other value does
		// nothing here; the result string is returned unchanged.
		switch (result)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "2":
			break;
		case "1":
			// Records are split on '&' and fields on '`'. The loop stops one short of the array
			// length, so the piece after the final '&' is skipped: "a`5`9`100`2&" gives two
			// pieces, and only the first is read.
			array = data.Split('&');
			array2 = new string[array.Length][];
			for (num = 0; num < array.Length; num++)
			{
				array2[num] = array[num].Split('`');
			}
			for (num2 = 0; num2 < array2.Length - 1; num2++)
			{
				Main.st_CharacterManager.RemoveResourceChar(GetResourceCharUniqueIndexString());
				// Field 1 locates the inventory character afterwards. Field 2 goes to the album
				// and inventory update, field 3 becomes the gold value, and field 4 is passed to
				// the inventory update.
				num3 = int.Parse(array2[num2][1]);
				num4 = int.Parse(array2[num2][2]);
				num5 = long.Parse(array2[num2][3]);
				num6 = int.Parse(array2[num2][4]);
				Main.st_CharacterManager.UpdateCharAlbum(num4);
				// Gold is replaced with the server's figure rather than reduced locally by the
				// cost.
				Main.st_UserData.m_GoldController.SetValue(num5);
				Main.st_CharacterManager.UpdateCharIndexInvenChar(num3, num4, num6);
				charInvenData = Main.st_CharacterManager.FindInvenChar(num3);
				if (charInvenData != null)
				{
					Main.st_CharCardWindow.OpenWindow(charInvenData, true, false);
				}
				if (Main.st_INNWindowManager.m_isVisible)
				{
					Main.st_INNWindowManager.UpdateCharList();
					Main.st_INNWindowManager.UpdateCharSlot();
					Main.st_INNWindowManager.m_CharCardInfoSlot.UpdateWindow();
				}
				Main.st_LobbyWindowManager.UpdateCharStateWindow();
				CloseWindow();
			}
			break;
		}
		return result;
	}

	private void ClearList()
	{
		// Slots are hidden and marked free rather than destroyed, so GetEmptySlot can reuse them.
		for (int num = 0; num < m_CharList.Count; num++)
		{
			if (m_CharList[num].isLoad)
			{
				m_CharList[num].isLoad = false;
				m_CharList[num].gameObject.SetActive(value: false);
			}
		}
	}

	private InnCharListSlot GetEmptySlot()
	{
		for (int num = 0; num < m_CharList.Count; num++)
		{
			if (!m_CharList[num].isLoad)
			{
				m_CharList[num].isLoad = true;
				m_CharList[num].gameObject.SetActive(value: true);
				return m_CharList[num];
			}
		}
		// With no free slot, the prefab is cloned under the grid and any UIPanel on the clone is
		// removed.
		GameObject gameObject = NGUITools.AddChild(m_ListGrid.gameObject, m_prefabListItem);
		UIPanel component = gameObject.GetComponent<UIPanel>();
		if ((bool)component)
		{
			UnityEngine.Object.Destroy(component);
		}
		InnCharListSlot component2 = gameObject.GetComponent<InnCharListSlot>();
		if (component2 != null)
		{
			component2.isLoad = true;
			component2.gameObject.SetActive(value: true);
			component2.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0f);
			component2.SetOpenType(InnCharListSlotOpenType.DefaultGradeUpList);
			m_CharList.Add(component2);
		}
		// This can return null when the clone has no InnCharListSlot, which UpdateCharList checks
		// for.
		return component2;
	}

	public void UpdateCharList()
	{
		ClearList();
		for (int i = 0; i < Main.st_CharacterManager.m_CharInven.Count; i++)
		{
			CharInvenData charInvenData = Main.st_CharacterManager.m_CharInven[i];
			// A candidate must not already be chosen or stored, must have PhotoLockType 7, and
			// must share the target's BaseCharIndex. It must also not be the target itself or a
			// character the manager reports as selected.
			if (isExistResourceList(charInvenData))
			{
				continue;
			}
			if (charInvenData.isStorage >= 1)
			{
				continue;
			}
			if (charInvenData.InvenTable.PhotoLockType != 7)
			{
				continue;
			}
			if (m_TargetData.InvenTable.BaseCharIndex != charInvenData.InvenTable.BaseCharIndex)
			{
				continue;
			}
			if (m_TargetData.UniqueIndex == charInvenData.UniqueIndex)
			{
				continue;
			}
			if (Main.st_CharacterManager.isExistSelectedChar(charInvenData.UniqueIndex))
			{
				continue;
			}
			InnCharListSlot emptySlot = GetEmptySlot();
			if (emptySlot != null)
			{
				emptySlot.gameObject.SetActive(value: true);
				emptySlot.SetData(charInvenData);
			}
		}
		m_ListGrid.repositionNow = true;
		// The countdown is set only while the window is closed, so refreshes made while it is open
		// leave the scroll position alone.
		if (!m_bOpenWindow)
		{
			m_MaxResourceCharValue = 0.1f;
		}
	}

	private void Update()
	{
		m_MaxResourceCharValue -= Time.deltaTime;
		// Nothing happens until the countdown drops below zero; it is then pushed back to 1E+09,
		// so the refresh runs once per trigger.
		if (!(m_MaxResourceCharValue < 0f))
		{
			return;
		}
		m_MaxResourceCharValue = 1E+09f;
		// Setting alpha to a different value and back, and the scrollbar to 0.01 then 0, means
		// each final assignment is a change rather than a repeat of the current value.
		m_scrollPanel.alpha = 0.999f;
		m_scrollPanel.alpha = 1f;
		if (m_scrollView.verticalScrollBar != null)
		{
			m_scrollView.verticalScrollBar.value = 0.01f;
		}
		if (m_scrollView.verticalScrollBar != null)
		{
			m_scrollView.verticalScrollBar.value = 0f;
		}
		m_scrollView.UpdateScrollbars(recalculateBounds: true);
		m_scrollView.UpdatePosition();
		// The scrollbar is reset to 0 again after the bounds are recalculated, since that
		// recalculation can move it.
		if (m_scrollView.verticalScrollBar != null)
		{
			m_scrollView.verticalScrollBar.value = 0f;
		}
	}
}
