/*
 * Shows one pooled slot for each non-null entry of the pet table and keeps a list of slot objects
 * that are hidden and reused instead of destroyed. UpdateWindow hides every slot, fills one per
 * pet and arms a short timer, and Update uses that timer to refresh the panel and reset the scroll
 * bar once the grid has repositioned. A separate loader copies comma-separated experience values
 * into the SWT table.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PetListWindow : MonoBehaviour
{
    private NGUI_MyPanelManager m_PanelManager;
    public bool m_isVisible = false;
    private UIPanel m_PetListSPanel;
    private UIScrollView m_PetListWindowScrollView;
    private UIGrid m_PetListGrid;
    private GameObject m_PetListSlot_Prefab;
    private List<PetListSlot> m_PetListSlots = new List<PetListSlot>();
    private bool m_bIsInit = false;
    /// <summary>
    /// Countdown for the deferred layout refresh; the very large value works as an idle state that
    /// Update will not reach in practice.
    /// </summary>
    private float m_fUpdateTime = 1000000000;
    private UILabel m_PetsExpLabel;

    public void InitGUI()
    {
        // Guards against looking up widgets and adding button events twice.
        if (m_bIsInit)
            return;
        m_bIsInit = true;

        m_PanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(2600);
        m_PetListWindowScrollView = NGUI_IDManager.FindInID<UIScrollView>(2605);
        m_PetListSPanel = NGUI_IDManager.FindInID<UIPanel>(2605);
        m_PetListGrid = NGUI_IDManager.FindInID<UIGrid>(2606);
        m_PetListSlot_Prefab = NGUI_IDManager.FindInID<Transform>(2699).gameObject;
        m_PetListSlot_Prefab.SetActive(false);

        NGUI_IDManager.SetButtonEvent(2604, gameObject, "CloseWindow");
    }

    public void OpenWindow()
    {
        UpdateWindow();
        m_PanelManager.BringIn();
        m_isVisible = true;
    }

    public void CloseWindow()
    {
        m_PanelManager.Dismiss();
        m_isVisible = false;
    }

    private void ClearList()
    {
        for (int i = 0; i < m_PetListSlots.Count; ++i)
        {
            if (m_PetListSlots[i].m_bIsVisible)
            {
                m_PetListSlots[i].m_bIsVisible = false;
                m_PetListSlots[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reuses the first hidden slot, or else clones the prefab under the grid and adds it to the
    /// pool.
    /// </summary>
    private PetListSlot GetEmptySlot()
    {
        for (int i = 0; i < m_PetListSlots.Count; ++i)
        {
            if (m_PetListSlots[i].m_bIsVisible == false)
            {
                m_PetListSlots[i].m_bIsVisible = true;
                m_PetListSlots[i].gameObject.SetActive(true);
                return m_PetListSlots[i];
            }
        }

        GameObject unit = NGUITools.AddChild(m_PetListGrid.gameObject, m_PetListSlot_Prefab);
        UIPanel panel = unit.GetComponent<UIPanel>();
        if (panel)
        {
            // The clone's own UIPanel is removed so the slot is drawn by the list's panel.
            Destroy(panel);
        }
        PetListSlot slot = unit.GetComponent<PetListSlot>();
        // A clone without a PetListSlot is not pooled and null is returned, which UpdateWindow
        // skips.
        if (slot != null)
        {
            slot.m_bIsVisible = true;
            slot.gameObject.SetActive(true);
            m_PetListSlots.Add(slot);
        }
        return slot;
    }

    public void UpdateWindow()
    {
        ClearList();



        for (int i = 0; i < Main.st_GameTableManager.m_PET.Length; ++i)
        {
            var pet = Main.st_GameTableManager.m_PET[i];

            if (pet == null)
                continue;
            
            PetListSlot slot = GetEmptySlot();

            if (slot != null)
            {
                slot.gameObject.SetActive(true);
                slot.SetData(pet);
            }
        }

        m_PetListGrid.repositionNow = true;
        // Schedules the refresh in Update about 0.1 seconds later, after the grid has
        // repositioned.
        m_fUpdateTime = 0.1f;
    }

    void Update()
    {
        m_fUpdateTime -= Time.deltaTime;
        if (m_fUpdateTime < 0)
        {
            m_fUpdateTime = 1000000000;
            // Setting alpha to a different value and back forces the panel to take a new value
            // even when it is already 1.
            m_PetListSPanel.alpha = 0.999f;
            m_PetListSPanel.alpha = 1;
            if (m_PetListWindowScrollView.verticalScrollBar != null)
            {
                // Moving the bar to 0.01 first makes the later assignment to 0 a real change even
                // if it was already at 0.
                m_PetListWindowScrollView.verticalScrollBar.value = 0.01f;
            }
            if (m_PetListWindowScrollView.verticalScrollBar != null)
            {
                m_PetListWindowScrollView.verticalScrollBar.value = 0.0f;
            }
            m_PetListWindowScrollView.UpdateScrollbars(true);
            m_PetListWindowScrollView.UpdatePosition();
            // Set again after the scroll bars and position are recomputed, so the final value
            // stays 0.
            if (m_PetListWindowScrollView.verticalScrollBar != null)
            {
                m_PetListWindowScrollView.verticalScrollBar.value = 0.0f;
            }
        }
    }

    public void LoadPetExpStateString(string str)
    {
        // An empty string leaves every entry unchanged.
        if (str == string.Empty)
            return;
        string[] pet = str.Split(',');
        for (int i = 0; i < Main.st_GameTableManager.m_SWT.Length; ++i)
        {
            var swt = Main.st_GameTableManager.m_SWT[i];
            // Entry i of the string goes to m_SWT entry i, so the string needs at least one entry
            // per table row; "5,,12" sets rows 0 and 2 and leaves row 1 as it was.
            if (pet[i] != string.Empty)
                swt.PetExp = (ObscuredInt)int.Parse(pet[i]);
        }
    }


}
