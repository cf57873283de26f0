using UnityEngine;

/// <summary>
/// The widget id NGUI_IDManager finds a window's widgets by; -1 is none. The scene gives each
/// widget its id.
/// </summary>
public class NGUI_ID : MonoBehaviour
{
	public int m_ID = -1;
}
