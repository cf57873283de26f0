using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Small helpers shared by many windows: word filters for player text, server names, server times,
/// rune names, level colours, button sub-states and analytics labels.
/// </summary>
public static class CommonFuctions
{
	// Field and record separators of the server protocol; player text must not carry them.
	static readonly char[] s_ProtocolChars = { '&', '`' };

	static readonly string[] s_BadWords =
	{
		"fuck", "shit", "bitch", "asshole", "bastard", "cunt",
		"시발", "씨발", "개새끼", "병신", "좆",
		"死ね", "くそ",
	};

	/// <summary>
	/// True when chat, notices or clan names contain a filtered word or a protocol separator.
	/// </summary>
	public static bool isContainBadMent( string text )
	{
		if( string.IsNullOrEmpty( text ) )
			return false;

		if( text.IndexOfAny( s_ProtocolChars ) >= 0 )
			return true;

		// Spaces between letters do not hide a word.
		string plain = text.Replace( " ", string.Empty ).ToLowerInvariant();
		for( int i = 0; i < s_BadWords.Length; ++i )
		{
			if( plain.Contains( s_BadWords[i] ) )
				return true;
		}

		return false;
	}

	/// <summary>
	/// The nickname check: also refuses an empty or blank name.
	/// </summary>
	public static bool isContainBadMentID( string text )
	{
		if( text == null || text.Trim().Length == 0 )
			return true;

		return isContainBadMent( text );
	}

	/// <summary>
	/// Display name of a game server; the login window's servers 0..4 are servers 1..5.
	/// </summary>
	public static string GetServerName( int serverIndex )
	{
		if( serverIndex < 0 )
			return string.Empty;

		return ( serverIndex + 1 ).ToString();
	}

	/// <summary>
	/// A server date-time "yyyy-MM-dd HH:mm:ss" (UTC) as unix seconds, like Main.m_CurrentServerTime.
	/// An empty or unreadable string gives 0.
	/// </summary>
	public static int strToTime( string strTime )
	{
		DateTime time;
		if( !DateTime.TryParseExact( strTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
			DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time ) )
			return 0;

		return (int)( time - new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ) ).TotalSeconds;
	}

	/// <summary>
	/// The rune's name in the user's language, with its enchant level in front once enchanted
	/// ("+3 Name").
	/// </summary>
	public static string GetRuneFullName( RuneTable rune )
	{
		if( rune == null )
			return string.Empty;

		string name = rune.szName[Main.st_UserData.m_LanguageIdx];
		if( rune.iEnchant > 0 )
			return string.Format( "+{0} {1}", rune.iEnchant, name );

		return name;
	}

	/// <summary>
	/// Colour of an enemy's level against the average level of the player's heroes: red well above,
	/// orange above, white about even, green below.
	/// </summary>
	public static Color GetLevelDiffEnemyLevelColor( int enemyLevel )
	{
		int diff = enemyLevel - Main.st_CharacterManager.GetCharAverageLevel();

		if( diff >= 5 )
			return new Color( 1f, 0f, 0f );
		if( diff >= 1 )
			return new Color( 1f, 0.6f, 0f );
		if( diff > -5 )
			return Color.white;

		return Color.green;
	}

	/// <summary>
	/// Shows a button's enabled state on the buttons inside it (a label or icon button on the main one).
	/// Call it after setting btn.isEnabled.
	/// </summary>
	public static void ActiveSubBtnState( UIButton btn )
	{
		if( btn == null )
			return;

		UIButton[] subButtons = btn.GetComponentsInChildren<UIButton>( true );
		for( int i = 0; i < subButtons.Length; ++i )
		{
			if( subButtons[i] != btn )
				subButtons[i].isEnabled = btn.isEnabled;
		}
	}

	/// <summary>
	/// Analytics label of the player's average hero level, in steps of 10 ("AverageLevel = 30").
	/// </summary>
	public static string AnalyticsMyCharAverageALevelString()
	{
		return "AverageLevel = " + AnalyticsNearValue( Main.st_CharacterManager.GetCharAverageLevel(), 10 );
	}

	/// <summary>
	/// value rounded to the nearest multiple of step, so analytics values fall into a few groups
	/// (e.g. 23456 with step 10000 gives 20000).
	/// </summary>
	public static long AnalyticsNearValue( long value, long step )
	{
		if( step <= 0 )
			return value;

		return ( ( value + step / 2 ) / step ) * step;
	}
}
