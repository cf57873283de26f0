/*
 * Shows one album entry for a mixable item. The entry displays a hidden placeholder until
 * IsOpen[0] is true; once open, it shows the icon, grade stars, grade background and name. SetData
 * stores the data and redraws the entry, and a click opens the album info window only for open
 * entries.
 */
using UnityEngine;

public class EquipAlbumSlot : MonoBehaviour
{
	public bool bInit;

	public MaterialMixTable	m_pMIX;

	public CharStarController	m_CharStarController;
	public UISprite				m_ItemImageSprite;
	public UILabel				m_ItemCntLabel;
	public UISprite				m_GradeBG;
	public UILabel				m_ItemNameLabel;
	private EqipSlotOpenType	m_EqipSlotOpenType;
	public GameObject			m_ShowRoot;
	public GameObject			m_HideRoot;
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
		if( m_pMIX.IsOpen[0] ){
			Main.st_EquipAlbumInfoWindow.OpenWindow (m_pMIX);
		}
	}

	private void UpdateWindow()
	{
		// A locked entry shows only the hidden root and returns before any sprite or label is
		// touched.
		if( m_pMIX.IsOpen[0] == false ) {
			m_ShowRoot.SetActive( false );
			m_HideRoot.SetActive( true );
			return;
		}
		int star = m_pMIX.Grade;
		float width = 4.5f;
		Vector3 pos = m_CharStarController.transform.localPosition;
		// The star row shifts right 4.5 units for each grade above one, truncated to an int: grade
		// 1 gives 0, grade 3 gives 9, and grade 4 gives 13.5, which becomes 13.
		pos.x = (int)(star * width - width );
		m_CharStarController.transform.localPosition = pos;
		m_CharStarController.SetStar( star );

		m_ItemImageSprite.spriteName	= m_pMIX.ImageName;
		// The background sprite name is built from the grade, so grade 3 gives "box_3grade".
		m_GradeBG.spriteName			= string.Format( "box_{0}grade", m_pMIX.Grade);
		m_ItemNameLabel.text			= string.Format( "{0}", m_pMIX.Name[Main.st_UserData.m_LanguageIdx] );
		m_ItemImageSprite.gameObject.SetActive(true);

		m_ShowRoot.SetActive( true );
		m_HideRoot.SetActive( false );
	}

	public void SetData( MaterialMixTable mix, EqipSlotOpenType openType, ArmyType armyType = 0, int slotIndex = -1 )
	{
		m_ArmyType		= armyType;
		m_pMIX			= mix;
		m_EqipSlotOpenType	= openType;
		m_iSlotIndex	= slotIndex;

		UpdateWindow();
	}

	/// <summary>
	/// Set while the slot is taken from its window's pool.
	/// </summary>
	public bool m_bOpen;
}
