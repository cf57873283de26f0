/*
 * Tracks a resource that accrues over real time and lets the player collect it through a server
 * request. InitGUI binds the count label, the time label and a collect button, once. Update then
 * adds wall-clock seconds to m_MiningTime and refreshes both labels about once a second. Accrual
 * only runs once m_MiningTime is nonzero. A click starts REQ_GetMiningKriptonite, which waits for
 * the shared server layer to be idle before posting an encrypted request. RES_GetMiningKriptonite
 * takes a result code and data string and resets the accrued time and resource value from them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class KriptoniteMiningManager : MonoBehaviour
{
	private UILabel miningCountLabel;
	private UILabel leftTimeLabel;
	public int m_DefaultMiningTimeMin;
	public int m_KriptoniteMiningLevel;
	public double m_MiningTime;
	private bool isInitialized;
	public DateTime m_LastCheckTime;
	private float miningInterval;
	private int minedCount;
	private float labelUpdateTimer;

	public KriptoniteMiningManager()
	{
	}

	public void InitGUI()
	{
		if (this.isInitialized)
		{
			return;
		}
		this.isInitialized = true;
		this.miningCountLabel = NGUI_IDManager.FindInID<UILabel>(0x11F9);
		this.miningCountLabel.text = "0";
		this.leftTimeLabel = NGUI_IDManager.FindInID<UILabel>(0x11FA);
		this.leftTimeLabel.text = "00:00";
		NGUI_IDManager.SetButtonEvent(0x11FB, base.gameObject, "ClickGetKriptonite");
	}

	private void Update()
	{
		if (this.m_MiningTime == 0.0)
		{
			return;
		}
		// Each unit takes (default minutes − level) minutes; for example 10 and 2 give 480
		// seconds. It is recomputed every frame, so a level change applies at once.
		this.miningInterval = (float)(this.m_DefaultMiningTimeMin - this.m_KriptoniteMiningLevel) * 60f;
		// Elapsed wall-clock time since the last check, not deltaTime, so any gap between Update
		// calls is still counted.
		TimeSpan timeSpan = DateTime.Now - this.m_LastCheckTime;
		this.m_MiningTime += timeSpan.TotalSeconds;
		this.m_LastCheckTime = DateTime.Now;
		this.labelUpdateTimer -= Time.deltaTime;
		if (this.labelUpdateTimer <= 0f)
		{
			this.labelUpdateTimer = 1f;
			// Whole units mined so far; 1500 s at 480 s per unit gives 3, and the count never
			// shows more than 48.
			this.minedCount = (int)(this.m_MiningTime / (double)this.miningInterval);
			if (this.minedCount > 48)
			{
				this.minedCount = 48;
			}
			this.miningCountLabel.text = string.Format("{0}", this.minedCount);
			this.UpdateLeftTimeLabel();
		}
	}

	private void ClickGetKriptonite()
	{
		if (this.minedCount <= 0)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "수거할 크립토 나이트가 없습니다.");
			return;
		}
		base.StartCoroutine("REQ_GetMiningKriptonite");
	}

	private void UpdateLeftTimeLabel()
	{
		// Seconds until the next unit. With 1500 s accrued and a 480 s interval, 1500 % 480 = 60,
		// so 420 s remain, shown as "07 : 00"; minutes are taken modulo 60.
		int num = (int)(this.miningInterval - this.m_MiningTime % this.miningInterval);
		int num2 = num;
		num = num2 / 60;
		int num3 = num2 % 60;
		num %= 60;
		this.leftTimeLabel.text = string.Format("{0:00} : {1:00}", num, num3);
	}

	private IEnumerator REQ_GetMiningKriptonite()
	{
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}
		WWWForm form = new WWWForm();
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("select", "getminingkriptonite");
		data.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		form.AddField("data", AES256.GetEncryptString(data));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_GetMiningKriptonite(string result, string data)
	{
		// "0" queues a message, "2" does nothing, and "1" parses the data; the result code is
		// returned unchanged.
		switch (result)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "2":
			break;
		case "1":
		{
			string[] array = data.Split(new char[]
			{
				Convert.ToChar("&")
			});
			string[][] array2 = new string[array.Length][];
			for (int i = 0; i < array.Length; i++)
			{
				array2[i] = array[i].Split(new char[]
				{
					Convert.ToChar("`")
				});
			}
			// Records are split by '&' and fields by '`'; the loop stops one short, so the last
			// '&' piece is never read. Field 1 replaces the accrued time and field 2 goes to
			// SetValue.
			for (int j = 0; j < array2.Length - 1; j++)
			{
				this.m_MiningTime = double.Parse(array2[j][1]);
				int value = int.Parse(array2[j][2]);
				int.Parse(array2[j][3]);
				Main.st_UserData.m_KryptonController.SetValue(value);
			}
			break;
		}
		}
		return result;
	}
}
