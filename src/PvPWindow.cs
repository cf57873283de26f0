using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The PvP seats: five seats (texts 306-310), each held by a player whose rubies grow while they
/// hold it (NewPVPCharSlot). Beating the holder takes the seat; a player holding a seat attacks no
/// other. Between attacks there is a wait, which rubies can end.
/// </summary>
public class PvPWindow : MonoBehaviour
{
	const int SEAT_CNT = 5;

	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	NewPVPCharSlot[] m_Seats = new NewPVPCharSlot[SEAT_CNT];
	FriendData[] m_SeatHolders = new FriendData[SEAT_CNT];

	UILabel m_NextAttackLabel;
	GameObject m_ResetBtnObj;

	/// <summary>
	/// When the next attack is allowed, unix seconds (server time).
	/// </summary>
	public double m_NextAttackTime = 0;

	float m_Timer = 1.0f;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17200);
		NGUI_IDManager.SetButtonEvent(17201, gameObject, "CloseWindow");
		NGUI_IDManager.SetButtonEvent(17202, gameObject, "ClickResetAttackTimeBtn");
		m_ResetBtnObj = NGUI_IDManager.FindInID<Transform>(17202).gameObject;
		m_NextAttackLabel = NGUI_IDManager.FindInID<UILabel>(17203);

		for (int i = 0; i < SEAT_CNT; i++)
		{
			m_Seats[i] = NGUI_IDManager.FindInID<NewPVPCharSlot>(17210 + i);
			m_Seats[i].m_iSlotIndex = i;
			m_Seats[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Draws the seats held so far at once; the seats asked for redraw when they arrive.
	/// </summary>
	public void OpenWindow()
	{
		StartCoroutine(REQ_getpvpinfo());

		UpdateWindow();

		Main.st_googleAnalytics.LogScreen("PvP");
		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		for (int i = 0; i < SEAT_CNT; i++)
		{
			if (m_Seats[i].gameObject.activeSelf)
				m_Seats[i].CloseWindow();
		}

		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}

	/// <summary>
	/// True when the player holds one of the seats.
	/// </summary>
	public bool m_FindMyID()
	{
		for (int i = 0; i < SEAT_CNT; i++)
		{
			if (m_SeatHolders[i] != null && m_SeatHolders[i].UserID == Main.st_UserData.m_UserInfo.m_UserID)
				return true;
		}
		return false;
	}

	public void UpdateWindow()
	{
		for (int i = 0; i < SEAT_CNT; i++)
		{
			FriendData holder = m_SeatHolders[i];
			if (holder == null)
			{
				m_Seats[i].gameObject.SetActive(false);
				continue;
			}

			m_Seats[i].gameObject.SetActive(true);
			m_Seats[i].SetData(holder, GetLeaderChar(holder));
		}

		UpdateNextAttackLabel();
	}

	/// <summary>
	/// The holder's leader hero, as their deck has it; a hero with only the leader's id and level
	/// when the deck lacks it.
	/// </summary>
	CharInvenData GetLeaderChar(FriendData holder)
	{
		CharInvenData[] chars = Main.st_FriendManager.GetDeckChars(holder);
		CharInvenData first = null;
		for (int i = 0; i < chars.Length; i++)
		{
			if (chars[i] == null)
				continue;
			if ((int)chars[i].charIndex == holder.MasterCharID)
				return chars[i];
			if (first == null)
				first = chars[i];
		}
		if (first != null)
			return first;

		CharInvenData leader = new CharInvenData();
		leader.charIndex = holder.MasterCharID;
		leader.charTable = Main.st_GameTableManager.Find_CHT_Table(holder.MasterCharID);
		leader.grade = 1;
		return leader;
	}

	void UpdateNextAttackLabel()
	{
		int leftSec = (int)(m_NextAttackTime - Main.m_CurrentServerTime);
		if (leftSec <= 0)
		{
			m_NextAttackLabel.text = string.Empty;
			m_ResetBtnObj.SetActive(false);
			return;
		}

		m_NextAttackLabel.text = string.Format("{0:00}:{1:00}", leftSec / 60, leftSec % 60);
		m_ResetBtnObj.SetActive(true);
	}

	void Update()
	{
		if (!m_isVisible)
			return;

		m_Timer -= Time.deltaTime;
		if (m_Timer <= 0.0f)
		{
			m_Timer = 1.0f;
			UpdateNextAttackLabel();
		}
	}

	/// <summary>
	/// The message of a seat changed (ChangePvPMessageWindow).
	/// </summary>
	public void SetSeatMessage(int seat, string message)
	{
		if (seat < 0 || seat >= SEAT_CNT || m_SeatHolders[seat] == null)
			return;

		m_SeatHolders[seat].comment = message;
		if (m_isVisible)
			UpdateWindow();
	}

	void ClickResetAttackTimeBtn()
	{
		Main.st_MessageBoxManager.Add_Message(GameMessageType.PvPAttackReset, string.Format(ErrorList.GetErrorText(183), 100));
	}

	/// <summary>
	/// Starts the battle against the seat's holder (from the deck window): the holder's deck
	/// becomes the enemy team.
	/// </summary>
	public void ClickEnterBattle(NewPVPCharSlot slot)
	{
		if (slot == null || slot.m_UserData == null)
			return;

		if (Main.m_CurrentServerTime < m_NextAttackTime)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(174));
			return;
		}

		FriendData enemy = slot.m_UserData;
		Main.st_BattleManager.ResetGroupInfo();
		Main.st_BattleManager.SetGroupInfo(false, 0, Main.st_FriendManager.GetDeckChars(enemy), enemy.MasterCharID, enemy.NickName,
		                                   (int)enemy.BattleRating, enemy.m_ArtifactString, enemy.m_PetIndex, enemy.m_MaxHP);

		StageStateTable sst = new StageStateTable();
		sst.worldID = 15;
		sst.stageID = 1000;
		sst.stageIndex = 250;

		Main.st_Stage.m_StageType = StageType.PVP;
		Main.st_Stage.OpenStage(sst);

		Main.st_DeckWindowManager.CloseWindow();
		CloseWindow();
	}

	IEnumerator REQ_getpvpinfo()
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", "getpvpinfo");
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		yield return StartCoroutine(Main.st_PHPServerLayer.Send(this, postData));
	}

	/// <summary>
	/// "1": record 0 is [0] when the player's next attack is allowed (unix seconds); every later
	/// record is a held seat: [0] seat index (0-4) [1] when its holder took it (unix seconds)
	/// [2] the holder's seat message, then the holder's player record (FriendManager's layout).
	/// A seat without a record is free.
	/// </summary>
	public string RES_getpvpinfo(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			{
				string[] records = value.Split('&');
				for (int i = 0; i < SEAT_CNT; i++)
				{
					m_SeatHolders[i] = null;
				}

				for (int i = 0; i < records.Length - 1; i++)
				{
					string[] f = records[i].Split('`');
					if (i == 0)
					{
						m_NextAttackTime = double.Parse(f[0]);
						continue;
					}

					int seat = int.Parse(f[0]);
					if (seat < 0 || seat >= SEAT_CNT)
						continue;

					FriendData holder = Main.st_FriendManager.ParseFriendData(f, 3);
					holder.LastCoinPVPStartTime = long.Parse(f[1]);
					holder.comment = f[2];
					m_SeatHolders[seat] = holder;
				}

				UpdateWindow();
			}
			break;
		}
		return code;
	}
}
