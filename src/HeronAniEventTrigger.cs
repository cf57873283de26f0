using UnityEngine;

/// <summary>
/// Sits on a unit's animated model and hands the animation's events to the unit (Heron): the hit
/// of an attack and the attack's end.
/// </summary>
public class HeronAniEventTrigger : MonoBehaviour
{
	Heron m_ParentHeron;

	public void SetParentHeron(Heron pHeron)
	{
		m_ParentHeron = pHeron;
	}

	void AttackEvent()
	{
		if (m_ParentHeron != null)
			m_ParentHeron.AttackEvent();
	}

	void AttackEndEvent()
	{
		if (m_ParentHeron != null)
			m_ParentHeron.AttackEndEvent();
	}
}
