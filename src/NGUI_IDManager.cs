/*
 * Builds a static registry of NGUI_ID components found under the "UI Root (2D)" object, keyed by
 * their integer m_ID, and looks up components by that id. Init must run before FindInID or
 * SetButtonEvent can find anything, since both search the list it fills. SetButtonEvent resolves a
 * UIButton by id and attaches a UIButtonMessage aimed at a target object and method name. The
 * nested UIID constants and enUIID values are ids for two windows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public static class NGUI_IDManager
{
    public static List< NGUI_ID > items = new List< NGUI_ID >();
   
    /// <summary>
    /// Set only after a scan completes, so a call made before the root exists returns early and can
    /// be retried later.
    /// </summary>
    private static bool initialized = false;
    
    public static void Init()
    {
        if (initialized)
            return;// 已經初始化

        String lRootStr = "UI Root (2D)";

        if( GameObject.Find( lRootStr ) == null )
            return;

        Transform lRoot = GameObject.Find( lRootStr ).transform;

        if (lRoot == null)
            return;
        // Passing true includes inactive children, so hidden windows are registered too.
        NGUI_ID[] lIDS = lRoot.GetComponentsInChildren<NGUI_ID>( true );
        for (int i = 0; i < lIDS.Length; ++i)
        {
            // An id of -1 keeps the object out of the registry and leaves its name unchanged.
            if (lIDS[i].m_ID == -1)
                continue;

            lIDS[i].gameObject.name += ( "  "  + lIDS[i].m_ID.ToString() ); // DEBUG用、現在有多少Prefab、UGUI 編輯器上方會顯示 ID


            NGUI_ID lFind = items.Find(delegate(NGUI_ID entry)
                {
                    return entry.m_ID == lIDS[i].m_ID;
                });

            // When ids collide, the first component in hierarchy order stays registered and later
            // ones are skipped, though they were still renamed above.
            if (lFind != null)  // 這裡做 ID 重複檢查，這樣可以避免有人亂設定導致最後一對多錯誤
            {
                continue;                
            }

            items.Add(lIDS[i]);
        }


        initialized = true;
    }
    
    public static void SetButtonEvent(int iID, GameObject iTarget, String iFunc)
    {
        UIButton lBtn = FindInID< UIButton >( iID );

        if (lBtn)
        {
            // A new component is added on every call rather than reusing an existing one.
            UIButtonMessage lMeg = lBtn.gameObject.AddComponent<UIButtonMessage>();
            if( lMeg )
            {
                lMeg.target       = iTarget;
                lMeg.functionName = iFunc;
            }
        }
    }
    
    
    public static void ClearSubObj( GameObject iParent )
    {
        // Destroy is deferred to the end of the frame, so the child count and indices stay stable
        // while this loop runs.
        for (int i = 0 ; i < iParent.transform.GetChildCount() ; ++i)
        {
            UnityEngine.Object.Destroy( iParent.transform.GetChild(i).gameObject );
        }
    }
    
    public static T FindInID< T >(int iID) where T : Component
    {
        int _Index = iID;

        NGUI_ID lName = items.Find( delegate( NGUI_ID entry ) {
            return ( entry.m_ID == _Index ); }
         );
        
        if (lName != null)
        {
            // Looks only on the GameObject holding the NGUI_ID, not its children; returns null
            // when the id is unregistered or the component is absent.
            System.Object lObj = lName.GetComponent< T >();

            if (lObj != null)
                return (T)lObj;
        }

        return null;
    }

    public static T GetChildGameObject< T >(GameObject iParent, String iName) where T : Component
    {
        // Includes inactive objects and iParent itself; the first name match wins, and if it lacks
        // T the result is null without searching further.
        Transform[] lItems = iParent.transform.GetComponentsInChildren< Transform >( true );

        foreach (Transform t in lItems)
        {
            if (t.gameObject.name == iName)
            {
                return t.gameObject.GetComponent< T >();
            }
        }

        return null;
    }

    /// <summary>
    /// NGUI widget ids of the azit info window (passed straight to FindInID / SetButtonEvent).
    /// </summary>
    public static class UIID
    {
        public const int Azit_WindowPanel = 15600;
        public const int Azit_List_ScrollPanel = 15601;
        public const int Azit_List_ScrollViewGrid = 15602;
        public const int Azit_AzitBattleRegClanListSlot = 15603;
        public const int Azit_CloseBtn = 15604;
        public const int Azit_AzitImg = 15605;
        public const int Azit_AzitTitle = 15606;
        public const int Azit_AzitAttackPoint = 15607;
        public const int Azit_AzitItem = 15608;
        public const int Azit_Legion = 15609;
        public const int Azit_LegionLeader = 15610;
        public const int Azit_AttackBtn = 15611;
        public const int Azit_TestAttackBtn = 15612;
        public const int Azit_RegBtn = 15613;
        public const int Azit_RegPrice = 15614;
        public const int Azit_AttackPrice = 15615;
        public const int Azit_AzitBattleState = 15616;
        public const int Azit_ConquerTime = 15617;
        public const int Azit_UpdateBtn = 15618;
        public const int Azit_PlayerHP = 15619;
        public const int Azit_PlayerAP = 15620;
        public const int Azit_PlayerRecoveryHP = 15621;
    }

    /// <summary>
    /// NGUI widget ids of the special weapon setting window.
    /// </summary>
    public enum enUIID
    {
        /// <summary>
        /// These values follow the 15600–15621 range of UIID and must be cast to int before passing
        /// to FindInID.
        /// </summary>
        SpecialSetting = 15650,
        SpecialSetting_CloseBtn = 15651,
        SpecialSetting_ScollView = 15652,
        SpecialSetting_Grid = 15653,
        SpecialSetting_WeaponSlot = 15654,
        SpecialSetting_Before_Char = 15655,
        SpecialSetting_Before_WeaponSlot = 15656
    }
}
