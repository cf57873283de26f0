/*
 * Shows the result of a finished stage and decides what happens next. RES_StageClear applies the
 * server's stage-clear reply to user data and reward slots, then opens either this window or a
 * new-character card. OpenWindow lays out the clear or fail content from the battle manager's
 * stage info and schedules ProgressAuto. ProgressAuto fills a three-second progress bar, and if an
 * auto-repeat toggle is on, it retries or moves on through the same handlers the buttons use.
 * InitGUI must run before any of these, since every widget reference is looked up there by numeric
 * id.
 */
using System;

using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;

public class StageResultWindow : MonoBehaviour
{
	/// <summary>
	/// There are five entries, but InitGUI fills only 0–3, so index 4 stays null; OpenWindow
	/// null-checks each profile for that reason.
	/// </summary>
	private InGameCharStat[] m_CharProfile = new InGameCharStat[5];
	/// <summary>
	/// Used in parallel with the stage table's itemcode array and the stage info's itemCnts, so
	/// slot i shows item code i with count i.
	/// </summary>
	private ItemSlot[] m_ItemSlot = new ItemSlot[4];
	private bool m_guiInit;
	public bool m_isVisible;
	private NGUI_MyPanelManager m_ParentManager;
	private GameObject m_clearCont;
	private GameObject m_failCont;
	private UILabel m_StageTitleLabel;
	private UILabel m_StageTitleLabel2;
	private UILabel m_gold;
	private UIButton m_NextBtn;
	private GameObject m_AttachRoot;
	private SummonStoneSlot m_StonSlot;
	private UISprite m_Star;
	public GameObject m_CardGameRootObj;
	public GameObject m_ExitGameRootObj;
	public GameObject m_RetryBtnObj;
	public GameObject m_NextBtnObj;
	public GameObject m_AutoCheckBoxRoot;
	public GameObject m_RewardBox;
	
	public void InitGUI()
	{
		if (this.m_guiInit)
		{
			return;
		}
		this.m_guiInit = true;
		this.m_ParentManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(2000);
		this.m_clearCont = NGUI_IDManager.FindInID<Transform>(2001).gameObject;
		this.m_failCont = NGUI_IDManager.FindInID<Transform>(2002).gameObject;
		for (int i = 0; i < 4; i++)
		{
			this.m_ItemSlot[i] = NGUI_IDManager.FindInID<ItemSlot>(2020 + i);
		}
		this.m_gold = NGUI_IDManager.FindInID<UILabel>(2024);
		this.m_StageTitleLabel = NGUI_IDManager.FindInID<UILabel>(2015);
		this.m_StageTitleLabel2 = NGUI_IDManager.FindInID<UILabel>(2098);
		for (int j = 0; j < 4; j++)
		{
			this.m_CharProfile[j] = NGUI_IDManager.FindInID<InGameCharStat>(2010 + j);
		}
		this.m_RetryBtnObj = NGUI_IDManager.FindInID<Transform>(2030).gameObject;
		this.m_NextBtnObj = NGUI_IDManager.FindInID<Transform>(2032).gameObject;
		NGUI_IDManager.SetButtonEvent(2030, base.gameObject, "ClickRetryBtn");
		NGUI_IDManager.SetButtonEvent(2031, base.gameObject, "ClickStageListBtn");
		NGUI_IDManager.SetButtonEvent(2032, base.gameObject, "ClickNextStageBtn");
		NGUI_IDManager.SetButtonEvent(2036, base.gameObject, "ClickLobbyBtn");
		this.m_NextBtn = NGUI_IDManager.FindInID<UIButton>(2032);
		this.m_AttachRoot = NGUI_IDManager.FindInID<Transform>(2033).gameObject;
		this.m_StonSlot = NGUI_IDManager.FindInID<SummonStoneSlot>(2034);
		this.m_Star = NGUI_IDManager.FindInID<UISprite>(2035);
		this.m_CardGameRootObj = NGUI_IDManager.FindInID<Transform>(2080).gameObject;
		NGUI_IDManager.SetButtonEvent(2081, base.gameObject, "StartCardGame");
		this.m_ExitGameRootObj = NGUI_IDManager.FindInID<Transform>(2082).gameObject;
		NGUI_IDManager.SetButtonEvent(2082, base.gameObject, "ExitGame");
		this.m_AutoCheckBoxRoot = NGUI_IDManager.FindInID<Transform>(2083).gameObject;
		this.m_RewardBox = NGUI_IDManager.FindInID<Transform>(2084).gameObject;
	}
	
	
	public void ShowAutoCheckBox(bool active)
	{
		this.m_AutoCheckBoxRoot.SetActive(active);
	}
	
	
	private void ExitGame()
	{
		this.CloseWindow();
		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
	}
	
	
	private void StartCardGame()
	{
		Main.st_CardGameWindow.OpenWindow();
	}
	
	
	/// <summary>
	/// startIdx must be 0–3, the profiles that InitGUI found.
	/// </summary>
	public void LinkStateWindow(Heron u_heron, int startIdx)
	{
		this.m_CharProfile[startIdx].Init(u_heron, InGameCharStatOpenType.ResultWindow);
	}
	
	
	private void ClickStageListBtn()
	{
		this.CloseWindow();
		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
		Main.st_WorldMapWindow.OpenWindow();
		Main.st_StageListWindow.OpenWindow(null);
	}
	
	
	private void ClickLobbyBtn()
	{
		this.CloseWindow();
		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
	}
	
	
	private void ClickRetryBtn()
	{
		// Elite dungeons are limited by the world map's dayAccCount: at 10, a message is shown and
		// the window stays open. RES_StageClear raises that count on an elite finish. Normal
		// stages go through CheckEnterStageEnable instead.
		if (Main.st_Stage.m_isEliteDungeon)
		{
			WorldMapTable u_WMT = Main.st_GameTableManager.Find_WMT_Table(Main.st_Stage.GetCurStageTable().WORLD_MAP_ID);
			if (u_WMT.dayAccCount >= 10)
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, " 하루 10회 제한입니다.");
				return;
			}
		}
		else if (!Main.st_Stage.CheckEnterStageEnable(Main.st_Stage.GetCurStageTable()))
		{
			return;
		}
		this.CloseWindow();
		Main.st_Stage.SetState(GAMEROOMSTATE.READY);
	}
	
	
	private void ClickNextStageBtn()
	{
		// The elite flag is cleared first, so FindNextStage and the entry check run in normal mode
		// even after an elite run.
		Main.st_Stage.SetEliteDungeon(false);
		StageStateTable u_next_stage_table = Main.st_Stage.FindNextStage();
		if (!Main.st_Stage.CheckEnterStageEnable(u_next_stage_table))
		{
			return;
		}
		// The window closes whenever the entry check passes, even when there is no next stage to
		// enter.
		if (u_next_stage_table != null)
		{
			Main.st_StageListWindow.ClickEnterStage(u_next_stage_table);
		}
		this.CloseWindow();
	}
	
	
	public string RES_StageClear(string url, string data)
	{
		// A url of "1" marks success. Any other value is shown to the player and returned as is,
		// without touching user data.
		if (url != "1")
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "RES_StageClear " + url);
			return url;
		}
		// data holds records split by '&', and each record is split by '`' into fields; field 0 is
		// never read.
		string[] token = data.Split(new char[] { '&' });
		string[][] token_secondary = new string[token.Length][];
		for (int k = 0; k < token.Length; k++)
		{
			token_secondary[k] = token[k].Split(new char[] { '`' });
		}
	    // The last record is skipped. For data "r1&", the split gives "r1" and an empty string, so
	    // only r1 is applied; data with no '&' applies nothing.
	    for (int idx = 0; idx < token_secondary.Length - 1; idx++)
		{
			// Fields 1–3 are gold, a temporary step and the cleared step. The cleared step goes to
			// eliteNormalHighStep in elite-normal mode, to m_ClearStepNum otherwise, and to
			// lastClearStepNum in both cases.
			long gold = long.Parse(token_secondary[idx][1]);
			Main.st_UserData.m_GoldController.SetValue(gold);
			Main.st_UserData.m_UserInfo.tempClearStepNum = int.Parse(token_secondary[idx][2]);
			if (Main.st_Stage.m_isEliteNormalDungeon)
			{
				Main.st_UserData.m_UserInfo.eliteNormalHighStep = int.Parse(token_secondary[idx][3]);
			}
			else
			{
				Main.st_UserData.m_UserInfo.m_ClearStepNum = int.Parse(token_secondary[idx][3]);
			}
			Main.st_UserData.m_UserInfo.lastClearStepNum = int.Parse(token_secondary[idx][3]);
			// The stage list of the mode played opens up to the new step.
			Main.st_UserData.m_UserInfo.userChapter = Main.st_UserData.m_UserInfo.lastClearStepNum;
			string data2 = token_secondary[idx][4];
			Main.st_UserData.m_SummonStoneManager.LoadStatString(data2);
			ServerStageStartInfo _info = Main.st_BattleManager.GetClientStageStartInfo();
			StageStateTable stageTable = Main.st_Stage.GetCurStageTable();
			// The reward codes are rewritten in the shared stage table, so OpenWindow later shows
			// the same codes. Slot 2 is STAGE/10 + 88, capped at 97: STAGE 35 gives 91, and STAGE
			// 120 gives 100, which becomes 97.
			stageTable.itemcode[2] = Main.st_Stage.GetCurStageTable().STAGE / 10 + 88;
			if (stageTable.itemcode[2] >= 97)
			{
				stageTable.itemcode[2] = 97;
			}
			// Slot 3 holds item 108 only for World 560 through 699, and -1 otherwise.
			if (Main.st_Stage.GetCurStageTable().World >= 560 && Main.st_Stage.GetCurStageTable().World <= 699)
			{
				stageTable.itemcode[3] = 108;
			}
			else
			{
				stageTable.itemcode[3] = -1;
			}
			for (int i = 0; i < stageTable.itemcode.Length; i++)
			{
				MaterialItemTable resultTable = Main.st_GameTableManager.Find_MIT_Table(stageTable.itemcode[i]);
				this.m_ItemSlot[i].SetData(resultTable, ItemSlotOpenType.StageResult, _info.itemCnts[i]);
				// Each code, with its count from the client stage info, is also passed to the
				// making window.
				Main.st_MakingWindow.AddMaterialItem(stageTable.itemcode[i], _info.itemCnts[i]);
			}
			int bNewCharOpen = int.Parse(token_secondary[idx][5]);
			int newOpenHero = int.Parse(token_secondary[idx][6]);
			// Field 6 is a new hero's master index, or -1 for none. For a hero, fields 7–9 give
			// grade, level and exp, the character joins the inventory, and a card window set to
			// close after 3 seconds opens instead of this window.
			if (newOpenHero != -1)
			{
				CharInvenData newChar = new CharInvenData();
				newChar.masterIdx = (ObscuredInt)int.Parse(token_secondary[idx][6]);
				newChar.grade = (ObscuredInt)int.Parse(token_secondary[idx][7]);
				newChar.level = (ObscuredInt)int.Parse(token_secondary[idx][8]);
				newChar.exp = (ObscuredInt)int.Parse(token_secondary[idx][9]);
				Main.st_CharacterManager.AddInvenChar(newChar);
				Main.st_CharCardWindow.OpenWindow(newChar, true, true);
				Main.st_CharCardWindow.m_ResultOpen = true;
				Main.st_CharCardWindow.fCloseTime = 3f;
			}
			else
			{
				this.OpenWindow();
			}
			int CardGame = int.Parse(token_secondary[idx][10]);
			// A card game value of 5 shows the card game entry; any other value shows the exit
			// button.
			if (CardGame == 5)
			{
				this.m_CardGameRootObj.SetActive(true);
				this.m_ExitGameRootObj.SetActive(false);
			}
			else
			{
				this.m_CardGameRootObj.SetActive(false);
				this.m_ExitGameRootObj.SetActive(true);
			}
			int _slotnum = int.Parse(token_secondary[idx][11]);
			// Field 11, if it is not -1, is a character table id: its land is raised by one and
			// its card opens. An id with no table entry does nothing.
			if (_slotnum != -1)
			{
				CharTable u_hero = Main.st_GameTableManager.Find_CHT_Table(_slotnum);
				if (u_hero != null)
				{
					u_hero.land += 1;
					Main.st_CharCard.OpenWindow(_slotnum);
				}
			}
			int nEliteFinish = int.Parse(token_secondary[idx][12]);
			// Field 12 equal to 1 in an elite dungeon adds one to the world map's daily count that
			// ClickRetryBtn checks.
			if (Main.st_Stage.m_isEliteDungeon && nEliteFinish == 1)
			{
				WorldMapTable u_WMT = Main.st_GameTableManager.Find_WMT_Table(stageTable.WORLD_MAP_ID);
				if (u_WMT != null)
				{
					u_WMT.dayAccCount += 1;
				}
			}
			Main.st_StageListWindow.UpdateList();
		}
		// Runs once, after all records have been applied.
		this.StageClearDeckSetting();
		Main.st_SFXManager.ActiveBGM(false);
		return url;
	}
	
	
	private void StageClearDeckSetting()
	{
		// Each deck takes four consecutive entries in m_CurDeckCharUniqueIndex20, and this stage's
		// deck is 40 + WORLD_MAP_ID. For example, WORLD_MAP_ID 3 gives deck 43 and entries
		// 172–175.
		int u_dIdx = 40 + Main.st_Stage.GetCurStageTable().WORLD_MAP_ID;
		int u_SchIdx = u_dIdx * 4;
		bool u_SelectedCheck = false;
		for (int i = 0; i < 4; i++)
		{
			if ((int)Main.st_CharacterManager.m_CurDeckCharUniqueIndex20[u_SchIdx + i] != -1)
			{
				u_SelectedCheck = true;
			}
		}
		// Only when all four entries are -1 does that deck become the selected one, and a
		// REQ_ChangeSelectedChar coroutine is started.
		if (!u_SelectedCheck)
		{
			Main.st_CharacterManager.m_CurSelectedDeckIndex = u_dIdx;
			base.StartCoroutine(Main.st_DeckWindowManager.REQ_ChangeSelectedChar());
			print("클리어 하였으나 덱이 비어서 현재의 덱으로 저장하였다.");
		}
	}
	
	
	public void OpenWindow()
	{
		this.m_isVisible = true;
		this.m_ParentManager.BringIn();
		Main.st_LobbyWindowManager.ShowGoldPanel(true);
		ServerStageStartInfo _info = Main.st_BattleManager.GetClientStageStartInfo();
		// A gameResult of 1 is a clear. Only then are gold and exp copied from the server's stage
		// info into the client's.
		if ((int)_info.gameResult == 1)
		{
			_info.gold = Main.st_BattleManager.m_ServerStageStartInfo.gold;
			_info.myExp = Main.st_BattleManager.m_ServerStageStartInfo.myExp;
		}
		// Exp is added for clear and fail alike.
		Main.st_CharacterManager.AddExpCurSelectedChars((int)_info.myExp);
		Main.st_INNWindowManager.UpdateCharSlot();
		StageStateTable st = Main.st_Stage.GetCurStageTable();
		for (int i = 0; i < st.itemcode.Length; i++)
		{
			MaterialItemTable resultTable = Main.st_GameTableManager.Find_MIT_Table(st.itemcode[i]);
			this.m_ItemSlot[i].SetData(resultTable, ItemSlotOpenType.StageResult, _info.itemCnts[i]);
		}
		Main.st_MaterialItemManager.UpdateTotalMITCnt();
		this.m_gold.text = string.Format("{0:N0}", _info.gold);
		this.m_StageTitleLabel.text = string.Format("{0}", Main.st_Stage.GetNormalStageName(st));
		this.m_StageTitleLabel2.text = string.Format("{0}", Main.st_Stage.GetNormalStageName(st));
		// Stored for ProgressAuto, which retries on 0 and goes to the next stage on any other
		// value.
		this.ClearWinKind = (int)_info.gameResult;
		this.m_AttachRoot.gameObject.SetActive(false);
		if ((int)_info.gameResult == 1)
		{
			Main.st_SFXManager.PlaySound("victory_2", false, 1f);
			this.m_clearCont.SetActive(true);
			this.m_failCont.SetActive(false);
			if (Main.st_Stage.FindNextStage() != null)
			{
				this.m_NextBtn.isEnabled = true;
			}
			else
			{
				this.m_NextBtn.isEnabled = false;
			}
			// The attach root, hidden above, appears only on a clear whose rewardIdx equals the
			// last cleared step.
			if ((int)_info.rewardIdx == Main.st_UserData.m_UserInfo.lastClearStepNum)
			{
				this.m_AttachRoot.gameObject.SetActive(true);
			}
		}
		else
		{
			Main.st_SFXManager.PlaySound("stagefail_2", false, 1f);
			this.m_clearCont.SetActive(false);
			this.m_failCont.SetActive(true);
			this.m_NextBtn.isEnabled = false;
		}
		for (int i = 0; i < 4; i++)
		{
			if (this.m_CharProfile[i] != null)
			{
				this.m_CharProfile[i].ShowGetExp((int)_info.myExp);
			}
		}
		CommonFuctions.ActiveSubBtnState(this.m_NextBtn);
		// With zero delay, ProgressAuto starts from LeanTween's update rather than here, after the
		// progress bars below have been reset.
		LeanTween.delayedCall(base.gameObject, 0f, new Action(this.ProgressAuto));
		Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoRepeatProgress.value = 0f;
		Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoRepeatProgress.value = 0f;
		
		// The summon stone table index is STAGE/10 capped at 4: STAGE 25 gives 2, and STAGE 70
		// gives 4.
		int _FindIdx = Main.st_Stage.GetCurStageTable().STAGE / 10;
		if (_FindIdx >= 4)
		{
			_FindIdx = 4;
		}
		SummonStoneTable u_table = Main.st_GameTableManager.Find_SUT_Table(_FindIdx);
		this.m_StonSlot.SetData(u_table, 1);
		
		// The box sprite grade is STAGE/10 + 1 capped at 7, so STAGE 25 gives "box_3grade".
		int _imageidx = Main.st_Stage.GetCurStageTable().STAGE / 10 + 1;
		if (_imageidx >= 7)
		{
			_imageidx = 7;
		}
		this.m_Star.spriteName = string.Format("box_{0}grade", _imageidx);
		// Elite dungeons never offer the next stage, which overrides the clear branch above.
		if (Main.st_Stage.m_isEliteDungeon)
		{
			this.m_NextBtn.isEnabled = false;
		}
	}
	
	
	private void ProgressAuto()
	{
		// Tweens from 0 to 1 over three seconds. When both toggles are on, the bar of slot 1 is
		// filled instead of slot 0.
		LTDescr descr1 = LeanTween.value(base.gameObject, 0f, 1f, 3f);
		descr1.setOnUpdate(new Action<float>(delegate(float val)
		{
			if (Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoToggle.value)
			{
				Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoRepeatProgress.value = val;
			}
			else if (Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoToggle.value)
			{
				Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoRepeatProgress.value = val;
			}
		})).setEase(LeanTweenType.easeInSine).setOnComplete(delegate()
		{
			// Nothing happens in an elite dungeon or once the window has been closed, for example
			// by a button pressed during the three seconds.
			if (!Main.st_Stage.m_isEliteDungeon && this.m_isVisible)
			{
				// Slot 1 moves forward, retrying on a fail and going to the next stage on a clear;
				// slot 0 always retries.
				if (Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoToggle.value)
				{
					if (this.ClearWinKind == 0)
					{
						this.ClickRetryBtn();
					}
					else
					{
						this.ClickNextStageBtn();
					}
				}
				else if (Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoToggle.value)
				{
					this.ClickRetryBtn();
				}
			}
		});
	}
	
	
	public void CloseWindow()
	{
		this.m_isVisible = false;
		this.m_ParentManager.Dismiss();
	}
	
	private int ClearWinKind;

	/// <summary>
	/// The first obtained-item slot, the one the battle fills with the slot 0 drop.
	/// </summary>
	public ItemSlot m_ResultObtainItemSlots { get { return this.m_ItemSlot[0]; } set { this.m_ItemSlot[0] = value; } }
}
