/*
 * Shows one upgradeable equipment entry: its icon through an EquipSlot, its name in the user's
 * language, and one line for each buff found in the buff table.
 */
using UnityEngine;

public class EqipUpgradeSlot : MonoBehaviour
{
	public MaterialMixTable	m_pMIX;
	public EquipSlot		m_EquipSlot;
	public UILabel			m_ItemNameLabel;
	public UILabel[]		m_EffectsLabel	= new UILabel[5];

	public void SetData( MaterialMixTable mix )
	{
		m_pMIX			= mix;
		m_EquipSlot.SetData (mix, EqipSlotOpenType.EquipUpgradeWindow);
		m_ItemNameLabel.text	= string.Format( "{0}", mix.Name[Main.st_UserData.m_LanguageIdx] );
		// Every label is cleared first, so lines not filled below stay blank.
		for( int i=0; i < m_EffectsLabel.Length; i++ ) {
			m_EffectsLabel[i].text	= string.Empty;
		}
		// count advances only for buffs found in the table, so a missing buff leaves no gap: buffs
		// A, missing and C fill labels 0 and 1. At most five found buffs fit the labels.
		int count = 0;
		for( int i=0; i < mix.BuffList.Count; i++ ) {
			MaterialMixTable_BuffInfo buffinfo = mix.BuffList[i];
			BuffTable buffTble			= Main.st_GameTableManager.Find_BUF_Table( buffinfo.BuffID);
			if( buffTble != null ) {
				// The buff description serves as a format string that receives the buff's value,
				// with "-" placed in front.
				m_EffectsLabel[count].text	= string.Format( "-"+buffTble.Description[Main.st_UserData.m_LanguageIdx], buffinfo.Value );
				count++;
			}
		}
	}

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}
}
