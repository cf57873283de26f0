/*
 * Shows a single mail's title, text and gold amount in a panel that is switched on and off
 * directly. Its delete button passes the mail stored by OpenWindow to the mail box window's
 * ClickGetRewardBtn and then hides the panel.
 */
using UnityEngine;

public class MailMessageWindow : MonoBehaviour {
    //--------------------------------------------------------------------------------
    private GameObject m_Win;
    public bool m_isVisible = false;
    private bool m_off;
    private UILabel m_Title;
    private UILabel m_Text;
    private UILabel m_Button;
    private MailBoxData m_Data;
    private int m_Cnt;
    //--------------------------------------------------------------------------------
    public void InitGUI()
    {
        if (m_off)
            return;
        m_off = true;

        m_Win = NGUI_IDManager.FindInID<Transform>(3250).gameObject;

        m_Title = NGUI_IDManager.FindInID<UILabel>(3251);
        m_Text = NGUI_IDManager.FindInID<UILabel>(3252);
        m_Button = NGUI_IDManager.FindInID<UILabel>(3253);

        NGUI_IDManager.SetButtonEvent(3254, gameObject, "ClickDeleteBtn");
        NGUI_IDManager.SetButtonEvent(3255, gameObject, "CloseWindow");
    }

    private void ClickDeleteBtn()
    {
        // Uses the mail from the last OpenWindow call; before any call, m_Data is null.
        Main.st_MailBoxWindow.ClickGetRewardBtn(m_Data);       
        CloseWindow();
    }

    public void OpenWindow(MailBoxData tem)
    {
        m_Title.text = string.Format("{0}", tem.Title);
        m_Text.text = string.Format("{0}", tem.Text);
        // The button label shows the mail's gold item value.
        m_Button.text = string.Format("{0}", tem.GoldItem);
        m_Data = tem;
        // The panel is a plain GameObject, so opening and closing simply toggle its active state.
        m_Win.SetActive(true);
        m_isVisible = true;
    }

    public void CloseWindow()
    {
        m_Win.SetActive(false);
        m_isVisible = false;
    }

    public void UpdateWindow()
    {
    }

    private void Update()
    {
    }
}
