using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's message texts, by number, in each language. The sheet is a '|'-separated text asset with
/// a header row: INDEX|KOR|ENG|JAP (column order = UserData.m_LanguageIdx 0, 1, 2). A "\n" in a text
/// stands for a line break.
/// </summary>
public static class ErrorList
{
	const string DEFAULT_FILE = "GameTable/ErrorList";

	static Dictionary<int, string[]> m_Texts = null;

	public static void Load_ErrorListFile( string FileName )
	{
		Dictionary<int, string[]> texts = new Dictionary<int, string[]>();

		TextAsset Sheet = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		if( Sheet != null )
		{
			string[] rows = Sheet.text.Replace("\r\n", "\n").Split('\n');

			// Row 0 is the header.
			for( int i = 1; i < rows.Length; ++i )
			{
				string[] cells = rows[i].Split('|');
				if( cells.Length < 2 || cells[0].Length < 1 )
					continue;

				int index;
				if( !int.TryParse( cells[0], out index ) )
					continue;

				string[] langTexts = new string[cells.Length - 1];
				for( int k = 1; k < cells.Length; ++k )
				{
					langTexts[k - 1] = cells[k].Replace("\\n", "\n");
				}
				texts[index] = langTexts;
			}
		}

		m_Texts = texts;
	}

	/// <summary>
	/// The text of message number iIndex in the user's language; the English text when that language
	/// has none, and "Error N" for a number the sheet lacks.
	/// </summary>
	public static string GetErrorText( int iIndex )
	{
		if( m_Texts == null )
			Load_ErrorListFile( DEFAULT_FILE );

		string[] langTexts;
		if( !m_Texts.TryGetValue( iIndex, out langTexts ) )
			return string.Format( "Error {0}", iIndex );

		int lang = Main.st_UserData != null ? Main.st_UserData.m_LanguageIdx : 0;
		if( lang < 0 || lang >= langTexts.Length )
			lang = 0;

		if( langTexts[lang].Length > 0 )
			return langTexts[lang];

		// Column 1 is English.
		if( langTexts.Length > 1 && langTexts[1].Length > 0 )
			return langTexts[1];

		return langTexts[0];
	}
}
