/*
 * Shows one craftable recipe in the making list. SetData stores a MaterialMixTable row, picks the
 * grade frame from its make type, sets the image and localized name, and fills the progress bar
 * with GetMakingGauge. GetMakingGauge reads the owned count of each required material from the
 * material table. ClickBtn passes the slot to the making window.
 */
using UnityEngine;

public class MakingItemSlot : MonoBehaviour{
	public bool bAC;
	public UISprite		m_ItemImageSprite;
	public UISprite		m_DressImageSprite;
	public UILabel		m_ItemNameLabel;
	public MaterialMixTable m_pMIX;
	public UISlider     m_MaterialProgressBar;
    public CharStarController m_StarCtrl;
    public UISprite     m_GradeBG;
    //
    float GetMakingGauge()
    {
        int count = 0;
        float Gauge = 0;
        for (int i = 0; i < m_pMIX.m_MinusArray.Length; i++)
        {
            MaterialItemTable MT = Main.st_GameTableManager.Find_MIT_Table(m_pMIX.m_MinusArray[i]);
            if (MT != null)
            {
                count++;
                float temp = (float)(int)MT.m_Cnt / m_pMIX.m_MinusCntArray[i];
                if (temp > 1f)
                {
                    temp = 1f;
                }

                Gauge += temp;
            }
        }
        float avrg = Gauge / count;
        return avrg;
    }
	
	public void SetData(MaterialMixTable MIX)
	{
		m_pMIX = MIX;

        // Default frame for make types other than 1, 2 and 3, and for type 2 when no summon stone
        // row is found.
        m_GradeBG.spriteName = "box_1grade";
		
		int nType = m_pMIX.m_MakeType;
        // Type 2 takes its frame from the summon stone grade plus one, e.g. grade 2 gives
        // box_3grade. Both branches show the item sprite and hide the dress sprite.
        if (nType == 2) // 코스튬 이미지
		{
			m_DressImageSprite.gameObject.SetActive(false);
			m_ItemImageSprite.gameObject.SetActive(true);

            SummonStoneTable SUT = Main.st_GameTableManager.Find_SUT_Table(m_pMIX.m_DressID);
            if (SUT != null)
            {
                m_GradeBG.spriteName = string.Format("box_{0}grade", SUT.m_Grade + 1);
            }
		}
		else
		{
			m_DressImageSprite.gameObject.SetActive(false);
			m_ItemImageSprite.gameObject.SetActive(true);
            // 등급
            if (m_pMIX.m_MakeType == 1)
            {                
                m_GradeBG.spriteName = string.Format("box_5grade");
            }
            if (m_pMIX.m_MakeType == 3)
            {
                m_GradeBG.spriteName = string.Format("box_5grade");
            }
		}

		m_ItemImageSprite.spriteName = m_pMIX.m_PrefabName;
        m_MaterialProgressBar.value = GetMakingGauge();
		m_ItemNameLabel.text = string.Format("{0}", m_pMIX.m_Name[DataManager.m_SelectedLanguage]);
	}
	
	void ClickBtn()
	{
        Main.st_MakingWindow.ClickMakingItemSlot(this);
	}
	#region UNITY
	void Start()
    {

    }

    void Update()
    {

    }
	#endregion

	/// <summary>
	/// Property access to bAC.
	/// </summary>
	public bool m_isActive { get { return bAC; } set { bAC = value; } }
}
