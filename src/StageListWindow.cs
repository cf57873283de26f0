/*
 * Lists the stages of one world map in ten slots, and the tenth also feeds a separate boss slot.
 * Left and right buttons step to the neighbouring map index. OpenWindow stores the map, fills the
 * slots and labels, and hides the world map's difficulty root; CloseWindow shows that root again.
 * Entering a stage checks raid tickets and the stage's own entry rule, opens it as a normal stage,
 * and closes both this window and the world map window.
 */
using UnityEngine;

using System;
using System.Linq;

public class StageListWindow : MonoBehaviour 
{
	NGUI_MyPanelManager m_MyPanel;
	public bool			m_isVisible					= false;

	bool m_isInitGUI 								= false;
	StageListSlot[] m_StageListSlot					= new StageListSlot[10];	
	WorldMapTable m_tWMT							= null;
	UILabel m_tMapNameLabel;
	UILabel m_tRecomandLabel;

	StageListSlot_Boss 			m_tStageListSlot_Boss	= new StageListSlot_Boss();
	
	GameObject					m_BossSlot;
	
	
	public void InitGUI()
	{
		if( m_isInitGUI == true )
			return;
		m_isInitGUI 			 = true;

		m_MyPanel 					= NGUI_IDManager.FindInID<NGUI_MyPanelManager>(9300);
		
		for( int i = 0; i < 10; i += 1 )
		{
			m_StageListSlot[i]				= NGUI_IDManager.FindInID<StageListSlot>(9310 + i);
		}
		
		NGUI_IDManager.SetButtonEvent(9303, gameObject, "CloseWindow");
		m_tMapNameLabel					= NGUI_IDManager.FindInID<UILabel>(9304);
		m_tRecomandLabel				= NGUI_IDManager.FindInID<UILabel>(9305);
		m_tStageListSlot_Boss			= NGUI_IDManager.FindInID<StageListSlot_Boss>(9306);
		m_BossSlot 						= NGUI_IDManager.FindInID<Transform>(9307).gameObject;
		
		
		NGUI_IDManager.SetButtonEvent(9308, gameObject, "ClickLeftBtn");
		NGUI_IDManager.SetButtonEvent(9309, gameObject, "ClickRightBtn");		
									   
	}
	
	void ClickLeftBtn()
	{
		// Stepping past either end does nothing when no table exists at that index.
		int tPrevMapIndex = m_tWMT.Index - 1;
		WorldMapTable pPrevMap = Main.st_GameTableManager.Find_WMT_Table(tPrevMapIndex);
		if(pPrevMap != null)
			OpenWindow(pPrevMap);
	}
	
	void ClickRightBtn()
	{
		int tNextMapIndex = m_tWMT.Index + 1;
		WorldMapTable pNextMap = Main.st_GameTableManager.Find_WMT_Table(tNextMapIndex);
		if(pNextMap != null)
			OpenWindow(pNextMap);
	}	
	
	public void OpenWindow(WorldMapTable tWMT = null)
	{	
		// Passing null reopens the last shown map. If no map has been stored yet, the call returns
		// without showing anything.
		if(tWMT != null)
		{
			m_tWMT			= tWMT;
		}

		if(m_tWMT == null)
			return;
		
		UpdateList();

		m_MyPanel.BringIn();
		
		m_isVisible = true;
		
		m_tMapNameLabel.text 		= String.Format("{0}", Main.st_Stage.GetNormalStageNameWMT(m_tWMT));
		m_tRecomandLabel.text 		= String.Format("Lv. {0}~{1}", m_tWMT.RecomandMin, m_tWMT.RecomandMax);
		
		Main.st_LobbyWindowManager.ShowGoldPanel(true);
		Main.st_WorldMapWindow.m_DiffRoot.SetActive(false);
		
		Main.st_OptionWindow.ShowTutorialTalk(TutorialType.STAGELIST ,false);
	}

	public void ClickEnterStage(StageStateTable pSST)
	{
		// The raid ticket check is skipped only when both elite flags are set.
		if(Main.st_Stage.m_isEliteDungeon && Main.st_Stage.m_isEliteNormalDungeon)
		{
		}else
		{
			if(Main.st_UserData.m_RaidTicketController.isEnoughValue(pSST.ReqRaidTicket) == false)
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(128));
				return;
			}
		}

		
		// Runs after the ticket check, so a ticket shortage is reported first and this check is
		// never reached.
		if(Main.st_Stage.CheckEnterStageEnable(pSST) == false)
			return;
			
		Main.st_Stage.m_StageType = StageType.Normal;
		Main.st_Stage.OpenStage(pSST);

		CloseWindow();
		
		// 팩션 인포 윈도우도 닫아준다.
		Main.st_WorldMapWindow.CloseWindow();
	}
	
	public void CloseWindow()
	{
		Main.st_LobbyWindowManager.ShowGoldPanel(false);
		Main.st_WorldMapWindow.SetResetFocus();
		
		m_MyPanel.Dismiss();
		m_isVisible = false;
		
		Main.st_WorldMapWindow.m_DiffRoot.SetActive(true);
	}	
	
	private float updateTime = 1000000000f;
	public void UpdateList()
	{
		if(m_tWMT == null)	return;
		int temp = 0;
		
		for(int i = 0 ; i < Main.st_GameTableManager.m_SST.Length ; i++)
		{
			StageStateTable pSST 	= Main.st_GameTableManager.m_SST[i];
			if(pSST == null) continue;
			// A stage belongs to the map whose index equals its own index divided by 10; for
			// example, stage 123 belongs to map 12. Matching stages fill the slots in table order.
			int tWorldMapIndex		= pSST.Index / 10;
		
			if(tWorldMapIndex != m_tWMT.Index)	continue;
			
			m_StageListSlot[temp].SetData(pSST, m_tWMT);
			
			// 보스 버튼이라 별도처리.
			if(temp == 9)
			{
				// The boss slot stays hidden until the player reaches the stage before it. With
				// SelectStage 120, stage 121 passes this test and stage 122 does not; even then,
				// the slot shows only in elite normal dungeon mode.
				if(pSST.Index > Main.st_UserData.m_UserInfo.SelectStage + 1)
				{
					m_BossSlot.SetActive(false);
				}else
				{
					m_tStageListSlot_Boss.SetData(pSST, m_tWMT);
					
					if(Main.st_Stage.m_isEliteNormalDungeon)
					{
						m_BossSlot.SetActive(true);
					}else
					{
						m_BossSlot.SetActive(false);
					}
				}
			}
			
			
			// Slots after the last matching stage keep whatever data they were given before.
			temp = temp + 1;

			if(temp == 10)
				break;
		}
	}
}
