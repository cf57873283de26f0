/*
 * Runs a sixteen-slot farming panel. InitGUI binds the slots and buttons by UI id. The button
 * handlers check the selected seed and start server request coroutines, and the matching RES_
 * methods parse each reply and push the new state into the FarmSlot objects. Every request posts
 * one encrypted "data" field through the shared Main.st_PHPServerLayer and ends by calling its
 * ParseDownloadData. The selected seed in m_curSeedMTT is shared by the seed-list window, the
 * planting handler and the setplant reply. InitGUI has to run before Update or any handler,
 * because the slot array holds nulls until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region Packet Info
public class FarmWindow : MonoBehaviour 
{
	private NGUI_MyPanelManager m_PanelManager;

	public bool m_isVisible = false;
	public double m_MiningTime;//초로 들어옴

	bool m_isInit = false;

	/// <summary>
	/// Indexed by FarmArrayIndex; every loop below assumes exactly 16 entries.
	/// </summary>
	FarmSlot []m_FarmSlot = new FarmSlot[16];

	/// <summary>
	/// Number of slots whose crop is complete, as counted by the last Update pass; it drives the
	/// lobby badge.
	/// </summary>
	public int m_lobbyNoticeCnt;
	public System.DateTime m_LastCheckTime;

	/// <summary>
	/// Countdown in seconds: the first check runs after 1 second, then every 2 seconds.
	/// </summary>
	float m_fCheckTime = 1.0f;

	MaterialInvenSlot m_cur_seed_slot;

	int m_curPlantingCnt;
	/// <summary>
	/// The seed chosen for planting; null means no seed is selected.
	/// </summary>
	public MaterialItemTable m_curSeedMTT;

	GameObject m_noticeObj;
	UILabel m_noticeLabel;

	void Update()
	{
		//파밍이 완성되었는지 체크
		m_fCheckTime -= Time.deltaTime;
		if(m_fCheckTime < 0.0f)
		{
			// The count is rebuilt from zero on each pass, so a collected crop drops out of the
			// badge on the next check.
			m_fCheckTime = 2.0f;

			m_lobbyNoticeCnt = 0;
			for(int i=0; i<16; ++i)
			{
				if(m_FarmSlot[i].isComplte())
				{
					++m_lobbyNoticeCnt;
				}
			}

			UpdateLobbyNoticeCnt();
		}
	}

	public void UpdateLobbyNoticeCnt()
	{
		// Zero or less hides the badge; otherwise it shows the plain count, e.g. 3 complete slots
		// show "3".
		if(m_lobbyNoticeCnt <= 0)
		{
			m_noticeObj.SetActive(false);
		}
		else
		{
			m_noticeLabel.text = string.Format("{0}", m_lobbyNoticeCnt);
			m_noticeObj.SetActive(true);
		}
	}

	public void InitGUI()
	{
		if(m_isInit == true)
			return;
		
		m_isInit = true;

		m_PanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(2500);
		NGUI_IDManager.SetButtonEvent(2501, this.gameObject, "CloseWindow");

		NGUI_IDManager.SetButtonEvent(2504, this.gameObject, "ClickSelectSeed");


		
		for(int i=0; i<16; ++i)
		{
			m_FarmSlot[i] = NGUI_IDManager.FindInID<FarmSlot>(2510 + i);
			m_FarmSlot[i].FarmArrayIndex = i;


			// Slots 4 to 15 unlock every 30 stages: slot 4 at 30, slot 5 at 60, up to slot 15 at
			// 360.
			m_FarmSlot[i].FarmUnLockStageIndex = ((i - 3) * 30);

			// Slots 0 to 3 get -2, so FarmLockProcess leaves them unlocked for any stage index of
			// -2 or above.
			if(i < 4)
				m_FarmSlot[i].FarmUnLockStageIndex = -2;


			// Starts every slot with no seed selected.
			m_FarmSlot[i].UpdateSetSeed(null);
		}

		m_cur_seed_slot = NGUI_IDManager.FindInID<MaterialInvenSlot>(2503);
		m_cur_seed_slot.gameObject.SetActive(false);

		m_noticeObj = NGUI_IDManager.FindInID<Transform>(2505).gameObject;
		m_noticeLabel = NGUI_IDManager.FindInID<UILabel>(2506);
	}

	#region FarmSlot Process

	public void ClickFarmInfoBtn(FarmSlot farmSlot)
	{
		// Slots are matched by FarmArrayIndex, so at most one info window stays open.
		for(int i=0; i<16; ++i)
		{
			if(m_FarmSlot[i].FarmArrayIndex != farmSlot.FarmArrayIndex)
			{
				m_FarmSlot[i].CloseInfoWindow();
			}
			else
			{
				m_FarmSlot[i].OpenInfoWindow();
			}
		}

	}

	public void ClickCompleteBtn(FarmSlot farmSlot)
	{
		StartCoroutine(REQ_getcompleteplantreward(farmSlot.FarmArrayIndex));
	}

	public void ClickSetPlantBtn(FarmSlot farmSlot)
	{
		// Planting is refused with message 163 when no seed is chosen, and with message 164 when
		// its count is zero.
		if(m_curSeedMTT == null)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(163));
			return;
		}

		if(m_curSeedMTT.iCnt == 0)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(164));
			return;
		}

		// The seed's material index is mapped to a farm table, and that table's MT_Index is sent
		// to the server. If no table is found, nothing is sent and no message is shown.
		FarmTable farmTable = Main.st_GameTableManager.Find_FAT_Table_by_MITIndex(m_curSeedMTT.nMIT_Index);
		if(farmTable != null)
		{
			StartCoroutine(REQ_setplant(farmSlot.FarmArrayIndex, farmTable.MT_Index));
		}
	}

	public void ClickCancelPlantBtn(FarmSlot farmSlot)
	{
		StartCoroutine(REQ_cancelplant(farmSlot.FarmArrayIndex));
	}




	/// <summary>
	/// Passing null hides the selected-seed slot. Either way, every farm slot gets the new seed so
	/// it can update its planting state.
	/// </summary>
	public void SetCurSeed(MaterialItemTable _selectableSeet)
	{
		m_curSeedMTT = _selectableSeet;

		if(_selectableSeet != null)
		{
			m_cur_seed_slot.gameObject.SetActive(true);
			m_cur_seed_slot.SetData(m_curSeedMTT, MaterialInvenSlotOpenType.SelectedSeedSlot);
		}
		else
		{
			m_cur_seed_slot.gameObject.SetActive(false);
		}

		for(int i=0; i<16; ++i)
		{
			m_FarmSlot[i].UpdateSetSeed(m_curSeedMTT);
		}
	}

	public void ClickSelectSeed()
	{
		Main.st_SeedListWindow.OpenWindow();
	}

	#endregion

	public void FarmLockProcess()
	{
		for(int i=0; i<16; ++i)
		{
			// A slot unlocks once the player's stage index reaches its FarmUnLockStageIndex, e.g.
			// slot 5 (60) opens at stage 60.
			if(m_FarmSlot[i].FarmUnLockStageIndex <= Main.st_UserData.m_UserInfo.Stage_idx)
			{
				m_FarmSlot[i].m_isLock = false;
			}
			else
			{
				m_FarmSlot[i].m_isLock = true;
			}
		}
	}

	public void OpenWindow()
	{
		// The lock flags are recomputed first, so each slot's LockUpdate below sees the flags for
		// the current stage.
		FarmLockProcess();

		for(int i=0; i<16; ++i)
		{
			m_FarmSlot[i].CloseInfoWindow();
			m_FarmSlot[i].LockUpdate();
			m_FarmSlot[i].m_fUpdateTime = 0.0f; //파밍창 오픈으로 즉시 받아옴
		}

		// Redraws the selected seed, whose count may have changed while the window was closed.
		if(m_curSeedMTT != null)
		{
			m_cur_seed_slot.SetData(m_curSeedMTT, MaterialInvenSlotOpenType.SelectedSeedSlot);
		}

		m_PanelManager.BringIn();

		m_isVisible = true;
	}

	public void CloseWindow() 
	{
		m_PanelManager.Dismiss();
		m_isVisible = false;
	}

	#region Network

	public IEnumerator REQ_getfarminfo()
	{
		// All requests share Main.st_PHPServerLayer.www, so each one waits until the previous send has
		// finished.
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);

		WWWForm form = new WWWForm();
		
		Dictionary<string, string> nmcsDataword = new Dictionary<string, string>();
		nmcsDataword.Add("select", "getfarminfo");
		nmcsDataword.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
		// The whole request is one dictionary, encrypted into the single "data" form field.
		form.AddField("data", AES256.GetEncryptString(nmcsDataword));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket(); //패킷 받기 시작후 타이머 함수 시작
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
		
	}


	public string RES_getfarminfo(string result, string parsedata)
	{
		
		// Result "0" shows an empty message box, "2" is ignored, and "1" carries the slot data.
		// The result string is returned unchanged.
		switch(result)
		{
		case "0":
		{
			//팝업창
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
		}
			break;
		case "2":
			break;
		case "1":
		{
			
			// Rows are split on '&' and fields on '`'. The loop stops one row short, so the
			// payload is expected to end with '&'. For example, "x`3`101`60`120.5&" yields one
			// row: slot 3, material 101, C time 60, M time 120.5. Field 0 is not read.
			string[] writeTotal = parsedata.Split('&');;
			string[][] write = new string[writeTotal.Length][];
			
			for (int j = 0; j < writeTotal.Length; j++)
			{
				write[j] = writeTotal[j].Split('`');
			}


			for(int i=0; i<write.Length-1; ++i)
			{
				int Used = int.Parse(write[i][1]);
				int MIT_Index = int.Parse(write[i][2]);
				int remainingCTime = int.Parse(write[i][3]);
				double remainingMTime = double.Parse(write[i][4]);
				// The slot index comes straight from the reply and is used to index the 16-entry
				// array.
				m_FarmSlot[Used].SetData(MIT_Index, remainingMTime, remainingCTime);
			}
		}
			
			break;
		}
		
		return result;
	}


	private IEnumerator REQ_setplant(int FarmArrayIndex, int SetPlantIndex)
	{
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);
		
		WWWForm form = new WWWForm();
		
		Dictionary<string, string> nmcsDataword = new Dictionary<string, string>();
		nmcsDataword.Add("select", "setplant");
		nmcsDataword.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
		nmcsDataword.Add("FarmArrayIndex", FarmArrayIndex.ToString());
		nmcsDataword.Add("SetPlantIndex", SetPlantIndex.ToString());
		form.AddField("data", AES256.GetEncryptString(nmcsDataword));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket(); //패킷 받기 시작후 타이머 함수 시작
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
		
	}
	
	
	public string RES_setplant(string result, string parsedata)
	{
		
		switch(result)
		{
		case "0":
		{
			//팝업창
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
		}
			break;
		case "2":
			break;
		case "1":
		{
			
			string[] writeTotal = parsedata.Split('&');;
			string[][] write = new string[writeTotal.Length][];
			
			for (int j = 0; j < writeTotal.Length; j++)
			{
				write[j] = writeTotal[j].Split('`');
			}
			
			

			for(int i=0; i<write.Length-1; ++i)
			{
				int Used = int.Parse(write[i][1]);
				int MIT_Index = int.Parse(write[i][2]);
				// A newly planted slot starts with zero M time; only the C time comes from the
				// reply.
				double remainingMTime = 0.0f;
				int remainingCTime = int.Parse(write[i][3]);
				// Each planted row uses one seed. When the count reaches zero, SetCurSeed(null)
				// clears the selection everywhere; otherwise only the seed slot's display is
				// refreshed.
				m_curSeedMTT.iCnt -= 1;

				if(m_curSeedMTT.iCnt <= 0)
					SetCurSeed(null);
				else
					m_cur_seed_slot.SetData(m_curSeedMTT, MaterialInvenSlotOpenType.SelectedSeedSlot);

				m_FarmSlot[Used].SetData(MIT_Index, remainingMTime, remainingCTime);
			}
			
		}
			
			break;
		}
		
		return result;
	}

	private IEnumerator REQ_cancelplant(int FarmArrayIndex)
	{
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);
		
		WWWForm form = new WWWForm();
		
		Dictionary<string, string> nmcsDataword = new Dictionary<string, string>();
		nmcsDataword.Add("select", "cancelplant");
		nmcsDataword.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
		nmcsDataword.Add("FarmArrayIndex", FarmArrayIndex.ToString());
		form.AddField("data", AES256.GetEncryptString(nmcsDataword));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket(); //패킷 받기 시작후 타이머 함수 시작
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
		
	}
	
	
	public string RES_cancelplant(string result, string parsedata)
	{
		
		switch(result)
		{
		case "0":
		{
			//팝업창
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
		}
			break;
		case "2":
			break;
		case "1":
		{
			
			string[] writeTotal = parsedata.Split('&');;
			string[][] write = new string[writeTotal.Length][];
			
			for (int j = 0; j < writeTotal.Length; j++)
			{
				write[j] = writeTotal[j].Split('`');
			}
			
			
			for(int i=0; i<write.Length-1; ++i)
			{
				int Used = int.Parse(write[i][1]);
				// (-1, 0, 0) is the empty-slot state, also used after collecting a reward.
				m_FarmSlot[Used].SetData(-1, 0, 0);
			}
			
		}
			
			break;
		}
		
		return result;
	}



	private IEnumerator REQ_getcompleteplantreward(int FarmArrayIndex)
	{
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);
		
		WWWForm form = new WWWForm();
		
		Dictionary<string, string> nmcsDataword = new Dictionary<string, string>();
		nmcsDataword.Add("select", "getcompleteplantreward");
		nmcsDataword.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
		nmcsDataword.Add("FarmArrayIndex", FarmArrayIndex.ToString());
		form.AddField("data", AES256.GetEncryptString(nmcsDataword));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket(); //패킷 받기 시작후 타이머 함수 시작
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
		
	}
	
	
	public string RES_getcompleteplantreward(string result, string parsedata)
	{
		
		switch(result)
		{
		case "0":
		{
			//팝업창
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
		}
			break;
		case "2":
			break;
		case "1":
		{
			
			string[] writeTotal = parsedata.Split('&');;
			string[][] write = new string[writeTotal.Length][];
			
			for (int j = 0; j < writeTotal.Length; j++)
			{
				write[j] = writeTotal[j].Split('`');
			}

			for(int i=0; i<write.Length-1; ++i)
			{

				int Used = int.Parse(write[i][1]);
				// The reply's gold is passed to SetValue as it stands, not added to the current
				// amount.
				long r_gold = long.Parse(write[i][2]);

				Main.st_UserData.m_GoldController.SetValue(r_gold);

				// Five drop items spawn at the slot's position. They use the buff index of the
				// slot's current farm table, which is read before the slot is emptied below.
				for(int j=0; j<5; ++j)
				{
					Main.st_FarmDropItemManager.CreateEnemyDieDropItem(DropItemType.FARM,
					                              m_FarmSlot[Used].m_pCurFarmTable.nItemBuffIndex,
					                              m_FarmSlot[Used].transform.position);
				}

				m_FarmSlot[Used].SetData(-1, 0, 0);
			}
		}
			
			break;
		}
		
		return result;
	}
	
	#endregion
}
#endregion
