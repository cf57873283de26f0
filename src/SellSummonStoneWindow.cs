/*
 * Lets the player pick how many summon stones of one rate to sell, shows the gold price, and sends
 * the sale. The stone's iBusyRate picks its icon, its price per stone and the index sent to the
 * server, and it also identifies the stone on reopen. OpenWindow sets the count and slider and
 * then shows the window. The slider's onChange calls ChangeItemCntSlider, which turns the slider
 * position into a count and calls UpdateWindow. The sell button starts REQ_SellSummonStone through
 * the shared server layer. RES_SellSummonStone applies the returned gold and stat string, shows a
 * result message and closes the window. InitGUI must run first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class SellSummonStoneWindow : MonoBehaviour
{
	public GameObject m_Window;
	public bool m_bActivWindow = false;
	//오브젝트들 셋팅
	UISprite m_Image;
	UILabel m_TitleText;
	UILabel m_ItemCnt_Text;
	UISlider m_ItemCnt_Slider;
	UILabel m_AlsoSellValue_Text;
	UIButton m_SellBtn;
	/// <summary>
	/// Number of stones to sell. It drives the price label and the sellcnt request field.
	/// </summary>
	ObscuredInt m_ItemCnt;
	//아이템 백업
	SummonStoneTable m_SumStoneData;
	/// <summary>
	/// While this is false, the next slider callback keeps m_ItemCnt and only refreshes the labels.
	/// The callback then sets it back to true.
	/// </summary>
	bool m_bCallSlider = false;
	/// <summary>
	/// iBusyRate of the stone last opened, not a table index. Reopening a stone with the same rate
	/// while the window is active keeps the chosen count.
	/// </summary>
	int SelItemIdx = -1;
	
	public void InitGUI()
	{
		m_Window = NGUI_IDManager.FindInID<Transform>(1700).gameObject;
		m_Image = NGUI_IDManager.FindInID<UISprite>(1701);
		m_TitleText = NGUI_IDManager.FindInID<UILabel>(1702);
		m_ItemCnt_Text = NGUI_IDManager.FindInID<UILabel>(1704);
		m_ItemCnt_Slider = NGUI_IDManager.FindInID<UISlider>(1705);
		m_AlsoSellValue_Text = NGUI_IDManager.FindInID<UILabel>(1707);
		m_SellBtn = NGUI_IDManager.FindInID<UIButton>(1708);
		
		EventDelegate.Add(m_ItemCnt_Slider.onChange, ChangeItemCntSlider);
		NGUI_IDManager.SetButtonEvent(1708,this.gameObject,"ClicBtn");
		NGUI_IDManager.SetButtonEvent(1709,this.gameObject,"CloseWindow");
	}
	
	
	void ClicBtn()
	{
		StartCoroutine("REQ_SellSummonStone");
	}
	
	
	public void ChangeItemCntSlider()
	{
		if(m_bCallSlider)
		{
			// With 4 steps and value 0.5, 0.5*4 = 2.0, plus 0.999 gives 2. The 0.999 lets a float
			// product slightly below an integer still truncate to that integer. A result of 0 is
			// raised to 1.
			m_ItemCnt = (int)(m_ItemCnt_Slider.value * m_ItemCnt_Slider.numberOfSteps + 0.999f);
			if(m_ItemCnt == 0)
				m_ItemCnt = 1;
		}
		UpdateWindow();
		m_bCallSlider = true;
	}
	
	void UpdateWindow()
	{
		m_ItemCnt_Text.text = string.Format("{0}",m_ItemCnt);
	
		string tempText = m_SumStoneData.TextDesc[Main.st_UserData.m_LanguageIdx];
		// Price per stone by rate: 0 gives 5, 1 gives 10, 2 gives 20, 3 gives 30 and 4 gives 40.
		// Any other rate keeps the default of 5. For rate 2 and 4 stones the label reads 80.
		int soltValue = 5;
		if(m_SumStoneData.iBusyRate == 0) { soltValue = 5; }
		if(m_SumStoneData.iBusyRate == 1) { soltValue = 10; }
		if(m_SumStoneData.iBusyRate == 2) { soltValue = 20; }
		if(m_SumStoneData.iBusyRate == 3) { soltValue = 30; }
		if(m_SumStoneData.iBusyRate == 4) { soltValue = 40; }
		
		int value = soltValue*(int)m_ItemCnt;
		m_AlsoSellValue_Text.text = string.Format("{0:N0}",value);
	}
	
	public void OpenWindow(SummonStoneTable selectIdx)
	{
		m_SumStoneData = selectIdx;
		m_bCallSlider = false;
		
		int tempItemCnt = (int)m_SumStoneData.iStoneCNT;
        int tempMItemCnt = tempItemCnt;
		
		// The sprite number is the rate plus one, so rate 0 uses item_feather_1.
		m_Image.spriteName = string.Format("item_feather_{0}",m_SumStoneData.iBusyRate+1);
		m_TitleText.text = m_SumStoneData.szName[Main.st_UserData.m_LanguageIdx];

		// A closed window or a different rate resets the count to every stone owned. A reopen with
		// the same rate keeps the earlier count, clamped below to the current stock.
		if(m_bActivWindow == false || m_SumStoneData.iBusyRate != SelItemIdx)
		{
			tempMItemCnt = (int)tempItemCnt;
			m_ItemCnt = tempMItemCnt;
			m_bCallSlider = true;
		}
		SelItemIdx = m_SumStoneData.iBusyRate;
		
		if(tempItemCnt < tempMItemCnt)
			tempMItemCnt = tempItemCnt;
		
		if(m_ItemCnt > tempMItemCnt)
		{
            m_ItemCnt = tempMItemCnt;
			m_bCallSlider = true;
		}
		
		//소유한 아이템이 0개라면 판매버튼을 비활성시킨다.
		if(tempMItemCnt == 0)
		{
            m_ItemCnt = 0;
			m_SellBtn.isEnabled = false;
            m_AlsoSellValue_Text.text = string.Empty;
            m_ItemCnt_Text.text = string.Format("0");
			
			m_ItemCnt_Slider.gameObject.SetActive(false);
		}
		//소유한 아이템이 1개 이상이라면 판매버튼을 활성화 시킨다.
		else
		{ 
			m_SellBtn.isEnabled = true;
			//판매하려는 아이템이 1 개이상 만큼 표시되게 한다.
			if(tempMItemCnt >= 2)
			{
				m_ItemCnt_Slider.numberOfSteps = tempMItemCnt;
				m_ItemCnt_Slider.gameObject.SetActive(true);
			}
			else
				m_ItemCnt_Slider.gameObject.SetActive(false);
			
			// Puts the slider at count divided by owned, so 3 of 6 gives 0.5.
			m_ItemCnt_Slider.value = 1.0f/tempMItemCnt*(int)m_ItemCnt;
		}
		UpdateWindow();
		
		CommonFuctions.ActiveSubBtnState(m_SellBtn);
		m_bActivWindow = true;
		m_Window.SetActive(true);
	}
	
	public void CloseWindow()
	{
		m_bActivWindow = false;
		m_Window.SetActive(false);
	}
	
	IEnumerator REQ_SellSummonStone()
	{
		// Returns at once while another request is being sent, so repeated clicks send nothing.
		if (Main.st_PHPServerLayer.isSending())
		{
			yield break;
		}
		WWWForm form = new WWWForm();
		Dictionary<string,string> param = new Dictionary<string, string>();
		param.Add("select","sellsummonstone");
		param.Add("UserID",Main.st_UserData.m_UserInfo.m_UserID);
		// The server receives iBusyRate as the stone index.
		param.Add("SummonStoneIndex",m_SumStoneData.iBusyRate.ToString());
		param.Add("sellcnt",m_ItemCnt.ToString());
		
		form.AddField("data", AES256.GetEncryptString(param));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		
		//결과를 기다림
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_SellSummonStone(string result, string data)
	{
		// Result "0" shows a normal message with empty text, "1" changes nothing, and "2" applies
		// the sale. The result string is returned as received.
		switch (result)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			break;
		case "2":
			string[] dataList = data.Split('&');
			string[][] tempDataList = new string[dataList.Length][];
			for (int i=0; i<dataList.Length; i++)
			{
				tempDataList[i] = dataList[i].Split('`');
			}
			
			// Records come split by '&' and fields by '`'. The last piece is skipped as the empty
			// remainder after a trailing '&', and field 0 is not read.
			for (int i=0; i<tempDataList.Length-1; i++)
			{
				long gold				= long.Parse(tempDataList[i][1]);
				string statText			= tempDataList[i][2];
				int useitemIndex		= int.Parse(tempDataList[i][3]);
				int itemCnt 			= int.Parse(tempDataList[i][4]);
				int lastItemCnt			= int.Parse(tempDataList[i][5]);
				
				Main.st_UserData.m_GoldController.SetValue(gold);
				// The stone counts are not written to m_SumStoneData here. The stat string from
				// the reply goes to the summon stone manager instead.
				Main.st_UserData.m_SummonStoneManager.LoadStatString(statText);
				
				// The message is only shown when the returned index names a known table entry. It
				// fills message 295 with that entry's description and the two counts.
				SummonStoneTable useSummonStone = Main.st_GameTableManager.Find_SUT_Table(useitemIndex);
				if(useSummonStone != null)
				{
					string InfoText = string.Format(ErrorList.GetErrorText(295),
					                                useSummonStone.TextDesc[Main.st_UserData.m_LanguageIdx],
					                                itemCnt,
					                                lastItemCnt);
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, InfoText);
				}

				CloseWindow();
			}
			
			break;
		}
		return result;
	}
}
