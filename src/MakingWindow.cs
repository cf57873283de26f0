/*
 * Lists craftable recipes from the material mix table, filtered by a category tab, and opens a
 * popup where the player picks how many to make before a request goes to the PHP server layer.
 * MakingWindow owns the plain MakingPopUpWindow object and calls its InitGUI from its own.
 * Clicking a slot opens the popup, which keeps the chosen recipe (m_MIXObj) and count
 * (m_MakingCnt). REQ_MakingItem reads that popup state, and so does ProcessingItemCnts when a
 * success reply arrives, to deduct materials and grant results locally. UpdateWindow rebuilds the
 * pooled list and arms a 0.1 s timer for a one-off scroll refresh in Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Crafting popup. It is a plain object rather than a component, so its owner must call InitGUI
/// before OpenWindow.
/// </summary>
public class MakingPopUpWindow 
{
    public GameObject m_RootObj;

    public bool m_isVisible = false;

    public MakingItemSlot m_SlotObj;

    public UILabel m_MakingCntLabel;

    public UISlider m_MakingCntSlider;

	/// <summary>
	/// Chosen number of crafts: 0 when nothing can be made, otherwise from 1 up to the slider's
	/// step count.
	/// </summary>
	public int m_MakingCnt;
    /// <summary>
    /// Material slots are filled in recipe order and material i goes to slot i, so a recipe can
    /// list at most eight materials.
    /// </summary>
    public ItemSlot[] m_ItemSlotArray = new ItemSlot[8];

    UILabel m_MaterialNameLabel;

    UIButton m_MakingButton;

    /// <summary>
    /// The recipe shown in the popup. MakingWindow reads it when sending the request and again when
    /// applying the reply.
    /// </summary>
    public MaterialMixTable m_MIXObj;

    GameObject m_NormalResultRoot;

    GameObject m_PriResultRoot;

    UILabel m_PriNameLabel;
    PrincessSkillIconInDressRoom[] m_PriSkillIconArray = new PrincessSkillIconInDressRoom[4];

    public void InitGUI()
    {
        m_RootObj = NGUI_IDManager.FindInID<Transform>(2710).gameObject;

        m_SlotObj = NGUI_IDManager.FindInID<MakingItemSlot>(2711);

        // The slot widgets use consecutive IDs, one for each array element.
        for (int i = 0; i < m_ItemSlotArray.Length; ++i)
            m_ItemSlotArray[i] = NGUI_IDManager.FindInID<ItemSlot>(2720 + i);

        m_MakingCntLabel = NGUI_IDManager.FindInID<UILabel>(2712);
        m_MakingCntSlider = NGUI_IDManager.FindInID<UISlider>(2713);
        m_MakingButton = NGUI_IDManager.FindInID<UIButton>(2714);
        m_MaterialNameLabel = NGUI_IDManager.FindInID<UILabel>(2716);
        // Moving the slider recomputes m_MakingCnt and its label.
        EventDelegate.Add(m_MakingCntSlider.onChange, ChangeMakingItemCntSlider);

        m_NormalResultRoot = NGUI_IDManager.FindInID<Transform>(2730).gameObject;
        m_PriResultRoot = NGUI_IDManager.FindInID<Transform>(2731).gameObject;

        m_PriNameLabel = NGUI_IDManager.FindInID<UILabel>(2740);

        for (int i = 0; i < m_PriSkillIconArray.Length; ++i)
            m_PriSkillIconArray[i] = NGUI_IDManager.FindInID<PrincessSkillIconInDressRoom>(2741 + i);
    }

    /// <summary>
    /// Clears all eight material slots before the recipe's own materials are set, so any slots past
    /// its material count stay empty.
    /// </summary>
    void EmptyAllResourceSlot()
    {
        for (int i = 0; i < m_ItemSlotArray.Length; ++i)
            m_ItemSlotArray[i].SetData(null, ItemSlotOpenType.MakingPopUp, -1);
    }

    // 제작갯수 계산하는 부분. 
    public int CalculateMakingCnt()
	{        
		// Returns the smallest whole number of crafts that any material allows. Holding 10 of a
		// material that needs 3 and 7 of one that needs 2 gives min(3, 3) = 3. Materials missing
		// from the table are not counted, and if none are found the start value 99999 is returned.
		int _MakingCnt = 99999;
		for(int i = 0; i < m_MIXObj.MixNeedItemArray.Length; ++i)
		{
            MaterialItemTable _MATable = Main.st_GameTableManager.Find_MIT_Table(m_MIXObj.MixNeedItemArray[i]);
            if (_MATable != null)
            {
                int ableMakeCnt = _MATable.CurHaveCnt / m_MIXObj.MixNeedItemCntArray[i];
                if (_MakingCnt > ableMakeCnt)
                    _MakingCnt = ableMakeCnt;
            }
		}

        // Equipment recipes are capped at one craft per request whenever at least one is possible.
        if (m_MIXObj.MakeType == (int)Defind_DataType.MAT_EQUIP)
            if (_MakingCnt >= 1)
                return 1;

		return _MakingCnt;
	}

    /// <summary>
    /// Fills the popup from the clicked slot's recipe in this order: name, material slots, craft
    /// count and slider, result area, and finally the root is shown.
    /// </summary>
    public void OpenWindow(MakingItemSlot slotObj)
    {
        m_MIXObj = slotObj.m_pMIX;

        m_SlotObj.SetData(m_MIXObj);

        m_MaterialNameLabel.text = string.Format("{0}", m_MIXObj.MakeName[Main.st_UserData.m_LanguageIdx]);

        EmptyAllResourceSlot();

        for (int i = 0; i < m_MIXObj.MixNeedItemArray.Length; ++i)
        {
            MaterialItemTable _MATable = Main.st_GameTableManager.Find_MIT_Table(m_MIXObj.MixNeedItemArray[i]);
            if (_MATable != null)
                m_ItemSlotArray[i].SetData(_MATable, ItemSlotOpenType.MakingPopUp, m_MIXObj.MixNeedItemCntArray[i]);
        }

        int _MakingCnt = CalculateMakingCnt();

		// With 0 possible crafts the button is disabled and the slider hidden. With exactly 1 the
		// slider is hidden, and with 2 or more it gets one step per craft. In both non-zero cases
		// the count starts at 1.
		if(_MakingCnt == 0)
		{
			m_MakingCnt = 0;
			m_MakingButton.isEnabled = false;
            m_MakingCntSlider.gameObject.SetActive(false);     
		}
		else
		{
            m_MakingButton.isEnabled = true;
			if(_MakingCnt >= 2)
			{
                m_MakingCntSlider.numberOfSteps = _MakingCnt;
				m_MakingCntSlider.gameObject.SetActive(true);
			}
			else
			{
                m_MakingCntSlider.gameObject.SetActive(false);
			}
            m_MakingCnt = 1;
		}

        CommonFuctions.ActiveSubBtnState(m_MakingButton);

        // The slider goes back to its first position, and the label shows the starting count.
        m_MakingCntSlider.sliderValue = 0.0f;

        m_MakingCntLabel.text = string.Format("{0}", m_MakingCnt);

        // 조각 제작상자면 결과창을 특별하게~ 
        if (m_MIXObj.MakeType == (int)Defind_DataType.MAT_MAKINGPIECE)
        {
            m_NormalResultRoot.SetActive(false);
            m_PriResultRoot.SetActive(true);

            m_PriNameLabel.text = string.Format("{0}", m_MIXObj.MakeName[Main.st_UserData.m_LanguageIdx]);

            // Shows one skill icon per entry of MakeResourceArray, which must have at least four
            // entries for this recipe type. An entry of -1 hides its icon. A skill missing from
            // the table leaves its icon shown with the data it had before.
            for (int i = 0; i < m_PriSkillIconArray.Length; ++i)
            {
                if (m_MIXObj.MakeResourceArray[i] == -1)
                {
                    m_PriSkillIconArray[i].gameObject.SetActive(false);
                    continue;
                }

                PrincessSkillTable _PSTableData = Main.st_GameTableManager.Find_PST_Table(m_MIXObj.MakeResourceArray[i]);
                if (_PSTableData != null)
                    m_PriSkillIconArray[i].SetData(_PSTableData);

                m_PriSkillIconArray[i].gameObject.SetActive(true);
            }
        }
        else
        {
            m_NormalResultRoot.SetActive(true);
            m_PriResultRoot.SetActive(false);
        }

        m_isVisible = true;

        m_RootObj.SetActive(true);
    }

    public void ChangeMakingItemCntSlider()
    {
        // Maps the slider position to a count from 1 to numberOfSteps by rounding up. With 5
        // steps, value 0.5 gives 2.5 + 0.999 = 3.499, so 3; value 1 gives 5; value 0 gives 0,
        // which is then raised to 1.
        m_MakingCnt = (int)(m_MakingCntSlider.sliderValue * m_MakingCntSlider.numberOfSteps + 0.999f);
		if(m_MakingCnt == 0)
			m_MakingCnt = 1;
	    m_MakingCntLabel.text = string.Format("{0}",m_MakingCnt);
    }

    public void CloseWindow()
    {
        m_isVisible = false;
        m_RootObj.SetActive(false);
    }
}

/// <summary>
/// Tabs for the recipe list. UpdateWindow matches each tab to a MakeType, and ETC takes every type
/// the other three do not.
/// </summary>
public enum MakingRoomSortingType
{
    SummonStone = 0, // 소환석 조각
    PrincessCustom, // 인형 치장품
    Artifact, // 성물 상자
    ETC, // 그 외 
}

public class MakingWindow : MonoBehaviour
{
    NGUI_MyPanelManager m_MyPanel;

    public bool m_isVisible = false;

    UIPanel m_ScrollPanel;
    UIScrollView m_ScrollView;
    UIGrid m_Grid;
    GameObject m_SlotPrefab;
    List<MakingItemSlot> m_SlotList = new List<MakingItemSlot>();

    public MakingPopUpWindow m_MakingPopUpWindow = new MakingPopUpWindow();

    bool m_bInitGUI = false;

    /// <summary>
    /// Works the same way as the mailbox countdown: the huge value means idle, and 0.1 schedules
    /// one refresh in Update.
    /// </summary>
    float m_fUpdateTime = 999999999.0f;

    /// <summary>
    /// The current tab, which stays SummonStone until a sort button is pressed.
    /// </summary>
    MakingRoomSortingType m_Sorttype = MakingRoomSortingType.SummonStone;

    MakingItemSlot m_ClickSlot;
    /// <summary>
    /// Runs only once. The popup's making and close buttons are bound to methods of this component,
    /// and the popup's own InitGUI is called last.
    /// </summary>
    public void InitGUI()
    {
        if (m_bInitGUI == true)
            return;

        m_bInitGUI = true;

        m_MyPanel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(2700);

        NGUI_IDManager.SetButtonEvent(2702, this.gameObject, "CloseWindow");

        m_ScrollView = NGUI_IDManager.FindInID<UIScrollView>(2706);
        m_ScrollPanel = NGUI_IDManager.FindInID<UIPanel>(2706);
        m_Grid = NGUI_IDManager.FindInID<UIGrid>(2707);
        m_SlotPrefab = NGUI_IDManager.FindInID<Transform>(2799).gameObject;
        m_SlotPrefab.SetActive(false);

        NGUI_IDManager.SetButtonEvent(2714, this.gameObject, "ClickMakingBtn");
        NGUI_IDManager.SetButtonEvent(2715, this.gameObject, "ClickClosePopUpWindow");
        NGUI_IDManager.SetButtonEvent(2732, this.gameObject, "ClickCloseResultPopUpWindow");

        // 소팅 버튼들
        NGUI_IDManager.SetButtonEvent(2750, this.gameObject, "ClickSort0");
        NGUI_IDManager.SetButtonEvent(2751, this.gameObject, "ClickSort1");
        NGUI_IDManager.SetButtonEvent(2752, this.gameObject, "ClickSort2");
        NGUI_IDManager.SetButtonEvent(2753, this.gameObject, "ClickSort3");

        m_MakingPopUpWindow.InitGUI();
    }

    /// <summary>
    /// Each sort button sets the tab and rebuilds the list at once.
    /// </summary>
    void ClickSort0()
    {
        m_Sorttype = MakingRoomSortingType.SummonStone;
        UpdateWindow();
    }

    void ClickSort1()
    {
        m_Sorttype = MakingRoomSortingType.PrincessCustom;
        UpdateWindow();
    }

    void ClickSort2()
    {
        m_Sorttype = MakingRoomSortingType.Artifact;
        UpdateWindow();
    }

    void ClickSort3()
    {
        m_Sorttype = MakingRoomSortingType.ETC;
        UpdateWindow();
    }

    void ClickMakingBtn()
    {
        StartCoroutine("REQ_MakingItem");
    }

    void ClickClosePopUpWindow()
    {
        m_MakingPopUpWindow.CloseWindow();
    }

    /// <summary>
    /// Adds _MakingCnt to the material's CurHaveCnt and reports the same amount to the material
    /// manager under its MakingTableIndex. An index with no table entry changes nothing.
    /// </summary>
    public void AddMaterialItem(int _MakingItemIndex, int _MakingCnt)
    {
        MaterialItemTable _MatItem = Main.st_GameTableManager.Find_MIT_Table(_MakingItemIndex);

        if (_MatItem != null)
        {
            _MatItem.CurHaveCnt += (ObscuredInt)_MakingCnt;
            Main.st_MaterialItemManager.AddMITItem(_MatItem.MakingTableIndex, _MakingCnt);
        }
    }

    /// <summary>
    /// Remembers the slot and opens the popup for its recipe; a null slot is ignored.
    /// </summary>
    public void ClickMakingItemSlot(MakingItemSlot _slot)
    {
        m_ClickSlot = _slot;
        if (m_ClickSlot != null)
        {
            m_MakingPopUpWindow.OpenWindow(m_ClickSlot);         
        }
    }

    public void OpenWindow()
    {
        // The list is built from local tables, so, unlike the mailbox, it is redrawn before the
        // panel opens.
        UpdateWindow();

        m_MyPanel.BringIn();
        m_isVisible = true;
    }

    public void CloseWindow()
    {
        m_MyPanel.Dismiss();
        m_isVisible = false;
    }

    /// <summary>
    /// Hides the used slots but keeps them pooled for GetEmptySlot.
    /// </summary>
    void ClearList()
    {
        for (int i = 0; i < m_SlotList.Count; ++i)
        {
            if (m_SlotList[i].m_isActive)
            {
                m_SlotList[i].m_isActive = false;
                m_SlotList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Pools slots the same way as the mailbox list: it reuses the first hidden slot, or else
    /// clones the hidden template under the grid and removes any UIPanel on the clone.
    /// </summary>
    MakingItemSlot GetEmptySlot()
    {
        for (int i = 0; i < m_SlotList.Count; ++i)
        {
            if (!m_SlotList[i].m_isActive)
            {
                m_SlotList[i].m_isActive = true;
                m_SlotList[i].gameObject.SetActive(true);
                return m_SlotList[i];
            }
        }

        GameObject _NewObj = NGUITools.AddChild(m_Grid.gameObject, m_SlotPrefab);
        UIPanel _Panel = _NewObj.GetComponent<UIPanel>();
        if (_Panel)
            GameObject.Destroy(_Panel);

        MakingItemSlot _Slot = _NewObj.GetComponent<MakingItemSlot>();
        if (_Slot != null)
        {
            _Slot.m_isActive = true;
            _Slot.gameObject.SetActive(true);
            m_SlotList.Add(_Slot);
        }

        return _Slot;
    }

    /// <summary>
    /// Rebuilds the list from every non-null mix-table entry that passes the current tab, in table
    /// order.
    /// </summary>
    public void UpdateWindow()
    {
        ClearList();

        for (int i = 0; i < Main.st_GameTableManager.m_MIX.Length; ++i)
        {
            MaterialMixTable _MatMixTable = Main.st_GameTableManager.m_MIX[i];

            if (_MatMixTable == null)
                continue;

            // A continue inside this switch moves on to the next table entry, because in C# it
            // applies to the enclosing for loop. A break leaves only the switch, so the entry goes
            // on to fill a slot.
            switch (m_Sorttype)
            {
                case MakingRoomSortingType.SummonStone:
                    if (_MatMixTable.MakeType != (int)Defind_DataType.MAT_MAKEPIECE)
                        continue;
                    break;
                case MakingRoomSortingType.PrincessCustom:
                    if (_MatMixTable.MakeType != (int)Defind_DataType.MAT_MAKINGPIECE)
                        continue;
                    break;
                case MakingRoomSortingType.Artifact:
                    if (_MatMixTable.MakeType != (int)Defind_DataType.MAT_EQUIP)
                        continue;
                    break;
                case MakingRoomSortingType.ETC:
                    if (_MatMixTable.MakeType == (int)Defind_DataType.MAT_MAKEPIECE)
                        continue;
                    if (_MatMixTable.MakeType == (int)Defind_DataType.MAT_MAKINGPIECE)
                        continue;
                    if (_MatMixTable.MakeType == (int)Defind_DataType.MAT_EQUIP)
                        continue;
                    break;
            }
            
            MakingItemSlot _ListSlot = GetEmptySlot();

            if (_ListSlot != null)
            {
                _ListSlot.gameObject.SetActive(true);
                _ListSlot.SetData(_MatMixTable);
            }
        }

        m_Grid.repositionNow = true;

        m_fUpdateTime = 0.1f;
    }

    void Update()
    {
        // Does the same delayed refresh as the mailbox. It runs once, 0.1 s after UpdateWindow,
        // nudges the panel alpha, and resets the scroll bar to 0 around recomputing the scroll
        // view.
        m_fUpdateTime -= Time.deltaTime;

        if (m_fUpdateTime < 0)
        {
            m_fUpdateTime = 999999999.0f;

            m_ScrollPanel.alpha = 0.999f;
            m_ScrollPanel.alpha = 1f;

            if (m_ScrollView.verticalScrollBar != null)
                m_ScrollView.verticalScrollBar.scrollValue = 0.01f;
            if (m_ScrollView.verticalScrollBar != null)
                m_ScrollView.verticalScrollBar.scrollValue = 0;

            m_ScrollView.UpdateScrollbars(true);
            m_ScrollView.UpdatePosition();

            if (m_ScrollView.verticalScrollBar != null)
                m_ScrollView.verticalScrollBar.scrollValue = 0f;
        }
    }

    /// <summary>
    /// Applies a finished craft locally, using the popup's recipe and count as they stand when this
    /// runs. Each material drops by its need times the count, so needing 3 with a count of 2 takes
    /// 6. The made item is then granted locally only for medal, summon-stone piece and MP potion
    /// types; other types get no local grant here.
    /// </summary>
    void ProcessingItemCnts()
    {
        MaterialMixTable _MatMixTable = m_MakingPopUpWindow.m_MIXObj;
        int nCnt = m_MakingPopUpWindow.m_MakingCnt;

        if (_MatMixTable == null)
            return;

        for (int i = 0; i < _MatMixTable.MixNeedItemArray.Length; ++i)
        {
            MaterialItemTable _MatItemTable = Main.st_GameTableManager.Find_MIT_Table(_MatMixTable.MixNeedItemArray[i]);
            if (_MatItemTable != null)
            {
                _MatItemTable.CurHaveCnt -= (ObscuredInt)_MatMixTable.MixNeedItemCntArray[i] * nCnt;
            }
        }

        switch (_MatMixTable.MakeType)
        {
            case (int)Defind_DataType.MAT_MEDAL:
                Main.st_UserData.m_MedalController.AddValue(nCnt);
                break;
            case (int)Defind_DataType.MAT_MAKEPIECE:
                {
                    SummonStoneTable pSummonHero = Main.st_GameTableManager.Find_SUT_Table(_MatMixTable.MakeResourceIndex);
                    if (pSummonHero != null)
                    {
                        pSummonHero.CurHaveCnt += (ObscuredInt)nCnt;
                    }
                }
                break;
            case (int)Defind_DataType.MAT_POTION:
                {
                    Main.st_UserData.m_MPPotionItemController.AddValue(nCnt);
                }
                break;
        }
    }

    /// <summary>
    /// The popup's making button: makes the chosen recipe m_MakingCnt times. Like the other
    /// makers, a short balance shows error 125 and sends nothing.
    /// </summary>
    IEnumerator REQ_MakingItem()
    {
        MaterialMixTable _MatMixTable = m_MakingPopUpWindow.m_MIXObj;
        int nCnt = m_MakingPopUpWindow.m_MakingCnt;
        // Nothing is sent without a recipe or with a count of 0 or less.
        if (_MatMixTable == null || nCnt <= 0)
            yield break;

        // The gold check covers the whole batch, so a price of 100 with a count of 3 needs 300.
        if (!Main.st_UserData.m_GoldController.isEnoughValue(_MatMixTable.m_Price * nCnt))
        {
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
            yield break;
        }

        // Waits until the shared www on the server layer is free, polling every 0.1 s.
        while (Main.st_PHPServerLayer.isSending())
            yield return new WaitForSeconds(0.1f);

        WWWForm form = new WWWForm();
        Dictionary<string, string> postArgs = new Dictionary<string, string>();
        postArgs.Add("select", "makingitem");
        postArgs.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
        postArgs.Add("MIXIndex", _MatMixTable.MIXIndex.ToString());
        postArgs.Add("MakingCnt", nCnt.ToString());
        form.AddField("data", AES256.GetEncryptString(postArgs));

        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();
        yield return Main.st_PHPServerLayer.www;
        Main.st_PHPServerLayer.ReceivePacket();
        // The return value is not read here.
        Main.st_PHPServerLayer.ParseDownloadData();
    }

    /// <summary>
    /// "2" made: record [1] the gold left; the materials spent and what was made are applied
    /// here (ProcessingItemCnts) and the popup closes. "1" nothing was made, "0" an error.
    /// </summary>
    public string RES_MakingItem(string code, string value)
    {
        // Codes are matched directly, without a lookup table, and any code other than "0" or "2"
        // does nothing. Records are split on '&' and fields on '`', and the segment after the last
        // '&' is skipped.
        switch (code)
        {
            case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                break;
            case "2":
                string[] records = value.Split('&');
                for (int i = 0; i < records.Length - 1; ++i)
                {
                    string[] fields = records[i].Split('`');
                    // Field 1 is the only field read, and the gold total replaces the current
                    // value. The steps in this loop run for each record.
                    Main.st_UserData.m_GoldController.SetValue(long.Parse(fields[1]));
                    ProcessingItemCnts();
                    // Called after ProcessingItemCnts, so it sees the deducted per-material
                    // counts.
                    Main.st_MaterialItemManager.UpdateTotalMITCnt();
                    m_MakingPopUpWindow.CloseWindow();
                    // The popup is closed first, and then the list is rebuilt for the current tab.
                    UpdateWindow();
                }
                break;
        }
        return code;
    }
}
