using UnityEngine;

/// <summary>
/// Hands a text to the device's share sheet. This build has no share sheet, so the text goes to
/// the log, where the player's client reports it.
/// </summary>
public class ShareBunch
{
	private static ShareBunch s_Instance;

	public static ShareBunch GetInstance()
	{
		if (s_Instance == null)
			s_Instance = new ShareBunch();
		return s_Instance;
	}

	public void ShareText(string text)
	{
		Debug.Log(string.Format("Share: {0}", text));
	}
}
