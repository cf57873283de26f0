/*
 * Drives an equipment screen whose five tab buttons pick an army type and swap which child window
 * is shown. The princess tab opens the dress-making window, and any other tab opens the equipment
 * slot window for that type. InitGUI wires the buttons once. Every tab click, OpenWindow and
 * successful making reply goes through UpdateWindow to re-sync the child windows. A making request
 * stores the chosen mix table in m_SelMixTable and posts it through the shared PHP server layer;
 * RES_MakingItem later uses that stored table to deduct materials and show the reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class EquipWindow : MonoBehaviour 
{
	NGUI_MyPanelManager m_Panel;
	public bool				m_isVisible = false;
	/// <summary>
	/// Guards InitGUI so the lookups and button bindings happen only on the first call; later calls
	/// return at once.
	/// </summary>
	bool			bInit = false;
	
	/// <summary>
	/// Mix table of the last request sent by REQ_MakingItem; it stays null until then, and
	/// ProcessingItemCnts does nothing while it is null.
	/// </summary>
	MaterialMixTable		m_SelMixTable = null;
	UILabel					m_MessageLabel;
	
	/// <summary>
	/// Starts as Princess to match the princess message that InitGUI puts on the label.
	/// </summary>
	ArmyType			m_SelArmyType = ArmyType.Princess;
	//======================================================================
	// 초기화 함수
	//======================================================================

	public void	InitGUI()
	{
		if(bInit == true)
			return;
		bInit = true;
		//-----------------------
		m_Panel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>((int)WindowID.EquipWindow);
		
		// Buttons are bound by method name string, so renaming CloseWindow or a ClickSort method
		// breaks the binding without a compile error.
		NGUI_IDManager.SetButtonEvent((int)UIID.EquipWindow.CLOSE_BUTTON, gameObject, "CloseWindow");
		
		NGUI_IDManager.SetButtonEvent((int)UIID.EquipWindow.SORT_BUTTON0, gameObject, "ClickSort0");
		NGUI_IDManager.SetButtonEvent((int)UIID.EquipWindow.SORT_BUTTON1, gameObject, "ClickSort1");
		NGUI_IDManager.SetButtonEvent((int)UIID.EquipWindow.SORT_BUTTON2, gameObject, "ClickSort2");
		NGUI_IDManager.SetButtonEvent((int)UIID.EquipWindow.SORT_BUTTON3, gameObject, "ClickSort3");
		NGUI_IDManager.SetButtonEvent((int)UIID.EquipWindow.SORT_BUTTON4, gameObject, "ClickSort4");
		
		m_MessageLabel		= NGUI_IDManager.FindInID<UILabel>((int)UIID.EquipWindow.LABEL_MESSAGE);
		m_MessageLabel.text = "공주의상에는 모든 용사들에게 적용되는 특수 스킬을 보유하고 있습니다.";
		
	}
	//======================================================================
	void	ClickSort0()
	{
		// Each ClickSort handler sets the army type and its tab message, then UpdateWindow swaps
		// the child window to match.
		m_SelArmyType = ArmyType.Princess;
		m_MessageLabel.text = "공주의상에는 모든 용사들에게 적용되는 특수 스킬을 보유하고 있습니다.";
		UpdateWindow();
	}
	void ClickSort1()
	{
		m_SelArmyType = ArmyType.Knight;
		m_MessageLabel.text = "전사장비의 효과는 모든 전사에게 다 적용됩니다.";
		UpdateWindow();
	}
	void ClickSort2()
	{
		m_SelArmyType = ArmyType.Archer;
		m_MessageLabel.text = "궁수장비의 효과는 모든 전사에게 다 적용됩니다.";
		UpdateWindow();
	}
	void ClickSort3()
	{
		m_SelArmyType = ArmyType.Magician;
		m_MessageLabel.text = "법사장비의 효과는 모든 전사에게 다 적용됩니다.";
		UpdateWindow();
	}
	void ClickSort4()
	{
		m_SelArmyType = ArmyType.Healer;
		m_MessageLabel.text = "힐러장비의 효과는 모든 전사에게 다 적용됩니다.";
		UpdateWindow();
	}
	//======================================================================
	public void				OpenWindow()
	{
		// UpdateWindow runs before BringIn so the child window matching m_SelArmyType is already
		// set when the panel appears.
		UpdateWindow();
		m_Panel.BringIn();
		m_isVisible = true;
		Main.st_OptionWindow.ShowTutorialTalk(TutorialType.EQUIP, false);
	}
	//======================================================================
	public void				CloseWindow()
	{
		// The child windows are closed along with this panel so none stay open without their
		// parent.
		Main.st_DressMakingWindow.CloseWindow();
		Main.st_EquipMakingWindow.CloseWindow();
		Main.st_EquipSlotWindow.CloseWindow();
		m_Panel.Dismiss();
		m_isVisible = false;
	}
	//======================================================================
	// Window도 변경 한다.
	//======================================================================
	public void				UpdateWindow()
	{
		// Only the princess branch closes the equipment making window; other types close
		// dress-making and open the slot window with the selected type.
		if( m_SelArmyType == ArmyType.Princess )
		{
			Main.st_DressMakingWindow.OpenWindow();
			Main.st_EquipSlotWindow.CloseWindow();
			Main.st_EquipMakingWindow.CloseWindow();
		}
		else
		{
			Main.st_DressMakingWindow.CloseWindow();
			//용무군 장비 설정 창 오픈
			Main.st_EquipSlotWindow.OpenWindow( m_SelArmyType );
		}
	}
	//======================================================================
	// 장비 제작 "진행중" 웹 통신에 대한 인터페이스
	//======================================================================
	public IEnumerator		REQ_MakingItem(MaterialMixTable MT, int MakingCnt)
	{
		// Polls every 0.1 seconds until the shared server layer is free, so this request waits
		// rather than being dropped.
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);
		// Stored before sending because RES_MakingItem and ProcessingItemCnts read it when the
		// reply arrives.
		m_SelMixTable = MT;
		
		WWWForm form = new WWWForm();
		Dictionary<string,string> postArgs = new Dictionary<string, string>();
		
		postArgs.Add("select"	, "makingitem");
		postArgs.Add("UserID"	, Main.st_UserData.m_UserInfo.m_szWToken);
		postArgs.Add("MIXIndex"	, MT.MIXIndex.ToString());
		postArgs.Add("MakingCnt"	, MakingCnt.ToString());
		
		// Material type 5 counts toward the accessory achievement and any other type toward the
		// equipment one; the count is added before the request is sent, whatever the reply turns
		// out to be.
		if(MT.MaterialType == 5) // 장신구
		{
			Main.st_AchievementListWindow.AddAchievementCnt(Achievement_Type.ExtractAccessory, 1);
		}
		else
		{
			Main.st_AchievementListWindow.AddAchievementCnt(Achievement_Type.ExtractEquipment, 1);
		}
		
		// All arguments go to the server as one encrypted "data" field built from the dictionary.
		form.AddField( "data", AES256.GetEncryptString(postArgs) );

		Main.st_PHPServerLayer.www = new WWW( Main.st_PHPServerLayer.m_ServerURL, form );
		Main.st_PHPServerLayer.SentPacket();
		
		// Waits for the WWW download to finish before the server layer records and parses the
		// reply.
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();

		Main.st_PHPServerLayer.ParseDownloadData();
	}
	//======================================================================
	// 장비 제작 "결과" 웹 통신에 대한 인터페이스
	//======================================================================
	public string	RES_MakingItem(string ZipCode, string strMessage)
	{
		switch(ZipCode)
		{
			//=================
			// 에러
			//=================
		case "0":
			// Code "0" shows a message box with empty text, "1" does nothing, and "2" applies the
			// result; the code is returned unchanged in every case.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			break;
		case "2":
			//=================
			// 성공
			//=================
			string[]	MentArg = strMessage.Split(new char[]{'&'});
			string[][]	Message = new string[MentArg.Length][];
			for( int i=0 ; i < MentArg.Length ; i++ )
				Message[i] = MentArg[i].Split(new char[]{'`'});

			// Records are split on '&' and fields on '`', and the last segment is skipped, so
			// "x`5000`R&" gives one record with remaining gold 5000 and return string "R"; field 0
			// is not read.
			for (int i = 0; i < Message.Length - 1; i++)
			{
				long RemainGold = long.Parse(Message[i][1]);
				Main.st_UserData.m_GoldController.SetValue(RemainGold);
				string ReturnString = Message[i][2];
				// Material deduction and the reward window both use m_SelMixTable from the
				// request, and each record deducts the materials again.
				ProcessingItemCnts();
				Main.st_BattleManager.SetArtifactState(true, 0, ReturnString);
				Main.st_UserData.m_MakingInfo = ReturnString;
				Main.st_CommonRewardWindow.OpenEquipWindow( m_SelMixTable.MIXIndex );
				UpdateWindow();
			}

			break;
		}
		return ZipCode;
	}
	//======================================================================
	void		ProcessingItemCnts()
	{
		if(m_SelMixTable == null)
			return;

		int realMaking = 1;

		// m_ItemIndex and m_UseCount are parallel arrays; with use counts {3, 2} the two materials
		// drop by 3 and 2, since realMaking stays 1, and indices with no table entry are skipped.
		for( int i = 0; i < m_SelMixTable.m_ItemIndex.Length ; i++ )
		{
			MaterialItemTable MT = Main.st_GameTableManager.Find_MIT_Table(m_SelMixTable.m_ItemIndex[i]);
			if (MT != null)
				MT.Table_Cnt -= m_SelMixTable.m_UseCount[i] * realMaking;
		}

		switch(m_SelMixTable.MaterialType)
		{
			// Material types 4 and 5 also mark the first slot of m_IsRealInsert.
			case 4: case 5:
				m_SelMixTable.m_IsRealInsert[0] = true;
			break;
		}

	}
	//======================================================================
};
