/*
 * Shows four equipment slots for one army type next to a preview of the owned character of that
 * type. InitGUI binds the widgets once and ignores later calls. OpenWindow refreshes the slots and
 * builds the preview, then reselects m_SelectEquipSlot, which opens the making window for that
 * part. The selected slot persists between openings, so the window reopens on the last chosen
 * part, which is 0 at first.
 */
using UnityEngine;

public class EquipSlotWindow : MonoBehaviour
{
	private GameObject m_MainPanel;

	private bool isInitGUI = false;

	public bool m_isVisible = false;

	//================================================================================//

	private EquipSlot[] equipSlot = new EquipSlot[4];
	private InGUICharSortingController CharSortingController;

	//================================================================================//

	private ArmyType m_ArmyType;

	public int m_SelectEquipSlot;

	//================================================================================//

	public void InitGUI()
	{
		// Guards against rebinding on repeated calls.
		if (isInitGUI) return;
		isInitGUI = true;

		m_MainPanel = NGUI_IDManager.FindInID<Transform>(6770).gameObject;

		for(int i = 0; i < 4; ++i)
		{
			equipSlot[i] = NGUI_IDManager.FindInID<EquipSlot>(6771+i);
		}

		CharSortingController = NGUI_IDManager.FindInID<InGUICharSortingController>(6775);
	}

	public void ClickSlot(int slot)
	{
		// Stores the choice and opens the making window for that part, then shows the selection
		// frame on the chosen slot only.
		m_SelectEquipSlot = slot;

		Main.st_EquipMakingWindow.OpenWindow(m_ArmyType, slot);

		for(int i = 0; i < 4; ++i)
		{
			if (slot == i)
			{
				equipSlot[i].m_SelectFrameObj.SetActive(true);
			}
			else
			{
				equipSlot[i].m_SelectFrameObj.SetActive(false);
			}
		}
	}

	public void OpenWindow(ArmyType army_index)
	{
		m_ArmyType = army_index;

		UpdateWindow();

		ShowChar(army_index);

		// Goes through the global instance; that call also opens the making window for the
		// remembered part.
		Main.st_EquipSlotWindow.ClickSlot(m_SelectEquipSlot);

		m_MainPanel.SetActive(true);
		m_isVisible = true;
	}

	void ShowChar(ArmyType armytype)
	{
		NGUI_IDManager.ClearSubObj(CharSortingController.gameObject);

		// When no owned character matches, the preview stays empty after clearing.
		CharInvenData char_data = Main.st_CharacterManager.GetArmyTypeCharInMyChars(armytype);

		if (char_data != null)
		{
			GameObject equipObj = null;
			equipObj = (GameObject)Instantiate(Resources.Load(char_data.character_table.prefab_path));

			// The weapon look is applied before the model's layer is changed and it is parented.
			Main.st_CharacterManager.SetWeaponImg(equipObj, char_data);

			NGUITools.SetChildLayer(equipObj.transform, LayerMask.NameToLayer("NGUI"));
			if (equipObj != null)
			{
				Transform sceneObj = equipObj.transform;

				sceneObj.parent = CharSortingController.gameObject.transform;
				sceneObj.localPosition = Vector3.zero;
				sceneObj.localRotation = Quaternion.identity;
				sceneObj.localScale = Vector3.one;
				sceneObj.gameObject.layer = CharSortingController.gameObject.layer;
			}

			CharSortingController.Init();
		}		
	}

	public void CloseWindow()
	{
		NGUI_IDManager.ClearSubObj(CharSortingController.gameObject);
		CharSortingController.Stop();

		m_MainPanel.SetActive(false);
		m_isVisible = false;
	}

	public void UpdateWindow()
	{
		for(int i = 0; i < equipSlot.Length; ++i)
		{
			// Slot i uses part index i and gets the same lookup the making window uses for its
			// completed index, passed on even when it is null.
			MaterialMixTable table = Main.st_GameTableManager.Find_PartMaxMIX_Table(true, 0, m_ArmyType, i);
			equipSlot[i].SetData(table, EqipSlotOpenType.EquipSlot, m_ArmyType, i);
		}

	}
}
