using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The PvP seat battle's server side: the start and end of a battle against the player holding
/// the seat chosen in PvPWindow (DeckWindowManager.m_pNewPVPCharSlot), and the paid reset of the
/// wait between attacks.
/// </summary>
public class PVPManager : MonoBehaviour
{

	Dictionary<string, string> NewBattleRequest(string select)
	{
		NewPVPCharSlot target = Main.st_DeckWindowManager.m_pNewPVPCharSlot;
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", select);
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		postData.Add("StageStartCnt", Main.st_UserData.m_UserInfo.m_iStageStartCnt.ToString());
		postData.Add("SeatIndex", ((int)target.m_iSlotIndex).ToString());
		postData.Add("TargetUserID", target.m_UserData.UserID);
		return postData;
	}

	public IEnumerator REQ_StartPVP()
	{
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, NewBattleRequest("startpvp")));
	}

	/// <summary>
	/// "1": [1] stage start count [2] when the next attack is allowed (unix seconds). "2": the wait
	/// between attacks is not over. "3": the seat has changed hands.
	/// </summary>
	public string RES_startpvp(string code, string value)
	{
		switch (code)
		{
		case "0":
		case "3":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(0));
			break;
		case "2":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(174));
			break;
		case "1":
			{
				string[] records = value.Split('&');
				for (int i = 0; i < records.Length - 1; i++)
				{
					string[] f = records[i].Split('`');
					Main.st_UserData.m_UserInfo.m_iStageStartCnt = int.Parse(f[1]);
					Main.st_PvPWindow.m_NextAttackTime = double.Parse(f[2]);
				}

				// Starts the battle's own counters afresh.
				Main.st_BattleManager.SetServerStageStartInfo(new ServerStageStartInfo());
			}
			break;
		}
		return code;
	}

	/// <summary>
	/// Reports the battle's end; a win takes the seat.
	/// </summary>
	public IEnumerator REQ_EndPVP()
	{
		Dictionary<string, string> postData = NewBattleRequest("endpvp");
		postData.Add("isWin", ((int)Main.st_BattleManager.m_ClientStageStartInfo.state).ToString());
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": [1] stage start count [2] 1 for a win [3] gold won or lost [4] the player's gold.
	/// The result is shown and the player goes back to the seats.
	/// </summary>
	public string RES_endpvp(string code, string value)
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
					Main.st_UserData.m_UserInfo.m_iStageStartCnt = int.Parse(f[1]);
					int isWin = int.Parse(f[2]);
					long goldDiff = long.Parse(f[3]);
					Main.st_UserData.m_GoldController.SetValue(long.Parse(f[4]));

					if (isWin == 1)
						Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Format(ErrorList.GetErrorText(213), goldDiff));
					else
						Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Format(ErrorList.GetErrorText(214), goldDiff));
				}
			}
			break;
		}

		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
		Main.st_PvPWindow.OpenWindow();

		return code;
	}

	/// <summary>
	/// Ends the wait before the next attack for 100 rubies (MessageBoxManager checks them).
	/// </summary>
	public IEnumerator REQ_resetpvpattacktime()
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "resetpvpattacktime");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": [1] the player's rubies [2] when the next attack is allowed (unix seconds).
	/// </summary>
	public string RES_resetpvpattacktime(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(0));
			break;
		case "2":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(123));
			break;
		case "1":
			{
				string[] records = value.Split('&');
				for (int i = 0; i < records.Length - 1; i++)
				{
					string[] f = records[i].Split('`');
					Main.st_UserData.m_JewelController.SetValue(long.Parse(f[1]));
					Main.st_PvPWindow.m_NextAttackTime = double.Parse(f[2]);
				}
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(189));
				Main.st_PvPWindow.UpdateWindow();
			}
			break;
		}
		return code;
	}
}
