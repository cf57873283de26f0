/*
 * Drives the clan base info window: it shows one base's owner, costs and stats, lists the clans
 * registered to attack it, and starts the base battle stage. OpenWindow stores the chosen
 * AzitTable and starts the getazitinfo request. RES_getazitinfo parses the reply into the shared
 * table and m_ClanList, then UpdateWindow fills the labels and rebuilds the pooled list. Each REQ_
 * coroutine waits for the shared server layer to go idle, posts an encrypted field dictionary and
 * parses the reply. Each RES_ method splits its rowData on '&' into rows and on '`' into fields,
 * and skips the last row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AzitInfoWindow : MonoBehaviour
{
	/// <summary>
	/// Panel used to slide this window in and out; InitGUI must run before OpenWindow or
	/// CloseWindow uses it.
	/// </summary>
	NGUI_MyPanelManager m_cMyPanelManager = null;

	public bool m_isVisible = false;

	UIPanel m_cScrollPanel = null;
	UIScrollView m_cScrollView = null;
	UIGrid m_cScrollGrid = null;
	/// <summary>
	/// Hidden template cloned by GetEmptySlot for every list row.
	/// </summary>
	GameObject m_ListSlot = null;


	/// <summary>
	/// Base shown by the window, set by OpenWindow; the button handlers and UpdateWindow read it
	/// without a null check.
	/// </summary>
	public AzitTable m_pCurAZT = null;

	UISprite m_cAzitImg = null;
	UILabel m_cAzitTitle = null;
	UILabel m_cAzitAttackPoint = null;
	UILabel m_cAzitItem = null;
	UILabel m_cLegion = null;
	UILabel m_cLegionLeader = null;
	UIButton m_cAttackBtn = null;
	UIButton m_cRegBtn = null;
	UILabel m_cRegPrice = null;
	UILabel m_cAttackPrice = null;
	public UILabel m_AzitStateLabel = null;
	UILabel m_cConquerTimeLabel = null;

	/// <summary>
	/// Set by UpdateWindow from the level table; it stays 0 until the first info reply, so
	/// ClickRegBtn's gold check cannot fail before then.
	/// </summary>
	int m_iRegPrice = 0;
	public int m_iAttackPrice = 0;

	/// <summary>
	/// Pool of row slots; m_bInUse marks the active ones, and ClearList hides slots without
	/// removing them.
	/// </summary>
	List<AzitBattleRegClanListSlot> m_cRegSlotList = new List<AzitBattleRegClanListSlot>();

	public List<ClanData> m_ClanList = new List<ClanData>();

	/// <summary>
	/// Countdown for the one-shot scroll refresh in Update; the huge value keeps it from firing
	/// until UpdateList sets it to 0.1.
	/// </summary>
	float m_timer = 999999999;

	/// <summary>
	/// Reused by every endazit reply, whether it succeeded or failed, and passed to the result
	/// window.
	/// </summary>
	AzitResultInfo m_pResultInfo = new AzitResultInfo();

	bool m_bInit			= false;
	bool m_bAttackOK	  	= false;
	bool m_bBattleNow		= false;

	/// <summary>
	/// Sent as LastMessageTime by REQ_reportreducehp.
	/// </summary>
	long m_timer2 = 0;

	UILabel m_lblPlayerHP = null;
	UILabel m_lblPlayerAP = null;
	UILabel m_lblPlayerRecoveryHP = null;

	int m_iCurPlayerHP = 0;

	StageStateTable m_pCurSST = null;

	/// <summary>
	/// Looks up every widget by UI id and binds the button handlers by method name, so renaming
	/// CloseWindow or a Click method breaks its button. The m_bInit guard makes repeat calls do
	/// nothing.
	/// </summary>
	public void InitGUI()
	{
		if(m_bInit)
				return;
		m_bInit = true;

		m_cMyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(NGUI_IDManager.UIID.Azit_WindowPanel);

		m_cScrollView = NGUI_IDManager.FindInID<UIScrollView>(NGUI_IDManager.UIID.Azit_List_ScrollPanel);

		m_cScrollPanel = NGUI_IDManager.FindInID<UIPanel>(NGUI_IDManager.UIID.Azit_List_ScrollPanel);

		m_cScrollGrid = NGUI_IDManager.FindInID<UIGrid>(NGUI_IDManager.UIID.Azit_List_ScrollViewGrid);
		
		m_ListSlot = NGUI_IDManager.FindInID<Transform>(NGUI_IDManager.UIID.Azit_AzitBattleRegClanListSlot).gameObject;
		// The template stays inactive; only its clones under the grid are shown.
		m_ListSlot.SetActive(false);

		NGUI_IDManager.SetButtonEvent(NGUI_IDManager.UIID.Azit_CloseBtn, gameObject, "CloseWindow");

		m_cAzitImg = NGUI_IDManager.FindInID<UISprite>(NGUI_IDManager.UIID.Azit_AzitImg);
		m_cAzitTitle = NGUI_IDManager.FindInID<UILabel>(NGUI_IDManager.UIID.Azit_AzitTitle);
		m_cAzitAttackPoint = NGUI_IDManager.FindInID<UILabel>(NGUI_IDManager.UIID.Azit_AzitAttackPoint);
		m_cAzitItem = NGUI_IDManager.FindInID<UILabel>(NGUI_IDManager.UIID.Azit_AzitItem);
		m_cLegion = NGUI_IDManager.FindInID<UILabel>(NGUI_IDManager.UIID.Azit_Legion);
		m_cLegionLeader = NGUI_IDManager.FindInID<UILabel>(NGUI_IDManager.UIID.Azit_LegionLeader);

		NGUI_IDManager.SetButtonEvent(NGUI_IDManager.UIID.Azit_AttackBtn, gameObject, "ClickAttackBtn");
		NGUI_IDManager.SetButtonEvent(NGUI_IDManager.UIID.Azit_TestAttackBtn, gameObject, "ClickTestAttackBtn");
		NGUI_IDManager.SetButtonEvent(NGUI_IDManager.UIID.Azit_RegBtn, gameObject, "ClickRegBtn");

		m_cAttackBtn = NGUI_IDManager.FindInID<UIButton>(NGUI_IDManager.UIID.Azit_AttackBtn);
		m_cRegBtn = NGUI_IDManager.FindInID<UIButton>(NGUI_IDManager.UIID.Azit_RegBtn);
		
		m_cRegPrice = NGUI_IDManager.FindInID<UILabel>(NGUI_IDManager.UIID.Azit_RegPrice);
		m_cAttackPrice = NGUI_IDManager.FindInID<UILabel>(NGUI_IDManager.UIID.Azit_AttackPrice);
		m_AzitStateLabel = NGUI_IDManager.FindInID<UILabel>(NGUI_IDManager.UIID.Azit_AzitBattleState);
		m_cConquerTimeLabel = NGUI_IDManager.FindInID<UILabel>(NGUI_IDManager.UIID.Azit_ConquerTime);
		
		NGUI_IDManager.SetButtonEvent(NGUI_IDManager.UIID.Azit_UpdateBtn, gameObject, "ClickUpdateConquerState");

		m_lblPlayerHP = NGUI_IDManager.FindInID<UILabel>(NGUI_IDManager.UIID.Azit_PlayerHP);
		m_lblPlayerAP = NGUI_IDManager.FindInID<UILabel>(NGUI_IDManager.UIID.Azit_PlayerAP);
		m_lblPlayerRecoveryHP = NGUI_IDManager.FindInID<UILabel>(NGUI_IDManager.UIID.Azit_PlayerRecoveryHP);
	}

	/// <summary>
	/// Asks the server again for the current base, and the reply repaints the whole window.
	/// </summary>
	void ClickUpdateConquerState()
	{
		StartCoroutine(REQ_getazitinfo(m_pCurAZT.cidx));
	}

	//클랜등록 버튼
	void ClickRegBtn()
	{
		// Only the clan owner may register: the owner UID is compared with this device's UID, and
		// anyone else gets message 168.
		if(Main.st_UserData.m_MyClanData.clanOwnerUID != Main.st_UserData.m_UserInfo.deviceUID)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(168));
			return;
		}

		// Checks m_iRegPrice on the client before sending, so a shortage shows message 125 without
		// a request.
		if( !Main.st_UserData.m_GoldController.isEnoughValue(m_iRegPrice) )
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
			return;
		}

		StartCoroutine(REQ_regazitattack(m_pCurAZT.cidx, Main.st_UserData.m_UserInfo.clanIDX));
	}

	/// <summary>
	/// Opens the deck window with the same fixed stage record that OpenAzitStage builds (world 15,
	/// stage 1000, index 250); change them together.
	/// </summary>
	void ClickAttackBtn()
	{
		//아지트 스테이지는 무조껀 15--1000
		StageStateTable _curState = new StageStateTable();
		_curState.worldID = 15;
		_curState.stageID = 1000;
		_curState.stageIndex = 250;
		m_pCurSST = _curState;
		
		Main.st_DeckWindowManager.OpenWindow(m_pCurSST, "점령전", StageType.Azit, 0);
	}

	void ClickTestAttackBtn()
	{
		//아지트 스테이지는 무조껀 15--1000
		StageStateTable _curState = new StageStateTable();
		_curState.worldID = 15;
		_curState.stageID = 1000;
		_curState.stageIndex = 250;
		m_pCurSST = _curState;
		
		Main.st_DeckWindowManager.OpenWindow(m_pCurSST, "테스트점령전", StageType.TestAzit, 0);
	}

	/// <summary>
	/// Starts a test battle with no server round trip. The attack point comes from a table keyed on
	/// cidx 0 to 6, and any other index leaves it 0.
	/// </summary>
	public void ClickTestAttackBtn2()
	{
		Main.st_Stage.m_StageType = StageType.TestAzit;

		long iAttackPoint = 0;
		switch(m_pCurAZT.cidx)
		{
		case 6:// 그림자신전
			iAttackPoint = 90000000000;
			break;
		case 5:// 지하미궁
			iAttackPoint = 18000000000;
			break;
		case 4:// 고대신전
			iAttackPoint = 15000000000;
			break;
		case 3:// 마룡수도
			iAttackPoint = 12000000000;
			break;
		case 2:// 용병길드
			iAttackPoint = 9000000000;
			break;
		case 1:// 성기사군
			iAttackPoint = 6000000000;
			break;
		case 0:// 드림웨이버
			iAttackPoint = 3000000000;
			break;
		}

		ServerStageStartInfo _startInfo = new ServerStageStartInfo();
		
		// Builds an empty drop and reward record in the same way RES_startazit does, with every
		// drop slot set to -1.
		_startInfo.dropNo = 0;
		_startInfo.dropUIDX[0] = -1;
		_startInfo.dropUIDX[1] = -1;
		_startInfo.dropUIDX[2] = -1;
		_startInfo.rwdItemCnt = 0;
		_startInfo.rwdItemCardCnt = 0;

		_startInfo.attackPoint = iAttackPoint;

		Main.st_BattleManager.SetServerStageStartInfo(_startInfo);
		Main.st_DeckWindowManager.CloseWindow();

		// Both windows must close before the stage opens.
		CloseWindow();
				
		Main.st_BattleManager.ResetGroupInfo();
		
		// OpenAzitStage sets the stage type to Azit, so the type is set back to TestAzit after it
		// returns.
		OpenAzitStage();
		
		//스테이지 타입 : 아지트
		Main.st_Stage.m_StageType = StageType.TestAzit;
	}

	/// <summary>
	/// Fields are blanked at once, and the real values arrive only when the info reply calls
	/// UpdateWindow.
	/// </summary>
	public void OpenWindow(AzitTable pAZT)
	{
		m_pCurAZT = pAZT;

		ClearWindow();

		StartCoroutine( REQ_getazitinfo(m_pCurAZT.cidx) );

		Main.st_LobbyWindowManager.ShowGoldPanel(true); 

		m_cMyPanelManager.BringIn();
		m_isVisible = true;
	}

	/// <summary>
	/// Also empties the clan list and calls UpdateList, which hides every pooled row.
	/// </summary>
	void ClearWindow()
	{
		m_ClanList.Clear();
		UpdateList();

		m_cAzitTitle.text = string.Empty;
		m_cAzitAttackPoint.text = string.Empty;
		m_cAzitItem.text = string.Empty;
		m_cLegion.text = string.Empty;
		m_cLegionLeader.text = string.Empty;
		m_cRegPrice.text = string.Empty;
		m_cAttackPrice.text = string.Empty;
		m_cConquerTimeLabel.text = string.Empty;
	}

	/// <summary>
	/// Sets the status label and flags from the map window's battle state: state 0 sets
	/// m_bBattleNow and clears m_bAttackOK. Other states show a label by nMasterUID, where -1 means
	/// no owner.
	/// </summary>
	void UpdateWindow()
	{
		if(Main.st_AzitMapWindow.m_AzitBattleState == 0)
		{
			m_bBattleNow = true;
			m_bAttackOK = false;
			
			m_AzitStateLabel.text = "등록가능";
		}
		else
		{
			m_bBattleNow = false;

			if(m_pCurAZT.nMasterUID != -1)
			{
				m_AzitStateLabel.text = "점령됨";

				m_bAttackOK = false;
			}
			else
			{
				m_AzitStateLabel.text = "점령전진행중";

				m_bAttackOK = true;
			}
		}

		// Override: when the battle's unique index is the player's clan and this base is the
		// clan's town, state 0 allows the attack.
		if(Main.st_AzitMapWindow.m_AzitBattleUniqueIndex == Main.st_UserData.m_MyClanData.clanIDX && 
		   m_pCurAZT.cidx == Main.st_UserData.m_MyClanData.townIDX)
		{
			if(Main.st_AzitMapWindow.m_AzitBattleState == 0)
				m_bAttackOK = true;
		}

		// Sprite names start at 1, so cidx 0 gives "ui_guildworld_1".
		m_cAzitImg.spriteName = string.Format("ui_guildworld_{0}", (m_pCurAZT.cidx + 1));
		m_cAzitImg.MakePixelPerfect();

		m_cAzitTitle.text = string.Format("Lv.{0} {1}", m_pCurAZT.level, m_pCurAZT.cName[Main.st_UserData.m_LanguageIdx]);
		m_cAzitAttackPoint.text = string.Format("{0}", m_pCurAZT.ClanName);

		CharLevelTable _pLvTable = Main.st_GameTableManager.Find_LVT_Table(m_pCurAZT.level);
		// The int cast applies before the multiply, so the fraction of getEXP is dropped and the
		// whole number is tripled.
		m_cAzitItem.text = string.Format("{0:N0}", (int)_pLvTable.getEXP * 3);
		m_cLegion.text = string.Format("{0}", m_pCurAZT.UniqNo);
		m_cLegionLeader.text = string.Format("{0}", m_pCurAZT.OwnerName);

		m_cRegPrice.text = string.Format("{0:N0}", _pLvTable.itemValue);
		// Same shape as the stored price below: the cast comes first, so a CtrlExp of 150 shows
		// and stores 1500.
		m_cAttackPrice.text = string.Format("{0:N0}", (int)_pLvTable.CtrlExp * 10);
		
		m_cConquerTimeLabel.text = string.Format("{0:N0}", m_pCurAZT.nAttackTime);

		m_iRegPrice = (int)_pLvTable.itemValue;
		
		m_iAttackPrice = (int)_pLvTable.CtrlExp * 10;

		m_lblPlayerHP.text = string.Format("{0:N0}", m_pCurAZT.iHp);
		m_lblPlayerAP.text = string.Format("{0:N0}", m_pCurAZT.iAp);
		m_lblPlayerRecoveryHP.text = string.Format("{0:N0}", m_pCurAZT.iHPRCVPT);

		// Rebuilds the rows from m_ClanList, which the reply filled just before this call.
		UpdateList();

	}

	/// <summary>
	/// Sets the stage type and the current stage record on the shared stage object before OpenStage
	/// reads them, then closes the map window.
	/// </summary>
	void OpenAzitStage()
	{
		StageStateTable _curState = new StageStateTable();
		_curState.worldID = 15;
		_curState.stageID = 1000;
		_curState.stageIndex = 250;
		m_pCurSST = _curState;

		Main.st_Stage.m_StageType = StageType.Azit;

		Main.st_Stage.m_CurSST = m_pCurSST;

		Main.st_Stage.OpenStage(Main.st_Stage.m_CurSST);

		Main.st_AzitMapWindow.CloseWindow();
	}

	public void CloseWindow()
	{
		// Hides the gold panel that OpenWindow showed and resets the map window's focus.
		Main.st_LobbyWindowManager.ShowGoldPanel(false); 

		Main.st_AzitMapWindow.SetResetFocus();
		m_cMyPanelManager.Dismiss();
		m_isVisible = false;
	}

	private void ClearList()
	{
		for(int i=0; i<m_cRegSlotList.Count; i++)
		{
			if(m_cRegSlotList[i].m_bInUse == true)
			{
				m_cRegSlotList[i].m_bInUse = false;
				m_cRegSlotList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns the first idle pooled slot. Otherwise it clones the template under the grid and
	/// removes any UIPanel from the clone, so the row is drawn by the scroll panel. If the clone
	/// has no slot component, it returns null and nothing joins the pool.
	/// </summary>
	private AzitBattleRegClanListSlot GetEmptySlot()
	{
		for(int i=0; i<m_cRegSlotList.Count; i++)
		{
			if(m_cRegSlotList[i].m_bInUse == false)
			{
				m_cRegSlotList[i].m_bInUse = true;
				m_cRegSlotList[i].gameObject.SetActive(true);
				return m_cRegSlotList[i];
			}
		}

		// 없으면 만들어서 추가한다.

		GameObject _go = NGUITools.AddChild(m_cScrollGrid.gameObject, m_ListSlot);

		UIPanel _pPanel = _go.GetComponent<UIPanel>();
		if(_pPanel)
			Destroy(_pPanel);

		AzitBattleRegClanListSlot _slot = _go.GetComponent<AzitBattleRegClanListSlot>();
		if (_slot != null)
		{
			_slot.m_bInUse = true;
			_slot.gameObject.SetActive(true);
			m_cRegSlotList.Add(_slot);
		}

		return _slot;
	}

	/// <summary>
	/// Comparison for List.Sort that orders by leftHP from high to low; equal values compare as 0.
	/// </summary>
	public int LeftHPSort(ClanData a, ClanData b) 
	{
		if(a.leftHP < b.leftHP)
			return 1;
		else if (a.leftHP > b.leftHP)
			return -1;

		return 0;
	}

	/// <summary>
	/// Hides every row, sorts the clans by leftHP, and fills one pooled slot per non-null clan.
	/// Each slot is named by its share of HP lost, and it arms the Update timer so the scroll view
	/// refreshes 0.1 s later.
	/// </summary>
	public void UpdateList()
	{
		ClearList();

		m_ClanList.Sort(LeftHPSort);

		for(int i=0; i<m_ClanList.Count; i++)
		{
			ClanData _ClanData = (ClanData)m_ClanList[i];
			if(_ClanData == null)
				continue;

			AzitBattleRegClanListSlot _pSlot = GetEmptySlot();
			if(_pSlot != null)
			{
				_pSlot.SetData(_ClanData, i);

				// A row is matched to the player's clan by comparing captainUID with the user's
				// clanIDX, and that row is named "00000".
				if(_ClanData.captainUID == Main.st_UserData.m_UserInfo.clanIDX)
				{
					_pSlot.name = string.Format("{0}", "00000");
				}
				else
				{
					// Example: with leftHP 300 and nMaxHp 1000 the ratio is 0.7, which gives 10000
					// - 70 = 9930, formatted "09930".
					float _fRatio = 1.0f - ((float)_ClanData.leftHP / (float)_ClanData.nMaxHp);
					_pSlot.name = string.Format("{0:00000}", 10000.0f - (_fRatio * 100.0f));
				}
			}
		}

		// animateSmoothly is switched on before the deferred refresh below.
		m_cScrollGrid.animateSmoothly	= true;
		m_timer = 0.1f;
	}

	/// <summary>
	/// Fires once per UpdateList: when the countdown passes zero it is reset to the sentinel, so
	/// the block does not repeat.
	/// </summary>
	void Update()
	{
		m_timer -= Time.deltaTime;
		if(m_timer < 0.0f)
		{
			m_timer = 999999999;
			// Setting alpha to a different value and back makes NGUI treat the panel as changed
			// and redraw it.
			m_cScrollPanel.alpha = 0.999f;
			m_cScrollPanel.alpha = 1.0f;

			if(m_cScrollView.verticalScrollBar != null)
				m_cScrollView.verticalScrollBar.value = 0.01f;

			if(m_cScrollView.verticalScrollBar != null)
				m_cScrollView.verticalScrollBar.value = 0.000f;

			// Scrollbars and position are recomputed for the new rows, and the bar is set to 0
			// again afterward so the layout pass cannot leave it elsewhere.
			m_cScrollView.UpdateScrollbars(true);
			m_cScrollView.UpdatePosition();

			if(m_cScrollView.verticalScrollBar != null)
				m_cScrollView.verticalScrollBar.value = 0.000f;
		}
	}
	
	IEnumerator REQ_getazitinfo(int _iIndex)
	{
		// Polls every 0.1 s until the shared server layer has no request in flight, because the
		// layer holds one WWW at a time.
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);
        
        WWWForm _form = new WWWForm();
		
		Dictionary<string, string> _postDataDic = new Dictionary<string, string>();
		_postDataDic.Add("select", "getazitinfo");
        _postDataDic.Add("UserID", Main.st_UserData.m_UserInfo.deviceUID);
        _postDataDic.Add("AzitIndex", _iIndex.ToString());
        // The whole payload is sent as one AES256-encrypted field named "data".
        _form.AddField("data", AES256.GetEncryptString(_postDataDic));

		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, _form);
		Main.st_PHPServerLayer.SentPacket();

		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();

        if( Main.st_PHPServerLayer.ParseDownloadData() == "1")
        {
        }
	}

    /// <summary>
    /// On "1", row 0 holds the base header: index, battle state, next start and end times, master
    /// UID, clan name, unique number and owner name. Rows 1 through Length-2 each hold one
    /// registered clan. Codes other than "0" and "1" do nothing here.
    /// </summary>
    public string RES_getazitinfo(string errCode, string rowData)
	{
        switch (errCode)
		{
		case "0":	// 정보가 올바르지 않습니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(0));
			break;
		case "1":	// 정상
            {
				string[] _tokenizer = rowData.Split ( "&"[0] );
				string[][] _resList = new string[_tokenizer.Length][];
                for(int i=0; i<_tokenizer.Length; i++)
                {
					_resList[i] = _tokenizer[i].Split("`"[0]);
                }

                int c = 0;

                int _iAzitIndex = int.Parse(_resList[0][c++]);

                // The header is written into the table entry for the returned index, and
                // UpdateWindow later reads m_pCurAZT.
                AzitTable _AZT = Main.st_GameTableManager.Find_AZT_Table(_iAzitIndex);
                Main.st_AzitMapWindow.m_AzitBattleState 			= int.Parse(_resList[0][c++]);
                Main.st_AzitMapWindow.m_NextAzitBattleTime 		= CommonFuctions.strToTime(_resList[0][c++]);
                Main.st_AzitMapWindow.m_NextAzitBattleEndTime 		= CommonFuctions.strToTime(_resList[0][c++]);

                _AZT.nMasterUID = int.Parse(_resList[0][c++]);
                _AZT.ClanName = _resList[0][c++];
                _AZT.UniqNo = int.Parse(_resList[0][c++]);
                _AZT.OwnerName = _resList[0][c++];

                m_ClanList.Clear();

				// Starts at 1 to skip the header row; the upper bound skips the empty piece after
				// the trailing '&'. Example: "h&a&b&" splits into 4 pieces and parses clans a and
				// b.
				for(int i=1; i<_resList.Length-1; i++)
				{
					// Each row's fields start at 0 again, so the counter must be reset.
					c = 0; //초기화 해줘야 합니다

					ClanData _ClanData = new ClanData();

					_ClanData.captainUID 		= int.Parse(_resList[i][c++]);
					_ClanData.ClanName 			= _resList[i][c++];
					_ClanData.OwnerName 		= _resList[i][c++];
					_ClanData.UniqNo 			= int.Parse(_resList[i][c++]);
					_ClanData.townIDX 			= int.Parse(_resList[i][c++]);
					_ClanData.grade 			= int.Parse(_resList[i][c++]);

					_ClanData.leftHP 			= long.Parse(_resList[i][c++]);
					_ClanData.nMaxHp 			= long.Parse(_resList[i][c++]);
					_ClanData.clanLevel 		= int.Parse(_resList[i][c++]);

					m_ClanList.Add(_ClanData);
				}
                UpdateWindow();
			}
			break;
		}

        return errCode;
	}

	/// <summary>
	/// Sends StageStartCnt together with the base and clan indexes; the reply then updates the
	/// count, the gold and the attack point.
	/// </summary>
	public IEnumerator REQ_startazit(int _iAzitIndex, int _iClanIndex)
	{
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);
		
		WWWForm _form = new WWWForm();
		
		Dictionary<string, string> _postDataDic = new Dictionary<string, string>();
		_postDataDic.Add("select", "startazit");
		_postDataDic.Add("UserID", Main.st_UserData.m_UserInfo.deviceUID);
		_postDataDic.Add("StageStartCnt", Main.st_UserData.m_UserInfo.stageStartCnt.ToString());
		_postDataDic.Add("AttackAzitIndex", _iAzitIndex.ToString());
		_postDataDic.Add("ClanIndex", _iClanIndex.ToString());
		_form.AddField("data", AES256.GetEncryptString(_postDataDic));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, _form);
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();

		if( Main.st_PHPServerLayer.ParseDownloadData() == "1")
		{
		}
		
	}
	
	/// <summary>
	/// Each error code maps to one message. On "1", fields 1 to 3 of each row give the new stage
	/// start count, gold and attack point, and field 0 is not read. Then the deck and info windows
	/// close and the base stage opens.
	/// </summary>
	public string RES_startazit(string errCode, string rowData)
	{
		switch (errCode)
		{
		case "0":	// 정보가 올바르지 않습니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(0));
			break;
		case "2":	// 진행 중인 클랜이 아닙니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(170));
			break;
		case "3":	// 공격하려는 아지트는 없는 아지트입니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(171));
			break;
		case "4":	// 클랜 정보가 일치하지 않습니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(172));
			break;
		case "5":	// 공격력 정보가 올바르지 않습니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(173));
			break;
		case "6":	// 골드가 부족합니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
			break;
		case "7":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(174));
			break;
		case "1":	// 정상
		{
			string[] _tokenizer = rowData.Split ( "&"[0] );
			string[][] _resList = new string[_tokenizer.Length][];
			for(int i=0; i<_tokenizer.Length; i++)
			{
				_resList[i] = _tokenizer[i].Split("`"[0]);
			}
			
			for(int i=0; i<_resList.Length-1; i++)
			{
				Main.st_Stage.m_StageType = StageType.Azit;
				
				//스테이지 횟수 갱신
				Main.st_UserData.m_UserInfo.stageStartCnt = int.Parse(_resList[i][1]);
				
				//현재 재화 정보를 갱신합니다.
				long _curGold = long.Parse(_resList[i][2]);
				Main.st_UserData.m_GoldController.SetValue(_curGold);
				
				//현재 스테이지 보상을 체크하여 틱 정보 전송 정보를 업데이트 합니다.
				long _iModifyPoint = long.Parse(_resList[i][3]);
				ServerStageStartInfo _startInfo = new ServerStageStartInfo();

				_startInfo.dropNo = 0;
				_startInfo.dropUIDX[0] = -1;
				_startInfo.dropUIDX[1] = -1;
				_startInfo.dropUIDX[2] = -1;
				_startInfo.rwdItemCnt = 0;
				_startInfo.rwdItemCardCnt = 0;

				_startInfo.attackPoint = _iModifyPoint;

				Main.st_BattleManager.SetServerStageStartInfo(_startInfo);
			}
			
			// The closing and stage setup run once, after all rows are applied; this order matches
			// ClickTestAttackBtn2.
			Main.st_DeckWindowManager.CloseWindow();

			CloseWindow();
			
			Main.st_BattleManager.ResetGroupInfo();
			
			OpenAzitStage();
		}
			break;
		}
		
		return errCode;
	}

	/// <summary>
	/// Sends the clan's security code along with the clan and base indexes for registration.
	/// </summary>
	public IEnumerator REQ_regazitattack(int _iAzitIndex, int _iClanIndex)
	{
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);
		
		WWWForm _form = new WWWForm();
		
		Dictionary<string, string> _postDataDic = new Dictionary<string, string>();
		_postDataDic.Add("select", "regazitattack");
		_postDataDic.Add("UserID", Main.st_UserData.m_UserInfo.deviceUID);
		_postDataDic.Add("AttackAzitIndex", _iAzitIndex.ToString());
		_postDataDic.Add("ClanIndex", _iClanIndex.ToString());
		_postDataDic.Add("ClanSecurityCode", Main.st_UserData.m_MyClanData.clanSecurityCode.ToString());
		_form.AddField("data", AES256.GetEncryptString(_postDataDic));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, _form);
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();

		if( Main.st_PHPServerLayer.ParseDownloadData() == "1")
		{
		}
		
	}
	
	/// <summary>
	/// On "1", gold is set from field 1 of each row. The base info is then requested again so the
	/// clan list shows the new registration, and message 207 is shown.
	/// </summary>
	public string RES_regazitattack(string errCode, string rowData)
	{
		switch (errCode)
		{
		case "0":	// 정보가 올바르지 않습니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(0));
			break;
		case "2":	// 해당 클랜이 없습니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(175));
			break;
		case "3":	// 해당 클랜이 선택한 아지트가 있습니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(176));
			break;
		case "4":	// 골드가 부족합니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
			break;
		case "1":	// 정상
		{
			string[] _tokenizer = rowData.Split ( "&"[0] );
			string[][] _resList = new string[_tokenizer.Length][];
			for(int i=0; i<_tokenizer.Length; i++)
			{
				_resList[i] = _tokenizer[i].Split("`"[0]);
			}
			
			for(int i=0; i<_resList.Length-1; i++)
			{
				//miscInfoTable의 골드를 차감함
				long _curGold = long.Parse(_resList[i][1]);
				Main.st_UserData.m_GoldController.SetValue(_curGold);
			}
			
			//1.갱신을 위해 다시 요청합니다.
			StartCoroutine(REQ_getazitinfo(m_pCurAZT.cidx));

			//성공했다고 팝업을 띄운다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(207));

		}
			break;
		}
		
		return errCode;
	}


	//점령전 싸움 끝
	public IEnumerator REQ_endazit()
	{
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);

		WWWForm _form = new WWWForm();
		
		Dictionary<string, string> _postDataDic = new Dictionary<string, string>();
		_postDataDic.Add("select", "endazit");
		_postDataDic.Add("UserID", Main.st_UserData.m_UserInfo.deviceUID);
		_postDataDic.Add("StageStartCnt", Main.st_UserData.m_UserInfo.stageStartCnt.ToString());
		_postDataDic.Add("ClanIndex", Main.st_UserData.m_UserInfo.clanIDX.ToString());

		ServerStageStartInfo _startInfo = Main.st_BattleManager.GetClientStageStartInfo();		
		_postDataDic.Add("AttackPoint", _startInfo.getCoin.ToString());
		_postDataDic.Add("CurBossHP", Main.st_BattleManager.m_AzitBattleBoss.m_cStat.maxLimitHP.ToString());
		// The attack value is logged through AnalyticsNearValue with a step of 10000.
		Main.st_googleAnalytics.LogEvent("아지트전레벨별 공격력", CommonFuctions.AnalyticsMyCharAverageALevelString(), "AttackStr = " + CommonFuctions.AnalyticsNearValue((long)_startInfo.getCoin, 10000), 0);
		Main.st_AchievementListWindow.AddAchievementCnt(AchievementType.CONQUER, 1);
		
		_form.AddField("data", AES256.GetEncryptString(_postDataDic));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, _form);
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();

        if (Main.st_PHPServerLayer.ParseDownloadData() == "1")
        {
        }
		
	}
    
	/// <summary>
	/// Every listed error code shows its message and adds 1 to the local stage start count. On "1"
	/// the count comes from the server instead. Any code other than "1" also builds the result from
	/// local boss stats, so the result window opens in every case.
	/// </summary>
	public string RES_endazit(string errCode, string rowData)
	{
        switch (errCode)
		{
		case "0":	// 정보가 올바르지 않습니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(0));
			Main.st_UserData.m_UserInfo.stageStartCnt += 1;
			break;
		case "2":	// 진행 중인 클랜이 아닙니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(170));
			Main.st_UserData.m_UserInfo.stageStartCnt += 1;
			break;
		case "3":	// 공격력 정보가 올바르지 않습니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(173));
			Main.st_UserData.m_UserInfo.stageStartCnt += 1;
			break;
		case "4":	// 클랜 정보가 일치하지 않습니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(172));
			Main.st_UserData.m_UserInfo.stageStartCnt += 1;
			break;
		case "5":	// 현재 아지트 정보가 없습니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(171));
			Main.st_UserData.m_UserInfo.stageStartCnt += 1;
			break;
		case "1":	// 정상
            {
				string[] _tokenizer = rowData.Split ( "&"[0] );
				string[][] _resList = new string[_tokenizer.Length][];
                for(int i=0; i<_tokenizer.Length; i++)
                {
					_resList[i] = _tokenizer[i].Split("`"[0]);
                }

				for(int i=0; i<_resList.Length-1; i++)
                {
					int ri=0;

					//받은인덱스 처리
					string _sAzitIdx = _resList[i][ri++];
					// Field 0 is read but not used; field 1 replaces the stage start count.
					Main.st_UserData.m_UserInfo.stageStartCnt = int.Parse(_resList[i][ri++]);

					// Parsed through double, so a decimal or exponent string is accepted and then
					// truncated to long.
					m_pResultInfo.m_iBasePoint = (long)double.Parse(_resList[i][ri++]);

					m_pResultInfo.m_iCurPoint = long.Parse(_resList[i][ri++]);
					m_pResultInfo.m_nOwnerIdx = int.Parse(_resList[i][ri++]);
					m_pResultInfo.m_nFirstGet = int.Parse(_resList[i][ri++]);
					m_pResultInfo.m_lGetCoin = long.Parse(_resList[i][ri++]);

					// nFirstGet 1 shows message 177; any other value shows message 178 formatted
					// with the base point.
					if(m_pResultInfo.m_nFirstGet == 1)
						Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(177));
					else
					{
						string _sOutText = string.Format(ErrorList.GetErrorText(178), m_pResultInfo.m_iBasePoint);
						Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, _sOutText);
					}

					Main.st_AzitResultWindow.OpenWindow(m_pResultInfo);		// 보상을 보여줍니다.
                }
			}
			break;
		}

		// This fallback also covers codes not listed in the switch, which show no message and
		// leave the count unchanged.
		if(errCode != "1")
		{
			m_pResultInfo.m_iBasePoint	= (long)(double)Main.st_BattleManager.m_AzitBattleBoss.m_cStat.maxLimitHP;
			m_pResultInfo.m_iCurPoint	= (long)(double)Main.st_BattleManager.m_AzitBattleBoss.m_cStat.oriMaxLimitHP;
			m_pResultInfo.m_nOwnerIdx	= Main.st_UserData.m_MyClanData.townIDX;

			ServerStageStartInfo	_startInfo = Main.st_BattleManager.GetClientStageStartInfo();
			m_pResultInfo.m_nFirstGet	= 0;
			m_pResultInfo.m_lGetCoin	= (long)_startInfo.getCoin;
			
			Main.st_AzitResultWindow.OpenWindow(m_pResultInfo);		// 보상을 보여줍니다.
		}

        return errCode;
	}

	/// <summary>
	/// Countdown for the notice text in RES_reportreducehp, starting at 3 and reset to 3 each time
	/// it fires.
	/// </summary>
	float m_basetime = 3.0f;
	//점령전 공격 횟수 보고
	public IEnumerator REQ_reportreducehp()
	{
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);
		
		WWWForm _form = new WWWForm();
		
		Dictionary<string, string> _postDataDic = new Dictionary<string, string>();
		_postDataDic.Add("select", "reportreducehp");
		_postDataDic.Add("UserID", Main.st_UserData.m_UserInfo.deviceUID);
		_postDataDic.Add("ClanIndex", Main.st_UserData.m_MyClanData.captainUID.ToString());
		_postDataDic.Add("LastMessageTime", m_timer2.ToString());
		
		ServerStageStartInfo _startInfo = Main.st_BattleManager.GetClientStageStartInfo();		
		_postDataDic.Add("reportAttackPoint", _startInfo.attackPoint_2.ToString());
		
		_startInfo.attackPoint_2 = 0;
		_startInfo.attackPoint_2_L = int.MaxValue;
		_startInfo.m_curTime = Time.time;
		_form.AddField("data", AES256.GetEncryptString(_postDataDic));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, _form);
		Main.st_PHPServerLayer.m_isSending = true;
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.m_isSending = false;
		if( Main.st_PHPServerLayer.ParseDownloadData() == "1")
		{
		}
		
	}
	
	/// <summary>
	/// Fields start at index 1: the boss's current HP, then a notice flag. On "1" each row can
	/// lower the local boss HP but never raises it.
	/// </summary>
	public string RES_reportreducehp(string errCode, string rowData)
	{
		switch(errCode)
		{
		case "0":	// 정보가 올바르지 않습니다.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(0));
			break;
		
		case "1":	// 정상
		{
			string[] _tokenizer = rowData.Split("&"[0]);
			string[][] _resList = new string[_tokenizer.Length][];
			for(int i=0; i<_tokenizer.Length; i++)
			{
				_resList[i] = _tokenizer[i].Split("`"[0]);
			}
			
			for(int i=0; i<_resList.Length-1; i++)
			{
				int index = 1;
				long _curHP = long.Parse(_resList[i][index++]);
				long _isNotice = long.Parse(_resList[i][index++]);

				// The counter drops by 1 for each notice and fires only below zero: 3, 2, 1, 0,
				// then -1 shows the text and resets, so every fourth notice shows it.
				if(_isNotice == 1)
				{
					m_basetime -= 1.0f;

					if(m_basetime < 0)
					{
						m_basetime = 3.0f;				
						Main.st_RewardTextManager.AddRewardText(ErrorList.GetErrorText(171));
					}
				}

				// The boss may be gone when the reply arrives, so it is checked for null before
				// the HP write.
				if(Main.st_BattleManager.m_AzitBattleBoss != null)
				{
					// The bar is updated only when the server value is at or below the local HP,
					// so a late reply cannot undo damage dealt since the report.
					if((double)Main.st_BattleManager.m_AzitBattleBoss.m_cStat.maxLimitHP >= _curHP)
					{
						Main.st_BattleManager.m_AzitBattleBoss.m_cStat.maxLimitHP	= (double)_curHP;
						Main.st_BattleManager.m_AzitBattleBoss.UpdateHPBarHeight();
					}
				}
			}
		}
		break;
		}
		
		return errCode;
	}
}
