using UnityEngine;

/// <summary>
/// One stage of a world map region's stage list: its name and recommended level, locked until the
/// stage before it is cleared, and marked when cleared. A click opens the deck window for it.
/// </summary>
public class StageListSlot : MonoBehaviour
{
	public StageStateTable m_pSST;
	public WorldMapTable m_pWMT;

	public UILabel m_NameLabel;
	public UILabel m_LevelLabel;
	public GameObject m_LockObj;
	public GameObject m_ClearObj;

	public void SetData(StageStateTable pSST, WorldMapTable pWMT)
	{
		m_pSST = pSST;
		m_pWMT = pWMT;

		m_NameLabel.text = Main.st_Stage.GetNormalStageName(m_pSST);
		m_LevelLabel.text = string.Format("Lv.{0}", m_pSST.m_fRecommendLevel);

		m_LockObj.SetActive(isLocked());
		m_ClearObj.SetActive(m_pSST.Index <= Main.st_UserData.m_UserInfo.SelectStage);
	}

	bool isLocked()
	{
		return m_pSST.Index > Main.st_UserData.m_UserInfo.SelectStage + 1;
	}

	void OnClick()
	{
		if (m_pSST == null || isLocked())
			return;

		Main.st_Stage.SetEliteDungeon(false);
		Main.st_DeckWindowManager.OpenWindow(m_pSST, Main.st_Stage.GetNormalStageName(m_pSST), StageType.Normal, 0);
	}
}
