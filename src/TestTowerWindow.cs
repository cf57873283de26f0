/*
 * Drives a tower-challenge screen. It binds NGUI widgets by numeric ID, shows the player's floor
 * and boss-damage summary, and lists ranking rows from a pooled set of slot objects. Three request
 * coroutines post encrypted forms through the shared server layer, each first waiting until no
 * other request is in flight. The RES_ methods split a reply on '&' into records and on '`' into
 * fields. A ranking reply refills boss data and the list and redraws; a start reply resets stage
 * state and opens the stage for m_CurTestTowerFloor; an end reply updates currencies and opens the
 * result window.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestTowerWindow : MonoBehaviour
{
	private NGUI_MyPanelManager m_MyPanelManager;

	public bool m_isVisible;

	private UIPanel m_InfoPanel;

	private UIScrollView m_RankingListScrollView;

	private UIGrid m_RankingListGrid;

	private GameObject m_RankingSlotObject;

	/// <summary>
	/// Slot pool: entries are never removed, only marked invalid and hidden by ClearList and reused
	/// by GetEmptySlot.
	/// </summary>
	private List<TestTowerRankingSlot> m_RankingSlotList = new List<TestTowerRankingSlot>();

	/// <summary>
	/// Ranking rows from the last ranking reply; UpdateWindow draws one slot per non-null entry.
	/// </summary>
	private List<SimpleRankingData> m_RakingList = new List<SimpleRankingData>();

	/// <summary>
	/// Filled by RES_testtowerranking and RES_endtesttower, and read by UpdateWindow,
	/// ClickStartTestTower2 and the result window.
	/// </summary>
	public TestTowerBossData m_TestTowerBossData = new TestTowerBossData();

	private UILabel m_LabelCurFloor;

	private UILabel m_LabelPreRvl;

	private UILabel m_LabelMaxRvl;

	private bool m_isInitNGUI;

	/// <summary>
	/// Time.time of the last accepted refresh click; ClickListReflash compares against it to allow
	/// at most one refresh per two seconds.
	/// </summary>
	private float m_LastReqRankingTime;

	/// <summary>
	/// Countdown read by Update. 1E+09 acts as an idle value, and UpdateWindow sets it to 1 so the
	/// scroll view is reset about one second after a redraw.
	/// </summary>
	private float m_ScrollPanelResetTime = 1E+09f;

	/// <summary>
	/// Floor used to look up the TST table row in ClickStartTestTower and OpenNextTestTowerStage,
	/// and sent as AttackPoint by REQ_endtesttower; RES_starttesttower sets it to 0.
	/// </summary>
	public ObscuredInt m_CurTestTowerFloor = 0;

	/// <summary>
	/// Set by OpenNextTestTowerStage; REQ_endtesttower reads its Code, so it must be set before a
	/// tower run is ended.
	/// </summary>
	public TestTowerTable m_CurTST;

	/// <summary>
	/// Sent as text in the PremiumRevival field of the end request.
	/// </summary>
	public int m_isPremiumRevival;

	private bool m_isFirst = true;

	public TestTowerWindow()
	{
	}

	public void InitGUI()
	{
		// Lookups run only once; later calls return at once, so the widget references bound here
		// are never refreshed.
		if (this.m_isInitNGUI)
		{
			return;
		}
		this.m_isInitNGUI = true;
		this.m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>((ushort)13900);
		this.m_RankingListScrollView = NGUI_IDManager.FindInID<UIScrollView>((ushort)13901);
		this.m_InfoPanel = NGUI_IDManager.FindInID<UIPanel>((ushort)13901);
		this.m_RankingListGrid = NGUI_IDManager.FindInID<UIGrid>((ushort)13902);
		this.m_RankingSlotObject = NGUI_IDManager.FindInID<Transform>((ushort)13999).gameObject;
		// The template stays hidden; only clones made by GetEmptySlot are shown.
		this.m_RankingSlotObject.SetActive(false);
		NGUI_IDManager.SetButtonEvent((ushort)13903, base.gameObject, "ClickListReflash");
		this.m_LabelCurFloor = NGUI_IDManager.FindInID<UILabel>((ushort)13904);
		this.m_LabelPreRvl = NGUI_IDManager.FindInID<UILabel>((ushort)13905);
		this.m_LabelMaxRvl = NGUI_IDManager.FindInID<UILabel>((ushort)13906);
		NGUI_IDManager.SetButtonEvent((ushort)13907, base.gameObject, "ClickStartTestTower");
		NGUI_IDManager.SetButtonEvent((ushort)13908, base.gameObject, "CloseWindow");
	}

	private void ClickStartTestTower()
	{
		// Builds stage info from the table row for the current floor and hands it to the deck
		// window; this method does not contact the server.
		TestTowerTable stageDataHelper_TST_Table = Main.st_GameTableManager.Find_TST_Table(this.m_CurTestTowerFloor);
		StageStateTable stage = new StageStateTable()
		{
			AttackPoint = (int)stageDataHelper_TST_Table.m_AttackPoint,
			Code = (int)stageDataHelper_TST_Table.m_iStageCode,
			GroupNum = (int)stageDataHelper_TST_Table.m_iGroupNum
		};
		Main.st_DeckWindowManager.OpenWindow(stage, "시험의 탑", StageType.TestTower, 0);
	}

	public void ClickStartTestTower2()
	{
		// Entry cost grows with the best floor: 100 × (m_maxFloor + 1), so m_maxFloor 4 costs 500.
		// Too few jewels shows error text 123 and stops; otherwise an EnterTestTower message is
		// queued with the cost filled into text 323.
		int num = 100 * (this.m_TestTowerBossData.m_maxFloor + 1);
		if (!Main.st_UserData.m_JewelController.isEnoughValue(num))
		{
			string text = string.Format(ErrorList.GetErrorText(123), new object[0]);
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, text);
			return;
		}
		string text2 = string.Format(ErrorList.GetErrorText(323), 100 * (this.m_TestTowerBossData.m_maxFloor + 1));
		Main.st_MessageBoxManager.Add_Message(GameMessageType.EnterTestTower, text2);
	}

	public void OpenNextTestTowerStage()
	{
		// The stage type is set before OpenStage. Unlike ClickStartTestTower, this method also
		// sets RoadType and opens the stage directly instead of going through the deck window.
		Main.st_Stage.m_StageType = StageType.TestTower;
		TestTowerTable stageDataHelper_TST_Table = Main.st_GameTableManager.Find_TST_Table(this.m_CurTestTowerFloor);
		StageStateTable stage = new StageStateTable()
		{
			AttackPoint = (int)stageDataHelper_TST_Table.m_AttackPoint,
			Code = (int)stageDataHelper_TST_Table.m_iStageCode,
			GroupNum = (int)stageDataHelper_TST_Table.m_iGroupNum,
			RoadType = "TestTower"
		};
		Main.st_Stage.OpenStage(stage);
		// Kept for REQ_endtesttower, which sends this row's Code when the run ends.
		this.m_CurTST = stageDataHelper_TST_Table;
	}

	private void ClickListReflash()
	{
		// With the last request at 10.0 s, a click at 11.5 s is ignored and one at 12.1 s starts a
		// request and becomes the new reference. Because the field starts at 0, clicks in the
		// first two seconds of play are ignored.
		if (Time.time - this.m_LastReqRankingTime > 2f)
		{
			this.m_LastReqRankingTime = Time.time;
			// Started by name; Req_Ranking only forwards to REQ_testtowerranking.
			base.StartCoroutine("Req_Ranking");
		}
	}

	private IEnumerator Req_Ranking()
	{
		yield return base.StartCoroutine(this.REQ_testtowerranking());
		yield break;
	}

	public void OpenWindow()
	{
		// This request is not throttled and does not touch m_LastReqRankingTime. UpdateWindow runs
		// at once with the data already held, and RES_testtowerranking redraws when its reply is
		// parsed.
		base.StartCoroutine("Req_Ranking");
		this.UpdateWindow();
		this.m_MyPanelManager.BringIn();
		this.m_isVisible = true;
	}

	public void CloseWindow()
	{
		this.m_MyPanelManager.Dismiss();
		this.m_isVisible = false;
	}

	private void ClearList()
	{
		// Hides only slots that are in use; the objects stay in m_RankingSlotList for reuse.
		for (int i = 0; i < this.m_RankingSlotList.Count; i++)
		{
			if (this.m_RankingSlotList[i].m_isValid)
			{
				this.m_RankingSlotList[i].m_isValid = false;
				this.m_RankingSlotList[i].gameObject.SetActive(false);
			}
		}
	}

	private TestTowerRankingSlot GetEmptySlot()
	{
		// Reuses the first free pooled slot, marking it valid and active before returning it.
		for (int i = 0; i < this.m_RankingSlotList.Count; i++)
		{
			if (!this.m_RankingSlotList[i].m_isValid)
			{
				this.m_RankingSlotList[i].m_isValid = true;
				this.m_RankingSlotList[i].gameObject.SetActive(true);
				return this.m_RankingSlotList[i];
			}
		}
		// With no free slot, the hidden template is cloned under the grid and any UIPanel on the
		// clone is destroyed. The clone joins the pool only if it has a TestTowerRankingSlot;
		// otherwise null is returned and the clone is left unpooled.
		GameObject slotObject = NGUITools.AddChild(this.m_RankingListGrid.gameObject, this.m_RankingSlotObject);
		UIPanel component = slotObject.GetComponent<UIPanel>();
		if (component)
		{
			UnityEngine.Object.Destroy(component);
		}
		TestTowerRankingSlot component2 = slotObject.GetComponent<TestTowerRankingSlot>();
		if (component2 != null)
		{
			component2.m_isValid = true;
			component2.gameObject.SetActive(true);
			this.m_RankingSlotList.Add(component2);
		}
		return component2;
	}

	public void UpdateWindow()
	{
		// Both labels start as '-'; the max label is overwritten below in every case.
		this.m_LabelPreRvl.text = "-";
		this.m_LabelMaxRvl.text = "-";
		this.m_LabelCurFloor.text = string.Format("{0}", this.m_TestTowerBossData.m_maxFloor);
		// Damage above 16 is turned into a percentage of m_maxdamage plus 1, truncated, which
		// picks one of three text bands. Damage 300 of 1000 gives 30 + 1 = 31, so band 21–60 and
		// text 288. A result outside 0–100 leaves the label at '-'. Damage of 16 or less uses text
		// 290 with the raw damage only.
		if((int)this.m_TestTowerBossData.m_damage>16)
        {
            int num = (int)((float)this.m_TestTowerBossData.m_damage / (float)this.m_TestTowerBossData.m_maxdamage * 100f + 1f);
            if (num >= 0 && num <= 20)
            {
                this.m_LabelPreRvl.text = string.Format(ErrorList.GetErrorText(287), this.m_TestTowerBossData.m_damage, num);
            }
            if (num >= 21 && num <= 60)
            {
                this.m_LabelPreRvl.text = string.Format(ErrorList.GetErrorText(288), this.m_TestTowerBossData.m_damage, num);
            }
            if (num >= 61 && num <= 100)
            {
                this.m_LabelPreRvl.text = string.Format(ErrorList.GetErrorText(289), this.m_TestTowerBossData.m_damage, num);
            }
        }
		else
        {
            this.m_LabelPreRvl.text = string.Format(ErrorList.GetErrorText(290), this.m_TestTowerBossData.m_damage);
        }
		this.m_LabelMaxRvl.text = string.Format("{0:N0}층", this.m_TestTowerBossData.m_AllDamage);
		// All pooled slots are hidden, then one is filled per ranking entry in list order; null
		// entries are skipped without taking a slot.
		this.ClearList();
		for (int i = 0; i < this.m_RakingList.Count; i++)
		{
			SimpleRankingData simpleRankingData = this.m_RakingList[i];
			if (simpleRankingData != null)
			{
				TestTowerRankingSlot emptySlot = this.GetEmptySlot();
				if (emptySlot != null)
				{
					emptySlot.gameObject.SetActive(true);
					emptySlot.SetData(simpleRankingData);
				}
			}
		}
		// Asks the grid to re-lay out the slots and arms the delayed scroll reset in Update.
		this.m_RankingListGrid.repositionNow = true;
		this.m_ScrollPanelResetTime = 1f;
	}

	private void Update()
	{
		// The countdown only reaches zero after UpdateWindow sets it to 1. It is put back to 1E+09
		// when it fires, so the reset runs once per redraw.
		this.m_ScrollPanelResetTime -= Time.deltaTime;
		if (this.m_ScrollPanelResetTime < 0f)
		{
			this.m_ScrollPanelResetTime = 1E+09f;
			// Alpha is moved off 1 and back, and the scrollbar from 0.01 to 0, so the panel and
			// scrollbar each see a changed value. After the scroll view recalculates, the bar is
			// set to 0 again.
			this.m_InfoPanel.alpha = 0.999f;
			this.m_InfoPanel.alpha = 1f;
			if (this.m_RankingListScrollView.verticalScrollBar != null)
			{
				this.m_RankingListScrollView.verticalScrollBar.value = 0.01f;
			}
			if (this.m_RankingListScrollView.verticalScrollBar != null)
			{
				this.m_RankingListScrollView.verticalScrollBar.value = 0f;
			}
			this.m_RankingListScrollView.UpdateScrollbars(true);
			this.m_RankingListScrollView.UpdatePosition();
			if (this.m_RankingListScrollView.verticalScrollBar != null)
			{
				this.m_RankingListScrollView.verticalScrollBar.value = 0f;
			}
		}
	}

	private IEnumerator REQ_testtowerranking()
	{
		WWWForm w_form = new WWWForm();
		// The server layer holds a single www slot, so the coroutine polls every 0.1 s until no
		// other request is being sent before writing its own.
		if (Main.st_PHPServerLayer.isSending())
		{
			while (Main.st_PHPServerLayer.isSending())
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		Dictionary<string, string> list_string = new Dictionary<string, string>();
		list_string.Add("select", "testtowerranking");
		list_string.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		// All fields are packed and encrypted into the one 'data' form field.
		w_form.AddField("data", AES256.GetEncryptString(list_string));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, w_form);
		Main.st_PHPServerLayer.SentPacket();
		// Waits for the download to finish; ReceivePacket and then ParseDownloadData run on the
		// shared layer.
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
		yield break;
	}

	public string RES_testtowerranking(string _res, string _str)
	{
		string res = _res;
		if (res != null)
		{
			// Result codes: '0' queues an empty message, '2' does nothing and '1' parses the
			// payload; any other code is ignored. The code is returned unchanged.
			switch (res)
			{
			case "0":
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
				break;
			case "2":
				break;
			case "1":
			{
				string[] array = _str.Split(new char[]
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
				this.m_RakingList.Clear();
				int num2 = 0;
				// The final '&' segment is never read. Record 0 carries boss data: max floor,
				// total, damage and max damage. Each later record j becomes ranking entry j with
				// name, level and damage, so the first listed player has rank 1.
				for (int j = 0; j < array2.Length - 1; j++)
				{
					if (j == 0)
					{
						this.m_TestTowerBossData.m_maxFloor = (int.Parse(array2[j][0]));
						this.m_TestTowerBossData.m_AllDamage = (long.Parse(array2[j][1]));
						this.m_TestTowerBossData.m_damage = (int.Parse(array2[j][2]));
						this.m_TestTowerBossData.m_maxdamage = (int.Parse(array2[j][3]));
					}
					else
					{
						SimpleRankingData simpleRankingData = new SimpleRankingData();
						num2 = 0;
						simpleRankingData.m_rank = j;
						simpleRankingData.m_Name = array2[j][num2++];
						simpleRankingData.m_Level = array2[j][num2++];
						simpleRankingData.m_damage = (long.Parse(array2[j][num2++]));
						this.m_RakingList.Add(simpleRankingData);
					}
				}
				// Redraws the labels and slots from the fresh data.
				this.UpdateWindow();
				break;
			}
			}
		}
		return _res;
	}

	public IEnumerator REQ_starttesttower()
	{
		WWWForm w_form = new WWWForm();
		if (Main.st_PHPServerLayer.isSending())
		{
			while (Main.st_PHPServerLayer.isSending())
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		Dictionary<string, string> list_string = new Dictionary<string, string>();
		list_string.Add("select", "starttesttower");
		list_string.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		// Sends the client's stage start counter; field 1 of the reply replaces it.
		list_string.Add("StageStartCnt", Main.st_UserData.m_UserInfo.m_iStageStartCnt.ToString());
		list_string.Add("VerCheck12", "check");
		w_form.AddField("data", AES256.GetEncryptString(list_string));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, w_form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
		yield break;
	}

	public string RES_starttesttower(string _res, string _str)
	{
		string res = _res;
		if (res != null)
		{
			switch (res)
			{
			case "0":
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
				break;
			case "2":
				break;
			case "1":
			{
				string[] array = _str.Split(new char[]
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
				// For each record before the last segment, field 1 becomes the stage start counter
				// and field 2 the jewel total. The floor is reset to 0, a zeroed start info with
				// all three monster groups at -1 is passed to the battle manager, and play time is
				// set to 120.
				for (int j = 0; j < array2.Length - 1; j++)
				{
					Main.st_Stage.m_StageType = StageType.TestTower;
					this.m_CurTestTowerFloor = 0;
					Main.st_UserData.m_UserInfo.m_iStageStartCnt = int.Parse(array2[j][1]);
					int num2 = int.Parse(array2[j][2]);
					Main.st_UserData.m_JewelController.SetValue((long) num2);
					ServerStageStartInfo serverStageStartInfo = new ServerStageStartInfo();
					serverStageStartInfo.m_TotalKillEnemyCount = 0;
					serverStageStartInfo.m_MonsterGroup[0] = -1;
					serverStageStartInfo.m_MonsterGroup[1] = -1;
					serverStageStartInfo.m_MonsterGroup[2] = -1;
					serverStageStartInfo.m_CandyCollectPoint = 0;
					serverStageStartInfo.m_MaxCombo = 0;
					this.m_TestTowerBossData.m_PlayTime = 120;
					Main.st_BattleManager.SetServerStageStartInfo(serverStageStartInfo);
				}
				// After the records, group info is reset, the stage for m_CurTestTowerFloor opens
				// (which sets m_CurTST), and the window closes.
				Main.st_BattleManager.ResetGroupInfo();
				this.OpenNextTestTowerStage();
				this.CloseWindow();
				break;
			}
			}
		}
		return _res;
	}

	public IEnumerator REQ_endtesttower()
	{
		WWWForm w_form = new WWWForm();
		if (Main.st_PHPServerLayer.isSending())
		{
			while (Main.st_PHPServerLayer.isSending())
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		Dictionary<string, string> list_string = new Dictionary<string, string>();
		list_string.Add("select", "endtesttower");
		list_string.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		// The values are read through Main.st_TestTowerWindow rather than this, so both must be the
		// same instance.
		list_string.Add("PremiumRevival", Main.st_TestTowerWindow.m_isPremiumRevival.ToString());
		list_string.Add("StageStartCnt", Main.st_UserData.m_UserInfo.m_iStageStartCnt.ToString());
		// Its m_fCreateTime gives the run length sent below.
		ServerStageStartInfo serverStageStartInfo = Main.st_BattleManager.GetClientStageStartInfo();
		list_string.Add("iSelectedPetIndex", Main.st_UserData.m_selectedPetIndex.ToString());
		list_string.Add("AttackPoint", Main.st_TestTowerWindow.m_CurTestTowerFloor.ToString());
		list_string.Add("Code", Main.st_TestTowerWindow.m_CurTST.Code.ToString());
		// Whole seconds since the start info was created, truncated: 75.8 s becomes 75.
		int val = (int)(Time.time - serverStageStartInfo.m_fCreateTime);
		list_string.Add("PlayTime", val.ToString());
		w_form.AddField("data", AES256.GetEncryptString(list_string));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, w_form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
		yield break;
	}

	public string RES_endtesttower(string _res, string _str)
	{
		string res = _res;
		if (res != null)
		{
			switch (res)
			{
			case "0":
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
				break;
			case "2":
				break;
			case "1":
			{
				string[] array = _str.Split(new char[]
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
				// Fields per record: 1 is the stage start counter, 2 boss damage, 3 the total, 4
				// jewels, 5 enchant stones, 6 gold, and 7–9 are passed to the result window. Field
				// 7 is also added to the count of material item 108 when that table row exists.
				// Field 0 is not read.
				for (int j = 0; j < array2.Length - 1; j++)
				{
					Main.st_UserData.m_UserInfo.m_iStageStartCnt = int.Parse(array2[j][1]);
					this.m_TestTowerBossData.m_damage = (int.Parse(array2[j][2]));
					this.m_TestTowerBossData.m_AllDamage = (long.Parse(array2[j][3]));
					Int64 value = Int64.Parse(array2[j][4]);
					Int64 value2 = Int64.Parse(array2[j][5]);
					Int64 value3 = Int64.Parse(array2[j][6]);
					int num2 = int.Parse(array2[j][7]);
					int num3 = int.Parse(array2[j][8]);
					int num4 = int.Parse(array2[j][9]);
					MaterialItemTable materialItemTable = Main.st_GameTableManager.Find_MIT_Table(108);
					if (materialItemTable != null)
					{
						materialItemTable.m_iCnt += num2;
					}
					// Currency totals are replaced, not added to.
					Main.st_UserData.m_JewelController.SetValue((long) value);
					Main.st_UserData.m_EnchantStoneController.SetValue((long)value2);
					Main.st_UserData.m_GoldController.SetValue((long)value3);
					Main.st_TestTowerResultWindow.OpenWindow(this.m_TestTowerBossData, num2, num3, num4);
				}
				break;
			}
			}
		}
		return _res;
	}
}
