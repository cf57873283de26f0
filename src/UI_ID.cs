/// <summary>
/// NGUI widget ids of the clan member window.
/// </summary>
public enum UI_ID
{
	Cln_Parent = 15200,
	Cln_ScrollView = 15201,
	Cln_Grid = 15202,
	Cln_slot = 15203
}
