using UnityEngine;

/// <summary>
/// Gifts to friends. Nothing calls it (the friend row's gift button does nothing), so it holds nothing.
/// </summary>
public class SendFriendGiftManager : MonoBehaviour
{
}
