using UnityEngine;

/// <summary>
/// The PvP result window. Nothing opens it (PVPManager reports the end by messages), so it holds nothing.
/// </summary>
public class PvPResultWindow : MonoBehaviour
{
}
