/*
 * Shows a popup filled with a chosen gold slot's data, and firstBuying is true only between
 * OpenWindow and CloseWindow; InitGUI must run first.
 */
using UnityEngine;

public class ShopBuyPopUpWindow
{
    public GameObject gMain;
    public BuyGoldSlot mItemSlot;
    public bool firstBuying = false;
    public void InitGUI()
    {
        gMain = NGUI_IDManager.FindInID<Transform>(5010).gameObject;
        mItemSlot = NGUI_IDManager.FindInID<BuyGoldSlot>(5011);
    }

    public void OpenWindow(BuyGoldSlot aObj)
    {
        mItemSlot.SetData(aObj.m_pSHT);
        firstBuying = true;
        gMain.SetActive(true);
    }
    public void CloseWindow()
    {
        firstBuying = false;
        gMain.SetActive(false);
    }
    
}
