/*
 * Lets the user enter a UDID for login. Opening the window prefills the input from the saved
 * "UDID" file and shows the device UDID. OK saves the input and reopens the login window with it
 * as the Google ID.
 */
using UnityEngine;

public class UDIDLoginWindow : MonoBehaviour {

	bool mAlreadyEvented = false;
	
	NGUI_MyPanelManager mMyPanel;
	
	UIInput mpUDIDInput;
	
	UILabel mpUDIDLabel;
	
	public bool m_isVisible = false;
	bool mFirstInit = false;
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public void InitGUI()
	{
		if(mAlreadyEvented == true)
			return;
		
		mAlreadyEvented = true;
		
		mMyPanel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>((int)UI_OBJ_LIST.UDID_LOGIN_WINDOW);
		
		mpUDIDInput = NGUI_IDManager.FindInID<UIInput>((int)UI_OBJ_LIST.UDID_INPUT);
		mpUDIDLabel = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.UDID_LABEL);
		
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.UDID_OK_BUTTON, this.gameObject, "ClickOK"); 
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.UDID_CANCEL_BUTTON, this.gameObject, "CloseWindow"); 
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.UDID_OPEN_BUTTON, this.gameObject, "OpenWindow"); 
		
	}
	
	
	//UDI 저장된 값 출력.
	public void OpenWindow()
	{
		string tText = Main.st_FileIO.readStringFromFile("UDID");
		
		// When nothing is read, the input keeps its current value.
		if( tText != null )
		{
			mpUDIDInput.value = tText.Trim();
		}
		
		mpUDIDLabel.text = string.Format("UDID : {0}" , OpenUDID.GetUDID() );
		
		mMyPanel.BringIn();
		m_isVisible = true;
	}
	
	public void CloseWindow()
	{
		mMyPanel.Dismiss();
		m_isVisible = false;
	}
	
	
	void ClickOK()
	{
		// An empty input does nothing; the file gets the text as typed, while the login ID is
		// trimmed.
		if(mpUDIDInput.value == string.Empty)
			return;
		
		Main.st_FileIO.writeStringToFile(mpUDIDInput.value,"UDID"); 
		Main.LoginWindow.m_GoogleID =mpUDIDInput.value.Trim();
		CloseWindow();
		Main.LoginWindow.OpenWindow(true);
			
	}
	
}//UDI 로그인.
