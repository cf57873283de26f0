/*
 * Shows one achievement row. SetData stores the table entry, then UpdateWindow derives the labels,
 * the gauge, the reward button state and a numeric GameObject name from it, and adds any claimable
 * count to the list window's notice counter. Clicks on the button are passed back to that window.
 */
using UnityEngine;

public class AchievementListSlot : MonoBehaviour {

	public bool m_isUse = false;

	public AchievementTable m_pACV;
	public UILabel m_AchievementNameLabel;
	public UISlider m_CurProgressGauge;
	public UILabel m_ProgressTextLabel;
	public UILabel m_AchievementExpLabel;
	public UILabel m_RewardRubyCntLabel;
	public UIButton m_RewardBtn;
	public UILabel m_RewardBtnLabel;



	private void ClickRewardBtn()
	{
		Main.st_AchievementListWindow.ClickRewardBtn(this);
	}

	// Use this for initialization
	void Start () {
	
		}

	// Update is called once per frame
	void Update () {
	
		}

	public void SetData(AchievementTable pACVTable)
	{
		m_pACV = pACVTable;

		UpdateWindow();
	}

	public void UpdateWindow()
	{
		m_AchievementNameLabel.text = string.Format("{0}. {1}", m_pACV.iQuestDegree, m_pACV.szQuestName[Main.st_UserData.m_LanguageIdx]);
		// The gauge shows progress within the current step only: iCurExp 250 with iMaxExp 100
		// gives 250 % 100 = 50, so the gauge is 0.5 and the text is "50/100".
		m_CurProgressGauge.value = (float)((int)m_pACV.iCurExp % m_pACV.iMaxExp)/(float)m_pACV.iMaxExp;
		m_ProgressTextLabel.text = string.Format("{0}/{1}", ((int)m_pACV.iCurExp % m_pACV.iMaxExp), m_pACV.iMaxExp);
		m_AchievementExpLabel.text = string.Format("{0:N0}", m_pACV.iCurExp);
		m_RewardRubyCntLabel.text = string.Format("{0:N0}", m_pACV.iQuestReward);

		// Number of claimable steps, for example iCurExp 250, iCurReward 1 and iMaxExp 100 give
		// (250 - 100) / 100 = 1.
		int iLevel = ((int)m_pACV.iCurExp - m_pACV.iCurReward*m_pACV.iMaxExp)/m_pACV.iMaxExp;

		int zeroCount = iLevel;
		if(zeroCount < 0)
			zeroCount = 0;

		// The name is an inverted score, so rows with a higher score get smaller names. For
		// example, count 1, gauge 0.5 and degree 3 give 9999999 - 1053 = "9998946".
		int sortingNumber = 9999999 - (zeroCount*1000 + (int)(m_CurProgressGauge.value*100f) + m_pACV.iQuestDegree);
		gameObject.name = string.Format("{0:0000000}", sortingNumber);

		if(iLevel >= 1)
		{
			Main.st_AchievementListWindow.m_NoticeCnt += iLevel;

			m_RewardBtnLabel.text = string.Format(ErrorList.GetErrorText(210), iLevel);
			m_RewardBtn.isEnabled = true;
		}
		else
		{
			m_RewardBtnLabel.text = string.Format(ErrorList.GetErrorText(211));
			m_RewardBtn.isEnabled = false;
		}

		CommonFuctions.ActiveSubBtnState(m_RewardBtn);
	}

	public bool is_Visible { get { return m_isUse; } set { m_isUse = value; } }
}
