/// <summary>
/// Language picked in the language window; the value is UserData.m_LanguageIdx.
/// </summary>
public enum Language
{
	NONE = -1,
	KOR = 0,
	ENG = 1,
	JAP = 2
}
