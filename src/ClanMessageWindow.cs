/*
 * Shows a panel for writing a message to one friend, with an optional jewel count attached, and
 * sends it to the server. InitGUI binds the widgets by ID and must run before OpenWindow, which
 * stores the friend and shows the panel. The send button checks the text and the count, then a
 * coroutine waits for the shared server layer and posts the encrypted request. RES_sendmail
 * handles the reply: on success it updates the jewel total and closes the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////////////////////
public class ClanMessageWindow : MonoBehaviour 
{
    GameObject m_Base;
	public bool m_isVisible;		
    
	bool m_Loaded;
    UILabel US_Nick;
    UIInput US_Message;
    UIInput US_Reward;
    FriendData m_FriendInfo;

	// InGame GUI Init 
    //-------------------------------------------------
    public void InitGUI ()
	{
		// Guard so the widget lookups and button bindings happen only once; later calls return at
		// once.
		if ( m_Loaded ) return;
		m_Loaded = true;

        m_Base = NGUI_IDManager.FindInID<Transform>(5630).gameObject;
        US_Nick = NGUI_IDManager.FindInID<UILabel>(5631);
        US_Message = NGUI_IDManager.FindInID<UIInput>(5632);
        US_Reward = NGUI_IDManager.FindInID<UIInput>(5633);
        NGUI_IDManager.SetButtonEvent(5634, this.gameObject, "ClickSendBtn");
        NGUI_IDManager.SetButtonEvent(5635, this.gameObject, "CloseWindow");

    }

	// Button Mehtod
	//-------------------------------------------------
    void ClickSendBtn()
    {
        // Empty text sends nothing and shows no message; text with banned words shows error text
        // 129 and also stops.
        if (US_Message.value == string.Empty)
            return;

        //<< 2015.07.06
        //비속어 금칙어 처리
        if (CommonFuctions.isContainBadMent(US_Message.value) == true)
        {
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(129));
            return;

        }//>> 2015.07.06

        // The reward field is optional, and empty means 0. Non-numeric text makes Convert.ToInt32
        // throw, so no request starts; a negative count such as -5 shows a message and stops.
        int jcnt = 0;
        if (US_Reward.value != string.Empty)
            jcnt = System.Convert.ToInt32(US_Reward.value);

        if (jcnt < 0)
        {
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "ruby error");
            return;
        }

        // m_FriendInfo is set only by OpenWindow, so the window must be opened before this button
        // can send.
        StartCoroutine(REQ_sendmail(m_FriendInfo.nUserID, US_Message.value, jcnt));
    }

    IEnumerator REQ_sendmail(string nUserID, string message, int jcnt)
    {
        WaitForSeconds WaitDotTime = new WaitForSeconds(0.1f);

        // Retries every 0.1 s until the shared server layer is not sending, since it holds a
        // single www slot; once posted, it waits for the reply, lets the layer parse it and ends.
        while (true)
        {
            if (Main.st_PHPServerLayer.isSending() == false)
            {
                WWWForm form = new WWWForm();
                Dictionary<string, string> p = new Dictionary<string, string>();
                p.Add("select", "sendmail");
                p.Add("UserID", Main.st_UserData.m_UserInfo.m_nUserID);
                p.Add("FriendUserID", nUserID.ToString());
                p.Add("Message", message.ToString());
                p.Add("PresentJewelCnt", jcnt.ToString());
                form.AddField("data", AES256.GetEncryptString(p));

                Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
                Main.st_PHPServerLayer.SentPacket();
                yield return Main.st_PHPServerLayer.www;
                Main.st_PHPServerLayer.ReceivePacket();
                Main.st_PHPServerLayer.ParseDownloadData();
                yield break;
            }
            yield return WaitDotTime;
        }

    }

    public string RES_sendmail(string result, string strData)
    {
        switch (result)
        {
            case "0":               // 실패
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
                }
                break;
            case "1":								// 1	처리완료
                {
                    // Records are split on '&' and fields on '`', and the piece after the last '&'
                    // is skipped. For "7`300&" the loop sees one record, passes field 1 (300) to
                    // the jewel controller's SetValue, shows text 148 and closes the window.
                    string[] dataLine = strData.Split('&');
                    string[][] data = new string[dataLine.Length][];
                    for (int i = 0; i < dataLine.Length; ++i)
                        data[i] = dataLine[i].Split('`');

                    for (int i = 0; i < data.Length-1; ++i)
                    {
                        int jcnt = int.Parse(data[i][1]);

                        Main.st_UserData.m_JewelController.SetValue(jcnt);

                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(148));

                        CloseWindow();
                    }

                }
                break;
        }


        // Other result codes take no action, and the code is returned unchanged.
        return result;

    }

	// InGame SubUI Command
	//-------------------------------------------------
	public void OpenWindow (FriendData friend)
	{
		m_FriendInfo = friend;
		US_Nick.text = string.Format("{0}", m_FriendInfo.strName );

		m_Base.SetActive (true);
		m_isVisible = true;
	}

	public void CloseWindow ()
	{
		m_Base.SetActive (false);
		m_isVisible = false;
	}

	public void UpdateWindow ()
	{
	}

	void Update ()
    {
	}


}
