// Stand-in for NGUI's UIScrollBar: a scroll position 0..1 (scrollValue is the old name of value) and the bar's size.
using UnityEngine;

public class UIScrollBar : UIProgressBar
{
	protected float mSize = 1f;

	public float scrollValue
	{
		get { return value; }
		set { this.value = value; }
	}

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}
