/*
 * Shows read-only details for one mix table in a popup. InitGUI binds the widgets and the close
 * button, so it must run before OpenWindow. OpenWindow fills the title, the slot and the return
 * level. It then shows either the princess dress panel with skill icons and MP (part 5) or a
 * single buff line for any other part.
 */
using UnityEngine;

public class EquipAlbumInfoWindow : MonoBehaviour
{
	GameObject m_MainPanel;
	public bool m_isVisible = false;

	//================================================================================//

	UILabel titleLabel = null;
	EquipSlot equipSlot = null;
	UILabel equipNameLabel = null;
	UILabel equipBuffLabel = null;
	/// <summary>
	/// Icons are bound to IDs 9926 to 9929, and icon i follows needs_ability[i].
	/// </summary>
	PrincessSkillIconInDressRoom[] DressSkillIcons = new PrincessSkillIconInDressRoom [4];
	GameObject p_PrincessMaxDrawInfo = null;
	UILabel p_PrincessMP = null;
	MaterialMixTable equip_table = null;

	//================================================================================//

	public void InitGUI()
	{
		m_MainPanel = NGUI_IDManager.FindInID<Transform>(9920).gameObject;
		titleLabel = NGUI_IDManager.FindInID<UILabel>(9921);
		equipSlot = NGUI_IDManager.FindInID<EquipSlot>(9922);
		equipNameLabel = NGUI_IDManager.FindInID<UILabel>(9923);
		equipBuffLabel = NGUI_IDManager.FindInID<UILabel>(9924);

		p_PrincessMaxDrawInfo = NGUI_IDManager.FindInID<Transform>(9925).gameObject;

		for(int i = 0; i < DressSkillIcons.Length; ++i)
		{
			DressSkillIcons[i] = NGUI_IDManager.FindInID<PrincessSkillIconInDressRoom>(9926+i);
		}
		p_PrincessMP = NGUI_IDManager.FindInID<UILabel>(9932);

		NGUI_IDManager.SetButtonEvent(9931, gameObject, "CloseWindow");
	}

	public void OpenWindow(MaterialMixTable equip_mix_table)
	{
		equip_table = equip_mix_table;

		titleLabel.text = string.Format("{0}", equip_table.name[Main.st_UserData.m_LanguageIdx]);

		// The slot is always filled with ArmyType.Knight, whatever the table's army is.
		equipSlot.SetData(equip_table, EqipSlotOpenType.EquipAlbum, ArmyType.Knight);
		equipNameLabel.text = string.Format("{0}", equip_table.return_lv[Main.st_UserData.m_LanguageIdx]);

		// Part 5 uses the dress layout and clears the buff line.
		if (equip_table.eqip_part == 5)
		{
			for (int i = 0; i < DressSkillIcons.Length; ++i)
			{
				// A value of -1 hides the icon; a failed lookup still shows the icon with its old
				// data.
				if (equip_table.needs_ability[i] == -1)
					DressSkillIcons[i].gameObject.SetActive(false);
				else
				{
					PrincessSkillTable skill_table = Main.st_GameTableManager.Find_PST_Table(equip_table.needs_ability[i]);
					if (skill_table != null)
					{
						DressSkillIcons[i].SetData(skill_table);
					}
					DressSkillIcons[i].gameObject.SetActive(true);
				}
			}
			p_PrincessMP.text = string.Format("MP [22ff22]+{0}", equip_table.abilityBuffList[0].val);

			p_PrincessMaxDrawInfo.SetActive(true);
			equipBuffLabel.text = string.Empty;
		}
		else
		{
			p_PrincessMaxDrawInfo.SetActive(false);
			// Reads only the first buff. The buff name is the format string, so a {0} in it
			// receives the value; if the lookup fails, the label keeps its previous text.
			for (int i = 0; i < 1; ++i)
			{
				MaterialMixTable_BuffInfo buff_info = equip_table.abilityBuffList[i];

				BuffTable buff_table = Main.st_GameTableManager.Find_BUF_Table(buff_info.buffindex);
				if (buff_table != null)
					equipBuffLabel.text = string.Format("- "+buff_table.name[Main.st_UserData.m_LanguageIdx], buff_info.val);
			}
		}

		m_isVisible = true;
		m_MainPanel.SetActive(true);
	}

	public void CloseWindow()
	{
		m_isVisible = false;
		m_MainPanel.SetActive(false);
	}
}
