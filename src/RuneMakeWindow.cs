/*
 * Runs the rune-making window: it shows owned runes sorted by grade, lets the player pick a make
 * count on a slider, and sends single or multi make requests paid with gold and material or with
 * jewels. InitGUI must run once before OpenWindow, because it looks up every widget the other
 * methods use. Each Click handler checks the cost, then starts a REQ coroutine that posts an
 * encrypted packet through Main.st_PHPServerLayer. The matching RES method applies the reply to
 * the shared rune and material tables and refreshes the list. UpdateRuneList and Update share
 * fResetScrollPosition as a timer that resets the scroll view shortly after a refresh made while
 * the window is closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RuneMakeWindow : MonoBehaviour {
	bool m_bFirst;
	NGUI_MyPanelManager m_PanelManager;

	public bool m_bOpen = false;

	UIPanel m_ListPanel;
	UIScrollView m_ListScrollView;
	UIGrid m_ListGrid;
	GameObject m_SlotPrefab;

	MaterialInvenSlot m_MaterialIconSlot;

	UILabel m_MakePriceLabel;
	UILabel m_MaterialCntLabel;

	UIButton m_RuneMakeButton;

	RuneSortingType m_SortingType;

	EquipSlot m_RuneExtractSlot;
	GameObject m_RuneExtractEffect;

	UILabel m_MakeCntLabel;
	UISlider m_MakeCntSlider;

	bool m_bSliderFirst;
	/// <summary>
	/// Number of runes per make request, set from the slider and reset to 1 by OpenWindow; cast to
	/// int before any arithmetic.
	/// </summary>
	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_MakeCnt;

	UILabel m_MultiMakeCntLabel;

	/// <summary>
	/// Pool of list slots; ClearList hides them and GetEmptySlot reuses or grows them, so slots are
	/// never destroyed.
	/// </summary>
	List<RuneExplainSlot> m_RuneSlots = new List<RuneExplainSlot>();

	List<RuneTable> m_TempList = new List<RuneTable>();

	/// <summary>
	/// Seconds until Update resets the scroll view; the huge value keeps the reset from firing
	/// until UpdateRuneList sets a short delay.
	/// </summary>
	float fResetScrollPosition = 1000000000;

	/// <summary>
	/// Maps a reply status to a switch case in RES_MakeRune: "0" shows a message, "2" does nothing
	/// and "1" applies the result; any other status is returned unhandled. The three tables below
	/// map statuses the same way for the other RES methods.
	/// </summary>
	static Dictionary<string, int> runeMake = new Dictionary<string, int>( 3 ) {

		{
			"0",
			0
		},
		{
			"2",
			1
		},
		{
			"1",
			2
		}
	};

	static Dictionary<string, int> multiRuneMake = new Dictionary<string, int>( 3 ) {

		{
			"0",
			0
		},
		{
			"2",
			1
		},
		{
			"1",
			2
		}
	};

	static Dictionary<string, int> premiumRuneMake = new Dictionary<string, int>( 3 ) {

		{
			"0",
			0
		},
		{
			"2",
			1
		},
		{
			"1",
			2
		}
	};

	static Dictionary<string, int> multiPremiumRuneMake = new Dictionary<string, int>( 3 ) {

		{
			"0",
			0
		},
		{
			"2",
			1
		},
		{
			"1",
			2
		}
	};

	// Use this for initialization
	void Start () {
	
	}

	public void InitGUI()
	{
		// Guards against a second lookup and a second slider listener on repeat calls.
		if(m_bFirst)
		{
			return;
		}

		m_bFirst = true;

		m_PanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>((int)NGUI_UIIDType.RuneMakeWindowPanelManager);

		// Handlers are passed as method-name strings, so renaming CloseWindow or the Click methods
		// below must be matched here.
		NGUI_IDManager.SetButtonEvent((int)NGUI_UIIDType.RuneMakeCloseButton, this.gameObject, "CloseWindow");

		m_ListScrollView = NGUI_IDManager.FindInID<UIScrollView>((int)NGUI_UIIDType.RuneMakeScrollBox);
		m_ListPanel = NGUI_IDManager.FindInID<UIPanel>((int)NGUI_UIIDType.RuneMakeScrollBox);
		m_ListGrid = NGUI_IDManager.FindInID<UIGrid>((int)NGUI_UIIDType.RuneMakeSlotGrid);
		m_SlotPrefab = NGUI_IDManager.FindInID<Transform>((int)NGUI_UIIDType.RuneMakeSlotPrefab).gameObject;
		// The prefab is kept hidden, so clones made in GetEmptySlot start inactive and are
		// activated there.
		m_SlotPrefab.SetActive(false);

		NGUI_IDManager.SetButtonEvent((int)NGUI_UIIDType.RuneMakeHighLevelButton, this.gameObject, "ClickSortHighLevel");
		NGUI_IDManager.SetButtonEvent((int)NGUI_UIIDType.RuneMakeLowLevelButton, this.gameObject, "ClickSortLowLevel");

		m_MaterialIconSlot = NGUI_IDManager.FindInID<MaterialInvenSlot>((int)NGUI_UIIDType.RuneMakeMaterialIconSlot);

		m_MakePriceLabel = NGUI_IDManager.FindInID<UILabel>((int)NGUI_UIIDType.RuneMakePriceLabel);

		m_RuneMakeButton = NGUI_IDManager.FindInID<UIButton>((int)NGUI_UIIDType.RuneMakeButton);
		NGUI_IDManager.SetButtonEvent((int)NGUI_UIIDType.RuneMakeButton, this.gameObject, "ClickRuneMakeBtn");

		m_RuneExtractSlot = NGUI_IDManager.FindInID<EquipSlot>((int)NGUI_UIIDType.RuneMakeExtractSlot);
		m_RuneExtractEffect = NGUI_IDManager.FindInID<Transform>((int)NGUI_UIIDType.RuneMakeExtractEffect).gameObject;

		NGUI_IDManager.SetButtonEvent((int)NGUI_UIIDType.RuneMakePremiumButton, this.gameObject, "ClickPremiumRuneMakeBtn");
		m_MakeCntLabel = NGUI_IDManager.FindInID<UILabel>((int)NGUI_UIIDType.RuneMakeMakeCntLabel);
		m_MakeCntSlider = NGUI_IDManager.FindInID<UISlider>((int)NGUI_UIIDType.RuneMakeMakeCntSlider);
		EventDelegate.Add(m_MakeCntSlider.onChange, ChangeMakeCntSlider);

		m_MaterialCntLabel = NGUI_IDManager.FindInID<UILabel>((int)NGUI_UIIDType.RuneMakeMaterial);

		m_MultiMakeCntLabel = NGUI_IDManager.FindInID<UILabel>((int)NGUI_UIIDType.RuneMakeSelectLabel);

	}

	public void ChangeMakeCntSlider()
	{
		// The first call only refreshes the labels with the current count. Later calls turn the
		// slider value into a count rounded up: with 1000 steps, 0.5 gives 500 + 0.999 = 500.999,
		// which becomes 500. A value of 0 gives 0.999, which becomes 0, and is raised to 1.
		if(m_bSliderFirst)
		{
			m_MakeCnt = (int)(m_MakeCntSlider.sliderValue * m_MakeCntSlider.numberOfSteps + 0.999f);
			if((int)m_MakeCnt == 0)
			{
				m_MakeCnt = 1;
			}
		}

		UpdateMakeCnt();

		m_bSliderFirst = true;
	}

	void UpdateMakeCnt()
	{
		// Per rune, the labels show 1,000,000 price, 50 material and 10 pieces; a count of 3 shows
		// 3,000,000, 150, 3 and 30, with thousands separators.
		m_MakePriceLabel.text = string.Format("{0:N0}", 1000000*(int)m_MakeCnt);
		m_MaterialCntLabel.text = string.Format("{0:N0}", 50*(int)m_MakeCnt);
		m_MakeCntLabel.text = string.Format("{0}", m_MakeCnt);
		m_MultiMakeCntLabel.text = string.Format("룬 {0:N0}조각으로 뽑기", 10*(int)m_MakeCnt);
	}

	void ClickPremiumRuneMakeBtn()
	{
		if ((int)m_MakeCnt == 0) {
			return;
		}

		// Costs 50 jewels per rune; a count of 1 uses the single request and larger counts use the
		// multi request.
		if (Main.st_UserData.m_JewelController.isEnoughValue (50 * (int)m_MakeCnt)) {
			if ((int)m_MakeCnt == 1) {
				// The string form finds the coroutine by name, so renaming REQ_MakePremiumRune
				// breaks this call.
				StartCoroutine ("REQ_MakePremiumRune");
			} else {
				StartCoroutine (REQ_MakePremiumRuneMulti ((int)m_MakeCnt));
			}
				
		} else {
			Main.st_MessageBoxManager.Add_Message (GameMessageType.NorMessage, ErrorList.GetErrorText (123));
		}
	}


	void ClickRuneMakeBtn()
	{
		if ((int)m_MakeCnt == 0) {
			return;
		}

		// If material table 108 is missing, nothing happens and no message is shown.
		MaterialItemTable tempTable = Main.st_GameTableManager.Find_MIT_Table(108);
		if(tempTable != null)
		{
			// Material is checked first at 10 per rune, then gold at 1,000,000 per rune, and each
			// shortfall shows its own error text.
			if(tempTable.m_Value >= 10*(int)m_MakeCnt)
			{
				if(Main.st_UserData.m_GoldController.isEnoughValue(1000000*(int)m_MakeCnt))
				{
					if((int)m_MakeCnt == 1)
					{
						StartCoroutine("REQ_MakeRune");
					}
					else
					{
						StartCoroutine(REQ_MakeRuneMulti((int)m_MakeCnt));
					}
				}
				else
				{
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
				}
			}
			else
			{
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(205));
			}
		}
	}

	void ClickSortHighLevel()
	{
		m_SortingType = RuneSortingType.HighLevel;
		UpdateRuneList();
	}

	void ClickSortLowLevel()
	{
		m_SortingType = RuneSortingType.LowLevel;
		UpdateRuneList();
	}

	/// <summary>
	/// Depends on InitGUI having filled the widget fields. It refreshes the list and material icon,
	/// clears the result slot and hides the effect. It then resets the count to 1, with the slider
	/// at 1000 steps and a value of 0.001.
	/// </summary>
	public void OpenWindow()
	{
		UpdateRuneList();
		UpdateCreateWindow();

		m_RuneExtractSlot.m_ItemImageSprite.gameObject.SetActive(false);
		m_RuneExtractSlot.m_ItemNameLabel.text = string.Empty;
		m_RuneExtractSlot.m_GradeBG.spriteName = string.Format("box_1grade");
		m_RuneExtractSlot.m_CharStarController.SetStar(0);
				
		m_RuneExtractEffect.SetActive(false);

		m_MakeCnt = 1;
		m_MakeCntSlider.numberOfSteps = 1000;
		m_MakeCntSlider.sliderValue = (0.001f*(int)m_MakeCnt);

		// m_bOpen is set after the refresh above, so that UpdateRuneList still schedules a scroll
		// reset for the window being opened.
		m_PanelManager.BringIn(); 
		m_bOpen = true;
	}

	void UpdateCreateWindow()
	{
		MaterialItemTable tempTable = Main.st_GameTableManager.Find_MIT_Table(108);
		if(tempTable != null)
		{
			m_MaterialIconSlot.SetData(tempTable, MaterialInvenSlotOpenType.RuneCreate);
		}
	}

	public void CloseWindow()
	{
		m_PanelManager.Dismiss();
		m_bOpen = false;
	}

	IEnumerator REQ_MakeRune()
	{		
		// A request already in flight makes this call do nothing, so quick repeated clicks send
		// only one packet.
		if (Main.st_PHPServerLayer.isSending())
			yield break;
	
		WWWForm form = new WWWForm();
		Dictionary<string, string> sendPacket = new Dictionary<string, string>();

		sendPacket.Add("select", "makerune");
		sendPacket.Add("UserID", Main.st_UserData.m_UserInfo.UserCode);

		// The packet is a key/value dictionary encrypted into one "data" form field; "select"
		// names the server action.
		form.AddField("data", AES256.GetEncryptString(sendPacket));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);

		Main.st_PHPServerLayer.SentPacket();

		// Waits for the shared WWW to finish, then hands the reply to the server layer to parse.
		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();

		Main.st_PHPServerLayer.ParseDownloadData();
	}
	IEnumerator REQ_MakeRuneMulti(int makeCnt)
	{
		if (Main.st_PHPServerLayer.isSending())
			yield break;
		
		WWWForm form = new WWWForm();
		Dictionary<string, string> sendPacket = new Dictionary<string, string>();
		
		// Same flow as REQ_MakeRune, plus MakeCnt carrying the requested number of runes.
		sendPacket.Add("select", "makerunemulti");
		sendPacket.Add("UserID", Main.st_UserData.m_UserInfo.UserCode);
		sendPacket.Add("MakeCnt", makeCnt.ToString());
		
		form.AddField("data", AES256.GetEncryptString(sendPacket));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_MakeRune(string status, string message)
	{
		string _responseString = status;
		
		if (_responseString != null)
		{
			int num;
			
			// A null status skips all handling and returns null; a status with no entry in the
			// table is returned as is.
			if (!runeMake.TryGetValue(_responseString, out num))
			{
				return _responseString;
			}
			
			switch (num)
			{
			case 0:
				Main.st_MessageBoxManager.Add_Message (GameMessageType.NorMessage, string.Empty);
				break;
			case 1:
				break;
			case 2:
				
				// The reply is a list of records separated by '&' with fields separated by '`'.
				// The last record is skipped, so "x`12`5000&" yields ["x`12`5000", ""] and
				// processes one record. Field 1 is the rune index and field 2 is the gold total,
				// which replaces the current gold.
				string[] result = message.Split('&');
				
				string[][] subResult = new string[result.Length][];
				
				for(int i=0; i<result.Length; ++i)
				{
					subResult[i] = result[i].Split('`');
				}
				
				for(int i=0; i<subResult.Length-1; ++i)
				{
					int RuneIDX = int.Parse(subResult[i][1]);
					long CurrentGold = long.Parse(subResult[i][2]);
					Main.st_UserData.m_GoldController.SetValue(CurrentGold);
					
					RuneTable tempRNT = Main.st_GameTableManager.Find_RNT_Table(RuneIDX);
					if(tempRNT != null)
					{
						// The local hold count is raised here because the reply carries only the
						// rune index.
						++tempRNT.m_iHoldCount;
						
						m_RuneExtractSlot.m_ItemImageSprite.gameObject.SetActive(true);
						m_RuneExtractSlot.m_ItemImageSprite.spriteName = string.Format("rune{0}", tempRNT.m_nIndex+1);
						m_RuneExtractSlot.m_ItemNameLabel.text = string.Format("[22ff22]{0}[-]", CommonFuctions.GetRuneFullName(tempRNT));
						m_RuneExtractSlot.m_GradeBG.spriteName = string.Format("rune_frame{0}", tempRNT.m_Grade);
						m_RuneExtractSlot.m_CharStarController.SetStar(tempRNT.m_Grade);
						
						string alertText = string.Format(ErrorList.GetErrorText(255), CommonFuctions.GetRuneFullName(tempRNT));
						
						Main.st_RewardTextManager.AddRewardText(alertText);
						
						// Turning the effect off first means turning it on is a real activation,
						// even when it is already active.
						m_RuneExtractEffect.SetActive(false);
						m_RuneExtractEffect.SetActive(true);
						
					}
					
					MaterialItemTable itemTable = Main.st_GameTableManager.Find_MIT_Table(108);
					if(itemTable != null)
					{
						// Deducts 10 material for each record applied.
						itemTable.m_Value = itemTable.m_Value - 10;
					}
					
					UpdateRuneList();
					UpdateCreateWindow();
				}
				
				break;
			}
		}
		return status;
	}

	public string RES_MakeRuneMulti(string status, string message)
	{

		string _responseString = status;
		
		if (_responseString != null)
		{
			int num;
			
			if (!multiRuneMake.TryGetValue(_responseString, out num))
			{
				return _responseString;
			}
			
			switch (num)
			{
			case 0:
				Main.st_MessageBoxManager.Add_Message (GameMessageType.NorMessage, string.Empty);
				break;
			case 1:
				break;
			case 2:
				
				string[] result = message.Split('&');
				
				string[][] subResult = new string[result.Length][];
				
				for(int i=0; i<result.Length; ++i)
				{
					subResult[i] = result[i].Split('`');
				}
				
				for(int i=0; i<subResult.Length-1; ++i)
				{
					// Fields here are 1 for the full hold-count string, 2 for the number of runes
					// made and 3 for the gold total. The state string overwrites every hold count
					// through LoadRuneStateString on the window registered as
					// Main.st_RuneMakeWindow.
					string runeState = subResult[i][1];
					int runeCount = int.Parse(subResult[i][2]);
					long CurrentGold = long.Parse(subResult[i][3]);
					Main.st_UserData.m_GoldController.SetValue(CurrentGold);
					

					Main.st_RuneResultWindow.CreateRefineResultItemList(runeState);
					Main.st_RuneMakeWindow.LoadRuneStateString(runeState);
					
					MaterialItemTable itemTable = Main.st_GameTableManager.Find_MIT_Table(108);
					if(itemTable != null)
					{
						// Material drops by 10 per rune made; 5 runes take 50.
						itemTable.m_Value = itemTable.m_Value - 10*runeCount;
					}
					
					UpdateRuneList();
					UpdateCreateWindow();
					
					string str = string.Format("룬을 {0}개 뽑았습니다.", runeCount);
					Main.st_MessageBoxManager.Add_Message (GameMessageType.NorMessage, str);
					
					Main.st_RuneResultWindow.OpenWindow();
					
					
				}
				break;
			}
		}
		return status;
	}

	IEnumerator REQ_MakePremiumRune()
	{		
		if (Main.st_PHPServerLayer.isSending())
			yield break;
	
		WWWForm form = new WWWForm();
		Dictionary<string, string> sendPacket = new Dictionary<string, string>();

		sendPacket.Add("select", "makepremiumrune");
		sendPacket.Add("UserID", Main.st_UserData.m_UserInfo.UserCode);

		form.AddField("data", AES256.GetEncryptString(sendPacket));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);

		Main.st_PHPServerLayer.SentPacket();

		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();

		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_MakePremiumRune(string status, string message)
	{
		string _responseString = status;
		
		if (_responseString != null)
		{
			int num;
			
			if (!premiumRuneMake.TryGetValue(_responseString, out num))
			{
				return _responseString;
			}
			
			switch (num)
			{
			case 0:
				Main.st_MessageBoxManager.Add_Message (GameMessageType.NorMessage, string.Empty);
				break;
			case 1:
				break;
			case 2:
				
				string[] result = message.Split('&');
				
				string[][] subResult = new string[result.Length][];
				
				for(int i=0; i<result.Length; ++i)
				{
					subResult[i] = result[i].Split('`');
				}
				
				for(int i=0; i<subResult.Length-1; ++i)
				{
					int RuneIDX = int.Parse(subResult[i][1]);
					// Same as RES_MakeRune, except field 2 sets the jewel total and no material is
					// deducted.
					long CurrentJewel = long.Parse(subResult[i][2]);
					Main.st_UserData.m_JewelController.SetValue(CurrentJewel);
					
					RuneTable tempRNT = Main.st_GameTableManager.Find_RNT_Table(RuneIDX);
					if(tempRNT != null)
					{
						++tempRNT.m_iHoldCount;
						
						m_RuneExtractSlot.m_ItemImageSprite.gameObject.SetActive(true);
						m_RuneExtractSlot.m_ItemImageSprite.spriteName = string.Format("rune{0}", tempRNT.m_nIndex+1);
						m_RuneExtractSlot.m_ItemNameLabel.text = string.Format("[22ff22]{0}[-]", CommonFuctions.GetRuneFullName(tempRNT));
						m_RuneExtractSlot.m_GradeBG.spriteName = string.Format("rune_frame{0}", tempRNT.m_Grade);
						m_RuneExtractSlot.m_CharStarController.SetStar(tempRNT.m_Grade);
						
						string alertText = string.Format(ErrorList.GetErrorText(255), CommonFuctions.GetRuneFullName(tempRNT));
						
						Main.st_RewardTextManager.AddRewardText(alertText);
						
						m_RuneExtractEffect.SetActive(false);
						m_RuneExtractEffect.SetActive(true);
						
					}
					
					UpdateRuneList();
					UpdateCreateWindow();
				}
				
				break;
			}
		}
		return status;
	}

	IEnumerator REQ_MakePremiumRuneMulti(int makeCnt)
	{
		if (Main.st_PHPServerLayer.isSending())
			yield break;
		
		WWWForm form = new WWWForm();
		Dictionary<string, string> sendPacket = new Dictionary<string, string>();
		
		sendPacket.Add("select", "makepremiumrunemulti");
		sendPacket.Add("UserID", Main.st_UserData.m_UserInfo.UserCode);
		sendPacket.Add("MakeCnt", makeCnt.ToString());
		
		form.AddField("data", AES256.GetEncryptString(sendPacket));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_MakePremiumRuneMulti(string status, string message)
	{

		string _responseString = status;
		
		if (_responseString != null)
		{
			int num;
			
			if (!multiPremiumRuneMake.TryGetValue(_responseString, out num))
			{
				return _responseString;
			}
			
			switch (num)
			{
			case 0:
				Main.st_MessageBoxManager.Add_Message (GameMessageType.NorMessage, string.Empty);
				break;
			case 1:
				break;
			case 2:
				
				string[] result = message.Split('&');
				
				string[][] subResult = new string[result.Length][];
				
				for(int i=0; i<result.Length; ++i)
				{
					subResult[i] = result[i].Split('`');
				}
				
				for(int i=0; i<subResult.Length-1; ++i)
				{
					// Same record layout as RES_MakeRuneMulti with field 3 as the jewel total;
					// hold counts come from the state string and no material is deducted.
					string runeState = subResult[i][1];
					int runeCount = int.Parse(subResult[i][2]);
					long CurrentJewel = long.Parse(subResult[i][3]);
					Main.st_UserData.m_JewelController.SetValue(CurrentJewel);
					
					Main.st_RuneResultWindow.CreateRefineResultItemList(runeState);
					Main.st_RuneMakeWindow.LoadRuneStateString(runeState);
					
					UpdateRuneList();
					UpdateCreateWindow();
					
					string str = string.Format("룬을 {0}개 뽑았습니다.", runeCount);
					Main.st_MessageBoxManager.Add_Message (GameMessageType.NorMessage, str);
					
					Main.st_RuneResultWindow.OpenWindow();
					
					
				}
				break;
			}
		}
		return status;
	}

	/// <summary>
	/// Only hides slots and marks them free, leaving them in m_RuneSlots for reuse.
	/// </summary>
	void ClearList()
	{
		for(int i=0; i<m_RuneSlots.Count; ++i)
		{
			if(m_RuneSlots[i].m_bOpen)
			{
				m_RuneSlots[i].m_bOpen = false;
				m_RuneSlots[i].gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Returns the first free pooled slot, or clones the prefab under the grid. If the clone has no
	/// RuneExplainSlot, the result is null and the clone is not pooled.
	/// </summary>
	RuneExplainSlot GetEmptySlot()
	{
		for(int i=0; i<m_RuneSlots.Count; ++i)
		{
			if(!m_RuneSlots[i].m_bOpen)
			{
				m_RuneSlots[i].m_bOpen = true;
				m_RuneSlots[i].gameObject.SetActive(true);
				return m_RuneSlots[i];
			}
		}
		
		GameObject profileObj = NGUITools.AddChild(m_ListGrid.gameObject, m_SlotPrefab);
		
		UIPanel tempPanel = profileObj.GetComponent<UIPanel>();
		
		// Removes a UIPanel carried over from the prefab from each clone.
		if(tempPanel)
			Destroy(tempPanel);
		
		RuneExplainSlot tempSlot = profileObj.GetComponent<RuneExplainSlot>();
		if(tempSlot != null)
		{
			tempSlot.m_bOpen = true;
			tempSlot.gameObject.SetActive(true);
			tempSlot.m_SlotType = RuneExplainSlotType.ExtractList;
			m_RuneSlots.Add(tempSlot);
		}
		
		return tempSlot;
	}

	/// <summary>
	/// Sorts by descending grade; LowLevel below sorts by ascending grade. List.Sort is not stable,
	/// so runes of equal grade may change order between refreshes.
	/// </summary>
	public int HighLevel(RuneTable t1, RuneTable t2)
	{
		if(t1.m_Grade < t2.m_Grade)
		{
			return 1;
		}
		else if(t1.m_Grade > t2.m_Grade)
		{
			return -1;
		}
		
		return 0;
	}

	public int LowLevel(RuneTable t1, RuneTable t2)
	{
		if(t1.m_Grade < t2.m_Grade)
		{
			return -1;
		}
		else if(t1.m_Grade > t2.m_Grade)
		{
			return 1;
		}
		
		return 0;
	}

	public void UpdateRuneList()
	{
		ClearList();
		
		m_TempList.Clear();

		// Lists only runes with a hold count above zero; with no sorting type set they keep table
		// order.
		for (int i=0; i<Main.st_GameTableManager.m_RNT.Length; ++i)
		{
			RuneTable tempData = Main.st_GameTableManager.m_RNT[ i ];
			
			if((int)tempData.m_iHoldCount > 0)
			{
				m_TempList.Add(tempData);
			}
		}
		
		switch(m_SortingType)
		{
		case RuneSortingType.HighLevel:
			m_TempList.Sort(HighLevel);
			break;
		case RuneSortingType.LowLevel:
			m_TempList.Sort(LowLevel);
			break;
		default:
			break;
		}
		
		for (int i=0; i<m_TempList.Count; ++i)
		{
			RuneTable tempData = m_TempList[ i ];
			RuneExplainSlot tempSlot = GetEmptySlot();
			
			if(tempSlot != null)
			{
				tempSlot.gameObject.SetActive(true);
				tempSlot.SetData(tempData._Key);
			}
		}
		
		// After the refresh the grid repositions its slots. If the window is closed, the scroll
		// reset in Update is scheduled for 0.1 seconds later.
		m_ListGrid.repositionNow = true;
		if(!m_bOpen)
		{
			fResetScrollPosition = 0.1f;
		}
	}

	void Update()
	{
		// Counts the timer down every frame. Once it passes zero it is pushed back to the huge
		// value, so the reset runs once per schedule.
		fResetScrollPosition -= Time.deltaTime;
		if(fResetScrollPosition < 0)
		{
			fResetScrollPosition = 1000000000;
			// Setting alpha to 0.999 and then back to 1 makes it a real change, and the same goes
			// for scrollValue 0.01 and then 0, before the scroll bars and position are recomputed.
			m_ListPanel.alpha = 0.999f;
			m_ListPanel.alpha = 1f;
			if(m_ListScrollView.verticalScrollBar != null)
				m_ListScrollView.verticalScrollBar.scrollValue = 0.01f;
			if(m_ListScrollView.verticalScrollBar != null)
				m_ListScrollView.verticalScrollBar.scrollValue = 0f;
			
			m_ListScrollView.UpdateScrollbars(true);
			m_ListScrollView.UpdatePosition();
			
			if(m_ListScrollView.verticalScrollBar != null)
				m_ListScrollView.verticalScrollBar.scrollValue = 0f;
		}
	}

	/// <summary>
	/// Sets each rune's hold count from the matching comma-separated token. Empty tokens and runes
	/// past the last token keep their count, so "3,,1" sets rune 0 to 3, leaves rune 1 and sets
	/// rune 2 to 1; an empty string changes nothing.
	/// </summary>
	public void LoadRuneStateString(string loadState)
	{
		if(loadState == string.Empty)
			return;
		
		string[] sStateToken = loadState.Split(',');
		for (int i=0; i<Main.st_GameTableManager.m_RNT.Length; ++i)
		{
			RuneTable tempTable = Main.st_GameTableManager.m_RNT[ i ];
			
			if(i < sStateToken.Length)
			{
				if(sStateToken[i] != string.Empty)
				{
					tempTable.m_iHoldCount = int.Parse(sStateToken[i]);
				}
			}
		}
	}

}
