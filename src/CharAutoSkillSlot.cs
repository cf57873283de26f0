/*
 * Shows and edits one auto-use skill slot made of three toggles and a timing slider, and converts
 * their state to and from a comma-separated string. The click and change handlers only print the
 * current values.
 */
using UnityEngine;

// 자동으로 사용. 슬롯.
public class CharAutoSkillSlot : MonoBehaviour {

	public UISprite m_SkillIconSprite;
	public UISlider m_UseTimingSlider;
	public UIToggle[] m_AutoToggle = new UIToggle[3];

	// Use this for initialization
	void Start () {
		EventDelegate.Add(m_UseTimingSlider.onChange,OnValueChanged);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	

	public void SetStateString(string str)
	{
		// Expects at least four fields. For example, "1,0,1,0.5" turns on toggles 0 and 2 and sets
		// the slider to 0.5, and any value other than 1 turns a toggle off.
		string[ ] data_separ = str.Split(',');

		for (int i=0  ;  i<3  ;  i++)
		{
			if (int.Parse(data_separ[i])==1){
				m_AutoToggle[i].value = true;
			}else{
				m_AutoToggle[i].value = false;
			}
		}
		
		m_UseTimingSlider.value = float.Parse(data_separ[3]);
	}

	public string GetCurStateString()
	{
		string str = string.Empty;
		for (int i=0  ;  i<m_AutoToggle.Length  ;  i++)
		{
			if (m_AutoToggle[i].value==true){
				str += "1,";
			}else{
				str += "0,";
			}
		}
		str += m_UseTimingSlider.value.ToString();
		
		return str;
	}
	

	public void ClickNorCheck()
	{
		print(m_AutoToggle[0].value);
	}

	public void ClickRaidCheck()
	{
		print(m_AutoToggle[1].value);
	}

	public void ClickPVPCheck()
	{
		print(m_AutoToggle[2].value);
	}

	public void OnValueChanged()
	{
		print(m_UseTimingSlider.value);
	}

}
