/// <summary>
/// Hands a text to the device's share sheet. This build has no share sheet: the text goes to
/// onShare, which the start shows to the player.
/// </summary>
public class ShareBunch
{
	private static ShareBunch s_Instance;

	/// <summary>What stands for the share sheet; null shares nothing.</summary>
	public static System.Action<string> onShare;

	public static ShareBunch GetInstance()
	{
		if (s_Instance == null)
			s_Instance = new ShareBunch();
		return s_Instance;
	}

	public void ShareText(string text)
	{
		if (onShare != null)
			onShare(text);
	}
}
