using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The shop: one BuyGoldSlot per shop row; choosing one opens the buy popup. A purchase is paid
/// through the store, and there is no store here: buying is refused and nothing is granted.
/// </summary>
public class ShopWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	public ShopBuyPopUpWindow m_ShopBuyPopUpWindow = new ShopBuyPopUpWindow();

	UIGrid m_Grid;
	GameObject m_SlotTemplate;
	List<BuyGoldSlot> m_Slots = new List<BuyGoldSlot>();

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17300);
		NGUI_IDManager.SetButtonEvent(17301, gameObject, "CloseWindow");
		m_Grid = NGUI_IDManager.FindInID<UIGrid>(17302);
		m_SlotTemplate = NGUI_IDManager.FindInID<Transform>(17399).gameObject;
		m_SlotTemplate.SetActive(false);

		m_ShopBuyPopUpWindow.InitGUI();
		m_ShopBuyPopUpWindow.CloseWindow();
		NGUI_IDManager.SetButtonEvent(17303, gameObject, "ClickBuyBtn");
		NGUI_IDManager.SetButtonEvent(17304, gameObject, "ClickPopUpCloseBtn");
	}

	public void OpenWindow()
	{
		UpdateWindow();

		Main.st_googleAnalytics.LogScreen("Shop");
		Main.st_LobbyWindowManager.ShowGoldPanel(true);
		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_ShopBuyPopUpWindow.CloseWindow();
		Main.st_LobbyWindowManager.ShowGoldPanel(false);
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}

	void UpdateWindow()
	{
		ShopTable[] rows = Main.st_GameTableManager.m_SHT;
		int cnt = 0;
		for (int i = 0; i < rows.Length; i++)
		{
			if (rows[i] == null)
				continue;

			if (cnt >= m_Slots.Count)
			{
				GameObject obj = NGUITools.AddChild(m_Grid.gameObject, m_SlotTemplate);
				BuyGoldSlot newSlot = obj.GetComponent<BuyGoldSlot>();
				if (newSlot == null)
				{
					Destroy(obj);
					break;
				}
				m_Slots.Add(newSlot);
			}

			m_Slots[cnt].gameObject.SetActive(true);
			m_Slots[cnt].SetData(rows[i]);
			cnt++;
		}

		for (int i = cnt; i < m_Slots.Count; i++)
		{
			m_Slots[i].gameObject.SetActive(false);
		}

		m_Grid.repositionNow = true;
	}

	/// <summary>
	/// A slot was chosen: the popup shows it.
	/// </summary>
	public void ClickSlot(BuyGoldSlot slot)
	{
		m_ShopBuyPopUpWindow.OpenWindow(slot);
	}

	/// <summary>
	/// The purchase needs the store, which is not here: it is refused.
	/// </summary>
	void ClickBuyBtn()
	{
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(115));
		m_ShopBuyPopUpWindow.CloseWindow();
	}

	void ClickPopUpCloseBtn()
	{
		m_ShopBuyPopUpWindow.CloseWindow();
	}
}
