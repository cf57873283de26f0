/*
 * Runs the clan screen's frame and its four tab buttons, each of which opens one of four clan
 * sub-windows. Every tab handler, and OpenWindow too, closes all four sub-windows before opening
 * one, so this code leaves at most one open. OpenWindow also resets the tabs to the first one,
 * enables tabs by whether the player has a clan and created it, and brings in the panel. InitGUI
 * must run first to bind the widgets.
 */
using UnityEngine;

///////////////////////////////////////////////////
public class ClanWindow : MonoBehaviour 
{
	
	NGUI_MyPanelManager m_BasePanel;

	public bool m_isVisible;				// Window Open?

    UIInput US_ClanSearchName;

	bool m_Loaded;

    // For Clan GUI
    UIToggle[] m_ToggleBtn = new UIToggle[4];
    UIButton[] m_ClanMemberBtn = new UIButton[4];

	// InGame GUI Init 
    //-------------------------------------------------
    public void InitGUI ()
	{
		// Guard so the bindings and lookups run only once.
		if ( m_Loaded ) return;
		m_Loaded = true;

		m_BasePanel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>( 5400 );
		
		//Close
		NGUI_IDManager.SetButtonEvent( 5401, this.gameObject, "CloseWindow");
		//Btn Event
		NGUI_IDManager.SetButtonEvent( 5410, this.gameObject, "ClickMyClanInfo");
		NGUI_IDManager.SetButtonEvent( 5411, this.gameObject, "ClickClanMember");
		NGUI_IDManager.SetButtonEvent( 5412, this.gameObject, "ClickClanList");
		NGUI_IDManager.SetButtonEvent( 5413, this.gameObject, "ClickClanMaster");

        // For Clan
        for ( int i = 0; i < m_ToggleBtn.Length; i++ ) 
		{
			// Toggle and button are read from the same IDs, 5410–5413, so each tab is one object
			// seen both ways. Index 0 is my clan info, 1 is members, 2 is clan list and 3 is clan
			// master, matching the handlers bound above.
			m_ToggleBtn[i] = NGUI_IDManager.FindInID<UIToggle>(5410+i);
			m_ClanMemberBtn[i] = NGUI_IDManager.FindInID<UIButton>(5410+i);
		}
    }

    //Button Mehtod
    //-------------------------------------------------
    void ClickMyClanInfo()
    {
        // All four are closed before one is opened, which keeps the tabs exclusive; each handler
        // repeats this order.
        Main.st_Clan_ClanList_Window.CloseWindow();
        Main.st_Clan_ClanMaster_Window.CloseWindow();
        Main.st_Clan_Member_Window.CloseWindow();
        Main.st_Clan_MyClanInfo_Window.CloseWindow();

        Main.st_Clan_MyClanInfo_Window.OpenWindow();
    }

    void ClickClanMember()
    {
        Main.st_Clan_ClanList_Window.CloseWindow();
        Main.st_Clan_ClanMaster_Window.CloseWindow();
        Main.st_Clan_Member_Window.CloseWindow();
        Main.st_Clan_MyClanInfo_Window.CloseWindow();

        Main.st_Clan_Member_Window.OpenWindow();
    }

    void ClickClanMaster()
    {
        Main.st_Clan_ClanList_Window.CloseWindow();
        Main.st_Clan_ClanMaster_Window.CloseWindow();
        Main.st_Clan_Member_Window.CloseWindow();
        Main.st_Clan_MyClanInfo_Window.CloseWindow();

        Main.st_Clan_ClanMaster_Window.OpenWindow();
    }

    void ClickClanList()
    {
        Main.st_Clan_ClanList_Window.CloseWindow();
        Main.st_Clan_ClanMaster_Window.CloseWindow();
        Main.st_Clan_Member_Window.CloseWindow();
        Main.st_Clan_MyClanInfo_Window.CloseWindow();

        Main.st_Clan_ClanList_Window.OpenWindow();
    }


    // InGame SubUI Command
    //-------------------------------------------------
    public void OpenWindow()
    {
        Main.st_Clan_ClanList_Window.CloseWindow();
        Main.st_Clan_ClanMaster_Window.CloseWindow();
        Main.st_Clan_Member_Window.CloseWindow();
        Main.st_Clan_MyClanInfo_Window.CloseWindow();

        Main.st_Clan_MyClanInfo_Window.OpenWindow();

        // Selects tab 0 to match the my-clan-info window opened just above.
        for (int i = 0; i < m_ClanMemberBtn.Length; ++i)
        {
            if (i == 0)
                m_ToggleBtn[i].Set(true);
            else
                m_ToggleBtn[i].Set(false);
        }

        // A clan number of -1 means no clan: only the my-clan-info and clan-list tabs stay usable.
        if (Main.st_UserData.m_UserInfo.m_nClanNo == -1)
        {
            m_ClanMemberBtn[0].isEnabled = true;
            m_ClanMemberBtn[1].isEnabled = false;
            m_ClanMemberBtn[2].isEnabled = true;
            m_ClanMemberBtn[3].isEnabled = false;
        }
        else
        {
            m_ClanMemberBtn[0].isEnabled = true;
            m_ClanMemberBtn[1].isEnabled = true;
            m_ClanMemberBtn[3].isEnabled = true;

            // Only the clan's creator gets the master tab; for anyone else it is disabled and
            // hidden, which overrides the enable set just above.
            if (Main.st_UserData.m_MyClanData.m_strCreateUserID == Main.st_UserData.m_UserInfo.m_nUserID)
            {
                m_ClanMemberBtn[3].isEnabled = true;    // set master button active
                m_ClanMemberBtn[3].gameObject.SetActive(true);
            }
            else
            {
                m_ClanMemberBtn[3].isEnabled = false;   // set nonactive master button
                m_ClanMemberBtn[3].gameObject.SetActive(false);
            }

        }

        // Each button is passed to the shared helper only after its final enabled state is set.
        for (int i = 0; i < m_ClanMemberBtn.Length; ++i)
        {
            CommonFuctions.ActiveSubBtnState(m_ClanMemberBtn[i]);
        }

        m_BasePanel.BringIn();
        m_isVisible = true;

       Main.st_OptionWindow.ShowTutorialTalk(TutorialType.GUILD, false);

	}

	public void CloseWindow ()
	{
		m_BasePanel.Dismiss();
		m_isVisible = false;
	}



}
