/*
 * Shows one material item in an inventory-style slot: grade box, icon, name, sale price, count and
 * a star row placed by grade. The mode passed to SetData picks which count is shown and, for seed
 * modes, adds farming time and harvest gold. SetData has to run before ClickBtn, which sends the
 * item to the refining, rune, sell or seed window depending on item type and mode. m_bUse is a
 * pool flag reachable under two extra property names.
 */
using UnityEngine;

/// <summary>
/// Open modes that decide which count is shown and what a click does.
/// </summary>
public enum MaterialInvenSlotOpenType
{
   Inven = 0,
   RefineResult,  // 제련 재료 슬롯에서 전용 UI 
   SeedList,      // 텃밭 입장 전 창에서 보이는..
   Sell,          // 인벤토리 판매모드일 때 보이는 재료들
   SelectedSeedSlot,  // 씨앗 선택 시, 보이는 씨앗 슬롯..
   RuneCreate,
};

public class MaterialInvenSlot : MonoBehaviour {

    public bool m_DoNotDestory = false;
    public MaterialItemTable m_pMIT;
    public CharStarController m_StarController;

    public UISprite m_IconSprite;
    public UILabel m_ItemCntLabel;
    public UILabel m_ItemNameLabel;
    public UILabel m_PriceLabel;

    MaterialInvenSlotOpenType m_OpenType;

    public UISprite m_GradeBG;

    public UILabel m_NeedMin;           // 필요 시간 분
    public UILabel m_CompleteGoldLabel; // 수확시 얻는 골드

	void Start () {
        
	}

    /// <summary>
    /// Sale price is 100 divided by the grade's drop percent, times the sell window's base price,
    /// truncated to an int; a 25 percent grade with base price 10 gives 40.
    /// </summary>
    void UpdateWindow()
    {
        m_GradeBG.spriteName = string.Format("box_{0}grade", m_pMIT.m_iGrade);
        m_IconSprite.spriteName = m_pMIT.m_IconName;
		m_ItemNameLabel.text = string.Format("{0}", m_pMIT.m_Name);

        int finalPrice = 0;

        float per = Main.st_MaterialItemManager.GetMITGradeDropPercent(m_pMIT.m_iGrade);
        finalPrice = (int)((100.0f / per) * Main.st_SellMaterialWindow.m_BasePrice);
        m_PriceLabel.text = string.Format("{0:N0}", finalPrice);

        switch (m_OpenType)
        {
            case MaterialInvenSlotOpenType.RefineResult:
                { 
                    m_ItemCntLabel.text = string.Format("{0}", m_pMIT.m_iRefineCnt);
                }
                break;
            case MaterialInvenSlotOpenType.Inven:
            case MaterialInvenSlotOpenType.Sell:
			case MaterialInvenSlotOpenType.RuneCreate:
				m_ItemCntLabel.text = string.Format("{0}", m_pMIT.m_iCount);
                break;

            // For seed modes the harvest gold is grade × needed minutes × 100 plus price × 10, so
            // grade 2, 30 minutes and price 40 give 6000 + 400 = 6400, and both labels use format
            // texts fetched by number.
            case MaterialInvenSlotOpenType.SeedList:
            case MaterialInvenSlotOpenType.SelectedSeedSlot:
                {
                    m_ItemCntLabel.text = string.Format("{0}", m_pMIT.m_iCount);

                    FarmTable pFT = Main.st_GameTableManager.Find_FAT_Table_by_MITIndex(m_pMIT.m_iIndex);
                    int farmSecond = 0;

                    farmSecond = (m_pMIT.m_iGrade*pFT.m_iNeedMin)*100;
                    farmSecond += finalPrice*10;

                    m_NeedMin.text = string.Format(ErrorList.GetErrorText(208), pFT.m_iNeedMin);
                    m_CompleteGoldLabel.text = string.Format(ErrorList.GetErrorText(209), farmSecond);
                }
                break;
        }

        // Shifts the star row by 4.5 units per grade above 1, truncated, then by -15, so grade 2
        // gives (int)4.5 - 15 = -11 and grade 3 gives 9 - 15 = -6.
        float perStar = 2250f / 500f;

        Vector3 l = m_StarController.transform.localPosition;
        l.x = (int)((m_pMIT.m_iGrade * perStar) - perStar) - 15;
        m_StarController.transform.localPosition = l;
		m_StarController.SetStar(m_pMIT.m_iGrade);
    }


    /// <summary>
    /// Type 2 opens the refining window and then also takes the mode switch below; types 20 to 22
    /// open the rune window instead of the switch.
    /// </summary>
    public void ClickBtn()
    {
        if (m_pMIT.m_iType == 2)
        {
            Main.st_RefiningWindow.OpenWindow(m_pMIT);
        }

        // 룬 타입템인 경우..
		if (m_pMIT.m_iType >= 20 && m_pMIT.m_iType <= 22)
        {
            Main.st_PetExpRuneWindow.OpenWindow(m_pMIT);
        }
        else
        {
            // Only Inven, which opens the sell window, and SeedList, which sets the farm's seed
            // and closes the seed list, act here; other modes do nothing.
            switch (m_OpenType)
            {
                case MaterialInvenSlotOpenType.Inven:
                    {
                        Main.st_SellMaterialWindow.OpenWindow(m_pMIT);
                    }
                    break;
                case MaterialInvenSlotOpenType.SeedList:
                    {
                        // 가장 첫 시드가 자동 설정..
                        Main.st_FarmWindow.SetCurSeed(m_pMIT);
                        Main.st_SeedListWindow.CloseWindow();   
                    }
                    break;

            }
        }
    }

	/// <summary>
	/// Stores the mode and item and redraws at once, so m_pMIT is set before any click uses it.
	/// </summary>
	public void SetData(MaterialItemTable item, MaterialInvenSlotOpenType openType)
    {
        m_OpenType = openType;
        m_pMIT = item;
		UpdateWindow();
    }

    /// <summary>
    /// Set while the slot is taken from its window's pool.
    /// </summary>
    public bool m_bUse;

    /// <summary>
    /// This property and m_useFlag below both read and write m_bUse.
    /// </summary>
    public bool m_bUsing { get { return m_bUse; } set { m_bUse = value; } }
    public bool m_useFlag { get { return m_bUse; } set { m_bUse = value; } }
}
