using UnityEngine;

/// <summary>
/// A special weapon with its icon, name and value, as rewards and the weapon enchant window show it.
/// </summary>
public class SpecialWeaponSlot : MonoBehaviour
{
	public SpecialWeaponTable m_pSpecialWeaponTable;

	public UISprite m_IconSprite;
	public UILabel m_NameLabel;
	public UILabel m_ValueLabel;

	public void SetData(SpecialWeaponTable pSWT)
	{
		m_pSpecialWeaponTable = pSWT;
		if (m_pSpecialWeaponTable == null)
			return;

		m_IconSprite.spriteName = m_pSpecialWeaponTable.MODEL_NAME;
		if (m_pSpecialWeaponTable.iEnchant > 0)
			m_NameLabel.text = string.Format("+{0} {1}", m_pSpecialWeaponTable.iEnchant, m_pSpecialWeaponTable.szName);
		else
			m_NameLabel.text = string.Format("{0}", m_pSpecialWeaponTable.szName);
		m_ValueLabel.text = string.Format("{0:F2}", m_pSpecialWeaponTable.fValue);
	}
}
