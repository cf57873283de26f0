// Stand-in for the NGUI reuse-scroll add-on: the scroll view over a UIReuseGrid.
using UnityEngine;

public class UIReuseScrollView : UIScrollView
{
	// The windows call it themselves before first use; nothing to prepare here.
	public void Awake()
	{
	}
}
