/*
 * Runs a window of auto-play toggles and keeps it in step with a state string held by the server.
 * InitGUI has to run first: it finds every slot by a numeric UI ID and binds the buttons. The
 * state is one ';'-separated string with ten parts: the stage toggles, the repeat toggles, four
 * princess skill-slot strings and four character skill-slot strings. LoadServerSetting writes a
 * server string into the toggles and caches it, and GetCurStateString rebuilds the string from the
 * toggles. Save sends a request only when the two strings differ, and closing the window puts
 * unsaved edits back from the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoWindow : MonoBehaviour
{
	private GameObject	m_AutoWindow;

	private bool		m_WindowOpen;

	private StageAutoSlot[]	m_StageAutoSlot = new StageAutoSlot[3];

	public StageAutoRepeatSlot[] m_StageAutoRepeatSlot = new StageAutoRepeatSlot[4];

	private PrincessAutoSkillSlot[] m_PrincessAutoSkillSlot = new PrincessAutoSkillSlot[4];

	private CharAutoSkillSlot[] m_CharAutoSkillSlot = new CharAutoSkillSlot[4];

	/// <summary>
	/// Last state known to come from the server. It stays null until LoadServerSetting gets a
	/// non-empty string or a "1" save response stores one. Save and CloseWindow compare it with
	/// GetCurStateString to find unsaved edits.
	/// </summary>
	private string m_ServerSettingStateString;

	public void InitGUI()
	{
		// Every later method indexes the slot arrays filled here, so calling them before InitGUI
		// throws on null slots.
		this.m_AutoWindow = NGUI_IDManager.FindInID<Transform>(4500).gameObject;
		for (int i = 0; i < 3; i++)
		{
			this.m_StageAutoSlot[i] = NGUI_IDManager.FindInID<StageAutoSlot>(4520 + i);
			this.m_StageAutoSlot[i].m_AutoToggle.isEnabled = true;
		}
		for (int i = 0; i < 4; i++)
		{
			this.m_StageAutoRepeatSlot[i] = NGUI_IDManager.FindInID<StageAutoRepeatSlot>(4530 + i);
		}
		for (int i = 0; i < 4; i++)
		{
			// Princess slots use IDs 4501–4504 and character slots use 4505–4508, both filled in
			// the same loop index order that the state string uses.
			this.m_PrincessAutoSkillSlot[i] = NGUI_IDManager.FindInID<PrincessAutoSkillSlot>(4501 + i);
			this.m_PrincessAutoSkillSlot[i].m_AutoToggle[0].isEnabled = true;
			this.m_PrincessAutoSkillSlot[i].m_AutoToggle[1].isEnabled = true;
			this.m_PrincessAutoSkillSlot[i].m_AutoToggle[2].isEnabled = true;
			this.m_CharAutoSkillSlot[i] = NGUI_IDManager.FindInID<CharAutoSkillSlot>(4505 + i);
		}

		NGUI_IDManager.SetButtonEvent(4510, base.gameObject, "ClickSaveBtn");
		NGUI_IDManager.SetButtonEvent(4511, base.gameObject, "CloseWindow");
		NGUI_IDManager.SetButtonEvent(4523, base.gameObject, "ClickOpenBtn");
	}

	private void ClickOpenBtn()
	{
		this.OpenWindow();
	}

	public void SetUI(StageType stage_type)
	{
		// Only one stage slot is shown at a time. PVP and LogBridge share slot 2, and any other
		// stage type leaves visibility as it was.
		switch (stage_type)
		{
		case StageType.Normal:
			this.m_StageAutoSlot[0].gameObject.SetActive(true);
			this.m_StageAutoSlot[1].gameObject.SetActive(false);
			this.m_StageAutoSlot[2].gameObject.SetActive(false);
			break;
		case StageType.Raid:
			this.m_StageAutoSlot[0].gameObject.SetActive(false);
			this.m_StageAutoSlot[1].gameObject.SetActive(true);
			this.m_StageAutoSlot[2].gameObject.SetActive(false);
			break;
		case StageType.PVP:
			this.m_StageAutoSlot[0].gameObject.SetActive(false);
			this.m_StageAutoSlot[1].gameObject.SetActive(false);
			this.m_StageAutoSlot[2].gameObject.SetActive(true);
			break;
		case StageType.LogBridge:
			this.m_StageAutoSlot[0].gameObject.SetActive(false);
			this.m_StageAutoSlot[1].gameObject.SetActive(false);
			this.m_StageAutoSlot[2].gameObject.SetActive(true);
			break;
		}
	}

	public void ClickSaveBtn()
	{
		// Both strings end in ';' when built by GetCurStateString, so a cached string without that
		// trailing separator never matches and always triggers a send.
		if (this.GetCurStateString() != this.m_ServerSettingStateString)
		{
			base.StartCoroutine("REQ_ChangeAutoState");
		}
	}

	private IEnumerator REQ_ChangeAutoState()
	{
		// The request reuses the shared server layer's single www field, so it polls every 0.1 s
		// until any earlier send finishes.
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

		WWWForm form = new WWWForm();
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("select", "changeautostate");
		data.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		data.Add("AutoState", this.GetCurStateString());
		// The whole parameter dictionary goes out encrypted in one "data" field.
		form.AddField("data", AES256.GetEncryptString(data));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_ChangeAutoState(string ResCode, string ResData)
	{
		switch (ResCode)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "2":
			break;
		case "1":
		{
			// For "1", records split on '&' and fields on '`'. The last record is skipped. With
			// "x`S&" the records are "x`S" and "", so "S" is cached and the window closes.
			string[] array = ResData.Split(new char[]
			{
				'&'
			});
			string[][] array2 = new string[array.Length][];
			for (int i = 0; i < array.Length; i++)
			{
				array2[i] = array[i].Split(new char[]
				{
					'`'
				});
			}
			for (int i = 0; i < array2.Length - 1; i++)
			{
				this.m_ServerSettingStateString = array2[i][1];
				// The cache has already been replaced, so CloseWindow rolls toggles back only if
				// the toggles differ from the newly stored state.
				this.CloseWindow();
			}
			break;
		}
		}
		return ResCode;
	}

	private void SettingAutoSlot(string state_str)
	{
		string[] array = state_str.Split(new char[]
		{
			','
		});
		for (int i = 0; i < 3; i++)
		{
			// The first three comma fields must parse as integers. Only 1 checks a toggle, so
			// "1,0,2" gives checked, unchecked, unchecked.
			if (int.Parse(array[i]) == 1)
			{
				this.m_StageAutoSlot[i].m_AutoToggle.isChecked = true;
			}
			else
			{
				this.m_StageAutoSlot[i].m_AutoToggle.isChecked = false;
			}
		}
	}

	private string GetCurAutoSlotStateString()
	{
		string empty = string.Empty;
		for (int i = 0; i < this.m_StageAutoSlot.Length; i++)
		{
			if (this.m_StageAutoSlot[i].m_AutoToggle.isChecked)
			{
				// Builds one digit per slot with commas only between them, for example "1,0,0".
				empty += "1";
			}
			else
			{
				empty += "0";
			}
			if (i != this.m_StageAutoSlot.Length - 1)
			{
				empty += ",";
			}
		}
		return empty;
	}

	private void SettingAutoRepeatSlot(string state_str)
	{
		string[] array = state_str.Split(new char[]
		{
			','
		});
		for (int i = 0; i < 4; i++)
		{
			if (int.Parse(array[i]) == 1)
			{
				// The repeat array is public and may hold null entries, so missing slots are
				// skipped while their field is still parsed.
				if (this.m_StageAutoRepeatSlot[i] != null)
				{
					this.m_StageAutoRepeatSlot[i].m_AutoToggle.isChecked = true;
				}
			}
			else if (this.m_StageAutoRepeatSlot[i] != null)
			{
				this.m_StageAutoRepeatSlot[i].m_AutoToggle.isChecked = false;
			}
		}
	}

	private string GetCurAutoRepeatSlotStateString()
	{
		string empty = string.Empty;
		for (int i = 0; i < this.m_StageAutoRepeatSlot.Length; i++)
		{
			if (this.m_StageAutoRepeatSlot[i].m_AutoToggle.isChecked)
			{
				empty += "1";
			}
			else
			{
				empty += "0";
			}
			if (i != this.m_StageAutoRepeatSlot.Length - 1)
			{
				empty += ",";
			}
		}
		return empty;
	}

	public void LoadServerSetting(string state_string)
	{
		// An empty string changes neither the cache nor any toggle.
		if (state_string == string.Empty)
		{
			return;
		}
		this.m_ServerSettingStateString = state_string;
		string[] array = state_string.Split(new char[]
		{
			';'
		});
		// A string from GetCurStateString splits into eleven parts. Index 10 is the empty text
		// after the final ';', and the switch ignores it.
		for (int i = 0; i < array.Length; i++)
		{
			string text = array[i];
			switch (i)
			{
			case 0:
				this.SettingAutoSlot(text);
				break;
			case 1:
				this.SettingAutoRepeatSlot(text);
				break;
			case 2:
			case 3:
			case 4:
			case 5:
				// Parts 2–5 map to princess slots 0–3, and parts 6–9 map to character slots 0–3.
				this.m_PrincessAutoSkillSlot[i - 2].SetStateString(text);
				break;
			case 6:
			case 7:
			case 8:
			case 9:
				this.m_CharAutoSkillSlot[i - 6].SetStateString(text);
				break;
			}
		}
	}

	public string GetCurStateString()
	{
		string text = string.Empty;
		text += this.GetCurAutoSlotStateString();
		text += ";";
		text += this.GetCurAutoRepeatSlotStateString();
		text += ";";
		for (int i = 0; i < 4; i++)
		{
			// Each skill slot formats its own part, and a ';' follows every part, including the
			// last.
			text += this.m_PrincessAutoSkillSlot[i].GetCurStateString();
			text += ";";
		}
		for (int i = 0; i < 4; i++)
		{
			text += this.m_CharAutoSkillSlot[i].GetCurStateString();
			text += ";";
		}
		return text;
	}

	public void OpenWindow()
	{
		this.m_WindowOpen = true;
		this.m_AutoWindow.SetActive(true);
	}

	public void CloseWindow()
	{
		// Rolls unsaved toggle changes back to the server state before hiding; with no server
		// state loaded yet, the toggles are left as they are.
		if (this.m_ServerSettingStateString != null && this.GetCurStateString() != this.m_ServerSettingStateString)
		{
			this.LoadServerSetting(this.m_ServerSettingStateString);
		}
		this.m_WindowOpen = false;
		this.m_AutoWindow.SetActive(false);
	}
}
