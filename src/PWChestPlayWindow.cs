/*
 * Runs a password guessing screen: four number buttons form a guess, the try button posts it to
 * the server, and past guesses appear in a pooled scroll list. InitGUI must run before init,
 * because init resets the four buttons that InitGUI looks up. init then loads the try counts and
 * the earlier guesses. REQ_TryPasswordChest sends the guess through Main.st_PHPServerLayer.
 * RES_TryPasswordChest takes a result code and payload, appends new guesses, updates the remaining
 * tries and the reward flag, and rebuilds the window. UpdateWindow sets the try button and label
 * from those fields and arms the delayed redraw in Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PWChestPlayWindow : MonoBehaviour
{
	NGUI_MyPanelManager	m_PanelManager	= null;

	public	bool			m_isVisible		= false;

	private UIPanel				m_PanelObj;
	private UIScrollView			m_ScrollView;
	private UIGrid					m_Grid;
	private GameObject				m_Blank;

	private bool						m_InitGUI       = false;
	private List<PasswordChestPalySlot>		m_SlotList		= new List<PasswordChestPalySlot>();
	float								m_fSetDataWaitTime		= 1000000000.0f;

	public int m_LeftTryCnt = 0;
	public int m_MaxTryCnt = 0;
	/// <summary>
	/// Earlier guesses in display order, filled by init and by RES_TryPasswordChest.
	/// </summary>
	List<string>	m_TriedStringList = new List<string>();

	public PasswardChestPlayingbtn[] m_PasswardChestPlayingbtns = new PasswardChestPlayingbtn[4];

	public string	m_ServerTryString = string.Empty;
	public string	m_ServerRewardRubyString = string.Empty;

	UILabel						TryCntLabel;
	UIButton					btn_Try;
	UIButton					btn_Close;
	/// <summary>
	/// Set when a result reports the password found. It keeps the try button disabled until init
	/// clears it.
	/// </summary>
	bool								m_bTryReward = false;

	public void init(int LeftTryCnt, int MaxTryCnt, string TriedString)
	{
		m_LeftTryCnt = LeftTryCnt;
		m_MaxTryCnt = MaxTryCnt;
		m_TriedStringList.Clear();
		// Index 0, the text before the first '^', is skipped, so "^1,2,3,4^5,6,7,8" yields two
		// guesses.
		if(TriedString != string.Empty)
		{
			string[] rt = TriedString.Split('^');
			for(int i = 1; i < rt.Length; ++i)
			{
				m_TriedStringList.Add(rt[i]);
			}
		}
		m_bTryReward = false;

		// Each of the four buttons gets its own index and a state of 0.
		m_PasswardChestPlayingbtns[0].SetLastState(0,0);
		m_PasswardChestPlayingbtns[1].SetLastState(1,0);
		m_PasswardChestPlayingbtns[2].SetLastState(2,0);
		m_PasswardChestPlayingbtns[3].SetLastState(3,0);
	}

	public	void InitGUI()
	{
		if (m_InitGUI) return;

		m_InitGUI = true;

		m_PanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(4300);
		m_ScrollView = NGUI_IDManager.FindInID<UIScrollView>(4302);
		m_PanelObj = NGUI_IDManager.FindInID<UIPanel>(4302);
		m_Grid = NGUI_IDManager.FindInID<UIGrid>(4303);
		m_Blank = NGUI_IDManager.FindInID<Transform>(4399).gameObject;
		m_Blank.SetActive(false);

		// The four number buttons use consecutive IDs starting at 4304.
		for(int i = 0; i<4; ++i)
		{
			m_PasswardChestPlayingbtns[i] = NGUI_IDManager.FindInID<PasswardChestPlayingbtn>(4304 + i);
		}

		NGUI_IDManager.SetButtonEvent(4312,	gameObject,	"ClickTryBtn");
		NGUI_IDManager.SetButtonEvent(4314,	gameObject,	"CloseWindow");

		btn_Try = NGUI_IDManager.FindInID<UIButton>(4312);
		TryCntLabel = NGUI_IDManager.FindInID<UILabel>(4313);
		btn_Close = NGUI_IDManager.FindInID<UIButton>(4314);
	}

	void ClickTryBtn()
	{
		StartCoroutine("REQ_TryPasswordChest");
	}

	public void OpenWindow()
	{
		Main.st_googleAnalytics.LogScreen("PWChest");
		UpdateWindow();
		m_PanelManager.BringIn();

		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_PanelManager.Dismiss();
		m_isVisible = false;
	}

	void ClearList()
	{
		for(int i = 0; i < m_SlotList.Count; ++i )
		{
			if( m_SlotList[i].m_bUse == true )
			{
				m_SlotList[i].m_bUse = false;
				m_SlotList[i].gameObject.SetActive(false);
			}
		}
	}

	PasswordChestPalySlot GetEmptySlot()
	{
		for(int i = 0; i < m_SlotList.Count; ++i )
		{
			if( m_SlotList[i].m_bUse == false )
			{
				m_SlotList[i].m_bUse = true;
				m_SlotList[i].gameObject.SetActive(true);
				return m_SlotList[i];
			}
		}

		GameObject newObj = NGUITools.AddChild(m_Grid.gameObject, m_Blank);

		UIPanel uiPanel = newObj.GetComponent<UIPanel>();
		if(uiPanel) Destroy(uiPanel);
		
		PasswordChestPalySlot emptySlot = newObj.GetComponent<PasswordChestPalySlot>();

		if( emptySlot != null )
		{
			emptySlot.m_bUse = true;
			emptySlot.gameObject.SetActive(true);
			m_SlotList.Add(emptySlot);
		}
		return emptySlot;
	}

	public void UpdateWindow()
	{
		ClearList();

		//시도한 기록
		for(int i = 0; i < m_TriedStringList.Count; ++i)
		{
			string tItem = m_TriedStringList[i];

			PasswordChestPalySlot emptySlot = GetEmptySlot();
			
			if(emptySlot != null)
			{
				emptySlot.gameObject.SetActive(true);
				// Rows are numbered from 1, in the order the guesses were added.
				emptySlot.SetData(i+1, tItem);
			}
		}


		// A found password takes priority over the remaining count. Otherwise the try button is
		// enabled only while tries remain.
		if(!m_bTryReward)
		{
			if(m_LeftTryCnt <= 0)
			{
				TryCntLabel.text = string.Format(ErrorList.GetErrorText(292));
				btn_Try.isEnabled = false;
			}
			else
			{
				TryCntLabel.text = string.Format(ErrorList.GetErrorText(293));
				btn_Try.isEnabled = true;
			}
		}
		else
		{
			TryCntLabel.text = string.Format(ErrorList.GetErrorText(294));

			btn_Try.isEnabled = false;
		}

		CommonFuctions.ActiveSubBtnState(btn_Try);

		m_Grid.hideInactive = true;//gird 재배열

		m_fSetDataWaitTime = 0.1f;
	}


	void Update()
	{
		m_fSetDataWaitTime -= Time.deltaTime;

		if(m_fSetDataWaitTime < 0)
		{
			m_fSetDataWaitTime = 1000000000.0f;
			
			m_PanelObj.alpha = 0.999f;
			m_PanelObj.alpha = 1f;
			
			if(m_ScrollView.verticalScrollBar != null)
				m_ScrollView.verticalScrollBar.value = 0.01f;
			
			if(m_ScrollView.verticalScrollBar != null)
				m_ScrollView.verticalScrollBar.value = 0.0f;
			
			m_ScrollView.UpdateScrollbars(true);
			m_ScrollView.UpdatePosition();
			
			if(m_ScrollView.verticalScrollBar != null)
				m_ScrollView.verticalScrollBar.value = 0.0f;
		}
	}


	string GetCurTryPasswordString()
	{
		string pw = string.Empty;

		// Joins the buttons' current numbers with commas; for example, 1, 0, 7 and 3 give
		// "1,0,7,3".
		for(int i = 0; i < m_PasswardChestPlayingbtns.Length;++i)
		{
			pw += m_PasswardChestPlayingbtns[i].m_CurNum.ToString();
			if(i != m_PasswardChestPlayingbtns.Length-1)
				pw += ",";
		}

		return pw;
	}

	IEnumerator REQ_TryPasswordChest()
	{
		WWWForm form;
		Dictionary<string, string> dicData;
		
		// Polls every 0.1 seconds until the server layer is no longer sending, because the request
		// is stored in its single www field.
		while(Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);
		
		form = new WWWForm();

		dicData = new Dictionary<string, string>();
		dicData.Add("select", "trypasswordchest");
		dicData.Add("UserID", Main.st_UserData.m_UserInfo.UserID);
		dicData.Add("ClientPassword", GetCurTryPasswordString());
		
		// The request fields are serialized and encrypted into one "data" form field.
		form.AddField("data", AES256.GetEncryptString(dicData));
		
		Main.st_PHPServerLayer.www = new WWW (Main.st_PHPServerLayer.m_ServerURL, form);	//실제경로 form참조 이용
		Main.st_PHPServerLayer.SentPacket ();
		yield return Main.st_PHPServerLayer.www;

		// Once the download completes, the server layer receives and parses the response.
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_TryPasswordChest(string resultcode, string str)
	{
		// Code 0 shows a message with empty text. Code 2 and any unlisted code change nothing.
		switch(resultcode)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "2":
			break;
		case "1":
			//시도한 기록
			string[] data1 = str.Split('&');
			string[][] data = new string[data1.Length][];
			for(int i = 0 ; i < data1.Length ; i++)
			{
				data[i] = data1[i].Split('`');
			}
			
			for(int i = 0 ; i < data.Length-1 ; i++)
			{
				// Field 0 is not used. Each record overwrites the remaining count, so the last
				// record read wins.
				m_LeftTryCnt = int.Parse(data[i][1]);
				string TryString =		data[i][2]; 
				int	pwcnt =		int.Parse(data[i][3]);
				int nextpwcnt = int.Parse(data[i][4]);
				m_TriedStringList.Add(TryString);

				// A field 3 of 1 means the password was found. The message includes field 4, and
				// m_bTryReward makes UpdateWindow disable the try button.
				if(pwcnt == 1)
				{
					//축하
					string msg = string.Format(ErrorList.GetErrorText(191), nextpwcnt);
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, msg);
					m_bTryReward = true;
				}
				else
				{
					// Without a find, message 190 is shown once no tries remain.
					if(m_LeftTryCnt <= 0)
					{//다 시도 했음
						Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(190));
					}
				}
			}
			UpdateWindow();

			break;
		}

		// The result code is returned unchanged.
		return resultcode;
	}
}
