/*
 * Shows one rune in a list or socket and turns a click into the action of its place. SetData looks
 * the rune up by index and fills the icon, frame, name, value and count, or clears them for a
 * negative or unknown index. For sockets and the setting list, OnClick first stores this slot, its
 * index or its rune on the message box manager and then queues the message; extract and pet feed
 * places open their windows directly.
 */
using UnityEngine;

/// <summary>
/// One rune with its name, value and count, in one of four places (m_SlotType): a rune socket of
/// the hero in RuneSettingWindow (Setting: -1 an empty socket, -2 a locked one), the runes the
/// player may put in (SettingList), the runes to extract (ExtractList) or to feed the pet
/// (PetExpList). A click does what its place offers.
/// </summary>
public class RuneExplainSlot : MonoBehaviour
{
	public bool m_bUse;

	public int m_iSlotIndex;
	public RuneExplainSlotType m_SlotType;

	public RuneTable m_pRuneTable;
	/// <summary>
	/// Keeps the raw index, so -1 and -2 stay apart even though m_pRuneTable is null for both.
	/// </summary>
	int m_RuneIndex = -1;

	public UILabel m_NameLabel;
	public UILabel m_ValueLabel;
	public UILabel m_CountLabel;
	public UISprite m_IconSprite;
	public UISprite m_GradeBG;
	public GameObject m_EmptyObj;
	public GameObject m_LockObj;

	public void SetData(int runeIndex)
	{
		m_RuneIndex = runeIndex;
		m_pRuneTable = null;
		if (runeIndex >= 0)
			m_pRuneTable = Main.st_GameTableManager.Find_RNT_Table(runeIndex);

		m_LockObj.SetActive(m_RuneIndex == -2);
		// An index of 0 or more with no table row also shows as empty; -2 shows only the lock.
		m_EmptyObj.SetActive(m_pRuneTable == null && m_RuneIndex != -2);

		if (m_pRuneTable == null)
		{
			m_IconSprite.gameObject.SetActive(false);
			m_NameLabel.text = string.Empty;
			m_ValueLabel.text = string.Empty;
			m_CountLabel.text = string.Empty;
			return;
		}

		m_IconSprite.gameObject.SetActive(true);
		// An m_nIndex of 0 gives "rune1"; a grade of 3 gives "rune_frame3".
		m_IconSprite.spriteName = string.Format("rune{0}", m_pRuneTable.m_nIndex + 1);
		m_GradeBG.spriteName = string.Format("rune_frame{0}", m_pRuneTable.m_Grade);
		m_NameLabel.text = CommonFuctions.GetRuneFullName(m_pRuneTable);
		// Two decimals: 1.5 shows as "1.50".
		m_ValueLabel.text = string.Format("{0:F2}", m_pRuneTable.fValue);

		// A socket shows no count; list places show Remain cut to a whole number, 1234 as "x1,234"
		// with the culture's group separator.
		if (m_SlotType == RuneExplainSlotType.Setting)
			m_CountLabel.text = string.Empty;
		else
			m_CountLabel.text = string.Format("x{0:N0}", (int)m_pRuneTable.Remain);
	}

	void OnClick()
	{
		switch (m_SlotType)
		{
		case RuneExplainSlotType.Setting:
			// Socket clicks do nothing unless RuneSettingWindow is open; a click on an empty
			// socket (-1) does nothing either.
			if (Main.st_RuneSettingWindow.isOpen == false)
				return;

			if (m_RuneIndex == -2)
			{
				Main.st_MessageBoxManager.m_RuneSlotUnlockIndex = m_iSlotIndex;
				// The socket is shown counted from 1, so socket 0 appears as "1".
				Main.st_MessageBoxManager.Add_Message(GameMessageType.UnlockRuneSlot, string.Format("{0}", m_iSlotIndex + 1));
			}
			else if (m_pRuneTable != null)
			{
				// This slot is stored so the RemoveRune message can refer back to it.
				Main.st_MessageBoxManager.m_pRemoveRuneExplainSlot = this;
				Main.st_MessageBoxManager.Add_Message(GameMessageType.RemoveRune, CommonFuctions.GetRuneFullName(m_pRuneTable));
			}
			break;

		case RuneExplainSlotType.SettingList:
			if (m_pRuneTable == null)
				return;
			Main.st_MessageBoxManager.m_SettingRuneTable = m_pRuneTable;
			Main.st_MessageBoxManager.Add_Message(GameMessageType.SettingRune, CommonFuctions.GetRuneFullName(m_pRuneTable));
			break;

		case RuneExplainSlotType.ExtractList:
			if (m_pRuneTable != null)
				Main.st_ExtractRuneWindow.OpenWindow(m_pRuneTable);
			break;

		case RuneExplainSlotType.PetExpList:
			if (m_pRuneTable != null)
				Main.st_PetExpRuneWindow.OpenWindow(m_pRuneTable);
			break;
		}
	}

	/// <summary>
	/// A hero's socketed rune opens the rune enchant window.
	/// </summary>
	void ClickEnchantBtn()
	{
		if (m_SlotType != RuneExplainSlotType.Setting || m_pRuneTable == null)
			return;

		Main.st_EnchantRuneWindow.OpenWindow(Main.st_RuneSettingWindow.m_TargetCharInvenData, this);
	}

	/// <summary>
	/// Three names for the one m_bUse flag; setting any of them changes all three.
	/// </summary>
	public bool isOpen { get { return m_bUse; } set { m_bUse = value; } }
	public bool m_bOpen { get { return m_bUse; } set { m_bUse = value; } }
	public bool m_inUse { get { return m_bUse; } set { m_bUse = value; } }
	/// <summary>
	/// RuneSlotIndex and m_Bar both read and write m_iSlotIndex, and the two names below both read
	/// and write m_SlotType.
	/// </summary>
	public int RuneSlotIndex { get { return m_iSlotIndex; } set { m_iSlotIndex = value; } }
	public int m_Bar { get { return m_iSlotIndex; } set { m_iSlotIndex = value; } }
	public RuneExplainSlotType m_MyRuneExpType { get { return m_SlotType; } set { m_SlotType = value; } }
	public RuneExplainSlotType setRuneSlotType { get { return m_SlotType; } set { m_SlotType = value; } }
}
