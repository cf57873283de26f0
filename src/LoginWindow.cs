using UnityEngine;

using UnityEngine.SocialPlatforms;

public class LoginWindow : MonoBehaviour
{
    //--------------------------------------------------------------------------------
    private NGUI_MyPanelManager m_Win;
    private GameObject m_Device_SelectBtn;
    private GameObject m_Google_SelectBtn;
    private bool m_off;
    public string m_SaveGoogleID = string.Empty;
    public string m_GoogleID = string.Empty;
    public string m_GoogleUserNickName = string.Empty;
    public string m_NickName = string.Empty;
    //--------------------------------------------------------------------------------
    private void Awake()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(gpgsLoginCallback);
    }

    public void InitGUI()
    {
        if (m_off)
            return;
        m_off = true;

        m_Win = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(1000);
        NGUI_IDManager.SetButtonEvent(1005, gameObject, "ClickLoginA");
        NGUI_IDManager.SetButtonEvent(1006, gameObject, "ClickLoginB");
        NGUI_IDManager.SetButtonEvent(1007, gameObject, "ClickLoginC");
        NGUI_IDManager.SetButtonEvent(1008, gameObject, "ClickLoginD");
        NGUI_IDManager.SetButtonEvent(1009, gameObject, "ClickLoginE");
        NGUI_IDManager.SetButtonEvent(1020, gameObject, "ClickLogout");
        NGUI_IDManager.SetButtonEvent(1021, gameObject, "ClickLogin1");
        NGUI_IDManager.SetButtonEvent(1022, gameObject, "ClickLogin2");
        NGUI_IDManager.SetButtonEvent(1023, gameObject, "ClickLogin3");
        NGUI_IDManager.SetButtonEvent(1024, gameObject, "ClickLogin4");
        NGUI_IDManager.SetButtonEvent(1025, gameObject, "ClickLogin5");

        NGUI_IDManager.SetButtonEvent(1041, gameObject, "ClickGoogleLogin");
        NGUI_IDManager.SetButtonEvent(1042, gameObject, "ClickGuestLogin");
        NGUI_IDManager.SetButtonEvent(1043, gameObject, "ClickUDIDLogin");

        m_Google_SelectBtn = NGUI_IDManager.FindInID<Transform>(1004).gameObject;
        m_Device_SelectBtn = NGUI_IDManager.FindInID<Transform>(1040).gameObject;
    }

    private void ClickGoogleLogin()
    {
        if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated() == false)
        {
            Social.localUser.Authenticate((bool a) =>
                {
                    if (a)
                    {
                        m_GoogleID = Social.localUser.id;
                        OpenWindow(true);
                    }
                    else
                    {
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "GooglePlayService Fail");
                        return;
                    }
                });
        }
        else
        {
            m_GoogleID = m_SaveGoogleID;
            OpenWindow(true);
        }
    }

    private void ClickGuestLogin()
    {
        m_GoogleID = OpenUDID.GetUDID();
        OpenWindow(true);
    }

    private void ClickUDIDLogin()
    {
        Main.st_UDIDLoginWindow.OpenWindow();
    }

    private void ClickLogout()
    {
        if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated() == true)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "GooglePlayService Logout. Please Restart");

        }
    }

    void gpgsLoginCallback(bool a)
    {
        string GoogleID = string.Empty;
        if(a)
        {
            GoogleID = Social.localUser.id;
            
            m_SaveGoogleID = Social.localUser.id;
            m_GoogleUserNickName = Social.localUser.userName;
            
            GameObject LogoutObj = NGUI_IDManager.FindInID<Transform>(1020).gameObject;
            LogoutObj.SetActive(true);

            OpenWindow( false);
        }
        else
        {
            GoogleID = OpenUDID.GetUDID();
            m_GoogleUserNickName  = "DeviceLogin";
            OpenWindow( false);
        }
#if true && (UNITY_ANDROID || UNITY_IPHONE)
                    IgaworksUnityPluginAOS.Common.setUserId(GoogleID);
#endif
    }
    //--------------------------------------------------------------------------------
    private void ClickLogin1()
    {
        Main.st_SFXManager.PlaySound("menu_open", true);
        CloseWindow();
        print("ClickLogin");
        Main.st_PHPServerLayer.m_ServerURL = Main.st_PHPServerLayer.Server1;
        Main.st_UserData.m_ServerIndex = 0;
        Main.st_Lobby.ClickLogin();
    }

    private void ClickLogin2()
    {
        Main.st_SFXManager.PlaySound("menu_open", true);
        CloseWindow();
        print("ClickLogin");
        Main.st_PHPServerLayer.m_ServerURL = Main.st_PHPServerLayer.Server2;
        Main.st_UserData.m_ServerIndex = 1;
        Main.st_Lobby.ClickLogin();
    }

    private void ClickLogin3()
    {
        Main.st_SFXManager.PlaySound("menu_open", true);
        CloseWindow();
        print("ClickLogin");
        Main.st_PHPServerLayer.m_ServerURL = Main.st_PHPServerLayer.Server3;
        Main.st_UserData.m_ServerIndex = 2;
        Main.st_Lobby.ClickLogin();
    }

    private void ClickLogin4()
    {
        Main.st_SFXManager.PlaySound("menu_open", true);
        CloseWindow();
        print("ClickLogin");
        Main.st_PHPServerLayer.m_ServerURL = Main.st_PHPServerLayer.Server4;
        Main.st_UserData.m_ServerIndex = 3;
        Main.st_Lobby.ClickLogin();
    }

    private void ClickLogin5()
    {
        Main.st_SFXManager.PlaySound("menu_open", true);
        CloseWindow();
        print("ClickLogin");
        Main.st_PHPServerLayer.m_ServerURL = Main.st_PHPServerLayer.Server5;
        Main.st_UserData.m_ServerIndex = 4;
        Main.st_Lobby.ClickLogin();
    }
    //--------------------------------------------------------------------------------

    public void OpenWindow(bool type)
    {
        Main.st_UDIDLoginWindow.CloseWindow();
        if (type)
        {
            m_Device_SelectBtn.SetActive( false);
            m_Google_SelectBtn.SetActive( true);
        }
        else
        {
            m_Device_SelectBtn.SetActive( true);
            m_Google_SelectBtn.SetActive( false);          
        }
        m_Win.BringIn();
    }

    public void CloseWindow()
    {
        m_Win.Dismiss();
    }
}
