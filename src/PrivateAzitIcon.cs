/*
 * Fills one private hideout icon from a PrivateAzitTable row: clan name, level and the clan
 * allowed to enter, highlighting that name in yellow when it is the player's own clan. A status
 * balloon is hidden on every refresh and shown only when the map window's battle index equals the
 * player's clan index and this icon's hideout is the clan's current one. Clicking passes this icon
 * to the map window for focus.
 */
using UnityEngine;

public class PrivateAzitIcon : MonoBehaviour
{
	public PrivateAzitTable m_pPAZ;
	public UISprite m_BuildingSprite;
	public UILabel m_NameLabel;
	public UILabel m_OwnerClanNameLabel;
	public UILabel m_GuildLevelLabel;
	public UIButton m_EnterBtn;
	public UISprite m_AreaBG;

	public GameObject m_BallonTipRoot;
	public UILabel m_ClanStateLabel;

	void Start()
	{
	}

	void Update()
	{
	}

	public void SetData(PrivateAzitTable pMPT)
	{
		m_pPAZ = pMPT;

		UpdateWindow();
	}

	void UpdateWindow()
	{
		m_NameLabel.text = string.Format("{0}",m_pPAZ.m_ClanName);
		m_GuildLevelLabel.text = string.Format( "Lv.{0}",m_pPAZ.m_ClanLevel );
		m_OwnerClanNameLabel.text = string.Format( "{0}",m_pPAZ.m_EnterableClanName );

		if( m_pPAZ.m_EnterableClanName == Main.st_UserData.m_UserInfo.m_ClanName )
		{
			m_OwnerClanNameLabel.color = new Color32( 255, 255, 0, 255 );
		}
		else
		{
			m_OwnerClanNameLabel.color = new Color32( 255, 255, 255, 255 );
		}

		// Hidden by default so a refresh clears the balloon left by an earlier state.
		m_BallonTipRoot.SetActive(false);

		if( Main.st_PrivateAzitMapWindow.m_AzitBattleUniqueIndex == Main.st_UserData.m_MyClanData.m_UniqueIndex )
		{
			// 등록된 클랜은 전투중에 표시해준다.
			if( m_pPAZ.m_AzitUniqueIndex == Main.st_UserData.m_MyClanData.m_CurGuildAzitNum )
			{
				m_BallonTipRoot.SetActive(true);

				// A state of 0 sets the registered text; a state other than 0 or 1 leaves the
				// balloon visible with whatever text it already had.
				if( Main.st_PrivateAzitMapWindow.m_AzitBattleState == 0 )
				{
					m_ClanStateLabel.text = "등록됨";
				}

				if( Main.st_PrivateAzitMapWindow.m_AzitBattleState == 1 )
				{
					// 전투중
					if( m_pPAZ.m_BattleClanUniqueIndex == -1 )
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
		Main.st_PrivateAzitMapWindow.SetMapFocus( this );
	}
}
