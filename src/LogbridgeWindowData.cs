using UnityEngine;

//------------
public class LogbridgeWindowData
{
	/// <summary>
	/// Plain data holder.
	/// </summary>
	public int showCheck;
	public int m_DayReset;
	public int m_MonthReset;

	/// <summary>
	/// A log bridge run's end: 1 for a win, and how far the player and the opponent got.
	/// </summary>
	public int Result;
	public float myDistance;
	public float targetDistance;
}
