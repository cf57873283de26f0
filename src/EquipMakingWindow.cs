/*
 * Browses one army type's equipment for one part, by array index. OpenWindow stores the highest
 * completed table's index, or -1 when there is none. The previous and next handlers move the
 * working index within 0 to 9. UpdateWindow shows the selected table's name, buffs, slot and
 * return level, then fetches a target table whose materials and making count set the make button.
 * ClickMakeBtn opens the upgrade popup with both tables, or makes the item directly when both
 * lookups returned the same table.
 */
using UnityEngine;

public class EquipMakingWindow : MonoBehaviour
{
	public GameObject m_MainPanel;

	public bool m_isVisible = false;

	//================================================================================//

	private EquipSlot equipSlot = null;
	private UILabel equipNameLabel = null;
	/// <summary>
	/// Buff labels are bound to IDs 6723 to 6727.
	/// </summary>
	UILabel[] equipBuffLabel = new UILabel[5];
	private ItemSlot[] equipItemSlot = new ItemSlot[3];
	private UILabel returnLevelLabel = null;
	private UIButton equipMakingBtn = null;

	private MaterialMixTable SelectEquipTable = null;
	/// <summary>
	/// The table that making from this view would produce: the next table after the working index,
	/// or the working table itself when nothing is completed and the index is 0.
	/// </summary>
	private MaterialMixTable NextOrPreEquipTable = null;

	private GameObject MakingNeedsObj = null;

	/// <summary>
	/// True when the selected and target lookups returned the same object, in which case the make
	/// button makes it directly.
	/// </summary>
	private bool isWatingtingOnlyEquip = false;

	ArmyType m_ArmyType;
	int m_PartIndex;

	/// <summary>
	/// -1 means no table of this part has been completed.
	/// </summary>
	int CompleteEquipArrayIndex;
	int WorkingEquipArrayIndex = 1;

	//================================================================================//

	public void InitGUI()
	{
		m_MainPanel = NGUI_IDManager.FindInID<Transform>(6720).gameObject;
		equipSlot = NGUI_IDManager.FindInID<EquipSlot>(6721);
		equipNameLabel = NGUI_IDManager.FindInID<UILabel>(6722);
		for(int i = 0; i < equipBuffLabel.Length; ++i)
		{
			equipBuffLabel[i] = NGUI_IDManager.FindInID<UILabel>(6723 + i);
		}
		returnLevelLabel = NGUI_IDManager.FindInID<UILabel>(6728);
		for(int i = 0; i < equipItemSlot.Length; ++i)
		{
			equipItemSlot[i] = NGUI_IDManager.FindInID<ItemSlot>(6731 + i);
		}
		equipMakingBtn = NGUI_IDManager.FindInID<UIButton>(6734);
		MakingNeedsObj = NGUI_IDManager.FindInID<Transform>(6730).gameObject;

		NGUI_IDManager.SetButtonEvent(6734, gameObject, "ClickMakeBtn");
		NGUI_IDManager.SetButtonEvent(6735, gameObject, "ClickPreEquip");
		NGUI_IDManager.SetButtonEvent(6736, gameObject, "ClickNextEquip");
	}

	void ClickMakeBtn()
	{
		if (isWatingtingOnlyEquip == false)
		{
			// The popup gets the shown table as the origin and the target table as the upgrade.
			Main.st_EquipMakingPopUpWindow.OpenWindow(SelectEquipTable, NextOrPreEquipTable);
		}
		else
		{
			if (!Main.st_UserData.m_GoldController.isEnoughValue(SelectEquipTable.m_Price))
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
				return;
			}

			StartCoroutine(Main.st_EquipWindow.REQ_MakingItem(SelectEquipTable, 1));
		}
	}

	void EmptyAllResourceSlot()
	{
		for(int i = 0; i < equipItemSlot.Length; ++i)
		{
			equipItemSlot[i].SetData(null, ItemSlotOpenType.MakingPopUp);
		}
	}

	public int CalculateMakingCnt()
	{

		// Same rule as the dressing room but applied to NextOrPreEquipTable; UpdateWindow calls it
		// only when that table is not null.
		int maximum_making_cnt = 99999;

		for(int i = 0; i < NextOrPreEquipTable.need_material_index.Length; ++i)
		{
			MaterialItemTable material_table = Main.st_GameTableManager.Find_MIT_Table(NextOrPreEquipTable.need_material_index[i]);
			if(material_table != null)
			{
				int need_mat = material_table.unit / NextOrPreEquipTable.need_material_value[i];
				if(maximum_making_cnt > need_mat)
				{
					maximum_making_cnt = need_mat;		
				}
			}
		}

		if (NextOrPreEquipTable.eqip_part == 4 && maximum_making_cnt >= 1)
		{
			return 1;
		}

		return maximum_making_cnt;
	}

	public void OpenWindow(ArmyType armytype, int partindex)
	{
		m_ArmyType = armytype;
		m_PartIndex = partindex;

		CompleteEquipArrayIndex = -1;
		WorkingEquipArrayIndex = 0;

		SelectEquipTable = Main.st_GameTableManager.Find_PartMaxMIX_Table(true, 0, m_ArmyType, m_PartIndex);
		if (SelectEquipTable != null)
		{
			CompleteEquipArrayIndex = SelectEquipTable.el_array_index;
			WorkingEquipArrayIndex = CompleteEquipArrayIndex;
		}

		UpdateWindow();

		m_isVisible = true;
		m_MainPanel.SetActive(true);
	}

	void ClickNextEquip()
	{
		WorkingEquipArrayIndex++;

		// The upper bound here is a fixed 9 rather than a value from the table manager.
		if (WorkingEquipArrayIndex >= 9)
		{
			WorkingEquipArrayIndex = 9;
		}

		UpdateWindow();
	}

	void ClickPreEquip()
	{
		WorkingEquipArrayIndex--;
		if (WorkingEquipArrayIndex < 0)
		{
			WorkingEquipArrayIndex = 0;
		}

		UpdateWindow();
	}

	void UpdateWindow()
	{
		SelectEquipTable = Main.st_GameTableManager.Find_NextOrPreMIX_Table(m_ArmyType, m_PartIndex, WorkingEquipArrayIndex);

		equipNameLabel.text = string.Format("{0}", SelectEquipTable.name[Main.st_UserData.m_LanguageIdx]);

		// All labels are cleared, then filled in order; buffs whose table is missing are skipped
		// without leaving gaps.
		for (int i = 0; i < equipBuffLabel.Length; ++i)
		{
			equipBuffLabel[i].text = string.Empty;
		}

		int buffLabelCnt = 0;

		for (int i = 0; i < SelectEquipTable.abilityBuffList.Count; ++i)
		{
			MaterialMixTable_BuffInfo buff_info = SelectEquipTable.abilityBuffList[i];

			BuffTable buff_table = Main.st_GameTableManager.Find_BUF_Table(buff_info.buffindex);

			if (buff_table != null)
			{
				equipBuffLabel[buffLabelCnt].text = string.Format("- " + buff_table.name[Main.st_UserData.m_LanguageIdx], buff_info.val);
				buffLabelCnt++;
			}
		}

		equipSlot.SetData(SelectEquipTable, EqipSlotOpenType.EquipExplain, m_ArmyType);

		returnLevelLabel.text = string.Format("{0}", SelectEquipTable.return_lv[Main.st_UserData.m_LanguageIdx]);

		// With nothing completed and index 0, the target is table 0 itself; otherwise it is the
		// next index, so completed 2 and working 2 target 3.
		if (CompleteEquipArrayIndex == -1 && WorkingEquipArrayIndex == 0)
		{
			NextOrPreEquipTable = Main.st_GameTableManager.Find_NextOrPreMIX_Table(m_ArmyType, m_PartIndex, WorkingEquipArrayIndex);
		}
		else
		{
			NextOrPreEquipTable = Main.st_GameTableManager.Find_NextOrPreMIX_Table(m_ArmyType, m_PartIndex, WorkingEquipArrayIndex + 1);
		}

		if (NextOrPreEquipTable != null)
		{
			if (SelectEquipTable == NextOrPreEquipTable)
			{
				isWatingtingOnlyEquip = true;
			}
			else
			{
				isWatingtingOnlyEquip = false;
			}

			EmptyAllResourceSlot();

			// Material i goes to slot i; all slots are cleared first so extra slots stay empty.
			for (int i = 0; i < NextOrPreEquipTable.need_material_index.Length; i++)
			{
				MaterialItemTable material_item_table = Main.st_GameTableManager.Find_MIT_Table(NextOrPreEquipTable.need_material_index[i]);

				if (material_item_table != null)
					equipItemSlot[i].SetData(material_item_table, ItemSlotOpenType.MakingPopUp, NextOrPreEquipTable.need_material_value[i]);
			}

			int CalMakingCnt = CalculateMakingCnt();

			// Working index 0 with completed index 0: the button is always shown and enabled only
			// when materials suffice.
			if (WorkingEquipArrayIndex == 0 && CompleteEquipArrayIndex == 0)
			{
				equipMakingBtn.gameObject.SetActive(true);
				if(CalMakingCnt >= 1)
				{
					equipMakingBtn.isEnabled = true;
				}
				else
				{
					equipMakingBtn.isEnabled = false;	
				}
			}
			else
			{
				// pluMinus moves the makeable index from -1 to 0 when nothing is completed. With
				// completed 3, the button is enabled at working 3 (target 4) if materials suffice
				// and hidden at working 5.
				int pluMinus = 0;
				if (CompleteEquipArrayIndex == -1)
				{
					pluMinus = 1;
				}

				if (WorkingEquipArrayIndex == CompleteEquipArrayIndex+pluMinus && CalMakingCnt >= 1)
				{
					equipMakingBtn.isEnabled = true;
					equipMakingBtn.gameObject.SetActive(true);
				}
				else
				{
					if (WorkingEquipArrayIndex > CompleteEquipArrayIndex+pluMinus)
					{
						equipMakingBtn.gameObject.SetActive(false);
					}
					else if (CalMakingCnt == 0)
					{
						equipMakingBtn.gameObject.SetActive(true);
					}
					equipMakingBtn.isEnabled = false;
				}
			}

			MakingNeedsObj.SetActive(true);

			// When browsing below the completed index, the materials panel is hidden.
			if (WorkingEquipArrayIndex < CompleteEquipArrayIndex)
			{
				MakingNeedsObj.SetActive(false);
			}
		}
		else
		{
			// With no target table, direct making is off, the button is disabled and the materials
			// panel is hidden.
			isWatingtingOnlyEquip = false;
			equipMakingBtn.isEnabled = false;
			MakingNeedsObj.SetActive(false);
		}

		CommonFuctions.ActiveSubBtnState(equipMakingBtn);
	}

	public void CloseWindow()
	{
		m_isVisible = false;
		m_MainPanel.SetActive(false);
	}
}
