/*
 * Fills a slot from a special weapon row index. On click it queues a confirm message through
 * Main.st_MessageBoxManager and leaves this slot, or the weapon row, in a field of that manager
 * for the answer. With no row, the slot shows its empty marker and ignores clicks.
 */
using UnityEngine;

/// <summary>
/// One special weapon with its name, value and count: the hero's weapon in
/// SpecialWeaponSettingWindow (Setting; -1 none) or one the player may give the hero
/// (SettingList). A click offers taking it off or putting it on.
/// </summary>
public class WeaponExplainSlot : MonoBehaviour
{
	public bool isUse;

	public WeaponExplainSlotType m_Type;
	public SpecialWeaponTable m_pSpecialWeaponTable;

	public UILabel m_NameLabel;
	public UILabel m_ValueLabel;
	public UILabel m_CountLabel;
	public UISprite m_IconSprite;
	public GameObject m_EmptyObj;

	public void SetData(int weaponIndex)
	{
		m_pSpecialWeaponTable = null;
		// A negative index skips the lookup and gives the empty state.
		if (weaponIndex >= 0)
			m_pSpecialWeaponTable = Main.st_GameTableManager.Find_SWT_Table(weaponIndex);

		m_EmptyObj.SetActive(m_pSpecialWeaponTable == null);

		if (m_pSpecialWeaponTable == null)
		{
			m_IconSprite.gameObject.SetActive(false);
			m_NameLabel.text = string.Empty;
			m_ValueLabel.text = string.Empty;
			m_CountLabel.text = string.Empty;
			return;
		}

		m_IconSprite.gameObject.SetActive(true);
		m_IconSprite.spriteName = m_pSpecialWeaponTable.MODEL_NAME;
		m_NameLabel.text = GetName();
		// The value shows two decimals. The count is cut to an integer and gets group separators:
		// a held count of 1234.7 shows as x1,234 under an English culture.
		m_ValueLabel.text = string.Format("{0:F2}", m_pSpecialWeaponTable.fValue);

		if (m_Type == WeaponExplainSlotType.Setting)
			m_CountLabel.text = string.Empty;
		else
			m_CountLabel.text = string.Format("x{0:N0}", (int)m_pSpecialWeaponTable.Have);
	}

	string GetName()
	{
		// An enchant level above zero is put before the name, as in "+3 " and the name. The same
		// text is used in the click messages.
		if (m_pSpecialWeaponTable.iEnchant > 0)
			return string.Format("+{0} {1}", m_pSpecialWeaponTable.iEnchant, m_pSpecialWeaponTable.szName);

		return string.Format("{0}", m_pSpecialWeaponTable.szName);
	}

	void OnClick()
	{
		// Clicks do nothing unless the setting window reports that it is open.
		if (m_pSpecialWeaponTable == null || Main.st_SpecialWeaponSettingWindow.bOpenWindow == false)
			return;

		if (m_Type == WeaponExplainSlotType.Setting)
		{
			Main.st_MessageBoxManager.m_pRemoveSepcialWeaponExplainSlot = this;
			Main.st_MessageBoxManager.Add_Message(GameMessageType.RemoveSpecialWeapon, GetName());
		}
		else
		{
			Main.st_MessageBoxManager.m_SettingSpecialWeaponTable = m_pSpecialWeaponTable;
			Main.st_MessageBoxManager.Add_Message(GameMessageType.SettingSpecialWeapon, GetName());
		}
	}
}
