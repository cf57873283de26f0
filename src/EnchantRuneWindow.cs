/*
 * Drives two enchant popups, one for a rune in a character's rune slot and one for a character's
 * special weapon, each built the same way. Opening a window reads the current and next enchant
 * tables to show values, success rate and costs. The button checks the cap of +10 and the player's
 * stones and jewels, then starts a coroutine that fills a half-second slider, waits for the shared
 * server layer to be idle and posts an encrypted request. The reply comes back through the RES_
 * method, which applies the new currency, reopens the parent and enchant windows and refreshes the
 * display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnchantRuneWindow : MonoBehaviour
{
	/// <summary>
	/// Root object of the popup, shown and hidden by OpenWindow and CloseWindow; Update only
	/// animates the slider while m_OpenWindow is true.
	/// </summary>
	public GameObject m_MainWindow;
	public bool m_OpenWindow    = false;

	RuneSlot2 m_RuneInfo;
	UISlider  m_HpSlider;
	UILabel   m_CurEnchant;
	UILabel   m_CurValue;
	UILabel   m_NeedEnchantStoneLabel;
	UILabel   m_NextValue;
	UILabel   m_SuccessPercent;
	/// <summary>
	/// Costs are set by UpdateWindow only when a next level exists, so at max level they keep the
	/// values from the last rune shown.
	/// </summary>
	long      m_NeedJewel;
	long      m_NeedEnchantStone;

	CharInvenData m_TargetCharInvenData;
	UILabel   m_NeedJewelLabel;

	/// <summary>
	/// Table row of the rune being enchanted, copied from the explain slot on OpenWindow;
	/// UpdateWindow reads it, so OpenWindow must run before UpdateWindow.
	/// </summary>
	RuneTable m_pRuneTable_Current = null;
	/// <summary>
	/// Slot index sent to the server to say which rune of the character to enchant.
	/// </summary>
	int m_iCurrentSlotIndex = 0;
	/// <summary>
	/// Time.time when the last request started; Update measures the slider's progress from it.
	/// </summary>
	float m_fRES_Time;

	/// <summary>
	/// Binds widgets by their numeric ids and routes the enchant button to ClickEnchantBtn by
	/// method name, so that method must keep its name.
	/// </summary>
	public void InitGUI()
	{
		m_MainWindow		    	 = NGUI_IDManager.FindInID<Transform>(13200).gameObject;

		m_RuneInfo					 = NGUI_IDManager.FindInID<RuneSlot2>(13201);
		m_HpSlider					 = NGUI_IDManager.FindInID<UISlider >(13202);

		m_CurEnchant				 = NGUI_IDManager.FindInID<UILabel>(13210);
		m_CurValue					 = NGUI_IDManager.FindInID<UILabel>(13211);
		m_NextValue					 = NGUI_IDManager.FindInID<UILabel>(13212);
		m_NeedJewelLabel			 = NGUI_IDManager.FindInID<UILabel>(13213);
		m_NeedEnchantStoneLabel	     = NGUI_IDManager.FindInID<UILabel>(13214);

		NGUI_IDManager.SetButtonEvent(13215, gameObject, "ClickEnchantBtn");

		m_SuccessPercent			 = NGUI_IDManager.FindInID<UILabel>(13216);
	}

	/// <summary>
	/// Checks run in order: level cap, then stones, then jewels; only when all pass is the request
	/// coroutine started by name.
	/// </summary>
	void ClickEnchantBtn()
	{
//--------------------------------------------		
		if (m_LastOpenRuneExplainSlot.m_pRuneTable.iEnchant >= 10)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage , "+10 까지만 가능합니다.");
			return;
		}
//--------------------------------------------		
		if ((long)Main.st_UserData.m_EnchantStoneController.m_iValue < m_NeedEnchantStone)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage , "강화석이 부족합니다.");
			return;
		}
//--------------------------------------------		
		if ((long)Main.st_UserData.m_JewelController.m_iValue >= m_NeedJewel)
			StartCoroutine("REQ_EnchantRune");
		else
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(123));
		}
	}

	public void UpdateWindow()
	{
		RuneTable rune_info = m_pRuneTable_Current;
		// The percent table is keyed by the rune index minus one and the level being tried; for a
		// +3 rune with index 5 that is (4, 4).
		RuneEnchantPercentTable pERT = Main.st_GameTableManager.Find_REP_Table(rune_info.iIndex - 1, rune_info.iEnchant + 1);
		RuneTable next_rnt   = Main.st_GameTableManager.Find_NextEnchat_RNT_Table(rune_info.iGroupIndex
																	  ,rune_info.iIndex
																	  ,rune_info.iEnchant + 1);	
		// A missing next-level row means the rune is at its top level, so the window shows dashes
		// instead of costs.
		if (next_rnt != null)
		{
			// The stone cost is read from iMakeGold, and both costs are cast to int before being
			// stored in long fields.
			m_NeedEnchantStone     = (int)pERT.iMakeGold;
			m_NeedJewel            = (int)pERT.iNeedJewel;
			int m_iSuccessPercent  = (int)pERT.iSuccessPercent;
			
			m_RuneInfo.SetData(rune_info);		
			m_CurEnchant.text = string.Format(rune_info.szName[Main.st_UserData.m_LanguageIdx]);
			m_CurValue.text = string.Format("{0:F2}", rune_info.fValue);
			m_NextValue.text = string.Format("{0:F2}", next_rnt.fValue);
			m_SuccessPercent.text    = string.Format("성공확률 {0}%",  m_iSuccessPercent);
			m_NeedJewelLabel.text = string.Format("{0:N0}", m_NeedJewel);
			m_NeedEnchantStoneLabel.text = string.Format("{0:N0}", m_NeedEnchantStone);
		}
		else
		{
			m_RuneInfo.SetData(rune_info);		
			m_CurValue.text = string.Format("{0:F2}", rune_info.fValue);
			// At max level the name label is left unchanged, showing whatever the previous rune
			// set.
			m_NextValue.text = string.Format("최대강화");
			m_SuccessPercent.text    = string.Format("-");
			m_NeedJewelLabel.text = string.Format("-");
			m_NeedEnchantStoneLabel.text = string.Format("-");
		}

	}

	
	public RuneExplainSlot m_LastOpenRuneExplainSlot = null;
	/// <summary>
	/// Stores the explain slot so the reply handler can reopen this window on the same rune, and
	/// copies its table and slot index before drawing.
	/// </summary>
	public void OpenWindow(CharInvenData target_char_invendata , RuneExplainSlot rune_explain_slot)
	{
		m_LastOpenRuneExplainSlot     = rune_explain_slot;
		m_TargetCharInvenData         = target_char_invendata;
		m_pRuneTable_Current		  = m_LastOpenRuneExplainSlot.m_pRuneTable;
		m_iCurrentSlotIndex = m_LastOpenRuneExplainSlot.m_iSlotIndex;
		UpdateWindow();
		m_OpenWindow      = true;
		m_MainWindow.SetActive(true);
	}

	public void CloseWindow()
	{
		m_OpenWindow = false;
		m_MainWindow.SetActive(false);
	}

	private void Update()
	{
		if (!m_OpenWindow)
			return;
		
		// The slider fills over the 0.5 s wait in the request; for example 0.25 s after the click
		// the value is 0.5.
		m_HpSlider.value = (Time.time - m_fRES_Time) / 0.5f;
	}


	/// <summary>
	/// The 0.5 s wait lets the slider fill before anything is sent; the loop then polls every 0.1 s
	/// so this request does not replace a request still in flight on the shared www field.
	/// </summary>
	public IEnumerator REQ_EnchantRune()
	{
		m_fRES_Time = Time.time;

		yield return new WaitForSeconds(0.5f);

		while (Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);
		
		{
			WWWForm form = new WWWForm();
			
			Dictionary<string, string> postArguments = new Dictionary<string, string>();
			postArguments.Add("select",    "enchantrune");
			postArguments.Add("UserID",    Main.st_UserData.m_UserInfo.strID);
			postArguments.Add("TargetCharUniqueIndex",    m_TargetCharInvenData.iUniqueIndex.ToString());
			postArguments.Add("EnchantRuneSlotIndex", m_iCurrentSlotIndex.ToString());
			
			// All arguments travel as a single encrypted "data" field.
			form.AddField("data",   AES256.GetEncryptString(postArguments));
			
			Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
			
			Main.st_PHPServerLayer.SentPacket();
		}	
		
		// Once the download finishes, the server layer parses the reply, which is how
		// RES_EnchantRune gets called.
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	/// <summary>
	/// Packet "0" shows an empty message, "2" does nothing, and "1" carries results; the packet
	/// code is returned unchanged.
	/// </summary>
	public string RES_EnchantRune(string packet , string param)
	{
		switch (packet)
		{
			case "0":
				{
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage , string.Empty);
				}
				break;
			case "2":
				break;
			case "1":
				{
						// Records are split on '&' and fields on '`'; the last record is skipped
						// by the loop bound, so a reply of "x`3`r`900`12`1`45&" yields one record.
						string[] tempString = param.Split('&');
						string[][] parseString = new string[tempString.Length][];
						for (int i = 0; i < tempString.Length; i++)
						{
							parseString[i] = tempString[i].Split('`');
						}	
						
						for (int i = 0 ; i <parseString.Length - 1; ++i)
						{
							// Field 0 is not read; fields 1 to 6 are character index, rune string,
							// jewels, stones, success flag and rune index.
							int    resultCharIndex    = int.Parse(parseString[i][1]);
							string resultEnchantRunes = parseString[i][2];
							long   resultGem          = long.Parse(parseString[i][3]);
							int    resultEnchantStone = int.Parse(parseString[i][4]);
							int   resultFlag           = int.Parse(parseString[i][5]);
							int   resultRuneIndex      = int.Parse(parseString[i][6]);

							// Only a flag of 1 counts as success and rewrites the character's rune
							// data; any other value shows the failure text.
							if (resultFlag == 1)
							{
								Main.st_CommonRewardWindow.OpenRuneRewardWindow("강화성공!!.", resultRuneIndex);
								CharInvenData chartTempDta = Main.st_CharacterManager.FindInvenChar(resultCharIndex);
								if (chartTempDta != null)
									Main.st_GameTableManager.DotSplit2(ref chartTempDta.m_Runes, resultEnchantRunes);
							}
							else
							{
								Main.st_RewardTextManager.AddRewardText("강화실패...");
							}

							// Currency is set from server totals on both success and failure.
							Main.st_UserData.m_JewelController.SetValue(resultGem);
							Main.st_UserData.m_EnchantStoneController.SetValue(resultEnchantStone);

							// Reopens the rune setting window and then this window on the stored
							// slot, so the display is rebuilt after the change.
							Main.st_RuneSettingWindow.OpenWindow(Main.st_RuneSettingWindow.m_TargetCharInvenData);
							Main.st_EnchantRuneWindow.OpenWindow(Main.st_RuneSettingWindow.m_TargetCharInvenData, Main.st_EnchantRuneWindow.m_LastOpenRuneExplainSlot);
							UpdateWindow();
						}
					break;
				}
		}

		return packet;		
	}	



}



/// <summary>
/// Weapon version of the rune popup: the current level is the character's iEnchant, and the request
/// only names the character.
/// </summary>
public class EnchantWeaponWindow : MonoBehaviour
{
	public GameObject m_MainWindow;
	public bool m_OpenWindow    = false;

	SpecialWeaponSlot m_WeaponInfo;
	UISlider  m_HpSlider;
	UILabel   m_CurEnchant;
	UILabel   m_CurValue;
	UILabel   m_NeedEnchantStoneLabel;
	UILabel   m_NextValue;
	UILabel   m_SuccessPercent;
	long      m_NeedJewel;
	long      m_NeedEnchantStone;


	CharInvenData m_TargetCharInvenData;
	UILabel   m_NeedJewelLabel;	
	float     m_fRES_Time;
	public void InitGUI()
	{
		m_MainWindow		    	 = NGUI_IDManager.FindInID<Transform>(12900).gameObject;

		m_WeaponInfo				 = NGUI_IDManager.FindInID<SpecialWeaponSlot>(12901);
		m_HpSlider					 = NGUI_IDManager.FindInID<UISlider >(12902);

		m_CurEnchant				 = NGUI_IDManager.FindInID<UILabel>(12910);
		m_CurValue					 = NGUI_IDManager.FindInID<UILabel>(12911);
		m_NextValue					 = NGUI_IDManager.FindInID<UILabel>(12912);
		m_NeedJewelLabel			 = NGUI_IDManager.FindInID<UILabel>(12913);
		m_NeedEnchantStoneLabel	     = NGUI_IDManager.FindInID<UILabel>(12914);

		NGUI_IDManager.SetButtonEvent(12915, gameObject, "ClickEnchantBtn");

		m_SuccessPercent			 = NGUI_IDManager.FindInID<UILabel>(12916);
	}

	void ClickEnchantBtn()
	{
		//--------------------------------------------		
		SpecialWeaponTable pSWT = Main.st_GameTableManager.Find_SWT_Table((int)m_TargetCharInvenData.iEnchant);
		// The cap is read from the weapon table row for the character's current enchant value.
		if (pSWT.iEnchant >= 10)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage , "+10 까지만 가능합니다.");
			return;
		}
		//--------------------------------------------		
		if ((long)Main.st_UserData.m_EnchantStoneController.m_iValue < m_NeedEnchantStone)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage , "강화석이 부족합니다.");
			return;
		}
		//--------------------------------------------		
		if ((long)Main.st_UserData.m_JewelController.m_iValue >= m_NeedJewel)
			StartCoroutine("REQ_EnchantWeapon");
		else
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(123));
		}
	}

	void UpdateWindow()
	{
		SpecialWeaponTable pSWT = Main.st_GameTableManager.Find_SWT_Table((int)m_TargetCharInvenData.iEnchant);
		// The weapon percent table is always looked up with 0 as its first key and the next level
		// as its second.
		WeaponEnchantPercentTable pWEPT = Main.st_GameTableManager.Find_WEP_Table(0, pSWT.iEnchant + 1);
		SpecialWeaponTable next_swt   = Main.st_GameTableManager.Find_NextEnchat_SWT_Table(pSWT.iWeaponIndex
																			   ,pSWT.iEnchant + 1);	
		if (next_swt != null)
		{
			m_NeedEnchantStone     = (int)pWEPT.iMakeGold;
			m_NeedJewel            = (int)pWEPT.iNeedJewel;
			int m_iSuccessPercent  = (int)pWEPT.iSuccessPercent;
			
			m_WeaponInfo.SetData(pSWT);		
			m_CurEnchant.text        = string.Format("{0}", pSWT.szName);
			m_CurValue.text          = string.Format("{0:F2}", pSWT.fValue);
			m_NextValue.text         = string.Format("{0:F2}", next_swt.fValue);
			m_SuccessPercent.text    = string.Format("성공확률 {0}%",  m_iSuccessPercent);
			m_NeedJewelLabel.text    = string.Format("{0:N0}", m_NeedJewel);
			m_NeedEnchantStoneLabel.text  = string.Format("{0:N0}", m_NeedEnchantStone);
		}
		else
		{
			m_WeaponInfo.SetData(pSWT);		
			m_CurValue.text = string.Format("{0:F2}", pSWT.fValue);
			m_NextValue.text = string.Format("최대강화");
			m_SuccessPercent.text    = string.Format("-");
			m_NeedJewelLabel.text = string.Format("-");
			m_NeedEnchantStoneLabel.text = string.Format("-");
		}
		
	}
	
	/// <summary>
	/// Hides the character in the special weapon setting window while this popup is open;
	/// CloseWindow shows it again.
	/// </summary>
	public void OpenWindow(CharInvenData target_char_invendata)
	{
		m_TargetCharInvenData         = target_char_invendata;

		Main.st_SpecialWeaponSettingWindow.ShowChar(false);
		UpdateWindow();
		m_OpenWindow      = true;
		m_MainWindow.SetActive(true);
	}
	
	public void CloseWindow()
	{
		Main.st_SpecialWeaponSettingWindow.ShowChar(true);
		m_OpenWindow = false;
		m_MainWindow.SetActive(false);
	}

	private void Update()
	{
		if (!m_OpenWindow)
			return;
		
		m_HpSlider.value = (Time.time - m_fRES_Time) / 0.5f;
	}


	public IEnumerator REQ_EnchantWeapon()
	{
		m_fRES_Time = Time.time;
		
		yield return new WaitForSeconds(0.5f);
		
		while (Main.st_PHPServerLayer.isSending())
			yield return new WaitForSeconds(0.1f);
		
		{
			WWWForm form = new WWWForm();
			
			Dictionary<string, string> postArguments = new Dictionary<string, string>();
			postArguments.Add("select",    "enchantweapon");
			postArguments.Add("UserID",    Main.st_UserData.m_UserInfo.strID);
			postArguments.Add("TargetCharUniqueIndex",    m_TargetCharInvenData.iUniqueIndex.ToString());
			
			form.AddField("data",   AES256.GetEncryptString(postArguments));
			
			Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
			
			Main.st_PHPServerLayer.SentPacket();
		}	
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	/// <summary>
	/// Unlike the rune handler there is no "2" case; "0" shows an empty message and "1" applies
	/// results.
	/// </summary>
	public string RES_EnchantWeapon(string packet , string param)
	{
		switch (packet)
		{
			case "0":
				{
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage , string.Empty);
				}
				break;
			case "1":
				{
						string[] tempString = param.Split('&');
						string[][] parseString = new string[tempString.Length][];
						for (int i = 0; i < tempString.Length; i++)
						{
							parseString[i] = tempString[i].Split('`');
						}	
						
						for (int i = 0 ; i <parseString.Length - 1; ++i)
						{
							int    resultCharIndex   = int.Parse(parseString[i][1]);
							// Field 2 is the new enchant value; on success it is written to the
							// character's iEnchant and passed to the reward window.
							int    resultSpell       = int.Parse(parseString[i][2]);
							long   resultGem         = long.Parse(parseString[i][3]);
							int    resultEnchantStone = int.Parse(parseString[i][4]);
							int    resultFlag         = int.Parse(parseString[i][5]);

							if (resultFlag == 1)
							{
								Main.st_CommonRewardWindow.OpenWeaponRewardWindow("강화성공!!.", resultSpell);
								CharInvenData chartTempDta = Main.st_CharacterManager.FindInvenChar(resultCharIndex);
								if (chartTempDta != null)
									chartTempDta.iEnchant = resultSpell;
							}
							else
							{
								Main.st_RewardTextManager.AddRewardText("강화실패...");
							}

							Main.st_UserData.m_JewelController.SetValue(resultGem);
							Main.st_UserData.m_EnchantStoneController.SetValue(resultEnchantStone);

							// Reopening this window calls UpdateWindow, so the new level's costs
							// are shown without a separate refresh.
							Main.st_SpecialWeaponSettingWindow.OpenWindow(Main.st_SpecialWeaponSettingWindow.m_TargetCharInvenData);
							Main.st_EnchantWeaponWindow.OpenWindow(Main.st_SpecialWeaponSettingWindow.m_TargetCharInvenData);
						}
					break;
				}
		}

		return packet;		
	}	



}
