/*
 * Shows a character's detail card and handles actions on it: enchanting, setting it as the master
 * character, and getting it with card pieces. InitGUI must run before OpenWindow, since it finds
 * the panel, slot and effect objects. Both server actions follow one pattern: a coroutine waits
 * for the shared server layer and posts an encrypted request built from m_CharInfo. A RES_ method
 * then parses the '&' and '`' separated reply into user data. When m_ResultOpen is set, closing
 * the window reopens the card game window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharCardWindow : MonoBehaviour {
	
	private bool isInit;
	private NGUI_MyPanelManager m_myWindow;
	public bool m_isVisible;

	private CharCardInfoSlot refCharCardInfoSlot;
	CharInvenData m_CharInfo;

	/// <summary>
	/// Counted down every frame in Update, but it only closes the window once m_ResultOpen is also
	/// true.
	/// </summary>
	public float fCloseTime = 3.0f;
	
	private GameObject CircleEffObj;
	private GameObject SecretObj;


	public bool m_ResultOpen;
	
	private UIButton MasterCharBtnObj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		fCloseTime -= Time.deltaTime;
		if (m_ResultOpen == true && fCloseTime < 0.0f)
		{
			CloseWindow();
		}
		
	}

	public void InitGUI(){
		
		if(isInit)return;
		isInit=true;
		
		m_myWindow = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(9400);
		refCharCardInfoSlot = NGUI_IDManager.FindInID<CharCardInfoSlot>(9401);

		NGUI_IDManager.SetButtonEvent(9402,this.gameObject,"CloseWindow");
		NGUI_IDManager.SetButtonEvent(9403,this.gameObject,"ClickEnchantBtn");
		
		
		CircleEffObj = NGUI_IDManager.FindInID<Transform>(9405).gameObject;
		
		MasterCharBtnObj = NGUI_IDManager.FindInID<UIButton>(9406);
		NGUI_IDManager.SetButtonEvent(9406,this.gameObject,"ClickMasterChar");
		NGUI_IDManager.SetButtonEvent(9407,this.gameObject,"ClickGetCharByPiece");

		SecretObj = NGUI_IDManager.FindInID<Transform>(9408).gameObject;
		
	}

	void ClickMasterChar(){

		// Started by method name, so renaming REQ_setmasterchar or REQ_getcardchar breaks these
		// calls without a compile error.
		StartCoroutine("REQ_setmasterchar");

	}

	void ClickGetCharByPiece()
	{
		
		// Needs at least 80 card points. RES_getcardchar subtracts the same 80 on success, so 95
		// points leaves 15.
		if (m_CharInfo.m_pCharTable.ch_CardPoint < 80)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage , "조각이 부족합니다.!" );
			return;
		}
		StartCoroutine("REQ_getcardchar");
	}

	void ClickEnchantBtn(){
		CloseWindow();
		Main.st_CharEnchantWindow.OpenWindow(m_CharInfo);//보유 카드에서 연출버전...
		
	}

	//카드 창 열때 호출되는 부분.
	public void OpenWindow(CharInvenData nCharInfo , bool bCircleEff = false , bool bSecret = false){

		// Without the circle effect, SecretObj keeps whatever state it had. With it, grade 7 and
		// above shows SecretObj, so grade 6 hides it.
		if (bCircleEff == false )
		{
			CircleEffObj.SetActive(false);
			

		}else{
			if (nCharInfo.m_pCharTable.ch_grade>=7)
			{
				SecretObj.SetActive(true);
			}else{
			SecretObj.SetActive(false);
				}
			CircleEffObj.SetActive(true);
			
			Main.st_SFXManager.PlaySound("cardopen", false, 1.0f);
		}
		m_CharInfo = nCharInfo;

		// A null card returns after the effect objects and sound are set but before the panel
		// opens.
		if (m_CharInfo == null)
			return;
		
		refCharCardInfoSlot.SetData(m_CharInfo);
		if (bSecret == true)
		{
			refCharCardInfoSlot.ShowStory();
		}
		
		m_myWindow.BringIn();
		m_isVisible = true;
	}
	//보기용 업데이트.
	public void UpdateWindow(){
		refCharCardInfoSlot.SetData(m_CharInfo);
	}

	
	public void CloseWindow(){
		refCharCardInfoSlot.CloseWindow();
		
		m_myWindow.Dismiss();
		m_isVisible = false;

		// Clearing the flag before reopening stops Update from calling CloseWindow again on the
		// following frames while fCloseTime stays negative.
		if (m_ResultOpen)
		{
			m_ResultOpen = false;
			
			Main.st_CardGameWindow.OpenWindow();//테스트.. 운빨 강화 결과 창.
		}
	}
	
	
	public IEnumerator REQ_setmasterchar(){
		
		WWWForm loginForm;
		Dictionary<string, string> sendData;
		
		// Waits in 0.1 second steps until the shared server layer is free, since the request is
		// stored in its single www field.
		while(Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		loginForm = new WWWForm();
		
		sendData = new Dictionary<string, string>();
		sendData.Add("select","setmasterchar");
		sendData.Add("UserID",Main.st_UserData.m_UserInfo.m_UserID);
		// m_CharInfo is read after the wait, so the request names the card shown when sending
		// starts.
		sendData.Add("CharIndex",m_CharInfo.ch_index.ToString());
		
		loginForm.AddField("data",AES256.GetEncryptString(sendData));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, loginForm);
		
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		if(Main.st_PHPServerLayer.ParseDownloadData() == "1"){
			
		}
		
	}


	
	public string RES_setmasterchar(string rCmpChk  , string recvDataClient)
	{
		string tRESValue_Msg = rCmpChk;
		
		switch (tRESValue_Msg){
		case "0":
			
			break;			
			
		case "1":
			
			string[] data_separ_1 = recvDataClient.Split('&');
			
			string[][] data_separ_2 = new string[data_separ_1.Length][];
			
			for (int i=0  ;  i<data_separ_1.Length  ;  i++)
			{
				data_separ_2[i] = data_separ_1[i].Split('`');
			}
			
			// Only records before the last '&' segment are read. Field 1 of each becomes the
			// master card index, and the lobby info is refreshed.
			for (int i=0  ;  i<(data_separ_2.Length-1)  ;  i++)
			{
				string sResult = data_separ_2[i][0];
				
				int nSet = int.Parse(data_separ_2[i][1]);
				
				Main.st_UserData.m_UserInfo.m_nMasterCardIndex = nSet;
				Main.st_LobbyWindowManager.UpdateUserInfo();


				
			}
			
			break;	
			
		}
		
		return rCmpChk;
	}
	
	
	
	
	
	
	
	public IEnumerator REQ_getcardchar(){
		
		WWWForm loginForm;
		Dictionary<string, string> sendData;
		
		while(Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		loginForm = new WWWForm();
		
		sendData = new Dictionary<string, string>();
		sendData.Add("select","getcardchar");
		sendData.Add("UserID",Main.st_UserData.m_UserInfo.m_UserID);

		// Card index and grade come from the table row, not from the inventory fields of
		// m_CharInfo.
		sendData.Add("CardIndex",m_CharInfo.m_pCharTable.ch_index.ToString());
		sendData.Add("CardGrade",m_CharInfo.m_pCharTable.ch_grade.ToString());
		
		
		loginForm.AddField("data",AES256.GetEncryptString(sendData));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, loginForm);
		
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		if(Main.st_PHPServerLayer.ParseDownloadData() == "1"){
			
		}
		
	}
	
	
	
	public string RES_getcardchar(string rCmpChk  , string recvDataClient)
	{
		string tRESValue_Msg = rCmpChk;
		
		switch (tRESValue_Msg){
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;			
			
		case "2":
			
			break;
			
			
		case "1":
			
			string[] data_separ_1 = recvDataClient.Split('&');
			
			string[][] data_separ_2 = new string[data_separ_1.Length][];
			
			for (int i=0  ;  i<data_separ_1.Length  ;  i++)
			{
				data_separ_2[i] = data_separ_1[i].Split('`');
			}
			
			for (int i=0  ;  i<(data_separ_2.Length-1)  ;  i++)
			{
				CharInvenData tInvenData = new CharInvenData();
				// Record fields are: 1 character index, 2 album value, 3 grade, 4 jewel total. The
				// jewel total is applied even when the index is -1.
				tInvenData.ch_index = int.Parse(data_separ_2[i][1]);
				tInvenData.ch_gotoCardAlbum = int.Parse(data_separ_2[i][2]);
				tInvenData.ch_duplicate  = 0;
				tInvenData.ch_grade = int.Parse(data_separ_2[i][3]);


				long nJewelValue = long.Parse(data_separ_2[i][4]);
				Main.st_UserData.m_JewelController.SetValue(nJewelValue);
				
				// An index of -1 skips the card grant, so only the jewel total changes.
				if (tInvenData.ch_index != -1){
					CharTable tCharTable = Main.st_GameTableManager.Find_CHT_Table(tInvenData.ch_index);
					
					// Deducts the same 80 points that ClickGetCharByPiece required, directly on
					// the shared table row.
					tCharTable.ch_CardPoint -= 80;
					
					//보유 카드까지.. 
					Main.st_CharacterManager.UpdateCharAlbum(tInvenData.ch_index);
					
					Main.st_CharacterManager.AddInvenChar(tInvenData);

					// Opens the card window with the circle effect for the new character, then
					// refreshes the last clicked card in the character list if there is one.
					Main.st_CharCardWindow.OpenWindow(tInvenData,true, false);
					
					if (Main.st_CharListWindow.m_LastClickCard !=null)
					{
						Main.st_CharListWindow.m_LastClickCard.UpdateWindow();
						
					}
					
				}
			}
			
			break;	
			
		}
		
		// Returns the status code unchanged; code 2 and unknown codes change nothing.
		return rCmpChk;
	}
	
}
