/// <summary>
/// Holds boss hit points and attack, plus two result fields; m_SpeListIndex starts at -1.
/// </summary>
public class DefenseTowerBossData
{
	public int bossHp;

	public int bossAttack;

	/// <summary>
	/// A raid's end: the jewels won, and the special weapon won (-1 for none).
	/// </summary>
	public int m_GetJewel;
	public int m_SpeListIndex = -1;
}
