using UnityEngine;

/// <summary>
/// The rest of the table manager: the colour cells of the SKT sheet and the boss multipliers that
/// CharStateValue reads for the Azit-type and day dungeon stages.
/// </summary>
public partial class GameTableManager
{
	// Attack multiple of an Azit-type boss (its HP comes from the server), like a normal stage boss.
	public float AzitBossAttackMultiple = 8f;

	// Day dungeon boss multiples: the ones the server's startdaydungeon answer gave (UserData).
	public float DayDungeonAttackMultiple { get { return Main.st_UserData.bossDmg; } }
	public float DayDungeonHPMultiple { get { return Main.st_UserData.bossHp; } }

	/// <summary>
	/// Reads a colour cell "r,g,b,a" with 0-255 parts. Alpha may be left out and is then 255; an
	/// empty cell gives a clear colour (alpha 0), which skills use for "no skill text".
	/// </summary>
	public void		DotSplitColor( ref Color outColor, string inStr )
	{
		if( inStr == string.Empty )
		{
			outColor = new Color( 0f, 0f, 0f, 0f );
			
			return;
		}
		
		string[] Splits1 = inStr.Split( ',' );
		
		float a = 255f;
		if( Splits1.Length > 3 )
			a = float.Parse( Splits1[3] );
		
		outColor = new Color( float.Parse( Splits1[0] ) / 255f, float.Parse( Splits1[1] ) / 255f, float.Parse( Splits1[2] ) / 255f, a / 255f );
	}
}
