/*
 * Shows one mailbox entry. SetData stores a MailBoxData, and UpdateWindow picks the mail icon,
 * message text and reward icon from its subtype, then fills sender, date and reward count. Message
 * texts come from ErrorList by number, and the raid, ticket and chest ones are formatted with
 * m_Param. ClickGetRewardBtn sends a plain Mail entry to the message window and every other
 * subtype to the mailbox window's reward claim.
 */
using UnityEngine;

public class MailBoxListSlot : MonoBehaviour{
    public bool bAC;
    public UISprite m_MailTypeSprite;
    public UILabel m_SenderLabel;
    public UILabel m_MessageLabel;
    public UILabel m_SendTimeLabel;
    public UISprite m_RewardTypeSprite;
    public UILabel m_RewardCntLabel;
	//
	MailBoxData	m_Data;
    #region UNITY
    void Start()
    {

    }

    void Update()
    {

    }
	#endregion
	
	public void ClickGetRewardBtn()
	{
        // Subtype Mail opens the message for reading; anything else goes to the mailbox window's
        // reward claim.
        if (m_Data.m_SubType != "Mail")
        {
            Main.st_MailBoxWindow.ClickGetRewardBtn(m_Data);
        }
        else
        {
            Main.st_MailMessageWindow.OpenWindow(m_Data);
        }
	}
	
	void UpdateWindow()
	{
		// Each case sets the mail icon, message and reward icon together. An unlisted subtype
		// matches no case and leaves those three at whatever the slot showed before.
		switch(m_Data.m_SubType)
		{
            case "RaidReward":
			{
                m_MailTypeSprite.spriteName = "ui_mail_icon5";
				// The localized text is formatted with m_Param as its single argument.
				m_MessageLabel.text = string.Format(ErrorList.GetErrorText( 226 ), m_Data.m_Param);
                m_RewardTypeSprite.spriteName = "loby_icon_medal";
			}break;
			case "RaidLastHitReward":
			{
                m_MailTypeSprite.spriteName = "ui_mail_icon5";
				m_MessageLabel.text = string.Format(ErrorList.GetErrorText( 227 ), m_Data.m_Param);
                m_RewardTypeSprite.spriteName = "loby_icon_medal";
			}break;
            case "DayRaidTicket":
			{
                m_MailTypeSprite.spriteName = "ui_mail_icon1";
				m_MessageLabel.text = string.Format(ErrorList.GetErrorText( 228 ), m_Data.m_Param);
                m_RewardTypeSprite.spriteName = "loby_icon_ruby";
			}break;
			//
			case "PasswordChestReward":
			{
                m_MailTypeSprite.spriteName = "ui_mail_icon2";
				m_MessageLabel.text = string.Format(ErrorList.GetErrorText( 229 ), m_Data.m_Param);
                m_RewardTypeSprite.spriteName = "loby_icon_coin";
			}break;
			case "LosePvP":
			{
                m_MailTypeSprite.spriteName = "ui_mail_icon3";
				m_MessageLabel.text = string.Format(ErrorList.GetErrorText( 230 ));
                m_RewardTypeSprite.spriteName = "loby_icon_coin";
            }
            break;
			case "WinPvP":
			{
                m_MailTypeSprite.spriteName = "ui_mail_icon4";
				m_MessageLabel.text = string.Format(ErrorList.GetErrorText( 231 ));
                m_RewardTypeSprite.spriteName = "loby_icon_coin";
			}break;
			case "AzitReward":
			{
                m_MailTypeSprite.spriteName = "ui_mail_icon5";
                m_MessageLabel.text = string.Format(ErrorList.GetErrorText( 232 ));
                m_RewardTypeSprite.spriteName = "loby_icon_coin";
            }break;
			case "AdsReward":
			{
                m_MailTypeSprite.spriteName = "ui_mail_icon1";
                m_MessageLabel.text = string.Format(ErrorList.GetErrorText( 233 ));
                m_RewardTypeSprite.spriteName = "loby_icon_ruby";
            }break;
			case "RecomFriend":
			{
                m_MailTypeSprite.spriteName = "ui_mail_icon1";
                m_MessageLabel.text = string.Format(ErrorList.GetErrorText( 234 ));
                m_RewardTypeSprite.spriteName = "loby_icon_ruby";
            }break;
			case "InfinityDungeonReward":
			{
                m_MailTypeSprite.spriteName = "ui_mail_icon1";
				m_MessageLabel.text = string.Format(ErrorList.GetErrorText( 235 ));
                m_RewardTypeSprite.spriteName = "loby_icon_ruby";
			}break;
			case "TestTowerReward":
			{
                m_MailTypeSprite.spriteName = "ui_mail_icon1";
				m_MessageLabel.text = string.Format(ErrorList.GetErrorText( 324 ));
                m_RewardTypeSprite.spriteName = "loby_icon_ruby";
			}break;
            case "Mail":
			{
                m_MailTypeSprite.spriteName = "ui_mail_icon1";
				m_MessageLabel.text = string.Format(ErrorList.GetErrorText( 236 ));
                m_RewardTypeSprite.spriteName = "loby_icon_ruby";
            }break;
		}

        // Resizes both sprites to the native size of the sprite just assigned.
        m_RewardTypeSprite.MakePixelPerfect();
        m_MailTypeSprite.MakePixelPerfect();

        // The sender name Admin is shown as localized text 237 instead of the raw nickname; the
        // match is exact and case-sensitive.
        if (m_Data.m_SenderNIckName == "Admin")
		{
			m_SenderLabel.text = string.Format("{0}", ErrorList.GetErrorText( 237 ));
		}
		else
		{
			m_SenderLabel.text = string.Format("{0}", m_Data.m_SenderNIckName);
		}

		m_SendTimeLabel.text = string.Format("{0}", m_Data.m_Date);
		// N0 adds group separators and no decimals, e.g. 12500 shows as 12,500 under an English
		// culture.
		m_RewardCntLabel.text = string.Format("{0:N0}", m_Data.m_PrizeCnt);
	}
	
	public void SetData(MailBoxData Data)
	{
		m_Data = Data;
		UpdateWindow();
	}

    /// <summary>
    /// Property access to bAC.
    /// </summary>
    public bool m_isActive { get { return bAC; } set { bAC = value; } }
}
