// Stand-in for NGUI's UILabel: the text a player reads. onTextChanged lets the host print each new text.
using UnityEngine;

public class UILabel : UIWidget
{
	// Called whenever a label's text changes to a different value (the host prints it).
	public static System.Action<UILabel> onTextChanged;

	protected string mText = "";
	protected Color mEffectColor = Color.black;
	protected FontStyle mFontStyle = FontStyle.Normal;

	public string text
	{
		get { return mText; }
		set
		{
			string s = value ?? "";
			if (s == mText) return;
			mText = s;
			if (onTextChanged != null) onTextChanged(this);
		}
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public FontStyle fontStyle
	{
		get { return mFontStyle; }
		set { mFontStyle = value; }
	}
}
