// Stand-in for NGUI's UIProgressBar: a 0..1 value (optionally in steps) that runs onChange when it starts and when
// it changes while its object is active.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	// Run when the bar starts, and after each change of value while it is active.
	public List<EventDelegate> onChange = new List<EventDelegate>();

	// 0 or 1: any value; more: the value snaps to that many evenly spaced steps.
	public int numberOfSteps = 0;

	protected float mValue = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before != this.value && enabled && gameObject.activeInHierarchy) EventDelegate.Execute(onChange);
		}
	}

	protected void Start()
	{
		EventDelegate.Execute(onChange);
	}
}
