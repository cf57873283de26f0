using UnityEngine;

/// <summary>
/// The private azit's result window. Nothing opens it (PrivateAzitInfoWindow reports the end by messages), so it holds nothing.
/// </summary>
public class PrivateAzitResultWindow : MonoBehaviour
{
}
