// Stand-in for NGUI's UIScrollView: a scrolled list whose position the scroll bars show (0 = start).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;

	// Back to the start of the content.
	public void ResetPosition()
	{
		if (horizontalScrollBar != null) horizontalScrollBar.value = 0f;
		if (verticalScrollBar != null) verticalScrollBar.value = 0f;
	}

	// The content is placed where the scroll bars say; there is no drawing here, so nothing moves.
	public virtual void UpdatePosition()
	{
	}

	// The scroll bars show the whole content (one page here), keeping their values.
	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		if (horizontalScrollBar != null) horizontalScrollBar.barSize = 1f;
		if (verticalScrollBar != null) verticalScrollBar.barSize = 1f;
	}
}
