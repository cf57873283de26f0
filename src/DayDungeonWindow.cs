/*
 * Drives the day-dungeon panel and its two server exchanges. InitGUI binds widgets and buttons
 * once, and OpenWindow fills the description from the current week index before showing the panel.
 * EnterStage prepares the week's stage table, stores it in m_CurSST and opens the stage.
 * REQ_StartDayDungeon reads m_CurSST, so EnterStage must run first. RES_StartDayDungeon parses a
 * start reply into shared user and battle state, and REQ_DayDungeonClear reports the run's outcome
 * afterward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class DayDungeonWindow : MonoBehaviour
{
	public void InitGUI()
	{
		// Only the first call does the lookups and button bindings; every later call returns at
		// once.
		if (this.bTemp)
		{
			return;
		}
		this.bTemp = true;
		this.myPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(7000);
		this.pnl_description = NGUI_IDManager.FindInID<UILabel>(7001);
		this.sp_lock = NGUI_IDManager.FindInID<UISprite>(7003);
		// The handler is given by name as a string and must match the method name exactly, so
		// renaming a handler breaks its binding.
		NGUI_IDManager.SetButtonEvent(7005, base.gameObject, "ClickStartDayDungeon");
		NGUI_IDManager.SetButtonEvent(7002, base.gameObject, "CloseWindow");
	}

	/// <summary>
	/// Builds the stage table for the current week and hands it to the deck window together with
	/// the week's description. With curWeekIndex 2 it loads table 8002 and sets stageID to 1003.
	/// Unlike EnterStage, it leaves m_CurSST and infiniteType untouched.
	/// </summary>
	private void ClickStartDayDungeon()
	{
		StageStateTable stageStateTable = Main.st_GameTableManager.Find_SST_Table(8000 + Main.st_UserData.curWeekIndex);
		stageStateTable.stageID = 1001 + Main.st_UserData.curWeekIndex;
		stageStateTable.mapID = 102;
		stageStateTable.monsterLevel = 250;
		// The seven texts are indexed by curWeekIndex, so the index must lie in 0 to 6, or the
		// lookup below throws IndexOutOfRangeException.
		string[] array = new string[]
		{
			ErrorList.GetErrorText(278),
			ErrorList.GetErrorText(279),
			ErrorList.GetErrorText(280),
			ErrorList.GetErrorText(281),
			ErrorList.GetErrorText(282),
			ErrorList.GetErrorText(283),
			ErrorList.GetErrorText(284)
		};
		// Text 277 is used as a format string, and its {0} receives the week's entry.
		string pm_Description = string.Format(ErrorList.GetErrorText(277), array[Main.st_UserData.curWeekIndex]);
		Main.st_DeckWindowManager.OpenWindow(stageStateTable, pm_Description, StageType.DayDungeon, 0);
	}

	public void OpenWindow()
	{
		// The description is rebuilt before the panel comes in, so it matches the current
		// curWeekIndex when shown.
		this.UpdateWindow();
		this.myPanelManager.BringIn();
		this.m_isVisible = true;
	}

	public void CloseWindow()
	{
		this.myPanelManager.Dismiss();
		this.m_isVisible = false;
	}

	/// <summary>
	/// Uses the same seven-entry lookup as ClickStartDayDungeon, so a curWeekIndex outside 0 to 6
	/// throws here too.
	/// </summary>
	public void UpdateWindow()
	{
		string[] array = new string[]
		{
			ErrorList.GetErrorText(278),
			ErrorList.GetErrorText(279),
			ErrorList.GetErrorText(280),
			ErrorList.GetErrorText(281),
			ErrorList.GetErrorText(282),
			ErrorList.GetErrorText(283),
			ErrorList.GetErrorText(284)
		};
		this.pnl_description.text = string.Format(ErrorList.GetErrorText(277), array[Main.st_UserData.curWeekIndex]);
	}

	/// <summary>
	/// Stores the table in m_CurSST, which REQ_StartDayDungeon reads for StageIndex and
	/// MonsterLevel, and tags infiniteType. The stage type is set before OpenStage runs.
	/// </summary>
	public void EnterStage()
	{
		Main.st_Stage.m_StageType = StageType.DayDungeon;
		StageStateTable stageStateTable = Main.st_GameTableManager.Find_SST_Table(8000 + Main.st_UserData.curWeekIndex);
		this.m_CurSST = stageStateTable;
		stageStateTable.stageID = 1001 + Main.st_UserData.curWeekIndex;
		stageStateTable.mapID = 102;
		stageStateTable.monsterLevel = 250;
		stageStateTable.infiniteType = "DayDungeon";
		Main.st_Stage.OpenStage(stageStateTable);
	}

	/// <summary>
	/// Sends the start request only when no other request is in flight; otherwise it ends without
	/// doing anything. After a fixed 0.1 s pause it polls once per frame, adding up frame time, and
	/// gives up past 10 s. ReceivePacket runs in every case, but the reply is parsed only when
	/// there is no transport error and the time limit was not exceeded.
	/// </summary>
	public IEnumerator REQ_StartDayDungeon()
	{
		if (!Main.st_PHPServerLayer.isSending())
		{
			WWWForm form = new WWWForm();
			Dictionary<string, string> dicParam = new Dictionary<string, string>();
			dicParam.Add("select", "startdaydungeon");
			dicParam.Add("UserID", Main.st_UserData.m_UserInfo.userID);
			// m_CurSST must already have been set by EnterStage, or this line throws
			// NullReferenceException.
			dicParam.Add("StageIndex", this.m_CurSST.curServerStage.ToString());
			dicParam.Add("StageStartCnt", Main.st_UserData.m_UserInfo.stageStartCnt.ToString());
			int charAverageLevel = Main.st_CharacterManager.GetCharAverageLevel();
			dicParam.Add("MyLevel", charAverageLevel.ToString());
			dicParam.Add("MonsterLevel", this.m_CurSST.monsterLevel.ToString());
			dicParam.Add("iSelectedPetIndex", Main.st_UserData.m_selectedPetIndex.ToString());
			// All the parameters travel together as one encrypted form field named data.
			form.AddField("data", AES256.GetEncryptString(dicParam));
			Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
			Main.st_PHPServerLayer.SentPacket();
			// The 0.1 s pause is not added to timeCount, so the real limit is about 10.1 s plus
			// one frame.
			float timeCount = 0f;
			yield return new WaitForSeconds(0.1f);
			while (!Main.st_PHPServerLayer.www.isDone)
			{
				timeCount += Time.deltaTime;
				if (timeCount > 10f)
				{
					break;
				}
				yield return null;
			}
			Main.st_PHPServerLayer.ReceivePacket();
			print(timeCount);
			// A timeout break leaves timeCount above 10, so parsing is skipped even when error is
			// null.
			if (Main.st_PHPServerLayer.www.error == null && timeCount < 10f)
			{
				Main.st_PHPServerLayer.ParseDownloadData();
			}
		}
		yield break;
	}

	/// <summary>
	/// Acts on the server's status code and returns it unchanged. "0" queues a NorMessage box with
	/// empty text, "2" does nothing and "1" parses the payload. Any other code passes through
	/// untouched.
	/// </summary>
	public string RES_StartDayDungeon(string _protocol, string pm_sDD)
	{
		switch (_protocol)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "2":
			break;
		case "1":
		{
			// The payload is a list of records separated by '&', and each record's fields are
			// separated by '`'.
			string[] array = pm_sDD.Split(new char[]
			{
				'&'
			});
			string[][] array2 = new string[array.Length][];
			for (int i = 0; i < array.Length; i++)
			{
				array2[i] = array[i].Split(new char[]
				{
					'`'
				});
			}
			// The loop stops before the last segment, so "x&" yields two segments and only "x" is
			// read. Each record needs at least ten fields, since index 9 is read and index 0 is
			// skipped. A missing field or a non-numeric value throws.
			for (int i = 0; i < array2.Length - 1; i++)
			{
				Main.st_Stage.m_StageType = StageType.DayDungeon;
				Main.st_UserData.m_UserInfo.stageStartCnt = int.Parse(array2[i][1]);
				ServerStageStartInfo serverStageStartInfo = new ServerStageStartInfo();
				serverStageStartInfo.iStageIndex = int.Parse(array2[i][2]);
				Main.st_GameTableManager.DotSplit(ref serverStageStartInfo.iItems, array2[i][3]);
				serverStageStartInfo.iCoin = int.Parse(array2[i][4]);
				serverStageStartInfo.iExpValue = int.Parse(array2[i][5]);
				int reward_Hp = int.Parse(array2[i][6]);
				Main.st_UserData.dayDungeonDClearCnt = int.Parse(array2[i][7]);
				// Both boss values grow with the clear count, but bossHp adds half of it as a
				// float. With 3 clears, bossNeedHp rises by 3 and bossHp by 1.5.
				Main.st_UserData.bossNeedHp = Main.st_UserData.dayDungeonNeedHp + Main.st_UserData.dayDungeonDClearCnt;
				Main.st_UserData.bossHp = Main.st_UserData.dayDungeonHp + Main.st_UserData.dayDungeonDClearCnt / 2f;
				Main.st_UserData.bossDmg = float.Parse(array2[i][8]);
				int value = int.Parse(array2[i][9]);
				Main.st_LobbyWindowManager.SetBoxGaugeValue(value);
				Main.st_UserData.m_RaidTicketController.SetValue(reward_Hp);
				// Every parsed record repeats the reset and start-info calls, so a later record's
				// data is set after an earlier one's.
				Main.st_BattleManager.ResetGroupInfo();
				Main.st_BattleManager.SetServerStageStartInfo(serverStageStartInfo);
			}
			break;
		}
		}
		return _protocol;
	}

	/// <summary>
	/// Reports a finished run, using the same single-flight check and 10 s polling as
	/// REQ_StartDayDungeon.
	/// </summary>
	public IEnumerator REQ_DayDungeonClear()
	{
		if (!Main.st_PHPServerLayer.isSending())
		{
			WWWForm form = new WWWForm();
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("select", "daydungeonclear");
			dictionary.Add("UserID", Main.st_UserData.m_UserInfo.userID);
			dictionary.Add("MonsterLevel", Main.st_Stage.GetCurStageTable().monsterLevel.ToString());
			dictionary.Add("StageStartCnt", Main.st_UserData.m_UserInfo.stageStartCnt.ToString());
			dictionary.Add("CurBattleRating", Main.st_UserData.m_UserInfo.curBattleRating.ToString());
			ServerStageStartInfo clientStageStartInfo = Main.st_BattleManager.GetClientStageStartInfo();
			dictionary.Add("ItemDropCnt", clientStageStartInfo.CreateItemDropCntStr());
			// On a clear, coin and experience come from the values the server sent at start;
			// otherwise the client's own tallies are sent.
			if (clientStageStartInfo.isClear == 1)
			{
				dictionary.Add("DropCoinCnt", Main.st_BattleManager.m_ServerStageStartInfo.iCoin.ToString());
				dictionary.Add("ExpValue", Main.st_BattleManager.m_ServerStageStartInfo.iExpValue.ToString());
			}
			else
			{
				dictionary.Add("DropCoinCnt", clientStageStartInfo.iCoin.ToString());
				dictionary.Add("ExpValue", clientStageStartInfo.iExpValue.ToString());
			}
			dictionary.Add("isClear", clientStageStartInfo.isClear.ToString());
			dictionary.Add("StageIndex", clientStageStartInfo.iStageIndex.ToString());
			// The achievement counters are raised before the request goes out, so they change even
			// if the request fails or times out.
			Main.st_AchievementListWindow.AddAchievementCnt(AchievementType.Play_Count, 1);
			if (clientStageStartInfo.isClear == 1)
			{
				Main.st_AchievementListWindow.AddAchievementCnt(AchievementType.Clear_Stage_Count, 1);
			}
			else
			{
				Main.st_AchievementListWindow.AddAchievementCnt(AchievementType.Failure_Count, 1);
			}
			form.AddField("data", AES256.GetEncryptString(dictionary));
			Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
			Main.st_PHPServerLayer.SentPacket();
			float timeCount = 0f;
			yield return new WaitForSeconds(0.1f);
			while (!Main.st_PHPServerLayer.www.isDone)
			{
				timeCount += Time.deltaTime;
				if (timeCount > 10f)
				{
					break;
				}
				yield return null;
			}
			Main.st_PHPServerLayer.ReceivePacket();
			print(timeCount);
			if (Main.st_PHPServerLayer.www.error == null && timeCount < 10f)
			{
				Main.st_PHPServerLayer.ParseDownloadData();
			}
		}
		yield break;
	}

	private NGUI_MyPanelManager myPanelManager;

	public bool m_isVisible;

	/// <summary>
	/// Set by the first InitGUI call so that later calls do nothing.
	/// </summary>
	private bool bTemp;

	/// <summary>
	/// Filled by EnterStage and read by REQ_StartDayDungeon.
	/// </summary>
	public StageStateTable m_CurSST;

	private UILabel pnl_description;

	private UISprite sp_lock;
}
