/*
 * A material item icon with three display modes. SetData stores the material, mode and count, then
 * redraws. The stage list shows no count, the making popup compares the held count with the needed
 * one, and stage results show the dropped count, greyed at zero. Where present, a shortcut button
 * finds the first stage that lists this material first and asks whether to enter it.
 */
using UnityEngine;

public enum ItemSlotOpenType
{
	StageList,
	MakingPopUp,
	StageResult
}

public	class	ItemSlot : MonoBehaviour
{
	public	bool	m_isInit;

	public	MaterialItemTable	m_pMIT;

	public	UISprite	m_ItemImageSprite;

	public	UILabel		m_ItemCntLabel;

	public	UISprite	m_GradeBG;

	public	UILabel		m_ItemNameLabel;

	public	UIButton	m_MITShorCutBtn;


    ItemSlotOpenType m_OpenType;

    /// <summary>
    /// Needed or dropped count depending on mode; -1 when SetData gets none.
    /// </summary>
    int m_iMinCnt = -1;

	/// <summary>
	/// Linear scan of the stage table that returns the first stage whose first material is this
	/// one. Null entries are skipped, and null is returned when none matches.
	/// </summary>
	StageStateTable FindMITFirstStage()
	{
		for(int i=0;i<Main.st_GameTableManager.m_SST.Length;i++)
		{
			StageStateTable pSST = Main.st_GameTableManager.m_SST[i];

			if( pSST == null )
				continue;

			if( pSST.mitList[0] == m_pMIT.material_uniq_id)
			{
				return	pSST;
			}

		}

		return null;

	}

	public	void	ClickMITShortCut()
	{
		if( m_MITShorCutBtn == null )
			return;

		// Clears both elite flags so the shortcut leads into a normal stage.
		Main.st_Stage.m_isEliteNormalDungeon = false;		
		Main.st_Stage.m_isEliteDungeon = false;		

		StageStateTable find_sst = FindMITFirstStage();
		if( find_sst != null )
		{
			// Stages whose rgid is more than one above the player's grade step only show a notice.
			// At grade step 2, rgid 3 is allowed and rgid 4 is not.
			if( find_sst.rgid > Main.st_UserData.m_UserInfo.grade_step + 1 )
			{
				string	temp = string.Format(ErrorList.GetErrorText(111), find_sst.diff_step);
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, temp);
			}
			else
			{
				string	temp = string.Format(ErrorList.GetErrorText(112), find_sst.grade_id, find_sst.diff_step);
				Main.st_MessageBoxManager.Add_Message(GameMessageType.EnterStage, temp);	
				// The message box keeps the stage to enter once confirmed.
				Main.st_MessageBoxManager.m_EnterSST = find_sst;
			}

		}

	}

	void	Start()
	{
	}

	void	Update()
	{
	}

	void UpdateWindow()
	{
        if (m_pMIT == null)
        {
			m_ItemImageSprite.gameObject.SetActive(false);
			m_ItemCntLabel.text = string.Empty;
			m_GradeBG.spriteName = "box_1grade";

			if( m_ItemNameLabel != null )
				m_ItemNameLabel.text = string.Empty;

			if( m_MITShorCutBtn != null )
				m_MITShorCutBtn.gameObject.SetActive(false);

            return;
        }

		if( m_MITShorCutBtn != null )
			m_MITShorCutBtn.gameObject.SetActive(true);

		m_GradeBG.spriteName = string.Format("box_{0}grade", m_pMIT.grade);

		if( m_ItemNameLabel != null )
			m_ItemNameLabel.text = string.Format("{0}", m_pMIT.materilal_name[Main.st_UserData.m_LanguageIdx]);

		m_ItemImageSprite.spriteName = string.Format("{0}",m_pMIT.m_c6MaterialIconName);

		// Resets the tint so a reused slot does not keep the grey from a zero result.
		m_ItemImageSprite.color = new Color32 (255,255,255,255);

		switch( m_OpenType )
		{
		    case ItemSlotOpenType.StageList:
		        {
		            m_ItemCntLabel.text = string.Empty;

                    break;
		        }
		    case ItemSlotOpenType.MakingPopUp:
		        {
                    // Green when enough is held, red otherwise: 3 held of 5 needed shows a red
                    // "3/5".
                    if (m_pMIT.have_cnt >= m_iMinCnt)
                    {
                        m_ItemCntLabel.text = string.Format("[00ff00]{0}[-]/{1}", m_pMIT.have_cnt, m_iMinCnt);
                    }
                    else
                    {
                        m_ItemCntLabel.text = string.Format("[ff0000]{0}[-]/{1}", m_pMIT.have_cnt, m_iMinCnt);
                    }
                    break;
		        }
		    case ItemSlotOpenType.StageResult:
		        {
                    m_ItemCntLabel.text = string.Format("{0}", m_iMinCnt);

                    if (m_iMinCnt == 0)
                    {
                        m_ItemImageSprite.color = new Color32(128, 128, 128, 255);
                    }
		            break;
		        }
		}

		m_ItemImageSprite.gameObject.SetActive(true);
	}

    public void SetData(MaterialItemTable mitData, ItemSlotOpenType olt, int itemCnt = -1)
	{
        m_pMIT = mitData;
        m_OpenType = olt;
        m_iMinCnt = itemCnt;

		UpdateWindow();
	}


}
