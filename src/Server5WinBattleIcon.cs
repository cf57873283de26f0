/*
 * Fills one icon of the five-server battle map from a Server5WinBattleTable row: server name,
 * owning clan name, building sprite and map number. An enterable server index of -1 clears both
 * names and uses the empty sprite. The owner name is yellow when it matches the player's clan, and
 * the status balloon follows the same rules as the private hideout icon but is keyed on the map
 * number. Clicking passes this icon to the five-server map window.
 */
using UnityEngine;

public class Server5WinBattleIcon : MonoBehaviour
{
	public Server5WinBattleTable m_pAZT;
	public UISprite m_BuildingSprite;
	public UILabel m_OwnerNameLabel;
	public UIButton m_EnterBtn;
	public UISprite m_AreaBG;

	public GameObject m_BallonTipRoot;
	public UILabel m_MapNumLabel;
	public UILabel m_ServerNameLabel;
	public UILabel m_ClanStateLabel;

	void Start()
	{
	}

	void Update()
	{
	}

	public void SetData(Server5WinBattleTable pMPT)
	{
		m_pAZT = pMPT;

		UpdateWindow();
	}

	void UpdateWindow()
	{

		if( m_pAZT.m_EnterableServerIndex == -1 )
		{
			m_ServerNameLabel.text = string.Empty;
			m_OwnerNameLabel.text = string.Empty;
			// -1 is the only value that takes the empty sprite; every other index is used as is.
			m_BuildingSprite.spriteName = string.Format("serverempty" );
		}
		else
		{
			m_ServerNameLabel.text = string.Format("({0})",CommonFuctions.GetServerName( m_pAZT.m_EnterableServerIndex ));
			m_OwnerNameLabel.text = string.Format("{0}",m_pAZT.m_EnterableClanName );
			// The sprite name is built from the server index, so index 3 selects "server3".
			m_BuildingSprite.spriteName = string.Format("server{0}",m_pAZT.m_EnterableServerIndex );
		}

		// This runs in both branches, so with index -1 the cleared label still gets its colour
		// set.
		if( m_pAZT.m_EnterableClanName == Main.st_UserData.m_UserInfo.m_ClanName )
		{
			m_OwnerNameLabel.color = new Color32( 255, 255, 0, 255 );
		}
		else
		{
			m_OwnerNameLabel.color = new Color32( 255, 255, 255, 255 );
		}

		m_BallonTipRoot.SetActive(false);
		m_MapNumLabel.text = string.Format("{0}",m_pAZT.m_MapNumber );
		// The balloon is considered only when the window's battle index equals the clan's
		// five-server index and this icon's map number is the clan's current one.
		if( Main.st_Server5WinBattleMapWindow.m_AzitBattleUniqueIndex == Main.st_UserData.m_MyClanData.m_Server5WinUniqueIndex )
		{
			// 등록된 클랜은 전투중에 표시해준다.
			if( m_pAZT.m_MapNumber == Main.st_UserData.m_MyClanData.m_CurServer5WinMapNum )
			{
				m_BallonTipRoot.SetActive(true);

				if( Main.st_Server5WinBattleMapWindow.m_AzitBattleState == 0 )
				{
					m_ClanStateLabel.text = "등록됨";
				}

				// At state 1 the text is set only when m_BattleClanUniqueIndex is -1; any other
				// value hides the balloon.
				if( Main.st_Server5WinBattleMapWindow.m_AzitBattleState == 1 )
				{
					// 전투중
					if( m_pAZT.m_BattleClanUniqueIndex == -1 )
					{
						m_ClanStateLabel.text = "전투중";
					}
					else
					{
						m_BallonTipRoot.SetActive(false);
					}
				}
			}
		}
	}

	void ClickBtn()
	{
		Main.st_Server5WinBattleMapWindow.SetMapFocus( this );
	}
}
