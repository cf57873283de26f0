/// <summary>
/// Idle move of a panel once it is shown.
/// </summary>
public enum enum_InBring_Actions
{
	None = 0,
	Up,
	Down
}
