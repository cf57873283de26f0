/*
 * Lets the player pick how many of one rune to extract with a slider, shows the gold cost and
 * stone bonus for that count, and sends the extraction to the server. OpenWindow sets the rune and
 * decides the starting count and slider range. UpdateWindow recomputes the cost that ClickBtn
 * checks against the player's gold. ClickBtn starts REQ_ExtractRune, which sends the rune index,
 * count and grade. RES_ExtractRune applies the returned rune count, stone total and gold, then
 * closes this window and reopens the rune making window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class ExtractRuneWindow : MonoBehaviour {

	public GameObject m_Panel;
	public bool			m_IsVisible;

	RuneExplainSlot m_RuneLabelControl;
	UILabel m_ItemCnt;
	UILabel m_GoldText;
	UISlider m_ItemCntSlider;
	UILabel m_StoneBonusText;
	UILabel m_EnchantText;
	UIButton m_ExcuteBtn;

	/// <summary>
	/// Count chosen for extraction; it drives the cost, the bonus and the request.
	/// </summary>
	ObscuredInt m_SelectCount;

	/// <summary>
	/// Lets OpenWindow tell a reopen of the same rune from a different one; -1 matches no rune at
	/// the start.
	/// </summary>
	int m_LastRuneIndex = -1;
	RuneTable m_RuneTable;
	public int m_MaxCnt = 10;

	/// <summary>
	/// Gold cost from the last UpdateWindow; ClickBtn compares the player's gold against it.
	/// </summary>
	long m_ConsumeGold;

	/// <summary>
	/// False while OpenWindow sets up the slider, so a change callback during setup only refreshes
	/// the labels and keeps m_SelectCount; each callback turns it back on.
	/// </summary>
	bool m_IsSliderChange;

	public void InitGUI()
	{
		m_Panel = NGUI_IDManager.FindInID<Transform>((int)WindowID.ExtractRuneWindow).gameObject;

		m_RuneLabelControl = NGUI_IDManager.FindInID<RuneExplainSlot>((int)UIID.ExtractRuneWindow.RUNE_EXPALIN_LABEL_SLOT);
		m_EnchantText = NGUI_IDManager.FindInID<UILabel>((int)UIID.ExtractRuneWindow.ENCHANT_TEXT_LABEL);
		m_ItemCnt = NGUI_IDManager.FindInID<UILabel>((int)UIID.ExtractRuneWindow.ITEM_COUNT_LABEL);
		m_ItemCntSlider = NGUI_IDManager.FindInID<UISlider>((int)UIID.ExtractRuneWindow.ITEM_COUNT_SLIDER);
		EventDelegate.Add(m_ItemCntSlider.onChange, new EventDelegate.Callback(ChangeItemCntSlider));
		m_GoldText = NGUI_IDManager.FindInID<UILabel>((int)UIID.ExtractRuneWindow.GOLD_TEXT_LABEL);
		m_StoneBonusText = NGUI_IDManager.FindInID<UILabel>((int)UIID.ExtractRuneWindow.STONE_BONUS_TEXT_LABEL);
		m_ExcuteBtn = NGUI_IDManager.FindInID<UIButton>((int)UIID.ExtractRuneWindow.EXCUTE_BTN);
		NGUI_IDManager.SetButtonEvent((int)UIID.ExtractRuneWindow.EXCUTE_BTN, gameObject, "ClickBtn");
		NGUI_IDManager.SetButtonEvent((int)UIID.ExtractRuneWindow.CLOSE_BTN, gameObject, "CloseWindow");
	}

	void ClickBtn()
	{

		if(Main.st_UserData.m_GoldController.m_iValue >= m_ConsumeGold)
		{
			// Started by name, so the coroutine method must keep the name REQ_ExtractRune.
			StartCoroutine("REQ_ExtractRune");
		}
		else
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
		}
	}

	public void ChangeItemCntSlider()
	{
		if(m_IsSliderChange)
		{
			// Maps the slider position to a count, rounding up: with 5 steps, 0.4 gives 2.999 and
			// so 2, and 0.0 gives 0, which is raised to 1.
			m_SelectCount = (ObscuredInt)(int)(m_ItemCntSlider.value * m_ItemCntSlider.numberOfSteps + 0.999f);
			if((int)m_SelectCount == 0)
				m_SelectCount = (ObscuredInt)1;
		}
		UpdateWindow();

		m_IsSliderChange = true;
	}

	void UpdateWindow()
	{
		m_ItemCnt.text = string.Format("{0}", m_SelectCount);
		// Cost grows with the square of the rune grade and stones with its fourth power: grade 3
		// and count 2 give 9 × 1,000,000 × 2 = 18,000,000 gold and 81 × 2 = 162 stones.
		m_ConsumeGold = (long)Mathf.Pow(m_RuneTable.IR_Grade, 2) * 1000000 * (int)m_SelectCount;
		int stoneCnt = (int)Mathf.Pow(m_RuneTable.IR_Grade, 4) * (int)m_SelectCount;
		m_GoldText.text = string.Format("{0:N0}", m_ConsumeGold);
		m_StoneBonusText.text = string.Format("{0:N0}", stoneCnt);
	}

	public void OpenWindow(RuneTable runeTable)
	{
		m_RuneTable = runeTable;

		m_IsSliderChange = false;

		int newValue = (int)m_RuneTable.IR_Cnt;
		int selectCnt = newValue;

		m_RuneLabelControl.SetData(m_RuneTable.IR_Index);


		// A first open or a different rune selects every owned rune; reopening the same rune keeps
		// the earlier count cut down to the owned count, so 7 chosen with 4 now owned gives 4.
		if(m_IsVisible == false || m_RuneTable.IR_Index != m_LastRuneIndex)
		{
			//최초로 열리거나, 다른 종류의 룬을 불러온 경우
			selectCnt = newValue;
			m_SelectCount = (ObscuredInt)selectCnt;
			m_IsSliderChange = true;
		}
		m_LastRuneIndex = m_RuneTable.IR_Index;

		if(newValue < selectCnt)
			selectCnt = newValue;

		if((int)m_SelectCount > selectCnt)
		{
			m_SelectCount = (ObscuredInt)selectCnt;
			m_IsSliderChange = true;
		}

		// With nothing to extract, the button is disabled and the slider hidden; UpdateWindow
		// still runs afterwards with a count of 0.
		if(selectCnt == 0)
		{
			//선택할 수 있는 아이템이 0개인 경우(보통 아이템을 모두 소모한 경우)
			m_SelectCount = (ObscuredInt)0;

			m_ExcuteBtn.isEnabled = false;
			m_GoldText.text = string.Empty;
			m_ItemCnt.text = string.Format("{0}", 0);
			
			m_ItemCntSlider.gameObject.SetActive(false);
		}
		else
		{
			m_ExcuteBtn.isEnabled = true;
			// The slider appears only with two or more runes, since one rune needs no choice.
			if(selectCnt >= 2)
			{
				m_ItemCntSlider.numberOfSteps = selectCnt;
				m_ItemCntSlider.gameObject.SetActive(true);
			}
			else
			{
				m_ItemCntSlider.gameObject.SetActive(false);
			}

			// Places the slider at the chosen count: with 4 owned and 2 chosen it sits at 0.5.
			m_ItemCntSlider.value = 1.0f / selectCnt * (int)m_SelectCount;
		}
		
		UpdateWindow();
		CommonFuctions.ActiveSubBtnState(m_ExcuteBtn);
		m_IsVisible = true;
		m_Panel.SetActive(true);
	}


	public void CloseWindow()
	{
		m_IsVisible = false;
		m_Panel.SetActive(false);
	}

	IEnumerator REQ_ExtractRune()
	{
		// A busy server layer ends this coroutine at once, and nothing is sent.
		if(Main.st_PHPServerLayer.isSending())
			yield break;

		WWWForm form = new WWWForm();
		Dictionary<string,string> postArgs = new Dictionary<string, string>();

		postArgs.Add("select", "extractrune");
		postArgs.Add("UserID", Main.st_UserData.m_UserInfo.m_szWToken);
		postArgs.Add("RuneIndex", m_RuneTable.IR_Index.ToString());
		postArgs.Add("extractcnt", m_SelectCount.ToString());
		postArgs.Add("runegrade", m_RuneTable.IR_Grade.ToString());
		form.AddField( "data", AES256.GetEncryptString(postArgs) );

		Main.st_PHPServerLayer.www = new WWW( Main.st_PHPServerLayer.m_ServerURL, form );
		Main.st_PHPServerLayer.SentPacket();

		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();

		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_ExtractRune(string zipcode, string strMessage)
	{
		switch(zipcode)
		{
		// "0" shows an empty message box, "1" does nothing, and "2" applies the result; the code
		// is returned unchanged.
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			break;
		case "2":
			string[]	MentArg = strMessage.Split(new char[]{'&'});
			string[][]	Message = new string[MentArg.Length][];
			for(int i=0 ; i < MentArg.Length ; i++)
			{
				Message[i] = MentArg[i].Split(new char[]{'`'});
			}

			// The last '&' segment is skipped; fields 1 to 5 are rune index, new rune count, gold,
			// stones gained and new stone total, and field 0 is not read.
			for (int i = 0; i < Message.Length - 1; i++)
			{
				int runeIndex = int.Parse(Message[i][1]);
				int runeCnt = int.Parse(Message[i][2]);
				long gold = long.Parse(Message[i][3]);
				int getStoneCnt = int.Parse(Message[i][4]);
				int updateStone = int.Parse(Message[i][5]);

				RuneTable table = Main.st_GameTableManager.Find_RNT_Table(runeIndex);
				if (table != null)
				{
					table.IR_Cnt = runeCnt;
				}

				// Material table entry 108 takes the new stone total from field 5.
				MaterialItemTable mat = Main.st_GameTableManager.Find_MIT_Table(108);
				if (mat != null)
				{
					mat.Table_Cnt = updateStone;
				}
				Main.st_UserData.m_GoldController.SetValue(gold);

				string messageMent = string.Format(ErrorList.GetErrorText(285), getStoneCnt);
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, messageMent);

				// The window closes and the rune making window reopens for each record applied.
				CloseWindow();

				Main.st_RuneMakeWindow.OpenWindow();
			}

			break;
		}

		return zipcode;
	}
}
