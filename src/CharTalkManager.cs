using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the character talk rows (CTT sheet); GameTableManager.Load_CTT_CSVFile appends every row
/// it loads.
/// </summary>
public class CharTalkManager : MonoBehaviour
{
	public List<CharTalkTable> m_pCTT = new List<CharTalkTable>();
}
