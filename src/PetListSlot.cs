using UnityEngine;

/// <summary>
/// One row in the pet list. SetData keeps the PetTable in m_pPET and then refreshes the row.
/// </summary>
public class PetListSlot : MonoBehaviour
{
    public UISprite m_ImageSprite;
    public UILabel m_NameLabel;
    public UILabel m_OptionLabel;
    public UISlider m_ExpGauge;
    public UILabel m_ExpLabel;
    public UIToggle m_UseCheckBox;



    public PetTable m_pPET;
   /// <summary>
   /// Unity replaces this three-element default with the array serialized on the object.
   /// </summary>
   public RuneSlot[] m_RuneSlots = new RuneSlot[3];

	// Update is called once per frame
	void Update () {

	}

    void ClickLevelUpBtn0()
    {
        
    }
    void ClickLevelUpBtn1()
    {

    }
    void ClickLevelUpBtn2()
    {

    }

    public void UpdateWindow()
    {              
    }

    public void SetData( PetTable _pet )
    {
        m_pPET = _pet;
        UpdateWindow();
    }

    /// <summary>
    /// Set while the slot is taken from its window's pool.
    /// </summary>
    public bool m_bIsVisible;
}
