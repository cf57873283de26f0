/*
 * Lets the player convert gold into tickets at a fixed price per ticket. OpenWindow works out how
 * many tickets the current gold buys, keeps the selection within that limit and sizes a slider to
 * it. The slider callback turns the slider position into a count and shows the gold price. The
 * exchange button posts the count through the shared server layer, and RES_goldtoticket applies
 * the returned gold and ticket totals, shows a message, and reopens the window so the limit is
 * recomputed from the new gold.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TicketMakerWindow : MonoBehaviour
{
	public GameObject m_Window;

	public bool m_isVisible;

	private UILabel m_LabelCount;

	private UISlider m_UISliderRefineItemCnt;

	private UILabel m_LabelGoldPrice;

	private UIButton m_BtnExchange;

	private int m_CurSelTicketCount;

	/// <summary>
	/// Gold per ticket; with 23,000 gold, OpenWindow allows 23,000 / 5,000 = 4 tickets.
	/// </summary>
	public int m_TicketExchangeGoldValue = 5000;

	/// <summary>
	/// While false, a slider change keeps m_CurSelTicketCount instead of reading the slider; each
	/// slider callback sets it back to true.
	/// </summary>
	private bool isInitTicketMaker;

	public TicketMakerWindow()
	{
	}

	public void InitGUI()
	{
		this.m_Window = NGUI_IDManager.FindInID<Transform>((ushort)6600).gameObject;
		this.m_LabelCount = NGUI_IDManager.FindInID<UILabel>((ushort)6604);
		this.m_UISliderRefineItemCnt = NGUI_IDManager.FindInID<UISlider>((ushort)6605);
		this.m_LabelGoldPrice = NGUI_IDManager.FindInID<UILabel>((ushort)6607);
		this.m_BtnExchange = NGUI_IDManager.FindInID<UIButton>((ushort)6608);
		EventDelegate.Add(this.m_UISliderRefineItemCnt.onChange, new EventDelegate.Callback(this.ChangeRefineItemCntSlider));
		NGUI_IDManager.SetButtonEvent((ushort)6608, base.gameObject, "ClickExchangeBtn");
		NGUI_IDManager.SetButtonEvent((ushort)6609, base.gameObject, "CloseWindow");
	}

	private void ClickExchangeBtn()
	{
		base.StartCoroutine("REQ_GoldToTicket");
	}

	public void ChangeRefineItemCntSlider()
	{
		if (this.isInitTicketMaker)
		{
			// Slider position times step count, rounded up by adding 0.999 before truncation:
			// value 0.5 with 5 steps gives 2.5 + 0.999 = 3.499, so 3. A result of 0 is raised to
			// 1.
			this.m_CurSelTicketCount = (int)(this.m_UISliderRefineItemCnt.value * this.m_UISliderRefineItemCnt.numberOfSteps + 0.999f);
			if (this.m_CurSelTicketCount == 0)
			{
				this.m_CurSelTicketCount = 1;
			}
		}
		this.m_LabelCount.text = string.Format("{0}", this.m_CurSelTicketCount);
		// Price is count × m_TicketExchangeGoldValue, e.g. 3 × 5,000 shown with group separators
		// as 15,000.
		this.m_LabelGoldPrice.text = string.Format("{0:N0}", this.m_CurSelTicketCount * this.m_TicketExchangeGoldValue);
		this.isInitTicketMaker = true;
	}

	private void UpdateWindow()
	{
	}

	public void OpenWindow()
	{
		// The flag is set again only where this method changes the count, so a slider callback
		// raised by the value set below recomputes the count only in those cases.
		this.isInitTicketMaker = false;
		// The limit is current gold divided by the price, truncated. A window that is not yet
		// visible starts at the full limit; one that is already visible, as when reopened after an
		// exchange, keeps its count, lowered to the limit if larger.
		int num = (int)(Main.st_UserData.m_GoldController.GetValue() / (long)this.m_TicketExchangeGoldValue);
		int num2 = num;
		if (!this.m_isVisible)
		{
			num2 = num;
			this.m_CurSelTicketCount = num2;
			this.isInitTicketMaker = true;
		}
		if (num < num2)
		{
			num2 = num;
		}
		int num3 = (int)(Main.st_UserData.m_GoldController.GetValue() / (long)this.m_TicketExchangeGoldValue);
		if (num2 > num3)
		{
			num2 = num3;
		}
		if (this.m_CurSelTicketCount > num2)
		{
			this.m_CurSelTicketCount = num2;
			this.isInitTicketMaker = true;
		}
		// Nothing affordable: count 0, exchange disabled, slider hidden.
		if (num2 == 0)
		{
			this.m_CurSelTicketCount = 0;
			this.m_BtnExchange.isEnabled = false;
			this.m_LabelGoldPrice.text = string.Empty;
			this.m_LabelCount.text = string.Format("0", new object[0]);
			this.m_UISliderRefineItemCnt.gameObject.SetActive(false);
		}
		else
		{
			this.m_BtnExchange.isEnabled = true;
			// The slider only appears for a limit of 2 or more; with a limit of 1 the count stays
			// as set.
			if (num2 >= 2)
			{
				this.m_UISliderRefineItemCnt.numberOfSteps = num2;
				this.m_UISliderRefineItemCnt.gameObject.SetActive(true);
			}
			else
			{
				this.m_UISliderRefineItemCnt.gameObject.SetActive(false);
			}
			// Places the slider at count / limit, e.g. 2 of 4 gives 0.5.
			this.m_UISliderRefineItemCnt.value = 1f / (float)num2 * (float)this.m_CurSelTicketCount;
		}
		CommonFuctions.ActiveSubBtnState(this.m_BtnExchange);
		Main.st_googleAnalytics.LogScreen("TicketMaker");
		this.m_isVisible = true;
		this.m_Window.SetActive(true);
	}

	public void CloseWindow()
	{
		this.m_isVisible = false;
		this.m_Window.SetActive(false);
	}

	private IEnumerator REQ_GoldToTicket()
	{
		WWWForm w_form = new WWWForm();
		if (Main.st_PHPServerLayer.isSending())
		{
			while (Main.st_PHPServerLayer.isSending())
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		Dictionary<string, string> list_string = new Dictionary<string, string>();
		list_string.Add("select", "goldtoticket");
		list_string.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		// Sends the selected count; the reply carries the new totals.
		list_string.Add("BuyTicketCnt", this.m_CurSelTicketCount.ToString());
		w_form.AddField("data", AES256.GetEncryptString(list_string));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, w_form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();
		Main.st_PHPServerLayer.ParseDownloadData();
		yield break;
	}

	public string RES_goldtoticket(string _res, string _str)
	{
		string res = _res;
		if (res != null)
		{
			switch (res)
			{
			case "0":
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
				break;
			case "2":
				break;
			case "1":
			{
				string[] array = _str.Split(new char[]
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
				// For each record before the last segment, field 1 replaces gold, field 2 replaces
				// the raid ticket total, and field 3 fills message 197. The window then reopens so
				// the limit reflects the new gold.
				for (int j = 0; j < array2.Length - 1; j++)
				{
					Int64 value = Int64.Parse(array2[j][1]);
					int num2 = int.Parse(array2[j][2]);
					int num3 = int.Parse(array2[j][3]);
					Main.st_UserData.m_GoldController.SetValue((long)value);
					Main.st_UserData.m_RaidTicketController.SetValue(num2);
					string text = string.Format(ErrorList.GetErrorText(197), num3);
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, text);
					this.OpenWindow();
				}
				break;
			}
			}
		}
		return _res;
	}
}
