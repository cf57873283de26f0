/*
 * One toggle row of the options window. SetIntValue writes a 1/0 value into both m_isEnable and
 * the toggle, and GetIntValue reads the toggle back as "1" or "0". On the Google login row, a
 * click also signs in to or out of Google Play Games.
 */
using GooglePlayGames;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class OptionLine : MonoBehaviour
{
	public OptionTypeIndex m_OptionTypeIndex;
	public UILabel m_Text;
	public UIToggle m_OnOffToggle;
	public UISlider m_UseTimingSlider;
	public bool m_isEnable;

	private void Start()
	{
		EventDelegate.Add(this.m_UseTimingSlider.onChange, new EventDelegate.Callback(this.OnValueChanged));
	}

	private void Update()
	{
	}

	public void ClickCheck()
	{
		if (this.m_OnOffToggle.value)
		{
			this.SetIntValue(1);
			// Authentication starts only if not already signed in, and the callback ignores the
			// outcome.
			if (this.m_OptionTypeIndex == OptionTypeIndex.GoogleLogin && !PlayGamesPlatform.Instance.IsAuthenticated())
			{
				Social.localUser.Authenticate(delegate(bool success)
				{
				});
				return;
			}
		}
		else
		{
			this.SetIntValue(0);
			// Signs out only when a session exists.
			if (this.m_OptionTypeIndex == OptionTypeIndex.GoogleLogin && PlayGamesPlatform.Instance.IsAuthenticated())
			{
				PlayGamesPlatform.Instance.SignOut();
			}
		}
	}

	public void OnValueChanged()
	{
		MonoBehaviour.print(this.m_UseTimingSlider.value);
	}

	public void SetIntValue(int value)
	{
		// Any value other than 1 counts as off.
		if (value == 1)
		{
			this.m_isEnable = true;
			this.m_OnOffToggle.value = true;
			return;
		}
		this.m_isEnable = false;
		this.m_OnOffToggle.value = false;
	}

	public string GetIntValue()
	{
		if (this.m_OnOffToggle.value)
		{
			return "1";
		}
		return "0";
	}
}
