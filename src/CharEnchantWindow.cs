/*
 * Drives the character enhancement screen, in which one target character is raised by using up
 * other characters as material. OpenWindow sets the target and resets the state. UpdateCharList
 * then rebuilds the scrollable list of eligible material characters, and UpdateResourceCharList
 * recomputes the projected experience, the gold cost and whether the enhance button is enabled
 * from the chosen materials. REQ_EnchantChar sends the target uid and the material uids to the
 * server. RES_EnchantChar applies the reply to the shared game managers and reopens the window on
 * the updated character. A second request/response pair enhances a character by uid with a feather
 * count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// @file CharEnchantWindow.cs
/// @brief 캐릭터 강화창
public class CharEnchantWindow : MonoBehaviour {
	private bool m_isInited;
	private NGUI_MyPanelManager m_Panel;
	public bool m_isVisible;
	List<InnCharListSlot> m_CharList = new List<InnCharListSlot>();
	UIPanel m_ScrollPanel;
	UIScrollView m_ScrollView;
	UIGrid m_ScrollGrid;
	GameObject m_ScrollItem;
	/// <summary>
	/// Material candidates in their current sort order; ClickAutoCollectResource reads it, so it
	/// must be rebuilt before auto-collect.
	/// </summary>
	List<CharInvenData> m_CharDataList = new List<CharInvenData>();
	/// <summary>
	/// Fixed 20 slots; m_Slot[i] shows m_EnchantResourceList[i], so the material list must never
	/// exceed 20 entries.
	/// </summary>
	InnCharListSlot[] m_Slot = new InnCharListSlot[20];
	BeforeChar m_BeforeChar;
	BeforeChar m_AfterChar;
	/// <summary>
	/// Sum of the experience that the chosen materials grant, rebuilt from zero on each
	/// UpdateResourceCharList.
	/// </summary>
	float m_PrevCase;
	/// <summary>
	/// Projected experience after enhancement, capped at m_MaxLevelExp.
	/// </summary>
	int m_AfterExp;
	UILabel m_UsePrice;
	List<CharInvenData> m_EnchantResourceList = new List<CharInvenData>();
	UIButton m_EnchantBtn;
	CharInvenData m_BeforeCharData;
	/// <summary>
	/// Countdown in seconds for the deferred scroll refresh in Update; the huge value is the idle
	/// state and 0.1 arms it.
	/// </summary>
	float m_Checker = 1000000000;
	int m_MaxLevelExp;

	INNWindowManagerSortingType m_SortingDescriptorForCharInfoWindow;
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Runs once thanks to m_isInited; it must run before OpenWindow or any update, since those use
	/// the widgets looked up here.
	/// </summary>
	public void InitGUI(){
		if(m_isInited) return;
		m_isInited = true;
		
		m_Panel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(2900);
		NGUI_IDManager.SetButtonEvent(2902, gameObject, "CloseWindow");

		// 강화재료 슬롯 초기화
		for(int i = 0; i < m_Slot.Length; i++){
			// Slot ids run from 2940 to 2959, one per material slot.
			m_Slot[i] = NGUI_IDManager.FindInID<InnCharListSlot>(2940 + i);
			m_Slot[i].m_SlotNumber = i;
			m_Slot[i].SetOpenType(InnCharListSlotOpenType.EnchantResource);
		}
		
		// 스크롤 패널 초기화
		m_ScrollView = NGUI_IDManager.FindInID<UIScrollView>(2905);
		m_ScrollPanel = NGUI_IDManager.FindInID<UIPanel>(2905);
		m_ScrollGrid = NGUI_IDManager.FindInID<UIGrid>(2906);
		m_ScrollItem = NGUI_IDManager.FindInID<Transform>(2999).gameObject;
		m_ScrollItem.SetActive(false);
		
		// 정렬버튼 초기화
		NGUI_IDManager.SetButtonEvent(2907, gameObject, "ClickSortLevel");
		NGUI_IDManager.SetButtonEvent(2908, gameObject, "ClickSortGrade");
		
		// 강화할 캐릭터 정보 출력
		m_BeforeChar = NGUI_IDManager.FindInID<BeforeChar>(2930);
		m_AfterChar = NGUI_IDManager.FindInID<BeforeChar>(2931);
		
		// 가격 정보
		m_UsePrice = NGUI_IDManager.FindInID<UILabel>(2933);
		
		// 강화 버튼
		m_EnchantBtn = NGUI_IDManager.FindInID<UIButton>(2934);
		NGUI_IDManager.SetButtonEvent(2934, gameObject, "ClickEnchantBtn");
		NGUI_IDManager.SetButtonEvent(2935, gameObject, "ClickAutoCollectResource");
	}

	// 재료용 캐릭터들을 자동으로 모은다.
	public void ClickAutoCollectResource(){
		// Walks the candidate list from its end, adding characters with grade 5 or lower and zero
		// exp, until the experience cap or the 20-item limit is reached.
		for(int i = m_CharDataList.Count - 1; i > 0; i--){
			CharInvenData data = m_CharDataList[i];
			if(data.grade <= 5 && data.exp == 0){
				if(m_AfterExp >= m_MaxLevelExp)
					break;
				
				if(m_EnchantResourceList.Count >= 20)
					break;
				
				m_EnchantResourceList.Add(data);
				// Refreshing on each add updates m_AfterExp, which is what lets the cap check
				// above stop the loop.
				UpdateResourceCharList();
			}
		}
		UpdateCharList();
		UpdateResourceCharList();
	}
	
	/// <summary>
	/// Checks the experience cap and the 20-item limit before appending, then refreshes both lists
	/// so the added character leaves the candidate list.
	/// </summary>
	public void AddResourceChar(CharInvenData data){
		// Max경험치 여부 확인
		if(m_AfterExp >= m_MaxLevelExp){
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(135));
			return;
		}
		// 등급 비교
		if(data.grade > m_BeforeCharData.grade){
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(136));
		}else if(data.exp > m_BeforeCharData.exp){
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(136));
		}
		
		// 강화 캐릭터 리스트가 꽉 차면 새로이 캐릭터 추가 불가
		if(m_EnchantResourceList.Count >= 20)
			return;
		m_EnchantResourceList.Add(data);
		UpdateCharList();
		UpdateResourceCharList();
	}
	
	public void RemoveResourceChar(CharInvenData data){
		m_EnchantResourceList.Remove(data);
		UpdateCharList();
		UpdateResourceCharList();
	}
	
	/// <summary>
	/// Matches by uid rather than by reference.
	/// </summary>
	bool isExistResourceList(CharInvenData data){
		CharInvenData char_data = data;
		CharInvenData isExistData = m_EnchantResourceList.Find(delegate(CharInvenData item) { return item.uid == char_data.uid; });
		if(isExistData != null)
			return true;
		return false;
	}
	
	// 강화재료 리스트 UI 업데이트
	public void UpdateResourceCharList(){
		m_PrevCase = 0;
		
		// 강화 재료 목록 초기화
		for(int i = 0; i < m_Slot.Length; i++){
			m_Slot[i].SetData(null);
		}
		
		// 강화 재료로 얻은 경험치 계산
		for(int i = 0; i < m_EnchantResourceList.Count; i++){
			CharInvenData invenData = m_EnchantResourceList[i];
			// Picks a level table row from the material's grade: grade 3 gives (3-1)*10+1 = 21,
			// and grade 1 gives 1, which is replaced by 5.
			int maxClass = (invenData.grade - 1)*10 + 1;
			if(maxClass == 1) maxClass = 5;
			CharLevelTable levelTable = Main.st_GameTableManager.Find_LVT_Table(maxClass);
			m_Slot[i].SetData(invenData);
			float ExpRate = 0.5f;
			// Each material grants its table row's dcExp plus half its own exp; for example dcExp
			// 100 and exp 40 add 120.
			m_PrevCase += (levelTable.dcExp + invenData.exp*ExpRate);
		}
		
		// 현재 강화 후 경험치 계산
		m_AfterExp = m_BeforeCharData.exp + (int)m_PrevCase;
		if(m_AfterExp >= m_MaxLevelExp){
			m_AfterExp = m_MaxLevelExp;
		}
		
		// UI 업데이트
		m_AfterChar.UpdateExp(m_AfterExp);
		
		// 강화비 체크
		int needPrice = (int)m_PrevCase;
		if(m_BeforeCharData.grade >= 9)	// 9성 이상은 강화 비용 10배
			needPrice = needPrice*10;

		m_UsePrice.text = string.Format("{0:N0}", needPrice);
		
		// 재료 캐릭터가 없다면 버튼 비활성화
		if(m_EnchantResourceList.Count <= 0){
			m_EnchantBtn.isEnabled = false;
		}else{
			// 재화 비교 비활성화
			if(Main.st_UserData.m_GoldController.isEnoughValue(needPrice)){
				m_EnchantBtn.isEnabled = true;
			}else{
				m_EnchantBtn.isEnabled = false;
			}

			// 최대 레벨이면 더 강화못함
			if(Main.st_CharacterManager.isMaxLevel(m_BeforeCharData)){
				m_EnchantBtn.isEnabled = false;
			}
		}

		CommonFuctions.ActiveSubBtnState(m_EnchantBtn);
	}
	
	void ClickEnchantBtn(){
		StartCoroutine("REQ_EnchantChar");
	}
	
	void ClickSortLevel(){
		m_SortingDescriptorForCharInfoWindow = INNWindowManagerSortingType.Level;
		UpdateCharList();
	}
	
	void ClickSortGrade(){
		m_SortingDescriptorForCharInfoWindow = INNWindowManagerSortingType.Grade;
		UpdateCharList();
	}
	
	/// <summary>
	/// Resets the material list and the projected values before refreshing; UpdateCharList runs
	/// while m_isVisible is still false, which arms the deferred scroll refresh.
	/// </summary>
	public void OpenWindow(CharInvenData data){
		Main.st_INNWindowManager.isChangeCharExistChange();
		m_BeforeCharData = data;
		m_BeforeChar.SetData(m_BeforeCharData);
		m_AfterChar.SetData(m_BeforeCharData);
		m_PrevCase = 0;
		m_AfterExp = 0;
		m_MaxLevelExp = Main.st_CharacterManager.GetThisGardeMaxExp(m_BeforeCharData.grade);
		m_EnchantResourceList.Clear();
		UpdateResourceCharList();
		UpdateCharList();
		m_Panel.BringIn();
		m_isVisible = true;

		// 튜토리얼 첫 강화창 출력
		Main.st_OptionWindow.ShowTutorialTalk(TutorialType.LEVELUP, false);
	}
	
	public void CloseWindow(){
		m_BeforeChar.CloseWindow();
		m_AfterChar.CloseWindow();
		m_Panel.Dismiss();
		m_isVisible = false;
	}
	
	/// <summary>
	/// Joins material uids with commas, for example uids 12, 34 and 56 give "12,34,56"; an empty
	/// list gives an empty string.
	/// </summary>
	public string GetResourceCharUniqueIndexString(){
		string reval = string.Empty;
		for(int i = 0; i < m_EnchantResourceList.Count; i++){
			reval += m_EnchantResourceList[i].uid.ToString();
			if(i != m_EnchantResourceList.Count-1)
				reval += ",";
		}
		return reval;
	}
	
	/// <summary>
	/// Does nothing while another request is in flight; otherwise it posts the encrypted field
	/// "data" and hands the reply to the server layer for parsing.
	/// </summary>
	IEnumerator REQ_EnchantChar(){
		
		// 연속터치 방지
	    if(Main.st_PHPServerLayer.isSending()) yield break;
		
		WWWForm form = new WWWForm();

		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("select", "enchantchar");
		dic.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		dic.Add("TargetCharUniqueIndex", m_BeforeCharData.uid.ToString());
		dic.Add("ResourceCharUniqueIndex", GetResourceCharUniqueIndexString());
		// The achievement counter is raised by the material count before the request is sent.
		Main.st_AchievementListWindow.AddAchievementCnt(GetCharAchievementType.EnchantCnt, m_EnchantResourceList.Count);
		form.AddField("data", AES256.GetEncryptString(dic));
		
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	// 서버에서 받은 응답 해석
	public string RES_EnchantChar(string urlFirstToken, string restInfo){
		switch(urlFirstToken){
		case "0":	// 서버 연산 불능
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "2":	// 강화 실패
			// CharInvenData리스트가 갱신되지 않음.
			break;
		case "1":	// 강화 성공
		{
			// The reply is '&'-separated records of '`'-separated fields; the loop below skips the
			// last record and field 0 of each record.
			string[] totalList = restInfo.Split('&');
			string[][] splitData = new string[totalList.Length][];
			for(int i = 0; i < totalList.Length; i++){
				splitData[i] = totalList[i].Split('`');
			}
			for(int i = 0; i < (splitData.Length-1); i++){
				// Removes the consumed materials from the inventory using the same comma-joined
				// uid string that was sent.
				Main.st_CharacterManager.RemoveResourceChar(GetResourceCharUniqueIndexString());
				int selectedH_Uid = int.Parse(splitData[i][1]);
				int selectedLevel = int.Parse(splitData[i][2]);
				long selectedGold = long.Parse(splitData[i][3]);
				float selectedLimitWeight = float.Parse(splitData[i][4]);
				int selectedFreeSlot = int.Parse(splitData[i][5]);
				int selectedUserSlot = int.Parse(splitData[i][6]);
				int selectedLimitGold = int.Parse(splitData[i][7]);
				Main.st_UserData.m_UserInfo.m_LimitWeight = selectedLimitWeight;
				Main.st_UserData.m_UserInfo.m_UserSlot = selectedUserSlot;
				Main.st_LobbyWindowManager.UpdateUserInfo();
				Main.st_UserData.m_GoldController.SetValue(selectedGold);
				Main.st_CharacterManager.UpdateExpInvenChar(selectedH_Uid, selectedLevel);
				CharInvenData selectedData = Main.st_CharacterManager.FindInvenChar(selectedH_Uid);
				if(selectedData != null) Main.st_CharCardWindow.OpenWindow(selectedData, true, false);

				if(Main.st_INNWindowManager.m_isVisible){
					Main.st_INNWindowManager.UpdateCharList();
					Main.st_INNWindowManager.UpdateCharSlot();
					Main.st_INNWindowManager.m_CharCardInfoSlot.UpdateWindow();
				}
				Main.st_LobbyWindowManager.UpdateCharStateWindow();
				// Reopening on the updated character clears the materials and recomputes the max
				// experience for its grade.
				OpenWindow(selectedData);
			}
		}
			break;
		}
		return urlFirstToken;
	}
	
	// 강화창 내부 리스트 지우기
	void ClearList(){
		for(int i = 0; i < m_CharList.Count; i++){
			if(m_CharList[i].m_isUsed){
				m_CharList[i].m_isUsed = false;
				m_CharList[i].gameObject.SetActive(false);
			}
		}
	}
	// 강화창 내부 리스트 새 슬롯 가져오기
	InnCharListSlot GetEmptySlot(){
		// 비어있는 슬롯 있는지 검사
		for(int i = 0; i < m_CharList.Count; i++){
			if(m_CharList[i].m_isUsed == false){
				m_CharList[i].m_isUsed = true;
				m_CharList[i].gameObject.SetActive(true);
				return m_CharList[i];
			}
		}
		
		// 비어있는 슬롯 없다면 새로 슬롯 생성
		GameObject newSlot = NGUITools.AddChild(m_ScrollGrid.gameObject, m_ScrollItem);
		// UIPanel컴포넌트 제거
		UIPanel panel = newSlot.GetComponent<UIPanel>();
		if(panel){
			Destroy(panel);
		}
		
		// 슬롯 컴포넌트 가져오기
		InnCharListSlot cs = newSlot.GetComponent<InnCharListSlot>();
		
		if(cs != null){
			cs.m_isUsed = true;
			cs.gameObject.SetActive(true);
			cs.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0);
			cs.SetOpenType(InnCharListSlotOpenType.EnchantResourceList);
			m_CharList.Add(cs);
		}
		
		return cs;
	}
	
	// 레벨순 정렬
	public int ListLevelSort(CharInvenData A, CharInvenData B){
		if(A.exp+A.grade <  B.exp+B.grade)
			return 1;
		if(A.exp+A.grade > B.exp+B.grade)
			return -1;
		return 0;
	}
	
	// 등급순 정렬
	public int ListGradeSort(CharInvenData left, CharInvenData right){
		int reval = 0;
		if(left.exp < right.exp){
			reval += 1;
		}
		if(left.exp > right.exp){
			reval += -1;
		}
		
		if(left.grade < right.grade){
			reval += 100;
		}
		if(left.grade > right.grade){
			reval += -100;
		}
		return reval;
	}
	
	// UI 업데이트
	public void UpdateCharList(){
		ClearList();
		m_CharDataList.Clear();
		for(int i = 0; i < Main.st_CharacterManager.m_CharInven.Count; i++) {
			CharInvenData invenData = Main.st_CharacterManager.m_CharInven[i];
			if(isExistResourceList(invenData)) continue;	// 강화 재료에 포함되어 있으면 제외됨
			if(invenData.slot_number >= 1) continue;
			if(m_BeforeCharData.uid == invenData.uid) continue;	 // 강화될 캐릭터는 재료가 될 수 없음
			if(Main.st_CharacterManager.isExistSelectedChar(invenData.uid)) continue;	// 출전중인지
			m_CharDataList.Add(invenData);
		}
		
		switch(m_SortingDescriptorForCharInfoWindow){
		case INNWindowManagerSortingType.Level:
			m_CharDataList.Sort(ListLevelSort);
			break;
		case INNWindowManagerSortingType.Grade:
			m_CharDataList.Sort(ListGradeSort);
			break;
		}
		
		for(int i = 0; i < m_CharDataList.Count; i++){
			CharInvenData data = m_CharDataList[i];
			InnCharListSlot cs = GetEmptySlot();
			if(cs != null){
				cs.gameObject.SetActive(true);
				cs.SetData(data);
			}
		}
		
		// When the window is hidden, this arms Update to refresh the scroll view 0.1 seconds
		// later.
		m_ScrollGrid.repositionNow = true;
		if(!m_isVisible){
			m_Checker = 0.1f;
		}
	}
	
	/// <summary>
	/// Once m_Checker runs out, it re-arms to the idle value and reassigns panel alpha and
	/// scrollbar values so each assignment is a change, which ends with the list scrolled to the
	/// top.
	/// </summary>
	void Update(){
		m_Checker -= Time.deltaTime;
		if(m_Checker < 0){
			m_Checker = 1000000000;
			m_ScrollPanel.alpha = 0.999f;
			m_ScrollPanel.alpha = 1f;
			if(m_ScrollView.verticalScrollBar != null)
				m_ScrollView.verticalScrollBar.value = 0.01f;
			if(m_ScrollView.verticalScrollBar != null)
				m_ScrollView.verticalScrollBar.value = 0;
			m_ScrollView.UpdateScrollbars(true);
			m_ScrollView.UpdatePosition();
			if(m_ScrollView.verticalScrollBar != null)
				m_ScrollView.verticalScrollBar.value = 0;
		}
	}

	/// <summary>
	/// Sends the given uid and count instead of the material list, but still adds the current
	/// material count to the achievement counter.
	/// </summary>
	public IEnumerator REQ_EnchantCharBlackFeather(int h_uid, int needBlackFeatherCnt){
		// 연속터치 방지
		if(Main.st_PHPServerLayer.isSending()) yield break;

		WWWForm form = new WWWForm();

		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("select", "enchantcharblackfeather");
		dic.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		dic.Add("TargetCharUniqueIndex", h_uid.ToString());
		dic.Add("NeedBlackFeatherCnt", needBlackFeatherCnt.ToString());
		Main.st_AchievementListWindow.AddAchievementCnt(GetCharAchievementType.EnchantCnt, m_EnchantResourceList.Count);
		form.AddField("data", AES256.GetEncryptString(dic));

		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();

		Main.st_PHPServerLayer.ParseDownloadData();
	}

	// 서버에서 받은 응답 해석
	public string RES_EnchantCharBlackFeather(string urlFirstToken, string restInfo){
		switch(urlFirstToken){
		case "0":	// 서버 연산 불능
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "2":	// 강화 실패
			// CharInvenData리스트가 갱신되지 않음.
			break;
		case "1":	// 강화 성공
		{
			string[] totalList = restInfo.Split('&');
			string[][] splitData = new string[totalList.Length][];
			for(int i = 0; i < totalList.Length; i++){
				splitData[i] = totalList[i].Split('`');
			}
			// Here field 4 is the free slot count and field 5 is a stat string passed to the
			// summon stone manager; unlike RES_EnchantChar, it neither removes materials nor
			// reopens this window.
			for(int i = 0; i < (splitData.Length-1); i++){
				int selectedH_Uid = int.Parse(splitData[i][1]);
				int selectedLevel = int.Parse(splitData[i][2]);
				long selectedGold = long.Parse(splitData[i][3]);
				int selectedFreeSlot = int.Parse(splitData[i][4]);
				string stoneStatInfo = splitData[i][5];	// 소환석 스탯정보 센드 문자열
				Main.st_UserData.m_SummonStoneManager.LoadStatString(stoneStatInfo);
				Main.st_LobbyWindowManager.UpdateUserInfo();
				Main.st_UserData.m_GoldController.SetValue(selectedGold);
				Main.st_CharacterManager.UpdateExpInvenChar(selectedH_Uid, selectedLevel);
				CharInvenData selectedData = Main.st_CharacterManager.FindInvenChar(selectedH_Uid);
				if(selectedData != null) Main.st_CharCardWindow.OpenWindow(selectedData, true, false);

				if(Main.st_INNWindowManager.m_isVisible){
					Main.st_INNWindowManager.UpdateCharList();
					Main.st_INNWindowManager.UpdateCharSlot();
					Main.st_INNWindowManager.m_CharCardInfoSlot.UpdateWindow();
				}
			}
		}
			break;
		}
		return urlFirstToken;
	}
}
