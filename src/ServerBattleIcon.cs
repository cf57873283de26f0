/*
 * Fills one server battle icon from a ServerBattleTable row with clan name, clan level and the
 * server and clan that may enter, highlighting the latter in yellow when it is the player's clan.
 * The server label and status balloon are always cleared or hidden here. Clicks either focus this
 * icon on the server battle map window or ask that window for the same-server reward.
 */
using UnityEngine;

public class ServerBattleIcon : MonoBehaviour
{
	public ServerBattleTable m_pAZT;
	public UISprite m_BuildingSprite;
	public UILabel m_NameLabel;
	public UILabel m_OwnerClanNameLabel;
	public UILabel m_GuildLevelLabel;
	public UIButton m_EnterBtn;
	public UISprite m_AreaBG;

	public GameObject m_BallonTipRoot;
	public UILabel m_ClanStateLabel;
	public UILabel m_ServerLabel;

	public UIButton m_GetSameServerRubyRewardBtn;
	public UILabel m_GetSameServerRubyRewardLabel;

	void Start()
	{
	}

	void Update()
	{
	}

	public void SetData(ServerBattleTable pMPT)
	{
		m_pAZT = pMPT;

		UpdateWindow();
	}

	void UpdateWindow()
	{
		m_NameLabel.text = string.Format("{0}",m_pAZT.m_ClanName );
		m_GuildLevelLabel.text = string.Format("Lv.{0}",m_pAZT.m_ClanLevel );
		// An enterable server index of -1 leaves the owner label empty; otherwise it reads
		// "(server) clan".
		if( m_pAZT.m_EnterableServerIndex == -1 )
		{
			m_OwnerClanNameLabel.text = string.Empty;
		}
		else
		{
			m_OwnerClanNameLabel.text = string.Format("({0}) {1}",
			CommonFuctions.GetServerName( m_pAZT.m_EnterableServerIndex ),m_pAZT.m_EnterableClanName );
		}

		m_ServerLabel.text = string.Empty;
		// The colour check compares the clan name alone, so it runs even when the label was
		// emptied above.
		if( m_pAZT.m_EnterableClanName == Main.st_UserData.m_UserInfo.m_ClanName )
		{
			m_OwnerClanNameLabel.color = new Color32( 255, 255, 0, 255 );
		}
		else
		{
			m_OwnerClanNameLabel.color = new Color32( 255, 255, 255, 255 );
		}

		m_BallonTipRoot.SetActive(false);
	}

	void ClickBtn()
	{
		Main.st_ServerBattleMapWindow.SetMapFocus( this );
	}

	void ClickServerRewardBtn()
	{
		// While the battle state is 1 the reward request is refused with a message; any other
		// state passes this icon to the window.
		if( Main.st_ServerBattleMapWindow.m_AzitBattleState == 1 )
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage,"전투중에는 받으실 수 없습니다. 23시부터 수령 가능합니다.");
			return;
		}
		else
		{
			Main.st_ServerBattleMapWindow.ClickServerRewardBtn( this  );
		}
	}
}
