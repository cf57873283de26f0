/*
 * Revival prompt for the test tower. UpdateWindow fills the cost labels from the tower window's
 * current table. Both revival buttons store a premium flag on the tower window, end the stage,
 * move it to the SHOWLEVELUP state and close the prompt. Only the premium path checks the player's
 * jewels first.
 */
using UnityEngine;
using System;

public class TestTowerRevivalWindow : MonoBehaviour 
{
	GameObject m_pRootObject;
	public bool m_isVisible;

	UILabel m_NeedJewel_Premium;
	UILabel m_Revival_User_Gold;
	UILabel m_Revival_User_Jewel;
	UILabel m_NeedJewel_Normal;
	UILabel m_ReinCarnationInfo;

	bool m_isInitGUI									= false;
	
	public void InitGUI()
	{
		if( m_isInitGUI == true )
			return;
		m_isInitGUI 			 							= true;
		
		m_pRootObject 										= NGUI_IDManager.FindInID<Transform>(14200).gameObject;
		
		m_NeedJewel_Premium										= NGUI_IDManager.FindInID<UILabel>(14201);
		m_Revival_User_Gold										= NGUI_IDManager.FindInID<UILabel>(14202);
		m_Revival_User_Jewel										= NGUI_IDManager.FindInID<UILabel>(14203);
		m_NeedJewel_Normal										= NGUI_IDManager.FindInID<UILabel>(14205);
		
		NGUI_IDManager.SetButtonEvent(14204, gameObject, "ClickPremiumRevival");
		NGUI_IDManager.SetButtonEvent(14206, gameObject, "ClickNormalRevival");
		m_ReinCarnationInfo										= NGUI_IDManager.FindInID<UILabel>(14207);
		NGUI_IDManager.SetButtonEvent(14208, gameObject, "CloseWindow");
	}
	

	
	/// <summary>
	/// Requires at least 1000 jewels. Otherwise it shows error text 123 and returns before the
	/// stage is touched.
	/// </summary>
	void ClickPremiumRevival()
	{
		// 보유 금액과 요구 금액 체크.
		if(Main.st_UserData.m_JewelController.isEnoughValue(1000) == false)
		{
			string tErrorMsg = string.Format(ErrorList.GetErrorText(123));
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, tErrorMsg);
			return;			
		}
		
		// The flag (1 for premium, 0 for normal) is set before StageEnd, so the tower window
		// already holds the choice when the stage ends.
		Main.st_TestTowerWindow.m_isPremiumRevival 	= 1;
		
		StopCoroutine("SpawnTestTowerEnemy");

		Main.st_BattleManager.StageEnd();
		Main.st_Stage.SetState(GAMEROOMSTATE.SHOWLEVELUP);
		
		CloseWindow();

	}
	
	void ClickNormalRevival()
	{
		Main.st_TestTowerWindow.m_isPremiumRevival 	= 0;
		
		StopCoroutine("SpawnTestTowerEnemy");
		
		Main.st_BattleManager.StageEnd();
		Main.st_Stage.SetState(GAMEROOMSTATE.SHOWLEVELUP);
		
		CloseWindow();
	}
		
	public void OpenWindow()
	{
		UpdateWindow();
		
		m_pRootObject.SetActive(true);
		
		m_isVisible = true;
	}
	
	public void CloseWindow()
	{
		m_pRootObject.SetActive(false);
		
		m_isVisible = false;
	}
	
	public void UpdateWindow()
	{
		// With no current table, the labels keep their previous text.
		TestTowerTable pCurTST = Main.st_TestTowerWindow.m_CurTST;

		if(pCurTST != null)
		{
			// N0 prints whole numbers with group separators; for example, 12000 shows as 12,000 in
			// an English culture.
			m_NeedJewel_Premium.text = String.Format("{0:N0}", pCurTST.Revival_Required_Jewel);
			m_Revival_User_Gold.text = String.Format("{0:N0}", pCurTST.Revival_User_Gold);
			m_Revival_User_Jewel.text 	= String.Format("{0:N0}", pCurTST.Revival_User_Jewel);
			
			// The floor shown is SelfIndex + 1, so SelfIndex 4 shows floor 5.
			m_ReinCarnationInfo.text = String.Format("{0:N0}층 환생 보상 아이템", pCurTST.SelfIndex + 1);
		}

	}
	
	// Update is called once per frame
	void Update () 
{
	
	}	

}
