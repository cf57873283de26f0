/*
 * Lets the player pick how many of one material to sell, shows the price, and sends the sale.
 * OpenWindow keeps the chosen entry, picks a count, sizes the slider and shows the window. The
 * slider's onChange calls ChangeItemCntSlider, which turns the slider position into a count and
 * refreshes the labels through UpdateWindow. The sell button starts REQ_SellMaterial, which posts
 * an encrypted form through the shared server layer. Main.st_PHPServerLayer parses the reply, and
 * RES_SellMaterial applies the new count and gold and then closes the window. InitGUI must run
 * before any other method.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class SellMaterialWindow : MonoBehaviour
{
	public GameObject 	m_Window;
	public bool 		m_bActivWindow = false;
	//오브젝트들 셋팅
	MaterialInvenSlot 	m_MaterialSlot;
	UILabel 			m_MaterialDesc;
	UILabel 			m_MaterialCnt_Text;
	UISlider 			m_MaterialCnt_Slider;
	UILabel 			m_AlsoSellValue_Text;
	UIButton 			m_SellBtn;
	/// <summary>
	/// Number of items to sell. OpenWindow and the slider callback set it, and the price and the
	/// request both read it.
	/// </summary>
	ObscuredInt 		m_ItemCnt;
	MaterialItemTable 	m_SelectMaterialData;
	/// <summary>
	/// While this is false, the next slider callback keeps m_ItemCnt and only refreshes the labels.
	/// The callback then sets it back to true.
	/// </summary>
	bool				m_bCallSlider = false;
	public int 			iAlsoSellValue = 10;
	/// <summary>
	/// Table index of the entry last opened. A reopen of the same entry while the window is active
	/// keeps the count the player chose.
	/// </summary>
	int 				SelItemIdx = -1;

	public void InitGUI()
	{
		m_Window 			= NGUI_IDManager.FindInID<Transform>(3600).gameObject;
		m_MaterialSlot 		= NGUI_IDManager.FindInID<MaterialInvenSlot>(3601);
		m_MaterialDesc 		= NGUI_IDManager.FindInID<UILabel>(3602);
		m_MaterialCnt_Text 	= NGUI_IDManager.FindInID<UILabel>(3604);
		m_MaterialCnt_Slider= NGUI_IDManager.FindInID<UISlider>(3605);
		m_AlsoSellValue_Text= NGUI_IDManager.FindInID<UILabel>(3607);
		m_SellBtn 			= NGUI_IDManager.FindInID<UIButton>(3608);

		EventDelegate.Add(m_MaterialCnt_Slider.onChange, ChangeItemCntSlider);
		NGUI_IDManager.SetButtonEvent(3608,this.gameObject,"ClicBtn");
		NGUI_IDManager.SetButtonEvent(3609,this.gameObject,"CloseWindow");
	}

	void ClicBtn()
	{
		StartCoroutine("REQ_SellMaterial");
	}

	public void ChangeItemCntSlider()
	{
		if(m_bCallSlider)
		{
			// Turns the slider fraction back into a count. With 5 steps and value 0.6, 0.6*5 =
			// 3.0, plus 0.999 gives 3. A float product just under an integer, such as 2.9999,
			// still truncates to 3. A value of 0 gives 0, which is raised to a minimum of 1.
			m_ItemCnt = (int)(m_MaterialCnt_Slider.value * m_MaterialCnt_Slider.numberOfSteps + 0.999f);
			if(m_ItemCnt == 0)
				m_ItemCnt = 1;
		}
		UpdateWindow();
		m_bCallSlider = true;
	}

	void UpdateWindow()
	{
		m_MaterialCnt_Text.text = string.Format("{0}",m_ItemCnt);

		string tempText = m_SelectMaterialData.m_Desc[Main.st_UserData.m_LanguageIdx];
		
		m_MaterialDesc.text = string.Format("{0}",tempText);

		float MITGradePercent = Main.st_MaterialItemManager.GetMITGradeDropPercent(m_SelectMaterialData.m_Grade);
		// Base price is scaled by the inverse of the grade's drop percent. With a 20 percent drop
		// rate and a base of 10, 100/20*10 = 50 per item, so 3 items sell for 150.
		int value = (int)(100.0f/MITGradePercent*iAlsoSellValue) * (int)m_ItemCnt;
		m_AlsoSellValue_Text.text = string.Format("{0:N0}",value);
	}

	public void OpenWindow(MaterialItemTable inputData)
	{
		m_SelectMaterialData = inputData;
		m_bCallSlider = false;

		int tempItemCnt = (int)m_SelectMaterialData.m_Cnt;
        int tempMItemCnt = tempItemCnt;

		m_MaterialSlot.SetData(m_SelectMaterialData,MaterialInvenSlotOpenType.Sell);

		// A closed window or a different entry resets the count to everything owned. Reopening the
		// same entry keeps the earlier count, and the lines below clamp it to what is owned now.
		if(m_bActivWindow == false || m_SelectMaterialData.m_TableIndex != SelItemIdx)
		{
            tempMItemCnt = (int)tempItemCnt;
			m_ItemCnt = tempMItemCnt;
			m_bCallSlider = true;
		}
		SelItemIdx = m_SelectMaterialData.m_TableIndex;

        if (tempItemCnt < tempMItemCnt)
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
            m_MaterialCnt_Text.text = string.Format("0");

			m_MaterialCnt_Slider.gameObject.SetActive(false);
		}
		//소유한 아이템이 1개 이상이라면 판매버튼을 활성화 시킨다.
		else
		{ 
			m_SellBtn.isEnabled = true;
			//판매하려는 아이템이 1 개이상 만큼 표시되게 한다.
			if(tempMItemCnt >= 2)
			{
				m_MaterialCnt_Slider.numberOfSteps = tempMItemCnt;
				m_MaterialCnt_Slider.gameObject.SetActive(true);
			}
			else
				m_MaterialCnt_Slider.gameObject.SetActive(false);

			// Puts the slider at count divided by owned. Selling 7 of 7 gives 1.0, and 2 of 8
			// gives 0.25.
			m_MaterialCnt_Slider.value = 1.0f/tempMItemCnt*(int)m_ItemCnt;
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

	IEnumerator REQ_SellMaterial()
	{
		// Returns at once if the server layer is already sending, so a second click while a
		// request is in flight sends nothing.
		if (Main.st_PHPServerLayer.isSending())
		{
			yield break;
		}
		WWWForm form = new WWWForm();
		Dictionary<string,string> param = new Dictionary<string, string>();
		param.Add("select","sellmaterial");
		param.Add("UserID",Main.st_UserData.m_UserInfo.m_UserID);
		param.Add("MITIndex",m_SelectMaterialData.m_TableIndex.ToString());
		param.Add("sellcnt",m_ItemCnt.ToString());

		// The achievement counter goes up when the request is built, before any reply arrives.
		Main.st_AchievementListWindow.AddAchievementCnt(AchievementType.MaterialSell,(int)m_ItemCnt);
		
		form.AddField("data", AES256.GetEncryptString(param));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		
		//결과를 기다림
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_SellMaterial(string result, string data)
	{
		// Result "0" shows a normal message with empty text, "1" changes nothing, and "2" applies
		// the sale. The result string is returned unchanged.
		switch (result)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			break;
		case "2":
			// Records are separated by '&' and fields by '`'. The loop stops before the last
			// record, which is treated as the empty piece left after a trailing '&'. Field 0 is
			// not read.
			string[] dataList = data.Split('&');
			string[][] tempDataList = new string[dataList.Length][];
			for (int i=0; i<dataList.Length; i++)
			{
				tempDataList[i] = dataList[i].Split('`');
			}
			
			for (int i=0; i<tempDataList.Length-1; i++)
			{
				int itemCnt 		= int.Parse(tempDataList[i][1]);
				int lastitemCnt		= int.Parse(tempDataList[i][2]);
				long gold			= long.Parse(tempDataList[i][3]);
				int exp				= int.Parse(tempDataList[i][4]);
				
				// Only the new count and the gold are applied. lastitemCnt and exp are parsed but
				// not used here.
				m_SelectMaterialData.m_Cnt = itemCnt;
				Main.st_MaterialItemManager.UpdateTotalMITCnt();
				Main.st_MaterialInvenWindow.UpdateWindow();
				Main.st_UserData.m_GoldController.SetValue(gold);

				CloseWindow();
			}

			break;
		}
		return result;
	}

	/// <summary>
	/// Exposes the same base price field that UpdateWindow multiplies.
	/// </summary>
	public int m_BasePrice { get { return iAlsoSellValue; } set { iAlsoSellValue = value; } }
}
