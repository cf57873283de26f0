using UnityEngine;

/// <summary>
/// The boss stage (the tenth) of a world map region's stage list, shown in the elite dungeon: its
/// name and recommended level. A click opens the deck window for it.
/// </summary>
public class StageListSlot_Boss : MonoBehaviour
{
	public StageStateTable m_pSST;
	public WorldMapTable m_pWMT;

	public UILabel m_NameLabel;
	public UILabel m_LevelLabel;
	public GameObject m_ClearObj;

	public void SetData(StageStateTable pSST, WorldMapTable pWMT)
	{
		m_pSST = pSST;
		m_pWMT = pWMT;

		m_NameLabel.text = Main.st_Stage.GetNormalStageName(m_pSST);
		m_LevelLabel.text = string.Format("Lv.{0}", m_pSST.m_fRecommendLevel);
		m_ClearObj.SetActive(m_pSST.Index <= Main.st_UserData.m_UserInfo.SelectStage);
	}

	void OnClick()
	{
		if (m_pSST == null)
			return;

		// The boss of an elite region: its own mode (ten plays a day, the reset, the drop card).
		Main.st_Stage.SetEliteDungeon(true);
		Main.st_DeckWindowManager.OpenWindow(m_pSST, Main.st_Stage.GetNormalStageName(m_pSST), StageType.Normal, 0);
	}
}
