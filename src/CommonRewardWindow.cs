/*
 * Shows one shared reward popup with several layouts: gold with an icon, a special weapon, a rune,
 * or a crafted equipment or armor item. Because the same panel is reused, the open methods switch
 * the slots on and off for their layout before filling it. Each then sets the description and
 * shows m_MainPanel. CloseWindow only hides the panel and clears m_isVisible; slot contents stay
 * in place until the next open.
 */
using UnityEngine;

public class CommonRewardWindow : MonoBehaviour 
{
	public GameObject m_MainPanel;

	public bool m_isVisible;

	UISprite m_IconSprite;
	UILabel m_GoldLabel;

	UILabel m_StrFormatLabel;

	UILabel m_DescLabel;

	GameObject m_GoldInfoObject;

	EquipSlot m_EquipSlot;
	EquipSlot m_ArmorSlot;
	SpecialWeaponSlot m_SwtSlot;
	RuneSlot2 m_RuneSlot;

	public void InitGUI()
	{
		m_MainPanel = NGUI_IDManager.FindInID<Transform>( 3700 ).gameObject ;
		
		m_IconSprite = NGUI_IDManager.FindInID<UISprite>( 3701 );
		
		m_GoldLabel = NGUI_IDManager.FindInID<UILabel>( 3702 );
		m_StrFormatLabel = NGUI_IDManager.FindInID<UILabel>( 3703 );
		
		m_DescLabel = NGUI_IDManager.FindInID<UILabel>( 3704 );
		
		NGUI_IDManager.SetButtonEvent( 3720, gameObject,"CloseWindow");
		
		m_EquipSlot = NGUI_IDManager.FindInID<EquipSlot>( 3705 );
		m_GoldInfoObject = NGUI_IDManager.FindInID<Transform>( 3706 ).gameObject ;

		m_ArmorSlot = NGUI_IDManager.FindInID<EquipSlot>(3707);

		m_SwtSlot = NGUI_IDManager.FindInID<SpecialWeaponSlot>(3708);

		m_RuneSlot = NGUI_IDManager.FindInID<RuneSlot2>(3709);
    }

	public void OpenRewardWindow(string boundDesc, string addedFormatString, string iconStr, int gold)
	{
		m_GoldInfoObject.SetActive(true);
		m_EquipSlot.gameObject.SetActive(false);
		m_ArmorSlot.gameObject.SetActive(false);
		m_SwtSlot.gameObject.SetActive(false);
		m_RuneSlot.gameObject.SetActive(false);

		m_IconSprite.spriteName = iconStr;

		m_StrFormatLabel.text = string.Format("{0}" , addedFormatString);
		// N0 groups thousands and shows no decimals, so 1234567 appears as "1,234,567" under a
		// culture that uses commas.
		m_GoldLabel.text = string.Format("{0:N0}" , gold);

		m_DescLabel.text = boundDesc;

		m_isVisible = true;
		m_MainPanel.SetActive(true);
	}

	public void OpenWeaponRewardWindow(string boundDesc, int weaponIndex)
	{
		m_SwtSlot.gameObject.SetActive(true);
		m_GoldInfoObject.SetActive(false);
		m_EquipSlot.gameObject.SetActive(false);
		m_ArmorSlot.gameObject.SetActive(false);
		m_RuneSlot.gameObject.SetActive(false);

		// If no table row matches, the slot is shown with whatever data it last held.
		SpecialWeaponTable swtTable = Main.st_GameTableManager.Find_SWT_Table(weaponIndex);
		if (swtTable != null)
		{
			m_SwtSlot.SetData(swtTable);
		}
		m_DescLabel.text = boundDesc;

		m_isVisible = true;
		m_MainPanel.SetActive(true);
	}

	public void OpenRuneRewardWindow(string boundDesc, int weaponIndex)
	{
		m_SwtSlot.gameObject.SetActive(false);
		m_GoldInfoObject.SetActive(false);
		m_EquipSlot.gameObject.SetActive(false);
		m_ArmorSlot.gameObject.SetActive(false);
		m_RuneSlot.gameObject.SetActive(true);

		// weaponIndex is looked up in the rune table here.
		RuneTable pRunTable = Main.st_GameTableManager.Find_RNT_Table(weaponIndex);
		if (pRunTable != null)
		{
			m_RuneSlot.SetData(pRunTable);
		}
		m_DescLabel.text = boundDesc;

		m_isVisible = true;
		m_MainPanel.SetActive(true);
	}

	public void OpenEquipWindow(int nIndex)
	{
		m_GoldInfoObject.SetActive(false);
		m_RuneSlot.gameObject.SetActive(false);

		MaterialMixTable mixTable = Main.st_GameTableManager.Find_MIX_Table(nIndex);

		if (mixTable != null)
		{
			// The mix table's result type decides between the equipment slot and the armor slot;
			// either one is filled with ArmyType.Knight and -1.
			if(mixTable.m_ResultTable == (int)ItemTableType.EQIP)
			{
				m_EquipSlot.gameObject.SetActive(true);
				m_ArmorSlot.gameObject.SetActive(false);
				m_SwtSlot.gameObject.SetActive(false);
				m_EquipSlot.SetData(mixTable, EqipSlotOpenType.EquipMakeCommonRewardWindow, ArmyType.Knight, -1);
			}

			if (mixTable.m_ResultTable == (int)ItemTableType.ARMOR)
			{
				m_EquipSlot.gameObject.SetActive(false);
				m_ArmorSlot.gameObject.SetActive(true);
				m_SwtSlot.gameObject.SetActive(false);
				m_ArmorSlot.SetData(mixTable, EqipSlotOpenType.EquipMakeCommonRewardWindow, ArmyType.Knight, -1);
			}

			// Text 276 from ErrorList is the format string, filled with the item name in the
			// user's language.
			m_DescLabel.text = string.Format(ErrorList.GetErrorText(276), mixTable.m_Name[Main.st_UserData.m_LanguageIdx]);
		}

		// The panel opens even when no mix table row matches; the description then keeps its
		// previous text.
		m_isVisible = true;
		m_MainPanel.SetActive(true);
	}

	public void CloseWindow()
	{
		m_isVisible = false;
		m_MainPanel.SetActive(false);
	}
}
