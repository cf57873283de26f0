// Stand-in for NGUI's UIInput: a text field. The host types into it and calls Submit() for the Enter key.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// Run when the text is submitted (Enter), and after each change of value.
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	protected string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string s = value ?? "";
			if (s == mValue) return;
			mValue = s;
			EventDelegate.Execute(onChange);
		}
	}

	// The old name of value.
	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}
}
