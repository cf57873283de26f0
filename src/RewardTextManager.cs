using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The short lines shown over the screen after an action (rewards, failures, plain messages).
/// Each line stays for m_ShowTime seconds; the newest lines are shown on one label, oldest first.
/// </summary>
public class RewardTextManager : MonoBehaviour
{
	private const int MAX_LINE = 5;

	private UILabel m_RewardTextLabel;

	private List<string> m_RewardTexts = new List<string>();
	private List<float> m_LeftTimes = new List<float>();

	public float m_ShowTime = 3f;

	public void InitGUI()
	{
		m_RewardTextLabel = NGUI_IDManager.FindInID<UILabel>(16500);
		m_RewardTextLabel.text = string.Empty;
	}

	public void AddRewardText(string text)
	{
		m_RewardTexts.Add(text);
		m_LeftTimes.Add(m_ShowTime);

		// Only the last MAX_LINE lines are kept; an older one makes room for the new one.
		if (m_RewardTexts.Count > MAX_LINE)
		{
			m_RewardTexts.RemoveAt(0);
			m_LeftTimes.RemoveAt(0);
		}

		UpdateLabel();
	}

	void Update()
	{
		if (m_RewardTexts.Count == 0)
		{
			return;
		}

		bool removed = false;
		for (int i = m_LeftTimes.Count - 1; i >= 0; i--)
		{
			m_LeftTimes[i] -= Time.deltaTime;
			if (m_LeftTimes[i] <= 0f)
			{
				m_LeftTimes.RemoveAt(i);
				m_RewardTexts.RemoveAt(i);
				removed = true;
			}
		}

		if (removed)
		{
			UpdateLabel();
		}
	}

	private void UpdateLabel()
	{
		m_RewardTextLabel.text = string.Join("\n", m_RewardTexts.ToArray());
	}
}
