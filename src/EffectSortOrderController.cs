using UnityEngine;

/// <summary>
/// Marks an effect inside a window panel (NGUI_MyPanelManager gathers them); it holds nothing.
/// </summary>
public class EffectSortOrderController : MonoBehaviour
{
}
