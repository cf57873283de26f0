/*
 * Shows one world map entry from a WorldMapTable row: a level and localized name label coloured by
 * level, plus lock and enterable markers chosen from the player's highest cleared stage. SetData
 * must run before the label fields are read, and a click hands this icon to the world map window
 * for focus.
 */
using UnityEngine;

public class MapIcon : MonoBehaviour
{
	public WorldMapTable m_pWMT;
	public UISprite m_BuildingSprite;
	public UILabel m_NameLabel;
	public UIButton m_EnterBtn;
	public UISprite m_EnterableDiffSprite;
	public GameObject m_CurFlagObj;

	public GameObject m_LockObj2;
	bool m_isHardWayDungeon = false;

	void Start()
	{
	}

	void Update()
	{
	}

	public void SetData(WorldMapTable pWMT)
	{
		m_pWMT = pWMT;

		UpdateWindow();
	}

	void UpdateWindow()
	{
		if( Main.st_Stage.m_isEliteNormalDungeon )
		{
			// Elite normal dungeons show the level raised by 300, while the colour below is still
			// based on the unraised level.
			m_NameLabel.text = string.Format("Lv.{0}\n{1}",m_pWMT.m_PowerLevel + 300, m_pWMT.m_StageName[Main.st_UserData.m_LanguageIdx]);
		}
		else
		{
			m_NameLabel.text = string.Format("Lv.{0}\n{1}",m_pWMT.m_PowerLevel, m_pWMT.m_StageName[Main.st_UserData.m_LanguageIdx]);
		}

		m_EnterableDiffSprite.gameObject.SetActive( false );

		m_NameLabel.color = CommonFuctions.GetLevelDiffEnemyLevelColor( m_pWMT.m_PowerLevel );

		// 이전 월드맵에 마지막 스테이지를 완료해야 다음 월드맵을 오픈한다.
		if( Main.st_UserData.m_UserInfo.m_MaxClearStage + 1 < m_pWMT.m_Map * 10 )
		{				
			m_EnterableDiffSprite.gameObject.SetActive( false );
			m_LockObj2.SetActive( true );
		}
		else if( (Main.st_UserData.m_UserInfo.m_MaxClearStage+1) / 10 == m_pWMT.m_Map )
		{
			m_LockObj2.SetActive( false );
		}
		else
		{
			m_EnterableDiffSprite.gameObject.SetActive( true );
			m_LockObj2.SetActive( false );
		}
	}

	void ClickBtn()
	{
		Main.st_WorldMapWindow.SetMapFocus( this );
	}
}
