/*
 * Shows the result panel after a daily dungeon run. InitGUI binds the widgets by numeric NGUI id
 * once. RES_DayDungeonClear parses the server's clear reply, updates gold, the daily dungeon count
 * and summon stone stats, and rewrites reward entries 2 and 3 of the current stage table. It then
 * either opens a card for a promoted hero or calls OpenWindow. OpenWindow fills gold, exp and
 * reward slots, plays a win or fail sound and starts the auto-repeat progress tween; when that
 * tween ends while the panel is still visible, the auto toggles choose retry or next stage.
 */
using UnityEngine;

public class DayDungeonResultWindow : MonoBehaviour
{
	/// <summary>
	/// Guards InitGUI so the widget lookups and button bindings run only once.
	/// </summary>
	private bool m_isInit;
	/// <summary>
	/// Cleared by CloseWindow; ProgressAuto's completion handler checks it so auto retry or next
	/// stage does not fire after the panel was closed.
	/// </summary>
	public bool m_isVisible;
	
	NGUI_MyPanelManager m_myPanel;
	GameObject m_objStageClear;
	GameObject m_objStageFail;
	UILabel m_labelGold;
	UILabel m_labelExp;
	UILabel m_labelExpAccumulated;
	/// <summary>
	/// Result code copied from the start info in OpenWindow; under the slot 1 auto toggle, 0 leads
	/// to a retry and any other value to the next stage.
	/// </summary>
	int m_ret;

	InGameCharStat[] m_charStats = new InGameCharStat[5];
	ItemSlot[] m_slot = new ItemSlot[4];

	SummonStoneSlot m_summonStone;
	UISprite m_summonStoneGrade;
	
	public void InitGUI()
	{
		if (m_isInit)
			return;
		
		m_isInit = true;
		
		m_myPanel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(9000);
		m_objStageClear = NGUI_IDManager.FindInID<Transform>(9001).gameObject;
		m_objStageFail = NGUI_IDManager.FindInID<Transform>(9002).gameObject;

		// Slot i is bound to id 9020 + i, so the slots take ids 9020 to 9023 and the gold label
		// follows at 9024.
		for (int i = 0; i < 4; i++)
		{
			m_slot[i] = NGUI_IDManager.FindInID<ItemSlot>(9020 + i);
		}

		m_labelGold = NGUI_IDManager.FindInID<UILabel>(9024);
		m_labelExp = NGUI_IDManager.FindInID<UILabel>(9015);
		m_labelExpAccumulated = NGUI_IDManager.FindInID<UILabel>(9098);

		for (int i = 0; i < 4; i++)
		{
			m_charStats[i] = NGUI_IDManager.FindInID<InGameCharStat>(9010 + i);
		}

		NGUI_IDManager.SetButtonEvent(9030, this.gameObject, "ClickRetryBtn");
		NGUI_IDManager.SetButtonEvent(9031, this.gameObject, "ClickStageListBtn");
		NGUI_IDManager.SetButtonEvent(9036, this.gameObject, "ClickLobbyBtn");

		m_summonStone = NGUI_IDManager.FindInID<SummonStoneSlot>(9034);
		m_summonStoneGrade = NGUI_IDManager.FindInID<UISprite>(9035);
	}

	public void LinkStateWindow(Heron hero, int index)
	{
		m_charStats[index].Init(hero, InGameCharStatOpenType.ResultWindow);
	}

	void ClickStageListBtn()
	{
		CloseWindow();

		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
		Main.st_WorldMapWindow.OpenWindow();
		Main.st_StageListWindow.OpenWindow(null);
	}
	
	void ClickLobbyBtn()
	{
		CloseWindow();
		
		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
	}

	void ClickRetryBtn()
	{
		// The entry check runs before CloseWindow, so when it fails the panel stays open and the
		// stage state is not changed.
		if( !Main.st_Stage.CheckEnterStageEnable(Main.st_Stage.GetCurStageTable()) )
			return;
		
		CloseWindow();
		
		Main.st_Stage.SetState(GAMEROOMSTATE.READY);
	}
	
	void ClickNextStageBtn()
	{
		// When no next stage is found the table is null, so no stage is entered, but the window
		// still closes if the entry check passes.
		StageStateTable table = Main.st_Stage.FindNextStage();
		
		if( !Main.st_Stage.CheckEnterStageEnable(table) )
			return;
		
		if( table != null )
			Main.st_StageListWindow.ClickEnterStage(table);
		
		CloseWindow();
	}
	
	/// <summary>
	/// szData holds records split by '&amp;', with fields split by '`'; the loop stops at Length -
	/// 1, so the last segment is never read, e.g. "r`500`3`x`s`0&amp;" yields one processed record.
	/// Fields used: 1 gold, 2 daily dungeon count, 4 summon stone stats, 5 promotion flag, 6 to 9
	/// the new character's unique index, char index, level and grade. Any result other than "1"
	/// only shows a message with the code, and szResult is returned unchanged.
	/// </summary>
	public string RES_DayDungeonClear(string szResult,string szData)
	{
		switch(szResult) 
		{		
		case "1":
			{
				string[] words1 = szData.Split('&');
				string[][] words2 = new string[words1.Length][];
				
				for(int i = 0; i < words1.Length; i++)
				{
					words2[i] = words1[i].Split('`');
				}
				
				
				for(int i = 0; i < words2.Length -1; i++)
				{
					long gold = long.Parse(words2[i][1]);
					Main.st_UserData.m_GoldController.SetValue(gold);
					Main.st_UserData.m_UserInfo.DayDungeonCount = int.Parse(words2[i][2]);
					
					string szStat = words2[i][4];
					Main.st_UserData.m_SummonStoneManager.LoadStatString(szStat);
					
					ServerStageStartInfo ssi = Main.st_BattleManager.GetClientStageStartInfo();
					
					//소환석 
					StageStateTable cst = Main.st_Stage.GetCurStageTable();
					// Reward entry 2 comes from the stage level: level 35 gives 3 + 88 = 91, while
					// level 100 gives 98, which the cap below lowers to 97.
					cst.RewardItems[2] = Main.st_Stage.GetCurStageTable().Level / 10 + 88;
					
					if(cst.RewardItems[2] >= 97)	// 일일 던전이 특이해서.. 짤라줌 ㅡㅡ
						cst.RewardItems[2] = 97;
					
					
					// Stage indices 560 to 699 inclusive get item 108 in entry 3; all others get
					// -1.
					if ((Main.st_Stage.GetCurStageTable().StageIndex >= 560) && (Main.st_Stage.GetCurStageTable().StageIndex <= 699))
					{
						cst.RewardItems[3] = 108;
					}
					else
					{
						cst.RewardItems[3] = -1;
					}
					
					//아이템 슬롯 확인
	
					for (int j = 0; j < cst.RewardItems.Length; j++)
					{
						MaterialItemTable mit = Main.st_GameTableManager.Find_MIT_Table(cst.RewardItems[j]);						
						
						// Each reward entry j is shown in slot j and added to the making window
						// with the count at the same index in ItemCounts.
						m_slot[j].SetData(mit, ItemSlotOpenType.StageResult, ssi.ItemCounts[j]);
						
						Main.st_MakingWindow.AddMaterialItem(cst.RewardItems[j], ssi.ItemCounts[j]);

					}
					
					// 히어로 승급
					int iTemp = int.Parse(words2[i][5]);
					// A flag of 1 adds the promoted hero to the inventory and opens its card in
					// place of the result panel.
					if(iTemp == 1)
					{
						CharInvenData cid = new CharInvenData();
						cid.UniqueIndex = int.Parse(words2[i][6]);
						cid.CharIndex = int.Parse(words2[i][7]);
						cid.Level = int.Parse(words2[i][8]);
						cid.Grade = int.Parse(words2[i][9]);												
						Main.st_CharacterManager.AddInvenChar(cid);
						
						Main.st_CharCardWindow.OpenWindow(cid, true, true);
					}
					else
					{
						OpenWindow();
					}
				}
				
				Main.st_SFXManager.ActiveBGM(false);
			}			
			break;
		default:
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "RES_DayDungeonClear "+ szResult);
			break;		
		}
		return szResult;
	}

	public void OpenWindow()
	{
						
		m_isVisible = true;

		m_myPanel.BringIn();
		
		Main.st_LobbyWindowManager.ShowGoldPanel(true);

		ServerStageStartInfo ssi = Main.st_BattleManager.GetClientStageStartInfo();
		// On a win, gold and exp are copied from m_ServerStageStartInfo into the client info
		// before they are shown or granted.
		if(ssi.Result == 1)
		{
		 	ssi.Gold = Main.st_BattleManager.m_ServerStageStartInfo.Gold;
			ssi.Exp = Main.st_BattleManager.m_ServerStageStartInfo.Exp;
		}
		
		Main.st_CharacterManager.AddExpCurSelectedChars((int)ssi.Exp);
		Main.st_INNWindowManager.UpdateCharSlot();
		
		StageStateTable cst1 = Main.st_Stage.GetCurStageTable();
		for( int i = 0; i < cst1.RewardItems.Length; i++ )
		{
			MaterialItemTable mit = Main.st_GameTableManager.Find_MIT_Table(cst1.RewardItems[i]);
			m_slot[i].SetData(mit, ItemSlotOpenType.StageResult, ssi.ItemCounts[i]);
		}
		
		Main.st_MaterialItemManager.UpdateTotalMITCnt();
						
		m_labelGold.text = string.Format("{0:N0}", ssi.Gold);
		// Both exp labels show the stage table's Exp, not the exp granted through ssi.Exp.
		m_labelExp.text = string.Format("{0}",cst1.Exp);
		m_labelExpAccumulated.text =  string.Format("{0}",cst1.Exp);	//누적경험치.
		
		m_ret = (int)ssi.Result;
		if (ssi.Result == 1)
		{
			Main.st_SFXManager.PlaySound("victory_2", false);
			
			m_objStageClear.SetActive(true);
			m_objStageFail.SetActive(false);
		}
		else
		{
			Main.st_SFXManager.PlaySound("stagefail_2", false);
			
			m_objStageClear.SetActive(false);
			m_objStageFail.SetActive(true);
		}
		
		// Char Exp
		for(int i = 0;i < 4; i++)
		{
			if(m_charStats[i] != null)
				m_charStats[i].ShowGetExp((int)ssi.Exp);
		}

		// A zero delay still runs ProgressAuto through LeanTween rather than inline, after the
		// progress bars below are reset to 0.
		LeanTween.delayedCall(gameObject, 0.0f, ProgressAuto);

		//표시 초기화 
		Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoRepeatProgress.value = 0.0f;
		Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoRepeatProgress.value = 0.0f;

		// 소환석 설정 
		int gradeNo = ((Main.st_Stage.GetCurStageTable().Level / 10) ) ;
		if(gradeNo >= 4)
			gradeNo = 4;
		
		SummonStoneTable table = Main.st_GameTableManager.Find_SUT_Table(gradeNo);
		m_summonStone.SetData(table, 1);
		
		int iImageRewardNo = ((Main.st_Stage.GetCurStageTable().Level / 10) + 1) ;
		if(iImageRewardNo >= 7)
			iImageRewardNo = 7;
		
		m_summonStoneGrade.spriteName = string.Format("box_{0}grade",iImageRewardNo);
	}

	void ProgressAuto()
	{
		// The bar fills from 0 to 1 over 1.5 seconds with easeInSine; when both auto toggles are
		// on, only slot 1's bar moves.
		LeanTween.value (gameObject, 0f, 1f, 1.5f).setOnUpdate ((float val) =>
		{
			if( Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoToggle.value )
				Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoRepeatProgress.value = val;
			else if( Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoToggle.value )
				Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoRepeatProgress.value = val;
		}).setEase(LeanTweenType.easeInSine).setOnComplete(()=>
		{
			if( m_isVisible )
			{
				// Slot 1 retries after a failure and goes to the next stage otherwise; slot 0 only
				// ever retries.
				if( Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoToggle.value )
				{
					if( m_ret == 0 )
						ClickRetryBtn();
					else
						ClickNextStageBtn();
				}
				else if( Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoToggle.value )
				{
					ClickRetryBtn();
				}
			}
		});
	}
	
	public void CloseWindow()
	{
		m_isVisible = false;				
		
		m_myPanel.Dismiss();
	}
	
}
