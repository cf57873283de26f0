/*
 * Shows one character table entry as a sprite named "chr_" plus its index, with stars for its
 * grade. SetData stores the entry and then calls UpdateWindow, which hides the slot when the entry
 * is null and otherwise leaves its active state as it is.
 */
using UnityEngine;

public class CharListSlot : MonoBehaviour {

	public bool m_bClick = false;
	public CharTable m_pCHT = null;	// Table
	
	public UISprite m_CharSprite = null;
	public CharStarController m_CharStarController = null;

	public GameObject m_ShowRoot = null;
	public GameObject m_HideRoot = null;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void UpdateWindow()
	{
		if (m_pCHT == null)
		{
			this.gameObject.SetActive(false);
			return;
		}
	}

	void ClickChar()
	{
	}
	
	public void SetData(CharTable ParCHT)
	{
		m_pCHT = ParCHT;
		if (m_pCHT != null)
		{
			m_CharSprite.spriteName = string.Format("chr_{0}", m_pCHT.m_iIndex);
			m_CharStarController.SetStar(m_pCHT.m_iGrade);

		}
		
		UpdateWindow();
	}
}
