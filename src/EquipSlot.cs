/*
 * Shows one equipment icon with grade stars, a grade background and an optional name for a
 * MaterialMixTable, or an empty slot when given null. SetData records the open type and slot index
 * that decide what a click does. Only the EquipSlot type forwards the slot index to the equip slot
 * window.
 */
using UnityEngine;

public class EquipSlot : MonoBehaviour
{
	public bool bInit;

	public MaterialMixTable	m_pMIX;

	public CharStarController	m_CharStarController;
	public UISprite				m_ItemImageSprite;
	public UILabel				m_ItemCntLabel;
	public UISprite				m_GradeBG;
	public UILabel				m_ItemNameLabel;
	private EqipSlotOpenType	m_EqipSlotOpenType;
	public GameObject			m_SelectFrameObj;
	private ArmyType			m_ArmyType;
	public int					m_iSlotIndex;

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	private void ClickBtn()
	{
		// Only the EquipSlot open type reacts to a click; for the other listed types, the click
		// does nothing.
		switch( m_EqipSlotOpenType ) {
		case EqipSlotOpenType.EquipSlot:
			Main.st_EquipSlotWindow.ClickSlot (m_iSlotIndex);
			break;
		case EqipSlotOpenType.EquipExplain:
			break;
		case EqipSlotOpenType.EquipUpgradeWindow:
 
			break;
		}
	}

	private void UpdateWindow()
	{
		// A null mix blanks the icon, count, background and name, which leaves the slot empty.
		if( m_pMIX == null ) {
			m_ItemImageSprite.gameObject.SetActive(false);
			m_ItemCntLabel.text				= string.Empty;
			m_GradeBG.spriteName			= string.Empty;
			// The name label can be unassigned on some slots, so it is checked before each use.
			if( m_ItemNameLabel != null ) {
				m_ItemNameLabel.text			= string.Empty;
			}
			return;
		}
		int star = m_pMIX.Grade;
		float width = 4.5f;
		Vector3 pos = m_CharStarController.transform.localPosition;
		// The shift is 4.5 units for each grade above one, truncated to an int: grade 4 gives
		// 13.5, which becomes 13.
		pos.x = (int)(star * width - width );
		m_CharStarController.transform.localPosition = pos;
		m_CharStarController.SetStar( star );

		m_ItemImageSprite.spriteName	= m_pMIX.ImageName;
		m_GradeBG.spriteName			= string.Format( "box_{0}grade", m_pMIX.Grade);
		if( m_ItemNameLabel != null ) {
			m_ItemNameLabel.text			= string.Format( "{0}", m_pMIX.Name[Main.st_UserData.m_LanguageIdx] );
		}
		m_ItemImageSprite.gameObject.SetActive(true);
	}

	public void SetData( MaterialMixTable mix, EqipSlotOpenType openType, ArmyType armyType = ArmyType.Knight, int slotIndex = -1 )
	{
		m_ArmyType		= armyType;
		m_pMIX			= mix;
		m_EqipSlotOpenType	= openType;
		m_iSlotIndex	= slotIndex;

		UpdateWindow();
	}
}
