/*
 * Runs a pre-battle deck setup window. OpenWindow records the stage and its type, loads that
 * type's deck into the character manager, sends the current selection to the server, and redraws
 * everything: ally slots, enemy preview, map, buttons and the scrollable hero list. Clicking a
 * hero card fills the focused empty ally slot, clicking an ally slot empties it, and the filter
 * and sort buttons rebuild the list from the character inventory. Every deck or pet edit sets
 * m_isChangeData, which CloseWindow turns into one change request. InitGUI must run first, because
 * every other method uses the widgets it binds by numeric ID.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class DeckWindowManager : MonoBehaviour
{
    void Start()
    {
    }

    /// <summary>
    /// Guard for InitGUI, so widget lookups and button bindings happen only once however often it
    /// is called.
    /// </summary>
    bool isInitedGUI = false;
    NGUI_MyPanelManager m_pPanelManager;

    /// <summary>
    /// Set true by UpdateWindow and false by CloseWindow.
    /// </summary>
    public bool m_isVisible;
    UIPanel panel;

    UIReuseScrollView m_pHorizontalReuseScrollView;
    UIReuseGrid m_pHorizontalReuseGrid;

    /// <summary>
    /// Four ally slots. Slot i is bound to widget 14511+i and carries index i, the same position
    /// GetCharacter and SetCharacter use in the character manager.
    /// </summary>
    LobbyCharSlot[] m_HeroCharSlot = new LobbyCharSlot[4];
    /// <summary>
    /// Enemy preview slots. UpdateEnemySlot hides all of them first, then shows only those it
    /// fills.
    /// </summary>
    public LobbyCharSlot[] m_EnemyCharSlot = new LobbyCharSlot[4];

    UnityEngine.GameObject CharSortingController;

    /// <summary>
    /// Sort key read by UpdateCharList. The list is sorted only when this is Level or Grade;
    /// otherwise it keeps inventory order.
    /// </summary>
    INNWindowManagerSortingType m_iSortingType;
    /// <summary>
    /// Class filter. UpdateCharList applies it together with m_iElementFilterType, and a hero must
    /// pass both.
    /// </summary>
    INNWindowManagerFilterType m_iFilterType;
    INNWindowManagerElementFilterType m_iElementFilterType;

    /// <summary>
    /// Set by every deck or pet edit and cleared only in isChangeCharExistChange, which then sends
    /// the change request once.
    /// </summary>
    public bool m_isChangeData;
    public bool m_ClickSortBtn;
    /// <summary>
    /// Ally slot position the next clicked inventory hero goes into. FindEmptySlot sets it to -1
    /// when all four are full, and ClickInvenChar then does nothing.
    /// </summary>
    public int m_iEmptySlotIndex = 0;

    UILabel m_pStageNameLabel;
    /// <summary>
    /// Stage row from OpenWindow. It supplies the monster group, monster level, map and world map
    /// IDs used by the update methods.
    /// </summary>
    StageStateTable m_pCurStageStateTable;
    StageType m_StageType;

    UILabel m_pStageDescriptionLabel;
    UIPanelSortOrderController m_pMapPanelSortOrder;
    UnityEngine.GameObject m_pEliteResetBtn;
    UILabel m_EliteLabel;
    UnityEngine.GameObject m_pEliteResetGradeBtn;
    UnityEngine.GameObject m_pEliteEnterBtn;

    UILabel m_pBottomEnterBtnLabel;
    UILabel m_pBottomRestLabel;

    /// <summary>
    /// World map row for the current stage, loaded in UpdateBtns and UpdateDropCharCard. Its play
    /// and reset counters drive the elite enter and reset buttons.
    /// </summary>
    WorldMapTable m_WMT;
    InnCharListSlot m_pAwakeningCharSlot;

    /// <summary>
    /// Container that UpdatePetImage fills with the selected pet's prefab.
    /// </summary>
    InGUICharSortingController BoardArrowCamera;

    PetTable m_PetTable;

    public NewPVPCharSlot m_pNewPVPCharSlot;
    public LogBridgeCharSlot m_pLogBridgeCharSlot;
    public RaidBossTable m_pRaidBossTable;

    /// <summary>
    /// Toggled by ClickDeckSettingMode; OpenWindow puts it back to false together with the normal
    /// root.
    /// </summary>
    bool isDeckSettingModeOn = false;
    UnityEngine.GameObject NormalRoot;
    UnityEngine.GameObject DeckSettingRoot;
    UnityEngine.GameObject IncompleteDeckImage;

    /// <summary>
    /// Countdown in seconds used by Update. Its huge starting value keeps the list refresh from
    /// firing until Clear or UpdateCharList sets a short delay.
    /// </summary>
    float m_UpdateLabelLeftTime = 1000000000.0f;

    public UILabel m_BattleRatingLabel;

    /// <summary>
    /// Direction flag read by ListLevelSort and ListGradeSort; set by ClickSortUp and
    /// ClickSortDown.
    /// </summary>
    bool ascendingOrder = true;

    /// <summary>
    /// Sixteen toggles on IDs 14580 to 14595, the same IDs whose clicks are bound to ClickDeck1 to
    /// ClickDeck16.
    /// </summary>
    UIToggle[] ToggleArray = new UIToggle[16];

    /// <summary>
    /// True until the first UpdateCharList, which then schedules a quicker 0.1 second refresh than
    /// Clear's 0.25.
    /// </summary>
    bool isInitGetDeckWord = true;

    /// <summary>
    /// Deck setting index most recently loaded by a ClickDeck handler, from 20 to 35.
    /// </summary>
    int m_DeckIndex;

    /// <summary>
    /// Looks up each widget by numeric ID and binds button IDs to method names on this object. The
    /// early return makes repeated calls harmless.
    /// </summary>
    public void InitGUI()
    {
        if (isInitedGUI) return;
        isInitedGUI = true;

        m_pPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(14500);
        NGUI_IDManager.SetButtonEvent(14502, gameObject, "CloseWindow");

        m_pStageNameLabel = NGUI_IDManager.FindInID<UILabel>(14503);
        m_pStageDescriptionLabel = NGUI_IDManager.FindInID<UILabel>(14504);

        for (int i = 0; i < 4; i++)
        {
            // Ally slot i takes ID 14511+i (14511 to 14514). Its index is what ClickDeckChar and
            // ClickInvenChar pass back to the character manager.
            m_HeroCharSlot[i] = NGUI_IDManager.FindInID<LobbyCharSlot>(14511 + i);
            m_HeroCharSlot[i].m_CharSlotIndex = i;
            m_HeroCharSlot[i].SetOpenType(InnCharListSlotOpenType.SelectedCharSlot);
        }
        // A click on a hero slot takes its hero out of the deck (LobbyCharSlot.ClickChar).
        for (int i = 0; i < 4; i++)
        {
            NGUI_IDManager.SetButtonEvent(14511 + i, m_HeroCharSlot[i].gameObject, "ClickChar");
        }
        for (int i = 0; i < 4; i++)
        {
            // Enemy slots take IDs 14515 to 14518, with the same 0 to 3 indices.
            m_EnemyCharSlot[i] = NGUI_IDManager.FindInID<LobbyCharSlot>(14515 + i);
            m_EnemyCharSlot[i].m_CharSlotIndex = i;
            m_HeroCharSlot[i].SetOpenType(InnCharListSlotOpenType.SelectedCharSlot);
        }

        m_pHorizontalReuseScrollView = NGUI_IDManager.FindInID<UIReuseScrollView>(14505);
        // Awake is called explicitly here, so the scroll view has done its setup before the grid
        // is initialised below.
        m_pHorizontalReuseScrollView.Awake();
        // The panel is fetched from the same ID as the scroll view; Update nudges its alpha to
        // force a refresh.
        panel = NGUI_IDManager.FindInID<UIPanel>(14505);

        m_pHorizontalReuseGrid = NGUI_IDManager.FindInID<UIReuseGrid>(14506);
        m_pHorizontalReuseGrid.InitData();

        CharSortingController = NGUI_IDManager.FindInID<Transform>(14599).gameObject;
        // The sorting controller starts hidden.
        CharSortingController.SetActive(false);

        // Class filter buttons 14520 to 14524, one per INNWindowManagerFilterType value.
        NGUI_IDManager.SetButtonEvent(14520, gameObject, "ClickSortAll");
        NGUI_IDManager.SetButtonEvent(14521, gameObject, "ClickSortKnight");
        NGUI_IDManager.SetButtonEvent(14522, gameObject, "ClickSortArcher");
        NGUI_IDManager.SetButtonEvent(14523, gameObject, "ClickSortMagician");
        NGUI_IDManager.SetButtonEvent(14524, gameObject, "ClickSortHealer");

        // The same object (ID 14525) is stored below as m_pEliteEnterBtn, so UpdateBtns hides and
        // shows the button that triggers ClickEnterStage.
        NGUI_IDManager.SetButtonEvent(14525, gameObject, "ClickEnterStage");
        m_pMapPanelSortOrder = NGUI_IDManager.FindInID<UIPanelSortOrderController>(14526);

        // ID 14529 is both bound to ClickEliteResetBtn and stored as m_pEliteResetBtn. UpdateBtns
        // shows it in place of the enter button once the elite play limit is reached.
        m_pEliteResetGradeBtn = NGUI_IDManager.FindInID<Transform>(14528).gameObject;
        NGUI_IDManager.SetButtonEvent(14529, gameObject, "ClickEliteResetBtn");
        m_EliteLabel = NGUI_IDManager.FindInID<UILabel>(14530);

        m_pEliteResetBtn = NGUI_IDManager.FindInID<Transform>(14529).gameObject;
        m_pEliteEnterBtn = NGUI_IDManager.FindInID<Transform>(14525).gameObject;

        m_pBottomEnterBtnLabel = NGUI_IDManager.FindInID<UILabel>(14531);
        m_pBottomRestLabel = NGUI_IDManager.FindInID<UILabel>(14532);
        // Slot that shows the elite dungeon's drop character in UpdateDropCharCard.
        m_pAwakeningCharSlot = NGUI_IDManager.FindInID<InnCharListSlot>(14533);

        BoardArrowCamera = NGUI_IDManager.FindInID<InGUICharSortingController>(14560);
        // Left and right arrows step the selected pet through its categories.
        NGUI_IDManager.SetButtonEvent(14561, gameObject, "ClickLeftBtn");
        NGUI_IDManager.SetButtonEvent(14562, gameObject, "ClickRightBtn");

        // Element filter buttons 14565 to 14570, combined with the class filter.
        NGUI_IDManager.SetButtonEvent(14565, gameObject, "ClickSortElementAll");
        NGUI_IDManager.SetButtonEvent(14566, gameObject, "ClickSortElementWater");
        NGUI_IDManager.SetButtonEvent(14567, gameObject, "ClickSortElementFire");
        NGUI_IDManager.SetButtonEvent(14568, gameObject, "ClickSortElementWind");
        NGUI_IDManager.SetButtonEvent(14569, gameObject, "ClickSortElementLight");
        NGUI_IDManager.SetButtonEvent(14570, gameObject, "ClickSortElementDark");

        // Sort key buttons (level, grade) and direction buttons (up, down).
        NGUI_IDManager.SetButtonEvent(14571, gameObject, "ClickSortLevel");
        NGUI_IDManager.SetButtonEvent(14572, gameObject, "ClickSortGrade");
        NGUI_IDManager.SetButtonEvent(14573, gameObject, "ClickSortUp");
        NGUI_IDManager.SetButtonEvent(14574, gameObject, "ClickSortDown");

        NGUI_IDManager.SetButtonEvent(14575, gameObject, "ClickDeckSettingMode");
        // Exactly one of NormalRoot and DeckSettingRoot is active at a time, switched by
        // ShowNormalRoot and ShowDeckRoot.
        NormalRoot = NGUI_IDManager.FindInID<Transform>(14576).gameObject;
        DeckSettingRoot = NGUI_IDManager.FindInID<Transform>(14577).gameObject;
        // Shown by UpdateBtns only for normal, non-elite stages.
        IncompleteDeckImage = NGUI_IDManager.FindInID<Transform>(14578).gameObject;

        m_BattleRatingLabel = NGUI_IDManager.FindInID<UILabel>(14579);

        // Toggle i is read from ID 14580+i, for i from 0 to 15.
        for (int i = 0; i < 16; i++)
        {
            ToggleArray[i] = NGUI_IDManager.FindInID<UIToggle>(14580 + i);
        }

        // Deck button N (1 to 16) sits on ID 14579+N and calls ClickDeckN, which loads deck
        // setting 19+N.
        NGUI_IDManager.SetButtonEvent(14580, gameObject, "ClickDeck1");
        NGUI_IDManager.SetButtonEvent(14581, gameObject, "ClickDeck2");
        NGUI_IDManager.SetButtonEvent(14582, gameObject, "ClickDeck3");
        NGUI_IDManager.SetButtonEvent(14583, gameObject, "ClickDeck4");
        NGUI_IDManager.SetButtonEvent(14584, gameObject, "ClickDeck5");
        NGUI_IDManager.SetButtonEvent(14585, gameObject, "ClickDeck6");
        NGUI_IDManager.SetButtonEvent(14586, gameObject, "ClickDeck7");
        NGUI_IDManager.SetButtonEvent(14587, gameObject, "ClickDeck8");
        NGUI_IDManager.SetButtonEvent(14588, gameObject, "ClickDeck9");
        NGUI_IDManager.SetButtonEvent(14589, gameObject, "ClickDeck10");
        NGUI_IDManager.SetButtonEvent(14590, gameObject, "ClickDeck11");
        NGUI_IDManager.SetButtonEvent(14591, gameObject, "ClickDeck12");
        NGUI_IDManager.SetButtonEvent(14592, gameObject, "ClickDeck13");
        NGUI_IDManager.SetButtonEvent(14593, gameObject, "ClickDeck14");
        NGUI_IDManager.SetButtonEvent(14594, gameObject, "ClickDeck15");
        NGUI_IDManager.SetButtonEvent(14595, gameObject, "ClickDeck16");
    }

    /// <summary>
    /// Selects the level sort key and rebuilds the list at once. The other sort, direction and
    /// filter handlers below follow the same pattern.
    /// </summary>
    void ClickSortLevel()
    {
        m_iSortingType = INNWindowManagerSortingType.Level;
        m_ClickSortBtn = true;
        UpdateCharList();
    }

    void ClickSortGrade()
    {
        m_iSortingType = INNWindowManagerSortingType.Grade;
        m_ClickSortBtn = true;
        UpdateCharList();
    }

    /// <summary>
    /// The direction only matters while the sort key is Level or Grade, the only keys
    /// UpdateCharList sorts by.
    /// </summary>
    void ClickSortUp()
    {
        ascendingOrder = true;
        m_ClickSortBtn = true;
        UpdateCharList();
    }

    void ClickSortDown()
    {
        ascendingOrder = false;
        m_ClickSortBtn = true;
        UpdateCharList();
    }

    /// <summary>
    /// Each call flips the mode and swaps which root is active.
    /// </summary>
    void ClickDeckSettingMode()
    {
        isDeckSettingModeOn = !isDeckSettingModeOn;
        if (isDeckSettingModeOn)
        {
            ShowDeckRoot();
        }
        else
        {
            ShowNormalRoot();
        }
    }

    void ShowNormalRoot()
    {
        NormalRoot.SetActive(true);
        DeckSettingRoot.SetActive(false);
    }

    void ShowDeckRoot()
    {
        NormalRoot.SetActive(false);
        DeckSettingRoot.SetActive(true);
    }

    /// <summary>
    /// Moves the selected pet down to the nearest lower category that has an open max-level pet.
    /// For example, from type 3 it tries 2, 1 and 0 and takes the first pet with m_OpenState 1. If
    /// none qualifies, the selection stays as it was. If the current pet is not found, the search
    /// starts at 0-1, so nothing changes.
    /// </summary>
    void ClickLeftBtn()
    {
        // Marks the edit so CloseWindow sends the new iSelectedPetIndex to the server.
        m_isChangeData = true;
        PetTable findResult = Main.st_GameTableManager.Find_PET_Table(Main.st_UserData.m_selectedPetIndex);
        int curiCharType = 0;
        if (findResult != null)
        {
            curiCharType = findResult.m_iType;
        }
        for (int i = curiCharType - 1; i >= 0; i--)
        {
            PetTable petTable = Main.st_PetWindow.GetMaxLevelPet_Category(i);
            if (petTable != null && petTable.m_OpenState == 1)
            {
                Main.st_UserData.m_selectedPetIndex = petTable.m_Index;
                break;
            }
        }

        UpdatePetImage();
    }

    /// <summary>
    /// Moves the selected pet up to the nearest higher category, searching up to category 12. From
    /// type 3 it tries 4 to 12. An unknown current pet starts at -1, so the search begins at
    /// category 0.
    /// </summary>
    void ClickRightBtn()
    {
        m_isChangeData = true;
        PetTable findResult = Main.st_GameTableManager.Find_PET_Table(Main.st_UserData.m_selectedPetIndex);
        int curiCharType = -1;
        if (findResult != null)
        {
            curiCharType = findResult.m_iType;
        }
        for (int i = curiCharType + 1; i < 13; i++)
        {
            PetTable petTable = Main.st_PetWindow.GetMaxLevelPet_Category(i);
            if (petTable != null && petTable.m_OpenState == 1)
            {
                Main.st_UserData.m_selectedPetIndex = petTable.m_Index;
                break;
            }
        }

        UpdatePetImage();
    }

    /// <summary>
    /// Caches the selected pet's table row in m_PetTable, removes the previous preview, then loads
    /// the row's m_szDescPrefab from Resources under BoardArrowCamera and calls Init. When no row
    /// matches, the container is left empty and Init is not called.
    /// </summary>
    void UpdatePetImage()
    {
        PetTable findResult = Main.st_GameTableManager.Find_PET_Table(Main.st_UserData.m_selectedPetIndex);
        m_PetTable = findResult;

        NGUI_IDManager.ClearSubObj(BoardArrowCamera.gameObject);

        if (findResult != null)
        {
            UnityEngine.GameObject OtherPlayerBoardObj = null;
            OtherPlayerBoardObj = (UnityEngine.GameObject)Instantiate(Resources.Load(findResult.m_szDescPrefab));
            // Puts the whole prefab hierarchy on the NGUI layer.
            NGUITools.SetChildLayer(OtherPlayerBoardObj.transform, LayerMask.NameToLayer("NGUI"));

            if (OtherPlayerBoardObj != null)
            {
                Transform SubObjTransform = OtherPlayerBoardObj.transform;
                // Parents the prefab to the container and resets its local transform, so it sits
                // at the origin at unit scale.
                SubObjTransform.parent = BoardArrowCamera.gameObject.transform;

                SubObjTransform.localPosition = Vector3.zero;

                SubObjTransform.localRotation = Quaternion.identity;
                SubObjTransform.localScale = Vector3.one;
                SubObjTransform.gameObject.layer = BoardArrowCamera.gameObject.layer;
            }
            BoardArrowCamera.Init();
        }
    }

    /// <summary>
    /// Stops at five or more resets today with a plain message. Otherwise it queues an
    /// EliteDungeonReset confirmation box; this method does not start REQ_resetelitedungeon itself.
    /// </summary>
    void ClickEliteResetBtn()
    {
        if (m_WMT.m_iTodayResetCnt >= 5)
        {
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "하루 5회 제한입니다.");
            return;
        }

        Main.st_MessageBoxManager.Add_Message(GameMessageType.EliteDungeonReset, "정예던전을 초기화 하시겠습니까?");
    }

    /// <summary>
    /// Dispatches the start button by m_StageType. Most branches hand off to the window that owns
    /// that mode. The ticket-priced modes only check the balance and queue a confirmation box of
    /// their own type. LogBridge, TestAzit, Server5WinBattle and TestTower have no pre-checks here.
    /// </summary>
    void ClickEnterStage()
    {
        int dayDungeonTicketNum = 0;
        string message = string.Empty;

        switch (m_StageType)
        {
            case StageType.Normal:
                {
                    // Elite stages are blocked with no message at 10 plays, the same count at
                    // which UpdateBtns swaps the enter button for the reset button.
                    if (Main.st_Stage.m_isEliteDungeon)
                    {
                        if (m_WMT.m_iCurPlayCnt >= 10)
                        {
                            return;
                        }

                        Main.st_StageListWindow.ClickEnterStage(m_pCurStageStateTable);
                    }
                    else
                    {
                        Main.st_StageListWindow.ClickEnterStage(m_pCurStageStateTable);
                    }
                }
                break;

            case StageType.Raid:
                Main.st_DefenseTownWindow.ClickEnterBattle();
                break;

            case StageType.PVP:
                // When m_FindMyID returns true, the battle is not started.
                if (Main.st_PvPWindow.m_FindMyID())
                {
                    return;
                }
                Main.st_PvPWindow.ClickEnterBattle(m_pNewPVPCharSlot);
                break;

            case StageType.Azit:
                // An energy value of -1 shows error 169. Next, the attack price is checked against
                // gold (error 125). Only then is the request started with the current target ID
                // and energy.
                if (Main.st_UserData.m_UserInfo.m_iPropertyEnergy == -1)
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(169));
                    return;
                }
                else
                {
                    if (!Main.st_UserData.m_GoldController.isEnoughValue(Main.st_AzitInfoWindow.m_iAttackPrice))
                    {
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
                        return;
                    }

                    StartCoroutine(Main.st_AzitInfoWindow.REQ_startazit(Main.st_AzitInfoWindow.m_pCurAZT.m_iID, Main.st_UserData.m_UserInfo.m_iPropertyEnergy));
                }
                break;
            case StageType.LogBridge:
                Main.st_LogBridgeManager.OpenLogBridgeStage();
                break;
            case StageType.InfinityDungeon:
                // The cost grows with the boss DBID: 100 * (DBID + 1). DBID 0 costs 100 tickets
                // and DBID 2 costs 300. The same amount is formatted into the short-balance text
                // (181) and the confirmation text (182).
                dayDungeonTicketNum = 100 * (Main.st_InfinityDungeonWindow.m_InfinityDungeonBossData.m_iDBID + 1);
                if (!Main.st_UserData.m_RaidTicketController.isEnoughValue(dayDungeonTicketNum))
                {
                    string errorText = string.Format(ErrorList.GetErrorText(181), dayDungeonTicketNum);
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, errorText);
                }
                else
                {
                    message = string.Format(ErrorList.GetErrorText(182), (100 * (Main.st_InfinityDungeonWindow.m_InfinityDungeonBossData.m_iDBID + 1)).ToString());
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.EnterInfinityDungeon, message);
                }
                break;
            case StageType.DayDungeon:
                // The day dungeon always costs 100 tickets from the same ticket balance.
                dayDungeonTicketNum = 100;
                if (!Main.st_UserData.m_RaidTicketController.isEnoughValue(dayDungeonTicketNum))
                {
                    string errorText = string.Format(ErrorList.GetErrorText(181), dayDungeonTicketNum);
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, errorText);
                }
                else
                {
                    message = string.Format(ErrorList.GetErrorText(179), 100);
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.EnterDayDungeon, message);
                }
                break;
            case StageType.TestAzit:
                Main.st_AzitInfoWindow.ClickTestAttackBtn2();
                break;

            case StageType.ServerBattle:
                {
                    // Needs both a usable energy value (not -1) and an existing registration;
                    // either failing shows error 318.
                    if (Main.st_UserData.m_UserInfo.m_iPropertyEnergy == -1 || !Main.st_ServerBattleInfoWindow.isExistReg())
                    {
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(318));
                        return;
                    }
                    else
                    {
                        StartCoroutine(Main.st_ServerBattleInfoWindow.REQ_startazit(Main.st_ServerBattleInfoWindow.m_pCurAZT.m_iID, Main.st_UserData.m_UserInfo.m_iPropertyEnergy));
                    }
                }
                break;
            case StageType.PrivateAzit:
                // The private variant has no energy or gold check here and sends the current
                // target ID and energy straight away.
                StartCoroutine(Main.st_PrivateAzitInfoWindow.REQ_startazit(Main.st_PrivateAzitInfoWindow.m_pCurAZT.m_iID, Main.st_UserData.m_UserInfo.m_iPropertyEnergy));
                break;

            case StageType.Server5WinBattle:
                Main.st_Server5WinBattleInfoWindow.ClickAttackBtn();
                break;

            case StageType.TestTower:
                Main.st_TestTowerWindow.ClickStartTestTower2();
                break;
        }
    }

    /// <summary>
    /// Clears the class filter; the element filter still applies.
    /// </summary>
    void ClickSortAll()
    {
        m_iFilterType = INNWindowManagerFilterType.All;
        m_ClickSortBtn = true;
        UpdateCharList();
    }

    void ClickSortKnight()
    {
        m_iFilterType = INNWindowManagerFilterType.Knight;
        m_ClickSortBtn = true;
        UpdateCharList();
    }

    void ClickSortArcher()
    {
        m_iFilterType = INNWindowManagerFilterType.Archer;
        m_ClickSortBtn = true;
        UpdateCharList();
    }

    void ClickSortMagician()
    {
        m_iFilterType = INNWindowManagerFilterType.Magician;
        m_ClickSortBtn = true;
        UpdateCharList();
    }

    void ClickSortHealer()
    {
        m_iFilterType = INNWindowManagerFilterType.Healer;
        m_ClickSortBtn = true;
        UpdateCharList();
    }

    /// <summary>
    /// Clears the element filter; the class filter still applies.
    /// </summary>
    void ClickSortElementAll()
    {
        m_iElementFilterType = INNWindowManagerElementFilterType.All;
        m_ClickSortBtn = true;

        UpdateCharList();
    }

    void ClickSortElementWater()
    {
        m_iElementFilterType = INNWindowManagerElementFilterType.Water;
        m_ClickSortBtn = true;

        UpdateCharList();
    }

    void ClickSortElementFire()
    {
        m_iElementFilterType = INNWindowManagerElementFilterType.Fire;
        m_ClickSortBtn = true;

        UpdateCharList();
    }

    void ClickSortElementWind()
    {
        m_iElementFilterType = INNWindowManagerElementFilterType.Wind;
        m_ClickSortBtn = true;

        UpdateCharList();
    }

    void ClickSortElementLight()
    {
        m_iElementFilterType = INNWindowManagerElementFilterType.Light;
        m_ClickSortBtn = true;

        UpdateCharList();
    }

    void ClickSortElementDark()
    {
        m_iElementFilterType = INNWindowManagerElementFilterType.Dark;
        m_ClickSortBtn = true;

        UpdateCharList();
    }

    /// <summary>
    /// Sends at most one change request per batch of edits. The flag is cleared before the
    /// coroutine starts, so a second call does nothing until another edit sets it again.
    /// </summary>
    public void isChangeCharExistChange()
    {
        if (m_isChangeData)
        {
            m_isChangeData = false;
            StartCoroutine(REQ_ChangeSelectedChar());
        }
    }

    /// <summary>
    /// Empties the clicked ally position in the character manager and makes it the target for the
    /// next inventory click. It then redraws the ally slots and every grid cell so the list
    /// reflects the change.
    /// </summary>
    public void ClickDeckChar(LobbyCharSlot pCharSlot)
    {
        m_isChangeData = true;

        Main.st_CharacterManager.SetCharacter(pCharSlot.m_CharSlotIndex, null, true);
        m_iEmptySlotIndex = pCharSlot.m_CharSlotIndex;

        UpdateAllySlot();
        m_pHorizontalReuseGrid.UpdateAllCellData();
    }

    /// <summary>
    /// Scans slots 0 to 3 for the first one without character data and moves the focus marker to
    /// it. When all are full it sets -1 and leaves the focus markers unchanged.
    /// </summary>
    void FindEmptySlot()
    {
        m_iEmptySlotIndex = -1;
        for (int i = 0; i < 4; i++)
        {
            if (m_HeroCharSlot[i].m_pCharInvenData == null)
            {
                m_iEmptySlotIndex = m_HeroCharSlot[i].m_CharSlotIndex;
                UnFocusAllSlot();
                m_HeroCharSlot[i].m_FocusObj.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Places inventory hero 'index' into the target ally slot. UpdateAllySlot must run before
    /// FindEmptySlot, because FindEmptySlot reads the slots' refreshed data. For example, with
    /// slots 1 and 3 empty and slot 1 targeted, the hero goes into slot 1 and the target moves to
    /// 3.
    /// </summary>
    public void ClickInvenChar(int index)
    {
        if (-1 == m_iEmptySlotIndex)
        {
            return;
        }

        CharInvenData pSelectedData = Main.st_CharacterManager.FindInvenChar(index);
        Main.st_CharacterManager.SetCharacter(m_HeroCharSlot[m_iEmptySlotIndex].m_CharSlotIndex, pSelectedData, true);

        UpdateAllySlot();
        m_isChangeData = true;

        FindEmptySlot();

        m_pHorizontalReuseGrid.UpdateAllCellData();
    }

    /// <summary>
    /// Hides the focus marker on all four ally slots.
    /// </summary>
    public void UnFocusAllSlot()
    {
        for (int i = 0; i < 4; i++)
        {
            m_HeroCharSlot[i].m_FocusObj.SetActive(false);
        }
    }

    public void SetData(StageStateTable stage_prof, WorldMapTable  wmt_data)
    {
    }

    /// <summary>
    /// Builds the PvP opponent preview from the opponent's m_sCurCharInfo. Records are separated by
    /// '|' and hold comma-separated integers. Fields 0 to 3 are always read: index, DBID, sub level
    /// and sub exp. Fields 4 to 11 (skill levels and sockets) are read when there are more than 4
    /// fields, 12 to 16 (equipment) when more than 12, and then 17, 18 and 19 one by one.
    /// </summary>
    void UpdateEnemyPvP()
    {
        FriendData charData = m_pNewPVPCharSlot.m_UserData;
        // Records the opponent's slot index as the enemy team in the client start info.
        Main.st_BattleManager.m_ClientStageStartInfo.m_iEnemyTeam = m_pNewPVPCharSlot.m_iSlotIndex;

        CharInvenData[] pAwakeningChar = new CharInvenData[4];

        char[] delim = new char[] { '|' };
        string[] charTokens = charData.m_sCurCharInfo.Split(delim);
        for (int i = 0; i < charTokens.Length; i++)
        {
            // Records of one character or less, such as an empty piece after a trailing '|', are
            // skipped.
            if (charTokens[i].Length > 1)
            {
                char[] delim2 = new char[] { ',' };
                string[] tokens = charTokens[i].Split(delim2);
                CharInvenData pCharInvenData = new CharInvenData();

                pCharInvenData.m_iCharIndex = int.Parse(tokens[0]);
                pCharInvenData.m_iCharDBID = int.Parse(tokens[1]);
                pCharInvenData.m_iSubLevel = int.Parse(tokens[2]);
                pCharInvenData.m_iSubExpVal = int.Parse(tokens[3]);

                if (tokens.Length > 4)
                {
                    pCharInvenData.m_iSkillSubLevel[0] = int.Parse(tokens[4]);
                    pCharInvenData.m_iSkillSubLevel[1] = int.Parse(tokens[5]);
                    pCharInvenData.m_iSkillSubLevel[2] = int.Parse(tokens[6]);
                    pCharInvenData.m_iSkillSubLevel[3] = int.Parse(tokens[7]);

                    pCharInvenData.m_iSocketID[0] = int.Parse(tokens[8]);
                    pCharInvenData.m_iSocketID[1] = int.Parse(tokens[9]);
                    pCharInvenData.m_iSocketID[2] = int.Parse(tokens[10]);
                    pCharInvenData.m_iSocketID[3] = int.Parse(tokens[11]);
                }

                if (tokens.Length > 12)
                {
                    pCharInvenData.m_iEquipSlotIndex[0] = int.Parse(tokens[12]);
                    pCharInvenData.m_iEquipSlotIndex[1] = int.Parse(tokens[13]);
                    pCharInvenData.m_iEquipSlotIndex[2] = int.Parse(tokens[14]);
                    pCharInvenData.m_iEquipSlotIndex[3] = int.Parse(tokens[15]);
                    pCharInvenData.m_iEquipSlotIndex[4] = int.Parse(tokens[16]);
                }

                if (tokens.Length > 17)
                {
                    pCharInvenData.m_iSubGearEquipSlotIndex = int.Parse(tokens[17]);
                }

                if (tokens.Length > 18)
                {
                    pCharInvenData.m_iSelectedPetIndex = int.Parse(tokens[18]);
                }

                if (tokens.Length > 19)
                {
                    pCharInvenData.m_iCharGrade = int.Parse(tokens[19]);
                }
                pCharInvenData.m_charTable = Main.st_GameTableManager.Find_CHT_Table((int)pCharInvenData.m_iCharDBID);
                // The position comes from the opponent's deck info. A sort index outside 0 to 3
                // drops the record.
                int SortIndex = Main.st_BattleManager.GetSelectCurCharSortIndex((int)pCharInvenData.m_iCharIndex, charData.m_iDeckInfo);
                if (SortIndex >= 0 && SortIndex < 4)
                    pAwakeningChar[SortIndex] = pCharInvenData;
            }
        }
        // All four enemy slots are shown, and positions that no record filled receive null.
        for (int i = 0; i < 4; i++)
        {
            m_EnemyCharSlot[i].gameObject.SetActive(true);
            m_EnemyCharSlot[i].SetData(pAwakeningChar[i]);
        }
    }

    /// <summary>
    /// Hides every enemy slot, then fills the preview by stage type. Monster-group modes show up to
    /// four distinct monsters, Raid shows its single boss in slot 0, and PVP is built afterwards
    /// from the opponent's data. The stage description is written only for Normal stages.
    /// </summary>
    public void UpdateEnemySlot()
    {
        for (int i = 0; i < 4; i++)
        {
            m_EnemyCharSlot[i].gameObject.SetActive(false);
        }

        CharInvenData pCharInvenData = new CharInvenData();
        int iLevelIndex = 0;

        switch (m_StageType)
        {
            case StageType.Normal:
            case StageType.Azit:
            case StageType.InfinityDungeon:
            case StageType.DayDungeon:
            case StageType.TestAzit:
            case StageType.ServerBattle:
            case StageType.PrivateAzit:
            case StageType.Server5WinBattle:
            case StageType.TestTower:
                {
                    List<StageListExSlotEnemyIndex> enemyIndexList = new List<StageListExSlotEnemyIndex>();

                    // Walks the monster sets in order and keeps the first four distinct character
                    // indices; later distinct ones are dropped.
                    MonsterGroupTable mgt = Main.st_GameTableManager.Find_MGT_Table(m_pCurStageStateTable.m_iMonsterGroupDBID);
                    for (int i = 0; i < mgt.m_listMonsterSet.Count; i++)
                    {
                        for (int j = 0; j < mgt.m_listMonsterSet[i].m_listCharIndex.Count; j++)
                        {
                            StageListExSlotEnemyIndex enemyIndex = new StageListExSlotEnemyIndex();
                            enemyIndex.m_iEnemyIndex = mgt.m_listMonsterSet[i].m_listCharIndex[j];

                            StageListExSlotEnemyIndex curEnemyExistCheck = enemyIndexList.Find(temp => temp.m_iEnemyIndex == enemyIndex.m_iEnemyIndex);
                            if (curEnemyExistCheck == null)
                            {
                                if (enemyIndexList.Count < 4)
                                    enemyIndexList.Add(enemyIndex);
                            }
                        }
                    }

                    // Next free enemy slot, advanced only when a slot is actually filled.
                    int j2 = 0;

                    for (int i = 0; i < enemyIndexList.Count; i++)
                    {
                        pCharInvenData = new CharInvenData();
                        pCharInvenData.m_charTable = Main.st_GameTableManager.Find_CHT_Table(enemyIndexList[i].m_iEnemyIndex);
                        // Enemy cards reuse m_iSubExpVal for the grade, and m_iCharIndex -1 marks
                        // a character the player does not own; UpdateDropCharCard builds its card
                        // the same way.
                        pCharInvenData.m_iCharDBID = pCharInvenData.m_charTable.m_iDBID;
                        pCharInvenData.m_iSubExpVal = pCharInvenData.m_charTable.m_iGrade;
                        pCharInvenData.m_iCharIndex = -1;

                        // Level table row: the stage's monster level, plus 300 for the elite
                        // normal dungeon, plus 5 for the elite dungeon, plus 2 more when the
                        // fourth skill slot is not -1. For example, monster level 10 in an elite
                        // stage with a fourth skill gives row 17, and the card's sub level is that
                        // row's m_iMaxLevel.
                        iLevelIndex = m_pCurStageStateTable.m_iMonsterLv;
                        // 신규 정예일반 던전
                        if (Main.st_Stage.m_isEliteNormalDungeon)
                        {
                            iLevelIndex += 300;
                        }
                        //정예 던전이라면 하드한정예 처럼 레벨 테이블의 스텝을 넘겨준다.
                        if (Main.st_Stage.m_isEliteDungeon)
                        {
                            iLevelIndex += 5;
                        }

                        if (pCharInvenData.m_charTable.m_Skill_Index[3] != -1)
                        {
                            CharLevelTable levelTable = Main.st_GameTableManager.Find_LVT_Table(iLevelIndex + 2);
                            pCharInvenData.m_iSubLevel = levelTable.m_iMaxLevel;
                        }
                        else
                        {
                            CharLevelTable levelTable = Main.st_GameTableManager.Find_LVT_Table(iLevelIndex);
                            pCharInvenData.m_iSubLevel = levelTable.m_iMaxLevel;
                        }

                        if (pCharInvenData.m_charTable != null && j2 < m_EnemyCharSlot.Length)
                        {
                            m_EnemyCharSlot[j2].gameObject.SetActive(true);
                            m_EnemyCharSlot[j2].SetData(pCharInvenData);
                            j2++;
                        }
                    }
                }
                break;
            case StageType.Raid:
                {
                    // The raid boss uses the same level rule as above, without the elite offsets.
                    pCharInvenData = new CharInvenData();
                    pCharInvenData.m_charTable = Main.st_GameTableManager.Find_CHT_Table(m_pRaidBossTable.m_iCharDBID);
                    pCharInvenData.m_iCharDBID = pCharInvenData.m_charTable.m_iDBID;
                    pCharInvenData.m_iSubExpVal = pCharInvenData.m_charTable.m_iGrade;
                    pCharInvenData.m_iCharIndex = -1;

                    iLevelIndex = m_pCurStageStateTable.m_iMonsterLv;
                    if (pCharInvenData.m_charTable.m_Skill_Index[3] != -1)
                    {
                        CharLevelTable levelTable = Main.st_GameTableManager.Find_LVT_Table(iLevelIndex + 2);
                        pCharInvenData.m_iSubLevel = levelTable.m_iMaxLevel;
                    }
                    else
                    {
                        CharLevelTable levelTable = Main.st_GameTableManager.Find_LVT_Table(iLevelIndex);
                        pCharInvenData.m_iSubLevel = levelTable.m_iMaxLevel;
                    }

                    if (pCharInvenData.m_charTable != null)
                    {
                        m_EnemyCharSlot[0].gameObject.SetActive(true);
                        m_EnemyCharSlot[0].SetData(pCharInvenData);
                    }
                }
                break;
        }

        // Runs after the enemy slots are filled. Only Normal writes the recommended level into the
        // description label, and PVP builds its preview here.
        switch (m_StageType)
        {
            case StageType.Normal:
                {
                    m_pStageDescriptionLabel.text = string.Format("{0}", m_pCurStageStateTable.m_fRecommendLevel);
                }
                break;
            case StageType.Raid:
                break;
            case StageType.PVP:
                UpdateEnemyPvP();
                break;
            case StageType.Azit:
                break;
            case StageType.LogBridge:
                break;
            case StageType.InfinityDungeon:
                break;
            case StageType.DayDungeon:
                break;
            case StageType.TestAzit:
                break;
            case StageType.ServerBattle:
                break;
            case StageType.PrivateAzit:
                break;
            case StageType.Server5WinBattle:
                break;
            case StageType.TestTower:
                break;
        }
    }

    /// <summary>
    /// Copies characters 0 to 3 from the character manager into the slots, recomputes the battle
    /// rating, and shows it with group separators (1234567 becomes 1,234,567).
    /// </summary>
    public void UpdateAllySlot()
    {
        for (int i = 0; i < 4; i++)
        {
            m_HeroCharSlot[i].SetData(Main.st_CharacterManager.GetCharacter(i));
        }

        Main.st_CharacterManager.UpdateMyBattleRating();
        m_BattleRatingLabel.text = string.Format("전투력 {0:N0}", Main.st_UserData.m_UserInfo.m_lBattleRating);
    }

    /// <summary>
    /// Replaces the map preview with the Resources prefab named "BattleMap" plus the stage's map
    /// DBID (map 12 loads "BattleMap12"). It puts the prefab on the NGUI layer, parents it under
    /// the sort order controller, and re-sorts the panels.
    /// </summary>
    void UpdateMap()
    {
        NGUI_IDManager.ClearSubObj(m_pMapPanelSortOrder.gameObject);

        string ArrowImage = string.Format("BattleMap{0}", m_pCurStageStateTable.m_iMapDBID);
        UnityEngine.GameObject MapObj = null;
        MapObj = (UnityEngine.GameObject)Instantiate(Resources.Load(ArrowImage));
        NGUITools.SetChildLayer(MapObj.transform, LayerMask.NameToLayer("NGUI"));

        if (MapObj != null)
        {
            Transform SubObjTransform = MapObj.transform;
            SubObjTransform.parent = m_pMapPanelSortOrder.transform;

            SubObjTransform.localPosition = Vector3.zero;

            SubObjTransform.localRotation = Quaternion.identity;
            SubObjTransform.localScale = Vector3.one;
            SubObjTransform.gameObject.layer = m_pMapPanelSortOrder.gameObject.layer;
        }
        m_pMapPanelSortOrder.Sort();
    }

    /// <summary>
    /// The stage and its type are stored first because LoadDeckStageTypeAndSubType and UpdateWindow
    /// read them. The deck is loaded before the coroutine starts, so a request sent on its first
    /// step carries the new selection. Deck setting mode is always switched off when the window
    /// opens.
    /// </summary>
    public void OpenWindow(StageStateTable pCurStageStateTable, string stageName, StageType curStageType, int _allystyle =0)
    {
        m_pCurStageStateTable = pCurStageStateTable;
        m_ClickSortBtn = true;
        m_StageType = curStageType;

		Main.st_CharacterManager.LoadDeckStageTypeAndSubType(m_StageType, _allystyle);
        StartCoroutine(REQ_SetSelectedChar());

        m_pStageNameLabel.text = stageName;

        UpdateWindow();
        UpdatePetImage();

        isDeckSettingModeOn = false;
        ShowNormalRoot();
        if (curStageType != StageType.Normal)
        {
            // For every stage type except Normal, the character sort indices in both the server
            // and client start info are reset to 0.
            for (int i = 0; i < 4; i++)
            {
                Main.st_BattleManager.m_ServerStageStartInfo.m_CharSortIndex[i] = 0;
                Main.st_BattleManager.m_ClientStageStartInfo.m_CharSortIndex[i] = 0;
            }
        }
    }

    /// <summary>
    /// Ally slots are drawn before FindEmptySlot, which reads their data. UpdateBtns loads m_WMT,
    /// which the elite reset and enter handlers rely on later. The panel is brought in before the
    /// hero list is built.
    /// </summary>
    void UpdateWindow()
    {
        UpdateAllySlot();
        FindEmptySlot();
        UpdateEnemySlot();
        UpdateMap();

        UpdateDropCharCard();
        UpdateBtns();

        m_pPanelManager.BringIn();

        m_isVisible = true;

        UpdateCharList();

        UpdateCharList();
    }

    /// <summary>
    /// In elite stages the labels show plays out of 10 and resets out of 5, and at 10 plays the
    /// reset button replaces the enter button. Elsewhere, plain start text is shown with only the
    /// enter button. The incomplete-deck image appears only for Normal stages that are neither
    /// elite nor elite normal.
    /// </summary>
    void UpdateBtns()
    {
        m_WMT = Main.st_GameTableManager.Find_WMT_Table(m_pCurStageStateTable.m_iWmtDBID);

        if (Main.st_Stage.m_isEliteDungeon)
        {
            m_pEliteResetGradeBtn.SetActive(true);
            m_pBottomEnterBtnLabel.text = string.Format("전투시작 ({0}/{1})", m_WMT.m_iCurPlayCnt, 10);
            m_pBottomRestLabel.text = string.Format("입장 초기화 ({0}/{1})", m_WMT.m_iTodayResetCnt, 5);

            if (m_WMT.m_iCurPlayCnt >= 10)
            {
                m_pEliteResetBtn.SetActive(true);
                m_pEliteEnterBtn.SetActive(false);
            }
            else
            {
                m_pEliteEnterBtn.SetActive(true);
                m_pEliteResetBtn.SetActive(false);
            }
        }
        else
        {
            m_pBottomEnterBtnLabel.text = string.Format("전투시작");
            m_pEliteResetBtn.SetActive(false);
            m_pEliteEnterBtn.SetActive(true);
            m_pEliteResetGradeBtn.SetActive(false);
        }

        if (m_StageType == StageType.Normal)
        {
            // 신규 정예 일반 던전
            if (Main.st_Stage.m_isEliteDungeon || Main.st_Stage.m_isEliteNormalDungeon)
            {
                IncompleteDeckImage.SetActive(false);
            }
            else
            {
                IncompleteDeckImage.SetActive(true);
            }
        }
        else
        {
            IncompleteDeckImage.SetActive(false);
        }
    }

    /// <summary>
    /// Only in elite stages: shows the world map row's m_iItemIndex as a character card at level 0,
    /// with the grade in m_iSubExpVal. If no character row matches, the slot is still shown with
    /// whatever data it had before.
    /// </summary>
    void UpdateDropCharCard()
    {
        if (Main.st_Stage.m_isEliteDungeon)
        {
            m_WMT = Main.st_GameTableManager.Find_WMT_Table(m_pCurStageStateTable.m_iWmtDBID);
            CharTable ctt = Main.st_GameTableManager.Find_CHT_Table(m_WMT.m_iItemIndex);

            if (ctt != null)
            {
                CharInvenData tempChar = new CharInvenData();
                tempChar.m_iCharDBID = ctt.m_iDBID;
                tempChar.m_iSubLevel = 0;
                tempChar.m_iSubExpVal = ctt.m_iGrade;
                tempChar.m_iCharIndex = -1;
                tempChar.m_charTable = ctt;

                m_pAwakeningCharSlot.SetData(tempChar);
            }
            m_pAwakeningCharSlot.gameObject.SetActive(true);
        }
        else
        {
            m_pAwakeningCharSlot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Saves the auto toggle string to the "AutoToggle" file, sends any pending deck change,
    /// refreshes the lobby's character state and dismisses the panel.
    /// </summary>
    public void CloseWindow()
    {
        Main.st_FileIO.writeStringToFile(Main.st_OptionWindow.GetAutoToggleString(), "AutoToggle");

        isChangeCharExistChange();

        Main.st_LobbyWindowManager.UpdateCharStateWindow();

        m_pPanelManager.Dismiss();
        m_isVisible = false;
    }

    /// <summary>
    /// Polls every 0.1 seconds until the server layer is idle. It then posts an encrypted form with
    /// the selected characters, deck string, pet deck string, current deck index, battle rating and
    /// selected pet. After the response arrives it hands it to ReceivePacket and ParseDownloadData.
    /// </summary>
    public IEnumerator REQ_ChangeSelectedChar()
    {
        while (Main.st_PHPServerLayer.isSending())
            yield return new WaitForSeconds(0.1f);
        {
            WWWForm form = new WWWForm();
            Dictionary<string, string> mDic = new Dictionary<string, string>();
            mDic.Add("select", "changeselectedchar");

            mDic.Add("UserID", Main.st_UserData.m_UserInfo.m_szUserID);
            mDic.Add("ChangeSelectedCharString", Main.st_CharacterManager.GetCurSelectedCharString());
            mDic.Add("Deck", Main.st_CharacterManager.GetCurDeckString());
            mDic.Add("PetDeck", Main.st_CharacterManager.GetCurPetDeckString());
            mDic.Add("CurSelectedDeckIndex", Main.st_CharacterManager.m_CurSelectedDeckIndex.ToString());
            mDic.Add("CurBattleRating", Main.st_UserData.m_UserInfo.m_lBattleRating.ToString());

            mDic.Add("iSelectedPetIndex", Main.st_UserData.m_selectedPetIndex.ToString());


            form.AddField("data", AES256.GetEncryptString(mDic));

            Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
            Main.st_PHPServerLayer.SentPacket();
            yield return Main.st_PHPServerLayer.www;

            Main.st_PHPServerLayer.ReceivePacket();

            Main.st_PHPServerLayer.ParseDownloadData();
        }
    }

    /// <summary>
    /// Result "0" queues a message box with empty text, "2" does nothing, and "1" splits desc into
    /// '&amp;' records of '`'-separated fields. The last record is not visited, and ret is returned
    /// unchanged.
    /// </summary>
    public string RES_ChangeSelectedChar(string ret, string desc)
    {
        switch (ret)
        {
            case "0":
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                }
                break;
            case "2":
                break;
            case "1":
                {
                    char[] delim = new char[1];
                    delim[0] = '&';

                    string[] tokens = desc.Split(delim);
                    string[][] tt2s = new string[tokens.Length][];
                    for (int i = 0; i < tokens.Length; i++)
                    {
                        char[] delim2 = new char[1];
                        delim2[0] = '`';

                        tt2s[i] = tokens[i].Split(delim2);
                    }

                    for (int i = 0; i < tt2s.Length - 1; i++)
                    {
                        string charInfo = tt2s[i][1];
                    }
                }
                break;
        }
        return ret;
    }

    /// <summary>
    /// Same wait-then-post flow as REQ_ChangeSelectedChar, but the form carries only the selected
    /// characters, battle rating and pet index, without deck strings or deck index.
    /// </summary>
    public IEnumerator REQ_SetSelectedChar()
    {
        while (Main.st_PHPServerLayer.isSending())
            yield return new WaitForSeconds(0.1f);
        {
            WWWForm form = new WWWForm();
            Dictionary<string, string> mDic = new Dictionary<string, string>();
            mDic.Add("select", "setselectedchar");

            mDic.Add("UserID", Main.st_UserData.m_UserInfo.m_szUserID);
            mDic.Add("ChangeSelectedCharString", Main.st_CharacterManager.GetCurSelectedCharString());

            mDic.Add("CurBattleRating", Main.st_UserData.m_UserInfo.m_lBattleRating.ToString());

            mDic.Add("iSelectedPetIndex", Main.st_UserData.m_selectedPetIndex.ToString());

            form.AddField("data", AES256.GetEncryptString(mDic));

            Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
            Main.st_PHPServerLayer.SentPacket();
            yield return Main.st_PHPServerLayer.www;

            Main.st_PHPServerLayer.ReceivePacket();

            Main.st_PHPServerLayer.ParseDownloadData();
        }
    }

    /// <summary>
    /// Same result handling as RES_ChangeSelectedChar: "0" queues an empty message, "2" is ignored,
    /// and "1" is split into '&amp;' records and '`' fields.
    /// </summary>
    public string RES_SetSelectedChar(string ret, string desc)
    {
        switch (ret)
        {
            case "0":
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                }
                break;
            case "2":
                break;
            case "1":
                {
                    char[] delim = new char[1];
                    delim[0] = '&';

                    string[] tokens = desc.Split(delim);
                    string[][] tt2s = new string[tokens.Length][];
                    for (int i = 0; i < tokens.Length; i++)
                    {
                        char[] delim2 = new char[1];
                        delim2[0] = '`';

                        tt2s[i] = tokens[i].Split(delim2);
                    }

                    for (int i = 0; i < tt2s.Length - 1; i++)
                    {
                        string charInfo = tt2s[i][1];
                    }
                }
                break;
        }
        return ret;
    }

    /// <summary>
    /// Compares heroes by sub level plus sub exp. With ascendingOrder true the higher total comes
    /// first; with it false the lower total comes first. For example, a totalling 30 and b
    /// totalling 45 returns 1 when ascending, so b is placed before a.
    /// </summary>
    public int ListLevelSort(CharInvenData a, CharInvenData b)
    {
        if (ascendingOrder)
        {
            if ((int)a.m_iSubLevel + (int)a.m_iSubExpVal < (int)b.m_iSubLevel + (int)b.m_iSubExpVal)
            {
                return 1;
            }
            else if ((int)a.m_iSubLevel + (int)a.m_iSubExpVal > (int)b.m_iSubLevel + (int)b.m_iSubExpVal)
            {
                return -1;
            }
            return 0;
        }
        else
        {
            if ((int)a.m_iSubLevel + (int)a.m_iSubExpVal < (int)b.m_iSubLevel + (int)b.m_iSubExpVal)
            {
                return -1;
            }
            else if ((int)a.m_iSubLevel + (int)a.m_iSubExpVal > (int)b.m_iSubLevel + (int)b.m_iSubExpVal)
            {
                return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// Adds ±100 for the sub exp comparison and ±1 for the sub level comparison, so sub exp decides
    /// and level only breaks ties. The level part is the same in both directions (higher first);
    /// only the sub exp part flips. Ascending example: a with exp 5 and level 10, b with exp 4 and
    /// level 30, gives +1 - 100 = -99, so a comes first.
    /// </summary>
    public int ListGradeSort(CharInvenData a, CharInvenData b)
    {
        int SortIndex = 0;

        if (ascendingOrder)
        {
            if ((int)a.m_iSubLevel < (int)b.m_iSubLevel)
            {
                SortIndex++;
            }
            else if ((int)a.m_iSubLevel > (int)b.m_iSubLevel)
            {
                SortIndex += -1;
            }
        }
        else
        {
            if ((int)a.m_iSubLevel < (int)b.m_iSubLevel)
            {
                SortIndex++;
            }
            else if ((int)a.m_iSubLevel > (int)b.m_iSubLevel)
            {
                SortIndex += -1;
            }
        }

        if (ascendingOrder)
        {
            if ((int)a.m_iSubExpVal < (int)b.m_iSubExpVal)
            {
                SortIndex += 100;
            }
            else if ((int)a.m_iSubExpVal > (int)b.m_iSubExpVal)
            {
                SortIndex += -100;
            }
        }
        else
        {
            if ((int)a.m_iSubExpVal < (int)b.m_iSubExpVal)
            {
                SortIndex += -100;
            }
            else if ((int)a.m_iSubExpVal > (int)b.m_iSubExpVal)
            {
                SortIndex += 100;
            }
        }

        return SortIndex;
    }

    /// <summary>
    /// Resets the scroll position, removes all grid items and hides cached cells. It then schedules
    /// Update's scroll bar refresh 0.25 seconds later.
    /// </summary>
    void Clear()
    {
        m_pHorizontalReuseGrid.CacheScrollView.ResetPosition();
        m_pHorizontalReuseGrid.ClearItem();

        if (m_pHorizontalReuseGrid.CacheObjList != null)
        {
            for (int i = 0; i < m_pHorizontalReuseGrid.CacheObjList.Length; i++)
            {
                if (m_pHorizontalReuseGrid.CacheObjList[i].gameObject != null)
                {
                    m_pHorizontalReuseGrid.CacheObjList[i].gameObject.SetActive(false);
                }
            }
        }

        m_UpdateLabelLeftTime = 0.25f;
    }

    /// <summary>
    /// Rebuilds the hero list from the whole inventory. It keeps heroes that match the class and
    /// element filters and whose m_iEnableType is not 2, sorts them if the key is Level or Grade,
    /// clears the grid, then adds one DeckCharList cell per hero. Changing a filter or sort key
    /// never edits the deck itself.
    /// </summary>
    public void UpdateCharList()
    {
        Main.st_LobbyWindowManager.UpdateHeroCntLabel();

        //Filter Charlist
        List<CharInvenData> filterList = new List<CharInvenData>();
        for (int i = 0; i < Main.st_CharacterManager.m_CharInven.Count; i++)
        {
            CharInvenData tempData = Main.st_CharacterManager.m_CharInven[i];

            switch (m_iFilterType)
            {
                // Class types 0 to 3 map to the Knight, Archer, Magician and Healer filters; any
                // mismatch skips the hero.
                case INNWindowManagerFilterType.All:
                    break;

                case INNWindowManagerFilterType.Knight:
                    if (tempData.m_charTable.m_iClassType != 0)
                    {
                        continue;
                    }
                    break;
                case INNWindowManagerFilterType.Archer:
                    if (tempData.m_charTable.m_iClassType != 1)
                    {
                        continue;
                    }
                    break;
                case INNWindowManagerFilterType.Magician:
                    if (tempData.m_charTable.m_iClassType != 2)
                    {
                        continue;
                    }
                    break;
                case INNWindowManagerFilterType.Healer:
                    if (tempData.m_charTable.m_iClassType != 3)
                    {
                        continue;
                    }
                    break;
            }

            switch (m_iElementFilterType)
            {
                // Element types 0 to 4 map to the Water, Fire, Wind, Light and Dark filters.
                case INNWindowManagerElementFilterType.All:
                    break;

                case INNWindowManagerElementFilterType.Water:
                    if (tempData.m_charTable.m_iElementType != 0)
                    {
                        continue;
                    }
                    break;
                case INNWindowManagerElementFilterType.Fire:
                    if (tempData.m_charTable.m_iElementType != 1)
                    {
                        continue;
                    }
                    break;
                case INNWindowManagerElementFilterType.Wind:
                    if (tempData.m_charTable.m_iElementType != 2)
                    {
                        continue;
                    }
                    break;
                case INNWindowManagerElementFilterType.Light:
                    if (tempData.m_charTable.m_iElementType != 3)
                    {
                        continue;
                    }
                    break;
                case INNWindowManagerElementFilterType.Dark:
                    if (tempData.m_charTable.m_iElementType != 4)
                    {
                        continue;
                    }
                    break;
            }

            if ((int)tempData.m_iEnableType == 2)
            {
                continue;
            }
            filterList.Add(tempData);
        }

        //Sorting Charlist
        switch (m_iSortingType)
        {
            case INNWindowManagerSortingType.Level:
                {
                    filterList.Sort(ListLevelSort);
                }
                break;
            case INNWindowManagerSortingType.Grade:
                {
                    filterList.Sort(ListGradeSort);
                }
                break;
        }


        // Clear runs after filtering and before adding cells, so old cells are gone before the new
        // list is added.
        Clear();

        //Update Charlist
        for (int i = 0; i < filterList.Count; i++)
        {
            CharInvenData charData = filterList[i];
            ItemCellData cell = new ItemCellData();
            cell.m_goCellPrefab = m_pHorizontalReuseGrid.ItemPrefab;

            cell.CharCard = charData;
            cell.m_charSlotOpenType = InnCharListSlotOpenType.DeckCharList;
            m_pHorizontalReuseGrid.AddItem(cell, true);            
        }

        // On the very first build only, the 0.25 second delay set by Clear is shortened to 0.1
        // seconds.
        if (isInitGetDeckWord)
		{
			isInitGetDeckWord = false;
			m_UpdateLabelLeftTime = 0.1f;
        }
    }

	/// <summary>
	/// When the countdown expires, it is reset to the huge value, so each scheduled refresh fires
	/// once. Setting the panel alpha to a different value and back, and the scroll bar to 0.01 then
	/// 0, makes each assignment a real change. After UpdateScrollbars, the bar is set to 0 again so
	/// the list rests at its start.
	/// </summary>
	void Update()
    {
        m_UpdateLabelLeftTime -= Time.deltaTime;
        if (m_UpdateLabelLeftTime < 0)
        {
            m_UpdateLabelLeftTime = 1000000000.0f;
            panel.alpha = 0.999f;
            panel.alpha = 1f;

            if (m_pHorizontalReuseScrollView.horizontalScrollBar != null)
            {
                m_pHorizontalReuseScrollView.horizontalScrollBar.value = 0.01f;
                if (m_pHorizontalReuseScrollView.horizontalScrollBar != null)
                {
                    m_pHorizontalReuseScrollView.horizontalScrollBar.value = 0;
                }
            }
            m_pHorizontalReuseScrollView.UpdateScrollbars(true);

            if (m_pHorizontalReuseScrollView.horizontalScrollBar != null)
            {
                m_pHorizontalReuseScrollView.horizontalScrollBar.value = 0;
            }
        }
    }

    /// <summary>
    /// Unlike the other requests, this one gives up at once if the server layer is busy instead of
    /// waiting. It posts the user ID and the current world map row's index.
    /// </summary>
    public IEnumerator REQ_resetelitedungeon()
    {
        if (Main.st_PHPServerLayer.isSending())
            yield break;
        {
            WWWForm form = new WWWForm();
            Dictionary<string, string> mDic = new Dictionary<string, string>();
            mDic.Add("select", "resetelitedungeon");

            mDic.Add("UserID", Main.st_UserData.m_UserInfo.m_szUserID);
            mDic.Add("WMTIndex", m_WMT.m_iIndex.ToString());

            form.AddField("data", AES256.GetEncryptString(mDic));

            Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
            Main.st_PHPServerLayer.SentPacket();
            yield return Main.st_PHPServerLayer.www;

            Main.st_PHPServerLayer.ReceivePacket();

            Main.st_PHPServerLayer.ParseDownloadData();
        }
    }

    /// <summary>
    /// Result "1" holds '&amp;' records whose second '`' field is a world map DBID. For each record
    /// except the last, it zeroes that row's play count, adds one to its reset count, redraws the
    /// buttons, shows message 189 and refreshes the stage list. Result "0" queues an empty message.
    /// </summary>
    public string RES_resetelitedungeon(string ret, string desc)
    {
        switch (ret)
        {
            case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                break;
            case "1":
                char[] delim = new char[1];
                delim[0] = '&';

                string[] tokens = desc.Split(delim);
                string[][] tt2s = new string[tokens.Length][];
                for (int i = 0; i < tokens.Length; i++)
                {
                    char[] delim2 = new char[1];
                    delim2[0] = '`';

                    tt2s[i] = tokens[i].Split(delim2);
                }

                for (int i = 0; i < tt2s.Length - 1; i++)
                {
                    int worldmapdbid = int.Parse(tt2s[i][1]);
                    WorldMapTable wmt = Main.st_GameTableManager.Find_WMT_Table(worldmapdbid);
                    wmt.m_iCurPlayCnt = 0;
                    wmt.m_iTodayResetCnt++;

                    UpdateBtns();
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(189));
                    Main.st_StageListWindow.UpdateList();
                }

                break;
        }
        return ret;
    }

    /// <summary>
    /// Loads deck setting 20 into the character manager, marks the change for CloseWindow, and
    /// redraws the ally slots. The hero list and empty-slot target are not recomputed.
    /// </summary>
    private void ClickDeck1()
    {
        m_isChangeData = true;

        int index = 20;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 2 loads deck setting 21.
    /// </summary>
    private void ClickDeck2()
    {
        m_isChangeData = true;

        int index = 21;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 3 loads deck setting 22.
    /// </summary>
    private void ClickDeck3()
    {
        m_isChangeData = true;

        int index = 22;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 4 loads deck setting 23.
    /// </summary>
    private void ClickDeck4()
    {
        m_isChangeData = true;

        int index = 23;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 5 loads deck setting 24.
    /// </summary>
    private void ClickDeck5()
    {
        m_isChangeData = true;

        int index = 24;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 6 loads deck setting 25.
    /// </summary>
    private void ClickDeck6()
    {
        m_isChangeData = true;

        int index = 25;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 7 loads deck setting 26.
    /// </summary>
    private void ClickDeck7()
    {
        m_isChangeData = true;

        int index = 26;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 8 loads deck setting 27.
    /// </summary>
    private void ClickDeck8()
    {
        m_isChangeData = true;

        int index = 27;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 9 loads deck setting 28.
    /// </summary>
    private void ClickDeck9()
    {
        m_isChangeData = true;

        int index = 28;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 10 loads deck setting 29.
    /// </summary>
    private void ClickDeck10()
    {
        m_isChangeData = true;

        int index = 29;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 11 loads deck setting 30.
    /// </summary>
    private void ClickDeck11()
    {
        m_isChangeData = true;

        int index = 30;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 12 loads deck setting 31.
    /// </summary>
    private void ClickDeck12()
    {
        m_isChangeData = true;

        int index = 31;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 13 loads deck setting 32.
    /// </summary>
    private void ClickDeck13()
    {
        m_isChangeData = true;

        int index = 32;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 14 loads deck setting 33.
    /// </summary>
    private void ClickDeck14()
    {
        m_isChangeData = true;

        int index = 33;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 15 loads deck setting 34.
    /// </summary>
    private void ClickDeck15()
    {
        m_isChangeData = true;

        int index = 34;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    /// <summary>
    /// Deck button 16 loads deck setting 35, the last of the sixteen consecutive settings.
    /// </summary>
    private void ClickDeck16()
    {
        m_isChangeData = true;

        int index = 35;
        m_DeckIndex = index;
        Main.st_CharacterManager.LoadDeckSetting(index);

        UpdateAllySlot();
    }

    // The stage the window was opened for (its deck is loaded before the stage opens).
    public StageStateTable m_OpenedSST { get { return m_pCurStageStateTable; } }
}
