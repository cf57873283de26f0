/*
 * Runs one private azit attack on the client side. OpenWindow fills the labels from the chosen
 * PrivateAzitTable and keeps it in m_pCurAZT, which stays set after the window closes, so the end
 * and damage reports can still send its INDEX. Each REQ_ coroutine posts a select through the PHP
 * server layer. Each RES_ method takes a code and a value made of '&'-separated records whose
 * fields are split on '`'. A start answer of "1" stores the attack point, clears the report time
 * and opens the stage; later reports lower the boss's HP, and the end answer returns to the lobby.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A clan's private azit (chosen on PrivateAzitMapWindow): its clan and the clan that may enter,
/// and the attack on it: start, a report of the damage each second, and the end. It works as the
/// guild azit (AzitInfoWindow) does, under its own selects.
/// </summary>
public class PrivateAzitInfoWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	/// <summary>
	/// Kept after CloseWindow: REQ_endazit and REQ_reportreducehp send its INDEX, or -1 while it is
	/// null.
	/// </summary>
	public PrivateAzitTable m_pCurAZT = null;

	UILabel m_NameLabel;
	UILabel m_ClanLevelLabel;
	UILabel m_EnterableClanLabel;

	/// <summary>
	/// The last damage report's time; a countdown that shows the azit notice on every fourth
	/// report that asks for it.
	/// </summary>
	long m_LastReportTime = 0;
	/// <summary>
	/// Not reset when a new battle starts, unlike m_LastReportTime, so progress toward the next
	/// notice carries over between battles; from 3.0 it goes 2, 1, 0, -1, and at -1 the notice
	/// shows and it returns to 3.
	/// </summary>
	float m_NoticeCount = 3.0f;

	public void InitGUI()
	{
		// The flag makes widget lookup and button binding happen once; OpenWindow writes to the
		// labels found here, so InitGUI has to run before it.
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17560);
		NGUI_IDManager.SetButtonEvent(17561, gameObject, "CloseWindow");
		NGUI_IDManager.SetButtonEvent(17562, gameObject, "ClickAttackBtn");
		m_NameLabel = NGUI_IDManager.FindInID<UILabel>(17563);
		m_ClanLevelLabel = NGUI_IDManager.FindInID<UILabel>(17564);
		m_EnterableClanLabel = NGUI_IDManager.FindInID<UILabel>(17565);
	}

	public void OpenWindow(PrivateAzitTable pAZT)
	{
		m_pCurAZT = pAZT;

		m_NameLabel.text = string.Format("{0}", m_pCurAZT.m_ClanName);
		m_ClanLevelLabel.text = string.Format("Lv.{0}", m_pCurAZT.m_ClanLevel);
		m_EnterableClanLabel.text = string.Format("{0}", m_pCurAZT.m_EnterableClanName);

		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}

	void ClickAttackBtn()
	{
		// Only opens the deck window with a fresh azit stage; the stage itself is opened by
		// RES_startprivateazit when the server answers "1".
		Main.st_DeckWindowManager.OpenWindow(NewAzitStageTable(), "점령전", StageType.PrivateAzit, 0);
	}

	/// <summary>
	/// Azit stages are always 15-1000, like the guild azit's.
	/// </summary>
	StageStateTable NewAzitStageTable()
	{
		// A new table on each call, so the deck window and OpenStage each get their own instance.
		StageStateTable sst = new StageStateTable();
		sst.worldID = 15;
		sst.stageID = 1000;
		sst.stageIndex = 250;
		return sst;
	}

	public IEnumerator REQ_startazit(int azitIndex, int clanIndex)
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		// The azit and clan indexes come from the caller; m_pCurAZT is not read here, unlike in
		// the end and report requests.
		postData.Add("select", "startprivateazit");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		postData.Add("StageStartCnt", Main.st_UserData.m_UserInfo.m_iStageStartCnt.ToString());
		postData.Add("AttackAzitIndex", azitIndex.ToString());
		postData.Add("ClanIndex", clanIndex.ToString());
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": [1] stage start count [2] the player's gold [3] attack point; the battle opens.
	/// Other codes as the guild azit's startazit.
	/// </summary>
	public string RES_startprivateazit(string code, string value)
	{
		// A code not listed shows nothing and starts no battle; the code is returned as received.
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(0));
			break;
		case "2":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(170));
			break;
		case "3":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(171));
			break;
		case "4":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(172));
			break;
		case "5":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(173));
			break;
		case "6":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
			break;
		case "7":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(174));
			break;
		case "1":
			{
				string[] records = value.Split('&');
				// The loop stops one short of the split's length, so the piece after the last '&'
				// is skipped; field 0 of a record is not read.
				for (int i = 0; i < records.Length - 1; i++)
				{
					string[] f = records[i].Split('`');
					Main.st_UserData.m_UserInfo.m_iStageStartCnt = int.Parse(f[1]);
					Main.st_UserData.m_GoldController.SetValue(long.Parse(f[2]));

					ServerStageStartInfo startInfo = new ServerStageStartInfo();
					// The start info carries no drops (count 0, all three drop slots -1) and no
					// reward items; only the attack point comes from the server.
					startInfo.dropNo = 0;
					startInfo.dropUIDX[0] = -1;
					startInfo.dropUIDX[1] = -1;
					startInfo.dropUIDX[2] = -1;
					startInfo.rwdItemCnt = 0;
					startInfo.rwdItemCardCnt = 0;
					startInfo.attackPoint = long.Parse(f[3]);
					Main.st_BattleManager.SetServerStageStartInfo(startInfo);
				}

				// Both windows close and the battle groups and report time are cleared first; the
				// stage type is set before OpenStage so the stage opens as a private azit.
				Main.st_DeckWindowManager.CloseWindow();
				CloseWindow();

				Main.st_BattleManager.ResetGroupInfo();
				m_LastReportTime = 0;

				Main.st_Stage.m_StageType = StageType.PrivateAzit;
				Main.st_Stage.OpenStage(NewAzitStageTable());
				Main.st_PrivateAzitMapWindow.CloseWindow();
			}
			break;
		}
		return code;
	}

	public IEnumerator REQ_endazit()
	{
		ServerStageStartInfo startInfo = Main.st_BattleManager.GetClientStageStartInfo();

		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "endprivateazit");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		postData.Add("StageStartCnt", Main.st_UserData.m_UserInfo.m_iStageStartCnt.ToString());
		postData.Add("AttackAzitIndex", m_pCurAZT != null ? m_pCurAZT.INDEX.ToString() : "-1");
		postData.Add("ClanIndex", Main.st_UserData.m_UserInfo.m_iClanIdx.ToString());
		// AttackPoint sends the client start info's getCoin, not its attackPoint field.
		postData.Add("AttackPoint", startInfo.getCoin.ToString());
		// The boss is read without a null check, so this request must be sent while
		// m_PrivateAzitBattleBoss exists.
		postData.Add("CurBossHP", Main.st_BattleManager.m_PrivateAzitBattleBoss.m_cStat.maxLimitHP.ToString());
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": [1] stage start count [2] boss HP left [3] 1 when the azit was taken. Other codes: the
	/// stage start count goes one up, as for the guild azit. Then back to the lobby.
	/// </summary>
	public string RES_endprivateazit(string code, string value)
	{
		// Each listed failure code shows its text and raises the stage start count by one; a code
		// not listed changes neither before the return to the lobby.
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(0));
			Main.st_UserData.m_UserInfo.m_iStageStartCnt += 1;
			break;
		case "2":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(170));
			Main.st_UserData.m_UserInfo.m_iStageStartCnt += 1;
			break;
		case "3":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(173));
			Main.st_UserData.m_UserInfo.m_iStageStartCnt += 1;
			break;
		case "4":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(172));
			Main.st_UserData.m_UserInfo.m_iStageStartCnt += 1;
			break;
		case "5":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(171));
			Main.st_UserData.m_UserInfo.m_iStageStartCnt += 1;
			break;
		case "1":
			{
				string[] records = value.Split('&');
				for (int i = 0; i < records.Length - 1; i++)
				{
					string[] f = records[i].Split('`');
					Main.st_UserData.m_UserInfo.m_iStageStartCnt = int.Parse(f[1]);
					// Parsed as a double and then cast, so a fractional HP is accepted and
					// truncated: "1234.9" becomes 1234.
					long leftHP = (long)double.Parse(f[2]);

					// Field 3 equal to 1 shows the taken text; any other value shows the other
					// text with the HP left filled in.
					if (int.Parse(f[3]) == 1)
						Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(177));
					else
						Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Format(ErrorList.GetErrorText(178), leftHP));
				}
			}
			break;
		}

		// Reached for every code, so any answer sends the player back to the lobby.
		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);

		return code;
	}

	/// <summary>
	/// Sent each second of the battle (Stage.ReportPrivateAzitDamage) with the damage dealt since
	/// the last report.
	/// </summary>
	public IEnumerator REQ_reportreducehp()
	{
		ServerStageStartInfo startInfo = Main.st_BattleManager.GetClientStageStartInfo();

		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "reportprivateazitreducehp");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		postData.Add("AttackAzitIndex", m_pCurAZT != null ? m_pCurAZT.INDEX.ToString() : "-1");
		postData.Add("ClanIndex", Main.st_UserData.m_UserInfo.m_iClanIdx.ToString());
		// The time the server returned with the previous report, or 0 for the first report after a
		// start.
		postData.Add("LastMessageTime", m_LastReportTime.ToString());
		postData.Add("reportAttackPoint", startInfo.attackPoint_2.ToString());

		// The attack point goes into the post first and is then cleared, with attackPoint_2_L and
		// m_curTime restarted, all before the request is sent.
		startInfo.attackPoint_2 = 0;
		startInfo.attackPoint_2_L = int.MaxValue;
		startInfo.m_curTime = Time.time;

		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": [1] the boss's HP (only ever lowers it) [2] 1 to show the azit notice [3] the report's
	/// time, sent back with the next report.
	/// </summary>
	public string RES_reportprivateazitreducehp(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(0));
			break;
		case "1":
			{
				string[] records = value.Split('&');
				for (int i = 0; i < records.Length - 1; i++)
				{
					string[] f = records[i].Split('`');
					long curHP = long.Parse(f[1]);
					long isNotice = long.Parse(f[2]);
					m_LastReportTime = long.Parse(f[3]);

					if (isNotice == 1)
					{
						m_NoticeCount -= 1.0f;
						if (m_NoticeCount < 0)
						{
							m_NoticeCount = 3.0f;
							Main.st_RewardTextManager.AddRewardText(ErrorList.GetErrorText(171));
						}
					}

					// With no boss the HP is ignored, while the time and notice above are still
					// taken.
					if (Main.st_BattleManager.m_PrivateAzitBattleBoss != null)
					{
						// Equal HP also passes and redraws the bar; with maxLimitHP at 5000, an
						// answer of 4200 sets 4200, while 6000 leaves 5000.
						if ((double)Main.st_BattleManager.m_PrivateAzitBattleBoss.m_cStat.maxLimitHP >= curHP)
						{
							Main.st_BattleManager.m_PrivateAzitBattleBoss.m_cStat.maxLimitHP = (double)curHP;
							Main.st_BattleManager.m_PrivateAzitBattleBoss.UpdateHPBarHeight();
						}
					}
				}
			}
			break;
		}
		return code;
	}
}
