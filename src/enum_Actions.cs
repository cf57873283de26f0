/// <summary>
/// How an NGUI_MyPanelManager panel appears and leaves (0, the Inspector default, is a fade).
/// XYExplo and the two CenterSlow moves dismiss themselves after appearing.
/// </summary>
public enum enum_Actions
{
	Alpha = 0,
	DisableAlpha,
	Left,
	Right,
	Top,
	Bottom,
	X,
	Y,
	XY,
	XYInverse,
	XYExplo,
	LeftToRightCenterSlow,
	RightToLeftCenterSlow
}
