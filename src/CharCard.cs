/*
 * Shows a preview card for a character table entry in its own panel. InitGUI must run first to
 * find the panel and slot and to wire the close button.
 */
using UnityEngine;

public class CharCard : MonoBehaviour {

	private bool isInit;
	private NGUI_MyPanelManager m_myWindow;
	public bool m_isVisible;

	private CharInvenData m_CharInfo;

	private GameObject UnkownCardCircleObj;
	private InnCharListSlot Slot;

	// Use this for initialization
	void Start () {
	
	}



	public void InitGUI(){
		if(isInit)return;
		isInit=true;
		
		m_myWindow = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(14600);
		
		Slot = NGUI_IDManager.FindInID<InnCharListSlot>(14601);

		UnkownCardCircleObj = NGUI_IDManager.FindInID<Transform>(14602).gameObject;

		NGUI_IDManager.SetButtonEvent(14603, this.gameObject,"CloseWindow");


	}

	public void OpenWindow(int nIndex){
		CharTable tCharTable = Main.st_GameTableManager.Find_CHT_Table(nIndex);
		// Builds an inventory record from the table row alone, with duplicate 0 and album value
		// -1, so the slot can show a character given only its table index.
		CharInvenData data = new CharInvenData();
		
		data.ch_index = tCharTable.ch_index;
		data.ch_duplicate = 0;
		data.ch_grade = tCharTable.ch_grade;
		data.ch_gotoCardAlbum = -1;
		data.m_pCharTable = tCharTable;
		
		Slot.SetData(data);

		m_myWindow.BringIn();

		m_isVisible = true;
	}
	
	public void CloseWindow(){
		m_myWindow.Dismiss();
		m_isVisible = false;
	}
	
}
