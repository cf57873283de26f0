// Stand-in for NGUI's UIProgressBar: a 0..1 value (optionally in steps) that runs onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	// Run after each change of value.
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
			if (before != this.value) EventDelegate.Execute(onChange);
		}
	}
}
