/*
 * Confirms the making of an upgraded item. OpenWindow places the current item in the first slot
 * and the target in the second, and shows the target's price. ClickOK checks gold against that
 * price, starts the equipment window's request for one item and closes at once. InitGUI must run
 * first.
 */
using UnityEngine;

public class EquipMakingPopUpWindow : MonoBehaviour
{
	GameObject m_MainPanel;

	public bool m_isVisible = false;

	//================================================================================//

	EqipUpgradeSlot equipSlot = null;
	EqipUpgradeSlot equipItemSlot = null;
	UILabel equipMakingGroldLabel = null;

	//================================================================================//

	public void InitGUI()
	{
		m_MainPanel = NGUI_IDManager.FindInID<Transform>(6800).gameObject;
		equipSlot = NGUI_IDManager.FindInID<EqipUpgradeSlot>(6801);
		equipItemSlot = NGUI_IDManager.FindInID<EqipUpgradeSlot>(6802);
		equipMakingGroldLabel = NGUI_IDManager.FindInID<UILabel>(6803);

		NGUI_IDManager.SetButtonEvent(6805, gameObject, "ClickOK");
		NGUI_IDManager.SetButtonEvent(6806, gameObject, "CloseWindow");
	}

	
	void ClickOK()
	{
		// The price and the table come from the second slot's m_pMIX, which OpenWindow filled with
		// the upgrade table.
		if (!Main.st_UserData.m_GoldController.isEnoughValue(equipItemSlot.m_pMIX.m_Price))
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
			return;
		}

		StartCoroutine(Main.st_EquipWindow.REQ_MakingItem(equipItemSlot.m_pMIX, 1));

		// The popup closes right after starting the request and does not wait for its result.
		CloseWindow();
	}

	public void OpenWindow(MaterialMixTable originitem_mix_table, MaterialMixTable upgradeitem_mix_table)
	{
		equipSlot.SetData(originitem_mix_table);
		equipItemSlot.SetData(upgradeitem_mix_table);
		equipMakingGroldLabel.text = string.Format("{0:N0}", upgradeitem_mix_table.m_Price);

		m_isVisible = true;
		m_MainPanel.SetActive(true);
	}

	public void CloseWindow()
	{
		m_isVisible = false;
		m_MainPanel.SetActive(false);
	}
}
