/*
 * Displays one daily quest with its progress, reward icon and amount, and its claim state, and
 * lets the player claim the reward. SetData stores the quest record and redraws the slot.
 * ClickGetRewardBtn reads the same record, so SetData must have run first.
 */
using UnityEngine;

public class QuestListSlot : MonoBehaviour {
	public UISprite m_QuestTypeSprite;
	public UILabel	m_TitleLabel;
	public UISprite m_RewardTypeSprite;
	public UILabel  m_RewardCntLabel;
	private DayQuestTable m_pDayQuestTable;
    public UILabel m_QuestStateLabel;
	public GameObject m_CompleteMaskObj;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

    public void ClickGetRewardBtn()
    {
		// Any nonzero RewardState stops the claim with message 113. Progress is checked only after
		// that, and the quest window is called only when both checks pass.
		if (m_pDayQuestTable.RewardState != 0) {
			Main.st_MessageBoxManager.Add_Message (GameMessageType.NorMessage, ErrorList.GetErrorText (113));
			return;
		}

		if( m_pDayQuestTable.QuestCompleteCnt > m_pDayQuestTable.QuestCurCnt )
		{	
			Main.st_MessageBoxManager.Add_Message (GameMessageType.NorMessage, "완료되지 않았습니다." );
			return;
		}

        Main.st_QuestWindow.ClickGetRewardBtn(m_pDayQuestTable);
    }



    void UpdateWindow()
    {
		// Progress is capped for display: a current count of 7 toward a goal of 5 shows as 5/5.
		int showCurValue = m_pDayQuestTable.QuestCurCnt; 
		if (showCurValue > m_pDayQuestTable.QuestCompleteCnt)
			showCurValue = m_pDayQuestTable.QuestCompleteCnt;
		m_TitleLabel.text = string.Format("{0} ([22ff22]{1}[-]/{2})", m_pDayQuestTable.ConditionDetail[Main.st_UserData.m_LanguageIdx],showCurValue ,m_pDayQuestTable.QuestCompleteCnt);
		m_QuestTypeSprite.spriteName = m_pDayQuestTable.QuestTypeIcon;

		// Reward types other than 0, 1 and 2 leave the sprite name from the slot's previous data.
		switch ((int)m_pDayQuestTable.rewardType) {
		case 0:
			m_RewardTypeSprite.spriteName = "loby_icon_coin";
			break;
		case 1:
			m_RewardTypeSprite.spriteName = "loby_icon_ruby";
			break;
		case 2:
			m_RewardTypeSprite.spriteName = "loby_icon_EnchantStone";
			break;
		}

		
		m_RewardTypeSprite.MakePixelPerfect();
		m_QuestTypeSprite.MakePixelPerfect();




		m_RewardCntLabel.text = string.Format("{0:N0}", m_pDayQuestTable.rewardValue);


		if (m_pDayQuestTable.RewardState == 0) {
			m_QuestStateLabel.text = "진행중";
			m_CompleteMaskObj.SetActive( false );

			// With RewardState 0, the state text is replaced once the current count reaches the
			// goal. This uses the same condition that lets ClickGetRewardBtn proceed.
			if( m_pDayQuestTable.QuestCompleteCnt <= m_pDayQuestTable.QuestCurCnt )
			{
				m_QuestStateLabel.text = "보상받기";
			
			}
		} else {
			m_QuestStateLabel.text = "완료";
			m_CompleteMaskObj.SetActive( true );
		}
	}




    public void SetData(DayQuestTable _DayQuestTable)
    {
		m_pDayQuestTable = _DayQuestTable;
        UpdateWindow();
    }

	/// <summary>
	/// Set while the slot is taken from its window's pool.
	/// </summary>
	public bool m_isFlag;
}
