/*
 * Runs a timed reward mine. Update adds real elapsed time to m_MiningTime and, once a second,
 * either shows the countdown or, when the mining duration is reached, swaps the progress view for
 * the reward button. Pressing that button sends an encrypted request through the shared PHP server
 * layer. RES_GetMiningTicket then applies the returned gold, chest, raid-ticket and jewel values,
 * updates the four reward count labels and restarts the timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TicketMiningManager : MonoBehaviour {

	private bool mAlreadyEvented = false;
	
	UILabel mpLeftTimeLabel;
	NGUI_MyPanelManager mMyPanel;
	
	public bool m_isVisible;
	
	public int m_DefaultMiningTimeMin;
	public int m_TicketMiningLevel = 0;
	/// <summary>
	/// Seconds mined so far; zero means the timer is stopped and Update does nothing.
	/// </summary>
	public double m_MiningTime = 0;
	
	UILabel[]  m_pRewardCntLabel = new UILabel[4];
	
	UILabel mpMessageLabel;
	
	GameObject mpRewardBtnObj;
	GameObject mpProgressObj;

	
	/// <summary>
	/// Wall-clock time of the last Update, used to measure elapsed real time.
	/// </summary>
	public System.DateTime m_LastCheckTime;
	
	float mTotal_Time = 0;
	int mlastsecond = 0;
	
	float msec = 0;
	
	
	public void InitGUI()
	{
		if(mAlreadyEvented == true)
			return;
		mAlreadyEvented = true;
		
		mMyPanel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>((int)UI_OBJ_LIST.TICKET_MINING_WINDOW);
		
		mpMessageLabel = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.TM_MESSAGE_LABEL);
		mpRewardBtnObj = NGUI_IDManager.FindInID<Transform>((int)UI_OBJ_LIST.TM_SET_OBJECT).gameObject;
		mpProgressObj = NGUI_IDManager.FindInID<Transform>((int)UI_OBJ_LIST.TIEKT_MINING_PRGRESS_OBJECT).gameObject;
		
		mpLeftTimeLabel = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.MV_MINIGTIME_LEFT_LABEL);
		mpLeftTimeLabel.text = string.Empty;
		
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.MV_MINING_PLUS_BUTTON, base.gameObject, "OpenWindow"); 
		
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.TM_MINING_REWARD_BUTTON, base.gameObject, "GetRewardBtn"); 
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.TIEKT_MINING_PRGRESS_OBJECT, base.gameObject, "CloseWindow"); 
		
		for(int i = 0; i < 4; i++)
		{
			m_pRewardCntLabel[i] = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.TM_MINING_LEFT_LABEL1 + i);
		}
	}
	
	public void SetServerRewardCntString(string tDataStr)
	{
		//마일리지,돌파,공격력,HP
		string[] tSplit = tDataStr.Split(',');
		// Each comma field must be an integer, and there may be at most four, one per label in
		// order.
		for(int j = 0 ; j < tSplit.Length ; j++)
		{
			m_pRewardCntLabel[j].text = string.Format("{0}" , int.Parse(tSplit[j] ) );
		}
		
	}
	
	void GetRewardBtn()
	{
		StartCoroutine("REQ_GetMiningTicket");
	}
	
	
	public void OpenWindow()
	{
		mMyPanel.BringIn();
		m_isVisible = true;
	}
	
	public void CloseWindow()
	{
		mMyPanel.Dismiss();
		m_isVisible = false;
	}
	
	void Update()
	{
		if(m_MiningTime == 0)
			return;
		
		// The duration in seconds shrinks by one minute per mining level; e.g. 30 default minutes
		// at level 5 give 1500 s.
		mTotal_Time = (m_DefaultMiningTimeMin - m_TicketMiningLevel) * 60;
		
		// Measuring with DateTime rather than frame time also counts the time spent with the app
		// in the background.
		System.TimeSpan tGapTime = System.DateTime.Now - m_LastCheckTime;
		
		double tgap = tGapTime.TotalSeconds;
		//뒤로가기나 홈버튼 눌럿을 때 레벨체크할때 부하방지.
		m_MiningTime += tGapTime.TotalSeconds;
		m_LastCheckTime = System.DateTime.Now;
		
		msec -= Time.deltaTime;
		// Labels and panels refresh only once per second.
		if(msec <= 0.0f)
		{
			msec = 1.0f;
			
			if(m_MiningTime >= mTotal_Time)
			{
				mpLeftTimeLabel.text = "보상받기";
				mpMessageLabel.text = string.Empty;
				
				mpRewardBtnObj.SetActive(true);
				mpProgressObj.SetActive(false);
			}
			else
			{
				UpdateLeftTimeLabel();
				mpRewardBtnObj.SetActive(false);
				mpProgressObj.SetActive(true);
			}
		}
		
	}
	
	
	void UpdateLeftTimeLabel()
	{
		
		// E.g. 754 s left gives sec 34 and min 12, shown as "12 : 34", and the message text
		// receives the minutes.
		int keepWave = (int)(mTotal_Time - m_MiningTime);
		
		int sec = keepWave % 60;
		keepWave = (int)(keepWave /60);
		
		
		//분
		int min = (int)(keepWave  -  ((int)(keepWave / 60) * 60));
		
		
			
		
		int hour = (int) keepWave / 60;//시간		
		keepWave  = keepWave % 60;
		
		
		mpLeftTimeLabel.text = string.Format("{0:00} : {1:00}", min, sec);
		mpMessageLabel.text = string.Format(ErrorList.GetErrorText(260) , min);
		
	}
	
	
	
	IEnumerator REQ_GetMiningTicket()
	{
		WWWForm form = new WWWForm();
		while (true) 
		{
			// Polls every 0.1 s until the server layer is free, then sends once and leaves the
			// loop.
			if(Main.st_PHPServerLayer.isSending() == false)
			{				
				Dictionary<string,string> tDicData = new Dictionary<string, string>();
				tDicData.Add("select", "getminingTicket");			
				tDicData.Add("UserID", Main.st_UserData.m_UserInfo.ms_UserID);
				// The achievement counter is raised when the request is sent, before any reply
				// arrives.
				Main.st_AchievementListWindow.AddAchievementCnt(23, 1);
		
				
				form.AddField("data", AES256.GetEncryptString(tDicData));			
				Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
				Main.st_PHPServerLayer.SentPacket();
				
				yield return Main.st_PHPServerLayer.www;
				break;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
		
		
		Main.st_PHPServerLayer.ReceivePacket();
				
		Main.st_PHPServerLayer.ParseDownloadData();
	}
	
	public string RES_GetMiningTicket(string tOriData, string tDecData)
	{
		string[] tSplitData ;
		
		switch(tOriData)
		{
		case "0":
			//보상을 받을 수 없는 상태.
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,string.Empty);
			break;
			
		case "2":
			
			break;
		case "1":
			
			// Records are separated by '&' and fields by '`'; the loop below skips the last piece.
			tSplitData = tDecData.Split('&');
			
			string[][] tSplitData_decode = new string[tSplitData.Length][];
			for(int i = 0 ; i < tSplitData.Length ; i++)
				tSplitData_decode[i] = tSplitData[i].Split('`');
			
			
			for(int i = 0 ; i < tSplitData_decode.Length - 1; i++)
			{
				//재화 데이터를 저장해둔다.
				m_MiningTime = 0.01;
				msec = 0.0f;
				// Field 0 holds the comma-separated reward counts; fields 1 to 4 hold the gold,
				// password chest, raid ticket and jewel totals, which replace the stored values.
				long tGold = long.Parse(tSplitData_decode[i][1]);
				int tPasswdturoi = int.Parse(tSplitData_decode[i][2]);
				int tRaidTicket = int.Parse(tSplitData_decode[i][3]);
				int tJewel =int.Parse(tSplitData_decode[i][4]);
				
				Main.st_UserData.m_GoldController.SetValue(tGold);
				Main.st_UserData.m_PasswordChestController.SetValue(tPasswdturoi);
				Main.st_UserData.m_RaidTicketController.SetValue(tRaidTicket);
				Main.st_UserData.m_JewelController.SetValue(tJewel);
				SetServerRewardCntString(tSplitData_decode[i][0]);
				
			}
			
			CloseWindow();
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,ErrorList.GetErrorText(144) );
			
			break;
		default:			
			break;
		}
		
		// Returns the status code unchanged.
		return tOriData;
	}
}
