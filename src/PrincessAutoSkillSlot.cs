/*
 * Keeps one skill's auto-use settings, three toggles and a timing slider, and converts them to and
 * from a comma-separated string; the click and slider handlers only print values.
 */
using UnityEngine;

public class PrincessAutoSkillSlot : MonoBehaviour {
	public UISprite m_SkillIconSprite;
	public UISlider m_UseTimingSlider;
	public UIToggle[] m_AutoToggle = new UIToggle[3];

	void Start () {
		EventDelegate.Add(m_UseTimingSlider.onChange, OnValueChanged);
	}

	void Update () {
	
	}

	/// <summary>
	/// Needs at least four tokens: the first three set the toggles (only 1 checks one) and the
	/// fourth sets the slider, e.g. "1,0,1,0.5"; fewer or non-numeric tokens throw.
	/// </summary>
	public void SetStateString(string state)
	{
		string[] sToken = state.Split(',');

		for (int i = 0; i < 3; i++) {
			if(int.Parse(sToken[i]) == 1)
			{
				m_AutoToggle[i].isChecked = true;
			}
			else
			{
				m_AutoToggle[i].isChecked = false;
			}
		}

		m_UseTimingSlider.sliderValue = float.Parse(sToken[3]);
	}

	/// <summary>
	/// Gives the layout SetStateString reads back: a 1 or 0 per toggle, then the slider value.
	/// </summary>
	public string GetCurStateString()
	{
		string sState = string.Empty;
		
		for(int i=0; i<m_AutoToggle.Length; ++i)
		{
			if(m_AutoToggle[i].isChecked)
				sState += "1" + ",";
			else
				sState += "0" + ",";
		}

		sState += m_UseTimingSlider.sliderValue.ToString();
		
		return sState;
	}

	public void ClickNorCheck()
	{
		print(m_AutoToggle[0].isChecked);
	}

	public void ClickRaidCheck()
	{
		print(m_AutoToggle[1].isChecked);
	}

	public void ClickPVPCheck()
	{
		print(m_AutoToggle[2].isChecked);
	}

	public void OnValueChanged()
	{
		print(m_UseTimingSlider.sliderValue);
	}
}
