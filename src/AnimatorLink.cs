using UnityEngine;

/// <summary>
/// Sits on a talk character's prefab and names the Animator the talk window plays its animations on.
/// </summary>
public class AnimatorLink : MonoBehaviour
{
	public Animator m_AnimatorLink;
}
