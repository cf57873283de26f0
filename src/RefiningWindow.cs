/*
 * Drives a refining dialog for one material item. OpenWindow works out how many units can be
 * refined from the held count and the gold on hand, then sets up the labels, slider and button.
 * Moving the slider runs ChangeRefineItemCntSlider, which turns the slider position into
 * useKryptoniteCnt and reprices it. The refine button closes the window and starts REQ_Refining to
 * post the count. RES_Refining applies a successful reply to the inventory, jewel and gold values,
 * shows the result window and reopens this window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RefiningWindow : MonoBehaviour
{
	public GameObject m_Object;
	public bool m_isVisible = false;

	private UILabel m_MyCurrentInventoryCntLabel;
	private UILabel m_RefiningPriceLabel;
	private UILabel m_TargetCntLabel;
	private UISlider m_TargetCntSlider;
	private UILabel m_NeedGoldLabel;
	private UIButton m_ClickRefiningBtn;

	private long useKryptoniteCnt = 0;

	private MaterialItemTable m_MITData;

	/// <summary>
	/// When false, the next slider change event only redraws the labels from the current
	/// useKryptoniteCnt instead of reading it from the slider; the handler then sets it to true, so
	/// later moves recompute the count.
	/// </summary>
	private bool isChangeSliderByScript = false; // 기존의 변경시 OnChangeEvent에서 변경되는것에 사용하지 말자.

	public int refiningGoldConstant = 1000;
	private MaterialInvenSlot m_MaterialInvenSlot;
	public void InitGUI()
	{
		m_Object = NGUI_IDManager.FindInID<Transform>(3500).gameObject;
		m_MyCurrentInventoryCntLabel = NGUI_IDManager.FindInID<UILabel>(3501);
		m_RefiningPriceLabel = NGUI_IDManager.FindInID<UILabel>(3502);
		m_TargetCntLabel = NGUI_IDManager.FindInID<UILabel>(3504);
		m_TargetCntSlider = NGUI_IDManager.FindInID<UISlider>(3505);
		m_NeedGoldLabel = NGUI_IDManager.FindInID<UILabel>(3507);
		m_ClickRefiningBtn = NGUI_IDManager.FindInID<UIButton>(3508);

		EventDelegate.Add(m_TargetCntSlider.onChange, ChangeRefineItemCntSlider);

		NGUI_IDManager.SetButtonEvent(3508, gameObject, "ClickRefineBtn");
		NGUI_IDManager.SetButtonEvent(3509, gameObject, "CloseWindow");

		m_MaterialInvenSlot = NGUI_IDManager.FindInID<MaterialInvenSlot>(3510);

	}

	void ClickRefineBtn()
	{
		Main.st_RefiningWindow.CloseWindow();
	

		StartCoroutine("REQ_Refining");
	}

	public void ChangeRefineItemCntSlider()
	{
		if(isChangeSliderByScript == true)
		{
			// Adding 0.999 before truncating rounds the position up: with numberOfSteps 5 and
			// value 0.5, 2.5 + 0.999 = 3.499 gives 3; a value of 0 gives 0, which the next check
			// raises to 1.
			useKryptoniteCnt = (int)(m_TargetCntSlider.value * m_TargetCntSlider.numberOfSteps + 0.999f);

			if(useKryptoniteCnt == 0)
			{
				useKryptoniteCnt = 1;
			}

		}
		m_TargetCntLabel.text = string.Format("{0}", useKryptoniteCnt);
		m_NeedGoldLabel.text = string.Format("{0:N0}", useKryptoniteCnt*(refiningGoldConstant * m_MITData.needGold));

		isChangeSliderByScript = true;

	}

	void UpdateWindow()
	{

	}

	public void OpenWindow(MaterialItemTable MIT)
	{
		m_MITData = MIT;
		m_MaterialInvenSlot.SetData(MIT, MaterialInvenSlotOpenType.Inven);

		isChangeSliderByScript = false;


		long appropriatenessRefiningCnt = m_MITData.invenCnt; // 적절한 정련 개수.
		long holdRefiningCnt = appropriatenessRefiningCnt;

		m_MyCurrentInventoryCntLabel.text = string.Format("{0}", appropriatenessRefiningCnt);

		// If the window was closed, the target starts at the whole held count; if it is already
		// open, the previous target is kept and is only clamped below.
		if(m_isVisible == false)
		{
			appropriatenessRefiningCnt = holdRefiningCnt;
			useKryptoniteCnt = appropriatenessRefiningCnt;

			isChangeSliderByScript = true;
		}

		// 정련 가능 최대치는 현재 보유한 재화의 수이며 인벤토리가 충분한지도 체크해야된다.
		if(appropriatenessRefiningCnt > holdRefiningCnt)
			appropriatenessRefiningCnt = holdRefiningCnt;

		// 요구 골드를 넘었는지 체크
		long needGold = Main.st_UserData.m_GoldController.GetValue() / (refiningGoldConstant * m_MITData.needGold);

		// The value named needGold is the number of affordable units: 23,000 gold / (1000 × 5) = 4
		// in integer division, so the maximum becomes at most 4.
		if(appropriatenessRefiningCnt > needGold)
			appropriatenessRefiningCnt = needGold;
		
		
		// 타겟이 최대치보다 높으면 맞춰준다.
		if(useKryptoniteCnt > appropriatenessRefiningCnt)
		{
			useKryptoniteCnt = appropriatenessRefiningCnt;
			isChangeSliderByScript = true;
		}

		m_TargetCntLabel.text = string.Format("{0}", useKryptoniteCnt);
		m_NeedGoldLabel.text = string.Format("{0:N0}", useKryptoniteCnt*(refiningGoldConstant * m_MITData.needGold));
		
		// 슬라이더
		if(appropriatenessRefiningCnt == 0)
		{
			// With nothing refinable, the count is forced to 0, the button is disabled and the
			// slider is hidden, replacing the label text set just above.
			useKryptoniteCnt = 0;
			m_ClickRefiningBtn.isEnabled = false;
			
			
			// 초기화
			m_NeedGoldLabel.text = string.Empty;
			m_TargetCntLabel.text = string.Format("0");
			
			m_TargetCntSlider.gameObject.SetActive(false);
			
		}
		else
		{
			m_ClickRefiningBtn.isEnabled = true;
			
			
			// With a maximum of 1 the slider stays hidden. numberOfSteps equals the maximum, so
			// each step is one unit; for example, 3 of 4 places the slider at 0.75.
			if(appropriatenessRefiningCnt >= 2) // 2이상 가능해야 슬라이더 활성화
			{
				m_TargetCntSlider.numberOfSteps = (int)appropriatenessRefiningCnt;
				m_TargetCntSlider.gameObject.SetActive(true);
				
			}
			else
				m_TargetCntSlider.gameObject.SetActive(false);
			
			m_TargetCntSlider.value = 1.0f/appropriatenessRefiningCnt*useKryptoniteCnt;
			
		}
		
		CommonFuctions.ActiveSubBtnState(m_ClickRefiningBtn);



		m_isVisible = true;

		m_Object.SetActive(true);
	}

	public void CloseWindow()
	{
		m_isVisible = false;

		m_Object.SetActive(false);
	}


	IEnumerator REQ_Refining()
	{
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

		WWWForm form = new WWWForm();
		Dictionary<string, string> parameter = new Dictionary<string, string>();
		parameter.Add("select", "refining");
		parameter.Add("UserID", Main.st_UserData.m_UserInfo.userID);

		parameter.Add("UseKryptoniteCnt", useKryptoniteCnt.ToString());
		parameter.Add("MITIndex", this.m_MITData.index.ToString());
		
		
		form.AddField("data", AES256.GetEncryptString(parameter));

		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);

		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		Main.st_PHPServerLayer.ReceivePacket();

		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_Refining(string retCode, string strMessage)
	{
		switch (retCode)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);

			break;

		case "2":
			break;

		case "1":
			// Records are split on '&' and fields on '`'. The loop stops before the last record,
			// so a message such as "a`b&" yields one record and the empty tail piece is skipped.
			string[] parseData = strMessage.Split('&');
			string[][] rets = new string[parseData.Length][];
			for (int cnt = 0; cnt < parseData.Length; cnt++)
			{
				rets[cnt] = parseData[cnt].Split('`');
			}
			for (int i = 0; i < rets.Length - 1; i++)
			{

				// Field 1 is subtracted from invenCnt, field 2 is the comma list for
				// UpdateMaterialItemCnts, field 3 is the gold shown in the result window, and
				// fields 4 and 5 are the new jewel and gold totals; field 0 is not read.
				int retInvenCnt = int.Parse(rets[i][1]);

				string retMITName = rets[i][2];
				int retRefiningGoldCnt = int.Parse(rets[i][3]);
				long retRefinedMITCnt = long.Parse(rets[i][4]);
				long retCurrentGoldCnt = long.Parse(rets[i][5]);

				// 재료아이템 개수 업데이트
				m_MITData.invenCnt -= retInvenCnt;

				UpdateMaterialItemCnts(retMITName); // 우선 클라이언트에서 계산하거나 아니면 서버에서 매번 받는다.

				Main.st_RefiningResultWindow.OpenWindow(retMITName, retInvenCnt, retRefiningGoldCnt);

				Main.st_UserData.m_JewelController.SetValue(retRefinedMITCnt);
				Main.st_UserData.m_GoldController.SetValue(retCurrentGoldCnt);

				// 전체 재료 개수는 서버에서 받아 업데이트 한다.
				Main.st_MaterialItemManager.UpdateTotalMITCnt();

				Main.st_MaterialInvenWindow.UpdateWindow();

				// ClickRefineBtn has already closed the window, so reopening resets the target to
				// the new held count and recomputes the limits.
				OpenWindow(m_MITData);
			}
			break;
		}

		return retCode;
	}

	/// <summary>
	/// Adds one comma-separated count, by position, to each material table entry and to the
	/// material manager. The string needs at least as many pieces as m_MIT has entries, and an
	/// empty string changes nothing.
	/// </summary>
	void UpdateMaterialItemCnts(string getActualMITNameStr)
	{
		if(getActualMITNameStr == string.Empty)
		{
			return;
		}
		
		string[] pieces = getActualMITNameStr.Split(',');
		
		for (int index = 0; index < Main.st_GameTableManager.m_MIT.Length; index++)
		{
			MaterialItemTable tempMIT = Main.st_GameTableManager.m_MIT[index];
			
			tempMIT.invenCnt += int.Parse(pieces[index]);
			
			Main.st_MaterialItemManager.AddMITItem(index, int.Parse(pieces[index]));
		}
		
		Main.st_MaterialItemManager.UpdateTotalMITCnt();
	}
}
