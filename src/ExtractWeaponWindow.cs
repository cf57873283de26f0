/*
 * Lets the player choose how many of one special weapon to extract, prices that count, and sends
 * it to the server. OpenWindow loads a weapon's table and sets the starting count and slider
 * range. UpdateWindow prices the chosen count, and ClickBtn sends it through REQ_ExtractWeapon if
 * the player has enough gold. RES_ExtractWeapon applies the server's weapon count, gold and
 * enchant stone total and shows the stones gained. It then closes this window and reopens the
 * special weapon setting window for its current target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class ExtractWeaponWindow : MonoBehaviour {

	public int ClipLimit = 10;

	public GameObject m_Panel;
	public bool			m_IsVisible;

	WeaponExplainSlot m_WeaponLabelControl;
	UILabel m_ItemCnt;
	UILabel m_GoldText;
	UISlider m_ItemCntSlider;
	UILabel m_StoneBonusText;
	UILabel m_EnchantText;
	UIButton m_ExcuteBtn;
	UILabel m_MyWeaponEnchantUp;

	/// <summary>
	/// Count to extract; it sets the cost and bonus range and is sent as extractcnt.
	/// </summary>
	ObscuredInt m_SelectCount;
	
	/// <summary>
	/// Compared in OpenWindow to tell a reopen of the same weapon from a different one; -1 matches
	/// none at the start.
	/// </summary>
	int m_LastSpecialWeaponID = -1;
	SpecialWeaponTable m_ExSpecialWeaponTable;

	long m_ConsumeGold;
	
	/// <summary>
	/// False during OpenWindow, so a slider callback there refreshes the labels without recomputing
	/// m_SelectCount from the slider; it is set true after each callback.
	/// </summary>
	bool m_IsSliderChange;
	
	public void InitGUI()
	{
		m_Panel = NGUI_IDManager.FindInID<Transform>((int)WindowID.ExtractWeaponWindow).gameObject;
		
		m_WeaponLabelControl = NGUI_IDManager.FindInID<WeaponExplainSlot>((int)UIID.ExtractWeaponWindow.WEAPON_EXPALIN_LABEL_SLOT);
		m_EnchantText = NGUI_IDManager.FindInID<UILabel>((int)UIID.ExtractWeaponWindow.ENCHANT_TEXT_LABEL);
		m_ItemCnt = NGUI_IDManager.FindInID<UILabel>((int)UIID.ExtractWeaponWindow.ITEM_COUNT_LABEL);
		m_ItemCntSlider = NGUI_IDManager.FindInID<UISlider>((int)UIID.ExtractWeaponWindow.ITEM_COUNT_SLIDER);
		EventDelegate.Add(m_ItemCntSlider.onChange, new EventDelegate.Callback(ChangeItemCntSlider));
		m_GoldText = NGUI_IDManager.FindInID<UILabel>((int)UIID.ExtractWeaponWindow.GOLD_TEXT_LABEL);
		m_StoneBonusText = NGUI_IDManager.FindInID<UILabel>((int)UIID.ExtractWeaponWindow.STONE_BONUS_TEXT_LABEL);
		m_ExcuteBtn = NGUI_IDManager.FindInID<UIButton>((int)UIID.ExtractWeaponWindow.EXCUTE_BTN);
		NGUI_IDManager.SetButtonEvent((int)UIID.ExtractWeaponWindow.EXCUTE_BTN, gameObject, "ClickBtn");
		NGUI_IDManager.SetButtonEvent((int)UIID.ExtractWeaponWindow.CLOSE_BTN, gameObject, "CloseWindow");
		// Must be found here, because UpdateWindow writes to this label on every refresh.
		m_MyWeaponEnchantUp = NGUI_IDManager.FindInID<UILabel>((int)UIID.ExtractWeaponWindow.MY_WEAPON_ENCHANT_UP_TEXT_LABEL);
	}
	
	void ClickBtn()
	{
		
		if(Main.st_UserData.m_GoldController.m_iValue >= m_ConsumeGold)
		{
			// Started by name, so REQ_ExtractWeapon must keep that name.
			StartCoroutine("REQ_ExtractWeapon");
		}
		else
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
		}
	}
	
	public void ChangeItemCntSlider()
	{
		if(m_IsSliderChange)
		{
			// Rounds the slider position up to a count: with 10 steps, 0.25 gives 3.499 and so 3,
			// and 0 becomes 1.
			m_SelectCount = (ObscuredInt)(int)(m_ItemCntSlider.value * m_ItemCntSlider.numberOfSteps + 0.999f);
			if((int)m_SelectCount == 0)
				m_SelectCount = (ObscuredInt)1;
		}
		UpdateWindow();
		
		m_IsSliderChange = true;
	}
	
	void UpdateWindow()
	{
		m_ItemCnt.text = string.Format("{0}", m_SelectCount);
		// Cost is a flat 100,000,000 gold per weapon, so 3 weapons cost 300,000,000.
		m_ConsumeGold = 100000000L * (int)m_SelectCount;
		m_GoldText.text = string.Format("{0:N0}", m_ConsumeGold);
		// The stone bonus is shown as a range of 1 to 100 per weapon, for example "3~300" for 3.
		m_StoneBonusText.text = string.Format("{0:N0}~{1:N0}", (1 * (int)m_SelectCount), (100 * (int)m_SelectCount));
		// Shows SW_EnchantStone squared, which does not depend on the chosen count; a value of 12
		// gives 144.
		m_MyWeaponEnchantUp.text = string.Format("{0:N0}", (m_ExSpecialWeaponTable.SW_EnchantStone * m_ExSpecialWeaponTable.SW_EnchantStone));
	}

	public void OpenWindow(SpecialWeaponTable tableSpecialWeaponTable)
	{
		m_ExSpecialWeaponTable = tableSpecialWeaponTable;
		
		m_IsSliderChange = false;
		
		int newValue = (int)m_ExSpecialWeaponTable.SW_Cnt;
		int selectCnt = newValue;
		
		m_WeaponLabelControl.SetData(m_ExSpecialWeaponTable.SW_Index);
		
		// A first open or a different weapon selects every owned copy; reopening the same weapon
		// keeps the earlier count cut down to what is owned.
		if(m_IsVisible == false || m_ExSpecialWeaponTable.SW_Index != m_LastSpecialWeaponID)
		{
			//최초로 열리거나, 다른 종류의 무기를 불러온 경우
			selectCnt = newValue;
			m_SelectCount = (ObscuredInt)selectCnt;
			m_IsSliderChange = true;
		}
		m_LastSpecialWeaponID = m_ExSpecialWeaponTable.SW_Index;
		
		if(newValue < selectCnt)
			selectCnt = newValue;
		
		if((int)m_SelectCount > selectCnt)
		{
			m_SelectCount = (ObscuredInt)selectCnt;
			m_IsSliderChange = true;
		}
		
		// With none owned, the button is disabled, the slider hidden and the count set to 0;
		// UpdateWindow still runs afterwards.
		if(selectCnt == 0)
		{
			//선택할 수 있는 아이템이 0개인 경우(보통 아이템을 모두 소모한 경우)
			m_SelectCount = (ObscuredInt)0;
			
			m_ExcuteBtn.isEnabled = false;
			m_GoldText.text = string.Empty;
			m_ItemCnt.text = string.Format("{0}", 0);
			
			m_ItemCntSlider.gameObject.SetActive(false);
		}
		else
		{
			m_ExcuteBtn.isEnabled = true;
			// A slider with one step per weapon is shown only for two or more weapons.
			if(selectCnt >= 2)
			{
				m_ItemCntSlider.numberOfSteps = selectCnt;
				m_ItemCntSlider.gameObject.SetActive(true);
			}
			else
			{
				m_ItemCntSlider.gameObject.SetActive(false);
			}
			
			// Places the slider at the chosen count: 5 owned and 5 chosen puts it at 1.0.
			m_ItemCntSlider.value = 1.0f / selectCnt * (int)m_SelectCount;
		}
		
		UpdateWindow();
		CommonFuctions.ActiveSubBtnState(m_ExcuteBtn);
		m_IsVisible = true;
		m_Panel.SetActive(true);
	}
	
	
	public void CloseWindow()
	{
		m_IsVisible = false;
		m_Panel.SetActive(false);
	}
	
	IEnumerator REQ_ExtractWeapon()
	{
		// A busy server layer makes this coroutine end without sending anything.
		if(Main.st_PHPServerLayer.isSending())
			yield break;
		
		WWWForm form = new WWWForm();
		Dictionary<string,string> postArgs = new Dictionary<string, string>();
		
		postArgs.Add("select", "extractweapon");
		postArgs.Add("UserID", Main.st_UserData.m_UserInfo.m_szWToken);
		postArgs.Add("SpecialWeaponIndex", m_ExSpecialWeaponTable.SW_Index.ToString());
		postArgs.Add("extractcnt", m_SelectCount.ToString());
		// Arguments are encrypted into the single "data" field, as in the other requests.
		form.AddField( "data", AES256.GetEncryptString(postArgs) );
		
		Main.st_PHPServerLayer.www = new WWW( Main.st_PHPServerLayer.m_ServerURL, form );
		Main.st_PHPServerLayer.SentPacket();
		
		// Waits for the download to complete before the layer records and parses the reply.
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	public string RES_ExtractWeapon(string zipcode, string strMessage)
	{
		switch(zipcode)
		{
		// "0" shows an empty message box, "1" does nothing, and "2" applies the result; the code
		// is returned unchanged.
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			break;
		case "2":
			string[]	MentArg = strMessage.Split(new char[]{'&'});
			string[][]	Message = new string[MentArg.Length][];
			for(int i=0 ; i < MentArg.Length ; i++)
			{
				Message[i] = MentArg[i].Split(new char[]{'`'});
			}
			
			// Skips the last '&' segment; fields 1 to 5 are weapon index, new count, gold, stones
			// gained and new stone total.
			for (int i = 0; i < Message.Length - 1; i++)
			{
				int weaponIndex = int.Parse(Message[i][1]);
				int weaponCnt = int.Parse(Message[i][2]);
				long gold = long.Parse(Message[i][3]);
				int stoneCnt = int.Parse(Message[i][4]);
				int updateStone = int.Parse(Message[i][5]);
				
				SpecialWeaponTable table = Main.st_GameTableManager.Find_SWT_Table(weaponIndex);
				if (table != null)
				{
					table.SW_Cnt = (ObscuredInt)weaponCnt;
				}

				Main.st_UserData.m_GoldController.SetValue(gold);
				// The stone total goes to the enchant stone controller, where the rune window
				// writes it to a material table instead.
				Main.st_UserData.m_EnchantStoneController.SetValue(updateStone);

				string messageMent = string.Format("장비 분해로 [39CAFF]강화석 {0}개[-] 을 얻었습니다.", stoneCnt);
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, messageMent);

				CloseWindow();
				
				// The setting window is reopened with its own m_TargetCharInvenData.
				Main.st_SpecialWeaponSettingWindow.OpenWindow(Main.st_SpecialWeaponSettingWindow.m_TargetCharInvenData);
			}
			
			break;
		}
		
		return zipcode;
	}
}
