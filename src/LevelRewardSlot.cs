/*
 * One row of the level reward list. SetData draws the reward icon and name for types 0–3, the
 * received stamp and the required level. It also marks the reward gettable once the player's level
 * reaches it. ClickGetBtn relies on those flags to refuse rewards already received or not yet
 * reached, and otherwise requests the reward by its level.
 */
using UnityEngine;

public class LevelRewardSlot : MonoBehaviour
{
	public UISprite	m_ItemImageSprite;

	public UILabel	m_ItemNameLabel;

	public	UISprite	m_GetImageSprite;

	public	UILabel		m_LevelLabel;


    LevelBonusTable m_pLvBonusTable;

    public void SetData(LevelBonusTable lbt)
    {


        m_pLvBonusTable = lbt;

        // Only type 0 puts a count into its name text; types 1–3 use their texts without
        // arguments.
        if (m_pLvBonusTable.type == 0)
        {
            m_ItemImageSprite.spriteName = "ui_shop_ruby3";
            m_ItemNameLabel.text = string.Format(ErrorList.GetErrorText(222), m_pLvBonusTable.m_iCnt);

        }
        if (m_pLvBonusTable.type == 1)
        {
            m_ItemImageSprite.spriteName = "ui_shop_ticket5s";
            m_ItemNameLabel.text = string.Format(ErrorList.GetErrorText(223));

        }
        if (m_pLvBonusTable.type == 2)
        {
            m_ItemImageSprite.spriteName = "ui_shop_ticket6s";
            m_ItemNameLabel.text = string.Format(ErrorList.GetErrorText(224));

        }
        if (m_pLvBonusTable.type == 3)
        {
            m_ItemImageSprite.spriteName = "ui_shop_ticket7s";
            m_ItemNameLabel.text = string.Format(ErrorList.GetErrorText(225));

        }

        if (m_pLvBonusTable.m_isReceived == true)
        {
            m_GetImageSprite.gameObject.SetActive(true);
        }
        else
        {
            m_GetImageSprite.gameObject.SetActive(false);
        }

        // The player's level is derived from account experience.
        int iPlayerLevel = Main.st_CharacterManager.GetLevel((int)Main.st_UserData.m_UserInfo.exp);

        // Reachable levels show yellow and set m_isGettable; otherwise the label is grey and the
        // flag is left unchanged.
        if (iPlayerLevel >= m_pLvBonusTable.level)
        {
            m_pLvBonusTable.m_isGettable = true;
            m_LevelLabel.text = string.Format("[FFF200]Lv.{0}", m_pLvBonusTable.level);
        }
        else
        {
            m_LevelLabel.text = string.Format("[737373]Lv.{0}", m_pLvBonusTable.level);

        }

    }

	void ClickGetBtn()
	{
        // Received is checked before gettable, so a received reward always gets the received
        // notice.
        if (m_pLvBonusTable.m_isReceived == true)
        {
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(113));
            return;
        }

        if (m_pLvBonusTable.m_isGettable == false)
        {
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(114));
            return;
        }

        // The request is keyed by the reward's level.
        StartCoroutine(Main.st_LevelBonusWindow.REQ_GetLevelBonus(m_pLvBonusTable.level));

	}

	void Start()
	{
	}

	void Update()
	{
	}



}
