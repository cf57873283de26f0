/*
 * Runs a timed summon that moves through three SummonState values (None, Summoning and
 * SummonLeftTimeEnd), and shows or hides lobby and summoning-window widgets on the first Update
 * frame after each state change. The public request methods start coroutines. Each coroutine waits
 * for the shared PHP server layer, posts an encrypted form whose "select" key names the action,
 * then calls ParseDownloadData. The RES_ methods take a result code and a payload whose records
 * are split on '&' and whose fields are split on '`', and from them update user currencies, the
 * hero inventory and windows. InitGUI must run before Update or SummonEnd, because both use the
 * widgets it looks up.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class SummonManager : MonoBehaviour {	// 소환 전체를 맡는 매니져

	/// <summary>
	/// Update reads this every frame. Setting it directly instead of through SetState leaves
	/// m_isFirst unchanged, so the new state's one-time setup block would not run.
	/// </summary>
	public SummonState m_SummonState = SummonState.None; // 현재 소환 상황

	/// <summary>
	/// Row that Find_SUT_Table returns for the current grade. It supplies m_SummonSecond, and the
	/// Summoning setup sets the stone sprite names only when it is non-null.
	/// </summary>
	public SummonStoneTable m_pCurSUT = null;

	/// <summary>
	/// The value -1 marks that no summon is active. SummonEnd sets it, and SummonEffectOn and
	/// InitServerData test for it.
	/// </summary>
	public int m_CurSummonStoneGrade; // 현재 뽑고 있는 소환석의 등급
	/// <summary>
	/// Compared with Main.m_CurrentServerTime to get the elapsed seconds. RES_SkipSummon sets it to
	/// 0, so the next countdown pass sees an elapsed time large enough to end the summon.
	/// </summary>
	public double m_SummonStartTime = 0;   // 소환을 시작한 시간
	public int m_NeedSummonSecond = 0;	   // 소환에 필요한 시간
	/// <summary>
	/// Never below 0 after UpdateSummonLeftTime runs. The lobby label and GetNeedGoldCnt both read
	/// it.
	/// </summary>
	public int m_LeftSummonTime = 0;       // 소환 시간이 얼마나 남았나

	/// <summary>
	/// One-shot flag. SetState raises it, and Update lowers it after running the current state's
	/// setup block once.
	/// </summary>
	private bool m_isFirst = true; // 처음

	private GameObject m_ChangeField3Sprite;//g@ 백그라운드(로비,전장) 3번 버튼
	private UISprite m_SummonStoneSprite = null; // 소환석의 스프라이트
	private UILabel m_LeftTimelabel = null; // 소환 남은 시간	
	private GameObject m_LobbySummonSuccessEffect = null; // 로비에 표시되는 소환 성공시 이펙트
	private ParticleSystem m_SummonEffectParticle = null; // 소환 이펙트
	private ParticleSystem m_SummonSuccedCall = null; // 소환 성공시 효과
	private bool isInitGUI = false;
	public void InitGUI() // 시작시 초기화,
	{
		// The guard makes a repeated call return at once, so the lookups and the iTween loop below
		// are never set up twice.
		if (isInitGUI) {
			return;
		}
		isInitGUI = true;
		m_ChangeField3Sprite = NGUI_IDManager.FindInID<Transform>(6120).gameObject;
		m_LobbySummonSuccessEffect = NGUI_IDManager.FindInID<Transform>(6111).gameObject;
		m_SummonStoneSprite = NGUI_IDManager.FindInID<UISprite>(6121);
		m_LeftTimelabel = NGUI_IDManager.FindInID<UILabel>(6122);
		m_SummonEffectParticle = NGUI_IDManager.FindInID<ParticleSystem>(6123);
		// Both particle systems start stopped, so nothing plays until the Summoning setup or the
		// end-of-summon block starts them.
		m_SummonEffectParticle.Stop();
		m_SummonSuccedCall = NGUI_IDManager.FindInID<ParticleSystem>(6124);
		m_SummonSuccedCall.Stop();
		m_ChangeField3Sprite.SetActive(false);
		m_LobbySummonSuccessEffect.SetActive(false);
		m_SummonStoneSprite.gameObject.SetActive(false);
		m_LeftTimelabel.gameObject.SetActive(false);

		// Bobs the stone sprite: it moves linearly 5 local units up and back over 1 s,
		// ping-ponging forever. For example, a local y of 100 swings between 100 and 105.
		Hashtable hashTable = new Hashtable();
		float y = m_SummonStoneSprite.gameObject.transform.localPosition.y + 5;
		hashTable.Add("y", y);
		hashTable.Add("easetype", iTween.EaseType.linear);
		hashTable.Add("time", 1f);
		hashTable.Add("islocal", true);
		hashTable.Add("delay", 0f);
		hashTable.Add("looptype", "pingpong");
		iTween.MoveTo(m_SummonStoneSprite.gameObject, hashTable);
	}
	
	/// <summary>
	/// Plays the summon particle only while a summon grade is set, that is, while the grade is not
	/// -1.
	/// </summary>
	public void SummonEffectOn()
	{
	    if (m_CurSummonStoneGrade != (-1))
	    {
	        m_SummonEffectParticle.Play();
	    }
	}

	/// <summary>
	/// Stores the server grade and start time. Only a grade other than -1 loads the needed seconds
	/// and enters Summoning; with -1 the state stays as it was.
	/// </summary>
	public void InitServerData(int nGrade, int nTime) //g? 서버에게 받은 정보로 초기화 
	{
		m_CurSummonStoneGrade = nGrade;
		m_SummonStartTime = nTime;

		m_pCurSUT = Main.st_GameTableManager.Find_SUT_Table(m_CurSummonStoneGrade);

		if (m_CurSummonStoneGrade != (-1))
		{
			m_NeedSummonSecond = m_pCurSUT.m_SummonSecond;
			SetState(SummonState.Summoning);
		}
	}

	/// <summary>
	/// Sends the summon request through the shared Main.st_SummonManager instance.
	/// </summary>
	public void ClickArriveBtn() // 도착버튼을 눌렀을때
	{
		Main.st_SummonManager.Summon();		
	}


	private void SetState(SummonState state)	//g? 상태설정
	{
		m_SummonState = state;
    	m_isFirst = true;
	}

	/// <summary>
	/// Each case runs its setup block once per state change, guarded by m_isFirst. Only Summoning
	/// also does work on every frame.
	/// </summary>
	private void Update()
	{
		switch(m_SummonState)	//g? 상태별 update
		{
			case SummonState.None:
			    // On entering None, the summon particle is stopped.
			    if (m_isFirst)
			    {
			        m_isFirst = false;
			        //종료 할때도 쓰는 라인
			        m_SummonEffectParticle.Stop();
			    }
				
				break;
			case SummonState.Summoning:			 // 소환중
			    if (m_isFirst)
			    {       
			        m_isFirst = false;
	        	    if (m_pCurSUT != null)
					{
					    // The sprite name is built from grade + 1. For example, grade 2 gives
					    // "item_feather_3".
					    m_SummonStoneSprite.spriteName = string.Format("item_feather_{0}",m_CurSummonStoneGrade+1);
						Main.st_SummoningWindowManager.m_SummonStoneSprite.spriteName = string.Format("item_feather_{0}",m_CurSummonStoneGrade+1);
					}
			    
					Main.st_SummoningWindowManager.m_LeftTimelabel.gameObject.SetActive(true);	
					Main.st_SummoningWindowManager.m_SummonStoneSprite.gameObject.SetActive(true);
					m_SummonStoneSprite.gameObject.SetActive(true);
					m_ChangeField3Sprite.SetActive(false);
					m_LobbySummonSuccessEffect.SetActive(false);
					Main.st_SummonWindowManager.m_StartSummonBtn.gameObject.SetActive(false);
					Main.st_SummoningWindowManager.m_SkipSummonBtn.gameObject.SetActive(true);
					m_LeftTimelabel.gameObject.SetActive(true);
					m_SummonEffectParticle.Play();
				}
				
				// UpdateSummonLeftTime may switch to SummonLeftTimeEnd. The label is still
				// refreshed this frame and shows 00 : 00 : 00, and the end block runs on the next
				// frame.
				UpdateSummonLeftTime();
				UpdateLobbyLeftTimeLabel();
				break;
			case SummonState.SummonLeftTimeEnd:			// 소환 시간이 끝났을때
            	// Shows the arrival widgets, hides the skip button and both time labels, and plays
            	// the success particle. The state then stays here until SummonEnd or RES_Summon
            	// resets it.
            	if (m_isFirst)
               	{
               	    m_isFirst = false;
               	    
		            m_ChangeField3Sprite.SetActive(true);
		            m_LobbySummonSuccessEffect.SetActive(true);
		            Main.st_SummoningWindowManager.m_SkipSummonBtn.gameObject.SetActive(false);
		            Main.st_SummoningWindowManager.m_LeftTimelabel.gameObject.SetActive(false);
		            m_LeftTimelabel.gameObject.SetActive(false);
		            m_SummonSuccedCall.Play();
				}
				break;
		}
	}

	private void UpdateLobbyLeftTimeLabel()
	{
		// Splits the seconds into hours, minutes and seconds. For example, 3725 s gives nMin 62
		// and nSec 5, then nHour 1 and nMin 2, shown as "01 : 02 : 05". Hours do not wrap, so 100
		// h shows as "100".
		int nSecond = Main.st_SummonManager.m_LeftSummonTime;
		
		int nMin = nSecond/60;
		int nSec = nSecond%60;
		int nHour = nMin/60;
		nMin %= 60;

		m_LeftTimelabel.text = string.Format("{0:00} : {1:00} : {2:00}",nHour,nMin,nSec);
	}

	#region REQ, RES

	/// <summary>
	/// Each wrapper returns at once. The request itself waits inside its coroutine until the server
	/// layer is no longer sending.
	/// </summary>
	public void StartSummon(int grade)
	{
		StartCoroutine(REQ_StartSummon(grade));
	}

	public void SkipSummon()
	{
		StartCoroutine(REQ_SkipSummon());
	}

	public void Summon()
	{
		StartCoroutine(REQ_Summon());
	}

	public void InstantSummon(int grade)
	{
		StartCoroutine(REQ_InstantSummon(grade));
	}

	public void InstantSummonAll(int grade, int cnt)
	{
		StartCoroutine(REQ_InstantSummonAll(grade, cnt));
	}

	#endregion

	public void SummonEnd()	//g? 소환 끝
	{
		// Returns to the idle layout: the grade goes back to -1, the start button comes back and
		// both stone sprites hide. Entering None stops the particle on the next frame.
		m_CurSummonStoneGrade = -1;
		m_ChangeField3Sprite.SetActive(false);
		m_LobbySummonSuccessEffect.SetActive(false);
		Main.st_SummonWindowManager.m_StartSummonBtn.gameObject.SetActive(true);
		m_SummonStoneSprite.gameObject.SetActive(false);
		Main.st_SummoningWindowManager.m_SummonStoneSprite.gameObject.SetActive(false);
		SetState(SummonState.None);
		Main.st_LobbyWindowManager.UpdateHeroCntLabel();
	}

	public void OpenWindow()
	{
		Main.st_SummonWindowManager.OpenWindow();
	}

	#region SUB FUNC

	public void UpdateSummonLeftTime()		//g? 소환 UI 남은 시간 update
	{
		// Elapsed seconds are truncated to an int. For example, with 600 s needed, a start of 1000
		// and a server time of 1250.7, nSec is 250 and 350 s are left. At zero or below, the value
		// is set to 0 and the state moves to the end of the summon.
		int nSec = (int)(Main.m_CurrentServerTime - m_SummonStartTime);
		m_LeftSummonTime = m_NeedSummonSecond - nSec;
		
		if (m_LeftSummonTime <= 0)
		{
			m_LeftSummonTime = 0;
			SetState(SummonState.SummonLeftTimeEnd);
		}
	}
	
	public int GetNeedGoldCnt()
	{
		// Integer division of the seconds left, plus one. For example, 350 s costs 176, and both 1
		// s and 0 s cost 1.
		int gold = (int)((m_LeftSummonTime / 2) + 1);
		
		return gold;
	}

	#endregion

	#region RES 함수

	// select=startsummon UserID SummonGrade
	// 실패 : 0 성공 : 1`nTime`nGrade`ItemString
	public string RES_StartSummon(string rt, string msg)
	{
		// "0" shows an empty message and returns. "2" does nothing. "1" parses the records. Any
		// other code falls through and is returned unchanged, as in each RES_ method.
		switch(rt)
		{
			case "0":	// 실패
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,string.Empty);
				return rt;
			case "2":
				break;
			case "1":	// 성공 m_SummonStartTime 초기화	
			{
				string[] Data1 = msg.Split('&');
				string[][] Data = new string[Data1.Length][];
				
				for (int i = 0;i<Data1.Length;i++)
				{
					Data[i] = Data1[i].Split('`');		
				}
				
				// The loop stops before the last '&' piece, so a payload ending in '&' leaves its
				// empty tail unread. Field 0 is never read. Fields 1, 2 and 3 hold the time, grade
				// and item string.
				for (int p = 0; p<Data.Length-1; p++)
				{
					int Time = int.Parse(Data[p][1]);
					int Grade = int.Parse(Data[p][2]);
					string ItemString = Data[p][3];
					
					// InitServerData must come first, because UpdateSummonLeftTime computes from
					// the start time and needed seconds that it stores.
					InitServerData(Grade, Time);
					Main.st_UserData.m_SummonStoneManager.LoadStatString(ItemString);
					Main.st_SummonWindowManager.UpdateWindow();
					Main.st_SummoningWindowManager.m_UpdateLeftTime = 1f;
					Main.st_SummonManager.UpdateSummonLeftTime();
					Main.st_SummoningWindowManager.UpdateLeftTimeLabel();
					Main.st_SummoningWindowManager.UpdateNeedJewelCntLabel();	
				}

			}
				break;
		}

		return rt;
	}	
	
	// select=skipsummon UserID
	// 실패 : 0 성공 : 1``nGold
	public string RES_SkipSummon(string rt, string msg)
	{
		switch(rt)
		{
			case "0":	// 실패
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,string.Empty);
				return rt;
			case "2":
			{
				break;		
			}
			case "1":	// 성공
			{
				string[] Data1 = msg.Split('&');
				string[][] Data = new string[Data1.Length][];
				
				for (int i = 0;i<Data1.Length;i++)
				{
					Data[i] = Data1[i].Split('`');		
				}
				
				for (int p = 0; p<Data.Length-1; p++)
				{
					// Field 1 is empty here, as in "1``nGold", so the gold sits at index 2.
					long nGold = long.Parse(Data[p][2]);
					
					// A start time of 0 makes the countdown see the summon as finished. The summon
					// request is then sent at once, and it queues behind this reply on isSending.
					Main.st_SummonManager.m_SummonStartTime = 0;
					Main.st_UserData.m_GoldController.SetValue(nGold);
					Main.st_SummoningWindowManager.m_SkipSummonBtn.gameObject.SetActive(false);
			
					Main.st_SummonManager.Summon();
				}
				
			}
				break;
		}

		return rt;
	}
	
	// select=summon UserID
	// 실패 : 0 성공 : 1`nHeroID`nHeroPKIndex`Grade
	public string RES_Summon(string rt, string msg)
	{
		switch(rt)
		{
			case "0":	// 실패
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
				return rt;
			case "2":
			{
				break;
			}
			case "1":	// 성공	
			{
				string[] Data1 = msg.Split('&');
				string[][] Data = new string[Data1.Length][];
				
				for (int i = 0;i<Data1.Length;i++)
				{
					Data[i] = Data1[i].Split('`');		
				}
				
				for (int p = 0; p<Data.Length-1; p++)
				{
					// Fields 1, 2 and 3 give the hero id, its index and its grade. The weapon
					// index starts at 0.
					CharInvenData pCharData = new CharInvenData();
					pCharData.id = int.Parse(Data[p][1]);
					pCharData.pkIndex = int.Parse(Data[p][2]);
					pCharData.EquipWeaponPkIndex = 0;
					pCharData.grade = int.Parse(Data[p][3]);
					Main.st_CharacterManager.AddInvenChar(pCharData);
					Main.st_CharCardWindow.OpenWindow(pCharData, true, true);
					// SummonEnd resets the grade, the widgets and the state before the album
					// refresh.
					SummonEnd();
					Main.st_CharacterManager.UpdateCharAlbum((int)pCharData.id);
					SetState(SummonState.None);
					
					// With the AutoLock5Grade option on, heroes of grade 5 or more get a lock
					// request (flag 1 and the hero's index).
					if(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.AutoLock5Grade) == true && (int)pCharData.grade >= 5 )
						StartCoroutine( Main.st_INNWindowManager.REQ_setcharlock(1, (int)pCharData.pkIndex ) );
				}
				
			}
				break;
		}

		return rt;
	}
	
	// select=instantsummon UserID SummonGrade
	// 실패 : 0 성공 : 1`nHeroID`nHeroPKIndex`Grade`nGold`ItemString`nJewel
	public string RES_InstantSummon(string rt, string msg)
	{
		switch(rt)
		{
			case "0":	// 실패
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
				return rt;
			case "2":
			{
				break;
			}
			case "1":	// 성공
			{
				string[] Data1 = msg.Split('&');
				string[][] Data = new string[Data1.Length][];
				
				for (int i = 0;i<Data1.Length;i++)
				{
					Data[i] = Data1[i].Split('`');		
				}
				
				for (int p = 0; p<Data.Length-1; p++)
				{
					// Fields 1 to 6 give the id, index, grade, gold, item string and jewels. Gold
					// and jewels are set to the values the server sends, not added.
					CharInvenData pCharData = new CharInvenData();
					pCharData.id = int.Parse(Data[p][1]);
					pCharData.pkIndex = int.Parse(Data[p][2]);
					pCharData.EquipWeaponPkIndex = 0;
					pCharData.grade = int.Parse(Data[p][3]);
					long nGold = long.Parse(Data[p][4]);
					string ItemString = Data[p][5];
					long nJewel = long.Parse(Data[p][6]);
					
					Main.st_CharacterManager.UpdateCharAlbum((int)pCharData.id);

					Main.st_UserData.m_SummonStoneManager.LoadStatString(ItemString);
					Main.st_UserData.m_GoldController.SetValue(nGold);
					Main.st_UserData.m_JewelController.SetValue(nJewel);

					Main.st_CharacterManager.AddInvenChar(pCharData);
					Main.st_CharCardWindow.OpenWindow(pCharData, true, true);
					
					Main.st_SpecialSummonWindow.m_SummonStart = false;
					// Auto-sell works only while the special summon window is visible and
					// m_AutoSellOn is not -1. For example, with m_AutoSellOn at 3, a grade 3 hero
					// is queued and a grade 4 hero is not. Once the queue holds 10 or more,
					// ClickEnchantBtn fires with m_NoOpenWindow set; this size check runs even
					// when this hero was not queued.
					if(Main.st_SpecialSummonWindow.m_isVisible == true)
					{
						if(Main.st_SpecialSummonWindow.m_AutoSellOn != -1)
						{
							if((int)pCharData.grade <= Main.st_SpecialSummonWindow.m_AutoSellOn)
							{
								Main.st_SellCharWindow.AddResourceCharSummonWindow(pCharData);
							}
							if(Main.st_SellCharWindow.m_ResourceCharList.Count >= 10)
							{
								Main.st_SellCharWindow.m_NoOpenWindow = true;
								Main.st_SellCharWindow.ClickEnchantBtn();
							}
						}
					}
					
					if(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.AutoLock5Grade) == true && (int)pCharData.grade >= 5 )
						StartCoroutine( Main.st_INNWindowManager.REQ_setcharlock(1, (int)pCharData.pkIndex ) );
				}
				
			}
				break;
		}

		return rt;
	}
	
	// select=instantsummonall UserID SummonGrade SummonCnt
	// 실패 : 0 성공 : 1`nJewel`nGold`ItemString&nHeroID`nHeroPKIndex`Grade&...
	public string RES_InstantSummonAll(string rt, string msg)
	{
		switch(rt)
		{
			case "0":	// 실패
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
				return rt;
			case "2":
			{
				break;
			}
			case "1":	// 성공
			{
				string[] Data1 = msg.Split('&');
				string[][] Data = new string[Data1.Length][];
				
				for (int i = 0;i<Data1.Length;i++)
				{
					Data[i] = Data1[i].Split('`');		
				}
				
				// The first record differs from the rest: its fields 1, 2 and 3 are jewels, gold
				// and the item string. Later records have no leading code, so the hero id is at
				// index 0. For example, "1`50`900`S&101`7`3&102`8`5&" sets jewels to 50 and gold
				// to 900, adds heroes 101 and 102, and skips the empty tail.
				int p = 0;
				long nJewel = long.Parse(Data[p][1]);
				Main.st_UserData.m_JewelController.SetValue(nJewel);
				
				long nGold = long.Parse(Data[p][2]);
				Main.st_UserData.m_GoldController.SetValue(nGold);
				
				string ItemString = Data[p][3];
				Main.st_UserData.m_SummonStoneManager.LoadStatString(ItemString);
				
				// The list is cleared first, so the result window shows only this batch.
				Main.st_SummonAllResultWindow.m_SummonCharList.Clear();
				
				for (p=1; p<Data.Length-1; p++)
				{
					CharInvenData pCharData = new CharInvenData();
					pCharData.id = int.Parse(Data[p][0]);
					pCharData.pkIndex = int.Parse(Data[p][1]);
					pCharData.EquipWeaponPkIndex = 0;
					pCharData.grade = int.Parse(Data[p][2]);
					
					Main.st_CharacterManager.UpdateCharAlbum((int)pCharData.id);
					Main.st_CharacterManager.AddInvenChar(pCharData);
					
					Main.st_SummonAllResultWindow.m_SummonCharList.Add(pCharData);
					
					if(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.AutoLock5Grade) == true && (int)pCharData.grade >= 5 )
						StartCoroutine( Main.st_INNWindowManager.REQ_setcharlock(1, (int)pCharData.pkIndex ) );
				}

				Main.st_SummonAllResultWindow.OpenWindow();
				Main.st_SpecialSummonWindow.m_SummonStart = false;
			}
				break;
		}

		return rt;
	}
	#endregion	

	#region REQ 함수

	private IEnumerator REQ_StartSummon(int grade)
	{
		// Each request waits in 0.1 s steps until the shared connection is free, because every
		// request writes the same Main.st_PHPServerLayer.www field.
		while (Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);

		// The request fields are packed into a dictionary, encrypted by AES256.GetEncryptString
		// and sent as the single form field "data".
		WWWForm form = new WWWForm();
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("select", "startsummon");
		data.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		data.Add("SummonGrade", grade.ToString());
		form.AddField("data", AES256.GetEncryptString(data));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		// Yielding the WWW suspends the coroutine until the download finishes.
		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	private IEnumerator REQ_SkipSummon()
	{
		while (Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);

		WWWForm form = new WWWForm();
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("select", "skipsummon");
		data.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		form.AddField("data", AES256.GetEncryptString(data));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	private IEnumerator REQ_Summon()
	{
		while (Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);

		WWWForm form = new WWWForm();
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("select", "summon");
		data.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		form.AddField("data", AES256.GetEncryptString(data));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	private IEnumerator REQ_InstantSummon(int grade)
	{
		while (Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);

		WWWForm form = new WWWForm();
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("select", "instantsummon");
		data.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		data.Add("SummonGrade", grade.ToString());
		form.AddField("data", AES256.GetEncryptString(data));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();
		// On a network error, both auto-summon toggles are switched off and the reply is not
		// parsed.
		if (Main.st_PHPServerLayer.www.error != null)	// 통신 실패시 자동 소환 해제
		{
			Main.st_SpecialSummonWindow.m_AutoSummonToggle.value = false;
			Main.st_SummonWindowManager.m_AutoSummonToggle.value = false;
		}
		else
		{
			Main.st_PHPServerLayer.ParseDownloadData();
		}
	}

	private IEnumerator REQ_InstantSummonAll(int grade, int cnt)
	{
		while (Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);

		WWWForm form = new WWWForm();
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("select", "instantsummonall");
		data.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		data.Add("SummonGrade", grade.ToString());
		// Same as the single instant request, but SummonCnt also carries the number to summon.
		data.Add("SummonCnt", cnt.ToString());
		form.AddField("data", AES256.GetEncryptString(data));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();
		if (Main.st_PHPServerLayer.www.error != null)	// 통신 실패시 자동 소환 해제
		{
			Main.st_SpecialSummonWindow.m_AutoSummonToggle.value = false;
			Main.st_SummonWindowManager.m_AutoSummonToggle.value = false;
		}
		else
		{
			Main.st_PHPServerLayer.ParseDownloadData();
		}
	}

	#endregion
}
