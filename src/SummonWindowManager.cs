/*
 * Runs the summon-stone screen: five slots show the stone table rows, and picking one slides a
 * marker to it and recomputes the costs. The start, instant and instant-all buttons check
 * character capacity (200 plus bySlotCount), stone count and gold before calling the summon
 * manager. A successful instant summon sets m_AutoOn, after which Update repeats the instant
 * summon once a second while the auto toggle stays checked. A failed check in either instant
 * summon unchecks the toggle, which ends the repeats. OpenWindow also opens the separate summoning
 * progress window, and CloseWindow closes it.
 */
using UnityEngine;
using System.Collections;

public class SummonWindowManager : MonoBehaviour
{
	public bool m_isVisible;
	NGUI_MyPanelManager mMyPanel;
	
	public bool m_AutoOn = false;
	
	SummonStoneSlot[] m_SS = new SummonStoneSlot[5];
	bool mEvented = false;
	GameObject mpMoveObj;
	public UIButton m_StartSummonBtn;
	UIButton mpSummonStartInstantBtn;
	
	
	//소환버튼
	UILabel mpNeedJewelLabel;
	/// <summary>
	/// Selected stone table row; null until UpdateWindow or ClickSummonStone sets it, so the click
	/// handlers depend on OpenWindow having run first.
	/// </summary>
	SummonStoneTable mpSelectedSUT;
	
	int mSUCost;
	int mInstantCost;
	
	//즉시소환
	SummonStoneSlot mpInstantSS;
	
	//자동소환
	public UIToggle m_AutoSummonToggle;
	UIButton m_InstantSummonAllBtn;
	UILabel mpAllInstantNeedCost;
	SummonStoneSlot mpAllInstantSS;
	/// <summary>
	/// Countdown in seconds between automatic instant summons, advanced only while m_AutoOn is set.
	/// </summary>
	float msummonCheckTime = 1.0f;
	
	public void InitGUI()
	{
		mMyPanel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(9600);
		
		//소환석 5개
		for(int i = 0; i < m_SS.Length; i++)
			m_SS[i] = NGUI_IDManager.FindInID<SummonStoneSlot>((int)UI_OBJ_LIST.SUMMON_STONE_SLOT + i);
		
		mpMoveObj = NGUI_IDManager.FindInID<Transform>((int)UI_OBJ_LIST.SUMMON_MOVE_OBJECT).gameObject;
		
		//본창 닫기.
		m_StartSummonBtn = NGUI_IDManager.FindInID<UIButton>((int)UI_OBJ_LIST.BUTTON_START_SUMMON);
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.SUMMON_CLOSE_BUTTON, this.gameObject, "CloseWindow"); 
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.BUTTON_START_SUMMON, this.gameObject, "ClickStartSummon"); 
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.SUMMON_INSTANT_BUTTON, this.gameObject, "ClickStartInstantSummon"); 
		
		mpNeedJewelLabel = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.SUMMON_NEED_JEWEL_LABEL);
		
		mpSummonStartInstantBtn = NGUI_IDManager.FindInID<UIButton>((int)UI_OBJ_LIST.SUMMON_INSTANT_BUTTON);
		
		
		mpInstantSS = NGUI_IDManager.FindInID<SummonStoneSlot>((int)UI_OBJ_LIST.SUMMON_INSTANT_SUMMONSTONE);
		
		mpAllInstantNeedCost = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.SUMMON_INSTANT_ALL_COST_LABEL);
		mpAllInstantSS = NGUI_IDManager.FindInID<SummonStoneSlot>((int)UI_OBJ_LIST.SUMMON_INSTANT_ALL_SUMMONSTONE);
		
		
		m_AutoSummonToggle = NGUI_IDManager.FindInID<UIToggle>((int)UI_OBJ_LIST.SUMMON_AUTO_TOGGLE);
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.SUMMON_AUTO_TOGGLE, this.gameObject, "ClickAutoSummonToggle"); 
		
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.SUMMON_INSTANT_ALL, this.gameObject, "ClickStartInstantSummonAll"); 
		m_InstantSummonAllBtn = NGUI_IDManager.FindInID<UIButton>((int)UI_OBJ_LIST.SUMMON_INSTANT_ALL);
	}
	
	void ClickAutoSummonToggle()
	{
		// Any click on the auto toggle clears m_AutoOn, so repeats resume only after the next
		// successful instant summon.
		m_AutoOn = false;
	}
	
	void ClickEndSummon()
	{
		Main.st_SummonManager.Summon();
	}
	
	void ClickStartSummon()
	{
		// Character capacity is 200 plus the user's slot count; summoning is refused once the
		// inventory reaches it.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt tOpenCnt = 200 + Main.st_UserData.bySlotCount;
		if(Main.st_CharacterManager.m_CharInven.Count >= tOpenCnt)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText((int)ErrorType.The_number_of_acceptable_characters_exceeds_the_Max_value));
			return;
		}
		
		if(mpSelectedSUT.ms_StoneCnt <= 0)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,ErrorList.GetErrorText((int)ErrorType.The_scroll_is_not_enough));			
			return;
		}
		
		Main.st_SummonManager.StartSummon(mpSelectedSUT.ms_SummonLevel);
		// Summon levels are zero-based, so the logged level is one higher.
		Main.st_googleAnalytics.LogEvent("소환", "일반소환한 소환석레벨",(mpSelectedSUT.ms_SummonLevel+1).ToString());
		
	}
	
	void ClickStartInstantSummonAll()
	{
		
		// Here tOpenCnt is the number of empty character slots, not the capacity.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt tOpenCnt = (200 + Main.st_UserData.bySlotCount) -  Main.st_CharacterManager.m_CharInven.Count;
		if(tOpenCnt <= 0)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText((int)ErrorType.The_number_of_acceptable_characters_exceeds_the_Max_value));
			m_AutoSummonToggle.isChecked = false;
			return;
		}
		
		if(mpSelectedSUT.ms_StoneCnt <= 0)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,ErrorList.GetErrorText((int)ErrorType.The_scroll_is_not_enough));			
			m_AutoSummonToggle.isChecked = false;
			return;
		}
		
		//소환석 카운트가 남은 공석보다 모자랄경우
		if(mpSelectedSUT.ms_StoneCnt < tOpenCnt)
			tOpenCnt = mpSelectedSUT.ms_StoneCnt;
		
		// The gold check uses mInstantCost, which UpdateWindow prices for every empty slot even
		// when fewer stones cap the count below that.
		if(false== Main.st_UserData.m_GoldController.isEnoughValue( mInstantCost ) )
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
			m_AutoSummonToggle.isChecked = false;
			return;
		}
		
		m_AutoOn = false;
		Main.st_SummonManager.InstantSummonAll(mpSelectedSUT.ms_SummonLevel, tOpenCnt );
		
		
		
	}
	
	
	void ClickStartInstantSummon()
	{
		
		
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt tOpenCnt = 200 + Main.st_UserData.bySlotCount;
		if(Main.st_CharacterManager.m_CharInven.Count >= tOpenCnt)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText((int)ErrorType.The_number_of_acceptable_characters_exceeds_the_Max_value));
			m_AutoSummonToggle.isChecked = false;
			return;
		}
		
		if(mpSelectedSUT.ms_StoneCnt <= 0)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,ErrorList.GetErrorText((int)ErrorType.The_scroll_is_not_enough));			
			m_AutoSummonToggle.isChecked = false;
			return;
		}
		
		if(false== Main.st_UserData.m_GoldController.isEnoughValue(mSUCost) )
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
			m_AutoSummonToggle.isChecked = false;
			return;
		}
		
		// Setting m_AutoOn arms the Update loop that repeats this method while the toggle is
		// checked.
		m_AutoOn = true;
		Main.st_SummonManager.InstantSummon(mpSelectedSUT.ms_SummonLevel);
		Main.st_googleAnalytics.LogEvent("소환", "즉시 소환한 소환석 레벨",(mpSelectedSUT.ms_SummonLevel+1).ToString());
		
	}
	
	public void ClickSummonStone(SummonStoneSlot SSS)
	{
		mpSelectedSUT =  SSS.m_pSUT;
		Hashtable tMovehash = new Hashtable();		
		// The marker tweens to the slot's local y over 0.25 s with a quintic ease-out;
		// UpdateWindow then refreshes the slots and costs.
		float tPos = SSS.gameObject.transform.localPosition.y;
		tMovehash.Add("y", tPos);
		tMovehash.Add("easetype", iTween.EaseType.easeOutQuint);
		tMovehash.Add("time",0.25f);
		tMovehash.Add("islocal",true);
		tMovehash.Add("delay",0f);
		iTween.MoveTo(mpMoveObj, tMovehash);
		
		UpdateWindow();
	}
	
	public void OpenWindow()
	{
		
		// Auto summon always starts off when the window opens.
		m_AutoSummonToggle.isChecked = false;
		m_AutoOn = false;
		UpdateWindow();
		Main.st_googleAnalytics.LogScreen("Summon");
		
		Main.st_SummoningWindowManager.OpenWindow();
		m_isVisible = true;
		mMyPanel.BringIn();
		//뽑기설명중.
		Main.st_OptionWindow.ShowTutorialTalk(TutorialType.POTAL, false);
	}
	
	public void CloseWindow()
	{
		Main.st_SummoningWindowManager.CloseWindow();
		m_isVisible = false;
		mMyPanel.Dismiss();
	}
	
	
	public void UpdateWindow()
	{
		for(int i = 0; i < m_SS.Length; i++)
		{
			// Slot i shows table row i, so the table must hold at least five rows.
			SummonStoneTable tSUT = Main.st_GameTableManager.m_SUT[i];
			
			m_SS[i].SetData(tSUT, -1);
		}
		
		//최초에 1단계가 선택되도록.
		if(mpSelectedSUT == null)
			mpSelectedSUT = Main.st_GameTableManager.Find_SUT_Table(0);
		
		// Single summon cost is half the stone ratio plus one, truncated; e.g. ms_Ratio 10 gives
		// 6.
		mSUCost = (int)( (mpSelectedSUT.ms_Ratio/2) + 1.0f);
		mpNeedJewelLabel.text = string.Format("{0}" , mSUCost);
		
		//즉시소환.
		mpInstantSS.SetData(mpSelectedSUT,-1);
		
		
		//모두즉시소환.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt tOpenCnt = 200 + Main.st_UserData.bySlotCount;
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt tEmtyiSosulpyo = tOpenCnt -  Main.st_CharacterManager.m_CharInven.Count;
		
		// Instant-all cost is ten times that per-summon value times the empty slots; ratio 10 with
		// capacity 205 and 180 characters gives 60 * 25 = 1500.
		mInstantCost = (int) (((mpSelectedSUT.ms_Ratio/2) + 1.0f) * 10f) * (int)tEmtyiSosulpyo;
		mpAllInstantNeedCost.text = string.Format("{0:N0}", mInstantCost);
		mpAllInstantSS.SetData(mpSelectedSUT,-1);
		
		
		
		
	}
	
	void Update()
	{
		if(m_isVisible == false)
			return;
			
		
		if(m_AutoOn == true)
		{
			msummonCheckTime -= Time.deltaTime;
			// Fires once the countdown passes zero with the toggle checked, then waits another
			// second.
			if(msummonCheckTime < 0.0f && m_AutoSummonToggle.isChecked == true)
			{
				msummonCheckTime = 1.0f;
				ClickStartInstantSummon();
			}
		}
		
		
	}
	
	
}
