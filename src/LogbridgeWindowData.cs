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
}
