using UnityEngine;

/// <summary>
/// Sound requests of the game. There is no sound device, so nothing is heard: the manager keeps
/// the last sound asked for and whether background music is on.
/// </summary>
public class SFXManager : MonoBehaviour
{
	public bool m_isBGMOn = true;

	public string m_LastSoundName = string.Empty;
	public bool m_LastSoundLoop;
	public float m_LastSoundVolume = 1f;

	public void PlaySound(string soundName, bool loop, float volume = 1f)
	{
		m_LastSoundName = soundName;
		m_LastSoundLoop = loop;
		m_LastSoundVolume = volume;
	}

	/// <summary>
	/// Turns background music on or off: the BGM option when the option window closes, and off
	/// while a result screen plays its jingle.
	/// </summary>
	public void ActiveBGM(bool isOn)
	{
		m_isBGMOn = isOn;
	}
}
