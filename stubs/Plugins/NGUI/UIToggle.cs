// Stand-in for NGUI's UIToggle: a checkbox or tab; onChange runs when its state changes, a click flips it.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	// Run after each change of value.
	public List<EventDelegate> onChange = new List<EventDelegate>();

	protected bool mIsActive = false;
	protected bool mIsEnabled = true;

	public bool value
	{
		get { return mIsActive; }
		set { Set(value); }
	}

	// The old name of value.
	public bool isChecked
	{
		get { return value; }
		set { this.value = value; }
	}

	// A switched-off toggle ignores clicks.
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; }
	}

	public void Set(bool state)
	{
		if (mIsActive == state) return;
		mIsActive = state;
		EventDelegate.Execute(onChange);
	}

	// What NGUI calls on a click.
	void OnClick()
	{
		if (isEnabled) value = !value;
	}
}
