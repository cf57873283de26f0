// Stand-in for NGUI's UIPanel: draw order, alpha and clipping of the widgets under it.
using UnityEngine;

public class UIPanel : UIRect
{
	protected float mAlpha = 1f;
	protected int mDepth = 0;
	protected int mSortingOrder = 0;
	protected Vector2 mClipOffset = Vector2.zero;
	protected Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

	public int startingRenderQueue = 3000;

	// 0..1, clamped as NGUI does.
	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { mSortingOrder = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	// x, y: centre; z, w: size.
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}
}
