/*
 * Picks the current story quest by scanning Main.st_GameTableManager.m_SQT in array order and
 * shows its index, description and talk text in the player's language. If no row qualifies, all
 * three labels are blanked. The text is worked out once per OpenWindow, and InitGUI must run
 * first.
 */
using UnityEngine;

/// <summary>
/// The story quest the player is on: the first story quest row whose scene (stage) is not cleared
/// yet, with its description and talk.
/// </summary>
public class StoryQuestWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	UILabel m_TitleLabel;
	UILabel m_DescLabel;
	UILabel m_TalkLabel;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17400);
		NGUI_IDManager.SetButtonEvent(17401, gameObject, "CloseWindow");
		m_TitleLabel = NGUI_IDManager.FindInID<UILabel>(17402);
		m_DescLabel = NGUI_IDManager.FindInID<UILabel>(17403);
		m_TalkLabel = NGUI_IDManager.FindInID<UILabel>(17404);
	}

	public void OpenWindow()
	{
		UpdateWindow();

		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}

	void UpdateWindow()
	{
		StoryQuestTable cur = null;
		StoryQuestTable[] rows = Main.st_GameTableManager.m_SQT;
		for (int i = 0; i < rows.Length; i++)
		{
			if (rows[i] == null)
				continue;

			// The first match in array order wins, not the lowest SQ_SCENE. With 10 steps cleared,
			// a row with scene 11 qualifies and a row with scene 10 does not.
			if (rows[i].SQ_SCENE > Main.st_UserData.m_UserInfo.m_ClearStepNum)
			{
				cur = rows[i];
				break;
			}
		}

		if (cur == null)
		{
			m_TitleLabel.text = string.Empty;
			m_DescLabel.text = string.Empty;
			m_TalkLabel.text = string.Empty;
			return;
		}

		m_TitleLabel.text = string.Format("{0}", cur.INDEX);
		m_DescLabel.text = string.Format("{0}", cur.SQ_DESC);
		m_TalkLabel.text = string.Format("{0}", cur.SQ_TALK[Main.st_UserData.m_LanguageIdx]);
	}
}
