/*
 * Lets the player change their nickname through a popup window. InitGUI looks up the panel and
 * text input by ID and wires three buttons to ClickOK, CloseWindow and OpenWindow, so it must run
 * before any of them. ClickOK checks jewels and the word filter, then runs SendChangeNickName,
 * which waits for REQ_ChangeNickName to post the encrypted request. RES_ChangeNickName applies a
 * reply to user data and closes the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeNickName : MonoBehaviour {


	private bool isInit;
	private NGUI_MyPanelManager m_myWindow;
	private UIInput m_nickInput;
	/// <summary>
	/// Set before the request coroutine starts and cleared only when it finishes, so further OK
	/// clicks are ignored while a request is pending.
	/// </summary>
	private bool m_isBusy;

	public bool m_isVisible;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void InitGUI(){
		// Returns early on later calls, so the lookups and button wiring happen once.
		if(isInit)return;
		isInit=true;
		
		
		m_myWindow = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(8250);
		m_nickInput = NGUI_IDManager.FindInID<UIInput>(8251);
		NGUI_IDManager.SetButtonEvent(8252,this.gameObject,"ClickOK");
		NGUI_IDManager.SetButtonEvent(8253,this.gameObject,"CloseWindow");
		NGUI_IDManager.SetButtonEvent(8254,this.gameObject,"OpenWindow");

	}
	
	public void OpenWindow(){
		m_myWindow.BringIn();
		m_isVisible = true;
	}
	public void CloseWindow(){
		m_myWindow.Dismiss();
		m_isVisible = false;
	}

	void ClickOK(){
		if (m_isBusy)
						return;

		// An empty input does nothing and shows no message. Otherwise the jewel check runs before
		// the banned-word check, and either failure shows its error and leaves m_isBusy false.
		if (m_nickInput.text!=string.Empty){
			if (!Main.st_UserData.m_JewelController.isEnoughValue(1000)){
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(123));
				return;
			}
			if (CommonFuctions.isContainBadMentID(m_nickInput.text)){
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(129));
				return;
			}
			m_isBusy = true;
			StartCoroutine(SendChangeNickName(m_nickInput.text));
		}

	}
	
	public IEnumerator SendChangeNickName(string name){
		yield return StartCoroutine(REQ_ChangeNickName(name));
		m_isBusy = false;
	}

	
	public IEnumerator REQ_ChangeNickName(string nNickName){

		WWWForm loginForm;
		Dictionary<string, string> sendData;
		
		// Polls every 0.1 seconds while the shared server layer is still sending, so its single
		// www field is not replaced mid-request.
		while(Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		loginForm = new WWWForm();
		
		sendData = new Dictionary<string, string>();
		sendData.Add("select","changenickname");
		sendData.Add("UserID",Main.st_UserData.m_UserInfo.m_UserID);
		sendData.Add("NickName",nNickName);
		
		// All parameters travel as one encrypted string in the form field "data".
		loginForm.AddField("data",AES256.GetEncryptString(sendData));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, loginForm);
		
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		if(Main.st_PHPServerLayer.ParseDownloadData() == "1"){
			
		}
		
	}
	
	public string RES_ChangeNickName(string rCmpChk  , string recvDataClient)
	{
		string tRESValue_Msg = rCmpChk;
		
		switch (tRESValue_Msg){
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "fail");
			break;			

		case "2":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(131));
			break;
			
			
		case "1":
			
			// Each '&'-separated record splits on '`' into result, nickname and jewel count. The
			// last segment is skipped, so for "1`abc`500&" only the record "1`abc`500" is applied.
			string[] data_separ_1 = recvDataClient.Split('&');
			
			string[][] data_separ_2 = new string[data_separ_1.Length][];
			
			for (int i=0  ;  i<data_separ_1.Length  ;  i++)
			{
				data_separ_2[i] = data_separ_1[i].Split('`');
			}
			
			for (int i=0  ;  i<(data_separ_2.Length-1)  ;  i++)
			{
				string sResult = data_separ_2[i][0];
				string sData = data_separ_2[i][1];

				int nJewelValue = int.Parse(data_separ_2[i][2]);

				Main.st_UserData.m_JewelController.SetValue(nJewelValue);
				Main.st_UserData.SetUserNickName(sData);
				Main.st_LobbyWindowManager.UpdateUserInfo();
			}
			
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(134));
			CloseWindow();
			break;	
			
		}
		
		// Returns the status code unchanged; codes other than 0, 1 and 2 show no message.
		return rCmpChk;
	}
	
	
	
}
