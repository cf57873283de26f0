/*
 * Shows a timed challenge window with the player's own slot and five enemy slots, and keeps it in
 * step with the server. InitGUI binds the widgets by numeric ID and must run before OpenWindow or
 * UpdateWindow. OpenWindow starts Req_Info, which hides the enemy slots and posts an encrypted
 * request through the shared Main.st_PHPServerLayer when a refresh is flagged or the elapsed time
 * has passed 3600 seconds. The RES_ methods take a result code and decoded reply text, copy the
 * values into the public fields and redraw. Update adds wall-clock time to the elapsed counter
 * every frame and redraws the countdown label once per second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LogbridgeWindow : MonoBehaviour {
	NGUI_MyPanelManager m_Window;
	public bool m_isVisible = false;	

	/// <summary>
	/// Seconds used so far, grown by Update. While it is 0, Update does nothing, and above 3600
	/// Req_Info forces a new request.
	/// </summary>
	public double m_BridgeElapsedTime = 0;		// 도전 시간 
	/// <summary>
	/// Wall-clock time of the last accumulation, so each Update adds only the gap since then.
	/// </summary>
	public System.DateTime m_LastCheckTime;		// 일정 주기로 도전 시간 체크 

	public int m_LeftAttackCnt = 0;				// 남은 출격 횟수 
	public int m_iCurGoldReward = 0;			// 현재 누적된 보상 

	public int m_iReward = 0;					// 선착순보상 
	public int m_iRewardJewel = 0;				// 선착순보상 
		
	/// <summary>
	/// Counts down by frame time; when it reaches 0 the time label is redrawn and it restarts at 1
	/// second.
	/// </summary>
	float m_Timer = 0.0f;
	
	/// <summary>
	/// Comma-separated values, one per enemy slot, each read with int.Parse in SetCurDieState.
	/// </summary>
	public string m_LogBridgeEnemyisDie;		// 몹들 사망 여부 
	
	/// <summary>
	/// Enemy user IDs in slot order; the position of an ID here picks the slot its record fills.
	/// </summary>
	string[] m_EnemySortIndex = new string[5];	// 몹 배치 

	bool m_bInitGUI = false;
	UILabel m_Time;
	UILabel m_LeftAttackCntLabel;

	LogbridgeWindowData m_LogbridgeWindowData = new LogbridgeWindowData();

	LogBridgeCharSlot m_MyCharSlot = new LogBridgeCharSlot();
	LogBridgeCharSlot[] m_EnemyCharSlot = new LogBridgeCharSlot[5];
	
	UIButton m_BTN_Reward;
	UIButton m_BTN_ResetAttackCnt;

	UILabel m_Gold;
	UILabel m_Reward;
	UILabel m_RewardJewel;

	/// <summary>
	/// Starts true so the first open requests data, and is set again after a reward is claimed.
	/// </summary>
	bool m_NeedReq = true;

	/// <summary>
	/// Runs once, guarded by m_bInitGUI. Enemy slots come from IDs 7120 to 7124 and are told their
	/// index 0 to 4, and button clicks call methods on this GameObject by name.
	/// </summary>
	public void InitGUI() {
		if(m_bInitGUI == true)
			return;
		m_bInitGUI = true;
		m_Window = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(7100);
		m_Time = NGUI_IDManager.FindInID<UILabel>(7102);
		m_Time.text = "";
		m_MyCharSlot = NGUI_IDManager.FindInID<LogBridgeCharSlot>(7110);

		for(int i = 0; i < 5; ++i) {
			m_EnemyCharSlot[i] = NGUI_IDManager.FindInID<LogBridgeCharSlot>(7120 + i);
			m_EnemyCharSlot[i].m_SlotIndex = i;
		}

		NGUI_IDManager.SetButtonEvent(7101, gameObject, "CloseWindow");
		
		m_BTN_Reward = NGUI_IDManager.FindInID<UIButton>(7103);						// 보상 
		NGUI_IDManager.SetButtonEvent(7103, gameObject, "ClickRewardBtn");

		m_LeftAttackCntLabel = NGUI_IDManager.FindInID<UILabel>(7104);				// 도전 횟수 
		m_BTN_ResetAttackCnt = NGUI_IDManager.FindInID<UIButton>(7105);				// 도전 횟수 
		NGUI_IDManager.SetButtonEvent(7105, gameObject, "ClickResetAttackCntBtn");
		
		m_Gold = NGUI_IDManager.FindInID<UILabel>(7106);							// 보상 골드 
		m_Reward = NGUI_IDManager.FindInID<UILabel>(7107);							// 선착순보상 
		m_RewardJewel = NGUI_IDManager.FindInID<UILabel>(7108);						// 선착순보상 
		
	}

	/// <summary>
	/// The request is sent only when all five enemy slots report dead.
	/// </summary>
	void ClickRewardBtn() {
		// 클리어 체크 
		if(isClear() == false)
			return;
		
		StartCoroutine(REQ_getlogbridgereward()); 
	}

	/// <summary>
	/// Only queues a confirmation message of type LogBridgeAttackCntReset, with 100 formatted into
	/// text 183; no request is sent here.
	/// </summary>
	void ClickResetAttackCntBtn() {
		string strMessage = string.Format(ErrorList.GetErrorText(183), 100);
		Main.st_MessageBoxManager.Add_Message(GameMessageType.LogBridgeAttackCntReset, strMessage);		
	}

	/// <summary>
	/// Needs at least five comma-separated fields; any beyond five are ignored. With "a,b,c,d,e",
	/// slot 0 gets "a" and slot 4 gets "e".
	/// </summary>
	void MakeEnemySortIndex(string strSortIndexList) {
		string[] splitEnemySortIndexStr = strSortIndexList.Split(',');		
		for(int i = 0; i < 5; ++i)
			m_EnemySortIndex[i] = splitEnemySortIndexStr[i];
	}

	/// <summary>
	/// Returns -1 when the ID is not among the five.
	/// </summary>
	int GetEnemySortIndex(string enemyUserID) {
		for(int i = 0; i < 5; ++i) {
			if(m_EnemySortIndex[i] == enemyUserID)
				return i;
		}
		
		return -1;
	}

	bool isClear() {
		for(int i = 0; i < 5; ++i) {
			if(m_EnemyCharSlot[i].m_isDie == false)
				return false;
		}

		return true;
	}

	public void ClickEnterBattle(int slotIndex, FriendData enemyData) {
		Main.st_LogBridgeManager.GetLogbridgeEnemyInfo(slotIndex, enemyData);		
	}
	
	/// <summary>
	/// A refresh is forced once more than 3600 seconds have passed, even if no refresh was flagged.
	/// The slots stay hidden until the success branch of RES_getlogbridgeinfo reactivates them.
	/// </summary>
	IEnumerator Req_Info() {
		if(m_BridgeElapsedTime > 3600)
			m_NeedReq = true;

		if(m_NeedReq == true ) {
			m_NeedReq = false;
			
			// 검색창 off 
			for(int i = 0; i < 5; ++i) {
				m_EnemyCharSlot[i].gameObject.SetActive(false);
			}
			
			yield return StartCoroutine("REQ_getlogbridgeinfo");
		}
	}

	/// <summary>
	/// The request coroutine yields first, so UpdateWindow below draws the cached values at once
	/// and the reply redraws later.
	/// </summary>
	public void OpenWindow() {
		StartCoroutine("Req_Info");

		Main.st_googleAnalytics.LogScreen("LogbridgeWindow");
		
		UpdateWindow();
		
		Main.st_LogbridgeSimpleRankingWindow.OpenWindow();
		
		m_Window.BringIn();
		
		m_isVisible = true;

		Main.st_OptionWindow.ShowTutorialTalk(TutorialType.LOGBRIDGE, false);
	}
	
	public void UpdateWindow() {
		ShowMyMasterChar();		
		
		// 사망 상태 갱신 
		SetCurDieState(m_LogBridgeEnemyisDie);
		
		// The denominator is fixed at 7.
		m_LeftAttackCntLabel.text = string.Format("{0} / {1}",
		                                          m_LeftAttackCnt,
		                                          7);
		
		// The reset button is shown only when no attacks remain.
		if(m_LeftAttackCnt <= 0) {
			m_BTN_ResetAttackCnt.gameObject.SetActive(true);
		}
		else {
			m_BTN_ResetAttackCnt.gameObject.SetActive(false);
		}
		
		// 클리어 되었을 경우 버튼 활성화 
		if(isClear() == true) {
			m_BTN_Reward.isEnabled = true;
		}
		else {
			m_BTN_Reward.isEnabled = false;
		}
		
		CommonFuctions.ActiveSubBtnState(m_BTN_Reward);

		for(int i = 0; i < 5; ++i) {
			m_EnemyCharSlot[i].UpdateWindow();
		}

		m_Gold.text = string.Format("{0}", m_iCurGoldReward);

		// A zero reward is shown as "-".
		if(m_iReward == 0)
			m_Reward.text = "-";
		else
			m_Reward.text = string.Format("{0}", m_iReward);

		if(m_iRewardJewel == 0)
			m_RewardJewel.text = "-";
		else
			m_RewardJewel.text = string.Format("{0}", m_iRewardJewel);
	}

	public void CloseWindow() {
		m_Window.Dismiss();	
		
		m_isVisible = false;
	}

	/// <summary>
	/// Builds the player's slot data from local user data rather than from the server reply.
	/// </summary>
	void ShowMyMasterChar() {
		FriendData leaderCharInfo = new FriendData();
		leaderCharInfo.m_UserID = Main.st_UserData.m_UserInfo.ID;
		leaderCharInfo.m_UserNick = Main.st_UserData.m_UserInfo.NickName;
		leaderCharInfo.ClanLevel = Main.st_UserData.m_MyClanData.Level;
		leaderCharInfo.ClanName = Main.st_UserData.m_MyClanData.Title;		
		leaderCharInfo.TeamUnitingCnt = Main.st_UserData.m_UserInfo.MyUnitingCnt;

		CharInvenData leaderCharInvenInfo = new CharInvenData();
		leaderCharInvenInfo.CHT_UniqueID = (int)Main.st_UserData.m_UserInfo.SelectedCharInven_UID;
		leaderCharInvenInfo.CHT_ID = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)Main.st_UserData.m_UserInfo.Selected_CHT_ID;
		leaderCharInvenInfo.myCHT_Table = Main.st_GameTableManager.Find_CHT_Table((int)leaderCharInvenInfo.CHT_ID);

		m_MyCharSlot.SetData(leaderCharInfo, leaderCharInvenInfo);
	}
					
	/// <summary>
	/// Tests the stored field rather than the parameter; both callers pass that field, so the two
	/// are the same. An empty value leaves every slot unchanged.
	/// </summary>
	void SetCurDieState(string curDieState) {
		if(m_LogBridgeEnemyisDie == "")
			return;
		
		string[] splitResult = curDieState.Split(',');
		
		for(int i = 0; i < 5; ++i) {
			m_EnemyCharSlot[i].SetDie(int.Parse(splitResult[i]));
		}
	}
	
	/// <summary>
	/// While the shared server layer is still sending, the request waits and checks again every 0.1
	/// seconds. The select name, user ID and level of the selected character are encrypted into one
	/// "data" field. After the download, ReceivePacket and then ParseDownloadData handle the reply.
	/// </summary>
	IEnumerator REQ_getlogbridgeinfo() {
		// 요청 중일 경우 대기 
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);

		WWWForm form = new WWWForm();
		Dictionary<string,string> postArgs = new Dictionary<string, string>();
		postArgs.Add("select", "getlogbridgeinfo");
		postArgs.Add("UserID", Main.st_UserData.m_UserInfo.ID);
		int MyMaxLevel = Main.st_CharacterManager.GetLevel((int)Main.st_UserData.m_UserInfo.SelectedCharInven_UID);
		postArgs.Add("MyMaxLevel", MyMaxLevel.ToString());
		form.AddField("data", AES256.GetEncryptString(postArgs));
		
		// The connection is stored on the shared layer, which is why the wait loop above keeps to
		// one request at a time.
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		
		//수신 처리 
		Main.st_PHPServerLayer.ReceivePacket();	
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	/// <summary>
	/// Records are separated by '&amp;' and fields by '`'. Record 0 holds the time, the slot order,
	/// the death states, the attacks left, the gold and the two rewards. Each later record
	/// describes one enemy. The result code is returned unchanged.
	/// </summary>
	public string RES_getlogbridgeinfo(string parseResult, string recvDecodedStr) {
		switch(parseResult) {
		// Code "0" shows a normal message with empty text, and code "1" does nothing.
		case "0":	Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ""); break;
		case "1":	break; //패킷 조작 프로그램 사용자
		case "2":	//	성공시 
			{
				string[] splitResult = recvDecodedStr.Split('&');				
				string[][] splitResultArray = new string[splitResult.Length][];				
				for(int i = 0; i < splitResult.Length; ++i)
					splitResultArray[i] = splitResult[i].Split('`');
				
				// The last piece is skipped. A reply of record 0, five enemy records and a
				// trailing '&' splits into 7 pieces, and the loop handles pieces 0 to 5.
				for(int i = 0; i < splitResultArray.Length-1; ++i) {
					if(i == 0) {
						// 도전 시간 세팅 
						m_BridgeElapsedTime = float.Parse(splitResultArray[i][0]);
						// Restarting the check time here makes Update count from this reply, not
						// from the older value.
						m_LastCheckTime = System.DateTime.Now;

						// 적군 배치세팅 
						MakeEnemySortIndex(splitResultArray[i][1]);
						
						// 몹 사망 상태 
						m_LogBridgeEnemyisDie = splitResultArray[i][2];

						// 남은 공격 횟수 
						m_LeftAttackCnt = int.Parse(splitResultArray[i][3]);

						// 누적 보상 골드 
						m_iCurGoldReward = int.Parse(splitResultArray[i][4]);

						// 선착순 보상
						m_iReward = int.Parse(splitResultArray[i][5]);

						// 선착순 보상
						m_iRewardJewel = int.Parse(splitResultArray[i][6]);

						SetCurDieState(m_LogBridgeEnemyisDie);
					}
					else {
						// offset walks the fields in their fixed order, so adding or removing a
						// field moves every later one.
						int offset = 0;
						FriendData targetLeaderCharInfo = new FriendData();
						targetLeaderCharInfo.m_UserID = splitResultArray[i][offset++];
						targetLeaderCharInfo.m_UserNick = splitResultArray[i][offset++];
						targetLeaderCharInfo.ClanLevel = int.Parse(splitResultArray[i][offset++]);
						targetLeaderCharInfo.ClanName = splitResultArray[i][offset++];
						targetLeaderCharInfo.TeamUnitingCnt = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int.Parse(splitResultArray[i][offset++]));

						CharInvenData targetLeaderCharInvenInfo = new CharInvenData();
						targetLeaderCharInvenInfo.CHT_UniqueID = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int.Parse(splitResultArray[i][offset++]));
						targetLeaderCharInvenInfo.CHT_ID = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int.Parse(splitResultArray[i][offset++]));						
						int TotalLevel = int.Parse(splitResultArray[i][offset++]);						
						targetLeaderCharInvenInfo.myCHT_Table = Main.st_GameTableManager.Find_CHT_Table((int)targetLeaderCharInvenInfo.CHT_ID);						
						// The slot is chosen by the position of this user ID in the sort list, not
						// by record order.
						int enemySortIndex = GetEnemySortIndex(targetLeaderCharInfo.m_UserID);
						m_EnemyCharSlot[enemySortIndex].SetData(targetLeaderCharInfo, targetLeaderCharInvenInfo);
					}					
				}

				// 비행기 모두 ON 
				for(int i = 0; i < 5; ++i) {
					// Reactivates the slots hidden by Req_Info before the request.
					m_EnemyCharSlot[i].gameObject.SetActive(true);
				}

				UpdateWindow();
			}
			
			break;
		}
				
		return parseResult;
	}
	
	/// <summary>
	/// Follows the same wait, send and parse steps as REQ_getlogbridgeinfo, but sends only the
	/// select name and user ID.
	/// </summary>
	public IEnumerator REQ_resetlogbridgeattackcnt() {
		// 요청 중일 경우 대기 
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);

		WWWForm form = new WWWForm();
		Dictionary<string,string> postArgs = new Dictionary<string, string>();
		postArgs.Add("select", "resetlogbridgeattackcnt");
		postArgs.Add("UserID", Main.st_UserData.m_UserInfo.ID);
		form.AddField("data", AES256.GetEncryptString(postArgs));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;

		//수신 처리 
		Main.st_PHPServerLayer.ReceivePacket();	
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	/// <summary>
	/// Field 1 of each record is the jewel total and field 2 is the attacks left. Field 0 is not
	/// read. Each record redraws the window and queues message 186.
	/// </summary>
	public string RES_resetlogbridgeattackcnt(string parseResult, string recvDecodedStr) {
		switch(parseResult) {
		case "0":	Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,""); break;
		case "1":	break; //패킷 조작 프로그램 사용자
		case "2":	//	성공시 
			{
				string[] splitResult = recvDecodedStr.Split('&');				
				string[][] splitResultArray = new string[splitResult.Length][];				
				for(int i = 0; i < splitResult.Length; ++i)
					splitResultArray[i] = splitResult[i].Split('`');
				
				for(int i = 0; i < splitResultArray.Length-1; ++i) {
					// 보유 젬 
					long Jewel = long.Parse(splitResultArray[i][1]);

					// 남은 공격 횟수 
					m_LeftAttackCnt = int.Parse(splitResultArray[i][2]);
					
					Main.st_UserData.m_JewelController.SetValue(Jewel);
					
					UpdateWindow();

					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(186));
				}
			}
			break;
		}
		
		return parseResult;
	}

	IEnumerator REQ_getlogbridgereward() {
		// 요청 중일 경우 대기 
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);

		WWWForm form = new WWWForm();
		Dictionary<string,string> postArgs = new Dictionary<string, string>();
		postArgs.Add("select", "getlogbridgereward");
		postArgs.Add("UserID", Main.st_UserData.m_UserInfo.ID);
		form.AddField("data", AES256.GetEncryptString(postArgs));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;

		//수신 처리 
		Main.st_PHPServerLayer.ReceivePacket();	
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	/// <summary>
	/// Fields 2 and 3 are written through Main.st_LogbridgeWindow. UpdateWindow is not called, so
	/// the reward labels keep their old text until the next redraw.
	/// </summary>
	public string RES_getlogbridgereward(string parseResult, string recvDecodedStr) {
		switch(parseResult) {
		case "0":	Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,""); break;
		case "1":	break; //패킷 조작 프로그램 사용자
		case "2":	//	성공시 
			{
				string[] splitResult = recvDecodedStr.Split('&');				
				string[][] splitResultArray = new string[splitResult.Length][];				
				for(int i = 0; i < splitResult.Length; ++i)
					splitResultArray[i] = splitResult[i].Split('`');
				
				for(int i = 0; i < splitResultArray.Length-1; ++i) {
					// 보유 골드 
					long Gold = long.Parse(splitResultArray[i][1]);
					
					// 클리어 보상 
					Main.st_LogbridgeWindow.m_iReward = int.Parse(splitResultArray[i][2]);
					Main.st_LogbridgeWindow.m_iRewardJewel = int.Parse(splitResultArray[i][3]);

					Main.st_UserData.m_GoldController.SetValue(Gold);
					
					// Flags a refresh so the next Req_Info fetches new data.
					m_NeedReq = true;
					
					// Disabled here so the claim cannot be repeated before the next redraw.
					m_BTN_Reward.isEnabled = false;
					CommonFuctions.ActiveSubBtnState(m_BTN_Reward);
				}
			}
			break;
		}
		
		return parseResult;
	}

	/// <summary>
	/// Each frame adds the wall-clock gap since the last frame. If 2.5 seconds pass between frames,
	/// the elapsed time grows by 2.5.
	/// </summary>
	void Update() {
		if(m_BridgeElapsedTime == 0)
			return;

		// 도전 시간을 일정 주기로 체크 해서 갱신 
		System.TimeSpan timeSpan = System.DateTime.Now - m_LastCheckTime;

		m_BridgeElapsedTime = m_BridgeElapsedTime + timeSpan.TotalSeconds;

		m_LastCheckTime = System.DateTime.Now;


		m_Timer = m_Timer - Time.deltaTime;
		if(m_Timer <= 0.0f) {			
			m_Timer = 1.0f;
			// From 3600 seconds on, a fixed text replaces the countdown.
			if(m_BridgeElapsedTime >= 3600) {
				m_Time.text = "시간초과";
			}
			else {
				UpdateLeftBattleTimeLabel();
			}
		}
	}

	/// <summary>
	/// The fraction is cut off by the cast. Elapsed 1000.4 gives 2599 seconds left, so SEC is 19,
	/// MIN is 43 and the label reads "43:19". Minutes are taken modulo 60, so any whole hours are
	/// dropped.
	/// </summary>
	void UpdateLeftBattleTimeLabel() {
		int leftBattleTime = (int)(3600 - m_BridgeElapsedTime);
		
		int SEC = leftBattleTime % 60;
		int MIN = leftBattleTime / 60;
		
		MIN = MIN % 60;

		m_Time.text = string.Format("{0:00}:{1:00}", 
		                            MIN, 
		                            SEC);
	}
}
