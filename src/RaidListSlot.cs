/*
 * Shows one raid boss with its name, level, star rating, image, reward and cleared or failed
 * marks, and starts the attack flow. ClickAttackBtn checks the boss state and the raid tickets
 * before opening the friend list window for this boss.
 */
using UnityEngine;

public class RaidListSlot : MonoBehaviour {
    
    public RaidBossTable    m_pRBT;
    public UILabel          m_RaidBossNameLabel;
    public UISlider         m_StarGauge;
    public UISprite         m_BossImage;
    public UILabel          m_GetRewardGoldLabel;
    public UIButton         m_AttackBtn;
    public GameObject       m_XmarkObj;
    public GameObject       m_FailmarkObj;
    public UILabel          m_LevelLabel;

    void ClickAttackBtn()
    {  
        if (m_pRBT.bossState != 0)
        {
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText( 115 ) );
			return;
        }

        // The boss is stored on the deck window manager before the ticket check, so it stays set
        // even when that check fails.
        Main.st_DeckWindowManager.m_pRaidBossTable = m_pRBT;

		if( !Main.st_UserData.m_RaidTicketController.isEnoughValue( Main.st_DeckWindowManager.m_pRaidBossTable.Price) )
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText( 128 ) );
			return;
		}

        Main.st_DefenseTownWindow.ClickOpenFriendListWindow(Main.st_DeckWindowManager.m_pRaidBossTable);
    }

    public void SetData(RaidBossTable _pRBT)
    {
        m_pRBT = _pRBT;
        UpdateWindow();
    }

	public void UpdateWindow(){
		m_RaidBossNameLabel.text = string.Format("{0}", m_pRBT.Name[Main.st_UserData.m_LanguageIdx] );
		// Stars are out of five: 3 stars fill the gauge to 0.6.
		m_StarGauge.value = (float)m_pRBT.Star / 5f;
		m_BossImage.spriteName = m_pRBT.BossImagePath;
		// The shown reward is twice RewardGold, so 1500 is displayed as 3,000.
		m_GetRewardGoldLabel.text = string.Format("{0:N0}", m_pRBT.RewardGold*2);
		m_LevelLabel.text = string.Format("Lv. {0}",m_pRBT.monsterLevel);

		// bossState 1 shows the X mark, 2 shows the fail mark, and any other value shows neither.
		// Only state 0 lets ClickAttackBtn proceed.
		if (m_pRBT.bossState == 1) {
            m_XmarkObj.SetActive(true);
            m_FailmarkObj.SetActive(false);
        } else if (m_pRBT.bossState == 2) {
            m_XmarkObj.SetActive(false);
			m_FailmarkObj.SetActive(true);
		} else {
			m_FailmarkObj.SetActive(false);
			m_XmarkObj.SetActive(false);
		}

	}

    /// <summary>
    /// Set while the slot is taken from its window's pool.
    /// </summary>
    public bool m_isUsed;
}
