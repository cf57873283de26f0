/*
 * Sometimes shows a check window with a randomly coloured two-digit number and a random sprite. It
 * closes only when the digits on two digit buttons, read in order, spell that number. OpenWindow
 * decides at random whether to show anything, and ClickTryBtn compares the buttons against the
 * stored answer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AntiMacroWindow : MonoBehaviour
{
    //--------------------------------------------------------------------------------
    private NGUI_MyPanelManager m_Win;
    public bool m_isVisible = false;
    private UILabel m_Text;
    private bool m_off;
    private UISprite m_Shape0;
    private bool m_bLock;
    private int m_SkinCnt;
    private int m_Index;
    private List<string> m_StrList = new List<string>();
    public PasswardChestPlayingbtn[] m_PasswardChestPlayingbtns = new PasswardChestPlayingbtn[2];
    private string m_Answer = string.Empty;
    //--------------------------------------------------------------------------------
    public void InitGUI()
    {
        if (m_off)
            return;
        m_off = true;

        m_Win = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(2050);

        m_Text = NGUI_IDManager.FindInID<UILabel>(2052);
        m_Shape0 = NGUI_IDManager.FindInID<UISprite>(2053);
        for (int i = 0; i < m_PasswardChestPlayingbtns.Length; i++)
        {
            // The digit buttons come from IDs 2060 and 2061, in the same order ClickTryBtn reads
            // them.
            m_PasswardChestPlayingbtns[i] = NGUI_IDManager.FindInID<PasswardChestPlayingbtn>(2060+i);
        }
        NGUI_IDManager.SetButtonEvent(2064, gameObject, "ClickTryBtn");
    }

    private void ClickTryBtn()
    {
        string text = string.Empty;
        for (int i = 0; i < m_PasswardChestPlayingbtns.Length; i++)
        {
            text += m_PasswardChestPlayingbtns[i].m_CurNum.ToString();
        }

        // A wrong entry leaves the window open with the same answer. Buttons showing 0 and 7 give
        // "07".
        if (text == m_Answer)
        {
            CloseWindow();
        }
    }

    public bool OpenWindow()
    {
        m_SkinCnt++;

        // Random.Range with int arguments excludes the maximum, so percent is 0 to 299. Only 0 to
        // 10 pass, which is 11 chances in 300. Otherwise the method returns false and shows
        // nothing.
        int percent = UnityEngine.Random.Range(0, 300);
        if (percent > 10)
            return false;

        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            m_Text.fontStyle = FontStyle.Normal;
        }
        else
        {
            m_Text.fontStyle = FontStyle.Italic; // 이탤릭체


        }


        // 텍스트 그림자 색에 대한 세팅
        m_Text.effectColor = new Color32((byte)UnityEngine.Random.Range(0, 255), (byte)UnityEngine.Random.Range(0, 255),(byte)UnityEngine.Random.Range(0, 255), 255);

        // 텍스트 색 세팅
        m_Text.color = new Color32((byte)UnityEngine.Random.Range(0, 255), (byte)UnityEngine.Random.Range(0, 255), (byte)UnityEngine.Random.Range(0, 255), 255);

        // m_SkinCnt goes up on every call but is reset only when the window actually opens.
        m_SkinCnt = 0;

        // The number is 0 to 98, and "{0:00}" pads it, so 7 becomes "07".
        int number = UnityEngine.Random.Range(0, 99);
        m_Answer = string.Format("{0:00}", number);
        m_Text.text = m_Answer;

        // The index is 26 to 115, so m_CHT must have at least 116 entries.
        int shapeIndex = UnityEngine.Random.Range(26, 116);
        m_Shape0.spriteName = Main.st_GameTableManager.m_CHT[shapeIndex].SpriteName;

        m_Win.BringIn();
        m_isVisible = true;
        return true;
    }

    public void CloseWindow()
    {
        m_Win.Dismiss();
        m_isVisible = false;
    }
}
