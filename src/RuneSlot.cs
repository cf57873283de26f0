using UnityEngine;

/// <summary>
/// A rune socket's icon on a hero card or a pet row; empty when the socket holds no rune.
/// </summary>
public class RuneSlot : MonoBehaviour
{
	public RuneTable m_pRuneTable;

	public UISprite m_IconSprite;
	public UISprite m_GradeBG;

	public void SetData(RuneTable pRuneTable)
	{
		m_pRuneTable = pRuneTable;

		if (m_pRuneTable == null)
		{
			m_IconSprite.gameObject.SetActive(false);
			m_GradeBG.spriteName = "rune_frame0";
			return;
		}

		m_IconSprite.gameObject.SetActive(true);
		m_IconSprite.spriteName = string.Format("rune{0}", m_pRuneTable.m_nIndex + 1);
		m_GradeBG.spriteName = string.Format("rune_frame{0}", m_pRuneTable.m_Grade);
	}
}
