/*
 * Runs a betting card game with three cards. OpenWindow turns off the first two auto-repeat
 * toggles, resets the bet input to "0", resets every card and allows selection again. Picking a
 * card sends one bet to the server with the input gold and that card's index, and further picks
 * are refused until the window is opened again. A successful response sets the player's gold and
 * turns the chosen card face up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class CardGameWindow : MonoBehaviour
{
	public NGUI_MyPanelManager m_MyPanelManager;

	public bool m_isVisible;

	UIInput m_inputGold;
	public long m_TryGold;

	CardGameCard[] m_Card = new CardGameCard[3];

	CardGameCard m_SelCard = null;

	bool m_isCanSelect = true;

	public void InitGUI()
	{
		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(10300);

		m_inputGold = NGUI_IDManager.FindInID<UIInput>(10302);

		NGUI_IDManager.SetButtonEvent(10301, gameObject, "CloseWindow");

		for (int i = 0; i < 3; i++)
		{
			m_Card[i] = NGUI_IDManager.FindInID<CardGameCard>(10310 + i);
			// Each card stores its own position, 0 to 2, which is sent to the server as the chosen
			// number.
			m_Card[i].m_iIndex = i;
		}
	}

	public void OpenWindow()
	{
		Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoToggle.value = false;
		Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoToggle.value = false;

		m_inputGold.value = "0";
		m_SelCard = null;

		m_isCanSelect = true;
		
		Main.st_StageResultWindow.m_CardGameRootObj.SetActive(false);

		for (int i = 0; i < 3; i++)
		{
			m_Card[i].Reset();
		}

		m_isVisible = true;
		m_MyPanelManager.BringIn();
	}

	public void CloseWindow()
	{
		m_isVisible = false;
		m_MyPanelManager.Dismiss();
	}

	public void SetSelectedCard(CardGameCard sel)
	{
		if (!m_isCanSelect) return;

		// m_SelCard must be set before the coroutine starts. When the server layer is idle, the
		// coroutine runs straight through to its download yield and reads the card at that point.
		m_SelCard = sel;
		StartCoroutine("REQ_TryCardGame");
		m_isCanSelect = false;
	}

	#region ==== 좋긥 겜 ====
	IEnumerator REQ_TryCardGame()
	{
		while (Main.st_PHPServerLayer.isSending())
		{
			yield return new WaitForSeconds(0.1f);
		}

		WWWForm form = new WWWForm();
		Dictionary<string, string> postArgs = new Dictionary<string, string>();

		postArgs.Add("select", "trycardgame");

		postArgs.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		// The bet is sent as the raw text of the input field, without being parsed.
		postArgs.Add("BattingGold", m_inputGold.value.ToString());
		postArgs.Add("BattingNum", m_SelCard.m_iIndex.ToString());

		form.AddField("data", AES256.GetEncryptString(postArgs));
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		yield return Main.st_PHPServerLayer.www;

		Main.st_PHPServerLayer.ReceivePacket();

		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_TryCardGame(string ret, string data)
	{
		if (ret == "0") //실패
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
		}
		else if (ret == "1") //성공
		{
			string[] szToken = data.Split('&');
			string[][] pData = new string[szToken.Length][];

			for (int i = 0; i < szToken.Length; i++)
			{
				pData[i] = szToken[i].Split('`');
			}

			// Every record except the last is applied. Fields 1 to 3 are the icon type, the
			// current gold and the try gold; field 0 is not read.
			for (int i = 0; i < pData.Length-1; i++)
			{
				int nSelIconType = int.Parse(pData[i][1]);
				long nCurGold = long.Parse(pData[i][2]);

				m_TryGold = long.Parse(pData[i][3]);

				//골드 세팅
				Main.st_UserData.m_GoldController.SetValue(nCurGold);

				//카드 뒤짚어라
				m_SelCard.ShowCard(nSelIconType);
			}
		}
		else if (ret == "2")
		{
		}

		return ret;
	}
	#endregion
}
