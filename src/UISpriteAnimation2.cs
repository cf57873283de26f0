using UnityEngine;

/// <summary>
/// A sprite-animated effect of the battle skill button, shown and hidden as a whole; it holds
/// nothing.
/// </summary>
public class UISpriteAnimation2 : MonoBehaviour
{
}
