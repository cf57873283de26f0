using UnityEngine;

/// <summary>
/// The story quest's lobby window. Nothing opens it, so it holds nothing.
/// </summary>
public class StoryQuestLobbyWindow : MonoBehaviour
{
}
