using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The log bridge battle against one of LogbridgeWindow's five rivals: the rival chosen, the stage
/// it opens, and the battle's start and end on the server. The rival's deck comes with the start.
/// Like the other log bridge requests, "2" is success and "1" a tampered request.
/// </summary>
public class LogBridgeManager : MonoBehaviour
{
	int m_EnemySlotIndex = -1;
	FriendData m_EnemyData = null;

	LogbridgeWindowData m_ResultData = new LogbridgeWindowData();

	/// <summary>
	/// Keeps the rival of the slot the player chose to battle.
	/// </summary>
	public void GetLogbridgeEnemyInfo(int slotIndex, FriendData enemyData)
	{
		m_EnemySlotIndex = slotIndex;
		m_EnemyData = enemyData;
	}

	/// <summary>
	/// Opens the log bridge stage against the chosen rival (the deck window's start button).
	/// </summary>
	public void OpenLogBridgeStage()
	{
		if (m_EnemyData == null)
			return;

		Main.st_BattleManager.ResetGroupInfo();

		StageStateTable sst = new StageStateTable();
		sst.worldID = 15;
		sst.stageID = 1000;
		sst.stageIndex = 250;

		Main.st_Stage.m_StageType = StageType.LogBridge;
		Main.st_Stage.OpenStage(sst);

		Main.st_DeckWindowManager.CloseWindow();
		Main.st_LogbridgeWindow.CloseWindow();
	}

	Dictionary<string, string> NewBattleRequest(string select)
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", select);
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		postData.Add("StageStartCnt", Main.st_UserData.m_UserInfo.m_iStageStartCnt.ToString());
		postData.Add("EnemySlotIndex", m_EnemySlotIndex.ToString());
		postData.Add("EnemyUserID", m_EnemyData != null ? m_EnemyData.UserID : string.Empty);
		return postData;
	}

	public IEnumerator REQ_startlogbridge()
	{
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, NewBattleRequest("startlogbridge")));
	}

	/// <summary>
	/// "2": [1] stage start count [2] attacks left, then the rival's player record from [3]
	/// (FriendManager's layout); the rival's deck becomes the enemy team.
	/// </summary>
	public string RES_startlogbridge(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			break;
		case "2":
			{
				string[] records = value.Split('&');
				for (int i = 0; i < records.Length - 1; i++)
				{
					string[] f = records[i].Split('`');
					Main.st_UserData.m_UserInfo.m_iStageStartCnt = int.Parse(f[1]);
					Main.st_LogbridgeWindow.m_LeftAttackCnt = int.Parse(f[2]);

					FriendData enemy = Main.st_FriendManager.ParseFriendData(f, 3);
					Main.st_BattleManager.SetGroupInfo(false, 0, Main.st_FriendManager.GetDeckChars(enemy), enemy.MasterCharID, enemy.NickName,
					                                   (int)enemy.BattleRating, enemy.m_ArtifactString, enemy.m_PetIndex, enemy.m_MaxHP);
				}

				// Starts the battle's own counters afresh.
				Main.st_BattleManager.SetServerStageStartInfo(new ServerStageStartInfo());
			}
			break;
		}
		return code;
	}

	/// <summary>
	/// Reports the end: won or not, and how far the player's front line got.
	/// </summary>
	public IEnumerator REQ_endlogbridge()
	{
		Dictionary<string, string> postData = NewBattleRequest("endlogbridge");
		postData.Add("isWin", ((int)Main.st_BattleManager.m_ClientStageStartInfo.state).ToString());
		postData.Add("MyDistance", ((int)Main.st_BattleManager.m_fCurAllyFrontLine).ToString());
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "2": [1] stage start count [2] 1 for a win [3] the player's distance [4] the rival's
	/// distance [5] the rivals' dead states (5, comma list) [6] attacks left [7] gold reward
	/// gathered. The result window follows.
	/// </summary>
	public string RES_endlogbridge(string code, string value)
	{
		m_ResultData.Result = Main.st_BattleManager.m_ClientStageStartInfo.state;
		m_ResultData.myDistance = (int)Main.st_BattleManager.m_fCurAllyFrontLine;
		m_ResultData.targetDistance = 0;

		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			break;
		case "2":
			{
				CultureInfo inv = CultureInfo.InvariantCulture;
				string[] records = value.Split('&');
				for (int i = 0; i < records.Length - 1; i++)
				{
					string[] f = records[i].Split('`');
					Main.st_UserData.m_UserInfo.m_iStageStartCnt = int.Parse(f[1]);
					m_ResultData.Result = int.Parse(f[2]);
					m_ResultData.myDistance = float.Parse(f[3], inv);
					m_ResultData.targetDistance = float.Parse(f[4], inv);
					Main.st_LogbridgeWindow.m_LogBridgeEnemyisDie = f[5];
					Main.st_LogbridgeWindow.m_LeftAttackCnt = int.Parse(f[6]);
					Main.st_LogbridgeWindow.m_iCurGoldReward = int.Parse(f[7]);
				}
			}
			break;
		}

		m_EnemyData = null;
		Main.st_LogbridgeResultWindow.OpenWindow(m_ResultData);

		return code;
	}
}
