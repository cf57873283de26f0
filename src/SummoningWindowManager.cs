/*
 * Drives the summoning progress window. While the window is visible, Update refreshes the
 * remaining-time label and the skip cost once per second from the summon manager. The skip button
 * is enabled only when the user has enough gold to pay for the skip.
 */
using UnityEngine;
using System.Collections;

public class SummoningWindowManager : MonoBehaviour
{
	GameObject mpMyWindow;
	
	public bool m_isVisible;
	UILabel mpCreateInfoLabel;
	public UISprite m_SummonStoneSprite;
	public UILabel m_LeftTimelabel;
	UILabel mpNeedJewelCntLabel;
	public UIButton m_SkipSummonBtn;
	bool mEventedBtn = false;
	
	public float m_UpdateLeftTime;
	
	public void InitGUI()
	{
		mpMyWindow = NGUI_IDManager.FindInID<Transform>((int)UI_OBJ_LIST.Summoning_Window).gameObject;
		m_SummonStoneSprite = NGUI_IDManager.FindInID<UISprite>((int)UI_OBJ_LIST.MNG_SUMMON_STONE_SPRITE);
		// The stone sprite, the time label and the skip button start hidden.
		m_SummonStoneSprite.gameObject.SetActive(false);
		
		m_LeftTimelabel = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.MNG_SUMMON_LEFT_TIME);
		m_LeftTimelabel.gameObject.SetActive(false);
		
		mpNeedJewelCntLabel = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.MNG_SUMMON_NEED_JEWEL_CNT);
		m_SkipSummonBtn = NGUI_IDManager.FindInID<UIButton>((int)UI_OBJ_LIST.MNG_SUMMON_SKIP_BUTTON);
		m_SkipSummonBtn.gameObject.SetActive(false);
		
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.Summoning_Close_Button, this.gameObject, "CloseWindow"); 
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.MNG_SUMMON_SKIP_BUTTON, this.gameObject, "ClickSkipSummon");
		
		//생성중...
		mpCreateInfoLabel = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.MNG_CREATE_INFO);
		
		//소환석 움직이기.
		Hashtable	tMoveHash = new Hashtable();		
		
		// Endless ping-pong tween that moves the stone sprite 10 units up and back, one second
		// each way.
		float tOriX = m_SummonStoneSprite.gameObject.transform.localPosition.y + 10;
		tMoveHash.Add("y", tOriX);
		
		tMoveHash.Add("easetype", iTween.EaseType.linear);
		tMoveHash.Add("time",1f);
		tMoveHash.Add("islocal",true);
		tMoveHash.Add("delay",0f);
		tMoveHash.Add("looptype","pingpong");
		iTween.MoveTo(m_SummonStoneSprite.gameObject, tMoveHash);
	}
	
	void ClickSkipSummon()
	{
		// The grade is zero-based, so one is added for the log.
		Main.st_googleAnalytics.LogEvent("소환", "소환시간단축한 소환석레벨",(Main.st_SummonManager.m_CurSummonStoneGrade+1).ToString());
		Main.st_SummonManager.SkipSummon();
	}
	
	
	public void OpenWindow()
	{
		// Zero makes the first visible Update refresh the labels at once.
		m_UpdateLeftTime = 0.0f;
		
		m_isVisible = true;
		mpMyWindow.SetActive(true);
	}
	
	public void CloseWindow()
	{
		m_isVisible = false;
		mpMyWindow.SetActive(false);
	}
	
	
	
	public void UpdateLeftTimeLabel()
	{
		
		// Splits seconds into h:m:s; e.g. 3725 gives sec 5, then 62 minutes, min 2 and hour 1,
		// shown as "01:02:05".
		int keepWave = Main.st_SummonManager.m_LeftSummonTime;
		int sec = keepWave % 60;//초
		keepWave = keepWave / 60;
		
		int min = keepWave % 60; //분
		
		//남은 시간 입력.
		int hour = (int) keepWave / 60;//시간		
		keepWave  = keepWave % 60;
		m_LeftTimelabel.text = string.Format("{0:00}:{1:00}:{2:00}",hour, min, sec);
	}
	
	
	
	
	public void UpdateNeedJewelCntLabel()
	{
		int tNeedGold = Main.st_SummonManager.GetNeedGoldCnt();
		mpNeedJewelCntLabel.text = string.Format("{0}",tNeedGold);
		
		// The skip button is enabled only when the gold covers the current skip cost.
		m_SkipSummonBtn.isEnabled = Main.st_UserData.m_GoldController.isEnoughValue(tNeedGold);
		CommonFuctions.ActiveSubBtnState(m_SkipSummonBtn);
	} 
	
	
	void Update()
	{
		if(m_isVisible == false)
			return;
		
		//비쥬얼 업데이트.
		m_UpdateLeftTime -= Time.deltaTime;
		if(m_UpdateLeftTime < 0.0f)
		{
			// Adding rather than resetting keeps the refresh at one second on average even when a
			// frame overshoots.
			m_UpdateLeftTime += 1.0f;
			UpdateLeftTimeLabel();
			
			UpdateNeedJewelCntLabel();
			
		}
		
	}
	
	
}
