// Stand-in for FXMaker's NsEffectManager: passes speed and visibility changes to an effect's scripts.
using UnityEngine;

public class NsEffectManager
{
	// Every effect script in the object and under it learns the new speed.
	public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
	{
		if (target == null) return;
		foreach (NcEffectBehaviour ncEffect in target.GetComponentsInChildren<NcEffectBehaviour>(true))
		{
			ncEffect.OnUpdateEffectSpeed(fSpeedRate, true);
		}
	}

	// Shows or hides the object, telling its effect scripts first.
	public static void SetActiveRecursively(GameObject target, bool bActive)
	{
		if (target == null) return;
		foreach (NcEffectBehaviour ncEffect in target.GetComponentsInChildren<NcEffectBehaviour>(true))
		{
			ncEffect.OnSetActiveRecursively(bActive);
		}
		target.SetActive(bActive);
	}
}
