using System.Collections.Generic;

/// <summary>
/// One wave of a monster group row: the monsters' CharTable indices. The loader marks the last
/// wave of the row; that is the boss wave, after which no more waves come.
/// </summary>
public class MGTLine
{
	public bool			isNullLine;
	public List<int>	MON_INDEX = new List<int>();

	public List<int> m_lMonsterTID { get { return MON_INDEX; } set { MON_INDEX = value; } }
	public List<int> m_listCharIndex { get { return MON_INDEX; } set { MON_INDEX = value; } }
	public bool m_bBoss { get { return isNullLine; } set { isNullLine = value; } }
}
