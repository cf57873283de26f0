/*
 * Queues confirmation prompts and shows them one at a time in a yes/no panel, then runs the action
 * that matches the prompt's type when the player confirms. Add_Message sends plain notices to the
 * reward text manager and appends all other types to the queue. Update takes the oldest queued
 * prompt whenever no prompt is showing. ClickYes runs ProcessMessage and hides the panel, and
 * ClickNo only hides it. Hiding the panel frees Update to show the next prompt. InitGUI must run
 * before the first prompt is shown, because ShowMessage uses the panel, buttons and label it looks
 * up.
 */
using UnityEngine;
using System.Collections.Generic;

class YesNoWindowElement
{
	public GameMessageType type;
	public string strMessage;
}

public class MessageBoxManager : MonoBehaviour {

	/// <summary>
	/// Used first-in, first-out: Add_Message appends, and Update removes index 0.
	/// </summary>
	List<YesNoWindowElement> queueMessage = new List<YesNoWindowElement>();
	NGUI_MyPanelManager myPanelYesNo;
	/// <summary>
	/// Set by Update just before showing. ShowMessage and ProcessMessage read it to pick the button
	/// layout and the action.
	/// </summary>
	YesNoWindowElement curYesNoWindowElement;

	UILabel labelMessage;
	UIButton buttonYes;
	UIButton buttonNo;
	UIButton buttonOnlyCancel;

	/// <summary>
	/// Update reads this to decide whether it may show the next queued prompt.
	/// </summary>
	public bool isShow = false;
	bool isInit = false;

	/// <summary>
	/// This field and the m_ fields below are set by callers before they queue a prompt.
	/// ProcessMessage reads them only when Yes is clicked. If two prompts of the same kind are
	/// queued, both act on the last value written.
	/// </summary>
	public string m_DeleteFriendUserID;
	public string m_OutMemberUserID;


	public FarmSlot m_DeleteFarmSlot;
	public StageStateTable m_EnterSST;
	public int m_iBFTargetUniqueIndex;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_iBFNeedBlackFeatherCnt;
	public string m_BanChatUserID;

	//---------- 200.07.02 간단튜토리얼 튜토리얼 몬스터 그리기 중단,해제
	public int m_CharNoticeRecomID;

	public RuneTable m_SettingRuneTable;
	public RuneExplainSlot m_pRemoveRuneExplainSlot;

	public SpecialWeaponTable m_SettingSpecialWeaponTable;
	public WeaponExplainSlot m_pRemoveSepcialWeaponExplainSlot;

	public int m_RuneSlotUnlockIndex;

	//----- 200.07.13 길드 마스터 위임하기 변수 추가^^
	public FriendData m_ChangeNewMasterInfo;
	
	public CharCardInfoSlot m_PassiveResetCharCardInfoSlot;
	
	/// <summary>
	/// The isInit guard makes repeat calls do nothing. The single OK button is wired to ClickYes,
	/// so a one-button prompt still runs its action.
	/// </summary>
	public void InitGUI() {
		if (isInit)
			return;
		isInit = true;

		myPanelYesNo = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(ID.RTPANEL_YES_NO);
		
		NGUI_IDManager.SetButtonEvent(ID.BTN_YES_NO_YES, gameObject, "ClickYes");
		NGUI_IDManager.SetButtonEvent(ID.BTN_YES_NO_NO, gameObject, "ClickNo");
		NGUI_IDManager.SetButtonEvent(ID.BTN_YES_ONLY_OK, gameObject, "ClickYes");
		buttonYes = NGUI_IDManager.FindInID<UIButton> (ID.BTN_YES_NO_YES);
		buttonNo = NGUI_IDManager.FindInID<UIButton> (ID.BTN_YES_NO_NO);
		buttonOnlyCancel = NGUI_IDManager.FindInID<UIButton>(ID.BTN_YES_ONLY_OK);
		
		labelMessage = NGUI_IDManager.FindInID<UILabel>(ID.LABEL_YES_NO_MSG);

	}
	
	void Start () {
	
	}

	void OnApplicationQuit()
	{
	}

	public void MsgAddExitGame()
	{
		Add_Message(GameMessageType.ExitGame, "게임을 종료하시겠습니까? ");
	}

	//----- 200.02.23 애니창의 yes no 버튼을 이용하여 게임을 종료하는 기능 추가.
	public void ClickYes()
	{
		ProcessMessage();
		ShowMessage(false);
	}

	public void ClickNo()
	{
		ShowMessage(false);
	}

	/// <summary>
	/// Types without a case here, and EnterRaid's empty case, do nothing on Yes. The jewel checks
	/// below send a failure as a NorMessage, so it appears as reward text instead of a second
	/// dialog.
	/// </summary>
	void ProcessMessage() {

		switch (curYesNoWindowElement.type) {

			case GameMessageType.UpdateApp:
			{
				//----- 200.05.10 안드로이드 업데이트 플레이 스토어로 가는 방법 알려줌.
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.lanvotix.herocollection");
				Main.st_googleAnalytics.StopSession();
				Application.Quit();
			}break;

			case GameMessageType.ExitGame:
			case GameMessageType.ExitApp:
			{
				Main.st_googleAnalytics.StopSession();
				Application.Quit();
				print ("application end");
			} break;

			//PVP공격횟수리셋.
			case GameMessageType.LogBridgeAttackCntReset:
			{
				if(Main.st_UserData.m_JewelController.isEnoughValue(100) == false)
				{
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,ErrorList.GetErrorText(123));
					return;
				}
				// The request coroutine runs on this component, so it is tied to this object's
				// lifetime.
				StartCoroutine(Main.st_LogbridgeWindow.REQ_resetlogbridgeattackcnt());
			}break;

			case GameMessageType.PvPAttackReset:
			{
				
				if(Main.st_UserData.m_JewelController.isEnoughValue(100) == false)
				{
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,ErrorList.GetErrorText(123));
					return;
				}
				StartCoroutine(Main.st_PVPManager.REQ_resetpvpattacktime());
			}break;

			case GameMessageType.ResetRaid:
			{
				// Resetting a raid needs 1000 jewels, against 100 for the two attack resets above.
				if(Main.st_UserData.m_JewelController.isEnoughValue(1000)==false)
				{
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,ErrorList.GetErrorText(123));
					return;
				}
				StartCoroutine(Main.st_DefenseTownWindow.REQ_resetraid());
			}break;

			//-------------- 200.01.01 친구 삭제하기
			case GameMessageType.DeleteFriend:
			{
				StartCoroutine(Main.st_FriendManager.REQ_RemoveFriend(m_DeleteFriendUserID));
			} break;

			//-------------- 200.01.27 길드원 추방하기 기능 추가^^
			case GameMessageType.DeleteMember:
			{
				StartCoroutine(Main.st_Clan_Member_Window.REQ_removeclanmember(m_OutMemberUserID));
			} break;

			//-------------- 200.02.14 농장 씨앗 삭제
			case GameMessageType.DeleteFarmSlot:
			{
				Main.st_FarmWindow.ClickCancelPlantBtn(m_DeleteFarmSlot);
			} break;

			//-------------- 200.02.20 스테이지 별3개는 클리어 아니면 초기화 없이 넘어갈때 메시지 박스 띠우기.
			case GameMessageType.EnterStage:
			{
				Main.st_StageListWindow.ClickEnterStage(m_EnterSST);
				
				
			} break;

			//메세지박스를 이용하여 직접 레이드 하는거 없애고 강제이동으로 변경.
			case GameMessageType.EnterRaid:
			{
			}break;

			//-------------- 200.02.26 길드탈퇴.
			case GameMessageType.LeaveClan:
			{
				StartCoroutine(Main.st_Clan_MyClanInfo_Window.REQ_leaveclan());
			} break;

			//200.02.28 0.채팅 금지.
			case GameMessageType.BanChat:
			{
				StartCoroutine(Main.st_ChatWindow.REQ_banchat(m_BanChatUserID));
			} break;

			//-------------- 200.03.14 채팅서버 레벨차이로 인하여 들어갈 수 없습니다 보여줌.채팅금지및 메시지 보내기.
			case GameMessageType.ServerBanChat:
			{
				StartCoroutine(Main.st_ServerChatting_Window.REQ_banchat(m_BanChatUserID));
				
			} break;

			//200.11.17 무한던전 입장. 
			case GameMessageType.EnterInfinityDungeon:
			{
				StartCoroutine(Main.st_InfinityDungeonWindow.REQ_StartInfinityDungeon ());
			} break;

			case GameMessageType.EnterDayDungeon:
			{
				Main.st_DayDungeonWindow.EnterStage ();
			} break;

			//200.11.18 여관 확장. 
			case GameMessageType.ExpandINN:
			{
				StartCoroutine(Main.st_INNWindowManager.REQ_ExpandInn());
			} break;

			//200.03.21 페이스북으로 가기. 
			case GameMessageType.GoFaceBook:
			{
				Application.OpenURL("https://www.facebook.com/herocollection");
			} break;

			case GameMessageType.SettingRune:
			{
				Main.st_RuneSettingWindow.ClickRuneSettingBtn(m_SettingRuneTable);
			} break;

			case GameMessageType.RemoveRune:
			{
				// The jewel cost depends on rune type: type 1 costs 50, type 2 costs 500, type 3
				// costs 1500. Any other type leaves the cost at 0, so the check passes.
				int iJewelNeed = 0;
				if(m_pRemoveRuneExplainSlot.m_pRuneTable.rune_type == 1)
				{
					iJewelNeed = 50;
				}
				else if(m_pRemoveRuneExplainSlot.m_pRuneTable.rune_type == 2)
				{
					iJewelNeed = 500;
				}
				else if(m_pRemoveRuneExplainSlot.m_pRuneTable.rune_type == 3)
				{
					iJewelNeed = 1500;
				}

				if(Main.st_UserData.m_JewelController.isEnoughValue(iJewelNeed) == true)
				{
					Main.st_RuneSettingWindow.ClickRuneRemoveBtn(m_pRemoveRuneExplainSlot.m_pRuneTable, m_pRemoveRuneExplainSlot.m_Bar);
				}
				else
				{
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(123));
				}

			} break;

			case GameMessageType.UnlockRuneSlot:
			{
				Main.st_RuneSettingWindow.ClickRuneSlotUnLockBtn(m_RuneSlotUnlockIndex);
			} break;

			//----- 200.07.13 길드 마스터 위임하기
			case GameMessageType.ChangeClanMaster:
			{
				StartCoroutine(Main.st_Clan_Member_Window.REQ_ChangeClanMaster(m_ChangeNewMasterInfo));
			} break;

			case GameMessageType.SettingSpecialWeapon:
			{
				Main.st_SpecialWeaponSettingWindow.ClickSpecialWeaponSettingBtn(m_SettingSpecialWeaponTable);
			} break;

			case GameMessageType.RemoveSpecialWeapon:
			{
				// Removing a special weapon has a fixed cost of 1500 jewels, whatever the weapon.
				if(Main.st_UserData.m_JewelController.isEnoughValue(1500) == true)
				{
					Main.st_SpecialWeaponSettingWindow.ClickSpecialWeaponRemoveBtn(m_pRemoveSepcialWeaponExplainSlot.m_pSpecialWeaponTable);
				}
				else
				{
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(123));
				}

			} break;

			case GameMessageType.BlackFeatherLevelUp:
			{
				StartCoroutine(Main.st_CharEnchantWindow.REQ_EnchantCharBlackFeather(m_iBFTargetUniqueIndex, m_iBFNeedBlackFeatherCnt));
			} break;

			//----- 200.11.18 룬 강화.
			case GameMessageType.EnchantRune:
			{
				StartCoroutine(Main.st_EnchantRuneWindow.REQ_EnchantRune());
			} break;

			//----- 200.11.23 시련의 탑 시작..
			case GameMessageType.EnterTestTower:
			{
				StartCoroutine(Main.st_TestTowerWindow.REQ_starttesttower());
			} break;

			case GameMessageType.EliteDungeonReset:
			{
				// An elite dungeon reset needs 1000 jewels. Without them, only the error text is
				// shown.
				if(Main.st_UserData.m_JewelController.isEnoughValue(1000) == true)
				{
				    StartCoroutine(Main.st_DeckWindowManager.REQ_resetelitedungeon());
				}
				else
				{
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(123));
				}

			} break;

			//----- 200.07.10 캐릭터 정보창에서 패시비티 리셋 reset 비쥬얼 처리.
			case GameMessageType.ResetPassive:
			{
				m_PassiveResetCharCardInfoSlot.ClickPassiveResetOKMessageBtn();
			} break;

			//----- 200.12.28 마법연구소에서 광석 활용을 위해서 다시 사용.
			case GameMessageType.RubyUpGradeChar:
			{
				Main.st_CharUpGradeWindow.ClickRubyEnchantBtn2 ();
			} break;
		}
		

	}

	/// <summary>
	/// Shows only the OK button, which also routes to ClickYes.
	/// </summary>
	void Set1btnWin() {

		buttonYes.gameObject.SetActive (false);
		buttonNo.gameObject.SetActive(false);
		buttonOnlyCancel.gameObject.SetActive(true);

	}
	void Set2btnWin() {

		buttonYes.gameObject.SetActive (true);
		buttonNo.gameObject.SetActive(true);
		buttonOnlyCancel.gameObject.SetActive(false);

	}

	/// <summary>
	/// Panels default to two buttons. NorMessage, ExitApp and UpdateApp switch to the single OK
	/// layout.
	/// </summary>
	void ShowMessage(bool isShow) {

		if (isShow) {
			this.isShow = true;
			myPanelYesNo.BringIn();
			UpdateWindow();
			
			Set2btnWin();
			
			switch (curYesNoWindowElement.type) {
			case GameMessageType.NorMessage:
			case GameMessageType.ExitApp:
			case GameMessageType.UpdateApp:
				{
					Set1btnWin();
				}break;
			}
		} else {
			this.isShow = false;
			myPanelYesNo.Dismiss();
		}
		
	}

	/// <summary>
	/// Plain notices skip the queue and the panel and go straight to reward text. Every other type
	/// waits its turn in the queue.
	/// </summary>
	public void Add_Message(GameMessageType eType, string strMessage) {

		if (eType == GameMessageType.NorMessage) {
			
			Main.st_RewardTextManager.AddRewardText (strMessage);
	
			
		}
		else {
			
			YesNoWindowElement element = new YesNoWindowElement();
			element.strMessage = strMessage;
			element.type = eType;
			
			queueMessage.Add(element);
		}
	}
	
	//---------------------------- Updatee Window Info ----------------------------
	void UpdateWindow() {
		labelMessage.text = curYesNoWindowElement.strMessage;
	}
	
	//---------------------------- Update ----------------------------
	
	void Update() {
		
		// At most one prompt is taken per frame, and only while none is showing.
		if(isShow == false && queueMessage.Count > 0) {
			curYesNoWindowElement = queueMessage[0];
			queueMessage.RemoveAt(0);
			ShowMessage(true);
		}
		
	}
	
}
