/// <summary>
/// Shared settings read by the lobby and crafting slots.
/// </summary>
public static class DataManager
{
	/// <summary>
	/// The user's language index (0 Korean, 1 English, 2 Japanese), used to pick a table's name column.
	/// </summary>
	public static int m_SelectedLanguage { get { return Main.st_UserData.m_LanguageIdx; } }
}
