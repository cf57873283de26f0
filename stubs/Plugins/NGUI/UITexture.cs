// Stand-in for NGUI's UITexture: a widget that draws one texture.
using UnityEngine;

public class UITexture : UIWidget
{
	protected Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
