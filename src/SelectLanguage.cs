/*
 * Shows a language picker panel with three language buttons and a confirm button. The language
 * buttons only write m_LanguageIdx. Confirming with a language chosen closes the panel and sets a
 * flag that ends the courtnSelectLanguage wait. It also sends a change-language request, but only
 * while the lobby background window is visible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectLanguage : MonoBehaviour {

	// Use this for initialization

    
	void Start ()
    {

	
	}
	
	// Update is called once per frame
	void Update ()
    {

	}

    #region InitFunction

    private bool isInit = false;
    private UIPanel panel_Language;

    /// <summary>
    /// Runs only once because of isInit, and must run before OpenWindow or CloseWindow.
    /// </summary>
    public void InitGUI()
    {
        if(isInit == true)
            return;

        isInit = true;

        panel_Language = NGUI_IDManager.FindInID<UIPanel>(8100);
        NGUI_IDManager.SetButtonEvent(8101, gameObject, "ClickKor");
        NGUI_IDManager.SetButtonEvent(8102, gameObject, "ClickEng");
        NGUI_IDManager.SetButtonEvent(8103, gameObject, "ClickJap");
        NGUI_IDManager.SetButtonEvent(8104, gameObject, "ClickOK");
    }
    #endregion InitFunction

    #region WindowFunction
    public void OpenWindow()
    {
        panel_Language.gameObject.SetActive(true);        
    }

    public void CloseWindow()
    {
        panel_Language.gameObject.SetActive(false);
    }
    #endregion WindowFunction

    #region ClickFunction
    void ClickKor()
    {
        Main.st_UserData.m_LanguageIdx = (int)Language.KOR;
    }
    void ClickEng()
    {
        Main.st_UserData.m_LanguageIdx = (int)Language.ENG;
    }
    void ClickJap()
    {
        Main.st_UserData.m_LanguageIdx = (int)Language.JAP;
    }
    /// <summary>
    /// Set only by ClickOK and never reset, so after one confirm any later courtnSelectLanguage
    /// call ends at once.
    /// </summary>
    private bool waitServerResult = false;
    void ClickOK()
    {
        // NONE means nothing has been picked, so OK is ignored until a language button is clicked.
        if (Main.st_UserData.m_LanguageIdx != (int)Language.NONE)
        {
            waitServerResult = true;
            CloseWindow();
            if (Main.st_LobbyBGWindow.m_isVisible)
            {
                //protocol language change in LoadingScence
                StartCoroutine(Main.st_PHPServerLayer.co_REQ_ChangeLanguage());
            }
        }
    }

    /// <summary>
    /// Polls the flag every 0.1 s, then yields one more frame before ending.
    /// </summary>
    public IEnumerator courtnSelectLanguage()
    {
        while (waitServerResult == false)
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return null;
    }
    #endregion ClickFunction

    #region ProtocolFunction
    /// <summary>
    /// "0" shows a fail message and "2" does nothing. "1" splits the payload into records and
    /// fields, but no field is read. The code is returned unchanged.
    /// </summary>
    public string RES_ChangeLanguage(string receivedData, string _data)
    {
        string package = receivedData;

        switch (package)
        {
            //접속 실패
            case "0":
                Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "fail");
                break;
            case "2":
                break;
            case "1":
                string[] SplitText = _data.Split('&');
                //분할삽입
                string[][] SplitSplit = new string[SplitText.Length][];
                //분할
                for (int n = 0; n < SplitText.Length; ++n)
                {
                    SplitSplit[n] = SplitText[n].Split('`');
                }

                for (int i = 0; i < SplitSplit.Length - 1; i++)
                {

                }

                break;
        }
        return receivedData;
    }
    #endregion ProtocolFunction
}
