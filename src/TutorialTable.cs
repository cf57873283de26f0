using System.Collections.Generic;

/// <summary>
/// Tutorial row (TTT sheet): the texts of the current language.
/// </summary>
public class TutorialTable
{
	public int INDEX;
	public List<string> CONTENTS = new List<string>();
}
