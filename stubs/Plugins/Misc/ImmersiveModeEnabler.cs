// Stand-in for the Android immersive-mode helper script: there is no system bar to hide here.
using UnityEngine;

public class ImmersiveModeEnabler : MonoBehaviour
{
	public void ModeOn()
	{
	}
}
