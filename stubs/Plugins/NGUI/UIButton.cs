// Stand-in for NGUI's UIButton: a clickable widget; a disabled button does not click.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// Run on each click of an enabled button.
	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected bool mIsEnabled = true;
	protected string mNormalSprite = "";
	protected string mHoverSprite = "";

	// False while the script is disabled or the button was switched off.
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; }
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; }
	}

	public string hoverSprite
	{
		get { return mHoverSprite; }
		set { mHoverSprite = value; }
	}

	// What NGUI calls on a click.
	protected virtual void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
