// Stand-in for NGUI's UISprite: an atlas sprite by name, with fill amount and direction.
using UnityEngine;

public class UISprite : UIWidget
{
	protected string mSpriteName = "";
	protected float mFillAmount = 1f;
	protected bool mInvert = false;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	// 0..1, clamped as NGUI does.
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	public bool invert
	{
		get { return mInvert; }
		set { mInvert = value; }
	}
}
