using UnityEngine;

/// <summary>
/// One digit of a password: each click turns it to the next number, 9 back to 0.
/// </summary>
public class PasswardChestPlayingbtn : MonoBehaviour
{
	/// <summary>
	/// The number it shows.
	/// </summary>
	public int m_CurNum = 0;

	public UILabel m_NumLabel;

	/// <summary>
	/// A digit the player tried and its hint mark: the button keeps the digit.
	/// </summary>
	public void SetLastState(int num, int mark)
	{
		m_CurNum = num;
		m_NumLabel.text = m_CurNum.ToString();
	}

	void OnClick()
	{
		m_CurNum = (m_CurNum + 1) % 10;
		m_NumLabel.text = m_CurNum.ToString();
	}
}
