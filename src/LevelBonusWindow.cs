/*
 * Runs the level bonus window: InitGUI binds one reward slot per level bonus table entry, a count
 * label and the lobby and close buttons, and later calls do nothing. Opening the window redraws
 * every slot from the shared level bonus table before showing the panel. REQ_GetLevelBonus waits
 * for the server layer to be idle, then sends the claim request for one entry. RES_GetLevelBonus
 * handles a result code; on success it grants the character, updates jewels and rewrites each
 * entry's claimed flag, which UpdateList reads to recount unclaimed rewards.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

//--------------------------------------------------------------------------
public class LevelBonusWindow : MonoBehaviour
{
	//--------------------------------------------------------------------------
	NGUI_MyPanelManager m_myPanel;
	/// <summary>
	/// Fixed at 15, while UpdateList walks the table's length, so the table must have no more than
	/// 15 entries or indexing throws.
	/// </summary>
	LevelRewardSlot[] m_LevelRewardSlot = new LevelRewardSlot[15];

	[System.NonSerialized]
	public bool m_isVisible;
	GameObject m_CharIcon;
	UILabel m_NewCountLable;

	bool m_isInit = false;
	//--------------------------------------------------------------------------
	public void InitGUI()
	{

		if (m_isInit)
			return;
		m_isInit = true;

		#region GUI Control
		// 4400
		m_myPanel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>((int)GUIIDList.LevelBonusWindow_Panel);

		for (int i = 0; i < m_LevelRewardSlot.Length; i++)
		{
			// Slot i is looked up at the first slot's ID plus i, so the 15 slot IDs must be
			// consecutive.
			m_LevelRewardSlot[i] = NGUI_IDManager.FindInID<LevelRewardSlot>((int)GUIIDList.LevelBonusWindow_NewMission1_Button + i);
		}

		//----------------------------
		// close button
		NGUI_IDManager.SetButtonEvent((int)GUIIDList.LevelBonusWindow_CloseButton, gameObject, "CloseWindow");

		m_NewCountLable = NGUI_IDManager.FindInID<UILabel>((int)GUIIDList.Lobby_LevelBonus_NewCount);

		m_CharIcon = NGUI_IDManager.FindInID<Transform>((int)GUIIDList.Lobby_LevelBonus_Icon).gameObject;


		NGUI_IDManager.SetButtonEvent((int)GUIIDList.Lobby_LevelBonus_Button, gameObject, "ClickLobbyLevelBonusBtn");

		#endregion
	}




	public void ClickLobbyLevelBonusBtn()
	{
		OpenWindow();
	}

	//--------------------------------------------------------------------------
	public void OpenWindow()
	{

		UpdateList();
		m_myPanel.BringIn();
		m_isVisible = true;
	}

	//--------------------------------------------------------------------------
	public void CloseWindow()
	{
		m_myPanel.Dismiss();
		m_isVisible = false;
	}

	//--------------------------------------------------------------------------
	public void GetLevelBonusStateString(string state)
	{
		// One comma-separated entry per table row by position; "1" marks it claimed and any other
		// text unclaimed, e.g. "1,0,1" claims rows 0 and 2. A string with fewer entries than the
		// table throws.
		string[] stateArray = state.Split(',');
		for (int i = 0; i < Main.st_GameTableManager.m_LVB.Length; i++)
		{
			LevelBonusTable myBonusTable = Main.st_GameTableManager.m_LVB[i];
			if (stateArray[i] == "1")
			{
				myBonusTable.m_isGetReward = true;
			}
			else
			{
				myBonusTable.m_isGetReward = false;
			}
		}
	}

	//--------------------------------------------------------------------------
	public void UpdateList()
	{
		int count = 0;
		for (int i = 0; i < Main.st_GameTableManager.m_LVB.Length; i++)
		{
			LevelBonusTable myBonusTable = Main.st_GameTableManager.m_LVB[i];
			m_LevelRewardSlot[i].SetData(myBonusTable);
			// The lobby count covers only rows with m_isZero set that are not yet claimed, e.g.
			// three such unclaimed rows show "3".
			if (myBonusTable.m_isZero == true)
			{
				if (myBonusTable.m_isGetReward == false)
					count++;
			}
		}
		m_NewCountLable.text = string.Format("{0}", count);
	}

	//-----------------------------------------------------------------------------
	public IEnumerator REQ_GetLevelBonus(int charLevelIndex)
	{
		// Polls every 0.1 s because the server layer holds a single shared request.
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

		WWWForm wwwForm = new WWWForm();
		Dictionary<string, string> kVal = new Dictionary<string, string>();
		kVal.Add("select", "getlevelbonus");
		kVal.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
		kVal.Add("LVBIndex", charLevelIndex.ToString());

		// The whole key set goes out encrypted as the one form field "data".
		wwwForm.AddField("data", AES256.GetEncryptString(kVal));

		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, wwwForm);
		Main.st_PHPServerLayer.SentPacket();
		// Waits for the download to finish before the response is read and parsed.
		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	//-----------------------------------------------------------------------------
	public string RES_GetLevelBonus(string errorcode, string receiveData)
	{
		switch (errorcode)
		{
		// "0" queues a message with empty text, "2" does nothing, "1" applies the reward, and any
		// other code is only returned.
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "2":
			break;
		case "1":
			string[] rowtranzaDataArray = receiveData.Split('&');
			string[][] tranzaDataArray = new string[rowtranzaDataArray.Length][];
			for (int i = 0; i < rowtranzaDataArray.Length; i++)
			{
				tranzaDataArray[i] = rowtranzaDataArray[i].Split('`');
			}

			// The last '&' piece is skipped, e.g. "r1&" splits into "r1" and "", and only "r1" is
			// read.
			for (int i = 0; i < tranzaDataArray.Length - 1; i++)
			{
				// Field 0 is not read; fields 1 to 5 are ID, Hp, Ap, the jewel total and the
				// claimed-state string.
				int index = 1;
				CharInvenData kItem = new CharInvenData();
				kItem.ID = int.Parse(tranzaDataArray[i][index++]);
				kItem.Hp = int.Parse(tranzaDataArray[i][index++]);
				kItem.Sp = 0;
				kItem.Ap = int.Parse(tranzaDataArray[i][index++]);
				string jewel = tranzaDataArray[i][index++];
				Main.st_UserData.m_JewelController.SetValue (long.Parse (jewel));
				GetLevelBonusStateString(tranzaDataArray[i][index++]);


				// An ID of -1 means no character comes with this reward, so album, inventory and
				// card popup are left alone.
				if (kItem.ID != -1)
				{
					Main.st_CharacterManager.UpdateCharAlbum(kItem.ID);
					Main.st_CharacterManager.AddInvenChar(kItem);
					Main.st_CharCardWindow.OpenWindow(kItem, true, true);
				}
			}
			// Redraws the slots and count now that the claimed flags have changed.
			UpdateList ();
			break;
		}
		return errorcode;
	}
}
