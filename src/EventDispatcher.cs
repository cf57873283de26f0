using UnityEngine;

/// <summary>
/// Base component of the scene singletons (SAC_Singleton).
/// </summary>
public class EventDispatcher : MonoBehaviour
{
}
