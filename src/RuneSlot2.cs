using UnityEngine;

/// <summary>
/// A rune with its icon, name and value, as rewards and the rune enchant window show it.
/// </summary>
public class RuneSlot2 : MonoBehaviour
{
	/// <summary>
	/// Set while the slot is taken from its window's pool.
	/// </summary>
	public bool bInst;

	public RuneTable m_pRuneTable;

	public UISprite m_IconSprite;
	public UISprite m_GradeBG;
	public UILabel m_NameLabel;
	public UILabel m_ValueLabel;

	public void SetData(RuneTable pRuneTable)
	{
		m_pRuneTable = pRuneTable;
		if (m_pRuneTable == null)
			return;

		m_IconSprite.spriteName = string.Format("rune{0}", m_pRuneTable.m_nIndex + 1);
		m_GradeBG.spriteName = string.Format("rune_frame{0}", m_pRuneTable.m_Grade);
		m_NameLabel.text = CommonFuctions.GetRuneFullName(m_pRuneTable);
		m_ValueLabel.text = string.Format("{0:F2}", m_pRuneTable.fValue);
	}
}
