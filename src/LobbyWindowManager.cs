/*
 * Drives the lobby screen. InitGUI looks up NGUI widgets and binds buttons by numeric ID once, and
 * most button handlers open another window through static fields on Main, usually after a menu
 * sound. OpenWindow fills the level, nickname, hero count, four party slots, princess costume and
 * pet from Main's shared user and character data, then brings the panel in. Update animates the
 * birds only while the panel is shown. Two coroutines post encrypted requests through the shared
 * PHP server layer, and the matching RES_ methods split the reply into rows on '&' and columns on
 * '`'. InitGUI must run before the other methods, because it looks up the widget fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;



public class LobbyWindowManager : MonoBehaviour {
	private NGUI_MyPanelManager	m_MyPanelManager;
	/// <summary>
	/// Makes InitGUI a one-time call, so the lookups and button bindings are not repeated.
	/// </summary>
	private bool			m_bInit = false;
	/// <summary>
	/// Set by OpenWindow and cleared by CloseWindow. While it is false, Update skips the bird
	/// animation.
	/// </summary>
	private bool			m_bShow = false;
	private UITexture		m_FriendPicture;

	/// <summary>
	/// Three bird objects, found at IDs 6130 to 6132 and moved by SetFlyBirds.
	/// </summary>
	private UnityEngine.GameObject[]	m_ArrBird = new GameObject[3];
	/// <summary>
	/// Seconds left until the next bird flight. It starts at zero, so the first frame after the
	/// panel is shown launches a flight.
	/// </summary>
	private float				m_fUpdateTime = 0.0f;

	private InnCharListSlot		m_InnCharListSlot;
	private UILabel				m_HeroCntLabel;
	private UILabel				m_UserLevelLabel;
	private UILabel				m_UserNicknameLabel;
	private UISlider			m_UserExpGaugeSlider;
	
	public UILabel				m_BattleRatingLabel;
	
	/// <summary>
	/// The four party slots, IDs 6170 to 6173. Slot i shows CharacterManager.GetCharacter(i).
	/// </summary>
	private LobbyCharSlot[]		m_LobbyCharSlots = new LobbyCharSlot[4];
	
	public LobbyPrincessCostumInfo m_LobbyPrincessCostumInfo;
	public LobbyPetCostumInfo	m_LobbyPetCostumInfo;
	
	private UnityEngine.GameObject	m_GoldPanel;
	private UISlider				m_UserRubyGaugeSlider;
	
	private UnityEngine.GameObject	m_RubyGiftBoxEventBtn;
	private UILabel 				m_UserRubyGiftCntLabel;
	public UIToggle					m_GiftGaugeOnOffToggle;
	
	private UnityEngine.GameObject	m_LobbyGooglePlaySub01Btn;        
	private UnityEngine.GameObject	m_LobbyGooglePlaySub02Btn;

	/// <summary>
	/// Whether the two Google Play sub-buttons are slid out. ClickGooglePlayBtn flips it.
	/// </summary>
	public bool						m_isLobbyGooglePlaySubBtnShow = false;

	/// <summary>
	/// Buttons are bound by passing a handler name as a string, so renaming any Click method also
	/// needs its string changed here. The method ends by sending the Google Play sub-buttons back
	/// to their hidden state.
	/// </summary>
	public void						InitGUI()
	{
		if(m_bInit == true)
			return;
		
		m_bInit = true;
		
		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(6100);
		
		NGUI_IDManager.SetButtonEvent(6101, gameObject, "ClickPortal"		);
		NGUI_IDManager.SetButtonEvent(6102, gameObject, "ClickLibrary"		);
		NGUI_IDManager.SetButtonEvent(6103, gameObject, "ClickINN"			);
		NGUI_IDManager.SetButtonEvent(6104, gameObject, "ClickMakingRoom"	);
		
		NGUI_IDManager.SetButtonEvent(6105, gameObject, "ClickOption"		);
		NGUI_IDManager.SetButtonEvent(6106, gameObject, "ClickFriend"		);
		NGUI_IDManager.SetButtonEvent(6107, gameObject, "ClickQuest"		);
		NGUI_IDManager.SetButtonEvent(6108, gameObject, "ClickShop"			);
		NGUI_IDManager.SetButtonEvent(6109, gameObject, "ClickDungeon"		);
		
		NGUI_IDManager.SetButtonEvent(6110, gameObject, "ClickRanking"		);
		NGUI_IDManager.SetButtonEvent(6111, gameObject, "ClickArrive"		);
		NGUI_IDManager.SetButtonEvent(6112, gameObject, "ClickEqip"			);
		
		NGUI_IDManager.SetButtonEvent(6113, gameObject, "ClickDefenseTown"	);
		
		NGUI_IDManager.SetButtonEvent(6114, gameObject, "ClickMail"			);
		
		NGUI_IDManager.SetButtonEvent(6115, gameObject, "ClickMaterialInven");
		
		NGUI_IDManager.SetButtonEvent(6116, gameObject, "ClickPvP"			);
		
		NGUI_IDManager.SetButtonEvent(6117, gameObject, "ClickLogbridge"	);
		NGUI_IDManager.SetButtonEvent(6118, gameObject, "ClickPasswordChest");
		NGUI_IDManager.SetButtonEvent(6119, gameObject, "ClickClan"			);

		for (int i=0; i<3; ++i)
		{
			m_ArrBird[i] = NGUI_IDManager.FindInID<Transform>(6130 + i).gameObject;
		}
		
		m_InnCharListSlot = NGUI_IDManager.FindInID<InnCharListSlot>(6151);

		m_HeroCntLabel = NGUI_IDManager.FindInID<UILabel>(6142);		
		m_UserLevelLabel = NGUI_IDManager.FindInID<UILabel>(6152);		
		m_UserNicknameLabel = NGUI_IDManager.FindInID<UILabel>(6153);
		m_UserExpGaugeSlider = NGUI_IDManager.FindInID<UISlider>(6154);

		m_BattleRatingLabel = NGUI_IDManager.FindInID<UILabel>(6156);
		NGUI_IDManager.SetButtonEvent(6157 , gameObject, "ClickBoxBtn");
		
		m_UserRubyGaugeSlider = NGUI_IDManager.FindInID<UISlider>(6158);
		NGUI_IDManager.SetButtonEvent(6159, gameObject, "ClickEventBtn");
		// ID 6159 is bound as a button and also kept as an object, so that
		// ShowFaceBookRubyEventBtn can hide or show it.
		m_RubyGiftBoxEventBtn = NGUI_IDManager.FindInID<Transform>(6159).gameObject; //FaceBook Event 를 이미 했는가
		
		m_UserRubyGiftCntLabel = NGUI_IDManager.FindInID<UILabel>(6160);
		m_GiftGaugeOnOffToggle = NGUI_IDManager.FindInID<UIToggle>(6161);
		NGUI_IDManager.SetButtonEvent(6161, gameObject, "ClickRubyGiftBoxOnOffToggle"	);
		
		// Placeholder text until UpdateUserInfo and UpdateHeroCntLabel fill these in from user
		// data.
		m_HeroCntLabel.text = 		"0/0";
		m_UserLevelLabel.text = 	string.Empty;
		m_UserNicknameLabel.text = 	string.Empty;
		m_UserExpGaugeSlider.sliderValue = 0.0f;
		
		for (int i=0; i<4; ++i)
		{
			m_LobbyCharSlots[i] = NGUI_IDManager.FindInID<LobbyCharSlot>(6170 + i);
			// The slot's index matches the party position that UpdateCharStateWindow later loads
			// into it.
			m_LobbyCharSlots[i].m_CharSlotIndex = i;
			m_LobbyCharSlots[i].SetOpenType(InnCharListSlotOpenType.Lobby);
		}

		m_LobbyPrincessCostumInfo = NGUI_IDManager.FindInID<LobbyPrincessCostumInfo>(6155);

		m_GoldPanel = NGUI_IDManager.FindInID<Transform>(6180).gameObject;
		
		NGUI_IDManager.SetButtonEvent(6181, gameObject, "ClickLobbyChatBtn");
		NGUI_IDManager.SetButtonEvent(6182, gameObject, "ClickFarmBtn");
		NGUI_IDManager.SetButtonEvent(6183, gameObject, "ClickDungeonShortcut");		
		NGUI_IDManager.SetButtonEvent(6184, gameObject, "ClickGooglePlayBtn");
		
		NGUI_IDManager.SetButtonEvent(6185, gameObject, "ClickGooglePlayAchievementBtn");
		NGUI_IDManager.SetButtonEvent(6186, gameObject, "ClickGooglePlayRankingBtn");
		NGUI_IDManager.SetButtonEvent(6186, gameObject, "ClickGooglePlayRankingBtn");
		NGUI_IDManager.SetButtonEvent(6187, gameObject, "ClickOption");
		
		NGUI_IDManager.SetButtonEvent(6188, gameObject, "ClickSpecialSummon");		
		NGUI_IDManager.SetButtonEvent(6189, gameObject, "ClickInfinityDungeonBtn");
		NGUI_IDManager.SetButtonEvent(6190, gameObject, "ClickDayDungeonBtn");
		NGUI_IDManager.SetButtonEvent(6191, gameObject, "ClickMakeRuneBtn");		
		NGUI_IDManager.SetButtonEvent(6192, gameObject, "ClickPetBtn");
		
		m_LobbyPetCostumInfo = NGUI_IDManager.FindInID<LobbyPetCostumInfo>(6193);

		NGUI_IDManager.SetButtonEvent(6194, gameObject, "ClickQuest2");               
		
		// IDs 6185 and 6186 are the achievement and ranking buttons bound above. They are also
		// kept as objects so ShowLobbyLeftTimePanel can slide them out and hide them.
		m_LobbyGooglePlaySub01Btn = NGUI_IDManager.FindInID<Transform>(6185).gameObject;
		m_LobbyGooglePlaySub02Btn = NGUI_IDManager.FindInID<Transform>(6186).gameObject;
		
		
		// 엘리트 추가 
		NGUI_IDManager.SetButtonEvent(6195, gameObject, "ClickEliteDungeon");	

		
		// At start the sub-buttons tween to local x 0 and are deactivated when the tween
		// completes.
		ShowLobbyLeftTimePanel(false);
	}
	private void ClickPetBtn()
	{
		Main.st_PetWindow.OpenWindow();
	}


	public void ClickEventBtn ()
	{
		Main.st_EventCodeWindow.OpenWindow();
	}
	
	/// <summary>
	/// A state of 1 hides the event button. Any other value shows it.
	/// </summary>
	public void ShowFaceBookRubyEventBtn (int _state)
	{
		if( _state == 1 )
			m_RubyGiftBoxEventBtn.SetActive(false);
		else
			m_RubyGiftBoxEventBtn.SetActive(true);
	}
	
	

	
	
	/// <summary>
	/// Values up to 2000 scale against 2000, larger ones against 4000. For example, a = 500 sets
	/// the slider to 1 - 500/2000 = 0.75 and the label to "3500/2000". a = 3000 sets the slider to
	/// 1 - 3000/4000 = 0.25 and the label to "1000/2000".
	/// </summary>
	public void SetBoxGaugeValue (int a)
	{
		if (a <= 2000)
		{
			m_UserRubyGaugeSlider.sliderValue = 1 - (float)((float)a / (float)2000);
		}
		if (a > 2000)
		{
			m_UserRubyGaugeSlider.sliderValue = 1 - (float)((float)a / (float)4000);
		}
		
		m_UserRubyGiftCntLabel.text = string.Format ("{0}/{1}", 4000-a, 2000);
	}






	/// <summary>
	/// Sends 1 when the toggle is on and 0 when it is off, as a coroutine so the frame is not
	/// blocked.
	/// </summary>
	private void ClickRubyGiftBoxOnOffToggle()
	{
		if( m_GiftGaugeOnOffToggle.value == true )
			StartCoroutine( REQ_ChangeGiftBoxToggle(1) );
		else
			StartCoroutine( REQ_ChangeGiftBoxToggle(0) );
	}
	
	/// <summary>
	/// If the shared server layer is idle, it posts the request and yields until the response
	/// arrives. If the layer is busy, it only waits 0.1 s without posting. In both cases it then
	/// runs the same receive and parse calls.
	/// </summary>
	public IEnumerator REQ_ChangeGiftBoxToggle(int toggle) 
	{
		if( !Main.st_PHPServerLayer.isSending() )
		{
			
			WWWForm form = new WWWForm();
			Dictionary<string, string> row = new Dictionary<string, string>();
			
			row.Add("select", 			"changegiftboxtoggle");
			row.Add("UserID",			Main.st_UserData.m_UserInfo.userid);
			row.Add("GiftBoxToggle",	toggle.ToString());
			
			// The whole row dictionary travels as one encrypted "data" field.
			form.AddField("data",		AES256.GetEncryptString(row));

			// The request is stored on the shared server layer rather than locally, and that layer
			// is what the receive and parse calls work with.
			Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
			Main.st_PHPServerLayer.SentPacket();
			
			yield return Main.st_PHPServerLayer.www;
		}
		else
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		Main.st_PHPServerLayer.ReceivePacket(); 

		Main.st_PHPServerLayer.ParseDownloadData();

	}
	
	/// <summary>
	/// Result is returned unchanged whatever branch runs. "0" queues an empty normal message. "1"
	/// splits ResultMSG into rows on '&amp;' and columns on '`'. Other codes do nothing.
	/// </summary>
	public string RES_ChangeGiftBoxToggle(string Result, string ResultMSG)
	{
		switch(Result)
		{
			case "0":
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
				break;
				
			case "1":
				string[]     tokens = ResultMSG.Split('&');
				string[][] tables = new string[tokens.Length][];
				
				for (int k = 0; k < tokens.Length; ++k)
				{
					tables[k] = tokens[k].Split('`');
				}
				break;
		}
		
		return Result;
	}


	/// <summary>
	/// Shows error text 165 as a normal message; no window opens.
	/// </summary>
	private void ClickBoxBtn ()
	{
		Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(165));
	}

	private void ClickDayDungeonBtn()
	{
		Main.st_DayDungeonWindow.OpenWindow();
	}
	
	private void ClickInfinityDungeonBtn()
	{
		Main.st_InfinityDungeonWindow.OpenWindow();
	}
	
	/// <summary>
	/// Each press flips the flag and slides the sub-buttons out or back in.
	/// </summary>
	public void ClickGooglePlayBtn()
	{
		m_isLobbyGooglePlaySubBtnShow = !m_isLobbyGooglePlaySubBtnShow;
		ShowLobbyLeftTimePanel(m_isLobbyGooglePlaySubBtnShow);
	}
	
	public void ClickSpecialSummon()
	{
		Main.st_SpecialSummonWindow.OpenWindow();
	}
	
	/// <summary>
	/// When showing, it activates both buttons first so they are visible during the 0.25 s tween to
	/// local x 65 and x 130. When hiding, both tween to x 0, and each completion calls
	/// HideGoogleBtn, which deactivates both buttons.
	/// </summary>
	public void ShowLobbyLeftTimePanel(bool show)
	{
		if( show )
		{
			m_LobbyGooglePlaySub01Btn.SetActive(true);
			m_LobbyGooglePlaySub02Btn.SetActive(true);

			LeanTween.moveLocalX(m_LobbyGooglePlaySub01Btn, 65f, 0.25f).setEase(LeanTweenType.easeInQuart).setLoopClamp().setRepeat(1);
			LeanTween.moveLocalX(m_LobbyGooglePlaySub02Btn, 130f, 0.25f).setEase(LeanTweenType.easeInQuart).setLoopClamp().setRepeat(1);
		}
		else
		{
			LeanTween.moveLocalX(m_LobbyGooglePlaySub01Btn, 0f, 0.25f).setEase(LeanTweenType.easeInQuart).setLoopClamp().setRepeat(1).setOnComplete(	
			                                                                   		() => { HideGoogleBtn(); });
			LeanTween.moveLocalX(m_LobbyGooglePlaySub02Btn, 0f, 0.25f).setEase(LeanTweenType.easeInQuart).setLoopClamp().setRepeat(1).setOnComplete(	
			                                                                   		() => { HideGoogleBtn(); });
		}
	}
	
	private void HideGoogleBtn()
	{
		m_LobbyGooglePlaySub01Btn.SetActive(false);
		m_LobbyGooglePlaySub02Btn.SetActive(false);
	}         
	
	/// <summary>
	/// Checks the four slots in order and returns the first whose character's ArmyType equals
	/// armyType. Empty slots are skipped, and it returns null when none match.
	/// </summary>
	public LobbyCharSlot GetTalkChar(ArmyType armyType)
	{
		for (int i=0; i<m_LobbyCharSlots.Length; ++i)
		{
			LobbyCharSlot	comp = m_LobbyCharSlots[i];
			
			if (comp.m_pCharInvenData == null)
				continue;
			
			if (comp.m_pCharInvenData.pCharData.ArmyType != (int)armyType)
				continue;
			
			return comp;
		}
		return null;
	}	
	
	
	/// <summary>
	/// When the player is not signed in to Play Games, a press only starts sign-in and ignores its
	/// result. The achievements UI opens on a later press.
	/// </summary>
	private void ClickGooglePlayAchievementBtn()
	{
		if( !PlayGamesPlatform.Instance.IsAuthenticated() )
		{
			Social.localUser.Authenticate((bool success) => { });
		}
		else
		{
			Social.ShowAchievementsUI();
		}
	}
	
	private void ClickGooglePlayRankingBtn()
	{
		if( !PlayGamesPlatform.Instance.IsAuthenticated() )
		{
			Social.localUser.Authenticate((bool success) => { });
		}
		else
		{
			Social.ShowLeaderboardUI();
		}
	}
	
	private void ClickFarmBtn ()
	{
		Main.st_FarmWindow.OpenWindow();
	}
	
	private void ClickLobbyChatBtn ()
	{
		Main.st_ChatWindow.OpenWindow();
	}
	
	
	
	private void AddRubyBtn ()
	{
		Main.st_ShopWindow.OpenWindow();
	}
	
	private void AddGoldBtn ()
	{
		Main.st_ShopWindow.OpenWindow();
	}
	
	public void ShowGoldPanel (bool bShow)
	{
		m_GoldPanel.SetActive(bShow);
	}
	
	/// <summary>
	/// When the leader's table is found, it builds a throwaway CharInvenData from the user info
	/// with Index -1 and shows it in the lobby slot. Otherwise it clears the slot, the gauge and
	/// the nickname. The level and nickname labels are written after either branch, so the cleared
	/// nickname is then set again.
	/// </summary>
	public void UpdateUserInfo ()
	{
		CharTable		pCharTable = Main.st_GameTableManager.Find_CHT_Table (Main.st_UserData.m_UserInfo.recentlyLeaderCharID);
		if (pCharTable != null)
		{
			CharInvenData pCharData = new CharInvenData();
			pCharData.inven_id = (ObscuredInt)Main.st_UserData.m_UserInfo.recentlyLeaderCharID;
			pCharData.lv = (ObscuredInt)(int)Main.st_UserData.m_UserInfo.level;
			pCharData.exp = (ObscuredInt)Main.st_UserData.m_UserInfo.exp;
			pCharData.Index = (ObscuredInt)(-1);
			
			pCharData.pCharData = pCharTable;
			
			m_InnCharListSlot.SetOpenType(InnCharListSlotOpenType.Lobby);
			m_InnCharListSlot.SetData(pCharData);
			// The gauge comes from the character manager for the user's level, not from the exp
			// stored just above.
			m_UserExpGaugeSlider.sliderValue = Main.st_CharacterManager.GetExpGauge((int)Main.st_UserData.m_UserInfo.level);
		}
		else
		{
			m_InnCharListSlot.SetData(null);
			m_UserExpGaugeSlider.sliderValue = 0.0f;
			m_UserNicknameLabel.text = string.Empty;
		}
		
		m_UserLevelLabel.text = string.Format ("{0}", Main.st_UserData.m_UserInfo.userLevel);
		m_UserNicknameLabel.text = Main.st_UserData.m_UserInfo.nickname;
	}
	
	/// <summary>
	/// Capacity is 200 plus bySlotCount. For example, 12 owned heroes and 5 extra slots show "12 /
	/// 205".
	/// </summary>
	public void UpdateHeroCntLabel()
	{
		ObscuredInt	totalInvenCnt = 200 + (int)Main.st_UserData.bySlotCount;
		m_HeroCntLabel.text = string.Format ("{0} / {1}", Main.st_CharacterManager.m_CharInven.Count, totalInvenCnt);
	}
	
	/// <summary>
	/// Like most handlers below, it plays "menu_open" before opening its window.
	/// </summary>
	private void ClickClan()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_ClanWindow.OpenWindow();
	}
	
	/// <summary>
	/// The PvP seats (button 6116).
	/// </summary>
	private void ClickPvP()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_PvPWindow.OpenWindow();
	}
	
	private void ClickPasswordChest()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_PasswordChestWindowManager.OpenWindow();
	}
	
	
	/// <summary>
	/// The raid's defense town (button 6113).
	/// </summary>
	private void ClickDefenseTown()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_DefenseTownWindow.OpenWindow();
	}
	
	private void ClickLogbridge()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_LogbridgeWindow.OpenWindow();
	}
	
	private void ClickMaterialInven()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_MaterialInvenWindow.OpenWindow();
	}
	
	private void ClickMail()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_MailBoxWindow.OpenWindow();
	}
	
	private void ClickEqip()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_EquipWindow.OpenWindow();
	}
	
	private void ClickPortal()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_SummonManager.OpenWindow();
	}
	
	private void ClickLibrary()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_CharListWindow.OpenWindow();
	}
	
	private void ClickINN()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_INNWindowManager.OpenWindow();
	}
	
	private void ClickMakingRoom()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_MakingWindow.OpenWindow();
	}
	
	private void ClickOption()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_OptionWindow.OpenWindow();
	}
	
	private void ClickFriend()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_FriendListWindow.OpenWindow();
	}
	
	private void ClickQuest()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_QuestWindow.OpenWindow();
	}
	
	private void ClickQuest2()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_StoryQuestWindow.OpenWindow();
	}
	
	
	private void ClickShop()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_ShopWindow.OpenWindow();
	}
	
	private void ClickDungeonShortcut()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		// Looks up the stage after the current chapter: with userChapter 10, table 11 is used. Its
		// group and order levels fill text 275 in an EnterStage message, and the table is kept on
		// the message box manager as m_EnterSST. When there is no such stage, only the sound
		// plays.
		StageStateTable		pStageTable = Main.st_GameTableManager.Find_SST_Table( Main.st_UserData.m_UserInfo.userChapter + 1 );
		if (pStageTable != null)
		{
			string	szLabel = string.Format(ErrorList.GetErrorText(275), pStageTable.m_groupLevel, pStageTable.m_orderLevel);
			Main.st_MessageBoxManager.Add_Message(GameMessageType.EnterStage, szLabel);
			Main.st_MessageBoxManager.m_EnterSST = pStageTable;
			
		}
	}
	
	private void ClickDungeon()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		// Clears both elite flags and restores userChapter from userPreChapter, since
		// ClickEliteDungeon overwrites userChapter with elite progress.
		Main.st_Stage.SetEliteNormalDungeon(false);
		Main.st_Stage.SetEliteDungeon(false);
		
		
		Main.st_UserData.m_UserInfo.userChapter = Main.st_UserData.m_UserInfo.userPreChapter;
		
		Main.st_WorldMapWindow.OpenWindow();
		
		StartCoroutine( REQ_GetServerTime() );
	}
	
	
	//Elite Part
	private void ClickEliteDungeon()
	{
		if(Main.st_UserData.m_UserInfo.userPreChapter < 699)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "일반 던전을 올 클리어 하셔야 입장 가능합니다."); //클라 에러
			return;
		}
		
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		
		Main.st_Stage.SetEliteNormalDungeon(true);
		
		Main.st_UserData.m_UserInfo.userChapter = Main.st_UserData.m_UserInfo.userEliteChapter;        
		
		Main.st_WorldMapWindow.OpenWindow();
		StartCoroutine( REQ_GetServerTime() );       
	}
		
	
	/// <summary>
	/// Follows the same send-or-wait, then receive-and-parse pattern as REQ_ChangeGiftBoxToggle,
	/// with the select value "getservertime".
	/// </summary>
	public IEnumerator REQ_GetServerTime () 
	{
		if( !Main.st_PHPServerLayer.isSending() )
		{
			
			WWWForm form = new WWWForm();
			Dictionary<string, string> row = new Dictionary<string, string>();
			
			row.Add("select", "getservertime");
			row.Add("UserID", Main.st_UserData.m_UserInfo.userid);
			
			form.AddField("data", AES256.GetEncryptString(row));
			
			Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
			Main.st_PHPServerLayer.SentPacket();
			
			yield return Main.st_PHPServerLayer.www;
		}
		else
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		Main.st_PHPServerLayer.ReceivePacket(); 
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	/// <summary>
	/// On "1", the server time is read from the second field of the first row into
	/// Main.m_CurrentServerTime.
	/// </summary>
	public string RES_GetServerTime (string Result, string ResultMSG)
	{
		switch(Result)
		{
			case "0":
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
				break;
			case "1":
				string[]     tokens = ResultMSG.Split('&');
				string[][] tables = new string[tokens.Length][];
				
				for (int k = 0; k < tokens.Length; ++k)
				{
					tables[k] = tokens[k].Split('`');
				}
				
				// Each pass reads the same cell, so the outcome depends only on there being at
				// least two rows. For example, "1`12345&" splits into two rows, the loop runs
				// once, and the time becomes 12345. A reply with no '&' leaves the time unchanged.
				for (int j = 0; j < tables.Length - 1; j++)
				{
					Main.m_CurrentServerTime = double.Parse(tables[0][1]);
				}
				break;
		}
		
		return Result;
	}

	
	private void ClickRanking()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_ScoreWindow.OpenWindow();
	}
	
	
	
	private void ClickArrive()
	{
		Main.st_SFXManager.PlaySound("menu_open", false, 1f);
		Main.st_SummonManager.ClickArriveBtn();
	}
	
	
	public void SetMyPicture(Texture2D texture)
	{
		m_FriendPicture.mainTexture = texture;
	}
	

	/// <summary>
	/// Counts down by frame time. When the countdown expires, it picks the next wait between 10 and
	/// 200 s and a shared start point at x 900 to 999. Each bird gets its own random offset, added
	/// to both its start and end, so the flock keeps its shape while flying linearly to x -1000
	/// over 18.25 to 22.25 s.
	/// </summary>
	private void SetFlyBirds()
	{
		m_fUpdateTime -= Time.deltaTime;
		
		if (m_fUpdateTime > 0.0f)
			return;
		
		m_fUpdateTime = Random.Range(10.0f, 200.0f);
		
		Vector3 repeatPosition = new Vector3(Random.Range(900, 1000), Random.Range(300, 180), 0.0f);
		Vector3 endPosition = new Vector3(-1000.0f, Random.Range(300, 180), 0.0f);
		
		for (int j=0; j<m_ArrBird.Length; ++j)
		{
			Vector3 subPosition = new Vector3(Random.Range(-100, 100), Random.Range(-30, 30), 0.0f);
			m_ArrBird[j].transform.localPosition = repeatPosition + subPosition;

			Hashtable		pTweenHash = new Hashtable();
			pTweenHash.Add("position", endPosition + subPosition);
			pTweenHash.Add("easetype", iTween.EaseType.linear);
			pTweenHash.Add("time", 20.25f + Random.Range(-2.0f, 2.0f));
			pTweenHash.Add("delay", 0.0f);
			pTweenHash.Add("islocal", true);
			iTween.MoveTo(m_ArrBird[j], pTweenHash);
		}
	}
           
	
	/// <summary>
	/// Data is refreshed before the panel is brought in, so the first frame shows current values.
	/// The panel then updates slots, costume, pet and quests, and enables the gold panel.
	/// </summary>
	public void OpenWindow()
	{
		UpdateUserInfo();
		UpdateHeroCntLabel();
		
		Main.st_AchievementListWindow.UpdateList();
		
		m_bShow = true;
		m_MyPanelManager.BringIn();
		
		Main.st_SummonManager.SummonEffectOn();
		
		UpdateCharStateWindow();
		UpdatePrincessDress();
		UpdatePetDress();
		
		Main.st_QuestWindow.UpdateWindow();
		
		Main.st_LobbyWindowManager.ShowGoldPanel(true);
	}
	
	/// <summary>
	/// Only updates when the costume's table entry exists; otherwise the previous costume stays on
	/// screen.
	/// </summary>
	public void UpdatePrincessDress()
	{
		MaterialMixTable	costumeMaterialMix = Main.st_GameTableManager.Find_MIX_Table(Main.st_CharacterManager.dbPrincessCustume);
		
		if(costumeMaterialMix != null)
		{
			m_LobbyPrincessCostumInfo.SetData(costumeMaterialMix);                
		}
	}
	
	/// <summary>
	/// Uses the selected pet index; when no pet table is found, the previous pet stays shown.
	/// </summary>
	public void UpdatePetDress()
	{
		PetTable	costumePetTable = Main.st_GameTableManager.Find_PET_Table(Main.st_UserData.m_selectedPetIndex);
		
		if(costumePetTable != null)
		{
			m_LobbyPetCostumInfo.SetData(costumePetTable);                
		}
	}
	
	/// <summary>
	/// Fills slots 0 to 3 from the character manager, then has it recompute the battle rating.
	/// </summary>
	public void UpdateCharStateWindow()
	{
		for(int i = 0; i < 4; ++i)
		{
			m_LobbyCharSlots[i].SetData(Main.st_CharacterManager.GetCharacter(i));
		}
		
		Main.st_CharacterManager.UpdateMyBattleRating();
	}
	
	/// <summary>
	/// Also closes the princess costume info, which OpenWindow filled.
	/// </summary>
	public void CloseWindow()
	{
		m_LobbyPrincessCostumInfo.CloseWindow();
		
		m_bShow = false;
		m_MyPanelManager.Dismiss();
	}
	
	/// <summary>
	/// Runs every frame but does work only while the lobby is shown.
	/// </summary>
	public void Update()
	{
		if (!m_bShow)
			return;
		
		SetFlyBirds();
	}
	
	public void ClickMakeRuneBtn()
	{
		Main.st_RuneMakeWindow.OpenWindow();
	}
	
}
